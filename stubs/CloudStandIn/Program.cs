// Stand-in for the cloud service that relays requests to a module over the internet (it commands
// other machines and is not rebuilt). It serves, on http://127.0.0.1:<port>/, the three calls
// RemoteConfig makes: POST token, GET is_connected?partial_uid=..., POST control_device. One module
// sits behind it; control_device answers the request line (the USB link's
// "command;password;block;HEX") from its own module memory, kept by the module stand-in's code.
// Start: CloudStandIn.exe --port 8080 [--uid ID] [--code ACCESS] [--password 123456] [--type gv17]
using System;
using System.Collections.Generic;
using System.IO;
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

        public static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i]] = args[i + 1];
            }
            // The module behind the service keeps its memory as the module stand-in does.
            ModuleStandIn.Program.type = options["--type"];
            ModuleStandIn.Program.password = options["--password"];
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
                answer = new { partial_uid = asked, request_id = requestId, uid = uid, hw_id = options["--type"], data = new[] { ModuleStandIn.Program.Answer(line.TrimEnd('\r', '\n')) } };
                return 200;
            }
            answer = new { error = "path" };
            return 404;
        }
    }
}
