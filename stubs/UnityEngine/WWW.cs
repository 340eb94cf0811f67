// Stand-in of the Unity engine: WWW, a real HTTP GET that honours the http_proxy setting (read at
// each request); a coroutine that yields it resumes once the download has ended.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        readonly HttpClient client;
        readonly Task<HttpResponseMessage> request;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            // HttpClient's own default proxy reads the environment once a process; this reads it now.
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            request = client.GetAsync(url);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get
            {
                if (!request.IsCompleted) return false;
                if (data == null && failure == null) { Finish(); client.Dispose(); }
                return true;
            }
        }

        void Finish()
        {
            if (request.IsFaulted || request.IsCanceled)
            {
                Exception e = request.Exception == null ? null : request.Exception.GetBaseException();
                failure = e == null ? "Request timed out" : e.Message;
                data = new byte[0];
                return;
            }
            HttpResponseMessage response = request.Result;
            data = response.Content.ReadAsByteArrayAsync().Result;
            if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
        }

        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? data : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>The downloaded picture; a small blank one when the bytes are no picture.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8) { name = url };
                if (!t.LoadImage(bytes)) t.name = "?";
                return t;
            }
        }
    }
}
