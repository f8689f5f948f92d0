// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm, real HTTP through HttpClient; only loopback hosts are reached, any other host fails as unreachable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
            }
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        volatile bool m_Done;
        readonly int m_Frame = Time.frameCount;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = Task.Run(() => Send(url, postData, headers));
        }

        public string url { get; private set; }

        // Frames are simulated far faster than real time: the request is never done in the frame that made it, and
        // the first look in a later frame waits for its answer (loopback answers quickly), so the game's clock never
        // runs out while a request is in flight.
        bool Finished
        {
            get
            {
                if (Time.frameCount == m_Frame) return false;
                if (!m_Done)
                {
                    try { m_Task.Wait(); } catch (AggregateException) { }
                }
                return m_Done;
            }
        }

        public bool isDone { get { return Finished; } }
        /// <summary>
        /// Progress here only jumps from 0 to 1 once the answer is in, unlike Unity, which reports
        /// values in between as a download goes on.
        /// </summary>
        public float progress { get { return Finished ? 1f : 0f; } }
        public float uploadProgress { get { return Finished ? 1f : 0f; } }
        public string error { get { return Finished ? m_Error : null; } }
        public byte[] bytes { get { return Finished ? m_Bytes : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string text
        {
            get
            {
                var b = bytes;
                if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
                return Encoding.UTF8.GetString(b);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return Finished ? m_ResponseHeaders : new Dictionary<string, string>(); } }
        public override bool keepWaiting { get { return !Finished; } }

        /// <summary>
        /// Dispose does nothing in this stub, so the request keeps running to its end; Unity's WWW
        /// aborts a request that is still in progress when it is disposed.
        /// </summary>
        public void Dispose() { }

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                {
                    m_Error = "Malformed URL";
                    return;
                }
                if (!IsLoopback(uri))
                {
                    m_Error = "Cannot connect to destination host";
                    return;
                }
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                string contentType = null;
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
                        if (string.Equals(h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                        req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (var resp = await s_Client.SendAsync(req).ConfigureAwait(false))
                {
                    m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var rh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    rh["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    m_ResponseHeaders = rh;
                    if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
            }
            finally
            {
                m_Done = true;
            }
        }

        static bool IsLoopback(Uri uri)
        {
            if (uri.IsLoopback) return true;
            IPAddress ip;
            return IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip);
        }
    }
}
