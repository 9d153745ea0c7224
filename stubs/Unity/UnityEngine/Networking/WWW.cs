// Stand-in for Unity's old UnityEngine.WWW: a GET (or a POST when there is post data) through real HTTP
// (see UnityStandIn.WebTransfers), done on a later player frame. A coroutine can wait on it.
using System;
using System.Collections.Generic;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] _bytes = new byte[0];
        Texture2D _texture;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var sent = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    sent[h.Key] = h.Value;
                }
            }
            if (postData != null && !sent.ContainsKey("Content-Type"))
            {
                sent["Content-Type"] = "application/x-www-form-urlencoded";
            }
            WebTransfers.Start(postData != null ? "POST" : "GET", url, postData, sent, 0, Finish);
        }

        public string url { get; }
        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : 0f;
        // Null when the server answered with a success status.
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public byte[] bytes => _bytes;
        public string text => Encoding.UTF8.GetString(_bytes);

        // The body as an image; data that is not a readable image gives a small blank texture.
        public Texture2D texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = new Texture2D(2, 2);
                    if (!_texture.LoadImage(_bytes))
                    {
                        _texture = new Texture2D(8, 8);
                    }
                }
                return _texture;
            }
        }

        public Texture2D textureNonReadable => texture;

        void Finish(WebTransferResult r)
        {
            if (r.TransportError != null)
            {
                error = r.TransportError;
            }
            else
            {
                _bytes = r.Body ?? new byte[0];
                var headers = new Dictionary<string, string>(r.Headers, StringComparer.OrdinalIgnoreCase);
                headers["STATUS"] = WebTransfers.StatusLine(r);
                responseHeaders = headers;
                if (r.StatusCode >= 400)
                {
                    error = r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            isDone = true;
        }

        // A waiting coroutine resumes once the transfer is done.
        public override bool keepWaiting => !isDone;

        public void Dispose()
        {
        }
    }
}
