// Stand-in for the Unity engine: WWW (a real HTTP GET on a worker thread; a coroutine that
// yields it resumes once the answer is in) and its URL escaping.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private volatile bool m_done;
        private string m_text = string.Empty;
        private string m_error;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = await s_client.GetAsync(url).ConfigureAwait(false);
                    byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    m_text = System.Text.Encoding.UTF8.GetString(body);
                    if (!r.IsSuccessStatusCode)
                    {
                        m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    m_error = e.Message;
                }
                m_done = true;
            });
        }

        public string text
        {
            get { return m_done ? m_text : string.Empty; }
        }

        public string error
        {
            get { return m_done ? m_error : null; }
        }

        public override bool keepWaiting
        {
            get { return !m_done; }
        }

        /// <summary>
        /// Dispose does nothing here, unlike Unity's, which aborts a request still in flight. The
        /// worker task runs on until it gets an answer or reaches the client's fixed 10-second
        /// timeout.
        /// </summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString((s ?? string.Empty).Replace("+", " "));
        }
    }
}
