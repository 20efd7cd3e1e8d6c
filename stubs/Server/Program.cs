// Stand-in for the remote APIs of CalbeVio (the app API and the Fenrelio portal, on one local address)
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class StandInServer
    {
        public string BaseAddress { get; private set; }
        public Store Store { get; }
        readonly WebApplication app;
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        StandInServer(string url, string seedPath)
        {
            Store = new Store(seedPath);
            var b = WebApplication.CreateSlimBuilder();
            b.Logging.ClearProviders();
            b.WebHost.UseUrls(url);
            app = b.Build();
            var gate = new SemaphoreSlim(1);
            app.Use(async (c, next) =>
            {
                await gate.WaitAsync();
                try { await next(); } finally { gate.Release(); }
            });
            MapApp();
            MapPortal();
        }

        public static async Task<StandInServer> StartAsync(string url = "http://127.0.0.1:0", string seedPath = null)
        {
            var s = new StandInServer(url, seedPath);
            await s.app.StartAsync();
            s.BaseAddress = s.app.Urls.First().TrimEnd('/') + "/";
            return s;
        }

        public Task StopAsync() => app.StopAsync();

        public static async Task Main(string[] args)
        {
            var i = Array.IndexOf(args, "--urls");
            var s = await StartAsync(i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:0", Environment.GetEnvironmentVariable("CALBEVIO_SEED"));
            Console.WriteLine("Stand-in server listening on " + s.BaseAddress);
            await s.app.WaitForShutdownAsync();
        }

        static IResult J(object o, int status = 200) => Results.Content(JsonConvert.SerializeObject(o, Settings), "application/json", Encoding.UTF8, status);

        static async Task<JObject> Body(HttpRequest r)
        {
            var s = await new StreamReader(r.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(s) ? new JObject() : JObject.Parse(s);
        }

        static JObject Rq(JObject b) => b["requestJson"] is JArray a && a.Count > 0 ? (JObject)a[0] : b["requestJson"] as JObject ?? b;

        string Bearer(HttpRequest r)
        {
            var h = r.Headers.Authorization.ToString();
            return h.StartsWith("Bearer ") ? h.Substring(7) : null;
        }

        void MapApp()
        {
            app.MapPost("/login", async (HttpRequest r) =>
            {
                var f = await r.ReadFormAsync();
                var t = Store.Seed["apiUser"];
                var pwd = (string)f["Password"];
                if ((string)f["grant_type"] != "password" || (string)f["Username"] != (string)t["username"] || (pwd != (string)t["password"] && pwd != Store.Md5((string)t["password"])))
                    return J(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, 400);
                return J(new { access_token = Store.Issue("app"), token_type = "bearer", expires_in = 86400, refresh_token = Store.NewId() });
            });

            app.MapPost("/api/APP/Resource/GetAll", async (HttpRequest r) =>
            {
                if (!(Bearer(r) is string t && Store.Tokens.TryGetValue(t, out var k) && k == "app"))
                    return J(new { Message = "Authorization has been denied for this request." }, 401);
                var b = await Body(r);
                string version = (string)b["version"], server = $"{r.Scheme}://{r.Host}/";
                var versions = Store.AppVersions.Where(v => Store.AtLeast((string)v["Version"], Store.MinVersion)).ToList();
                if (version != null && Store.AtLeast(version, Store.MinVersion) && !versions.Any(v => (string)v["Version"] == version))
                    versions.Insert(0, new JObject { ["ID"] = 0, ["Version"] = version, ["StartDate"] = new DateTime(2020, 1, 1) });
                versions = versions.OrderBy(v => Version.TryParse((string)v["Version"], out var x) ? x : new Version()).ToList();
                foreach (var v in versions) v["DeviceType"] = (string)b["device"];
                var cms = (JObject)Store.Seed["cms"];
                string Stories(object o) => JsonConvert.SerializeObject(new { stories = o }).Replace("{server}", server);
                var lang = Store.Parameters["cms-default-language"];
                return J(new
                {
                    Error = false,
                    ErrorCode = "",
                    Message = "",
                    DataObject = new
                    {
                        CachedLanguages = JsonConvert.SerializeObject(new { space = new { id = 1, name = "Fenrelio", version = 1, language_codes = cms["languages"] } }),
                        CachedLabels = Stories(((JObject)cms["labels"]).Properties().Select(p => new { name = p.Name, slug = p.Name.ToLowerInvariant(), lang, content = new { LabelValue = (string)p.Value } })),
                        CachedCmsStatus = Stories(((JArray)cms["status"]).Select(s => new { name = (string)s[1], lang, content = new { StatusType = ((string)s[0]).Split(','), StatusCode = (string)s[1], StatusValue = (string)s[2] } })),
                        CachedVasPoints = Stories(cms["vasPoints"]),
                        CachedVas = Stories(cms["vas"]),
                        CachedSupportData = Stories(((JArray)cms["supportData"]).Select((s, i) => new { uuid = "sd" + i, name = (string)s[1], lang, content = new { SupportType = (string)s[0], SupportKey = (string)s[1], SupportValue = (string)s[2], SupportParentKey = (string)s[3] } })),
                        CachedLinks = Stories(((JObject)cms["links"]).Properties().Select(p => new { name = p.Name, lang, content = new { Url = (string)p.Value[0], Text = (string)p.Value[1] } })),
                        CachedInitiatives = Stories(cms["initiatives"]),
                        CachedPromos = Stories(cms["promos"]),
                        TabBarItems = new object[0],
                        Parameters = Store.Parameters.Select((p, i) => new { ID = new Guid(i + 1, 0, 0, new byte[8]), ParameterKey = p.Key, ParameterValue = p.Value.Replace("{server}", server), IsDeleted = false, InApp = true }),
                        AppVersions = versions
                    }
                });
            });
        }
    }
}
