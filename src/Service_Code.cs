using System;
using Subsembly.SmartCard;
namespace SmartCard1_FORM
{
    /// <summary>
    /// Record with a two-byte tag, so its value starts at StartByte + 3 when the length fits one
    /// byte.
    /// </summary>
    class Service_Code : TLV
    {
        /// <summary>   Gets the length of the tag.  </summary>
        ///
        /// <value> The length of the tag.  </value>
        public override Int32 TagLen { get { return 2; } }

        public Service_Code(CardResponseAPDU responseAPDU, Int32 StartByte) : base(responseAPDU, StartByte) { }
    }
}
