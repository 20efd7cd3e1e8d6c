/*
 * Drives the self-reading flow on the phone: whether a supply's reading window is open, sending a
 * reading through its entry form, confirming a reading lower than the last one, and the reading
 * history. Each test logs in, taps through screens by label and asserts on the rendered Screen
 * text. LastReading then reads back what the stub server stored for the user, so each send is
 * checked on both the screen and the server side.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CalbeVio.Tests
{
    public class SelfReadingTests : PhoneTest
    {
        /// <summary>
        /// Formats today plus an offset as day, full Italian month name and four-digit year, the
        /// wording the details page uses for window bounds. Day(4) is therefore four days after
        /// today in that form.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd MMMM yyyy", new CultureInfo("it-IT"));

        /// <summary>
        /// Takes the first entry of the user's stored Readings, which the send tests expect to be
        /// the one just sent. First throws if the user is unknown or has no readings.
        /// </summary>
        Newtonsoft.Json.Linq.JObject LastReading(string user) => Store.Users.First(u => u.Username == user).Readings.First();

        [Fact]
        public async Task SupplyDetailsSayWhetherSelfReadingIsOpenAndUntilWhenOrWhenItOpens()
        {
            await LogIn();
            await Tap("Gas / Active");
            Assert.Contains("You can send your reading until " + Day(4), Screen);
            Assert.Contains("[ Send self-reading ]", Screen);
            await Do("back");
            await Tap("Profile");
            await Tap("Log out");
            // The logout is confirmed by tapping the dialog button by the number Phone.Find
            // returns for its bracketed label. This lets a second user log in on the same phone.
            await Do("tap " + Phone.Find("[ Log out ]"));

            await LogIn("anna.bianchi", "Password2!", "3471234567");
            await Tap("Luce / Active");
            // The second user's light window opens in the future, so the page gives both bounds
            // and offers no send button.
            Assert.Contains($"Self-reading opens on {Day(5)} and closes on {Day(12)}", Screen);
            Assert.DoesNotContain("Send self-reading", Screen);
        }

        [Fact]
        public async Task AGoodReadingIsSentAndThenAppearsInTheHistory()
        {
            await LogIn("luca.bianchi", "Password3!", "3409876543");
            await Tap("Gas / Active");
            Assert.Contains("Self-reading is always available", Screen);
            await Tap("Send self-reading");
            await Tap("Continue");
            await Type(2, "7a");
            // After typing "7a" the entry line ends right after its label, so the mixed input left
            // no value in the field.
            Assert.Contains("[2] entry\n", Screen);
            await Type(2, "7");
            // A single digit keeps Send disabled.
            Assert.Contains("[ Send ] [disabled]", Screen);
            await Type(2, "1234567");
            // Seven digits typed show only the first five (1234567 becomes 12345), so the field
            // holds at most five digits.
            Assert.Contains("entry = 12345", Screen);
            await Type(2, "987");
            await Tap("[ Send ]");

            Assert.Contains("Reading sent", Screen);
            // 987 replaces the previous entry and is the value the server stores for the meter.
            Assert.Equal(987, (int)LastReading("luca.bianchi")["meter"]);
            await Tap("OK");
            await Tap("Self-reading history");
            // A history entry renders as three lines: type, date in dd/MM/yyyy and value, each
            // indented under the first.
            Assert.Contains("Autolettura\n  " + DateTime.Today.ToString("dd/MM/yyyy") + "\n  987\n", Screen);
        }

        [Fact]
        public async Task AReadingLowerThanTheLastAsksAboutATurnedMeterAndSendAnywayWorks()
        {
            await LogIn();
            await Tap("Gas / Active");
            await Tap("Send self-reading");
            await Tap("Continue");
            // 1900 is below the latest gas reading in the history fixture (1923), which triggers
            // the lower-reading warning.
            await Type(2, "1900");
            await Tap("[ Send ]");

            Assert.Contains("Reading lower than the last one", Screen);
            Assert.Contains("[ Send anyway ] [disabled]", Screen);
            // Send anyway stays disabled until the switch on the warning is tapped.
            await Tap("switch off");
            await Tap("Send anyway");

            Assert.Contains("Reading sent", Screen);
            // A reading sent this way is stored with the turned-meter category, not the usual one.
            Assert.Equal("Giro contatore", (string)LastReading("mario.rossi")["meteringCategory"]);
            Assert.Equal(1900, (int)LastReading("mario.rossi")["meter"]);
        }

        [Fact]
        public async Task HistoryListsEveryReadingWithTypeDateAndValuesAcrossPages()
        {
            await LogIn();
            await Tap("Gas / Active");
            await Tap("Self-reading history");

            Assert.Contains("Effettiva\n  " + DateTime.Today.AddDays(-30).ToString("dd/MM/yyyy") + "\n  1923\n", Screen);
            Assert.Contains("Stimata\n  " + DateTime.Today.AddDays(-150).ToString("dd/MM/yyyy") + "\n  1699\n", Screen);
            // The oldest entry, 330 days back, carries no trailing newline in the match, so it may
            // be the last line on screen.
            Assert.Contains("Effettiva\n  " + DateTime.Today.AddDays(-330).ToString("dd/MM/yyyy") + "\n  1180", Screen);
        }
    }
}
