using System;
using Subsembly.SmartCard;
namespace SmartCard1_FORM
{
    /// <summary>
    /// Record with a one-byte tag, so its length byte is read at StartByte + 1.
    /// </summary>
    class SFI_of_DEF : TLV
    {
        /// <summary>   Gets the length of the tag.  </summary>
        ///
        /// <value> The length of the tag.  </value>
        public override Int32 TagLen { get { return 1; } }

        public SFI_of_DEF(CardResponseAPDU responseAPDU, Int32 StartByte) : base(responseAPDU, StartByte) { }
    }
}
