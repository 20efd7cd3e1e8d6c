using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Stubs.Phone;
using Stubs.Server;
using Xunit;

namespace CalbeVio.Tests
{
    // The app's addresses are read once per process, so one stand-in server serves every test; each test gets a fresh device.
    public abstract class PhoneTest : IDisposable
    {
        /// <summary>
        /// Lazy's default mode runs this once even if test classes start in parallel. The address
        /// is set before any app starts.
        /// </summary>
        static readonly Lazy<StandInServer> server = new Lazy<StandInServer>(() =>
        {
            var s = StandInServer.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("CALBEVIO_SERVER", s.BaseAddress);
            return s;
        });

        protected Store Store => server.Value.Store;
        protected Phone Phone;
        protected string Screen;

        protected PhoneTest()
        {
            // Forces the server and its address variable into place before any Start.
            _ = server.Value;
            // A new device folder per test, so no saved session leaks between tests.
            Environment.SetEnvironmentVariable("CALBEVIO_DEVICE", Path.Combine(Path.GetTempPath(), "calbevio-test-" + Guid.NewGuid().ToString("N")));
        }

        protected async Task Start(bool offline = false, string push = null, string link = null)
        {
            // The old app is disposed before a new one starts on the same device.
            Phone?.Dispose();
            Phone = await Phone.StartAsync(offline, push, link);
            Screen = Phone.Screen();
        }

        protected async Task Do(string command) => Screen = await Phone.Do(command);

        protected async Task Tap(string text) => Screen = await Phone.Tap(text);

        // Types into the entry on the line after the label that shows the text.
        protected Task Type(int entry, string text) => Do($"type {entry} {text}");

        protected async Task LogIn(string username = "mario.rossi", string password = "Password1!", string phone = "3331234567")
        {
            await Start();
            await Tap("already a customer");
            await Type(3, username);
            await Type(4, password);
            await Tap("Log in");
            await TypeCode(Store.LastSmsCode(phone));
            await Tap("Continue");
        }

        protected async Task TypeCode(string code)
        {
            // Code cells are entries, either empty ("] entry") or filled ("] entry ="). A code
            // longer than the cells overruns the list.
            var cells = Screen.Split('\n').Where(l => l.Trim().EndsWith("] entry") || l.Contains("] entry =")).Select(l => int.Parse(Number(l))).ToList();
            for (int i = 0; i < code.Length; i++) await Type(cells[i], code[i].ToString());
        }

        // The number of a numbered screen line ("  [12] text" gives 12).
        protected static string Number(string line) => line.Trim().Substring(1, line.Trim().IndexOf(']') - 1);

        // Taps the last numbered line that shows the text (the tab bar sits below the cards).
        protected Task TapLast(string text) => Do("tap " + Number(Screen.Split('\n').Last(l => l.TrimStart().StartsWith("[") && l.Contains(text))));

        // Taps the line right after the first one that shows the label (a radio button or entry under its text).
        protected Task TapAfter(string label)
        {
            var lines = Screen.Split('\n').ToList();
            return Do("tap " + Number(lines[lines.FindIndex(l => l.Contains(label)) + 1]));
        }

        // The signature popup's Continue, the SMS code, then the OTP page's Continue.
        protected async Task ConfirmWithSmsCode(bool signature = true)
        {
            if (signature) await Tap("[ Continue ]");
            // Reads the SMS for 3331234567 only, so it fits tests logged in as mario.rossi.
            await TypeCode(Store.LastSmsCode("3331234567"));
            await Tap("[ Continue ]");
        }

        public void Dispose() => Phone?.Dispose();
    }
}
