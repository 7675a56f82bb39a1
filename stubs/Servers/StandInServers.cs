// Stand-ins for the game's servers, on 127.0.0.1 only: the game server (port 6071), the IP location service and the face detection service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace StandIn
{
    public abstract class LoopbackServer : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        public int Port { get; }
        public readonly List<string> Requests = new List<string>();

        protected LoopbackServer(int port)
        {
            Port = port;
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await m_listener.GetContextAsync(); }
                catch (Exception) { return; }
                byte[] body;
                using (MemoryStream ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
                string path = ctx.Request.Url.AbsolutePath.Trim('/');
                lock (Requests) Requests.Add(path);
                string reply = Answer(path, ctx.Request.Url.Query, body, ctx.Request.ContentType);
                ctx.Response.StatusCode = reply == null ? 404 : 200;
                byte[] data = Encoding.UTF8.GetBytes(reply ?? "not found");
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }

        protected abstract string Answer(string path, string query, byte[] body, string contentType);
        public void Dispose() { if (m_listener.IsListening) m_listener.Stop(); m_listener.Close(); }
    }

    /// <summary>The game server: package index by province code, server time, version check.</summary>
    public class GameServer : LoopbackServer
    {
        /// <summary>The newest version and whether the client must update ("1.3" and true answer "1.3@1").</summary>
        public string Version = "1.0";
        public bool ForceUpdate = true;
        /// <summary>The package index each province code (divcode) gets; any other code is refused (resultCode -1).</summary>
        public readonly Dictionary<string, int> PackageIndexByDivcode = new Dictionary<string, int>();

        public GameServer(int port = 6071) : base(port) { }

        protected override string Answer(string path, string query, byte[] body, string contentType)
        {
            JsonElement msg = body.Length > 0 ? JsonDocument.Parse(body).RootElement : default(JsonElement);
            switch (path)
            {
                case "regist":
                    string code = msg.TryGetProperty("divcode", out JsonElement d) ? d.GetString() : "0";
                    return PackageIndexByDivcode.TryGetValue(code ?? "0", out int index)
                        ? Json(new { resultCode = 0, resultDesc = index.ToString() })
                        : Json(new { resultCode = -1, resultDesc = "unknown divcode " + code });
                case "gettime":
                    return Json(new { resultCode = 0, server_time = DateTimeOffset.Now.ToUnixTimeSeconds().ToString() });
                case "checkgamever":
                    return Json(new { resultCode = 0, resultDesc = Version + "@" + (ForceUpdate ? "1" : "0") });
            }
            return null;
        }

        internal static string Json(object o) => JsonSerializer.Serialize(o);
    }

    /// <summary>The IP location service: answers the province it is configured with, in the shape GetAddress reads.</summary>
    public class IpLocationServer : LoopbackServer
    {
        public string Province = "北京市";
        public string City = "北京市";
        public int CityCode = 131;

        public IpLocationServer(int port) : base(port) { }

        protected override string Answer(string path, string query, byte[] body, string contentType)
        {
            if (path != "location/ip") return null;
            var detail = new { city = City, city_code = CityCode, district = "", province = Province, street = "", street_number = "" };
            return GameServer.Json(new { address = Province + "|" + City, content = new { address = City, address_detail = detail, point = new { x = "0", y = "0" } }, status = 0 });
        }
    }

    /// <summary>
    /// The face detection service, a plain stand-in: an image whose pixels are not all alike counts as one face,
    /// described by simple figures of the image; a blank or missing image has no face.
    /// </summary>
    public class FaceDetectServer : LoopbackServer
    {
        public FaceDetectServer(int port) : base(port) { }

        protected override string Answer(string path, string query, byte[] body, string contentType)
        {
            if (!path.EndsWith("detect")) return null;
            byte[] image = ImagePart(body, contentType);
            bool face = false;
            long sum = 0;
            for (int i = 8; i < image.Length; i++) { sum += image[i]; face |= image[i] != image[8]; }
            if (!face) return GameServer.Json(new { faces = new object[0] });
            int mean = (int)(sum / Math.Max(1, image.Length - 8));
            var attributes = new
            {
                glass = new { value = mean % 2 == 0 ? "None" : "Normal" },
                headpose = new { pitch_angle = 0, roll_angle = 0, yaw_angle = 0 },
                smile = new { threshold = 50.0, value = mean * 100.0 / 255 },
                gender = new { value = mean % 3 == 0 ? "Female" : "Male" },
                age = new { value = 18 + mean % 40 },
                blur = new { blurness = new { threshold = 50.0, value = 0.0 } },
                facequality = new { threshold = 70.1, value = 100.0 - mean * 100.0 / 255 }
            };
            return GameServer.Json(new { faces = new[] { new { attributes } } });
        }

        // The bytes of the multipart part named image_file.
        static byte[] ImagePart(byte[] body, string contentType)
        {
            int b = contentType?.IndexOf("boundary=") ?? -1;
            if (b < 0) return new byte[0];
            string text = Encoding.Latin1.GetString(body);
            string boundary = "--" + contentType.Substring(b + 9);
            foreach (string part in text.Split(boundary))
            {
                int head = part.IndexOf("\r\n\r\n");
                if (head < 0 || !part.Contains("name=\"image_file\"")) continue;
                string data = part.Substring(head + 4);
                if (data.EndsWith("\r\n")) data = data.Substring(0, data.Length - 2);
                return Encoding.Latin1.GetBytes(data);
            }
            return new byte[0];
        }
    }
}
