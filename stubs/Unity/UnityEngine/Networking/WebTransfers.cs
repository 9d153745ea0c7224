// Stand-in plumbing under UnityWebRequest and WWW: real HTTP through one HttpClient. The transfer runs on a
// thread-pool task; the player notices its end at the start of a later frame and only then marks the request done,
// so results reach the game on the main thread, one frame or more after the request was sent, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityStandIn
{
    internal sealed class WebTransferResult
    {
        public long StatusCode;
        public string ReasonPhrase;
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // Set when no HTTP answer arrived (refused connection, unknown host, timeout...).
        public string TransportError;
    }

    internal static class WebTransfers
    {
        static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<(Task<WebTransferResult> task, Action<WebTransferResult> done)> Pending =
            new List<(Task<WebTransferResult>, Action<WebTransferResult>)>();
        static bool _hooked;

        // Starts the transfer now; `done` runs on the player's main thread at the start of the first frame after it ended.
        public static void Start(string method, string url, byte[] body, IDictionary<string, string> headers, int timeoutSeconds,
            Action<WebTransferResult> done)
        {
            var task = Run(method, UrlMap.Rewrite(url), body, headers != null ? new Dictionary<string, string>(headers) : null, timeoutSeconds);
            lock (Pending)
            {
                Pending.Add((task, done));
                if (!_hooked)
                {
                    _hooked = true;
                    PlayerLoop.FrameStarted += CompleteFinished;
                }
            }
        }

        static void CompleteFinished()
        {
            List<(Task<WebTransferResult> task, Action<WebTransferResult> done)> finished;
            lock (Pending)
            {
                finished = Pending.Where(p => p.task.IsCompleted).ToList();
                foreach (var p in finished)
                {
                    Pending.Remove(p);
                }
            }
            foreach (var p in finished)
            {
                p.done(p.task.Result);
            }
        }

        static async Task<WebTransferResult> Run(string method, string url, byte[] body, Dictionary<string, string> headers, int timeoutSeconds)
        {
            var result = new WebTransferResult();
            using (var cancel = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource())
            {
                try
                {
                    using (var request = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        if (body != null)
                        {
                            request.Content = new ByteArrayContent(body);
                        }
                        if (headers != null)
                        {
                            foreach (var header in headers)
                            {
                                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                                {
                                    request.Content.Headers.Remove(header.Key);
                                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                                }
                            }
                        }
                        using (var response = await Client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                        {
                            result.StatusCode = (long)response.StatusCode;
                            result.ReasonPhrase = response.ReasonPhrase;
                            result.Body = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                            foreach (var header in response.Headers.Concat(response.Content.Headers))
                            {
                                result.Headers[header.Key] = string.Join(", ", header.Value);
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    result.TransportError = "Request timeout";
                }
                catch (Exception e)
                {
                    result.TransportError = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
            }
            return result;
        }

        public static string StatusLine(WebTransferResult r) => $"HTTP/1.1 {r.StatusCode} {r.ReasonPhrase}";

        public static byte[] Utf8(string s) => s == null ? null : Encoding.UTF8.GetBytes(s);
    }
}
