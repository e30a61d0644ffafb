// Stand-in for Unity's HTTP: UnityEngine.WWW, WWWForm and UnityEngine.Networking (UnityWebRequest, DownloadHandler,
// DownloadHandlerBuffer, UnityWebRequestAsyncOperation). Real HTTP through HttpClient on a background task, using the
// HTTP_PROXY / http_proxy setting read at the time of each request; at most 5 s of real time per request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class HttpJob
    {
        public volatile bool done;
        public long status;
        public string text = "";
        public string reason = "";
        public string networkError;

        public static HttpJob Start(string method, string url, byte[] body, int timeoutSeconds)
        {
            HttpJob job = new HttpJob();
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            if (string.IsNullOrEmpty(proxy)) proxy = Environment.GetEnvironmentVariable("http_proxy");
            // Caps every request at 5 s, unlike Unity, where a timeout of 0 means no limit and
            // larger values are kept as given.
            double seconds = timeoutSeconds > 0 ? Math.Min(timeoutSeconds, 5) : 5;
            Interlocked.Increment(ref Engine.pendingHttp);
            Task.Run(async () =>
            {
                try
                {
                    HttpClientHandler handler = string.IsNullOrEmpty(proxy)
                        ? new HttpClientHandler { UseProxy = false }
                        : new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true };
                    using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(seconds) })
                    using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        if (body != null)
                        {
                            req.Content = new ByteArrayContent(body);
                            req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        }
                        using (HttpResponseMessage resp = await client.SendAsync(req))
                        {
                            job.text = await resp.Content.ReadAsStringAsync();
                            job.reason = resp.ReasonPhrase ?? "";
                            job.status = (long)resp.StatusCode;
                        }
                    }
                }
                catch (TaskCanceledException) { job.networkError = "Request timeout"; }
                catch (HttpRequestException) { job.networkError = "Cannot connect to destination host"; }
                catch (Exception e) { job.networkError = e.Message; }
                finally
                {
                    job.done = true;
                    Interlocked.Decrement(ref Engine.pendingHttp);
                }
            });
            return job;
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        internal byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value ?? ""));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly HttpJob job;
        public WWW(string url) { job = HttpJob.Start("GET", url, null, 0); }
        public WWW(string url, WWWForm form) { job = HttpJob.Start("POST", url, form.data, 0); }
        public bool isDone { get { return job.done; } }
        public string text { get { return job.done ? job.text : ""; } }
        public string error
        {
            get
            {
                if (!job.done) return null;
                if (job.networkError != null) return job.networkError;
                return job.status >= 400 ? job.status + " " + job.reason : null;
            }
        }
        public override bool keepWaiting { get { return !job.done; } }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal string _text = "";
        public string text { get { return _text; } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }
        public override bool isDone { get { return request.Check(); } }
    }

    public class UnityWebRequest
    {
        readonly string url;
        string method = "GET";
        byte[] body;
        HttpJob job;
        bool finished;

        public int timeout;
        public DownloadHandler downloadHandler { get; set; }

        public UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri) { method = "POST", body = formData.data, downloadHandler = new DownloadHandlerBuffer() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            job = HttpJob.Start(method, url, body, timeout);
            return new UnityWebRequestAsyncOperation(this);
        }

        internal bool Check()
        {
            if (finished) return true;
            if (job == null || !job.done) return false;
            finished = true;
            if (downloadHandler != null) downloadHandler._text = job.text;
            return true;
        }

        public bool isNetworkError { get { return Check() && job.networkError != null; } }
        public bool isHttpError { get { return Check() && job.networkError == null && job.status >= 400; } }
        public string error
        {
            get
            {
                if (!Check()) return null;
                if (job.networkError != null) return job.networkError;
                return job.status >= 400 ? "HTTP/1.1 " + job.status + " " + job.reason : null;
            }
        }
    }
}
