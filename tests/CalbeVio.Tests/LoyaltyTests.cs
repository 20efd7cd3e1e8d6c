/*
 * UI tests for the loyalty area, energy monitoring, promotions, notifications and pushes or links
 * that open pages. They use two seeded users: the default one, who is a member, and anna.bianchi,
 * who is not and has no energy meter. Tests inspect the local server's Store to read SMS codes,
 * count sent messages and check the cases or consents the app's calls left on a user. Screen lines
 * are also parsed to tap elements found by their position next to a known label.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Stubs.Phone;
using Xunit;

namespace CalbeVio.Tests
{
    public class LoyaltyTests : PhoneTest
    {
        /// <summary>
        /// This deep link is passed to Start before login to check that the app opens Midori once
        /// the user has logged in.
        /// </summary>
        const string Hub = "https://app.fenrelio.example/fenrelioHub";

        /// <summary>
        /// The last element labelled Midori is tapped, since the label can appear more than once on
        /// the home screen.
        /// </summary>
        Task Midori() => TapLast("Midori");

        /// <summary>
        /// This user's SMS codes go to 3471234567, which the tests below read back.
        /// </summary>
        Task Anna() => LogIn("anna.bianchi", "Password2!", "3471234567");

        [Fact]
        public async Task MidoriTabShowsThePointsTheFaqAndTheInfoPopup()
        {
            await LogIn();
            await Midori();
            Assert.Contains("# MidoriPage", Screen);
            Assert.Contains("1250", Screen);

            await Tap("What is Midori?");
            Assert.Contains("# QuestionPage", Screen);
            await Do("back");
            await Tap("ShowRegisterSustainableActionInfo_Tapped");
            Assert.Contains("CloseDetailPopup_Tapped", Screen);
        }

        [Fact]
        public async Task NonMemberSubscribesWithTheLoyaltySmsCode()
        {
            await Anna();
            // The outbox is counted first, so the later check proves a new SMS was sent by the
            // subscribe tap and not earlier.
            var sms = Store.Outbox.Count;
            await Midori();
            Assert.DoesNotContain("1250", Screen);

            await Tap("[ ");
            Assert.Contains("SMS to 3471234567", Store.Outbox.Last());
            Assert.True(Store.Outbox.Count > sms);
            Assert.Contains("web https://loyalty.example/otp_loyalty", Screen);
        }

        [Fact]
        public async Task MemberOpensTheLoyaltyAreaWithTheGuid()
        {
            await LogIn();
            await Tap("Fenrelio Play");
            Assert.Contains("# LoyaltyWebViewPage", Screen);
            // The expected query value is derived from the customer code: Store.Md5 gives 32 hex
            // characters, FromHexString turns them into 16 bytes, and the Guid byte constructor
            // reads its first three fields little-endian. As a result, the printed Guid reorders
            // those bytes compared with the MD5 hex.
            Assert.Contains("web https://loyalty.example/homepage?q=" + new Guid(Convert.FromHexString(Stubs.Server.Store.Md5("1000012345"))), Screen);
        }

        [Fact]
        public async Task MemberOpensTheLoyaltyAreaFromTheMidoriTab()
        {
            await LogIn();
            await Midori();
            await Tap("[ Joined ]");
            Assert.Contains("# LoyaltyWebViewPage", Screen);
            Assert.Contains("web https://loyalty.example/homepage?q=", Screen);
        }

        [Fact]
        public async Task EnergyMonitoringIsActivatedWithTheConsentsAndTheSmsCode()
        {
            await Anna();
            await Tap("Monitor your consumption");
            Assert.Contains("# MidoriInfoPage", Screen);
            // The activate button is the last line holding a bracketed button, and it must start
            // disabled.
            var activate = Screen.Split('\n').Last(l => l.Contains("[ "));
            Assert.Contains("[disabled]", activate);
            // Every checkbox line is tapped by its element number, which should enable the button.
            foreach (var box in Screen.Split('\n').Where(l => l.Contains("(tap CheckTapped)")).Select(Number).ToList()) await Do("tap " + box);
            Assert.DoesNotContain("[disabled]", Screen.Split('\n').Last(l => l.Contains("[ ")));

            // Two taps on the last button, a code entry and a third tap walk through the
            // activation and SMS-code steps.
            await TapLast("[ ");
            await TapLast("[ ");
            await TypeCode(Store.LastSmsCode("3471234567"));
            await TapLast("[ ");

            var anna = Store.Users.First(u => u.Username == "anna.bianchi");
            // The flag is lowercased because a JSON boolean read as a string gives True while a
            // string value may be true.
            Assert.Equal("true", ((string)anna.Privacy?["consumptionMonitoringFlag"])?.ToLowerInvariant());
            Assert.Contains(anna.Cases, c => (string)c["vasCode"] == "Fenrelio00343" && (string)c["process"] == "AddVas");
        }

        [Fact]
        public async Task EnergyWidgetOnHomeOpensTheMicroApp()
        {
            await LogIn();
            Assert.Contains("Today's consumption / 4.2 kWh so far", Screen);

            await Tap("Today's consumption");
            Assert.Contains("[device] Midori micro-app: home of 1000012345 (contract 40123)", Phone.Events);
        }

        [Fact]
        public async Task WithoutTheEnergyMeterHomeShowsTheActivationCard()
        {
            await Anna();
            Assert.Contains("Monitor your consumption", Screen);
            Assert.DoesNotContain("Today's consumption", Screen);
        }

        [Fact]
        public async Task AworldAndInitiativesOpenTheirWebViews()
        {
            await LogIn();
            await Tap("Green week");
            Assert.Contains("web https://www.fenrelio.example/green-week", Screen);
            await Do("back");

            await Midori();
            var lines = Screen.Split('\n').ToList();
            // The initiative to open is the element on the line just above the sustainable-action
            // info button.
            await Do("tap " + Number(lines[lines.FindIndex(l => l.Contains("ShowRegisterSustainableActionInfo_Tapped")) - 1]));
            Assert.Contains("# AworldPage", Screen);
            // The key parameter must look like a JWT: three dot-separated parts, the first
            // starting with eyJ, which is how base64 of a JSON object beginning with a brace and a
            // quote starts.
            Assert.Matches(@"web https://\S+\?key=eyJ\S+\.\S+\.\S+", Screen);
        }

        [Fact]
        public async Task PromotionsShowFriendsAndShareTheCode()
        {
            await LogIn();
            await TapLast("Profile");
            await Tap("Bring a friend");
            Assert.Contains("# PromoPage", Screen);
            Assert.Contains("Welcome discount", Screen);

            await Tap("Bring a friend");
            Assert.Contains("# BringFriendPage", Screen);
            // A line holding only 2 is the number of friends brought so far.
            Assert.Contains("\n  2\n", Screen);
            Assert.Contains("50 EUR", Screen);
            var lines = Screen.Split('\n').ToList();
            // The element right below the FRIEND25 code line is tapped before sharing, and the
            // copied code is checked on the clipboard.
            await Do("tap " + Number(lines[lines.FindIndex(l => l.Trim() == "FRIEND25") + 1]));
            await Tap("[ Share ]");
            Assert.Contains("[device] Clipboard: FRIEND25", Phone.Events);
            Assert.Contains(Phone.Events, e => e.StartsWith("[device] Share:") && e.Contains("FRIEND25"));
        }

        [Fact]
        public async Task NotificationInboxShowsTheMessages()
        {
            await LogIn();
            await Tap("NotificationButton_Tapped");
            Assert.Contains("Your bill is ready / March bill", Screen);
            Assert.DoesNotContain("Nessuna Notifica", Screen);
        }

        [Fact]
        public async Task EmptyInboxShowsNessunaNotifica()
        {
            var messages = Store.Seed["messages"];
            // The seed's messages are swapped for an empty array and restored in finally, so later
            // tests see the original inbox even if an assertion fails.
            Store.Seed["messages"] = new JArray();
            try
            {
                await LogIn();
                await Tap("NotificationButton_Tapped");
                Assert.Contains("Nessuna Notifica", Screen);
            }
            finally { Store.Seed["messages"] = messages; }
        }

        [Fact]
        public async Task MidoriPushOpensTheMicroAppWithItsData()
        {
            await LogIn();
            // A push carrying p_id and house_id must go to the Midori micro-app along with its
            // title and house.
            await Do("push {\"p_id\":\"P1\",\"title\":\"High consumption\",\"house_id\":\"IT001E12345678\"}");
            Assert.Contains(Phone.Events, e => e.StartsWith("[device] Midori micro-app: notification of 1000012345") && e.Contains("High consumption") && e.Contains("IT001E12345678"));
        }

        [Fact]
        public async Task PushWithAPathOpensItsPageAfterTheAutoLogin()
        {
            await LogIn();
            // Starting again with a push that has a path must first log in from the saved session,
            // then open that bill's page.
            await Start(push: "{\"path\":\"bolletta\",\"idFattura\":\"FE24000202\",\"commodity\":\"ELE\"}");
            Assert.Contains("# SupplyDetailsPage", Screen);
            Assert.Contains("95€ / Bimonthly consumption", Screen);
        }

        [Fact]
        public async Task HubDeepLinkAtStartOpensMidoriAfterLogin()
        {
            // The link is given before any login, so the app has to keep it through the whole
            // login and SMS-code flow.
            await Start(link: Hub);
            await Tap("already a customer");
            await Type(3, "mario.rossi");
            await Type(4, "Password1!");
            await Tap("Log in");
            await TypeCode(Store.LastSmsCode("3331234567"));
            await Tap("Continue");
            Assert.Contains("# MidoriPage", Screen);
        }
    }
}
