/*
 * Covers the Support area: help topics and contact links, information requests, complaints with an
 * uploaded form, technical requests and the list of the user's requests with its filters. Open
 * logs in and walks a path of labels. Pick and Nums address pickers and editors by their position
 * on Screen. Each sent request passes the SMS-code confirmation and is then checked as a new entry
 * in the default user's Cases on the stub server. A test that adds to that shared list removes the
 * entry in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalbeVio.Tests
{
    public class SupportTests : PhoneTest
    {
        /// <summary>
        /// Picker item texts for the default user's two supplies, written exactly as the supply
        /// picker shows them. The double space before the code must match too.
        /// </summary>
        const string Light = "Via Roma, 10 - Milano MI - 20121 /  POD IT001E12345678", Gas = "Via Roma, 10 - Milano MI - 20121 /  PDR 00881234567890";

        /// <summary>
        /// Looked up afresh on every access. Tests append to and read this user's Cases, which are
        /// shared across tests.
        /// </summary>
        Stubs.Server.User Mario => Store.Users.First(u => u.Username == "mario.rossi");

        /// <summary>
        /// Each label in path is tapped in the given order after reaching Support, e.g. Open("Need
        /// help", "Send a request") reaches the request form.
        /// </summary>
        async Task Open(params string[] path)
        {
            await LogIn();
            await Tap("Profile");
            await Tap("Support");
            foreach (var p in path) await Tap(p);
        }

        // Numbers of the screen lines that contain the text.
        int[] Nums(string text) => Screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[") && l.Contains(text)).Select(l => int.Parse(Number(l))).ToArray();

        /// <summary>
        /// n counts pickers top-down on the current screen, so Pick(1, "Bills") sets the second
        /// one. A picker that appears or disappears shifts the later indexes.
        /// </summary>
        Task Pick(int n, string item) => Do($"pick {Nums("] picker")[n]} {item}");


        /// <summary>
        /// The caller must already be on the request form. This fills supply, topic and message in
        /// that order, since Send stays disabled until all three are set.
        /// </summary>
        async Task InformationRequest(string message)
        {
            await Pick(0, Light);
            await Pick(1, "Bills");
            await Type(Nums("] editor")[0], message);
            await Tap("Send");
            await ConfirmWithSmsCode();
        }

        /// <summary>
        /// Send is asserted disabled before fill and enabled after, so each fill must set exactly
        /// what the form requires. The returned case is the latest one of the given type; Last
        /// throws if none was stored.
        /// </summary>
        async Task<JObject> TechRequest(string title, Func<Task> fill, string process)
        {
            await Open("Need help", "Technical requests", title);
            Assert.Contains("[ Send ] [disabled]", Screen);
            await fill();
            Assert.DoesNotContain("[ Send ] [disabled]", Screen);
            await Tap("Send");
            await ConfirmWithSmsCode();
            Assert.Contains("Request sent", Screen);
            return Mario.Cases.Last(c => (string)c["caseType"] == process);
        }

        [Fact]
        public async Task NeedHelpTopicsOpenTheirPagesAndContactsOpenOnTheDevice()
        {
            await Open("Need help");
            // Each topic page is left with back, returning to Need help for the next tap.
            foreach (var (topic, page) in new[] { ("Personal data", "RegistryPage"), ("Offers and services", "OfferAndServicePage"), ("Payments and bills", "PaymentsAndBillsPage"), ("Technical requests", "TechRequestsPage") })
            {
                await Tap(topic);
                Assert.Contains("# " + page, Screen);
                await Do("back");
            }
            // The contact entries open outside the app, so they are checked later only through
            // phone events.
            await Tap("WhatsApp");
            await Tap("Toll-free");
            await Tap("Consumption");
            await Tap("Self-reading");

            Assert.Contains("# SelfReadingPage", Screen);
            Assert.Contains("Send your meter reading", Screen);
            Assert.Contains(Phone.Events, e => e.Contains("wa.me/393401234567"));
            Assert.Contains(Phone.Events, e => e.Contains("PhoneDialer: 800123456"));
        }

        [Fact]
        public async Task InformationRequestIsSentAfterTheSmsCode()
        {
            await Open("Need help", "Send a request");
            await InformationRequest("When is my next bill due?");

            Assert.Contains("Request sent", Screen);
            // Cases are appended, so the last one is the request just sent.
            var c = Mario.Cases.Last();
            Assert.Equal("InformationRequest", (string)c["caseType"]);
            // The picked topic is stored as a pair of subject codes.
            Assert.Equal("INFO_BILL / BILL_AMOUNT", (string)c["caseSubject"]);
            Assert.Equal("IT001E12345678", (string)c["podPdr"]);
        }

        [Fact]
        public async Task SendStaysDisabledWhileARequiredFieldIsEmpty()
        {
            await Open("Need help", "Send a request");
            await Pick(0, Light);
            await Pick(1, "Bills");
            Assert.Contains("[ Send ] [disabled]", Screen);

            await Type(Nums("] editor")[0], "Hello");
            Assert.DoesNotContain("[ Send ] [disabled]", Screen);
        }

        async Task Complaint(string source, string file)
        {
            await Open("Need help", "Offers and services", "Send a complaint");
            await Pick(0, Gas);
            await Pick(1, "Bills");
            await Tap("Complaint form");
            Assert.Contains(Phone.Events, e => e.Contains("ModuloReclamo.pdf"));
            // A fresh random name with the given extension lets the upload be matched by file name
            // afterwards. The content is a PDF header even for the photo case.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + file);
            File.WriteAllText(path, "%PDF-1.4 complaint");
            await Tap("Upload");
            await Tap(source);
            await Do("file " + path);
            await Type(Nums("] editor")[0], "The March bill is wrong");
            await Tap("Send");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            var c = Mario.Cases.Last();
            Assert.Equal("Complaint", (string)c["caseType"]);
            // The case's first linked document id points to a stub upload whose file name must
            // equal the temp file's.
            Assert.Equal(Path.GetFileName(path), (string)Store.Uploads[(string)c["caseLinkedDoc"][0]["docId"]]["filename"]);
        }

        [Fact]
        public Task ComplaintWithTheFormAsPdfIsSent() => Complaint("PDF", ".pdf");

        [Fact]
        public Task ComplaintWithTheFormAsPhotoIsSent() => Complaint("Gallery", ".jpg");

        [Fact]
        public async Task TechnicalRequestBecomesACase()
        {
            var c = await TechRequest("Gas pressure check", () => Pick(0, Gas), "SupplyVoltagePressureVerification");
            Assert.Equal("GAS", (string)c["commodityType"]);
        }

        [Fact]
        public async Task GasQuoteNeedsTheMeterMovedOrANewPotential()
        {
            // The supply alone leaves Send disabled; the second answer completes the form.
            await TechRequest("Gas works quote", async () =>
            {
                await Pick(0, Gas);
                Assert.Contains("[ Send ] [disabled]", Screen);
                await Pick(1, "Yes");
            }, "EstimatePlantChange");
        }

        [Fact]
        public async Task MovingTheMeterAsksTheDistance()
        {
            var c = await TechRequest("Move the meter", async () => { await Pick(0, Light); await Pick(1, "More than 10 metres"); }, "MeasurementGroupChange");
            // The "More than 10 metres" choice is stored as distanceShift "02".
            Assert.Equal("02", (string)c["distanceShift"]);
        }

        [Fact]
        public async Task PowerChangeOpensAFreeFieldForTheLastPower()
        {
            // "Other power" brings up a free entry field, and typing a power into it completes the
            // form.
            await TechRequest("Change power", async () =>
            {
                await Pick(0, Light);
                await Pick(1, "Low voltage");
                await Pick(2, "Other power");
                await Type(Nums("] entry")[0], "10");
            }, "PowerVoltageVariation");
        }

        [Fact]
        public async Task MeterCheckOnGasForcesThePresence()
        {
            await TechRequest("Meter check", async () =>
            {
                await Pick(0, Gas);
                // On gas the presence picker is already set to Yes, so the fill needs no second
                // pick.
                Assert.Contains("picker Will you be there for the visit?: Yes", Screen);
            }, "MeasurementGroupVerification");
        }

        [Fact]
        public async Task VoltageCheckIsSentForTheLightSupply()
        {
            await Open("Need help", "Technical requests", "Voltage check");
            await Pick(0, Light);
            await Tap("send");
            await ConfirmWithSmsCode(false);

            Assert.Contains("Request sent", Screen);
            Assert.Equal("ELE", (string)Mario.Cases.Last(c => (string)c["caseType"] == "SupplyVoltagePressureVerification")["commodityType"]);
        }

        [Fact]
        public async Task ClosingTheGasSupplyShowsTheMeterSerial()
        {
            var c = await TechRequest("Close the supply", async () =>
            {
                await Pick(0, Gas);
                Assert.Contains("G-5566123", Screen);
            }, "Cessation");
            // The detachment date is stored as today in yyyy-MM-dd.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), (string)c["detachmentDate"]);
        }

        [Fact]
        public async Task ChangeOfGasUseAsksTheWithdrawalClass()
        {
            await Open("Need help", "Technical requests", "Change gas use");
            await Pick(0, Gas);
            await Pick(1, "Heating");
            // Picking a use fills in its withdrawal class, which is then stored on the case.
            Assert.Contains("7 days a week", Screen);
            await Tap("Confirm");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            Assert.Equal("7 days a week", (string)Mario.Cases.Last(c => (string)c["caseType"] == "ChangeOfUse")["withdrawalClass"]);
        }

        [Fact]
        public async Task RequestAlreadyRunningOnTheSupplyIsRefused()
        {
            // A case in progress on the light supply makes the new closing request on that supply
            // get refused. It is removed in finally because Cases is shared.
            var running = new JObject { ["caseType"] = "Cessation", ["caseStatus"] = "WKNG", ["podPdr"] = "IT001E12345678", ["caseCode"] = "CS-RUN" };
            Mario.Cases.Add(running);
            try
            {
                await Open("Need help", "Technical requests", "Close the supply");
                await Pick(0, Light);
                await Tap("Send");
                await ConfirmWithSmsCode();

                Assert.DoesNotContain("Request sent", Screen);
                // The refusal is matched case-insensitively on a single word.
                Assert.Contains("already", Screen, StringComparison.OrdinalIgnoreCase);
            }
            finally { Mario.Cases.Remove(running); }
        }

        [Fact]
        public async Task BudgetApprovalCallsOrWritesOnWhatsApp()
        {
            await Open("Need help", "Technical requests", "Quote approval");
            await Tap("WhatsApp");
            await Tap("Toll-free");

            Assert.Contains(Phone.Events, e => e.Contains("wa.me/393401234567"));
            Assert.Contains(Phone.Events, e => e.Contains("PhoneDialer: 800123456"));
        }

        [Fact]
        public async Task MyRequestsListsTheRequestsWithTheirStatus()
        {
            await Open("Need help", "Send a request");
            await InformationRequest("Can I get paper bills?");
            var code = (string)Mario.Cases.Last()["caseCode"];
            await Tap("OK");
            await Tap("Support");
            await Tap("My requests");

            // Each row shows type, status, group and request number. CS-0901 and CS-0902 come from
            // the stub's fixture cases.
            Assert.Contains("Request information / In progress / Offers and services / Request number / " + code, Screen);
            Assert.Contains("Meter check / Completed / Technical requests / Request number / CS-0901", Screen);
            Assert.Contains("Add a service / Cancelled / Offers and services / Request number / CS-0902", Screen);
        }

        [Fact]
        public async Task FiltersNarrowMyRequestsAndResetRestoresThem()
        {
            await Open("My requests");
            await Tap("FiltersTapped");
            // Status words also appear in list rows, so the filter option is taken with TapLast
            // instead of Tap.
            await TapLast("Completed");
            await Tap("Apply");
            Assert.Contains("CS-0901", Screen);
            Assert.DoesNotContain("CS-0902", Screen);

            await Tap("FiltersTapped");
            await Tap("Reset");
            Assert.Contains("CS-0901", Screen);
            Assert.Contains("CS-0902", Screen);

            await Tap("FiltersTapped");
            await TapLast("Offers and services");
            await Tap("Apply");
            Assert.Contains("CS-0902", Screen);
            Assert.DoesNotContain("CS-0901", Screen);

            await Tap("FiltersTapped");
            await Tap("Reset");
            await Tap("FiltersTapped");
            await TapAfter("Ultimi 12 mesi");
            await Tap("Apply");
            // The last-12-months period keeps CS-0901 and drops CS-0902.
            Assert.Contains("CS-0901", Screen);
            Assert.DoesNotContain("CS-0902", Screen);

            await Tap("FiltersTapped");
            await TapAfter("Ultimi 3 mesi");
            await TapLast("Cancelled");
            await Tap("Apply");
            // A 3-month period combined with the cancelled status leaves nothing, so the
            // empty-list text shows.
            Assert.Contains("No requests", Screen);
        }

        [Fact]
        public async Task ARequestOpensItsDetails()
        {
            await Open("My requests");
            // Tapping a row by its request number opens that request's details.
            await Tap("CS-0901");

            Assert.Contains("# MyRequestDetailsPage", Screen);
            Assert.Contains("Meter check", Screen);
            Assert.Contains("Completed", Screen);
            Assert.Contains("CS-0901", Screen);
        }
    }
}
