// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest with its upload and download handlers: real HTTP
// (see UnityStandIn.WebTransfers); SendWebRequest gives an operation that is done on a later player frame.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityStandIn;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError,
        }

        readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        UnityWebRequestAsyncOperation _operation;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }
        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);

        public static UnityWebRequest Post(string uri, string postData)
        {
            // The post data goes out as raw UTF-8 bytes. Unity's Post URL-escapes the string
            // before encoding it, so characters such as spaces or '&' reach the server differently
            // here.
            var request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(),
                new UploadHandlerRaw(string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(postData)));
            request.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return request;
        }

        public string url { get; set; }
        public string method { get; set; }
        // Seconds; 0 waits for ever.
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public void SetRequestHeader(string name, string value) => _requestHeaders[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its dispatch cannot be repeated.");
            }
            _operation = new UnityWebRequestAsyncOperation(this);
            var headers = new Dictionary<string, string>(_requestHeaders);
            byte[] body = uploadHandler?.data;
            if (body != null && uploadHandler.contentType != null && !headers.ContainsKey("Content-Type"))
            {
                headers["Content-Type"] = uploadHandler.contentType;
            }
            WebTransfers.Start(method ?? kHttpVerbGET, url, body, headers, timeout, Finish);
            return _operation;
        }

        void Finish(WebTransferResult r)
        {
            if (r.TransportError != null)
            {
                result = Result.ConnectionError;
                error = r.TransportError;
            }
            else
            {
                responseCode = r.StatusCode;
                downloadHandler?.Receive(r.Body);
                if (r.StatusCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = WebTransfers.StatusLine(r);
                }
                else
                {
                    result = Result.Success;
                }
            }
            isDone = true;
            _operation.Complete();
        }

        public void Dispose()
        {
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler : IDisposable
    {
        public bool isDone { get; private set; }
        public byte[] data { get; private set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        internal virtual void Receive(byte[] body)
        {
            data = body;
            isDone = true;
        }

        public void Dispose()
        {
        }
    }

    // Keeps the whole response body in memory.
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
