// Stand-in for Unity's WWW and WWWForm: real HTTP through System.Net.Http.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_task = Send(url, postData, headers);
        }

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    string type = headers != null && headers.TryGetValue("Content-Type", out string t) ? t : "application/x-www-form-urlencoded";
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                using (HttpResponseMessage res = await s_client.SendAsync(req).ConfigureAwait(false))
                {
                    m_bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.InnerException?.Message ?? e.Message;
            }
        }

        public string url { get; }
        public bool isDone => m_task.IsCompleted;
        /// <summary>
        /// Progress jumps from 0 straight to 1 when the task completes, while Unity's WWW reports
        /// values in between as data arrives.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public override bool keepWaiting => !isDone;
        public string error => isDone ? m_error : null;
        public byte[] bytes => isDone ? m_bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture { get { Texture2D t = new Texture2D(); t.LoadImage(bytes); return t; } }
        /// <summary>
        /// Empty here, so an unfinished request keeps running, while Unity's Dispose aborts a
        /// request still in progress.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> m_fields = new List<(string, byte[], string, string)>();
        readonly string m_boundary = "----form" + Guid.NewGuid().ToString("N");
        bool Multipart => m_fields.Any(f => f.file != null);

        public void AddField(string fieldName, string value) => m_fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            m_fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            { "Content-Type", Multipart ? "multipart/form-data; boundary=" + m_boundary : "application/x-www-form-urlencoded" }
        };

        public byte[] data
        {
            get
            {
                if (!Multipart)
                    return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f =>
                        Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)))));
                MemoryStream ms = new MemoryStream();
                foreach (var f in m_fields)
                {
                    string head = "--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" +
                        (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "") + "\r\n\r\n";
                    ms.Write(Encoding.UTF8.GetBytes(head));
                    ms.Write(f.data);
                    ms.Write(Encoding.UTF8.GetBytes("\r\n"));
                }
                ms.Write(Encoding.UTF8.GetBytes("--" + m_boundary + "--\r\n"));
                return ms.ToArray();
            }
        }
    }
}
