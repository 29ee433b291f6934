using System;
using System.Text;
using Subsembly.SmartCard;
namespace SmartCard1_FORM
{
    /// <summary>
    /// Record with a two-byte tag whose value bytes are shown as ASCII text as well as hex.
    /// </summary>
    class Language_Prefs : TLV
    {
        /// <summary>   Gets the length of the tag.  </summary>
        ///
        /// <value> The length of the tag.  </value>
        public override Int32 TagLen { get { return 2; } }

        public Language_Prefs(CardResponseAPDU responseAPDU, Int32 StartByte) : base(responseAPDU, StartByte) { }
        
        /// <summary>   Converts this object to a string.   </summary>
        ///
        /// <returns>   This object as a string.    </returns>
        public override String ToString()
        {
            // The value starts one byte past the tag, which assumes a one-byte length; with start
            // 0 and a two-byte tag the text begins at byte 3.
            return GetType().Name + "\t\t- " + Encoding.ASCII.GetString(APDU.GetData(), start + TagLen + 1, Length) + " " + ToHex();
        }
    }
}
