// Stand-in for the Subsembly.SmartCard library (see README.md): only what SmartCard1_FORM calls.
namespace Subsembly.SmartCard
{
    /// <summary>
    /// Command sent to the card: class, instruction, two parameters and the data or Le byte.
    /// </summary>
    public class CardCommandAPDU
    {
        internal readonly byte INS;
        internal readonly byte P1;
        internal readonly byte P2;
        internal readonly byte[] Data;

        public CardCommandAPDU(byte CLA, byte INS, byte P1, byte P2)
        {
            this.INS = INS;
            this.P1 = P1;
            this.P2 = P2;
        }

        public CardCommandAPDU(byte CLA, byte INS, byte P1, byte P2, byte[] Data) : this(CLA, INS, P1, P2)
        {
            this.Data = Data;
        }

        public CardCommandAPDU(byte CLA, byte INS, byte P1, byte P2, byte Le) : this(CLA, INS, P1, P2) { }
    }

    /// <summary>
    /// The card's reply: its data bytes and the status word.
    /// </summary>
    public class CardResponseAPDU
    {
        readonly byte[] data;

        /// <summary>   The status word, e.g. 0x9000.   </summary>
        public int SW { get; }

        internal CardResponseAPDU(byte[] data, int SW)
        {
            this.data = data;
            this.SW = SW;
        }

        /// <summary>   The reply's data bytes, null when the reply has none.   </summary>
        public byte[] GetData()
        {
            return data;
        }
    }
}
