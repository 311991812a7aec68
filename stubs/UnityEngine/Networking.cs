// Stand-in for Unity's WWW, Ping and UnityEngine.Networking.UnityWebRequest: real HTTP (System.Net.Http) and a real
// ping in background tasks; the result is handed to the frame loop (EngineLoop.Post), so a request is done on a frame
// after its reply came, and a coroutine waiting on it goes on from there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        internal sealed class Reply { public long status; public byte[] data = new byte[0]; public string error; public bool connectionError; }

        /// Sends the request in the background; `done` runs on the frame loop with the reply.
        internal static void Send(string method, string url, byte[] body, string contentType, IDictionary<string, string> headers,
            int timeoutSeconds, CancellationToken cancel, Action<Reply> done)
        {
            Task.Run(async () =>
            {
                var r = new Reply();
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile) { r.data = File.ReadAllBytes(uri.LocalPath); r.status = 0; }
                    else
                    {
                        using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancel);
                        if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                        using var req = new HttpRequestMessage(new HttpMethod(method), uri);
                        if (body != null)
                        {
                            req.Content = new ByteArrayContent(body);
                            if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        }
                        if (headers != null)
                            foreach (var h in headers)
                                if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        using var resp = await client.SendAsync(req, cts.Token);
                        r.status = (long)resp.StatusCode;
                        r.data = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                        // A failed status here gives only the code and reason phrase ("404 Not
                        // Found"), while Unity's protocol error text also starts with the HTTP
                        // version ("HTTP/1.1 404 Not Found").
                        if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException) { r.error = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout"; r.connectionError = true; }
                catch (Exception e) { r.error = e.InnerException?.Message ?? e.Message; r.connectionError = true; }
                EngineLoop.Post(() => done(r));
            });
        }
    }

    /// An HTTP GET (or POST when it has post data), waited on by yielding it in a coroutine.
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data = new byte[0];
        Texture2D image;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            Http.Send(postData == null ? "GET" : "POST", url, postData, "application/x-www-form-urlencoded", null, 0, cancel.Token, r =>
            {
                data = r.data; error = r.error; isDone = true;
            });
        }

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data);
        /// The downloaded image: sized as its PNG, JPEG or GIF header says, else a blank 2x2 texture. Pixels are not decoded.
        public Texture2D texture => image ??= ImageSize(data, out var w, out var h) ? new Texture2D(w, h) : new Texture2D(2, 2);
        public override bool keepWaiting => !isDone;

        public void Dispose() => cancel.Cancel();

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            }
            else if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F') { w = d[6] | d[7] << 8; h = d[8] | d[9] << 8; }
            else if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                for (int i = 2; i + 9 < d.Length;)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8];
                        break;
                    }
                    i += 2 + len;
                }
            }
            return w > 0 && h > 0;
        }
    }

    /// An ICMP echo to the address; time is the round trip in milliseconds, -1 when no reply came.
    public sealed partial class Ping
    {
        public Ping(string address)
        {
            Task.Run(async () =>
            {
                int ms = -1;
                try
                {
                    using var p = new System.Net.NetworkInformation.Ping();
                    var reply = await p.SendPingAsync(address, 2000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) ms = (int)reply.RoundtripTime;
                }
                catch (Exception) { }
                EngineLoop.Post(() => { time = ms; isDone = true; });
            });
        }
        public bool isDone { get; private set; }
        public int time { get; private set; } = -1;
        /// <summary>
        /// Does nothing in this stub: Unity frees the ping here, while the background ping above
        /// disposes of itself when it ends and still sets time and isDone.
        /// </summary>
        public void DestroyPing() { }
    }
}

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3 }

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] body;
        string contentType;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest(uri, "POST")
        {
            downloadHandler = new DownloadHandlerBuffer(),
            body = Encoding.UTF8.GetBytes(postData ?? ""),
            contentType = "application/x-www-form-urlencoded",
        };

        public string url { get; set; }
        public string method { get; set; }
        /// Seconds before the request is given up; 0 waits for ever.
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => operation != null && operation.isDone;
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        /// <summary>
        /// No checks are made, unlike Unity, which throws InvalidOperationException once the
        /// request has been sent and refuses an empty header name; here the header is stored even
        /// after sending.
        /// </summary>
        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation(this);
            Http.Send(method, url, body, contentType, headers, timeout, cancel.Token, r =>
            {
                responseCode = r.status;
                error = r.error;
                result = r.error == null ? Result.Success : r.connectionError ? Result.ConnectionError : Result.ProtocolError;
                if (downloadHandler != null) downloadHandler.data = r.data;
                operation.Complete();
            });
            return operation;
        }

        public void Dispose() => cancel.Cancel();
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; isDone = false; }
        public UnityWebRequest webRequest { get; }
    }

    public partial class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public partial class DownloadHandlerBuffer : DownloadHandler { }
}
