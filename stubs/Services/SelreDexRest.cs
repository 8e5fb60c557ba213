// Stand-in for the game's server client: plays the server in-process and answers each post on the next frame, from
// what it keeps in memory: mailboxes by user id, coupons used, backups by user id. Coupons come from Coupons.txt (embedded).
// Purchase payloads and checks always answer unpaid. Its clock is the machine's, or env SERVER_TIME ("2024-05-01 11:00").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class SelreDexRest
{
    public static readonly SelreDexRest Instance = new SelreDexRest();

    public event Action<int, string> OnDaeriResponse;
    public DateTime? Time = ParseTime(Environment.GetEnvironmentVariable("SERVER_TIME"));

    readonly Dictionary<string, List<JObject>> mailboxes = new Dictionary<string, List<JObject>>();
    readonly HashSet<string> usedCoupons = new HashSet<string>();
    readonly Dictionary<string, string> backups = new Dictionary<string, string>();
    int lastMailId;

    DateTime Now { get { return Time ?? DateTime.Now; } }

    static DateTime? ParseTime(string s)
    {
        return string.IsNullOrEmpty(s) ? (DateTime?)null : DateTime.Parse(s, CultureInfo.InvariantCulture);
    }

    public void Reset()
    {
        mailboxes.Clear();
        usedCoupons.Clear();
        backups.Clear();
        OnDaeriResponse = null;
    }

    public void post(int id, string function, string json)
    {
        string answer = JsonConvert.SerializeObject(Answer(function, JObject.Parse(json)));
        Debug.Log("Server " + function + " " + Short(json) + " -> " + Short(answer));
        Action deliver = null;
        deliver = () =>
        {
            EngineLoop.FrameUpdate -= deliver;
            if (OnDaeriResponse != null)
                OnDaeriResponse(id, answer);
        };
        EngineLoop.FrameUpdate += deliver;
    }

    static string Short(string s)
    {
        return s.Length > 200 ? s.Substring(0, 200) + "..." : s;
    }

    object Answer(string function, JObject req)
    {
        switch (function)
        {
            case "sendMail":
                // the list hands a mail's item on as its value (the gold the game adds)
                Mailbox((string)req["reciverId"]).Add(new JObject {
                    ["mailId"] = (++lastMailId).ToString(), ["senderName"] = req["senderName"], ["message"] = req["message"],
                    ["item"] = (string)JObject.Parse((string)req["item"])["value"] });
                return new { success = true };
            case "getMailList":
                int count = (int)req["listCount"];
                return new { result = Mailbox((string)req["userId"]).Skip(((int)req["page"] - 1) * count).Take(count) };
            case "deleteMail":
                foreach (List<JObject> box in mailboxes.Values)
                    if (box.RemoveAll(m => (string)m["mailId"] == (string)req["mailId"]) > 0)
                        return new { success = true };
                return new { success = false };
            case "confirmCoupon":
                return Coupon((string)req["coupon"], (string)req["userId"]);
            case "userDataBackup":
                string data = (string)req["data"];
                if (string.IsNullOrEmpty(data)) return new { success = false };
                backups[(string)req["uid"]] = data;
                return new { success = true };
            case "userDataRestore":
                string backup;
                return backups.TryGetValue((string)req["uid"], out backup) ? (object)new { success = true, detail = backup } : new { success = false };
            case "getCurrentTime":
                return new { currentTime = Now.Ticks / TimeSpan.TicksPerMillisecond };
            default:
                // getGooglePayLoad, verifyGooglePayLoad, verifyiOSPurchase: nothing is ever paid
                return new { success = false };
        }
    }

    List<JObject> Mailbox(string userId)
    {
        List<JObject> box;
        if (!mailboxes.TryGetValue(userId, out box)) mailboxes[userId] = box = new List<JObject>();
        return box;
    }

    // detail: 0 accepted (item = its gold), 1 already used by this user, 2 expired, 3 unknown
    object Coupon(string code, string userId)
    {
        using (var reader = new StreamReader(typeof(SelreDexRest).Assembly.GetManifestResourceStream("Coupons.txt")))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] f = line.Split('|');
                if (line.StartsWith("#") || f.Length < 3 || f[0] != code) continue;
                if (Now.Date > DateTime.Parse(f[2], CultureInfo.InvariantCulture)) return new { detail = 2 };
                if (!usedCoupons.Add(userId + "|" + code)) return new { detail = 1 };
                return new { detail = 0, item = f[1] };
            }
        }
        return new { detail = 3 };
    }
}
