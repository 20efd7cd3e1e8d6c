/*
 * Checks what a fresh device shows at start, by server state: the access page with its two
 * choices, an update overlay when a newer version is published, a maintenance popup, and a
 * no-connection layer when offline. Tests that change a flag on the shared Store reset it in
 * finally, so later tests see the default server state.
 */
using System.Threading.Tasks;
using Xunit;

namespace CalbeVio.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public async Task NewDeviceShowsAccessPageWithItsTwoChoices()
        {
            await Start();

            Assert.Contains("# AccessPage", Screen);
            await Tap("Activate a supply");
            // Activating a supply leaves the app, so only a phone event naming the portal shows it
            // happened.
            Assert.Contains(Phone.Events, e => e.Contains("supply-portal"));
            await Tap("already a customer");
            Assert.Contains("# LogonPage", Screen);
        }

        [Fact]
        public async Task NewerVersionOnTheServerShowsTheUpdateOverlay()
        {
            Store.PublishVersion("9.9");
            try
            {
                await Start();
                Assert.Contains("New version [ 9.9 ]", Screen);
                // The overlay replaces the access page instead of sitting on top of it.
                Assert.DoesNotContain("# AccessPage", Screen);
                await Tap("Update");
                // The update button hands the store link to the device rather than opening
                // anything inside the app.
                Assert.Contains(Phone.Events, e => e.Contains("play.google.com"));
            }
            finally { Store.MinVersion = null; }
        }

        [Fact]
        public async Task MaintenanceOnTheServerShowsTheMaintenancePopup()
        {
            Store.Maintenance = true;
            try
            {
                await Start();
                // Maintenance blocks start entirely, so the access page never appears.
                Assert.Contains("System under maintenance", Screen);
                Assert.DoesNotContain("# AccessPage", Screen);
            }
            finally { Store.Maintenance = false; }
        }

        [Fact]
        public async Task OfflineDeviceShowsTheNoConnectionLayer()
        {
            await Start(offline: true);

            Assert.Contains("Connessione assente", Screen);
        }
    }
}
