// Stand-in for the remote APIs of CalbeVio (offers: VAS and promo requests of WEB 0450, the promo counter of WEB 0451, promo codes)
using System;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class StandInServer
    {
        void MapOffers(string pub)
        {
            app.MapPost(pub + "checkPromoCode", async (HttpRequest r) =>
            {
                var b = await Body(r);
                var c = Store.Seed["promoCodes"]?.FirstOrDefault(x => Same((string)x["promoCode"], (string)b["code"]) && x["productCodes"].Any(p => b["productCodes"]?.Any(q => Same((string)p, (string)q)) == true));
                var j = c == null ? new JObject { ["message"] = "Code not valid" } : (JObject)c.DeepClone();
                j["code"] = 200;
                j["check"] = j["isValid"] = c != null;
                return J(j);
            });
        }

        static JObject SupplyOf(User u, JObject rq) => u.Supplies.FirstOrDefault(s => (string)s["id"] == (string)(rq["assetId"] ?? rq["X_ID_FLUSSO"]) || (string)s["podPdr"] == (string)(rq["podPdr"] ?? rq["X_POD"]));

        JObject P0451(User u, JObject rq)
        {
            var n = (int?)SupplyOf(u, rq)?["promoCounter"] ?? 0;
            var end = new DateTime(DateTime.Today.Year + 1, 1, 1).ToString("ddd MMM dd HH:mm:ss 'UTC' yyyy", CultureInfo.InvariantCulture);
            return Jo(new { Y_ESITO = n >= 3 ? "KO" : "OK", Y_COUNTER = n.ToString(), Y_POD = rq["X_POD"], Y_ID_FLUSSO = rq["X_ID_FLUSSO"], Y_DATA_PROMO = rq["X_DATA_PROMO"], Y_DESCRIZIONE = n >= 3 ? "Max promos reached" : "", T_OPERAND = new { row = n >= 3 ? new { ANLAGE = rq["X_POD"], OPERAND = "PROMO", AB = rq["X_DATA_PROMO"], BIS = end } : null }, T_PROMO = new { } });
        }

        JObject P0450Offer(User u, JObject rq)
        {
            var p = (string)rq["process"];
            var s = SupplyOf(u, rq);
            if (s == null) return Ko("Supply not found");
            if (Running(u, p, "podPdr", (string)s["podPdr"])) return Ko("Running process on this POD");
            var vas = (JArray)(s["infoOffer"]["vas"] ??= new JArray());
            if (p == "AddVas")
                vas.Add(new JObject { ["vasCode"] = rq["vasCode"], ["vasPriceTagCode"] = rq["vasPriceTagCode"], ["vasStatus"] = "Pending" });
            else if (p == "RemoveVas")
                vas.Where(v => (string)v["vasCode"] == (string)rq["vasCode"]).ToList().ForEach(v => v.Remove());
            else
            {
                s["promoCounter"] = rq["promoCounter"];
                var c = Store.Seed["promoCodes"].FirstOrDefault(x => Same((string)x["promoCode"], (string)rq["promoCode"]));
                u.Promotions.Add(Jo(new { title = c?["promoName"], discountValue = c?["discountValue"], discountType = c?["discountType"], discountDuration = c?["discountDuration"], id = "PRM-" + Store.NewId().Substring(0, 6), status = "Active", code = rq["promoCode"], validityStart = DateTime.Today.ToString("yyyy-MM-dd"), active = true, accountId = u.AccountId, primary = "0", assetId = s["id"], podPdr = s["podPdr"] }));
            }
            return NewCase(u, p, s, new { vasCode = rq["vasCode"], vasPriceTagCode = rq["vasPriceTagCode"], promotionCode = rq["promoCode"] });
        }
    }
}
