// Stand-in for the remote APIs of CalbeVio (loyalty GUID and SMS code, the Pelrora micro-app widgets, Salesforce Marketing Cloud push messages)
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
        void MapLoyalty(RouteGroupBuilder pri)
        {
            pri.MapGet("/loyalty/retrieveGUIDFromCustomerCode", (HttpRequest r) =>
                Caller(r) is User u && u.Loyalty.Count > 0 ? J(new { GUID = new Guid(Convert.FromHexString(Store.Md5(u.CustomerCode))).ToString() }) : J(new { message = "Customer not in the loyalty programme" }, 404));
            pri.MapPost("/loyalty/sendOTP", (HttpRequest r) =>
            {
                var u = Caller(r);
                if (u == null) return J(new { message = "Unknown account" }, 401);
                Store.SendOtp(u.AccountId, u.MobilePhone);
                return J(new { message = "OK" });
            });
            app.MapGet("/midori/widgets/{userId}", (HttpRequest r, string userId, string contractId) =>
            {
                if (!(Bearer(r) is string t && Store.Tokens.TryGetValue(t, out var a) && Store.ByAccount(a)?.CustomerCode == userId)) return J(new { message = "Unauthorized" }, 401);
                var ws = Store.ByAccount(a).Widgets.Where(w => contractId == null || (string)w["reference"] == contractId);
                return J(contractId == null ? ws : ws.Select(w => w["details"]));
            });
            app.MapPost("/v1/requestToken", () => J(new { accessToken = Store.Issue("salesforce"), expiresIn = "3600" }));
            app.MapGet("/push/v1/message", (HttpRequest r) =>
                Bearer(r) is string t && Store.Tokens.TryGetValue(t, out var k) && k == "salesforce" ? J(new { items = Store.Seed["messages"] ?? new JArray() }) : J(new { message = "Not Authorized" }, 401));
        }
    }
}
