// Stand-in for the Subsembly.SmartCard library and the card (see README.md): the card is a text
// image named by SMARTCARD_CARD, answering SELECT, READ RECORD and other instructions from it.
// READ RECORD answers from the records of the DF selected last (at first, those listed before any DF).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Subsembly.SmartCard.PcSc;

namespace Subsembly.SmartCard
{
    /// <summary>
    /// Connection to the card in the simulated reader.
    /// </summary>
    public class CardExpress
    {
        Dictionary<string, byte[]> replies;
        string selected;

        public CardExpress(SCardResourceManager Resource_Manager) { }

        public bool IsConnected
        {
            get { return replies != null; }
        }

        /// <summary>   Loads the card image; false when the reader holds no card.    </summary>
        public bool Connect(string ReaderName, SCardAccessMode AccessMode, SCardProtocolIdentifiers Protocols)
        {
            string path = Environment.GetEnvironmentVariable(SCardResourceManager.CardVariable);
            if (!File.Exists(path))
                return false;
            replies = new Dictionary<string, byte[]>();
            selected = "";
            string df = "";
            foreach (string line in File.ReadAllLines(path))
            {
                string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                int keyWords = words[0].ToUpperInvariant() == "REC" ? 3 : 2;
                string key = String.Join(" ", words.Take(keyWords)).ToUpperInvariant();
                if (words[0].ToUpperInvariant() == "DF")
                    df = words[1].ToUpperInvariant();
                else if (keyWords == 3)
                    key = df + " " + key;
                replies[key] = ParseHex(String.Concat(words.Skip(keyWords)));
            }
            return true;
        }

        public void Disconnect(SCardDisposition Disposition)
        {
            replies = null;
        }

        /// <summary>   Answers the command as the card image says.   </summary>
        public CardResponseAPDU SendCommandEx(CardCommandAPDU Command)
        {
            string key;
            int missing;
            if (Command.INS == 0xA4)
            {
                key = "DF " + BitConverter.ToString(Command.Data).Replace("-", "");
                missing = 0x6A82;
            }
            else if (Command.INS == 0xB2)
            {
                key = selected + " REC " + (Command.P2 >> 3).ToString("X2") + " " + Command.P1.ToString("X2");
                missing = 0x6A83;
            }
            else
            {
                key = "INS " + Command.INS.ToString("X2");
                missing = 0x6D00;
            }
            byte[] reply;
            if (!replies.TryGetValue(key, out reply))
                return new CardResponseAPDU(null, missing);
            if (Command.INS == 0xA4)
                selected = key.Substring(3);
            return new CardResponseAPDU(reply.Length == 0 ? null : reply, 0x9000);
        }

        static byte[] ParseHex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }
    }
}
