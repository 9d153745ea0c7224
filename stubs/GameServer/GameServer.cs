// Stand-in for the game's server (the API behind AwsConstants.ApiUrl()) and for the comic server that ComicScene
// reads: an HttpListener on 127.0.0.1 that answers every endpoint the game calls from the accounts it keeps in
// memory (GameStore). Requests that need an account are checked as the game's ApiClient signs them:
// X-Telrinia-Identify, X-Telrinia-Date (yyyyMMddTHHmmssZ) and
// X-Telrinia-Signature = Base64(HMAC-SHA256(secret, method + "\n" + path + "\n" + date + "\n" + body)).
// Point the game at it with TELRINIA_URL_MAP (see UrlMap).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Telrinia.Server
{
    /// <summary>How the server misbehaves, for tests of the game's communication errors.</summary>
    public enum ServerFailure
    {
        None,
        /// <summary>Every request is answered 500 Internal Server Error.</summary>
        InternalError,
        /// <summary>Requests are held unanswered until Fail changes (then they are answered) or the server stops.</summary>
        NoAnswer,
        /// <summary>The server stops listening: connections are refused until Fail changes. The store is kept.</summary>
        Offline,
    }

    public sealed class GameServer : IDisposable
    {
        /// <summary>The game's own addresses (AwsConstants, ComicSceneComicController).</summary>
        public const string ApiAddress = "https://api.telrinia.example";
        public const string ComicAddress = "https://comics.example";

        private const string ComicListPath = "/public/api/comics/comic.json";
        private const string ComicImagePathPrefix = "/public/images/comics/";
        private const int ComicPageCount = 3;
        private static readonly TimeSpan AllowedClockSkew = TimeSpan.FromMinutes(15);

        private readonly HttpListener _listener;
        private readonly object _listenLock = new object();
        private readonly ManualResetEventSlim _answering = new ManualResetEventSlim(true);
        private Task _acceptLoop;
        private volatile bool _stopped;
        private readonly Dictionary<string, Func<Call, Reply>> _endpoints;
        private readonly List<string> _requestLog = new List<string>();
        private readonly object _settingsLock = new object();
        private Version _requiredVersion = new Version(1, 0);
        private volatile bool _acceptReceipts;
        private ServerFailure _fail;

        private GameServer(HttpListener listener, int port, int? seed)
        {
            _listener = listener;
            Port = port;
            Store = new GameStore(seed);
            _endpoints = new Dictionary<string, Func<Call, Reply>>
            {
                { "/version/show", VersionShow },
                { "/auth/create", AuthCreate },
                { "/auth/show", AuthShow },
                { "/user/show", UserShow },
                { "/user/photo-quest/update", PhotoQuestUpdate },
                { "/user/item/consume/update", ItemConsumeUpdate },
                { "/payment/show", PaymentShow },
                { "/payment/character-random-payment/create", CharacterRandomPaymentCreate },
                { "/payment/item-payment/create", ItemPaymentCreate },
                { "/payment/in-app-purchase-payment/android/create", InAppPurchaseAndroidCreate },
                { "/payment/in-app-purchase-payment/ios/create", InAppPurchaseIosCreate },
            };
            _acceptLoop = Task.Run(AcceptLoop);
        }

        /// <summary>Starts a server on 127.0.0.1; port 0 takes a free port.</summary>
        public static GameServer Start(int port = 0, int? seed = null)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
                try
                {
                    listener.Start();
                    return new GameServer(listener, chosen, seed);
                }
                catch (HttpListenerException) when (port == 0 && attempt < 10)
                {
                    listener.Close();
                }
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public int Port { get; }

        public string BaseUrl => "http://127.0.0.1:" + Port;

        /// <summary>The TELRINIA_URL_MAP value that sends the game's API and comic addresses here.</summary>
        public string UrlMap => ApiAddress + "=" + BaseUrl + ";" + ComicAddress + "=" + BaseUrl;

        public GameStore Store { get; }

        /// <summary>The app version the server requires ("major.minor"); default "1.0".</summary>
        public string RequiredVersion
        {
            get { lock (_settingsLock) return _requiredVersion.Major + "." + _requiredVersion.Minor; }
            set
            {
                var version = Version.Parse(value);
                lock (_settingsLock) _requiredVersion = version;
            }
        }

        /// <summary>Whether in-app purchase receipts are taken as verified. Off: every receipt is payment_invalid.</summary>
        public bool AcceptReceipts
        {
            get => _acceptReceipts;
            set => _acceptReceipts = value;
        }

        public ServerFailure Fail
        {
            get { lock (_listenLock) return _fail; }
            set
            {
                lock (_listenLock)
                {
                    if (_stopped || value == _fail)
                    {
                        return;
                    }
                    if (value == ServerFailure.Offline)
                    {
                        _listener.Stop();
                    }
                    else if (_fail == ServerFailure.Offline)
                    {
                        _listener.Start();
                        _acceptLoop = Task.Run(AcceptLoop);
                    }
                    _fail = value;
                    if (value == ServerFailure.NoAnswer)
                    {
                        _answering.Reset();
                    }
                    else
                    {
                        _answering.Set();
                    }
                }
            }
        }

        public void SetCoins(string identify, int coins) => Store.SetCoins(identify, coins);

        /// <summary>Sets the balance of every account there is now.</summary>
        public void SetCoins(int coins) => Store.SetCoins(coins);

        /// <summary>"METHOD /path status" of every request answered so far.</summary>
        public IReadOnlyList<string> RequestLog
        {
            get { lock (_requestLog) return _requestLog.ToList(); }
        }

        /// <summary>Raised (on a worker thread) with each RequestLog line.</summary>
        public event Action<string> RequestHandled;

        public void Stop()
        {
            Task acceptLoop;
            lock (_listenLock)
            {
                if (_stopped)
                {
                    return;
                }
                _stopped = true;
                acceptLoop = _acceptLoop;
                _listener.Close();
                _answering.Set();
            }
            try
            {
                acceptLoop.Wait(TimeSpan.FromSeconds(5));
            }
            catch (AggregateException)
            {
            }
        }

        public void Dispose() => Stop();

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath;
            Reply reply;
            try
            {
                var failure = Fail;
                while (failure == ServerFailure.NoAnswer)
                {
                    _answering.Wait();
                    failure = Fail;
                }
                if (failure == ServerFailure.Offline || _stopped)
                {
                    response.Abort();
                    Record(request.HttpMethod + " " + path + " dropped");
                    return;
                }
                if (failure == ServerFailure.InternalError)
                {
                    reply = Reply.Json(500, new JObject { ["message"] = "Internal server error" });
                }
                else
                {
                    reply = Route(request, path);
                }
            }
            catch (Exception e)
            {
                reply = Reply.Json(500, new JObject { ["message"] = "Internal server error: " + e.Message });
            }

            try
            {
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
            }
            Record(request.HttpMethod + " " + path + " " + reply.Status);
        }

        private void Record(string line)
        {
            lock (_requestLog) _requestLog.Add(line);
            RequestHandled?.Invoke(line);
        }

        private Reply Route(HttpListenerRequest request, string path)
        {
            if (path == ComicListPath || path.StartsWith(ComicImagePathPrefix, StringComparison.Ordinal))
            {
                return request.HttpMethod == "GET" ? Comic(request, path) : Reply.Text(405, "method not allowed");
            }
            if (!_endpoints.TryGetValue(path, out var endpoint))
            {
                return Failure(404, "UNKNOWN_ERROR", "no endpoint " + path);
            }
            if (request.HttpMethod != "POST")
            {
                return Failure(405, "UNKNOWN_ERROR", "use POST for " + path);
            }

            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            JObject json;
            try
            {
                json = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            }
            catch (JsonException e)
            {
                return Failure(400, "UNKNOWN_ERROR", "request body is not a JSON object: " + e.Message);
            }

            var call = new Call { Request = request, Path = path, Body = body, Json = json };
            if (path != "/version/show" && path != "/auth/create")
            {
                call.Identify = Authenticate(call, out call.AuthFailure);
                if (call.Identify == null && path != "/auth/show")
                {
                    return Failure(401, "auth_invalid", call.AuthFailure, "認証に失敗しました。");
                }
            }
            try
            {
                return endpoint(call);
            }
            catch (BadRequest e)
            {
                return Failure(400, "UNKNOWN_ERROR", e.Message);
            }
        }

        /// <summary>The account identify when the request is signed with its secret, else null and why not.</summary>
        private string Authenticate(Call call, out string failure)
        {
            var headers = call.Request.Headers;
            var identify = headers["X-Telrinia-Identify"];
            var date = headers["X-Telrinia-Date"];
            var signature = headers["X-Telrinia-Signature"];
            if (string.IsNullOrEmpty(identify) || string.IsNullOrEmpty(date) || string.IsNullOrEmpty(signature))
            {
                failure = "credentials missing";
                return null;
            }
            var secret = Store.SecretOf(identify);
            if (secret == null)
            {
                failure = "unknown account " + identify;
                return null;
            }
            if (!DateTime.TryParseExact(date, "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var signedAt))
            {
                failure = "bad date " + date;
                return null;
            }
            if ((DateTime.UtcNow - signedAt).Duration() > AllowedClockSkew)
            {
                failure = "request date too far from now: " + date;
                return null;
            }
            var message = call.Request.HttpMethod + "\n" + call.Path + "\n" + date + "\n" + call.Body;
            byte[] expected;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                expected = hmac.ComputeHash(Encoding.UTF8.GetBytes(message));
            }
            byte[] given;
            try
            {
                given = Convert.FromBase64String(signature);
            }
            catch (FormatException)
            {
                given = Array.Empty<byte>();
            }
            if (!CryptographicOperations.FixedTimeEquals(expected, given))
            {
                failure = "signature does not match";
                return null;
            }
            failure = null;
            return identify;
        }

        // ---- endpoints ----

        private Reply VersionShow(Call call)
        {
            Version required;
            lock (_settingsLock) required = _requiredVersion;
            return Reply.Json(200, new JObject
            {
                ["require_major_version"] = required.Major,
                ["require_minor_version"] = required.Minor,
            });
        }

        private Reply AuthCreate(Call call)
        {
            var platform = call.String("platform");
            if (platform != "android" && platform != "ios")
            {
                throw new BadRequest("platform must be android or ios");
            }
            var account = Store.CreateAccount(platform);
            return Success("success", new JObject
            {
                ["identify"] = account.Identify,
                ["secret"] = account.Secret,
            });
        }

        private Reply AuthShow(Call call)
        {
            if (call.Identify == null)
            {
                return Success("auth_invalid", new JObject());
            }
            return Success("auth_valid", new JObject());
        }

        private Reply UserShow(Call call)
        {
            var account = Store.Find(call.Identify);
            return Success("success", new JObject
            {
                ["characters"] = new JArray(account.Characters),
                ["items"] = ItemsJson(account),
                ["photo_quests"] = new JArray(account.PhotoQuests.Select(id => new JObject { ["photo_quest_id"] = id })),
                ["total_currency"] = account.Coins,
            });
        }

        private Reply PhotoQuestUpdate(Call call)
        {
            Store.ClearPhotoQuests(call.Identify, call.IntList("photo_quest_id_list"));
            return Success("success", new JObject());
        }

        private Reply ItemConsumeUpdate(Call call)
        {
            Store.ConsumeItems(call.Identify, call.IntList("user_item_id_list"));
            return Success("success", new JObject());
        }

        private Reply PaymentShow(Call call)
        {
            return Success("success", new JObject { ["currency"] = Store.Find(call.Identify).Coins });
        }

        private Reply CharacterRandomPaymentCreate(Call call)
        {
            var drawn = Store.DrawCharacter(call.Identify, out var account);
            if (drawn == null)
            {
                return NotEnoughMoney(account);
            }
            return Success("success", new JObject
            {
                ["characters"] = new JArray(account.Characters.Select(c => c.ToString(CultureInfo.InvariantCulture))),
                ["latest_character"] = drawn.Value.ToString(CultureInfo.InvariantCulture),
                ["total_currency"] = account.Coins,
            });
        }

        private Reply ItemPaymentCreate(Call call)
        {
            var itemId = call.Int("item_id");
            switch (Store.BuyItem(call.Identify, itemId, out var account))
            {
                case PaymentOutcome.NotEnoughMoney:
                    return NotEnoughMoney(account);
                case PaymentOutcome.UnknownItem:
                    throw new BadRequest("item " + itemId + " is not sold for coins");
            }
            return Success("success", new JObject
            {
                ["items"] = ItemsJson(account),
                ["total_currency"] = account.Coins,
            });
        }

        private Reply InAppPurchaseAndroidCreate(Call call)
        {
            var transactionId = call.String("transaction_id");
            var purchase = DecodeBase64Json(call.String("receipt_base64"));
            var productId = (string) purchase?["productId"];
            var purchased = purchase != null && (int?) purchase["purchaseState"] == 0 &&
                            (string) purchase["purchaseToken"] == transactionId;
            return InAppPurchase(call, transactionId, purchased ? productId : null);
        }

        private Reply InAppPurchaseIosCreate(Call call)
        {
            var transactionId = call.String("transaction_id");
            var receipt = DecodeBase64Json(call.String("receipt_base64"));
            var productId = (string) (receipt?["productId"] ?? receipt?["product_id"]);
            return InAppPurchase(call, transactionId, productId);
        }

        /// <summary>
        /// The store's verdict is taken only when a test has set AcceptReceipts; otherwise no receipt is valid.
        /// </summary>
        private Reply InAppPurchase(Call call, string transactionId, string productId)
        {
            var account = Store.Find(call.Identify);
            if (!_acceptReceipts || string.IsNullOrEmpty(transactionId) || productId == null ||
                !GameCatalog.ProductCoins.TryGetValue(productId, out var coins) ||
                !Store.GrantPurchase(call.Identify, transactionId, coins, out account))
            {
                return Success("payment_invalid", new JObject { ["total_currency"] = account.Coins });
            }
            return Success("payment_valid", new JObject { ["total_currency"] = account.Coins });
        }

        private static JObject DecodeBase64Json(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return null;
            }
            try
            {
                return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
            }
            catch (Exception e) when (e is FormatException || e is JsonException)
            {
                return null;
            }
        }

        private Reply Comic(HttpListenerRequest request, string path)
        {
            if (path == ComicListPath)
            {
                var host = "http://" + (request.Headers["Host"] ?? "127.0.0.1:" + Port);
                var images = Enumerable.Range(1, ComicPageCount).Select(n => host + ComicImagePathPrefix + n + ".png");
                return Reply.Json(200, new JObject { ["images"] = new JArray(images) });
            }
            var name = path.Substring(ComicImagePathPrefix.Length);
            if (name.EndsWith(".png", StringComparison.Ordinal) &&
                int.TryParse(name.Substring(0, name.Length - 4), NumberStyles.None, CultureInfo.InvariantCulture, out var page) &&
                page >= 1 && page <= ComicPageCount)
            {
                return new Reply { Status = 200, ContentType = "image/png", Body = PlaceholderPng.ComicPage(page) };
            }
            return Reply.Text(404, "no such image");
        }

        // ---- replies ----

        private static JArray ItemsJson(Account account)
        {
            return new JArray(account.Items.Select(item => new JObject
            {
                ["user_item_id"] = item.UserItemId,
                ["item_id"] = item.ItemId,
                ["consumed"] = item.Consumed ? 1 : 0,
            }));
        }

        private static Reply Success(string resultType, JObject result)
        {
            return Reply.Json(200, new JObject
            {
                ["result_type"] = resultType,
                ["success"] = true,
                ["message"] = "",
                ["system_message"] = "",
                ["result"] = result,
            });
        }

        private static Reply NotEnoughMoney(Account account)
        {
            return Failure(200, "PAYMENT_NOT_ENOUGH_MONEY_ERROR", "coins: " + account.Coins, "ゴッドコインが不足しています。");
        }

        private static Reply Failure(int status, string resultType, string systemMessage, string message = "エラーが発生しました。")
        {
            return Reply.Json(status, new JObject
            {
                ["result_type"] = resultType,
                ["success"] = false,
                ["message"] = message,
                ["system_message"] = systemMessage,
                ["result"] = null,
            });
        }

        private sealed class Reply
        {
            public int Status;
            public string ContentType;
            public byte[] Body;

            public static Reply Json(int status, JObject json) => new Reply
            {
                Status = status,
                ContentType = "application/json; charset=utf-8",
                Body = Encoding.UTF8.GetBytes(json.ToString(Formatting.None)),
            };

            public static Reply Text(int status, string text) => new Reply
            {
                Status = status,
                ContentType = "text/plain; charset=utf-8",
                Body = Encoding.UTF8.GetBytes(text),
            };
        }

        private sealed class BadRequest : Exception
        {
            public BadRequest(string message) : base(message)
            {
            }
        }

        private sealed class Call
        {
            public HttpListenerRequest Request;
            public string Path;
            public string Body;
            public JObject Json;
            public string Identify;
            public string AuthFailure;

            public string String(string name)
            {
                var token = Json[name];
                if (token == null || token.Type != JTokenType.String)
                {
                    throw new BadRequest(name + " must be a string");
                }
                return (string) token;
            }

            public int Int(string name)
            {
                var token = Json[name];
                if (token == null || token.Type != JTokenType.Integer)
                {
                    throw new BadRequest(name + " must be an integer");
                }
                return (int) token;
            }

            public List<int> IntList(string name)
            {
                var token = Json[name] as JArray;
                if (token == null || token.Any(t => t.Type != JTokenType.Integer))
                {
                    throw new BadRequest(name + " must be a list of integers");
                }
                return token.Select(t => (int) t).ToList();
            }
        }
    }
}
