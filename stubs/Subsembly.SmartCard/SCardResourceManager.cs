// Stand-in for the Subsembly.SmartCard library's PC/SC part (see README.md): one simulated reader,
// listed only while SMARTCARD_CARD is set.
using System;
using System.Collections;

namespace Subsembly.SmartCard.PcSc
{
    public enum SCardContextScope { User }

    public enum SCardAccessMode { Shared }

    [Flags]
    public enum SCardProtocolIdentifiers { T0 = 1, T1 = 2 }

    public enum SCardDisposition { Leave }

    /// <summary>
    /// Lists the simulated reader.
    /// </summary>
    public class SCardResourceManager
    {
        /// <summary>   The environment variable that names the card image file.    </summary>
        internal const string CardVariable = "SMARTCARD_CARD";

        public void EstablishContext(SCardContextScope Scope) { }

        public void ListReaders(IList Readers)
        {
            if (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable(CardVariable)))
                Readers.Add("Simulated reader");
        }
    }
}
