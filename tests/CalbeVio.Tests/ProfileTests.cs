/*
 * Covers the profile screens (personal data, help links, password and username changes, device
 * authorizations and privacy consents) by checking both the rendered screen and the user records
 * in the shared server store. LogInOnANewDevice points the device folder at a fresh temp path
 * before restarting, so the app holds no saved session and a changed password or username must be
 * used to log in again. ByEmail finds records by e-mail, which stays fixed when the username test
 * renames its account. Tests that change a password, username or consent each use their own
 * account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Stubs.Server;
using Xunit;

namespace CalbeVio.Tests
{
    public class ProfileTests : PhoneTest
    {
        // The consent switches in page order: marketing, third parties, profiling.
        List<string> Switches() => Screen.Split('\n').Where(l => l.Contains("] switch ")).ToList();

        /// <summary>
        /// Taps a screen line by the number at its start, for lines already picked out by other
        /// code.
        /// </summary>
        Task TapLine(string line) => Do("tap " + Number(line));

        /// <summary>
        /// The OTP step is entered only when the check page appears, so after a failed login the
        /// helper stops on the error screen.
        /// </summary>
        async Task LogInOnANewDevice(string username, string password, string phone)
        {
            Environment.SetEnvironmentVariable("CALBEVIO_DEVICE", Path.Combine(Path.GetTempPath(), "calbevio-test-" + Guid.NewGuid().ToString("N")));
            await Start();
            await Tap("already a customer");
            await Type(3, username);
            await Type(4, password);
            await Tap("Log in");
            if (Screen.Contains("# CheckOtpPage"))
            {
                await TypeCode(Store.LastSmsCode(phone));
                await Tap("Continue");
            }
        }

        User ByEmail(string name) => Store.Users.First(u => u.Email == name + "@example.com");

        /// <summary>
        /// Every account passed here must still have Password1!, because that is the password used
        /// to log in.
        /// </summary>
        async Task OpenChangePassword(string username, string phone)
        {
            await LogIn(username, "Password1!", phone);
            await Tap("Profile");
            await Tap("Settings");
            await Tap("Change password");
        }

        /// <summary>
        /// Returns the screen text from the first from up to the next to after it. Between("New
        /// password", "Confirm password") holds only the new-password field and its error, so an
        /// error under another field does not satisfy the assertion.
        /// </summary>
        string Between(string from, string to)
        {
            int i = Screen.IndexOf(from);
            return Screen.Substring(i, Screen.IndexOf(to, i) - i);
        }

        /// <summary>
        /// Entries 2, 4 and 6 are the current, new and confirmation fields, and Confirm submits
        /// them.
        /// </summary>
        async Task FillPasswords(string current, string next, string confirm)
        {
            await Type(2, current);
            await Type(4, next);
            await Type(6, confirm);
            await Tap("Confirm");
        }

        [Fact]
        public async Task SettingsShowsThePersonalDataFromTheServer()
        {
            await LogIn();
            await Tap("Profile");
            await Tap("Settings");
            await Tap("Personal data");

            Assert.Contains("# PersonalDataPage", Screen);
            Assert.Contains("Mario Rossi", Screen);
            Assert.Contains("RSSMRA80A01F205X", Screen);
            Assert.Contains("Via Roma, 10 - Milano (MI) - 20121", Screen);
            Assert.Contains("mario.rossi@example.com", Screen);
            Assert.Contains("3331234567", Screen);
        }

        [Fact]
        public async Task NeedHelpReachesPersonalDataAndTheCadastralHelp()
        {
            await LogIn();
            await Tap("Profile");
            await Tap("Support");
            await Tap("Need help");
            await Tap("Personal data");
            await Tap("Contact details");
            Assert.Contains("# PersonalDataPage", Screen);
            Assert.Contains("RSSMRA80A01F205X", Screen);

            await Do("back");
            await Tap("Cadastral data");
            await Tap("WhatsApp");
            await Tap("Toll-free");

            Assert.Contains("# CadastalDataPage", Screen);
            // The WhatsApp and toll-free taps each appear as an external launch in Phone.Events.
            Assert.Contains(Phone.Events, e => e.Contains("wa.me"));
            Assert.Contains(Phone.Events, e => e.Contains("PhoneDialer"));
        }

        [Fact]
        public async Task WrongCurrentPasswordShowsItsErrorAndChangesNothing()
        {
            await OpenChangePassword("mario.rossi", "3331234567");
            // The stored hash is taken before the attempt so that any write to it can be detected.
            var before = ByEmail("mario.rossi").Password;
            await FillPasswords("Wrong1234", "NewPass12", "NewPass12");

            Assert.Contains("The current password is wrong", Screen);
            Assert.DoesNotContain("Password changed", Screen);
            Assert.Equal(before, ByEmail("mario.rossi").Password);
        }

        [Fact]
        public async Task ChangePasswordChecksTheNewOneThenTheNextLoginNeedsIt()
        {
            await OpenChangePassword("giulia.neri", "3331112222");
            await FillPasswords("Password1!", "newpass", "newpass");
            // The too-weak password is reported under the new-password field.
            Assert.Contains("The password is not valid", Between("New password", "Confirm password"));
            await FillPasswords("Password1!", "NewPass12", "NewPass13");
            // With a valid new password but a different confirmation, the error moves from the
            // new-password field to the confirmation field.
            Assert.DoesNotContain("The password is not valid", Between("New password", "Confirm password"));
            Assert.Contains("The password is not valid", Between("Confirm password", "[ Confirm ]"));
            await FillPasswords("Password1!", "NewPass12", "NewPass12");
            Assert.Contains("Password changed", Screen);
            // The store keeps the MD5 of the password, so Store.Md5 gives the value to compare.
            Assert.Equal(Store.Md5("NewPass12"), ByEmail("giulia.neri").Password);

            // A fresh device with the old password gets the error screen and no OTP step.
            await LogInOnANewDevice("giulia.neri", "Password1!", "3331112222");
            Assert.Contains("Wrong user or password", Screen);
            await LogInOnANewDevice("giulia.neri", "NewPass12", "3331112222");
            Assert.Contains("# MainContainerPage", Screen);
        }

        [Fact]
        public async Task ChangeUsernameWithSmsCodeThenTheNextLoginUsesIt()
        {
            await LogIn("paolo.gallo", "Password1!", "3332223333");
            await Tap("Profile");
            await Tap("Settings");
            await Tap("Change username");
            Assert.Contains("paolo.gallo", Screen);
            await Tap("Continue");
            await Type(2, "paolo.g");
            await Tap("Continue");
            // The lowest Continue on the screen is tapped, below the one used before.
            await TapLine(Screen.Split('\n').Last(l => l.Contains("[ Continue ]")));
            // The phone number is masked on the page showing where the SMS code went.
            Assert.Contains("333*****333", Screen);
            await TypeCode(Store.LastSmsCode("3332223333"));
            await Tap("Continue");

            Assert.Contains("# ChangeUsernamePage", Screen);
            Assert.Equal("paolo.g", ByEmail("paolo.gallo").Username);
            await LogInOnANewDevice("paolo.gallo", "Password1!", "3332223333");
            Assert.Contains("Wrong user or password", Screen);
            await LogInOnANewDevice("paolo.g", "Password1!", "3332223333");
            Assert.Contains("# MainContainerPage", Screen);
        }

        [Fact]
        public async Task AuthorizationsOpensTheAppSettingsOfTheDevice()
        {
            await LogIn();
            await Tap("Profile");
            await Tap("Settings");
            await Tap("Authorizations");

            Assert.Contains(Phone.Events, e => e.Contains("AppSettings"));
        }

        [Fact]
        public async Task PrivacyShowsTheConsentsAndSaveStoresThem()
        {
            await LogIn("sara.conti", "Password1!", "3333334444");
            await Tap("Profile");
            await Tap("Privacy");
            // The last word of each switch line is its state; this account starts with only the
            // first consent on.
            Assert.Equal(new[] { "on", "off", "off" }, Switches().Select(l => l.Split(' ').Last()));
            Assert.Contains("[ Save ] [disabled]", Screen);

            // Toggling the second switch enables Save, which stays disabled while nothing has
            // changed.
            await TapLine(Switches()[1]);
            Assert.DoesNotContain("[ Save ] [disabled]", Screen);
            await Tap("Save");
            Assert.True((bool)ByEmail("sara.conti").Privacy["thirdPartFlag"]);

            // Restarting reloads the consents, so on, on, off shows that the change was saved and
            // is read back.
            await Start();
            await Tap("Profile");
            await Tap("Privacy");
            Assert.Equal(new[] { "on", "on", "off" }, Switches().Select(l => l.Split(' ').Last()));
        }

        [Fact]
        public async Task PrivacyWithAPersonalDataCaseRunningSaysSoAndCloses()
        {
            await LogIn("elena.ferri", "Password1!", "3334445555");
            await Tap("Profile");
            await Tap("Privacy");
            // For this account, tapping the third switch raises the in-progress alert, and
            // answering OK returns to the main container.
            await TapLine(Switches()[2]);
            Assert.Contains("A request is already in progress", Screen);

            await Do("answer OK");
            Assert.Contains("# MainContainerPage", Screen);
        }

        [Fact]
        public async Task PrivacyNoticeOpensAsPdf()
        {
            await LogIn();
            await Tap("Profile");
            await Tap("Privacy");
            await Tap("Read the privacy notice");

            // The notice is handed to the launcher as a file whose name ends in .pdf.
            Assert.Contains(Phone.Events, e => e.Contains("Launcher") && e.EndsWith(".pdf"));
        }
    }
}
