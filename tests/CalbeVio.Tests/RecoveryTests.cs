/*
 * Exercises the username and password recovery flows reached from the login screen, checking field
 * validation, the SMS code step and the e-mails the server records in Store.Outbox. OpenRecovery
 * starts the app on the fresh device folder set by the base constructor and navigates to the
 * chosen option. The shared store outlives each test, so the password test restores the stored
 * password hash in a finally block and other tests can still log in with the original password.
 */
using System.Linq;
using System.Threading.Tasks;
using Stubs.Server;
using Xunit;

namespace CalbeVio.Tests
{
    public class RecoveryTests : PhoneTest
    {
        async Task OpenRecovery(string which)
        {
            await Start();
            await Tap("already a customer");
            await Tap("Forgot username or password?");
            await Tap(which);
        }

        [Fact]
        public async Task ForgotUsernameSendsItAfterTheSmsCode()
        {
            await OpenRecovery("Recover username");
            await Type(3, "mario.rossi");
            await Type(4, "RSSM");
            await Type(5, "333");
            // Each too-short value gets its own error: the e-mail format, the 16-character code
            // and the 10-digit phone.
            await Tap("Send");
            Assert.Contains("Invalid e-mail", Screen);
            Assert.Contains("16 characters", Screen);
            Assert.Contains("10 digits", Screen);

            await Type(3, "mario.rossi@example.com");
            await Type(4, "RSSMRA80A01F205X");
            await Type(5, "3331234567");
            await Tap("Send");
            await Tap("Continue");
            await TypeCode(Store.LastSmsCode("3331234567"));
            await Tap("Continue");

            Assert.Contains("Username sent", Screen);
            // The server writes outgoing e-mails as plain text to Store.Outbox instead of sending
            // them.
            Assert.Contains("E-mail to mario.rossi@example.com: your username is mario.rossi", Store.Outbox);
        }

        [Fact]
        public async Task ForgotPasswordGivesATemporaryPasswordThatLogsIn()
        {
            var mario = Store.Users.First(u => u.Username == "mario.rossi");
            try
            {
                await OpenRecovery("Recover password");
                await Type(3, "mario.rossi@example.com");
                await Tap("Recover");
                await TypeCode(Store.LastSmsCode("3331234567"));
                await Tap("Continue");
                Assert.Contains("Password reset", Screen);
                // The user record keeps the generated temporary password, so the test can compare
                // it with the e-mail and reuse it.
                Assert.Contains("E-mail to mario.rossi@example.com: your new temporary password is " + mario.TempPassword, Store.Outbox);
                await Tap("OK");
                Assert.Contains("# AccessPage", Screen);

                await LogIn(password: mario.TempPassword);
                Assert.Contains("# MainContainerPage", Screen);
            }
            finally
            {
                // Resets the hash even when an assertion fails, since the temporary password
                // replaced it in the shared store.
                mario.Password = Store.Md5("Password1!");
            }
        }

        [Fact]
        public async Task ForgotPasswordTakesAnEmailWithALongTopLevelDomain()
        {
            await OpenRecovery("Recover password");
            // A top-level domain longer than three letters passes the client-side format check, so
            // the request reaches the server and gets its not-found answer instead of a format
            // error.
            await Type(3, "nobody@example.email");
            await Tap("Recover");

            Assert.Contains("Email not found", Screen);
        }

        [Fact]
        public async Task ForgotPasswordWithAnUnknownEmailShowsEmailNotFound()
        {
            await OpenRecovery("Recover password");
            await Type(3, "nobody@example.com");
            await Tap("Recover");

            Assert.Contains("Email not found", Screen);
            // After the error the app stays on the recovery page rather than moving on.
            Assert.Contains("# RecoveryPasswordPage", Screen);
        }
    }
}
