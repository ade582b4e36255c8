// Stand-in for the Unity engine's WWW: an HTTP request made through HttpClient (file:// URLs read the file); a coroutine can wait on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient();

        readonly string m_url;
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;
        Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, (Hashtable)null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, (Hashtable)null)
        {
        }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            m_url = url;
            Dictionary<string, string> h = new Dictionary<string, string>();
            if (headers != null)
            {
                foreach (DictionaryEntry e in headers)
                {
                    h[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
                }
            }
            m_task = Run(url, postData, h);
        }

        async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    m_bytes = await File.ReadAllBytesAsync(uri.LocalPath, m_cancel.Token).ConfigureAwait(false);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                string contentType = null;
                foreach (KeyValuePair<string, string> kv in headers)
                {
                    if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        contentType = kv.Value;
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                }
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = await s_client.SendAsync(request, m_cancel.Token).ConfigureAwait(false))
                {
                    Dictionary<string, string> rh = new Dictionary<string, string>();
                    rh["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> kv in response.Headers)
                    {
                        rh[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    }
                    foreach (KeyValuePair<string, IEnumerable<string>> kv in response.Content.Headers)
                    {
                        rh[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    }
                    m_responseHeaders = rh;
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if ((int)response.StatusCode >= 400)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e is OperationCanceledException ? "Aborted" : e.Message;
            }
        }

        void Wait()
        {
            try
            {
                m_task.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string url
        {
            get { return m_url; }
        }

        public bool isDone
        {
            get { return m_task.IsCompleted; }
        }

        public float progress
        {
            // Only 0 or 1 here, never the fraction of the download done that Unity's progress
            // reports while a request runs.
            get { return isDone ? 1f : 0f; }
        }

        public string error
        {
            get
            {
                Wait();
                return m_error;
            }
        }

        public byte[] bytes
        {
            get
            {
                Wait();
                return m_bytes;
            }
        }

        public string text
        {
            get
            {
                Wait();
                return Encoding.UTF8.GetString(m_bytes);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                Wait();
                return m_responseHeaders;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.CreateFromMemoryImmediate(bytes); }
        }

        public static string EscapeURL(string s)
        {
            return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public void Dispose()
        {
            m_cancel.Cancel();
        }
    }
}
