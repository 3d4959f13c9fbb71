// Stand-in for the Unity engine: WWW and WWWForm. Requests are real HTTP through HttpClient, made
// when the WWW is created, so `yield return www` resumes on the next frame; file:// URLs read the
// file. The env variable UNITY_HOST_MAP ("promo.example=127.0.0.1:5123,*=127.0.0.1:5123") maps the
// hosts the game names to an address on this machine; any other host fails at once, as there is no
// network here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try { Fetch(form); }
            catch (Exception e) { m_error = e.Message; }
        }

        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(m_bytes);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(m_bytes); }

        /// <summary>
        /// Does nothing in this stub, while Unity's Dispose aborts and frees a running request;
        /// here every request has already finished in the constructor.
        /// </summary>
        public void Dispose() { }

        void Fetch(WWWForm form)
        {
            Uri uri = new Uri(url);
            if (uri.IsFile)
            {
                m_bytes = File.ReadAllBytes(uri.LocalPath);
                return;
            }
            string address = MapHost(uri.Host);
            if (address == null)
            {
                m_error = "Could not resolve host: " + uri.Host;
                return;
            }
            // The scheme is always set to http, so an https URL is sent unencrypted to the mapped
            // address, where Unity would use TLS.
            UriBuilder target = new UriBuilder(uri) { Scheme = "http" };
            int colon = address.LastIndexOf(':');
            target.Host = colon < 0 ? address : address.Substring(0, colon);
            target.Port = colon < 0 ? 80 : int.Parse(address.Substring(colon + 1));
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target.Uri);
            if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
            using (HttpResponseMessage response = s_client.Send(request))
            {
                m_bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        static string MapHost(string host)
        {
            if (host == "localhost" || host == "127.0.0.1") return host;
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? string.Empty;
            string any = null;
            foreach (string entry in map.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=');
                if (pair.Length != 2) continue;
                if (pair[0].Trim() == host) return pair[1].Trim();
                if (pair[0].Trim() == "*") any = pair[1].Trim();
            }
            return any;
        }
    }
}
