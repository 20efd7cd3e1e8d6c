// Stand-in for the remote APIs of CalbeVio (self-reading: window, SAP 0050 check, WEB 0410 send, history)
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class StandInServer
    {
        const int PageSize = 5;

        void MapReadings(RouteGroupBuilder pri)
        {
            pri.MapPost("/retrieveExtendWindowSelfReport", async (HttpRequest r) =>
            {
                var rq = Rq(await Body(r));
                return J(new { isWindowSelfReport = (bool?)Supply(Caller(r, rq), (string)rq["podPdr"])?["selfReadingAlways"] == true });
            });
            pri.MapPost("/checkWindowSelfReport", async (HttpRequest r) =>
            {
                var w = Caller(r, Rq(await Body(r)))?.ReadingWindow;
                if (w == null) return J(new { message = "Self-reading not available", code = 404 }, 404);
                return J(new { from = w[0], to = w[1], isWindow = w[0] <= DateTime.Today && DateTime.Today <= w[1], message = "OK", code = 200 });
            });
            pri.MapPost("/retrieveReadingHistory", async (HttpRequest r, int? page) =>
            {
                var rq = Rq(await Body(r));
                var all = (Caller(r, rq)?.Readings ?? new()).Where(x => (string)x["podPdr"] == (string)rq["podPdr"]).OrderByDescending(x => (DateTime)x["date"]).ToList();
                return J(new { current_page = page ?? 1, last_page = Math.Max(1, (all.Count + PageSize - 1) / PageSize), total = all.Count, data = all.Skip(((page ?? 1) - 1) * PageSize).Take(PageSize) });
            });
        }

        static JObject Supply(User u, string pod) => u?.Supplies.FirstOrDefault(s => (string)s["podPdr"] == pod);

        static JObject Last(User u, string pod) => u.Readings.Where(x => (string)x["podPdr"] == pod).OrderByDescending(x => (DateTime)x["date"]).FirstOrDefault();

        static bool Open(User u, JObject s) => (bool?)s["selfReadingAlways"] == true || (u.ReadingWindow != null && u.ReadingWindow[0] <= DateTime.Today && DateTime.Today <= u.ReadingWindow[1]);

        JObject Sap0050(User u, JObject rq)
        {
            string pod = (string)rq["X_POD"], value = (string)rq["X_LET_MIS"];
            var s = Supply(u, pod);
            var y = new JObject { ["Y_POD"] = pod ?? "", ["Y_ID_FLUSSO"] = (string)rq["X_ID_FLUSSO"] ?? "", ["Y_TIPO_SERVIZIO"] = (string)rq["X_TIPO_SERVIZIO"] ?? "", ["Y_DATA_MIS"] = (string)rq["X_DATA_MIS"] ?? "", ["Y_ESITO"] = "OK" };
            string error = s == null ? "Unknown supply" : (int?)rq["X_TIPO_SERVIZIO"] == 2 && !Regex.IsMatch(value ?? "", @"^\d{1,5}$") ? "Invalid reading" : (int?)rq["X_TIPO_SERVIZIO"] == 2 && !Open(u, s) ? "Self-reading window closed" : null;
            if (error != null)
            {
                y["Y_ESITO"] = "KO";
                y["Y_CODERRORE"] = "E01";
                y["Y_DESCRIZIONE_ERRORE"] = error;
            }
            else
            {
                y["Y_MATR_MIS"] = s["serialNumber"];
                if (s["converterSerial"] != null) y["Y_MATR_CONV"] = s["converterSerial"];
                y["Y_LET_MIS"] = value ?? Last(u, pod)?["meter"]?.ToString() ?? "0";
                y["Y_TIPO_LETT"] = "AUT";
            }
            return Jo(new { correlationId = Guid.NewGuid().ToString(), statusCode = "200", statusMessage = "OK", data = new { SAP_FUNCTION_MODULE = "ZMET_AUT_SERVICES", responseJson = y } });
        }

        JObject Reading(User u, JObject rq)
        {
            var pod = (string)rq["podPdr"];
            var s = Supply(u, pod);
            var last = s == null ? null : Last(u, pod);
            var turned = (bool?)rq["gyroMeterFlag"] == true;
            if (s == null) return Ko("Unknown supply");
            if (!Open(u, s)) return Ko("Self-reading window closed");
            if (rq["meterNumber"] != null && (string)rq["meterNumber"] != (string)s["serialNumber"]) return Ko("Unknown meter");
            if (!int.TryParse((string)rq["gasMeter"], out var v) || v < 0 || v > 99999) return Ko("Invalid reading");
            if (last != null && v < (int)last["meter"] && !turned) return Ko("Reading lower than the last one");
            var id = "MR-" + Store.NewId().Substring(0, 8).ToUpperInvariant();
            u.Readings.Insert(0, Jo(new { podPdr = pod, assetId = (string)s["id"], readingId = id, meter = v, date = DateTime.Today, readingType = "Autolettura", serialNumber = (string)s["serialNumber"], commodity = (string)s["commodityType"], meteringCategory = turned ? "Giro contatore" : "Cliente" }));
            return Ok(new { meterReadingId = id, company = "FENRELIO" });
        }
    }
}
