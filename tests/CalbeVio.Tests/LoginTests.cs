/*
 * End-to-end login tests that drive the app's screens through the PhoneTest helpers and check the
 * rendered screen text. Each run talks to the local server whose Store is shared with the test.
 * Codes sent by SMS are read back from that Store instead of being guessed. Several tests call
 * Start a second time to check what a restart keeps.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CalbeVio.Tests
{
    public class LoginTests : PhoneTest
    {
        [Fact]
        public async Task LogInWithPasswordAndSmsCodeOpensTheHomePage()
        {
            await Start();
            await Tap("already a customer");
            await Type(3, "mario.rossi");
            // The button must stay disabled until the password field is filled.
            Assert.Contains("[ Log in ] [disabled]", Screen);
            await Type(4, "Password1!");
            await Tap("Log in");
            // Only the first three and last three digits of the user's phone number are shown.
            Assert.Contains("333*****567", Screen);
            // LastSmsCode looks up the code by the phone's digits, so the number's format does not
            // matter.
            await TypeCode(Store.LastSmsCode("3331234567"));
            await Tap("Continue");

            Assert.Contains("# MainContainerPage", Screen);
        }

        [Fact]
        public async Task WrongPasswordShowsThePopupWithRetry()
        {
            await Start();
            await Tap("already a customer");
            await Type(3, "mario.rossi");
            await Type(4, "wrong");
            await Tap("Log in");

            Assert.Contains("Wrong user or password", Screen);
            Assert.Contains("# LogonPage", Screen);
        }

        [Fact]
        public async Task RetryClosesTheWrongPasswordPopupAfterAVisitToPasswordRecovery()
        {
            await Start();
            await Tap("already a customer");
            // Visiting password recovery first and backing out twice sets up the state in which
            // Retry must still close the popup.
            await Tap("Forgot username or password?");
            await Tap("Recover password");
            await Type(3, "mario.rossi@example.com");
            await Tap("Recover");
            await Do("back");
            await Do("back");
            await Tap("HideInfoPopup");
            await Type(3, "mario.rossi");
            await Type(4, "wrong");
            await Tap("Log in");
            await Tap("Retry");

            Assert.DoesNotContain("Wrong user or password", Screen);
        }

        [Fact]
        public async Task ThreeWrongCodesDisableContinue()
        {
            await Start();
            await Tap("already a customer");
            await Type(3, "mario.rossi");
            await Type(4, "Password1!");
            await Tap("Log in");
            // Codes come from rnd.Next(10000) and can be 0000, so this picks whichever of two
            // values cannot be the real code.
            var wrong = Store.LastSmsCode("3331234567") == "0000" ? "1111" : "0000";
            // The wrong code is entered three times before the app is expected to report that no
            // attempts are left.
            for (int i = 0; i < 3; i++)
            {
                await TypeCode(wrong);
                await Tap("Continue");
            }

            Assert.Contains("No attempts left", Screen);
            Assert.Contains("[ Continue ] [disabled]", Screen);
        }

        [Fact]
        public async Task NextStartLogsInWithTheSavedLogin()
        {
            await LogIn();
            // The second Start acts as a restart after a logged-in session, so reaching
            // MainContainerPage proves the login was saved.
            await Start();

            Assert.Contains("# MainContainerPage", Screen);
        }

        [Fact]
        public async Task HomeShowsTheSuppliesOfTheChosenAddress()
        {
            await LogIn();
            Assert.Contains("Luce / Active", Screen);
            Assert.Contains("Gas / Active", Screen);
            Assert.Contains("Boiler care", Screen);
            Assert.Contains("Green week", Screen);
            Assert.Contains("Version 2.8.1", Screen);

            // Choosing the other address must change the supplies shown: the Bergamo one has only
            // electricity, which is still being activated.
            await Tap("Via Roma");
            await TapAfter("Bergamo");

            Assert.Contains("Luce / Being activated", Screen);
            Assert.DoesNotContain("Gas / Active", Screen);
        }

        [Fact]
        public async Task HelpOnTheLoginPageCallsOrWritesOnWhatsApp()
        {
            await Start();
            await Tap("already a customer");
            await Tap("InfoTapped");
            await Tap("Call us");
            await Tap("InfoTapped");
            await Tap("WhatsApp");

            Assert.Contains(Phone.Events, e => e.Contains("PhoneDialer"));
            Assert.Contains(Phone.Events, e => e.Contains("wa.me"));
        }

        [Fact]
        public async Task LogOutReturnsToAccessPageAndTheNextStartDoesNotLogIn()
        {
            await LogIn();
            await Tap("Profile");
            await Tap("Log out");
            // The second tap goes to the bracketed Log out button that Phone.Find locates, which
            // confirms the logout.
            await Do("tap " + Phone.Find("[ Log out ]"));
            Assert.Contains("# AccessPage", Screen);

            // A restart after logging out must not log in again automatically.
            await Start();
            Assert.Contains("# AccessPage", Screen);
        }
    }
}
