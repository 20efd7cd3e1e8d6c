// Stand-in for the remote APIs of CalbeVio (the in-memory store, seeded from seed.json)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public class User
    {
        public string Username, Password, TempPassword, AccountId, CustomerCode, BusinessPartnerKey, Company, ClientType, Name, LastName, FiscalCode, MobilePhone, Email, MacroCanaleDomestici;
        public JObject Residence, Privacy;
        public DateTime[] ReadingWindow;
        public List<JObject> Supplies = new List<JObject>(), Bills = new List<JObject>(), Loyalty = new List<JObject>(), Promotions = new List<JObject>(), Readings = new List<JObject>(), Cases = new List<JObject>(), Widgets = new List<JObject>();
    }

    public class Otp
    {
        public string Id, AccountId, Phone, Code;
        public int Tries = 3;
        public DateTime Expires = DateTime.UtcNow.AddMinutes(5);
    }

    public class Store
    {
        public JObject Seed;
        public Dictionary<string, string> Parameters;
        public List<JObject> AppVersions;
        public string MinVersion;
        public bool Maintenance;
        public List<User> Users;
        public Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public Dictionary<string, Otp> Otps = new Dictionary<string, Otp>();
        public HashSet<string> Verified = new HashSet<string>();
        public Dictionary<string, JObject> Downloads = new Dictionary<string, JObject>();
        public Dictionary<string, JObject> Uploads = new Dictionary<string, JObject>();
        public List<string> Outbox = new List<string>();
        public Dictionary<string, string> LastCode = new Dictionary<string, string>();
        readonly Random rnd = new Random();

        public Store(string seedPath = null)
        {
            var text = seedPath != null ? File.ReadAllText(seedPath) : new StreamReader(typeof(Store).Assembly.GetManifestResourceStream("seed.json")).ReadToEnd();
            text = Regex.Replace(text, @"@today([+-]\d+)?", m => DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0).ToString("yyyy-MM-dd"));
            Seed = JsonConvert.DeserializeObject<JObject>(text, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            Parameters = Seed["parameters"].ToObject<Dictionary<string, string>>();
            AppVersions = Seed["appVersions"].ToObject<List<JObject>>();
            Users = Seed["users"].ToObject<List<User>>();
            var v = Environment.GetEnvironmentVariable("CALBEVIO_NEW_VERSION");
            if (!string.IsNullOrEmpty(v)) PublishVersion(v);
            Maintenance = Environment.GetEnvironmentVariable("CALBEVIO_MAINTENANCE") == "1";
        }

        public void PublishVersion(string version)
        {
            AppVersions.Add(new JObject { ["ID"] = AppVersions.Count + 1, ["Version"] = version, ["StartDate"] = DateTime.UtcNow.AddMinutes(-1) });
            MinVersion = version;
        }

        public static bool AtLeast(string a, string b) => b == null || (Version.TryParse(a, out var x) && Version.TryParse(b, out var y) ? x >= y : string.CompareOrdinal(a, b) >= 0);

        public static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

        public static string Digits(string s)
        {
            var d = Regex.Replace(s ?? "", @"\D", "");
            return d.Length > 10 && d.StartsWith("39") ? d.Substring(2) : d;
        }

        public string NewId() => Guid.NewGuid().ToString("N");

        public string Issue(string owner)
        {
            var t = NewId() + NewId();
            Tokens[t] = owner;
            return t;
        }

        public User ByAccount(string id) => Users.FirstOrDefault(u => u.AccountId == id);

        public User Login(string username, string md5) => Users.FirstOrDefault(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase) && string.Equals(u.Password, md5, StringComparison.OrdinalIgnoreCase));

        public void Send(string to, string text, bool sms = true)
        {
            var line = (sms ? "SMS to " : "E-mail to ") + to + ": " + text;
            Outbox.Add(line);
            Console.WriteLine(line);
        }

        public Otp SendOtp(string accountId, string phone)
        {
            foreach (var old in Otps.Values.Where(x => x.AccountId == accountId && Digits(x.Phone) == Digits(phone)).ToList()) Otps.Remove(old.Id);
            var o = new Otp { Id = NewId(), AccountId = accountId, Phone = phone, Code = rnd.Next(10000).ToString("D4") };
            Otps[o.Id] = o;
            LastCode[Digits(phone)] = o.Code;
            Send(phone, o.Code);
            return o;
        }

        public string LastSmsCode(string phone) => LastCode.TryGetValue(Digits(phone), out var c) ? c : null;

        public string CheckOtp(string id, string code, out Otp o)
        {
            o = null;
            if (id == null || !Otps.TryGetValue(id, out o) || o.Tries <= 0 || o.Expires < DateTime.UtcNow) return "OTP expired";
            if (o.Code == code) { Otps.Remove(id); return "OK"; }
            return --o.Tries > 0 ? "Invalid OTP" : "Too many attempts";
        }

        public string ResetPassword(User u)
        {
            u.TempPassword = "Tmp" + rnd.Next(100000).ToString("D5") + "!";
            u.Password = Md5(u.TempPassword);
            Send(u.Email, "your new temporary password is " + u.TempPassword, false);
            return u.TempPassword;
        }
    }
}
