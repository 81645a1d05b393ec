// Stand-in for the cloud service that relays requests to a module over the internet (it commands
// other machines and is not rebuilt). It serves, on http://127.0.0.1:<port>/, the three calls
// RemoteConfig makes: POST token, GET is_connected?partial_uid=..., POST control_device. One module
// sits behind it; control_device answers the request line (the USB link's
// "command;password;block;HEX") from this program's own module memory.
// Start: CloudStandIn.exe --port 8080 [--uid ID] [--code ACCESS] [--password 123456] [--type gv17]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace CloudStandIn
{
    public static class Program
    {
        static readonly JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        static readonly HashSet<string> tokens = new HashSet<string>();
        static readonly Dictionary<string, string> options = new Dictionary<string, string>
        {
            { "--port", "8080" }, { "--uid", "" }, { "--code", "" }, { "--password", "123456" }, { "--type", "gv17" }
        };
        static readonly Module module = new Module();

        public static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i]] = args[i + 1];
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + options["--port"] + "/");
            listener.Start();
            Console.WriteLine("listening on " + options["--port"]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                object answer;
                int status;
                try
                {
                    status = Answer(context.Request, body, out answer);
                }
                catch (Exception e)
                {
                    answer = new { error = e.Message };
                    status = 400;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(json.Serialize(answer));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static int Answer(HttpListenerRequest request, string body, out object answer)
        {
            string path = request.Url.AbsolutePath.Trim('/');
            string uid = options["--uid"];
            Dictionary<string, object> fields = body.Length > 0 ? json.Deserialize<Dictionary<string, object>>(body) : new Dictionary<string, object>();
            if (path == "token" && request.HttpMethod == "POST")
            {
                if (!options["--code"].Equals(fields.ContainsKey("cloud_access_code") ? fields["cloud_access_code"] : null))
                {
                    answer = new { error = "access" };
                    return 401;
                }
                string token = Guid.NewGuid().ToString("N");
                tokens.Add(token);
                answer = new { token = token };
                return 200;
            }
            string auth = request.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Bearer ") || !tokens.Contains(auth.Substring(7)))
            {
                answer = new { error = "token" };
                return 401;
            }
            if (path == "is_connected" && request.HttpMethod == "GET")
            {
                string asked = request.QueryString["partial_uid"] ?? "";
                answer = asked == uid
                    ? (object)new { partial_uid = asked, is_connected = true, uid = uid, signal_level = 31, hw_id = options["--type"] }
                    : new { partial_uid = asked, is_connected = false, error = "device" };
                return 200;
            }
            if (path == "control_device" && request.HttpMethod == "POST")
            {
                string asked = fields.ContainsKey("partial_uid") ? (string)fields["partial_uid"] : null;
                string requestId = fields.ContainsKey("request_id") ? (string)fields["request_id"] : null;
                if (asked != uid || !options["--code"].Equals(fields.ContainsKey("cloud_access_code") ? fields["cloud_access_code"] : null))
                {
                    answer = new { partial_uid = asked, request_id = requestId, error = "device" };
                    return 200;
                }
                string line = fields.ContainsKey("data") ? (string)fields["data"] : "";
                answer = new { partial_uid = asked, request_id = requestId, uid = uid, hw_id = options["--type"], data = new[] { module.Answer(line, options["--password"], options["--type"]) } };
                return 200;
            }
            answer = new { error = "path" };
            return 404;
        }
    }

    /// <summary>
    /// The module's memory: configuration image, clock, user list, key/value settings, firmware.
    /// </summary>
    class Module
    {
        byte[] image = new byte[65536];
        byte[] users = new byte[0];
        TimeSpan clockOffset = TimeSpan.Zero;
        readonly SortedDictionary<string, string> settings = new SortedDictionary<string, string>();
        readonly Dictionary<int, byte[]> firmware = new Dictionary<int, byte[]>();

        public string Answer(string line, string password, string type)
        {
            string[] parts = line.TrimEnd('\r', '\n').Split(';');
            if (parts.Length != 4)
            {
                return "ERR:command";
            }
            string command = parts[0];
            if (command == "TYPE")
            {
                return "TYPE:" + type;
            }
            if (parts[1] != password)
            {
                return "ERR:password";
            }
            int block;
            byte[] data = FromHex(parts[3]);
            if (!int.TryParse(parts[2], out block) || data == null)
            {
                return "ERR:data";
            }
            switch (command)
            {
                case "RD":
                    if (data.Length != 2) return "ERR:data";
                    int length = data[0] << 8 | data[1];
                    if (block < 0 || block + length > image.Length) return "ERR:range";
                    return "OK:" + ToHex(image.Skip(block).Take(length).ToArray());
                case "WR":
                    if (block < 0 || block + data.Length > image.Length) return "ERR:range";
                    Array.Copy(data, 0, image, block, data.Length);
                    return "OK:";
                case "UR":
                    return "OK:" + ToHex(users);
                case "UW":
                    users = data;
                    return "OK:";
                case "UC":
                    users = new byte[0];
                    return "OK:";
                case "TR":
                    return "TIM:" + (DateTime.Now + clockOffset).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case "TW":
                    DateTime time;
                    if (!DateTime.TryParseExact(Encoding.ASCII.GetString(data), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)) return "ERR:data";
                    clockOffset = time - DateTime.Now;
                    return "OK:";
                case "KR":
                    return "OK:" + ToHex(Encoding.ASCII.GetBytes(string.Concat(settings.Select(s => s.Key + "=" + s.Value + "\n"))));
                case "KW":
                    foreach (string pair in Encoding.ASCII.GetString(data).Split('\n'))
                    {
                        int equals = pair.IndexOf('=');
                        if (equals > 0) settings[pair.Substring(0, equals)] = pair.Substring(equals + 1);
                    }
                    return "OK:";
                case "FW":
                    firmware[block] = data;
                    return "OK:";
            }
            return "ERR:command";
        }

        static string ToHex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }

        static byte[] FromHex(string hex)
        {
            if (hex.Length % 2 != 0) return null;
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                if (!byte.TryParse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, null, out data[i])) return null;
            }
            return data;
        }
    }
}
