using System;
using Subsembly.SmartCard;
namespace SmartCard1_FORM
{
    /// <summary>
    /// Record with a two-byte tag; its length byte follows at StartByte + 2.
    /// </summary>
    class IAC_Default : TLV
    {
        /// <summary>   Gets the length of the tag.  </summary>
        ///
        /// <value> The length of the tag.  </value>
        public override Int32 TagLen { get { return 2; } }

        public IAC_Default(CardResponseAPDU responseAPDU, Int32 StartByte) : base(responseAPDU, StartByte) { }
    }
}
