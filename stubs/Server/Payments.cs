// Stand-in for the remote APIs of CalbeVio (payments: proof of payment WEB 0520, bill sending mode WEB 0430, credit requests of WEB 0450)
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class StandInServer
    {
        static bool Running(User u, string type, string key, string value) => u.Cases.Any(c => (string)c["caseType"] == type && (string)c["caseStatus"] is "WKNG" or "DRFT" or "Working" or "ADJS" && (string)c[key] == value);

        static JObject NewCase(User u, string type, JObject s, object fields)
        {
            var id = "CASE-" + (u.Cases.Count + 1001);
            var c = Jo(new { accountId = u.AccountId, stringassetId = s?["id"], caseId = id, caseCode = id, caseType = type, process = type, caseStatus = "WKNG", caseCreationDate = DateTime.Now, podPdr = s?["podPdr"], commodityType = s?["commodityType"], availablePowerReq = 0, potentialityReq = 0 });
            c.Merge(Jo(fields));
            u.Cases.Add(c);
            return Ok(new { caseId = id });
        }

        JObject P0520(User u, JObject rq)
        {
            var n = (string)rq["invoiceNumber"];
            var bill = u.Bills.FirstOrDefault(b => (string)b["XBLNR"] == n);
            if (bill == null || rq["docs"]?.Any(d => !Store.Uploads.ContainsKey((string)d["docId"])) != false) return Ko("Invoice or document not found");
            if (Running(u, "ProofPayment", "invoiceNumber", n)) return Ko("Running process on this POD");
            return NewCase(u, "ProofPayment", u.Supplies.FirstOrDefault(s => (string)s["podPdr"] == (string)bill["EXT_UI"]), new { caseSubject = rq["category"], invoiceNumber = n, caseLinkedDoc = rq["docs"].Select(d => new { docType = d["docType"], docId = d["docId"] }) });
        }

        JObject P0430(User u, JObject rq)
        {
            var bp = (string)rq["billingProfileId"];
            var ss = u.Supplies.Where(s => (string)s["infoPaymentMethod"]?["billingProfileId"] == bp).ToList();
            if (ss.Count == 0) return Ko("Billing profile not found");
            if (Running(u, "ModifyPaymentData", "billingProfileId", bp)) return Ko("Running process on this POD");
            foreach (var s in ss)
            {
                var m = (JObject)s["infoPaymentMethod"];
                m["shippingMethod"] = rq["shippingMethod"];
                if ((string)rq["shippingMethod"] == "EML") m["billingEmail"] = rq["applicantEmail"];
                else foreach (var f in new[] { "shippingAddress", "shippingHouseNumber", "shippingCity", "shippingZip", "shippingProvince", "shippingFlatNumber", "shippingStaircase", "shippingFloor", "shippingCountry" }) m[f] = rq[f];
            }
            return NewCase(u, "ModifyPaymentData", ss[0], new { billingProfileId = bp, description = (string)rq["shippingMethod"] });
        }

        JObject P0450Credit(User u, JObject rq)
        {
            var s = SupplyOf(u, rq);
            if (s == null) return Ko("Supply not found");
            if (Running(u, "Credit", "podPdr", (string)s["podPdr"])) return Ko("Running process on this POD");
            return NewCase(u, "Credit", s, new { requestType = rq["requestType"], planCategory = rq["planCategory"], installments = rq["installments"], invoiceNumber = rq["invoiceNumber"], invoiceDate = rq["invoiceDate"], newPaymentDate = rq["newPaymentDate"] });
        }
    }
}
