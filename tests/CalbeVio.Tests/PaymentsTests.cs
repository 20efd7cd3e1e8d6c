/*
 * Drives the payments-and-bills screens of the phone app through text commands against a stub
 * server, then checks both the screen text and the records left in the stub store for the user
 * mario.rossi. Most tests open a flow with OpenPayments, pick a bill or supply, confirm with an
 * SMS code, and read the newest case of the expected type back through Case. The constructor first
 * clears that user's Credit, ModifyPaymentData and ProofPayment cases, so Case and the "already in
 * progress" checks see only cases that the running test creates or seeds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Stubs.Server;
using Xunit;

namespace CalbeVio.Tests
{
    public class PaymentsTests : PhoneTest
    {
        /// <summary>
        /// This is looked up again on every access, so it reflects the store's current state. First
        /// throws if no such user exists.
        /// </summary>
        User Mario => Store.Users.First(u => u.Username == "mario.rossi");

        /// <summary>
        /// Returns the most recently added case of that type, or null when there is none. An
        /// assertion that indexes a null result then throws instead of failing with a clear
        /// message.
        /// </summary>
        JObject Case(string type) => Mario.Cases.LastOrDefault(c => (string)c["caseType"] == type);

        /// <summary>
        /// xUnit builds a new instance for each test, so this cleanup runs before every test.
        /// </summary>
        public PaymentsTests() => Mario.Cases.RemoveAll(c => (string)c["caseType"] is "Credit" or "ModifyPaymentData" or "ProofPayment");

        /// <summary>
        /// Taps the first line that contains text at or after the first line that contains after.
        /// For example, TapAfter("By e-mail", "( )") picks the radio button under the e-mail option
        /// rather than the first "( )" on screen. If after is absent, FindIndex gives -1 and
        /// Skip(-1) skips nothing, so the search starts at the top.
        /// </summary>
        Task TapAfter(string after, string text)
        {
            var lines = Screen.Split('\n').ToList();
            // First throws when no line from that point on contains text.
            var l = lines.Skip(lines.FindIndex(x => x.Contains(after))).First(x => x.Contains(text)).Trim();
            return Do("tap " + Number(l));
        }

        /// <summary>
        /// The order is login, then support, then the payments menu, then the named job.
        /// </summary>
        async Task OpenPayments(string job)
        {
            await LogIn();
            await Tap("supportButton");
            await Tap("Payments and bills");
            await Tap(job);
        }

        [Fact]
        public async Task ProofOfPaymentUploadsAPdfOfAnExpiredBillAndOpensACase()
        {
            // The unique name keeps repeated or parallel runs from sharing a file. The content is
            // only a minimal PDF header and end marker.
            var pdf = Path.Combine(Path.GetTempPath(), "receipt-" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            await OpenPayments("Send proof of payment");
            Assert.Contains("FG24000404", Screen);
            Assert.DoesNotContain("FE24000202", Screen);
            await Tap("( )");
            await Tap("Continue");
            // Send stays disabled until a document is attached.
            Assert.Contains("[ Send ] [disabled]", Screen);
            await Tap("Upload document");
            await Tap("Upload a file");
            await Do("file " + pdf);
            await Tap("Send");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            var c = Case("ProofPayment");
            Assert.Equal("FG24000404", (string)c["invoiceNumber"]);
            // The case links the upload through caseLinkedDoc[0].docId, which is the key into
            // Store.Uploads. The stored filename must equal the temp file's name.
            Assert.Equal(Path.GetFileName(pdf), (string)Store.Uploads[(string)c["caseLinkedDoc"][0]["docId"]]["filename"]);
        }

        [Fact]
        public async Task SendingModeByEmailNeedsAValidAddressAndChangesTheSupply()
        {
            await OpenPayments("Change bill delivery");
            await Tap("Paper bill");
            Assert.Contains("[5] (o)", Screen);
            await TapAfter("By e-mail", "( )");
            // An address with no dot after the @ keeps Save disabled. The test then types a valid
            // address into the same field 6.
            await Type(6, "mario@bad");
            Assert.Contains("[ Save ] [disabled]", Screen);
            await Type(6, "m.rossi@example.com");
            await Tap("[ Save ]");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            // The supply is found by its podPdr code. Its infoPaymentMethod must now hold EML and
            // the new address, and the case must reference billing profile BP-0002.
            var m = Mario.Supplies.First(s => (string)s["podPdr"] == "00881234567890")["infoPaymentMethod"];
            Assert.Equal("EML", (string)m["shippingMethod"]);
            Assert.Equal("m.rossi@example.com", (string)m["billingEmail"]);
            Assert.Equal("BP-0002", (string)Case("ModifyPaymentData")["billingProfileId"]);
        }

        [Fact]
        public async Task SendingModeByPostSendsTheTypedCityAndTheSupplysCountry()
        {
            await OpenPayments("Change bill delivery");
            await Tap("Fenrelio Luce Fix 24 / Via Roma");
            await TapAfter("By post", "( )");
            await Type(12, "Sesto San Giovanni");
            await Tap("[ Save ]");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            var m = Mario.Supplies.First(s => (string)s["podPdr"] == "IT001E12345678")["infoPaymentMethod"];
            // The city comes from the typed text, while the country IT is checked as the supply's
            // value.
            Assert.Equal(("PST", "Sesto San Giovanni", "IT"), ((string)m["shippingMethod"], (string)m["shippingCity"], (string)m["shippingCountry"]));
        }

        [Fact]
        public async Task SendingModeWithARequestRunningSaysSoAndCloses()
        {
            // Seeding a working (WKNG) case of the same type makes the flow report a running
            // request. Answering OK returns to the payments page.
            Mario.Cases.Add(new JObject { ["caseId"] = "CASE-RUN", ["caseType"] = "ModifyPaymentData", ["caseStatus"] = "WKNG", ["availablePowerReq"] = 0, ["potentialityReq"] = 0 });
            await OpenPayments("Change bill delivery");
            Assert.Contains("already in progress", Screen);
            await Do("answer OK");

            Assert.Contains("# PaymentsAndBillsPage", Screen);
        }

        [Fact]
        public async Task FreeInstallmentPlanOfThreeInstallmentsIsSent()
        {
            await OpenPayments("Pay in installments");
            await TapAfter("FE24000202", "( )");
            // The line after the minus_Tapped control must show 2. One plus tap raises it to 3 and
            // disables plus, so 3 is the highest count here.
            Assert.Contains("2", Screen.Split('\n').SkipWhile(l => !l.Contains("minus_Tapped")).Skip(1).First());
            await Tap("plus_Tapped");
            Assert.Contains("(tap plus_Tapped) [disabled]", Screen);
            await Tap("Request installments");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            var c = Case("Credit");
            // The plan is sent as PRT with category RTZ and installments "3", together with the
            // chosen bill and its supply.
            Assert.Equal(("PRT", "RTZ", "3", "FE24000202", "IT001E12345678"), ((string)c["requestType"], (string)c["planCategory"], (string)c["installments"], (string)c["invoiceNumber"], (string)c["podPdr"]));
        }

        [Fact]
        public async Task FixedInstallmentPlanIsSentWithoutChoosingTheNumber()
        {
            await OpenPayments("Pay in installments");
            await TapAfter("FG24000404", "( )");
            // For FG24000404 there is no count to choose, so the plus control is absent.
            Assert.DoesNotContain("plus_Tapped", Screen);
            await Tap("Request installments");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            Assert.Equal(("PRT", "FG24000404"), ((string)Case("Credit")["requestType"], (string)Case("Credit")["invoiceNumber"]));
        }

        [Fact]
        public async Task ExtensionMovesTheDueDateTenDaysAndIsSent()
        {
            await OpenPayments("Request an extension");
            await Tap("( )");
            // The proposed date shown is today plus 30 days in dd/MM/yyyy format, and the stored
            // newPaymentDate must match it by date.
            Assert.Contains(DateTime.Today.AddDays(30).ToString("dd/MM/yyyy"), Screen);
            await Tap("Request extension");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            var c = Case("Credit");
            Assert.Equal(("DLZ", "FE24000202"), ((string)c["requestType"], (string)c["invoiceNumber"]));
            Assert.Equal(DateTime.Today.AddDays(30), DateTime.Parse((string)c["newPaymentDate"]).Date);
        }

        [Fact]
        public async Task RefundOfABillInCreditIsSent()
        {
            await OpenPayments("Request a refund");
            // A bill in credit is listed with a negative amount.
            Assert.Contains("-30 EUR", Screen);
            await Tap("( )");
            await Tap("Request refund");
            await ConfirmWithSmsCode();

            Assert.Contains("Request sent", Screen);
            Assert.Equal(("RMB", "IT001E87654321"), ((string)Case("Credit")["requestType"], (string)Case("Credit")["podPdr"]));
            await Tap("[ OK ]");
            await Tap("Profile");
            await Tap("Support");
            await Tap("My requests");
            // The new case appears in My requests with its type label, status, area and caseId.
            Assert.Contains("Extension, refund or installments / In progress / Payments and bills / Request number / " + Case("Credit")["caseId"], Screen);
        }

        [Fact]
        public async Task ACreditRequestWhileAnotherRunsOnThePodSaysItIsInProgress()
        {
            // A WKNG Credit case on the same supply blocks the extension after SMS confirmation.
            // No second Credit case is stored, so the count stays at the seeded one.
            Mario.Cases.Add(new JObject { ["caseId"] = "CASE-RUN", ["caseType"] = "Credit", ["caseStatus"] = "WKNG", ["podPdr"] = "IT001E12345678", ["availablePowerReq"] = 0, ["potentialityReq"] = 0 });
            await OpenPayments("Request an extension");
            await Tap("( )");
            await Tap("Request extension");
            await ConfirmWithSmsCode();

            Assert.Contains("Request already in progress", Screen);
            Assert.Equal(1, Mario.Cases.Count(c => (string)c["caseType"] == "Credit"));
        }

        [Fact]
        public async Task PaymentMethodsShowEachSupplyMethodAndLeadToThePortalAndTheForms()
        {
            await LogIn();
            await Tap("Profile");
            await Tap("Settings");
            await Tap("Payment methods");
            Assert.Contains("Payment slip", Screen);
            Assert.Contains("Bank direct debit", Screen);
            Assert.Contains("IT60X0542811101000000123456", Screen);
            Assert.Contains("Credit card", Screen);
            Assert.Contains("************4242", Screen);

            await Tap("[2] Payment methods");
            // Tapping the portal entry must raise a browser event whose URL carries an
            // authentication parameter and the user's accountId.
            Assert.Contains(Phone.Events, e => e.Contains("Browser") && e.Contains("energia/login?authentication=") && e.Contains("accountId=" + Mario.AccountId));

            // Edit is the editButton_Tapped control on the first matching line after the card
            // ending 4242.
            await TapAfter("4242", "editButton_Tapped");
            Assert.Contains("# OptionsPaymentPage", Screen);
            await Tap("New payment method");
            Assert.Contains("# NewBankAccountPage", Screen);
            Assert.Contains("IBAN", Screen);
        }
    }
}
