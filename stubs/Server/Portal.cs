// Stand-in for the remote APIs of CalbeVio (the Fenrelio portal: public and private area, SAP, configuration, downloads)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class StandInServer
    {
        static readonly JsonSerializer Ser = JsonSerializer.Create(Settings);
        static readonly byte[] Secret = RandomNumberGenerator.GetBytes(32);

        static JObject Jo(object o) => JObject.FromObject(o, Ser);

        static JObject Env(string svc, string flow, object resp, int status = 200) => Jo(new { correlationId = Guid.NewGuid().ToString(), statusCode = status, statusMessage = status == 200 ? "OK" : "KO", debugMessage = "", data = new { serviceCode = svc, flowCode = flow, transactionId = Guid.NewGuid().ToString(), responseJson = resp } });

        static JObject Ok(object o = null)
        {
            var j = o == null ? new JObject() : Jo(o);
            j["description"] = "OK";
            j["code"] = "900";
            j["result"] = "OK";
            return j;
        }

        static JObject Ko(string d) => new JObject { ["description"] = d, ["code"] = "901", ["result"] = "KO" };

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        object Tok(string owner) => new { access_token = Store.Issue(owner), expires_in = 3600, expiration_date = 3600 };

        User Caller(HttpRequest r, JObject rq = null) => Bearer(r) is string t && Store.Tokens.TryGetValue(t, out var a) && Store.ByAccount(a) is User u ? u
            : Store.ByAccount(r.Headers["accountId"].ToString()) ?? Store.ByAccount((string)rq?["accountId"]);

        void MapPortal()
        {
            const string pub = "/middleware/api/publicArea/";
            app.MapPut(pub + "createToken", () => J(Tok("public")));
            app.MapPost(pub + "login", async (HttpRequest r) => Login(await Body(r), false));
            app.MapPost(pub + "loginMFA", async (HttpRequest r) => Login(await Body(r), true));
            app.MapPost(pub + "sendOTP", SendOtp);
            app.MapPost(pub + "verifyOTP", VerifyOtp);
            app.MapPost(pub + "checkResetPasswordV2", async (HttpRequest r) =>
            {
                var e = (string)Rq(await Body(r))["email"];
                var us = Store.Users.Where(u => Same(u.Email, e)).Select(u => new { company = u.Company, customerCode = u.CustomerCode, accountId = u.AccountId, email = u.Email, name = u.Name, lastName = u.LastName, mobilePhone = u.MobilePhone, username = u.Username, userId = Store.Users.IndexOf(u) + 1 }).ToList();
                return J(new { result = us.Count > 0 ? "OK" : "KO", code = us.Count > 0 ? 200 : 404, description = us.Count > 0 ? "OK" : "Email not found", users = us });
            });
            app.MapPut(pub + "resetPassword", async (HttpRequest r) =>
            {
                var u = Store.ByAccount((string)(await Body(r))["data"]?["accountId"]);
                if (u == null || !Store.Verified.Remove(u.AccountId))
                    return J(new { message = u == null ? "User not found" : "OTP verification required" }, u == null ? 404 : 403);
                Store.ResetPassword(u);
                return J(new { message = "OK", data = new object[0] });
            });
            app.MapPost(pub + "mulesoftRequest", async (HttpRequest r) =>
            {
                var b = await Body(r);
                var rq = Rq(b);
                var svc = (string)b["serviceCode"];
                if (svc == "0595")
                {
                    var u = Store.Users.FirstOrDefault(x => Same(x.Email, (string)rq["email"]) && Same(x.FiscalCode, (string)rq["fiscalCode"]) && Store.Digits(x.MobilePhone) == Store.Digits((string)rq["mobilePhone"]));
                    return J(Env(svc, "WEB", new[] { u == null ? Ko("Customer not found") : Ok(new { company = u.Company, contactId = "C" + u.CustomerCode, accountId = u.AccountId }) }));
                }
                if (svc == "0575")
                {
                    var u = Store.ByAccount((string)rq["accountId"]);
                    if (u == null || !Store.Verified.Remove(u.AccountId))
                        return J(Env(svc, "WEB", new[] { Ko("OTP verification required") }));
                    Store.Send(u.Email, "your username is " + u.Username, false);
                    return J(Env(svc, "WEB", new[] { Ok(new { taskId = Store.NewId() }) }));
                }
                return J(Env(svc, (string)b["flowCode"], new[] { Ko("Service " + svc + " not available") }));
            });
            MapOffers(pub);
            app.MapPost("/configuration/getAlertDisservizi", () => J(new { data = new { general = Store.Maintenance ? "true" : "false", private_area = "false" } }));

            var pri = app.MapGroup("/middleware/api/privateArea");
            pri.AddEndpointFilter(async (ctx, next) =>
                Bearer(ctx.HttpContext.Request) is string t && !(Store.Tokens.TryGetValue(t, out var a) && Store.ByAccount(a) != null)
                    ? J(new { message = "Unauthorized" }, 401) : await next(ctx));
            MapReadings(pri);
            MapSupport(pri);
            MapProfile(pri);
            MapLoyalty(pri);
            pri.MapPost("/sendOTP", SendOtp);
            pri.MapPost("/verifyOTP", VerifyOtp);
            pri.MapPost("/mulesoftRequest", async (HttpRequest r) =>
            {
                var b = await Body(r);
                var rq = Rq(b);
                var u = Caller(r, rq);
                var svc = (string)b["serviceCode"];
                if (u == null) return J(new { message = "Unknown account" }, 401);
                switch (svc)
                {
                    case "0060": return J(Env(svc, "WEB", new[] { P0060(u, (string)rq["infoType"]) }));
                    case "0410": return J(Env(svc, "WEB", new[] { Reading(u, rq) }));
                    case "0450" when (string)rq["process"] is "AddVas" or "RemoveVas" or "AddPromo": return J(Env(svc, "WEB", new[] { P0450Offer(u, rq) }));
                    case "0451": return J(Env(svc, "WEB", P0451(u, rq)));
                    case "0450" when (string)rq["process"] == "Credit": return J(Env(svc, "WEB", new[] { P0450Credit(u, rq) }));
                    case "0430": return J(Env(svc, "WEB", new[] { P0430(u, rq) }));
                    case "0520": return J(Env(svc, "WEB", new[] { P0520(u, rq) }));
                    case "0061": return J(Env(svc, "WEB", u.Cases));
                    case "0201": return J(Env(svc, "WEB", new[] { P0201(u, rq) }));
                    case "0450": return J(Env(svc, "WEB", new[] { P0450Tech(u, rq) }));
                    case "0525": return J(Env(svc, "WEB", new[] { P0525(u, rq) }));
                }
                return J(Env(svc, (string)b["flowCode"], new[] { Ko("Service " + svc + " not available") }));
            });
            pri.MapPost("/sapRequest", async (HttpRequest r) =>
            {
                var b = await Body(r);
                var u = Caller(r, Rq(b)) ?? Store.Users.FirstOrDefault(x => x.CustomerCode == (string)b["CUSTOMER_CODE"]);
                if (u == null) return J(new { message = "Unknown account" }, 401);
                if ((string)b["serviceCode"] == "0050") return J(Sap0050(u, Rq(b)));
                return J(new { transactionID = (string)b["transactionId"], flowCode = "LDGR", serviceCode = "0055", SAP_FUNCTION_MODULE = "ZFI_CRM_FAT_H", CUSTOMER_CODE = u.CustomerCode, responseJson = new { INVOICES = u.Bills.OrderByDescending(x => (DateTime)x["BUDAT"]) } });
            });
            pri.MapPost("/app/retrieveUserPromotionsInformation", async (HttpRequest r) =>
            {
                var rq = Rq(await Body(r));
                var u = Caller(r, rq);
                string pod = (string)rq["podPdr"], asset = (string)rq["assetId"];
                return J(new { code = 200, message = "OK", promotions = (u?.Promotions ?? new List<JObject>()).Where(p => (pod == null || (string)p["podPdr"] == pod) && (asset == null || (string)p["assetId"] == asset)) });
            });
            pri.MapPost("/generateJWT", async (HttpRequest r) =>
            {
                var u = Caller(r, Rq(await Body(r)));
                if (u == null) return J(new { message = "Unknown account" }, 401);
                string B(object o) => Base64UrlTextEncoder.Encode(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o)));
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                var h = B(new { alg = "HS256", typ = "JWT" }) + "." + B(new { sub = u.CustomerCode, accountId = u.AccountId, iat = now, exp = now + 3600 });
                h += "." + Base64UrlTextEncoder.Encode(HMACSHA256.HashData(Secret, Encoding.UTF8.GetBytes(h)));
                Store.Tokens[h] = u.AccountId;
                return J(new { jwt = h });
            });
            pri.MapPut("/createTokenDownloadDocumentV2/{id}", (HttpRequest r, string id) =>
            {
                var u = Caller(r);
                var doc = (u == null ? Store.Users : new List<User> { u }).Select(x => Document(x, id)).FirstOrDefault(d => d != null);
                if (doc == null) return J(new { message = "Document not found" }, 404);
                var t = Store.NewId();
                Store.Downloads[t] = doc;
                return J(new { token = t, url = t });
            });
            app.MapGet("/middleware/private/downloadV2/{t}", (string t) =>
                Store.Downloads.Remove(t, out var d) ? Results.File(Pdf(d["lines"].Values<string>()), "application/pdf", (string)d["title"] + ".pdf") : Results.NotFound());
            foreach (var dir in new[] { "cms/", "legal/" })
                app.MapGet("/" + dir + "{*name}", (HttpRequest r, string name) =>
                    ((JObject)Store.Seed["cms"]["links"]).Properties().FirstOrDefault(p => ((string)p.Value[0]).EndsWith(dir + name)) is JProperty l
                        ? Results.File(Pdf(new[] { (string)l.Value[1], l.Name }), "application/pdf", name) : Results.NotFound());
        }

        IResult Login(JObject b, bool mfa)
        {
            var u = Store.Login((string)b["username"], (string)b["password"]);
            if (u == null) return J(Env("LOGIN", "WEB", new[] { Ko("Invalid Username or Password") }));
            if (!mfa)
            {
                var e = Env("LOGIN", "WEB", new[] { Ok(new { company = u.Company, accountId = u.AccountId }) });
                e["token"] = Jo(Tok(u.AccountId));
                return J(e);
            }
            var o = Store.SendOtp(u.AccountId, u.MobilePhone);
            var otp = new { correlationId = Guid.NewGuid().ToString(), statusCode = 200, statusMessage = "OK", debugMessage = "", data = new { operationId = o.Id, timestamp = DateTime.Now, successAttempt = "0" } };
            return J(Env("LOGIN", "WEB", new[] { Ok(new { company = u.Company, accountId = u.AccountId, operationId = o.Id, prefix = Store.Parameters["otp-fix-prefix"], phone = u.MobilePhone, OTP = otp }) }));
        }

        async Task<IResult> SendOtp(HttpRequest r)
        {
            var b = await Body(r);
            var u = Store.ByAccount((string)b["accountId"]) ?? Caller(r);
            var phone = string.IsNullOrEmpty((string)b["phone"]) ? u?.MobilePhone : (string)b["phone"];
            if (string.IsNullOrEmpty(phone))
                return J(new { correlationId = Guid.NewGuid().ToString(), statusCode = 400, statusMessage = "Phone number missing", data = new { operationId = "" } });
            var o = Store.SendOtp(u?.AccountId ?? (string)b["accountId"], phone);
            return J(new { correlationId = Guid.NewGuid().ToString(), statusCode = 200, statusMessage = "OK", debugMessage = "", data = new { operationId = o.Id, timestamp = DateTime.Now, successAttempt = "0" } });
        }

        async Task<IResult> VerifyOtp(HttpRequest r)
        {
            var b = await Body(r);
            var m = Store.CheckOtp((string)b["operationId"], (string)b["code"], out var o);
            object token = null;
            if (m == "OK" && (bool?)b["isLogin"] == true)
            {
                var u = Store.ByAccount(o.AccountId);
                if (u == null || Store.Digits(u.MobilePhone) != Store.Digits(o.Phone)) m = "OTP not valid for login";
                else token = Tok(u.AccountId);
            }
            else if (m == "OK") Store.Verified.Add(o.AccountId ?? "");
            return J(new { correlationId = Guid.NewGuid().ToString(), statusCode = m == "OK" ? 200 : 401, statusMessage = m, debugMessage = "", token });
        }

        JObject P0060(User u, string info)
        {
            info ??= "profile;supply;loyalty";
            var it = new JObject();
            if (info.Contains("profile"))
                it["profile"] = Jo(new
                {
                    infoPrivacy = u.Privacy ?? Store.Seed["privacy"],
                    infoContactChannels = new { contactHours = "09-18", messengerFlag = false, telegramFlag = false },
                    infoAddress = new { residence = u.Residence },
                    infoAccount = new { accountId = u.AccountId, customerCode = u.CustomerCode, businessPartnerKey = u.BusinessPartnerKey, company = u.Company, clientType = u.ClientType, name = u.Name, lastName = u.LastName, fiscalCode = u.FiscalCode, mobilePhone = u.MobilePhone, email = u.Email, emailNewsLetter = u.Email, newsletterSubscription = false, accountSplitty = "N", macroCanaleDomestici = u.MacroCanaleDomestici }
                });
            if (info.Contains("supply")) it["supply"] = new JArray(u.Supplies.Select(s => new JObject { ["infoPunto"] = s }));
            if (info.Contains("loyalty")) it["loyalty"] = new JArray(u.Loyalty);
            return Ok(new { accountId = u.AccountId, company = u.Company, outcome = "OK", infoType = it });
        }

        static JObject Document(User u, string id)
        {
            foreach (var b in u.Bills)
                foreach (var d in b["INVOICE_DOC_LIST"] ?? new JArray())
                    if ((string)d["DOC_ID"] == id)
                        return Jo(new { title = (string)d["DOC_NAME"], lines = new[] { $"Bill {b["XBLNR"]} - {d["DOC_TYPE"]}", $"Customer {u.Name} {u.LastName} ({u.CustomerCode})", $"Supply {b["EXT_UI"]}", $"Period {b["ZCOMP"]}", $"Issued {b["BUDAT"]}, due {b["FAEDN"]}", $"Total {b["TOTAL_AMNT"]} EUR, paid {b["AUGBT"]} EUR, to pay {b["BETRH"]} EUR" } });
            foreach (var s in u.Supplies)
                foreach (var d in s["docIdList"] ?? new JArray())
                    if ((string)d["docId"] == id)
                        return Jo(new { title = (string)d["docTitolo"], lines = new[] { $"{d["docTitolo"]} ({d["docType"]})", $"Customer {u.Name} {u.LastName} ({u.CustomerCode})", $"Supply {s["podPdr"]}, {s["supplyAddress"]} {s["supplyCivic"]}, {s["supplyCity"]}", $"Offer {s["productTitle"]}" } });
            return null;
        }

        static byte[] Pdf(IEnumerable<string> lines)
        {
            var text = string.Concat(lines.Select((l, i) => $"BT /F1 12 Tf 50 {780 - 18 * i} Td ({l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")}) Tj ET\n"));
            var objs = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>", "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>", $"<< /Length {Encoding.Latin1.GetByteCount(text)} >>\nstream\n{text}endstream" };
            var sb = new StringBuilder("%PDF-1.4\n");
            var offs = new List<int>();
            foreach (var (o, i) in objs.Select((o, i) => (o, i)))
            {
                offs.Add(Encoding.Latin1.GetByteCount(sb.ToString()));
                sb.Append($"{i + 1} 0 obj\n{o}\nendobj\n");
            }
            var x = Encoding.Latin1.GetByteCount(sb.ToString());
            sb.Append($"xref\n0 {objs.Length + 1}\n0000000000 65535 f \n{string.Concat(offs.Select(o => $"{o:D10} 00000 n \n"))}trailer\n<< /Size {objs.Length + 1} /Root 1 0 R >>\nstartxref\n{x}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(sb.ToString());
        }
    }
}
