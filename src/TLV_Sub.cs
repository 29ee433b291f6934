/*
 * Concrete record types built by FindTag. Each shown class fixes TagLen to its tag's width, 1 or 2
 * bytes, which tells the base class where the length byte and value lie. The template types parse
 * their children in their constructors, and Cardholder_Name and DF_Name override ToString to show
 * their value as ASCII text.
 */
using System;
using System.Text;
using Subsembly.SmartCard;

namespace SmartCard1_FORM
{
    /// <summary>
    /// LoadData reads this record's Data from the directory record and sends it as the identifier
    /// to select.
    /// </summary>
    class ADF_Name : TLV
    {
        public override int TagLen { get { return 1; } }

        public ADF_Name(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {
            
        }
    }

    class Application_Currency_Code : TLV
    {
        public override int TagLen { get { return 2; } }

        public Application_Currency_Code(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {
            
        }
    }

    class Application_Effective_Date : TLV
    {
        public override int TagLen { get { return 2; } }

        public Application_Effective_Date(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }
    }

    /// <summary>
    /// Parsed eagerly: the constructor builds all children, including ADF_Name, before LoadData
    /// indexes into the record.
    /// </summary>
    class Application_Template : TLV
    {
        public override int TagLen { get { return 1; } }

        public Application_Template(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {
            FindChildren();
        }
    }

    class Application_Version_Number : TLV
    {
        public override int TagLen { get { return 2; } }

        public Application_Version_Number(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {
            
        }
    }

    class Cardholder_Name : TLV
    {
        /// <summary>
        /// The tag takes two bytes (5F 20), so the value begins three bytes after start.
        /// </summary>
        public override int TagLen { get { return 2; } }

        public Cardholder_Name(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }

        /// <summary>
        /// Returns only the trimmed ASCII value, without the tag and length prefix that the base
        /// ToString adds, which lets SelectApplication split the name at "/".
        /// </summary>
        public override string ToString()
        {
            return Encoding.ASCII.GetString(APDU.GetData(), start + TagLen + 1, Length).Trim();
        }
    }

    class DF_Name : TLV
    {
        public override int TagLen { get { return 1; } }

        public DF_Name(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }

        public override string ToString()
        {
            // Joins the class name, the ASCII text of the value and the base hex form on one line.
            return GetType().Name + "\t\t- " + Encoding.ASCII.GetString(APDU.GetData(), start + TagLen + 1, Length) + " " + ToHex();
        }
    }

    class FCI_Proprietary_Template : TLV
    {
        public override int TagLen { get { return 1; } }

        public FCI_Proprietary_Template(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {
            FindChildren();
        }
    }

    /// <summary>
    /// Its constructor walks the whole value, so an FCI_Proprietary_Template inside it is already
    /// built with its own children.
    /// </summary>
    class FCI_Template : TLV
    {
        public override int TagLen { get { return 1; } }

        public FCI_Template(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {
            FindChildren();
        }
    }

    class Issuer_Country_Code : TLV
    {
        public override int TagLen { get { return 2; } }

        public Issuer_Country_Code(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }
    }

    /// <summary>
    /// A leaf record: the base ToString prints its value in hex, and SelectApplication reduces that
    /// to the digit string kept in IDCard.
    /// </summary>
    class PAN : TLV
    {
        public override int TagLen { get { return 1; } }

        public PAN(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }
    }

    class PAN_Sequence : TLV
    {
        public override int TagLen { get { return 2; } }

        public PAN_Sequence(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }
    }

    class Track_2_Data : TLV
    {
        public override int TagLen { get { return 1; } }

        public Track_2_Data(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }
    }

    /// <summary>
    /// Record whose tag FindTag does not know; its tag takes two bytes when the first ends in 1F.
    /// </summary>
    class Unknown_Tag : TLV
    {
        /// <summary>
        /// When the low five bits of the first byte are all set, the tag takes two bytes: 0x9F
        /// &amp; 0x1F is 0x1F, giving 2, while 0x50 &amp; 0x1F is 0x10, giving 1.
        /// </summary>
        public override int TagLen { get { return (APDU.GetData()[start] & 0x1F) == 0x1F ? 2 : 1; } }

        public Unknown_Tag(CardResponseAPDU responseAPDU, int StartByte) : base(responseAPDU, StartByte)
        {

        }
    }

}
