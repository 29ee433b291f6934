/*
 * Runs Funkce and SETUP against the sample card image named by the SMARTCARD_CARD variable and
 * against data.xml in the test output folder. xUnit runs the constructor before each test, and it
 * points the variable back at card.txt, while UseCard points it at a changed copy. Tests therefore
 * share process-wide state, so parallel runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartCard1_FORM.Tests
{
    /// <summary>
    /// Reads the sample card (stubs/card.txt) through Funkce and SETUP, with data.xml beside the tests.
    /// </summary>
    public class CardLoginTests
    {
        static readonly string Card = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "card.txt");

        public CardLoginTests()
        {
            // Lets files looked up by relative path, such as data.xml, be found in the test output
            // folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("SMARTCARD_CARD", Card);
        }

        static SETUP ConnectedSetup()
        {
            SETUP setup = new SETUP();
            setup.Connect();
            return setup;
        }

        /// <summary>   Puts the sample card, with its lines changed, in the reader.    </summary>
        static void UseCard(Func<string, string> change)
        {
            // Each call overwrites the same copy, and card.txt itself stays unchanged for later
            // tests.
            string card = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "changed-card.txt");
            File.WriteAllLines(card, File.ReadAllLines(Card).Select(change));
            Environment.SetEnvironmentVariable("SMARTCARD_CARD", card);
        }

        [Fact]
        public void LoadData_ReadsHolderAndCardNumber_AndMatchingUser()
        {
            DataZKarty dzk = Funkce.LoadData();

            Assert.False(dzk.notConnect);
            Assert.Equal("NOVAK", dzk.prijmeni);
            Assert.Equal("JAN", dzk.jmeno);
            Assert.Equal("4111111111111111", Funkce.IDCard);
            Assert.Equal(new[] { "jnovak", "novak123", "active", "3" }, new[] { dzk.login, dzk.heslo, dzk.stav, dzk.hash });
        }

        [Fact]
        public void LoadData_CardWithoutPse_ReadsThroughKnownAids()
        {
            // Connect skips blank lines, so without this DF line selecting the PSE finds no reply,
            // and LoadData has to reach the data another way, as the test name says.
            UseCard(l => l.StartsWith("DF 315041592E") ? "" : l);

            DataZKarty dzk = Funkce.LoadData();

            Assert.False(dzk.notConnect);
            Assert.Equal("NOVAK", dzk.prijmeni);
            Assert.Equal("jnovak", dzk.login);
        }

        [Fact]
        public void LoadData_NameWithoutSlash_IsReadAsNoRegisteredUser()
        {
            // Turns the byte that separates surname from name into a space, so the two are not
            // split, together read NOVAK JAN, and match no user.
            UseCard(l => l.Replace("4B 2F 4A", "4B 20 4A"));

            DataZKarty dzk = Funkce.LoadData();

            Assert.Equal("NOVAK JAN", dzk.prijmeni + dzk.jmeno);
            Assert.Null(dzk.login);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("no-card-here.txt")]
        public void LoadData_NoReaderOrNoCard_IsNotConnected(string card)
        {
            // Null removes the variable, so no reader is listed; a missing file still lists the
            // reader, but Connect returns false.
            Environment.SetEnvironmentVariable("SMARTCARD_CARD", card);

            Assert.True(Funkce.LoadData().notConnect);
        }

        [Fact]
        public void CompareName_FindsRegisteredHolderOnly()
        {
            DataZKarty dzk = Funkce.LoadData();
            Assert.Equal(1, Funkce.CompareName(dzk.jmeno, dzk.prijmeni, dzk));

            DataZKarty stranger = new DataZKarty { jmeno = "PETR", prijmeni = "NOVY" };
            Assert.Equal(0, Funkce.CompareName(stranger.jmeno, stranger.prijmeni, stranger));
            Assert.Null(stranger.login);
        }

        [Fact]
        public void ComparePasswd_AcceptsOnlyTheRightPassword()
        {
            Assert.Equal(1, Funkce.ComparePasswd("novak123", "JAN", "NOVAK", "jnovak", "3"));
            Assert.Equal(1, Funkce.ComparePasswd("eva2026", "EVA", "SVOBODOVA", "esvobodova", "1"));
            Assert.Equal(0, Funkce.ComparePasswd("novak124", "JAN", "NOVAK", "jnovak", "3"));
            Assert.Equal(0, Funkce.ComparePasswd("", "JAN", "NOVAK", "jnovak", "3"));
            // A password that is right for another user is rejected with Jan's details, so a match
            // needs this user's own password.
            Assert.Equal(0, Funkce.ComparePasswd("eva2026", "JAN", "NOVAK", "jnovak", "3"));
        }

        [Fact]
        public void CalculateHash_EachHashTypePicksItsAlgorithm()
        {
            Assert.Equal("02A049976F9E420BB73A5B3D0A72365E", Funkce.CalculateHash("pw", "login", "1"));
            // Types 2, 3 and 4 give 40, 64 and 128 hex digits, which are digests of 20, 32 and 64
            // bytes, while type 1 gives a fixed 32-digit value.
            Assert.Equal(40, Funkce.CalculateHash("pw", "login", "2").Length);
            Assert.Equal(64, Funkce.CalculateHash("pw", "login", "3").Length);
            Assert.Equal(128, Funkce.CalculateHash("pw", "login", "4").Length);
        }

        [Fact]
        public void ResponseToString_PrintsTheTlvTree()
        {
            string text = ConnectedSetup().SelectPSE().ToString();

            // Carriage returns are dropped so the check holds whatever line ending ToString
            // writes.
            Assert.Equal("FCI_Template\n"
                + "\tDF_Name\t\t- 1PAY.SYS.DDF01 \t - (84/0E) 31 50 41 59 2E 53 59 53 2E 44 44 46 30 31\n"
                + "\tFCI_Proprietary_Template\n"
                + "\t\tSFI_of_DEF\t - (88/01) 01\n"
                + "\t\tLanguage_Prefs\t\t- csen \t - (5F2D/04) 63 73 65 6E\n"
                + "\t\t\n\t", text.Replace("\r", ""));
        }

        [Fact]
        public void GetGpoAndInternalAuthenticate_HandBackTheCardsReply()
        {
            SETUP setup = ConnectedSetup();

            Assert.Equal("9000 - 80 0E 5C 00 08 01 01 00 10 01 01 00 18 01 01 00", setup.GetGPO(null).ToString());
            // The card image holds no reply for this instruction, so the reader answers 6D00
            // without data.
            Assert.Equal("6D00 - No data", setup.InternalAuthenticate(null).ToString());
        }
    }
}
