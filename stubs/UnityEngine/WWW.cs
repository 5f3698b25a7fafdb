// Stand-in for the Unity engine (not Unity's code): WWW, a real HTTP GET that runs beside the frames.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Yieldable until the reply is in; a failed request leaves text empty.</summary>
    public class WWW
    {
        /// <summary>The HTTP proxy every request goes through (a host setting); null for none.</summary>
        public static string proxy;
        static int inFlight;
        /// <summary>How many requests have not finished, for a host that keeps real time while they run.</summary>
        public static int pending { get { return inFlight; } }

        readonly Task task;
        public string url { get; private set; }
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }

        public WWW(string url)
        {
            this.url = url;
            text = "";
            string through = proxy;
            System.Threading.Interlocked.Increment(ref inFlight);
            task = Task.Run(() => Fetch(through));
        }

        async Task Fetch(string through)
        {
            HttpClientHandler handler = new HttpClientHandler();
            if (through != null) { handler.Proxy = new WebProxy(through); handler.UseProxy = true; }
            using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
            {
                try
                {
                    HttpResponseMessage reply = await client.GetAsync(url);
                    byte[] body = await reply.Content.ReadAsByteArrayAsync();
                    if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                    bytes = body;
                    text = System.Text.Encoding.UTF8.GetString(body);
                }
                catch (Exception e) { error = e.Message; }
                finally { System.Threading.Interlocked.Decrement(ref inFlight); }
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
    }
}
