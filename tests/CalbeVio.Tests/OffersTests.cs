/*
 * Drives the app on a simulated phone through offers, the services attached to supplies, promo
 * codes and contract withdrawal, then checks the screen text and the server store for what each
 * flow recorded. Each test logs in through the inherited helpers and taps screen lines by their
 * visible text. OpenOffersAndServices and SendPromoCode chain the shared navigation, so the promo
 * tests only vary the account, the code and which supply radio is picked. Store is the same
 * in-process data the server changes, so a request's effect can be asserted as soon as the screen
 * reports it.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CalbeVio.Tests
{
    public class OffersTests : PhoneTest
    {
        /// <summary>
        /// Phone number of the account used by the deactivation and promo-limit tests; LastSmsCode
        /// needs it to fetch the code sent to that account.
        /// </summary>
        const string Luca = "3409876543";

        /// <summary>
        /// Looks up a supply by its podPdr field in the shared store; First throws if the user or
        /// the supply is absent, so changed fixture data fails the test with an exception rather
        /// than an assertion.
        /// </summary>
        Newtonsoft.Json.Linq.JObject Supply(string user, string pod) => Store.Users.First(u => u.Username == user).Supplies.First(s => (string)s["podPdr"] == pod);

        /// <summary>
        /// The defaults match LogIn's defaults, so a call without arguments opens the page for the
        /// default account.
        /// </summary>
        async Task OpenOffersAndServices(string user = "mario.rossi", string password = "Password1!", string phone = "3331234567")
        {
            await LogIn(user, password, phone);
            await Tap("supportButton");
            await Tap("Offers and services");
        }

        /// <summary>
        /// Picks the first supply radio, or the last one when lastSupply is set, then types the
        /// code into entry 2; with lastSupply the promo lands on IT001E12345678 instead of
        /// 00881234567890 (compare the two promo tests below).
        /// </summary>
        async Task SendPromoCode(string code, bool lastSupply = false)
        {
            await Tap("Activate a promo");
            // TapLast scans from the bottom of the screen, so it reaches the final radio when
            // several supplies are listed.
            await (lastSupply ? TapLast("( )") : Tap("( )"));
            await Tap("Continue");
            await Type(2, code);
            await Tap("Send");
        }

        [Fact]
        public async Task AnOfferFromHomeShowsPointsPriceAndTheSuppliesWithIt()
        {
            await LogIn();
            await Tap("Midori energy meter");
            Assert.Contains("See your consumption in real time", Screen);
            // The offer page lists each supply that already has the offer, with its address and
            // status.
            Assert.Contains("Fenrelio Luce Fix 24 / Via Roma 10, Milano / Active", Screen);

            // Going back to home makes the next offer card tappable again.
            await Do("back");
            await Tap("Boiler care");
            Assert.Contains("A yearly boiler check at home", Screen);
            Assert.Contains("[ Activate for 4,00 EUR/month ]", Screen);
        }

        [Fact]
        public async Task ActivatingAVasWithTheSmsCodeSendsTheRequestAndTheSupplyShowsItBeingActivated()
        {
            await LogIn();
            await Tap("Boiler care");
            await Tap("Activate for");
            await Tap("( )");
            await Tap("Continue");
            // TapLast takes the lowest Continue on the screen, below the first one already tapped.
            await TapLast("Continue");
            // The login SMS code has been consumed by now, so this reads the newer code sent for
            // the activation.
            await TypeCode(Store.LastSmsCode("3331234567"));
            await Tap("Continue");

            Assert.Contains("Request sent", Screen);
            // The server marks the new service Pending on the supply instead of removing or
            // activating it at once.
            Assert.Contains(Supply("mario.rossi", "00881234567890")["infoOffer"]["vas"], v => (string)v["vasCode"] == "Fenrelio00112" && (string)v["vasStatus"] == "Pending");
            Assert.Contains(Store.Users.First(u => u.Username == "mario.rossi").Cases, c => (string)c["caseType"] == "AddVas" && (string)c["podPdr"] == "00881234567890");

            // Restarting keeps the device folder set in the base constructor, so the app lands on
            // home without a new login and re-reads the supply status from the server.
            await Start();
            await Tap("Boiler care");
            Assert.Contains("Fenrelio Gas Fix 24 / Via Roma 10, Milano / Being activated", Screen);
        }

        [Fact]
        public async Task DeactivatingAVasWithTheSmsCodeRemovesItFromTheSupply()
        {
            await LogIn("luca.bianchi", "Password3!", Luca);
            await Tap("Boiler care");
            await Tap("Corso Francia 22, Torino / Active");
            await Tap("Desativar");
            await Tap("Assinar");
            Assert.Contains("Confirm the deactivation with the SMS code", Screen);
            await TypeCode(Store.LastSmsCode(Luca));
            await Tap("Continue");

            Assert.Contains("Request sent", Screen);
            // After deactivation the supply's service array must hold no entries at all.
            Assert.Empty(Supply("luca.bianchi", "00889876543210")["infoOffer"]["vas"]);
            Assert.Contains(Store.Users.First(u => u.Username == "luca.bianchi").Cases, c => (string)c["caseType"] == "RemoveVas");
        }

        [Fact]
        public async Task TheCostSharingVasOpensTheWebPortalInsteadOfActivating()
        {
            await LogIn();
            await Tap("Heating cost sharing");
            // This offer has no activation button; its action opens an external browser instead,
            // which shows up in Phone.Events.
            Assert.DoesNotContain("Activate for", Screen);
            await Tap("Cost sharing");

            Assert.Contains(Phone.Events, e => e.Contains("Browser") && e.Contains("url=area-clienti/cost-sharing"));
        }

        [Fact]
        public async Task AValidPromoCodeIsActivatedOnTheChosenSupply()
        {
            await OpenOffersAndServices();
            await SendPromoCode("ENERGY10");

            Assert.Contains("Promo activated", Screen);
            // Without lastSupply the promo is bound to the first supply radio, 00881234567890.
            Assert.Contains(Store.Users.First(u => u.Username == "mario.rossi").Promotions, p => (string)p["code"] == "ENERGY10" && (string)p["podPdr"] == "00881234567890");
        }

        [Fact]
        public async Task APromoCanBeActivatedOnTheLightSupplyOfAnAddressWithGasToo()
        {
            await OpenOffersAndServices();
            await SendPromoCode("ENERGY10", lastSupply: true);

            Assert.Contains(Store.Users.First(u => u.Username == "mario.rossi").Promotions, p => (string)p["code"] == "ENERGY10" && (string)p["podPdr"] == "IT001E12345678");
        }

        [Fact]
        public async Task AnInvalidPromoCodeIsRefused()
        {
            await OpenOffersAndServices();
            await SendPromoCode("NOPE");

            Assert.Contains("The promo code is not valid", Screen);
            Assert.DoesNotContain(Store.Users.First(u => u.Username == "mario.rossi").Promotions, p => (string)p["code"] == "NOPE");
        }

        [Fact]
        public async Task APromoCodePastTheMaximumIsRefused()
        {
            // This account's stored promotions already reach the server's limit, so the same code
            // that works for the default account is refused.
            await OpenOffersAndServices("luca.bianchi", "Password3!", Luca);
            await SendPromoCode("ENERGY10");

            Assert.Contains("Promo limit reached", Screen);
        }

        [Fact]
        public async Task AfterthoughtOpensThePortalForANewSupply()
        {
            await OpenOffersAndServices();
            await Tap("Withdraw from the contract");
            await Tap("Withdrawal");

            Assert.Contains(Phone.Events, e => e.Contains("Browser") && e.Contains("url=area-clienti/ripensamento"));
        }

        [Fact]
        public async Task AfterthoughtWithoutNewSuppliesShowsNoEligibleSupplies()
        {
            // This account has no supply that can be withdrawn, so the page shows a message and no
            // Withdrawal action.
            await OpenOffersAndServices("anna.bianchi", "Password2!", "3471234567");
            await Tap("Withdraw from the contract");

            Assert.Contains("No supply can be withdrawn", Screen);
            Assert.DoesNotContain("Withdrawal", Screen);
        }

        [Fact]
        public async Task NeedHelpAdditionalServicesOpensAnOffer()
        {
            await OpenOffersAndServices();
            await Tap("Additional services");
            await Tap("Boiler care");

            // "# OfferPage" is the page header line in the screen dump, proving the help link led
            // to the offer page itself.
            Assert.Contains("# OfferPage", Screen);
            Assert.Contains("A yearly boiler check at home", Screen);
        }
    }
}
