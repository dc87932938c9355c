// Stand-in for the Unity engine's WWW: file:// and loopback http(s) fetches; any other host answers an error
// without a request (this machine has no outside network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        /// <summary>
        /// Fetches give up after ten seconds and report an error; Unity's WWW has no timeout.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        // The host part's hosts table: a host name answered by a loopback address ("127.0.0.1:port").
        public static readonly Dictionary<string, string> hosts = new Dictionary<string, string>();
        Task<string> request;
        string textValue = string.Empty, errorValue;
        bool finished;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { Finish(null, "Malformed URL"); return; }
            string address;
            if (!uri.IsFile && hosts.TryGetValue(uri.Host, out address)) uri = new Uri(uri.Scheme + "://" + address + uri.PathAndQuery);
            if (uri.IsFile)
            {
                if (File.Exists(uri.LocalPath)) Finish(File.ReadAllText(uri.LocalPath), null);
                else Finish(null, "Couldn't open file " + uri.LocalPath);
            }
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && IsLoopback(uri.Host))
                request = client.GetStringAsync(uri);
            else
                Finish(null, "Cannot resolve destination host");
        }

        static bool IsLoopback(string host)
        {
            IPAddress address;
            return host == "localhost" || (IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address));
        }

        void Finish(string text, string error)
        {
            textValue = text ?? string.Empty;
            errorValue = error;
            finished = true;
        }

        public bool isDone
        {
            get
            {
                if (!finished && request != null && request.IsCompleted)
                {
                    if (request.Status == TaskStatus.RanToCompletion) Finish(request.Result, null);
                    else Finish(null, request.Exception == null ? "Request cancelled" : request.Exception.GetBaseException().Message);
                }
                return finished;
            }
        }
        public string text { get { return isDone ? textValue : string.Empty; } }
        public string error { get { return isDone ? errorValue : null; } }
        /// <summary>
        /// Does nothing, so a pending fetch still runs to its end; Unity's WWW aborts its download
        /// when disposed.
        /// </summary>
        public void Dispose() { }
    }
}
