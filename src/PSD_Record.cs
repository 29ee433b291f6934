using System;
using Subsembly.SmartCard;
namespace SmartCard1_FORM
{
    /// <summary>
    /// Record whose value holds nested records; its tag takes one byte, so the length byte sits at
    /// StartByte + 1.
    /// </summary>
    class PSD_Record : TLV
    {
        /// <summary>   Gets the length of the tag.  </summary>
        ///
        /// <value> The length of the tag.  </value>
        public override Int32 TagLen { get { return 1;  } }

        public PSD_Record(CardResponseAPDU responseAPDU, Int32 StartByte) : base(responseAPDU, StartByte)
        {
            FindChildren();
        }
    }
}
