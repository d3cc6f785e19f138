// Stand-in for the game server: the HTTP listener, the encrypted request/reply envelope and the CDN files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>Marks a handler of one `mode`: <c>[Mode("GET_X")] static JToken GetX(Request r)</c>.
    /// Plain = the client reads this reply unencrypted (HttpRequestDataNew).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ModeAttribute : Attribute
    {
        public string Mode;
        public bool Plain;
        public ModeAttribute(string mode) { Mode = mode; }
    }

    /// <summary>A refusal: becomes the envelope's resultcode and errstring (the client's _error path).</summary>
    public class GameError : Exception
    {
        public int Code;
        public GameError(int code, string message) : base(message) { Code = code; }
    }

    /// <summary>One decrypted request as a handler sees it.</summary>
    public class Request
    {
        public Server Server;
        public Store Store;
        public JObject Json;
        public Account Account;     // by the form field useridx, else by the JSON useridx; null before login
        public string Mode;

        public int Int(string key) { return (int)Json[key]; }
        public string Str(string key) { return (string)Json[key]; }
        public Account Acc { get { if (Account == null) throw new GameError(2, "no such user"); return Account; } }
    }

    public class Server
    {
        /// <summary>The key HttpClientMgr.HttpRequestData uses for requests sent without the useridx form field.</summary>
        public const string DefaultKey = "SESSION_KEY_PLACEHOLDER";
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public int Version = 1009;                      // the app version the start gives Manager_Game.AppVersion (Player/Scenes.cs)
        public string ApiPath = "__api_100/request.php"; // relative to Global.BaseRootUrl, as GET_VERSION hands it out
        public string DataDir;                          // holds seed.json and cdn/
        public bool Log;
        public int Port { get; private set; }
        public Store Store;
        public Dictionary<string, byte[]> CdnFiles;     // generated at start-up (Cdn_Resources), served before cdn/ on disk
        public TimeSpan TimeOffset;                     // moves the tour's clock (Now) on: a test need not wait real minutes
        public DateTime Now { get { return DateTime.Now + TimeOffset; } }

        public string Url { get { return string.Format("http://127.0.0.1:{0}/", Port); } }
        public string CdnRoot { get { return Url + "cdn"; } }

        static Dictionary<string, KeyValuePair<MethodInfo, bool>> handlers;
        HttpListener listener;

        public Server(string dataDir = null, string seedFile = null)
        {
            DataDir = dataDir ?? AppContext.BaseDirectory;
            Store = new Store(JObject.Parse(File.ReadAllText(seedFile ?? Path.Combine(DataDir, "seed.json"))));
            CdnFiles = Cdn_Resources.Build(DataDir);
            if (handlers == null)
            {
                var table = new Dictionary<string, KeyValuePair<MethodInfo, bool>>();
                foreach (Type t in typeof(Server).Assembly.GetTypes())
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        foreach (ModeAttribute a in m.GetCustomAttributes<ModeAttribute>())
                            table.Add(a.Mode, new KeyValuePair<MethodInfo, bool>(m, a.Plain));
                handlers = table;
            }
        }

        /// <summary>A loopback port free at the time of asking.</summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start(int port)
        {
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        async Task Loop()
        {
            HttpListener l = listener;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            int status = 200;
            byte[] body;
            string contentType = "text/plain; charset=utf-8";
            try
            {
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                if (ctx.Request.HttpMethod == "POST" && path == ApiPath)
                {
                    string text;
                    using (var sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        text = sr.ReadToEnd();
                    body = Encoding.UTF8.GetBytes(Answer(ReadForm(ctx.Request.ContentType, text)));
                }
                else if (ctx.Request.HttpMethod == "GET" && path.StartsWith("cdn/"))
                {
                    string root = Path.GetFullPath(Path.Combine(DataDir, "cdn")) + Path.DirectorySeparatorChar;
                    string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path.Substring(4))));
                    if (CdnFiles.TryGetValue(Uri.UnescapeDataString(path.Substring(4)), out body))
                        contentType = "application/octet-stream";
                    else if (file.StartsWith(root) && File.Exists(file))
                    {
                        body = File.ReadAllBytes(file);
                        contentType = "application/octet-stream";
                    }
                    else
                    {
                        status = 404;
                        body = Encoding.UTF8.GetBytes("not found");
                    }
                    if (Log) Console.Error.WriteLine("[server] GET " + path + " " + status);
                }
                else
                {
                    status = 404;
                    body = Encoding.UTF8.GetBytes("not found");
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[server] " + ex);
                status = 400;
                body = Encoding.UTF8.GetBytes(ex.Message);
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = contentType;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        /// <summary>One POST: form fields cryptData [+ useridx] in, the reply body out.</summary>
        public string Answer(Dictionary<string, string> form)
        {
            Account formAccount = null;
            string key = DefaultKey;
            if (form.ContainsKey("useridx"))
            {
                lock (Store) formAccount = Store.ById(int.Parse(form["useridx"]));
                if (formAccount == null) throw new Exception("unknown useridx " + form["useridx"]);
                key = formAccount.PKey;
            }
            // Base64 has no spaces: a '+' that reached us unescaped was read as a space.
            string plain = CryptClass.Crypto.AES_decrypt(form["cryptData"].Replace(' ', '+'), key);
            JObject json = JObject.Parse(plain);
            var req = new Request { Server = this, Store = Store, Json = json, Mode = (string)json["mode"], Account = formAccount };

            var envelope = new JObject();
            bool isPlain = false;
            KeyValuePair<MethodInfo, bool> h;
            lock (Store)
            {
                if (req.Account == null && json["useridx"] != null && json["useridx"].Type == JTokenType.Integer)
                    req.Account = Store.ById((int)json["useridx"]);
                if (req.Mode != null && handlers.TryGetValue(req.Mode, out h))
                {
                    isPlain = h.Value;
                    try
                    {
                        envelope["resultcode"] = 0;
                        envelope["errstring"] = "";
                        envelope["data"] = (JToken)h.Key.Invoke(null, new object[] { req }) ?? new JObject();
                    }
                    catch (TargetInvocationException tie) when (tie.InnerException is GameError)
                    {
                        var ge = (GameError)tie.InnerException;
                        envelope["resultcode"] = ge.Code;
                        envelope["errstring"] = ge.Message;
                        envelope["data"] = new JObject();
                    }
                }
                else
                {
                    envelope["resultcode"] = 1;
                    envelope["errstring"] = "mode not handled by the stand-in: " + req.Mode;
                    envelope["data"] = new JObject();
                }
            }
            string reply = JsonConvert.SerializeObject(envelope);
            if (Log) Console.Error.WriteLine("[server] " + req.Mode + " <- " + plain + "\n[server] " + req.Mode + " -> " + reply);
            return isPlain ? reply : CryptClass.Crypto.AES_encrypt(reply, key);
        }

        /// <summary>The form as x-www-form-urlencoded or multipart/form-data.</summary>
        static Dictionary<string, string> ReadForm(string contentType, string body)
        {
            var form = new Dictionary<string, string>();
            if (contentType != null && contentType.StartsWith("multipart/form-data"))
            {
                string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
                foreach (string part in body.Split(boundary))
                {
                    var name = System.Text.RegularExpressions.Regex.Match(part, "name=\"?([^\";\r\n]+)").Groups[1].Value;
                    int split = part.IndexOf("\r\n\r\n");
                    if (name.Length == 0 || split < 0) continue;
                    string value = part.Substring(split + 4);
                    form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
                }
            }
            else
            {
                foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                    form[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            return form;
        }

        public static string Time(DateTime t) { return t.ToString(TimeFormat, CultureInfo.InvariantCulture); }
    }

    static class Program
    {
        /// <summary>GameServer [--port N] [--version N] [--seed FILE] [--data DIR] [--quiet]</summary>
        static int Main(string[] args)
        {
            int port = 8080;
            string seed = null, data = null;
            int version = 0;
            bool quiet = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--version": version = int.Parse(args[++i]); break;
                    case "--seed": seed = args[++i]; break;
                    case "--data": data = args[++i]; break;
                    case "--quiet": quiet = true; break;
                    default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
                }
            }
            var server = new Server(data, seed) { Log = !quiet };
            if (version > 0) server.Version = version;
            server.Start(port);
            Console.WriteLine("listening on " + server.Url);
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
