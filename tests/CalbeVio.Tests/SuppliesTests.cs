/*
 * Exercises a supply's detail screens: contract and technical data, activation steps, promotions,
 * services, bills with their filters and PDF documents, contract documents and cadastral data.
 * Tests log in, open a supply by its list label and assert on Screen. Downloads are checked by
 * reading the file path the device launcher was given from Phone.Events and reading that file. A
 * test that alters the shared stub Store restores it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalbeVio.Tests
{
    public class SuppliesTests : PhoneTest
    {
        // Taps the numbered line that shows exactly the text, or (next) the first numbered line after the line that shows it.
        Task TapLine(string text, bool next = false)
        {
            // Lines are trimmed so each numbered line starts with its bracketed number.
            var lines = Screen.Split('\n').Select(l => l.Trim()).ToList();
            // Exact mode matches only lines ending in "] text", so a label also found inside a
            // longer line is not taken. Next mode takes the first line containing the text, even
            // an unnumbered heading.
            var i = lines.FindIndex(l => next ? l.Contains(text) : l.EndsWith("] " + text));
            // On a miss, i is -1: exact mode throws on lines[-1], while next mode scans from the
            // top and taps the screen's first numbered line.
            var l = next ? lines.Skip(i + 1).First(x => x.StartsWith("[")) : lines[i];
            return Do("tap " + Number(l));
        }

        /// <summary>
        /// The newest launcher event wins, and the text after "Launcher: " is the file path. This
        /// throws if no file was opened.
        /// </summary>
        string LastFileOpened() => Phone.Events.Last(e => e.Contains("Launcher: ")).Split("Launcher: ")[1].Trim();

        /// <summary>
        /// Only the user name and phone vary here; the password is fixed, so every user passed must
        /// have that password.
        /// </summary>
        async Task OpenSupply(string supply, string user = "mario.rossi", string phone = "3331234567")
        {
            await LogIn(user, "Password1!", phone);
            await Tap(supply);
        }

        [Fact]
        public async Task DetailsTabShowsContractAndTechnicalData()
        {
            await OpenSupply("Luce / Active");
            Assert.Contains("# SupplyDetailsPage", Screen);
            Assert.Contains("IT001E12345678", Screen);
            // Detail fields render as a label line followed by an indented value line.
            Assert.Contains("Contract power\n  3\n", Screen);
            Assert.Contains("3.3", Screen);
            Assert.Contains("Contract bundle light", Screen);

            await Do("back");
            await Tap("Gas / Active");
            Assert.Contains("G-5566123", Screen);
            Assert.Contains("Riscaldamento", Screen);
        }

        [Fact]
        public async Task SupplyBeingActivatedShowsItsActivationSteps()
        {
            await LogIn();
            await Tap("Via Roma");
            // Next mode taps the first numbered line after the one mentioning the town, picking
            // that address's supply.
            await TapLine("Bergamo", true);
            await Tap("Being activated");

            var lines = Screen.Split('\n').Select(l => l.Trim()).ToList();
            // The line above each step name holds its marker: the first step must not show 1,
            // while the second still shows 2.
            Assert.NotEqual("1", lines[lines.IndexOf("Sottoscrizione Contratto") - 1]);
            Assert.Equal("2", lines[lines.IndexOf("Accettazione") - 1]);
            Assert.Contains("Controlli Completati", Screen);
            Assert.Contains("Expected activation: " + DateTime.Today.AddDays(20).ToString("dd-MM-yyyy"), Screen);
        }

        [Fact]
        public async Task ActivePromotionOpensItsPopup()
        {
            await OpenSupply("Luce / Active");
            await Tap("Welcome discount");

            Assert.Contains("5 euro al mese", Screen);
            Assert.Contains("2022-04-01", Screen);
            Assert.Contains("[ Chiudi ]", Screen);
        }

        [Fact]
        public async Task ActiveVasOpensItsDetailsWhereItCanBeDeactivated()
        {
            await OpenSupply("Luce / Active");
            await Tap("Midori / 2,00 EUR/month");

            Assert.Contains("# OfferForSupplyDetailsPage", Screen);
            Assert.Contains("Midori energy meter", Screen);
            await Tap("Disattiva");
            Assert.Contains("Confirm the deactivation with the SMS code", Screen);
        }

        [Fact]
        public async Task BillsHeaderShowsRegularOrExpiredPayments()
        {
            await OpenSupply("Luce / Active");
            await Tap("Bollette");
            Assert.Contains("Payments up to date", Screen);

            await Do("back");
            await Tap("Gas / Active");
            await Tap("Bollette");
            Assert.Contains("Bills to pay", Screen);
            Assert.DoesNotContain("Amount to pay", Screen);
        }

        [Fact]
        public async Task BillsHeaderShowsTheUnpaidTotal()
        {
            await OpenSupply("Luce / Active", "luigi.verdi", "3335556666");
            await Tap("Bollette");

            Assert.Contains("Bills to pay", Screen);
            Assert.Contains("Amount to pay: 40 EUR", Screen);
        }

        [Fact]
        public async Task FiltersNarrowTheBillsAndResetRestoresThem()
        {
            await OpenSupply("Luce / Active");
            await Tap("Bollette");
            await Tap("Filters");
            // Apply stays disabled until a filter is chosen.
            Assert.Contains("[ Apply ] [disabled]", Screen);

            await TapLine("Paid");
            Assert.DoesNotContain("[ Apply ] [disabled]", Screen);
            await Tap("Apply");
            // The paid filter keeps the 82€ bill and drops the 95€ one.
            Assert.Contains("82€", Screen);
            Assert.DoesNotContain("95€", Screen);

            await Tap("Filters");
            await Tap("Reset");
            Assert.Contains("82€", Screen);
            Assert.Contains("95€", Screen);

            await Tap("Filters");
            await TapLine("Periodo", true);
            // The period section shows two date pickers; their numbers are taken in screen order,
            // the first as start and the second as end.
            var dates = Screen.Split('\n').Where(l => l.Contains("] date ")).Select(Number).ToList();
            await Do($"pick {dates[0]} {DateTime.Today.AddDays(-30):yyyy-MM-dd}");
            await Do($"pick {dates[1]} {DateTime.Today:yyyy-MM-dd}");
            await Tap("Apply");
            // A range from 30 days ago to today keeps only the 95€ bill.
            Assert.Contains("95€", Screen);
            Assert.DoesNotContain("82€", Screen);
        }

        [Fact]
        public async Task BillPopupDownloadsEachPdfAndTheDeviceOpensIt()
        {
            await OpenSupply("Luce / Active");
            await Tap("Bollette");
            await Tap("95€");
            Assert.Contains("\n  95\n", Screen);
            Assert.Contains(DateTime.Today.AddDays(20).ToString("dd/MM/yyyy"), Screen);
            Assert.Contains("To pay", Screen);

            // Each document button maps to the file name suffix the download must carry. Every
            // file must start with the PDF header and show the bill total.
            foreach (var (doc, name) in new[] { ("Sintesi", "summary"), ("Dettaglio", "detail"), ("Completo", "complete") })
            {
                await TapLine(doc);
                var file = LastFileOpened();
                Assert.EndsWith($"Bill FE24000202 {name}.pdf", file);
                Assert.StartsWith("%PDF", File.ReadAllText(file));
                Assert.Contains("Total 95 EUR", File.ReadAllText(file));
            }

            await Tap("Chiudi");
            await Tap("82€");
            await Tap("Chiudi");
            await Tap("95€");
            // Reopening the 95€ bill after the 82€ one checks that the popup shows this bill's own
            // data, here a consumption rendered as a dash.
            Assert.Contains("\n  Bimonthly consumption -\n", Screen);
        }

        [Fact]
        public async Task DocumentTheServerDoesNotHoldShowsNotFound()
        {
            await OpenSupply("Luce / Active", "luigi.verdi", "3335556666");
            // The bill's document list is emptied in the shared stub store, so the download finds
            // nothing. Finally puts the same list back for other tests.
            var bill = Store.Users.First(u => u.Username == "luigi.verdi").Bills.First(b => (string)b["XBLNR"] == "FE24008902");
            var docs = bill["INVOICE_DOC_LIST"];
            bill["INVOICE_DOC_LIST"] = new JArray();
            try
            {
                await Tap("Bollette");
                await Tap("55€");
                await TapLine("Sintesi");

                Assert.Contains("--- alert: Not found", Screen);
                // No launcher event means no file was handed to the device.
                Assert.DoesNotContain(Phone.Events, e => e.Contains("Launcher: "));
            }
            finally
            {
                bill["INVOICE_DOC_LIST"] = docs;
            }
        }

        [Fact]
        public async Task ContractBundleAndBillGuideDownload()
        {
            await OpenSupply("Luce / Active");
            await Tap("Contract bundle light");
            var bundle = LastFileOpened();
            Assert.EndsWith("Contract bundle light.pdf", bundle);
            Assert.Contains("Offer Fenrelio Luce Fix 24", File.ReadAllText(bundle));

            await Tap("Guida alla bolletta");
            var guide = LastFileOpened();
            // The bundle and the guide must land in different files, not overwrite one path.
            Assert.NotEqual(bundle, guide);
            Assert.Contains("Bill guide: Fenrelio Luce Fix 24", File.ReadAllText(guide));
        }

        [Fact]
        public async Task CadastralDataPageOpensFromTheDetailsTab()
        {
            await OpenSupply("Luce / Active");
            await Tap("Dati catastali");

            Assert.Contains("# CadastralDataPage", Screen);
            Assert.Contains("F205", Screen);
            Assert.Contains("Proprietà", Screen);
            Assert.Contains("Proprietario", Screen);
            Assert.Contains("Fabbricato", Screen);
            Assert.Contains("Fondiaria", Screen);
        }
    }
}
