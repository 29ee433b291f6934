using System;
using Subsembly.SmartCard;
namespace SmartCard1_FORM
{
    /// <summary>
    /// Record with a two-byte tag; no flags are decoded here, only the raw bytes are shown.
    /// </summary>
    class Application_Usage_Control : TLV
    {
        /// <summary>   Gets the length of the tag.  </summary>
        ///
        /// <value> The length of the tag.  </value>
        public override Int32 TagLen { get { return 2; } }

        public Application_Usage_Control(CardResponseAPDU responseAPDU, Int32 StartByte) : base(responseAPDU, StartByte) { }
    }
}
