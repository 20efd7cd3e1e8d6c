// Stand-in for the remote APIs of CalbeVio (support: document upload, information requests and complaints WEB 0525, technical requests of WEB 0450)
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class StandInServer
    {
        void MapSupport(RouteGroupBuilder pri)
        {
            pri.MapPost("/uploadDocument", async (HttpRequest r) =>
            {
                var b = await Body(r);
                var u = Caller(r) ?? Store.Users.FirstOrDefault(x => x.CustomerCode == (string)b["customerId"]);
                if (u == null || string.IsNullOrEmpty((string)b["base64"]))
                    return J(new { correlationId = Guid.NewGuid().ToString(), statusCode = "400", statusMessage = "Document missing" });
                var id = "DOC-" + Store.NewId().Substring(0, 8).ToUpperInvariant();
                b["customerId"] = u.CustomerCode;
                Store.Uploads[id] = b;
                return J(new { correlationId = Guid.NewGuid().ToString(), statusCode = "201", statusMessage = "Created", debugMessage = "", data = new { DocumentId = id, CustomerId = u.CustomerCode } });
            });
        }

        JObject P0450Tech(User u, JObject rq)
        {
            var p = (string)rq["process"];
            var s = SupplyOf(u, rq);
            if (s == null) return Ko("Supply not found");
            if (Running(u, p, "podPdr", (string)s["podPdr"])) return Ko("Running process on this POD");
            return NewCase(u, p, s, new { caseNotes = rq["notes"], voltageLevelReq = rq["voltageLevelReq"], distanceShift = rq["distanceShift"], withdrawalClass = rq["withdrawalClass"], gasSupplyUse = rq["gasSupplyUse"], detachmentDate = rq["detachmentDate"] });
        }

        JObject P0525(User u, JObject rq)
        {
            var docs = (rq["docs"] as JArray ?? new JArray()).Select(d => (string)d["docId"]).ToList();
            var complaint = (string)rq["category"] == "Complaint";
            if (complaint && (docs.Count == 0 || docs.Any(d => !Store.Uploads.ContainsKey(d))))
                return Ko("Complaint form missing");
            var o = NewCase(u, complaint ? "Complaint" : "InformationRequest", SupplyOf(u, rq), new { caseSubject = rq["subject1"] + " / " + rq["subject2"], caseNotes = rq["note"], caseLinkedDoc = docs.Select(d => new { docType = "Modulo Reclamo", docId = d }) });
            o["company"] = u.Company;
            o["interactionId"] = o["caseId"];
            return o;
        }
    }
}
