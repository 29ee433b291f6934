/*
 * Reads the cardholder's identity from a smart card and checks it against user elements in
 * data.xml. LoadData opens the first PC/SC reader through SETUP and selects the payment system
 * environment (PSE) or, failing that, the listed application identifiers in turn.
 * SelectApplication reads records from short files 1 to 3 to get the card number (into the static
 * IDCard) and the cardholder name (into a DataZKarty), then copies login data from the matching
 * user element. SelectApplication needs the static setup that LoadData creates, and CompareName
 * needs the IDCard that SelectApplication writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Subsembly.SmartCard.PcSc;
using Subsembly.SmartCard;

namespace SmartCard1_FORM
{
    /// <summary>
    /// Result of LoadData: notConnect reports whether the reader or card could be used, jmeno and
    /// prijmeni come from the card's cardholder name, and login, heslo, stav and hash come from the
    /// data.xml user element whose Name, Surname and IDCard match.
    /// </summary>
    public class DataZKarty
    {
        /// <summary>
        /// Set only by SETUP.Connect_True and Connect_False, on the new instances they return.
        /// </summary>
        public string connect;

        public string prijmeni;
        public string jmeno;
        public string name;
        public string login;
        public string heslo;
        public string stav;
        public string hash;
        public bool notConnect;


    }

    public class Auth
    {
      
        public string login;
        public string heslo;
    }

    class Funkce
    {
        /// <summary>
        /// LoadData creates this and SelectApplication uses it. It stays null until LoadData has
        /// constructed it, so SelectApplication cannot run first.
        /// </summary>
        static SETUP setup;
        public static string prijmeni="";
        public static string jmeno="";
        /// <summary>
        /// Card number as a run of hex digits. SelectApplication writes it from the PAN record, and
        /// both user scans compare it with the IDCard attribute.
        /// </summary>
        public static string IDCard;
        public static string name;
        /// <summary>
        /// 1 when the last CompareName found a matching user, else 0; shodaPasswd does the same for
        /// ComparePasswd.
        /// </summary>
        public static int shoda;
        public static int shodaPasswd;


        /// <summary>
        /// Selects the application whose identifier is App, then reads records until the card stops
        /// answering 0x9000, keeping the last PAN and cardholder name seen. It returns false only
        /// when the select fails, and true even when data.xml has no matching user.
        /// </summary>
        public static bool SelectApplication(byte[] App, DataZKarty dzk)
        {
          
            EMV_ResponseAPDU response = setup.SelectApplication(App);
            
            // response is null when no card is connected. Any status other than 0x9000 (success in
            // ISO 7816) also counts as failure, so LoadData can try the next identifier.
            if (response == null || response.APDU.SW != 0x9000)
            {
                Console.WriteLine("Smart Card not Connect !!!!!");
                return false;
            }
            // Short file identifiers 1, 2 and 3 are scanned. Within each file, record numbers
            // count up from 1, and the first status other than 0x9000 ends that file.
            for (byte SFI = 1; SFI < 4; SFI++)
            {
                for (byte Record = 1; ; Record++)
                {
                    // The P2 byte holds the short file identifier in its top five bits and binary
                    // 100 in its low three, which marks P1 as a record number: SFI 1 gives 0x0C
                    // and SFI 3 gives 0x1C.
                    response = setup.ReadRecord((byte)((SFI << 3) | 4), Record, 0);
                    if (response.APDU.SW != 0x9000)
                        break;
                    // The indexer looks only at response.TLV's own Children, by class name. A
                    // later record that holds the same tag overwrites the earlier value.
                    TLV cardholder = response.TLV["Cardholder_Name"];
                    TLV PAN = response.TLV["PAN"];
                    if (PAN != null)
                    {
                        // PAN.ToString gives the leaf form "PAN\t - (5A/08) 12 34 56 78 90 12 34
                        // 56". Removing the spaces and keeping what follows ")" leaves
                        // "1234567890123456".
                        IDCard = PAN.ToString();
                        IDCard = IDCard.Replace(" ", "");
                        int index = IDCard.IndexOf(")");
                         IDCard = IDCard.Substring(index + 1);
                    }

                    if (cardholder != null)
                    {
                        // Cardholder_Name.ToString returns the trimmed ASCII value. For example,
                        // "SURNAME/GIVEN" gives prijmeni "SURNAME" and jmeno "GIVEN". Without a
                        // slash, index is -1, so prijmeni is empty and jmeno is the whole name.
                        name = cardholder.ToString(); //VYTAZENI NAME
                        int index = name.IndexOf("/");
                        dzk.prijmeni = index < 0 ? "" : name.Substring(0, index); //VYTAZENI SURNAME
                        dzk.jmeno = name.Substring(index + 1); //VYTAZENI NAME
                    }
                   

                }
            }
            // Runs the same user lookup as CompareName, so LoadData's result already carries
            // login, heslo, stav and hash. The names from the card are compared as they are
            // against the uppercased XML attributes.
            XmlTextReader reader = new XmlTextReader("data.xml");
            // A null resolver keeps the reader from fetching external DTDs or entities referenced
            // by data.xml.
            reader.XmlResolver = null;


            try
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.Name.Equals("user"))
                            {
                                string jmeno1 = reader["Name"];
                                string prijmeni1 = reader["Surname"];
                                string idcard1 = reader["IDCard"];

                                // Every user element needs Name and Surname attributes. A missing
                                // one comes back null, and ToUpper then throws; the exception
                                // propagates after finally closes the reader.
                                jmeno1 = jmeno1.ToUpper();
                                prijmeni1 = prijmeni1.ToUpper();

                                if (dzk.jmeno==jmeno1 && dzk.prijmeni == prijmeni1 && IDCard== idcard1 )
                                {
                                    dzk.login = reader["Login"];
                                    dzk.heslo = reader["Heslo"];
                                    dzk.stav = reader["Stav"];
                                    dzk.hash = reader["Hash"];
                                    // After Close, the next Read returns false, so the scan stops
                                    // at the first matching user. Calling Close again in finally
                                    // does nothing further.
                                    reader.Close();
                                }
                            }

                            break;
                    }
                }
            }

            finally
            {
                reader.Close();
            }

            return true;
        }





        /// <summary>
        /// Returns 1 and fills dzk.login and dzk.heslo when a user element matches dzk.jmeno,
        /// dzk.prijmeni and the static IDCard, and returns 0 otherwise. The result is also kept in
        /// shoda.
        /// </summary>
        public static int CompareName(string jmeno, string prijmeni, DataZKarty dzk)
        {
            shoda = 0;

            XmlTextReader reader = new XmlTextReader("data.xml");
            reader.XmlResolver = null;


            try
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.Name.Equals("user"))
                            {
                                string jmeno1 = reader["Name"];
                                string prijmeni1 = reader["Surname"];
                                string idcard1 = reader["IDCard"];

                                jmeno1 = jmeno1.ToUpper();
                                prijmeni1 = prijmeni1.ToUpper();

                                if (dzk.jmeno==jmeno1 && dzk.prijmeni == prijmeni1 && IDCard== idcard1 )
                                {
                                    shoda = 1;
                                   dzk.login = reader["Login"];
                                    dzk.heslo = reader["Heslo"];
                                  

                                    reader.Close();
                                }
                            }

                            break;
                    }
                }
            }

            finally
            {
                reader.Close();
            }

            return shoda;
        }


        /// <summary>
        /// Hashes passwd with CalculateHash, keyed by login and using the algorithm chosen by hash.
        /// It then looks for a user whose Password attribute equals that hex string and whose
        /// uppercased Name and Surname equal jmeno and prijmeni, so callers must pass those two in
        /// uppercase. Returns 1 on a match, else 0, and also stores the result in shodaPasswd.
        /// </summary>
        public static int ComparePasswd(string passwd, string jmeno, string prijmeni, string login, string hash)
        {

            shodaPasswd = 0;
            passwd = CalculateHash(passwd, login, hash);

            XmlTextReader reader = new XmlTextReader("data.xml");
            reader.XmlResolver = null;


            try
            {
                while (reader.Read())
                {

                    switch (reader.NodeType)
                    {
                       
                        case XmlNodeType.Element:
                            if (reader.Name.Equals("user"))
                            {
                                string jmeno1 = reader["Name"];
                                string prijmeni1 = reader["Surname"];
                                string passwrd = reader["Password"];
                                // The Password attribute is compared without case folding, so it
                                // has to be stored as uppercase hex to match.
                                passwd = passwd.ToUpper();

                               jmeno1 = jmeno1.ToUpper();
                                prijmeni1 = prijmeni1.ToUpper();

                                if (passwrd == passwd && jmeno1 == jmeno && prijmeni1 == prijmeni)
                                {
                                    shodaPasswd = 1;
                                    reader.Close();
                                }
                            }
                            break;
                    }
                }
            }


            finally
            {
                reader.Close();
            }


            return shodaPasswd;
        }

        /// <summary>
        /// Runs the whole card read: build SETUP, connect, select the PSE or a known application,
        /// read it, then disconnect. notConnect ends true when building SETUP throws or the PSE
        /// select returns null, and false otherwise, even when no application yielded data.
        /// </summary>
        internal static DataZKarty LoadData()
        {

            DataZKarty dzk = new DataZKarty();

            try
            {
                setup = new SETUP();
            }
            catch
            {

                // Any exception from the SETUP constructor is reported here as notConnect instead
                // of being thrown. One example is an empty reader list, which makes index 0 out of
                // range.
                dzk.notConnect = true;
                return dzk;
            }
            // The bool from Connect is not checked here. When no card is connected, SelectPSE
            // returns null and notConnect is set below.
            setup.Connect();
            //method for read card data
            EMV_ResponseAPDU response = setup.SelectPSE();

            dzk.notConnect = false;
            if (response == null)
            {
                dzk.notConnect = true;
                return dzk;
            }
            // A PSE answer parsed into a TLV tree gives the directory's short file identifier.
            // Record 1 of that file holds an Application_Template, whose ADF_Name bytes are then
            // selected as the application identifier.
            if (response.TLV != null)
            {

                byte SFI = response.TLV["FCI_Proprietary_Template"]["SFI_of_DEF"].Data[0];
                // Uses the same P2 packing as SelectApplication, so an SFI of 1 becomes 0x0C.
                SFI = (byte)((SFI << 3) | 4);
                byte rec = 1;
                response = setup.ReadRecord(SFI, rec, 0);
                byte[] App = response.TLV["Application_Template"]["ADF_Name"].Data;

                SelectApplication(App, dzk);
            }
            else
            {
                // If PSE is not supported, try some known AIDs
                for (int i = 0; i < SETUP.Known_AIDs.Length; i++)
                {
                    // Identifiers are tried in array order. The first one whose select returns
                    // 0x9000 ends the loop, and its records fill dzk.
                    if (SelectApplication(SETUP.Known_AIDs[i], dzk))
                        break;
                }
            }
            // SCardDisposition.Leave ends the session under PC/SC without resetting or powering
            // down the card.
            setup.Disconnect();


            return dzk;
        }


        /// <summary>
        /// Returns the HMAC of input's ASCII bytes, keyed by salt's ASCII bytes, as uppercase hex
        /// with two characters per byte. hashType "1" to "4" picks MD5, SHA1, SHA256 or SHA512, and
        /// any other value, null included, stays MD5. So "1" gives 32 characters, "3" gives 64 and
        /// "4" gives 128.
        /// </summary>
        public static string CalculateHash(string input, string salt, string hashType)
        {
            System.Security.Cryptography.HMAC hmac = null;

            byte[] saltKey = System.Text.Encoding.ASCII.GetBytes(salt);
            HashType choosenHash = HashType.MD5;


            if (hashType == "1")
            {
                choosenHash = HashType.MD5;
            }

            if (hashType == "2")
            {
                choosenHash = HashType.SHA1;
            }
            if (hashType == "3")
            {
                choosenHash = HashType.SHA256;
            }
            if (hashType == "4")
            {
                choosenHash = HashType.SHA512;
            }

            switch (choosenHash)
            {
                case HashType.MD5:
                    hmac = new System.Security.Cryptography.HMACMD5(saltKey);
                    break;
                case HashType.SHA1:
                    hmac = new System.Security.Cryptography.HMACSHA1(saltKey);
                    break;
                case HashType.SHA256:
                    hmac = new System.Security.Cryptography.HMACSHA256(saltKey);
                    break;
                case HashType.SHA512:
                    hmac = new System.Security.Cryptography.HMACSHA512(saltKey);
                    break;
            }
            // Both input and salt are ASCII-encoded, so any character outside ASCII becomes '?'
            // before hashing.
            byte[] encoded = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hashOfInput = hmac.ComputeHash(encoded);

            StringBuilder hash = new StringBuilder();
            for (int i = 0; i < hashOfInput.Length; i++)
            {
                hash.Append(hashOfInput[i].ToString("X2"));
            }

            return hash.ToString();
        }


    }
    /// <summary>
    /// Holds one PC/SC connection to the first listed reader. It builds the command APDUs for
    /// select, read record, internal authenticate and get processing options, and wraps each answer
    /// with its parsed TLV tree.
    /// </summary>
    public class SETUP
    {
        /// <summary>
        /// Application identifiers that LoadData tries in order when the PSE answer has no TLV
        /// tree. When a card carries several of them, the order decides which one is read.
        /// </summary>
        public static byte[][] Known_AIDs =
                        new byte[][]{
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x03},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x03, 0x10, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x03, 0x20, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x03, 0x30, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x03, 0x40, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x03, 0x50, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x03, 0x80, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x04, 0x10, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x04, 0x20, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x04, 0x30, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x04, 0x30, 0x60},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x04, 0x40, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x04, 0x50, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x04, 0x60, 0x00},
                                new byte[] {0xA0, 0x00, 0x00, 0x00, 0x25, 0x00, 0x00},
                                new byte[] {0xA0, 0x00, 0x00, 0x01, 0x41, 0x00, 0x01},
                                new byte[] {0xA0, 0x00, 0x00, 0x02, 0x28, 0x10, 0x10},
                                new byte[] {0xA0, 0x00, 0x00, 0x02, 0x77, 0x10, 0x10},
                            };


        CardExpress Card;
        string sReaderName;

        /// <summary>
        /// Opens a user-scope PC/SC context, lists the readers and binds to the one at Index 0.
        /// With no readers the list lookup throws, which LoadData treats as not connected.
        /// </summary>
        public SETUP()
        {
            SCardResourceManager Resource_Manager;
            IList Reader_List = new ArrayList();
            int Index = 0;

            Resource_Manager = new SCardResourceManager();
            Resource_Manager.EstablishContext(SCardContextScope.User);

            Resource_Manager.ListReaders(Reader_List);

            Card = new CardExpress(Resource_Manager);
            sReaderName = Reader_List[Index].ToString();
         
        }

        public bool Connect()
        {
            Connect_True();
            // Connects in shared mode, accepts whichever of T=0 or T=1 is negotiated, and returns
            // whether the connection succeeded.
            return Card.Connect(sReaderName, SCardAccessMode.Shared, SCardProtocolIdentifiers.T0 | SCardProtocolIdentifiers.T1);
        }

        /// <summary>
        /// Connect_True and Connect_False each return a new DataZKarty with only connect set, and
        /// change no SETUP state.
        /// </summary>
        public static DataZKarty Connect_True()
        {
            DataZKarty a = new DataZKarty();
            a.connect = "Card Connect !";
            return a;

        }
        public static DataZKarty Connect_False()
        {
            DataZKarty a = new DataZKarty();
            a.connect = "Card Disconnect !";
            return a;

        }

        public void Disconnect()
        {

            Connect_False();
            Card.Disconnect(SCardDisposition.Leave);
        }

        public EMV_ResponseAPDU SelectPSE()
        {
            // Selects the payment system environment by its ASCII directory name. LoadData reads
            // the directory's SFI from the FCI_Proprietary_Template in the answer.
            return SelectApplication("1PAY.SYS.DDF01");
        }

        public EMV_ResponseAPDU SelectApplication(string AppName)
        {
            return SelectApplication(Encoding.ASCII.GetBytes(AppName));
        }

        public EMV_ResponseAPDU SelectApplication(byte[] AppName)
        {
            // SELECT by name: CLA 00, INS A4, P1 04 (select by identifier) and P2 00 (first
            // occurrence).
            CardCommandAPDU cmd = new CardCommandAPDU(0x00, 0xA4, 0x04, 0x00, AppName);
            if (Card.IsConnected)
            {
                CardResponseAPDU resp = Card.SendCommandEx(cmd);
                // The TLV is null when the answer has no data or does not start with a tag that
                // FindTag knows.
                return new EMV_ResponseAPDU(resp, TLV.FindTag(resp, 0));
            }
            else
            {
                return null;
            }
        }

        public EMV_ResponseAPDU ReadRecord(byte SFI, byte Record, byte Size)
        {
            // READ RECORD: P1 is the record number, SFI is the already packed P2 byte, and Size
            // goes as the expected response length. It expects a card that is already connected.
            CardCommandAPDU cmd = new CardCommandAPDU(0x00, 0xB2, Record, SFI, Size);
            CardResponseAPDU resp = Card.SendCommandEx(cmd);
            return new EMV_ResponseAPDU(resp, TLV.FindTag(resp, 0));
        }

        public EMV_ResponseAPDU InternalAuthenticate(byte[] DDOL)
        {
            CardCommandAPDU cmd;
            // INTERNAL AUTHENTICATE (INS 88). A null DDOL sends the command with no data field;
            // otherwise DDOL's bytes form the command data.
            if (DDOL == null)
                cmd = new CardCommandAPDU(0x00, 0x88, 0x00, 0x00);
            else
                cmd = new CardCommandAPDU(0x00, 0x88, 0x00, 0x00, DDOL);
            CardResponseAPDU resp = Card.SendCommandEx(cmd);
            return new EMV_ResponseAPDU(resp, TLV.FindTag(resp, 0));
        }

        public EMV_ResponseAPDU GetGPO(byte[] PDOL)
        {
            CardCommandAPDU cmd;
            // GET PROCESSING OPTIONS uses the proprietary class byte 0x80 and INS A8. A null PDOL
            // sends no data field.
            if (PDOL == null)
                cmd = new CardCommandAPDU(0x80, 0xA8, 0x00, 0x00);
            else
                cmd = new CardCommandAPDU(0x80, 0xA8, 0x00, 0x00, PDOL);
            CardResponseAPDU resp = Card.SendCommandEx(cmd);
            return new EMV_ResponseAPDU(resp, TLV.FindTag(resp, 0));
        }

    }

}
