// Stand-in for the game's servers: accounts, business api, shop, wallet, story download and ad report collector.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class User
    {
        public string Did, Key, Sid, Token, OpenId, Nickname, Avatar = "";
        public int UserType = 1, WatchesLeft = GameServer.WatchesPerDay, FreezeSeconds;
        public long Coins;
        public DateTime WatchDay = DateTime.Today, FreezeStart;
        public HashSet<string> Owned = new HashSet<string>();
        public int FreezeLeft => Math.Max(0, FreezeSeconds - (int)(DateTime.Now - FreezeStart).TotalSeconds);
    }

    public class Reward { public long Id, Coin; public User User; public bool Doubled; }

    public class View { public long Id, OrderId; public User User; public bool Done; }

    public class PayOrder { public string Id; public int ProductId; public User User; public bool Paid, Credited; }

    public record Request(string Method, string Path, string Encoding, JObject Fields);

    public record Goods(string Id, string Name, int Category, int Price);

    public record Pack(int Id, int Coins, int Extra, int Price);

    /// <summary>
    /// Serves every service from one HttpListener that answers only on 127.0.0.1. All users, coins,
    /// rewards, views and orders live in memory, so they vanish when the process ends, unlike the
    /// servers it imitates.
    /// </summary>
    public class GameServer
    {
        public const int WatchesPerDay = 3, CoolTime = 600, Ok = 1, UserExists = 12005, ApiError = 65532;
        public const int BadToken = 10001, NoWatchesLeft = 20001, BadView = 20002, BadOrder = 20003;
        public const int BuyOk = 0, NotEnoughCoins = 1, NoSuchGoods = 2, Unpaid = 0, Paid = 1;

        public string AppSalt = "YOUR_APP_SALT", AppSecret = "YOUR_APP_SECRET", WalletSecret = "YOUR_WALLET_SECRET",
            BusinessSecret = "YOUR_BUSINESS_SECRET", ClientId = "YOUR_CLIENT_ID";
        public string StoryDir = FindStoryDir();
        public long StartCoins = 1000;
        public Action<string> Log;
        public int Port { get; private set; }

        public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
        public readonly Dictionary<long, Reward> Rewards = new Dictionary<long, Reward>();
        public readonly Dictionary<long, View> Views = new Dictionary<long, View>();
        public readonly Dictionary<string, PayOrder> PayOrders = new Dictionary<string, PayOrder>();
        public readonly List<Dictionary<string, string>> Reports = new List<Dictionary<string, string>>();
        public readonly List<Request> Requests = new List<Request>();

        public readonly List<Goods> Shop = new List<Goods>
        {
            new Goods("suit_college", "学院风", 16, 400), new Goods("suit_casual", "休闲套装", 16, 500),
            new Goods("suit_beidaiku", "背带裤", 16, 450), new Goods("suit_mofaxueyuan", "魔法学院", 16, 500),
            new Goods("suit_yundongtaozhuang", "运动套装", 16, 350), new Goods("suit_shenshi", "绅士", 16, 500),
            new Goods("suit_maoshan", "帽衫", 16, 400), new Goods("hair_style_001", "韩式", 1, 50),
            new Goods("hair_style_002", "阳光", 1, 50), new Goods("hair_style_003", "银色", 1, 50),
            new Goods("hair_style_004", "艺术家", 1, 50), new Goods("hair_style_005", "嘻哈", 1, 50),
        };

        public readonly List<Pack> Packs = new List<Pack>
        {
            new Pack(1, 60, 0, 600), new Pack(2, 300, 30, 3000), new Pack(3, 680, 88, 6800), new Pack(4, 1280, 200, 12800),
        };

        private HttpListener _listener;
        private long _nextId = 1000;
        private static readonly byte[] CoinPng = Png(16, 255, 200, 40);

        public GameServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
            return this;
        }

        public void Stop() => _listener?.Close();

        public User FindUser(string tokenOrSid) =>
            string.IsNullOrEmpty(tokenOrSid) ? null : Users.Values.FirstOrDefault(u => u.Token == tokenOrSid || u.Sid == tokenOrSid);

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = _listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(c); }
                catch (Exception e)
                {
                    Log?.Invoke($"{c.Request.HttpMethod} {c.Request.Url.AbsolutePath} -> 500 {e.Message.Split('\n')[0]}");
                    try { c.Response.StatusCode = 500; c.Response.Close(); } catch (Exception) { }
                }
            }
        }

        private void Handle(HttpListenerContext c)
        {
            var req = c.Request;
            // The whole body is read before routing, and every request is logged in Requests. The
            // how value records which decoding succeeded.
            string path = req.Url.AbsolutePath, body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd(), how = "query";
            var f = req.HttpMethod == "GET" ? Form(req.Url.Query.TrimStart('?')) : Decode(body, out how);
            Requests.Add(new Request(req.HttpMethod, path, how, f));
            object reply = Route(path, f, req);
            byte[] bytes = reply == null ? new byte[0] : reply as byte[] ?? Encoding.UTF8.GetBytes(reply as string ?? JsonConvert.SerializeObject(reply));
            int status = reply == null ? 404 : 200;
            string text = reply is byte[] ? bytes.Length + " bytes" : Encoding.UTF8.GetString(bytes);
            c.Response.StatusCode = status;
            c.Response.ContentType = reply is byte[] ? (path.EndsWith(".png") ? "image/png" : "application/zip") : "application/json";
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
            Log?.Invoke($"{req.HttpMethod} {path} [{how}] -> {status} {(text.Length > 160 ? text.Substring(0, 160) + "..." : text)}");
        }

        private object Route(string path, JObject f, HttpListenerRequest req)
        {
            switch (path)
            {
                case "/6/cgi/device_register":
                case "/6/cgi/device_login":
                case "/6/cgi/logout":
                    return Account(path, f, req.Headers["sid"], req.Headers["sig"]);
                case "/1/product/list":
                    return Sdk(new { list = Shop.Select(g => new
                    {
                        product_id = g.Id, product_name = g.Name, product_desc = g.Name, product_images = "", product_thumbnail = "",
                        category_name = g.Category == 16 ? "suit" : "hair", product_duration = 0L, product_extra = "",
                        category_id = g.Category.ToString(), status = 1, pay_type = 1, price = g.Price,
                    }) });
                case "/1/product/pay":
                    return ShopPay(f);
                case "/1/pay/list":
                    var coinType = Str(f, "coinType", "coin_type");
                    return Sdk(Packs.Where(p => coinType == null || coinType == "1").Select(p => new
                    {
                        id = p.Id, name = $"{p.Coins}金币", desc = p.Extra > 0 ? $"赠送{p.Extra}金币" : "", coin_num = p.Coins,
                        icon = $"http://127.0.0.1:{Port}/img/coin_{p.Id}.png", extra_give = p.Extra, price = p.Price, rebate_price = p.Price,
                    }));
                case "/1/pay/order":
                    return PayOrderNew(f);
                case "/1/pay/order/verify":
                    return Verify(f);
                case "/rp/":
                case "/rp":
                    // The report collector keeps each row in memory as flat strings and always
                    // answers "ok". Nothing is forwarded anywhere.
                    Reports.Add(f.Properties().ToDictionary(p => p.Name, p => (string)p.Value));
                    return "ok";
            }
            if (path.StartsWith("/1/api/"))
            {
                var user = FindUser(Str(f, "token"));
                return user == null ? new { ret = BadToken, msg = "invalid token" } : Business(path, f, user);
            }
            if (path.StartsWith("/story/") && path.EndsWith(".zip"))
                return StoryZip();
            if (path.StartsWith("/img/") && path.EndsWith(".png"))
                return CoinPng;
            // Any unknown GET path gets "ok", so probes for other hosts or pages succeed here. Any
            // unknown POST gets 404.
            return req.HttpMethod == "GET" ? "ok" : null;
        }

        private object Account(string path, JObject f, string sid, string sig)
        {
            if (!string.IsNullOrEmpty(sid) && sig != Convert.ToBase64String(new HMACSHA1(Utf8(AppSalt)).ComputeHash(Utf8(sid)))
                    .Replace("+", "-").Replace("/", "_").Replace("=", ""))
                return new { ret = ApiError, msg = "bad sig" };
            string did = Str(f, "did");
            Users.TryGetValue(did ?? "", out var u);
            if (path.EndsWith("logout"))
            {
                u = FindUser(sid) ?? FindUser(Str(f, "sso_token", "token"));
                if (u != null) u.Sid = u.Token = null;
                return new { ret = Ok, msg = "ok" };
            }
            if (path.EndsWith("register"))
            {
                string key = Str(f, "key");
                if (string.IsNullOrEmpty(did) || string.IsNullOrEmpty(key)) return new { ret = ApiError, msg = "did and key needed" };
                if (u != null && u.Key != key) return new { ret = UserExists, msg = "user exists" };
                if (u == null)
                    Users[did] = u = new User { Did = did, Key = key, OpenId = Hex(MD5.HashData(Utf8(did))).Substring(0, 16), Nickname = "player" + (Users.Count + 1), Coins = StartCoins };
            }
            else
            {
                if (u == null) return new { ret = ApiError, msg = "device not registered" };
                var mac = new HMACSHA256(Utf8(u.Key)).ComputeHash(Utf8(did));
                string sign = Str(f, "sign")?.ToLowerInvariant();
                if (sign != Md5(Hex(mac)) && sign != Md5(Convert.ToBase64String(mac))) return new { ret = ApiError, msg = "bad sign" };
            }
            if (u.Token == null)
            {
                u.Sid = Hex(RandomNumberGenerator.GetBytes(16));
                u.Token = Hex(RandomNumberGenerator.GetBytes(16));
            }
            return new
            {
                ret = Ok, msg = "ok",
                data = new
                {
                    sid = u.Sid, sso_token = u.Token, expires_in = 7 * 24 * 3600, login_type = Str(f, "type") ?? "1",
                    extra = new
                    {
                        user_info = new { open_id = u.OpenId, nickname = u.Nickname, avatar = u.Avatar, user_type = u.UserType },
                        bind_info = new object[0],
                    },
                },
            };
        }

        private object Business(string path, JObject f, User u)
        {
            if (u.WatchDay != DateTime.Today)
            {
                u.WatchDay = DateTime.Today;
                u.WatchesLeft = WatchesPerDay;
            }
            switch (path)
            {
                case "/1/api/me":
                    return new
                    {
                        ret = 0, msg = "ok", open_id = u.OpenId, nickname = u.Nickname, avatar = u.Avatar, user_type = u.UserType,
                        coin_list = new[] { new { type = 1, count = u.Coins } },
                    };
                case "/1/api/cool_time":
                    return new { ret = 0, msg = "ok", Interval = u.FreezeLeft, today_last_time = u.WatchesLeft };
                case "/1/api/ad/cool/start":
                case "/1/api/ad/double/start":
                    long orderId = 0;
                    if (path.Contains("cool") && u.WatchesLeft <= 0) return new { ret = NoWatchesLeft, msg = "no watches left today" };
                    if (path.Contains("double"))
                    {
                        orderId = Long(f, "order_id");
                        if (!Rewards.TryGetValue(orderId, out var r) || r.User != u || r.Doubled) return new { ret = BadOrder, msg = "unknown order" };
                    }
                    var view = new View { Id = ++_nextId, OrderId = orderId, User = u };
                    Views[view.Id] = view;
                    return new { ret = 0, msg = "ok", view_id = view.Id };
                case "/1/api/ad/cool/finish":
                case "/1/api/ad/double/finish":
                    if (!Views.TryGetValue(Long(f, "view_id"), out var v) || v.User != u || v.Done || (v.OrderId == 0) != path.Contains("cool"))
                        return new { ret = BadView, msg = "unknown view" };
                    long coin = 0;
                    if (v.OrderId == 0)
                    {
                        if (u.WatchesLeft <= 0) return new { ret = NoWatchesLeft, msg = "no watches left today" };
                        u.WatchesLeft--;
                        u.FreezeSeconds = 0;
                    }
                    else
                    {
                        var r = Rewards[v.OrderId];
                        r.Doubled = true;
                        u.Coins += coin = r.Coin;
                    }
                    v.Done = true;
                    return new { ret = 0, msg = "ok", today_left = u.WatchesLeft, coin };
                case "/1/api/upgrade":
                    long exp = Long(f, "exp");
                    var reward = new Reward { Id = ++_nextId, Coin = Math.Max(0, exp / 60), User = u };
                    Rewards[reward.Id] = reward;
                    u.Coins += reward.Coin;
                    u.FreezeStart = DateTime.Now;
                    u.FreezeSeconds = CoolTime;
                    return new { ret = 0, msg = "ok", coin = reward.Coin, bao_level = (int)(exp / 600), cool_time = CoolTime, order_id = reward.Id };
            }
            return null;
        }

        private object ShopPay(JObject f)
        {
            string id = Str(f, "product_id", "props_id", "id");
            var g = Shop.FirstOrDefault(x => x.Id == id);
            var u = FindUser(Str(f, "token", "sso_token", "sid"));
            if (u == null) return new { ret = BadToken, msg = "invalid token" };
            // Buying goods the user already owns answers BuyOk without charging again, because
            // Owned.Add returns false.
            int code = g == null ? NoSuchGoods : u.Owned.Contains(id) ? BuyOk : u.Coins < g.Price ? NotEnoughCoins : BuyOk;
            if (code == BuyOk && u.Owned.Add(id)) u.Coins -= g.Price;
            string message = code == BuyOk ? "ok" : code == NotEnoughCoins ? "not enough coins" : "no such goods";
            return Sdk(new { product_id = id, amount = 1, code, message });
        }

        private object PayOrderNew(JObject f)
        {
            int id = (int)Long(f, "product_id", "id");
            if (!Packs.Any(p => p.Id == id)) return new { ret = ApiError, msg = "no such product" };
            var o = new PayOrder { Id = (++_nextId).ToString(), ProductId = id, User = FindUser(Str(f, "token", "sso_token", "sid")) };
            PayOrders[o.Id] = o;
            string nonce = Hex(RandomNumberGenerator.GetBytes(8)), ts = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            return Sdk(new
            {
                args = new
                {
                    appid = ClientId, noncestr = nonce, package = "Sign=WXPay", partnerid = "0", prepayid = "prepay" + o.Id,
                    product_id = id.ToString(), sign = Md5(ClientId + nonce + o.Id + ts), timestamp = ts,
                },
                redirectUri = "", transaction_id = o.Id,
            });
        }

        private object Verify(JObject f)
        {
            if (!PayOrders.TryGetValue(Str(f, "transaction_id", "order_id", "orderId") ?? "", out var o)) return new { ret = ApiError, msg = "no such order" };
            // Nothing in this class sets Paid, so verify answers Unpaid until code outside this
            // class marks the order paid. Coins are then credited once, guarded by Credited.
            // Orders made without a known token are never credited.
            if (o.Paid && !o.Credited && o.User != null)
            {
                var p = Packs.First(x => x.Id == o.ProductId);
                o.User.Coins += p.Coins + p.Extra;
                o.Credited = true;
            }
            return Sdk(new { status = o.Paid ? Paid : Unpaid, transaction_id = o.Id });
        }

        private byte[] StoryZip()
        {
            // Each folder under StoryDir becomes one entry that holds that folder zipped again.
            // The archive is rebuilt on every request.
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                if (Directory.Exists(StoryDir))
                    foreach (var bundle in Directory.GetDirectories(StoryDir))
                        using (var entry = zip.CreateEntry(Path.GetFileName(bundle)).Open())
                            ZipFile.CreateFromDirectory(bundle, entry);
            return ms.ToArray();
        }

        private static object Sdk(object data) => new { ret = Ok, msg = "ok", data };

        private JObject Decode(string body, out string how)
        {
            body = body.Trim();
            how = "json";
            if (body.StartsWith("{")) return JObject.Parse(body);
            // Tries the business, wallet and shop ciphers in that order and keeps the first whose
            // output parses as JSON. A body that none of them can read is parsed as a form.
            foreach (var (name, secret, cbc) in new[] { ("business", BusinessSecret, true), ("wallet", WalletSecret, true), ("shop", AppSecret, false) })
            {
                try
                {
                    var data = cbc ? Convert.FromHexString(body) : Convert.FromBase64String(body);
                    var a = Aes.Create();
                    a.Key = SecretKey(secret);
                    var json = JObject.Parse(Encoding.UTF8.GetString(cbc ? a.DecryptCbc(data, a.Key) : a.DecryptEcb(data, PaddingMode.PKCS7)));
                    how = name;
                    return json;
                }
                catch (Exception) { }
            }
            how = "form";
            return Form(body);
        }

        private static JObject Form(string s)
        {
            var o = new JObject();
            foreach (var kv in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = kv.IndexOf('=');
                o[WebUtility.UrlDecode(i < 0 ? kv : kv.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(kv.Substring(i + 1));
            }
            return o;
        }

        public static byte[] SecretKey(string secret)
        {
            var key = new byte[16];
            var b = Utf8(secret);
            Array.Copy(b, key, Math.Min(16, b.Length));
            return key;
        }

        private static string Str(JObject f, params string[] names) =>
            names.Select(n => f[n]).Where(t => t != null && t.Type != JTokenType.Null).Select(t => (string)t).FirstOrDefault();

        private static long Long(JObject f, params string[] names) => long.TryParse(Str(f, names), out var v) ? v : 0;

        private static byte[] Utf8(string s) => Encoding.UTF8.GetBytes(s);

        private static string Hex(byte[] b) => Convert.ToHexString(b).ToLowerInvariant();

        private static string Md5(string s) => Hex(MD5.HashData(Utf8(s)));

        private static string FindStoryDir()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.slnx")))
                    return Path.Combine(d.FullName, "stubs", "Server", "story");
            return Path.Combine(AppContext.BaseDirectory, "story");
        }

        private static byte[] Png(int size, byte r, byte g, byte b)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < size; y++)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < size; x++) z.Write(new[] { r, g, b });
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, (byte)size, 0, 0, 0, (byte)size, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var x in td)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BitConverter.GetBytes(data.Length).Reverse().ToArray());
            s.Write(td);
            s.Write(BitConverter.GetBytes(~crc).Reverse().ToArray());
        }
    }
}
