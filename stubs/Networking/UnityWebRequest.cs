// Stand-in for UnityEngine.Networking's UnityWebRequest (not the real library): a GET is answered from files under the folder named by GAME_SERVER_DIR.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest
    {
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url); }

        /// <summary>Reads the answer at once; the operation it returns is already done.</summary>
        public AsyncOperation SendWebRequest()
        {
            // Unity sends this request over the network and finishes it later; this stub reads a
            // local file right away.
            string folder = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                isNetworkError = true;
            }
            else
            {
                string file = FilePath(folder, url);
                if (File.Exists(file))
                {
                    downloadHandler.text = File.ReadAllText(file);
                }
                else
                {
                    // A missing file just sets isHttpError, where Unity sets it from the server's
                    // error status.
                    isHttpError = true;
                }
            }
            AsyncOperation op = new AsyncOperation();
            op.isDone = true;
            return op;
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        /// <summary>`https://HOST/PATH?QUERY` -> FOLDER/HOST/PATH; an empty path or one ending in '/' names "index".</summary>
        private static string FilePath(string folder, string url)
        {
            string rest = url;
            int scheme = rest.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0) rest = rest.Substring(scheme + 3);
            int cut = rest.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0) rest = rest.Substring(0, cut);
            int slash = rest.IndexOf('/');
            string host = slash >= 0 ? rest.Substring(0, slash) : rest;
            string path = slash >= 0 ? rest.Substring(slash + 1) : "";
            if (path == "" || path.EndsWith("/")) path += "index";
            return Path.Combine(folder, host, path);
        }
    }
}
