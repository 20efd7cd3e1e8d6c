// Stand-in for the remote APIs of CalbeVio (profile: change password, change username, privacy consents WEB 0201, the user's cases WEB 0061)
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
        void MapProfile(RouteGroupBuilder pri)
        {
            pri.MapPost("/changePassword", async (HttpRequest r) =>
            {
                var rq = Rq(await Body(r));
                var u = Caller(r, rq);
                if (u == null || !Same(u.Password, (string)rq["oldPassword"])) return J(new { message = "Wrong password" }, 400);
                u.Password = ((string)rq["password"]).ToLowerInvariant();
                return J(new { data = new { result = 1, message = "OK" } });
            });
            pri.MapPost("/updateUsername", async (HttpRequest r) =>
            {
                var rq = Rq(await Body(r));
                var u = Caller(r, rq);
                var name = ((string)rq["username"])?.Trim();
                if (u == null || !Store.Verified.Remove(u.AccountId)) return J(new { message = "OTP verification required" }, 403);
                if (string.IsNullOrEmpty(name) || Store.Users.Any(x => x != u && Same(x.Username, name))) return J(new { message = "Username not available" }, 409);
                u.Username = name;
                return J(new { data = new { result = 1, message = "OK" } });
            });
        }

        JObject P0201(User u, JObject rq)
        {
            if (Running(u, "ModifyPersonalData", "accountId", u.AccountId)) return Ko("Running process on this account");
            var p = (JObject)(u.Privacy ?? Store.Seed["privacy"]).DeepClone();
            foreach (var k in new[] { "marketing", "thirdPart", "profiling", "consumptionMonitoring" })
                if (rq[k + "Date"] != null)
                {
                    p[k + "Flag"] = rq[k + "Flag"];
                    p[k + "Date"] = rq[k + "Date"];
                }
            u.Privacy = p;
            var id = "CS-" + Store.NewId().Substring(0, 8).ToUpperInvariant();
            u.Cases.Add(Jo(new { accountId = u.AccountId, caseId = id, caseCode = id, caseType = "ModifyPersonalData", caseStatus = "CMPL", caseCreationDate = DateTime.Now, caseClosedDate = DateTime.Now, caseSubject = "Privacy consents", process = "ModifyPersonalData" }));
            return Ok(new { caseId = id, accountId = u.AccountId });
        }
    }
}
