/*
 * Parses TLV records in place over a card response's data. Each record keeps the response and a
 * start offset; its tag width comes from the subclass, its length from the single byte after the
 * tag, and its value from the bytes after that. FindTag maps a leading tag to a typed record, and
 * template types call FindChildren, which walks sibling records inside their value through
 * FindTag, so the tree is built when the top record is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Subsembly.SmartCard;

namespace SmartCard1_FORM
{
    public abstract class TLV
    {
        protected CardResponseAPDU APDU;
        /// <summary>
        /// Only FindChildren fills this. Leaves keep it empty, and ToString uses that to choose hex
        /// output.
        /// </summary>
        public List<TLV> Children = new List<TLV>();
        protected int start;
        public abstract int TagLen { get; }

        /// <summary>
        /// Finds a direct child by runtime class name; for example, this["PAN"] matches a PAN
        /// instance. The first match wins, and null comes back when no child matches.
        /// </summary>
        public TLV this[string Name]
        {
            get
            {
                foreach (TLV t in this.Children)
                {
                    if (t.GetType().Name == Name)
                    {
                        return t;
                    }
                }
                return null;
            }
        }

        public byte[] Data
        {
            get
            {
                // Copies Length bytes starting after the tag and length byte. For 5F 20 03 41 42
                // 43 at offset 0, TagLen 2 gives Length 3 and Data 41 42 43.
                return APDU.GetData().Skip(start + TagLen + 1).Take(Length).ToArray();
            }
        }

        public byte Length
        {
            get
            {
                // Only one length byte is read, so lengths run from 0 to 255 and the value starts
                // at start + TagLen + 1.
                return APDU.GetData()[start + TagLen];
            }
        }

        public TLV(CardResponseAPDU responseAPDU, int StartByte)
        {
            APDU = responseAPDU;
            start = StartByte;
        }

        protected void FindChildren()
        {
            TLV oTLV = FindChild(this.start + TagLen + 1);
            if (oTLV == null)
                return;
            Children.Add(oTLV);
            while (true)
            {
                // The walk continues while the current child's last value byte lies before the
                // parent's last value byte. A record at 0 with length 0x0A ends at 11. A child at
                // 2 with length 3 ends at 6, so the next child is read at 7; a child at 7 with
                // length 3 ends at 11, and the walk stops.
                if (!((oTLV.start + oTLV.TagLen + oTLV.Length) < start + TagLen + Length))
                    break;
                oTLV = FindChild(oTLV.start + oTLV.TagLen + oTLV.Length + 1);
                if (oTLV == null)
                    break;
                Children.Add(oTLV);
            }
        }

        /// <summary>   The record at StartByte, an Unknown_Tag when FindTag does not know its tag.   </summary>
        TLV FindChild(int StartByte)
        {
            TLV oTLV = FindTag(APDU, StartByte);
            // An unknown tag still becomes an Unknown_Tag, so the walk can step over it, provided
            // a length byte can follow. At the end of the data, null ends the walk.
            if (oTLV == null && StartByte + 1 < APDU.GetData().Length)
                return new Unknown_Tag(APDU, StartByte);
            return oTLV;
        }

        protected string ToHex()
        {
            StringBuilder str = new StringBuilder();
            str.Append("\t - (");
            // The format is "\t - (TAG/LL) VV VV ...", for example "\t - (5F20/03) 41 42 43".
            // SelectApplication cuts the value out after the ")".
            str.Append(BitConverter.ToString(APDU.GetData(), start, TagLen).Replace("-", ""));
            str.Append("/");
            str.Append(BitConverter.ToString(APDU.GetData(), start + TagLen, 1));
            str.Append(") ");
            str.Append(BitConverter.ToString(APDU.GetData(), start + TagLen + 1, Length).Replace('-', ' '));
            return str.ToString();
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder(GetType().Name);
            if (Children.Count == 0)
                str.Append(ToHex());
            else
                str.AppendLine();
            foreach (TLV t in Children)
            {
                str.AppendLine(t.ToString());
            }
            // Indents each line after the first by one tab. Each level applies this to text its
            // children already indented, so every deeper level gets one more tab.
            str.Replace("\n", "\n\t");
            return str.ToString();
        }

        /// <summary>
        /// Builds the typed record at StartByte from its first byte, or from its first two bytes
        /// for 5F and 9F tags. Returns null when the data is null, fewer than two bytes remain, or
        /// the tag is not listed.
        /// </summary>
        public static TLV FindTag(CardResponseAPDU responseAPDU, int StartByte)
        {
            byte[] data = responseAPDU.GetData();
            if (data == null) return null;
            byte b1, b2;
            try
            {
                // b2 is read even for one-byte tags, so a byte must follow the tag. When StartByte
                // is past the data, the IndexOutOfRangeException is caught and gives null.
                b1 = data[StartByte];
                b2 = data[StartByte + 1];
            }
            catch
            {
                return null;
            }
            switch (b1)
            {
                case 0x4F:
                    return new ADF_Name(responseAPDU, StartByte);
                case 0x57:
                    return new Track_2_Data(responseAPDU, StartByte);
                case 0x5A:
                    return new PAN(responseAPDU, StartByte);
                case 0x5F:
                    switch (b2)
                    {
                        case 0x20:
                            return new Cardholder_Name(responseAPDU, StartByte);
                        case 0x24:
                            return new Application_Expiration_Date(responseAPDU, StartByte);
                        case 0x25:
                            return new Application_Effective_Date(responseAPDU, StartByte);
                        case 0x28:
                            return new Issuer_Country_Code(responseAPDU, StartByte);
                        case 0x2D:
                            return new Language_Prefs(responseAPDU, StartByte);
                        case 0x30:
                            return new Service_Code(responseAPDU, StartByte);
                        case 0x34:
                            return new PAN_Sequence(responseAPDU, StartByte);
                    }
                    break;
                case 0x61:
                    return new Application_Template(responseAPDU, StartByte);
                case 0x6F:
                    return new FCI_Template(responseAPDU, StartByte);
                case 0x70:
                    return new PSD_Record(responseAPDU, StartByte);
                case 0x84:
                    return new DF_Name(responseAPDU, StartByte);
                case 0x88:
                    return new SFI_of_DEF(responseAPDU, StartByte);
                case 0x9F:
                    switch (b2)
                    {
                        case 0x07:
                            return new Application_Usage_Control(responseAPDU, StartByte);
                        case 0x08:
                            return new Application_Version_Number(responseAPDU, StartByte);
                        case 0x0D:
                            return new IAC_Default(responseAPDU, StartByte);
                        case 0x42:
                            return new Application_Currency_Code(responseAPDU, StartByte);
                    }
                    break;
                case 0xA5:
                    return new FCI_Proprietary_Template(responseAPDU, StartByte);
            }
            return null;
        }
    }
}
