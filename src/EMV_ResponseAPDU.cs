/*
 * Pairs one card response with the TLV tree parsed from its data, so callers can look up tags.
 * ToString prints the parsed tree when one exists, and otherwise the status word and the raw
 * bytes.
 */
using System;
using System.Text;
using Subsembly.SmartCard;

namespace SmartCard1_FORM
{
    public class EMV_ResponseAPDU
    {
        public readonly CardResponseAPDU APDU;
        public readonly TLV TLV;

        public EMV_ResponseAPDU(CardResponseAPDU APDU, TLV TLV)
        {
            this.APDU = APDU;
            this.TLV = TLV;
        }

        public string APDUToString()
        {
            StringBuilder rString = new StringBuilder();
            // The status word is written as unpadded uppercase hex, so 0x9000 prints as 9000,
            // followed by the data bytes as space-separated hex pairs.
            rString.Append(APDU.SW.ToString("X"));
            rString.Append(" - ");
            byte[] data = APDU.GetData();
            if (data != null)
                rString.Append(BitConverter.ToString(data).Replace("-", " "));
            else
                rString.Append("No data");
            return rString.ToString();
        }

        public override string ToString()
        {
            if (this.TLV != null)
                return this.TLV.ToString();
            else
                return APDUToString();
        }
    }
}
