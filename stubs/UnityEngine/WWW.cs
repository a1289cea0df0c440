// Stand-in for UnityEngine.WWW: does the real work. file:// reads a file; http:// sends a GET, or a
// POST when there is a body. Host.Frame waits for the requests in flight (up to Host.RequestWait seconds
// of real time), so a reply from a server that answers arrives by the next frame, and, as in Unity,
// never within the frame that sent the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly List<WWW> s_InFlight = new List<WWW>();
        private readonly Task m_Task;
        private bool m_Arrived;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring("file://".Length);
                try { m_Bytes = File.ReadAllBytes(path); }
                catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
                m_Task = Task.CompletedTask;
                m_Arrived = true;
                return;
            }
            m_Task = Send(url, postData, headers);
            lock (s_InFlight) s_InFlight.Add(this);
        }

        private async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        /// <summary>Waits, in real time and at most the given seconds, for the requests in flight;
        /// one that is still open then stays in flight. Those that have finished are done from now on.</summary>
        internal static void WaitForRequests(float seconds)
        {
            WWW[] open;
            lock (s_InFlight) open = s_InFlight.ToArray();
            Task.WaitAll(open.Select(w => w.m_Task).ToArray(), TimeSpan.FromSeconds(seconds));
            foreach (WWW w in open) w.m_Arrived = w.m_Task.IsCompleted;
            lock (s_InFlight) s_InFlight.RemoveAll(w => w.m_Arrived);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Arrived; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2) { name = url };
                t.LoadImage(bytes);
                return t;
            }
        }
        private AssetBundle m_Bundle;
        /// <summary>The downloaded bundle (see AssetBundle); null while loading or after an error.</summary>
        public AssetBundle assetBundle { get { return isDone && m_Error == null ? m_Bundle ?? (m_Bundle = new AssetBundle(url)) : null; } }
        public override bool keepWaiting { get { return !isDone; } }
        public void Dispose() { }
    }
}
