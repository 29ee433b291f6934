using System;
using Subsembly.SmartCard;
namespace SmartCard1_FORM
{
    /// <summary>
    /// Record with a two-byte tag; the value is shown only through the base type's text and hex.
    /// </summary>
    class Application_Expiration_Date : TLV
    {
        /// <summary>   Gets the length of the tag.  </summary>
        ///
        /// <value> The length of the tag.  </value>
        public override Int32 TagLen { get { return 2; } }

        public Application_Expiration_Date(CardResponseAPDU responseAPDU, Int32 StartByte) : base(responseAPDU, StartByte) { }
    }
}
