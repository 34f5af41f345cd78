// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through one shared HttpClient, completed on the frame loop (EngineLoop.Post).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        /// <summary>Stand-in: the fields added so far, in order.</summary>
        public IReadOnlyList<KeyValuePair<string, string>> Fields { get { return fields; } }

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
        /// <summary>Stand-in: the form as request content (application/x-www-form-urlencoded).</summary>
        public HttpContent ToHttpContent() { return new FormUrlEncodedContent(fields); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        internal static readonly HttpClient Http = new HttpClient();

        readonly string m_url;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        Dictionary<string, string> m_headers = new Dictionary<string, string>();

        public WWW(string url) { m_url = url; Start(HttpMethod.Get, null, null); }
        public WWW(string url, WWWForm form) { m_url = url; Start(HttpMethod.Post, form.ToHttpContent(), null); }
        public WWW(string url, byte[] postData) { m_url = url; Start(postData == null ? HttpMethod.Get : HttpMethod.Post, postData == null ? null : new ByteArrayContent(postData), null); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            Start(postData == null ? HttpMethod.Get : HttpMethod.Post, postData == null ? null : new ByteArrayContent(postData), headers);
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Unlike Unity, which reports partial download progress, this stays at 0 until the frame
        /// loop marks the request done and then jumps to 1.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public override bool keepWaiting { get { return !m_done; } }
        /// <summary>null on success; a message on a failure or a non-2xx status.</summary>
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
        public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF') : ""; } }
        public void Dispose() { }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        // No cache here: always downloads. A downloaded file is taken as a bundle of one blank asset named after it.
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
        AssetBundle m_bundle;
        public AssetBundle assetBundle
        {
            get { return m_done && m_error == null ? m_bundle ?? (m_bundle = new AssetBundle(System.IO.Path.GetFileNameWithoutExtension(new Uri(m_url).AbsolutePath))) : null; }
        }

        void Start(HttpMethod method, HttpContent content, Dictionary<string, string> headers)
        {
            HttpRequestMessage req;
            try { req = new HttpRequestMessage(method, m_url) { Content = content }; }
            catch (Exception e) { string msg = e.Message; EngineLoop.Post(() => { m_error = msg; m_done = true; }); return; }
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    { content.Headers.Remove("Content-Type"); content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            EngineLoop.RequestSent();
            Task.Run(async () =>
            {
                byte[] body = new byte[0]; string err = null;
                Dictionary<string, string> hs = new Dictionary<string, string>();
                try
                {
                    using (HttpResponseMessage resp = await Http.SendAsync(req).ConfigureAwait(false))
                    {
                        body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        hs["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; }
                finally { req.Dispose(); }
                EngineLoop.Post(() => { m_bytes = body; m_error = err; m_headers = hs; m_done = true; });
                EngineLoop.RequestAnswered();
            });
        }
    }
}
