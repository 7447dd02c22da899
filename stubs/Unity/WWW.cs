// Stand-in for Unity's WWW: fetches its URL at once, file:// from disk and http(s) through HttpClient.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    text = File.ReadAllText(uri.LocalPath);
                }
                else
                {
                    using var client = new HttpClient();
                    text = client.GetStringAsync(uri).GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
