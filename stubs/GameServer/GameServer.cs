// Stand-in for the game's API server (a game's server, not rebuilt): the OAuth sign-in, the activity controller and the files the game downloads, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    /// <summary>
    /// Listens on 127.0.0.1 and answers, under any root path (NP_API_ROOT_URL points the game here):
    /// POST oauth/request_token (signed with the consumer secret alone; form field x_uuid, a new one
    /// when empty) with {token_key, token_secret, x_user_id, x_uuid}; POST activity/ (signed with the
    /// consumer secret and the token secret handed out) whose JSON body {"reqData":{ACTIVITY:{...}}}
    /// gets {"resData":{ACTIVITY:reply}, "reqData":the request's}, each reply read from
    /// replies/ACTIVITY.json (an empty object when there is no file; an activity asked beside another
    /// one, OTHER, is answered from replies/OTHER/ACTIVITY.json where that file is, as the server
    /// answers the user's data after a draw or a buy, or from replies/OTHER.KEY=VALUE/ACTIVITY.json where
    /// OTHER's KEY is VALUE; ACTIVITY.KEY=VALUE.json where the request's
    /// KEY is VALUE; while NewPlayer is set, replies/new-player/ACTIVITY.json over all of them, until
    /// the tutorial's end, TUTORIAL_END) as the user the token was handed out to sees it, with the
    /// VRMP address VrmpAddress gives and its own where a reply says 127.0.0.1:8080 (a reply {"error": {...}} refuses its activity: the answer's
    /// "error"); POST error/send with
    /// {"result":1}; and GET of any other path with the file at that path under files/ (a folder
    /// there zipped on the fly). A request whose OAuth signature does not check gets 401.
    /// </summary>
    public class GameServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string consumerKey;
        private readonly string consumerSecret;
        private readonly string repliesDir;
        private readonly string filesDir;
        private readonly Dictionary<string, string> tokenSecrets = new Dictionary<string, string>();
        private readonly Dictionary<string, int> userIds = new Dictionary<string, int>();
        private readonly Dictionary<string, int> tokenUsers = new Dictionary<string, int>();
        private Task loop;

        /// <summary>
        /// The consumer key and secret are the ones the game signs with (NP_CONSUMER_KEY,
        /// NP_CONSUMER_SECRET); the folders default to replies/ and files/ beside the program.
        /// </summary>
        public GameServer(string consumerKey, string consumerSecret, string repliesDir = null, string filesDir = null)
        {
            this.consumerKey = consumerKey ?? string.Empty;
            this.consumerSecret = consumerSecret ?? string.Empty;
            this.repliesDir = repliesDir ?? Path.Combine(AppContext.BaseDirectory, "replies");
            this.filesDir = filesDir ?? Path.Combine(AppContext.BaseDirectory, "files");
        }

        public int Port { get; private set; }

        /// <summary>
        /// The VRMP server's host:port that the replies and files hand out where they say
        /// 127.0.0.1:7000 (the socket server URL, the chat's port lookup).
        /// </summary>
        public string VrmpAddress { get; set; } = DefaultVrmpAddress;

        private const string DefaultVrmpAddress = "127.0.0.1:7000";

        /// <summary>
        /// Answers as to a player who has not done the tutorial: replies/new-player/ACTIVITY.json
        /// first, until the tutorial's end (TUTORIAL_END) is asked; from then on as before.
        /// </summary>
        public bool NewPlayer { get; set; }

        /// <summary>
        /// Called with each activity request as received ({ACTIVITY:{...}}, as the reqData it answers).
        /// </summary>
        public Action<JsonObject> Received { get; set; }

        /// <summary>
        /// Starts listening on 127.0.0.1 at port (0: a free port) and gives the port.
        /// </summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            loop = Task.Run(Serve);
            return Port;
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
            loop?.Wait(5000);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    try
                    {
                        Answer(context.Response, 500, Encoding.UTF8.GetBytes("{\"error\":{\"code\":\"500\",\"message\":\"" + e.GetType().Name + "\"}}"));
                    }
                    catch (Exception)
                    {
                        // The answer was already under way when its client hung up (a run ended): nothing more to answer.
                    }
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET")
            {
                ServeFile(context.Response, path);
                return;
            }

            byte[] body;
            using (var ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            if (path.EndsWith("/oauth/request_token", StringComparison.Ordinal))
            {
                RequestToken(context, body);
            }
            else if (path.EndsWith("/activity/", StringComparison.Ordinal) || path.EndsWith("/activity", StringComparison.Ordinal))
            {
                Activity(context, body);
            }
            else if (path.EndsWith("/error/send", StringComparison.Ordinal))
            {
                AnswerJson(context.Response, 200, "{\"result\":1}");
            }
            else
            {
                AnswerJson(context.Response, 404, "{}");
            }
        }

        private void RequestToken(HttpListenerContext context, byte[] body)
        {
            var form = ParseQuery(Encoding.UTF8.GetString(body), true);
            if (!SignatureChecks(context.Request, form, false))
            {
                Refuse(context.Response);
                return;
            }
            string uuid = form.Where(p => p.Key == "x_uuid").Select(p => p.Value).FirstOrDefault();
            if (string.IsNullOrEmpty(uuid))
            {
                uuid = Guid.NewGuid().ToString();
            }
            string tokenKey = Guid.NewGuid().ToString("N");
            string tokenSecret = Guid.NewGuid().ToString("N");
            int userId;
            lock (tokenSecrets)
            {
                tokenSecrets[tokenKey] = tokenSecret;
                if (!userIds.TryGetValue(uuid, out userId))
                {
                    userId = userIds.Count + 1;
                    userIds[uuid] = userId;
                }
                tokenUsers[tokenKey] = userId;
            }
            var reply = new JsonObject
            {
                ["token_key"] = tokenKey,
                ["token_secret"] = tokenSecret,
                ["x_user_id"] = userId,
                ["x_uuid"] = uuid,
            };
            AnswerJson(context.Response, 200, reply.ToJsonString());
        }

        private void Activity(HttpListenerContext context, byte[] body)
        {
            if (!SignatureChecks(context.Request, new List<KeyValuePair<string, string>>(), true))
            {
                Refuse(context.Response);
                return;
            }
            JsonObject reqData = (JsonNode.Parse(Encoding.UTF8.GetString(body)) as JsonObject)?["reqData"] as JsonObject ?? new JsonObject();
            Received?.Invoke(reqData);
            var resData = new JsonObject();
            JsonNode error = null;
            int user = UserOf(context.Request);
            foreach (var activity in reqData)
            {
                string file = Path.Combine(repliesDir, activity.Key + ".json");
                foreach (var other in reqData)
                {
                    string beside = Path.Combine(repliesDir, other.Key, activity.Key + ".json");
                    if (File.Exists(beside))
                    {
                        file = beside;
                    }
                    // Beside one value of the other's request: OTHER.KEY=VALUE/ACTIVITY.json.
                    file = Keyed(other.Key, other.Value, Path.DirectorySeparatorChar + activity.Key + ".json") ?? file;
                }
                // A reply kept for one value of the request (ACTIVITY.KEY=VALUE.json) answers that request.
                file = Keyed(activity.Key, activity.Value, ".json") ?? file;
                string newPlayer = Path.Combine(repliesDir, "new-player", activity.Key + ".json");
                if (NewPlayer && File.Exists(newPlayer))
                {
                    file = newPlayer;
                }
                resData[activity.Key] = File.Exists(file) ? AsUser(JsonNode.Parse(WithVrmp(File.ReadAllText(file)).Replace("127.0.0.1:8080", "127.0.0.1:" + Port)), user) : new JsonObject();
                // A reply that is an error ({"error": {code, title, message}}) refuses the activity:
                // the answer carries it.
                error = error ?? (resData[activity.Key] as JsonObject)?["error"]?.DeepClone();
            }
            if (reqData.ContainsKey("TUTORIAL_END"))
            {
                NewPlayer = false;
            }
            var reply = new JsonObject
            {
                ["resData"] = resData,
                ["reqData"] = reqData.DeepClone(),
            };
            if (error != null)
            {
                reply["error"] = error;
            }
            AnswerJson(context.Response, 200, reply.ToJsonString());
        }

        private void ServeFile(HttpListenerResponse response, string path)
        {
            string root = Path.GetFullPath(filesDir);
            string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
            if (!file.StartsWith(root, StringComparison.Ordinal) || !(File.Exists(file) || Directory.Exists(file)))
            {
                AnswerJson(response, 404, "{}");
                return;
            }
            response.ContentType = "application/octet-stream";
            byte[] bytes = File.Exists(file) ? File.ReadAllBytes(file) : Zip(file);
            string text = File.Exists(file) ? Encoding.UTF8.GetString(bytes) : string.Empty;
            Answer(response, 200, text.Contains(DefaultVrmpAddress) ? Encoding.UTF8.GetBytes(WithVrmp(text)) : bytes);
        }

        /// <summary>
        /// The reply kept for a value of the request to activity, replies/ACTIVITY.KEY=VALUE + rest,
        /// for the first of its values that has one; else null.
        /// </summary>
        private string Keyed(string activity, JsonNode request, string rest)
        {
            foreach (var param in request as JsonObject ?? new JsonObject())
            {
                string keyed = Path.Combine(repliesDir, activity + "." + param.Key + "=" + param.Value + rest);
                if (File.Exists(keyed))
                {
                    return keyed;
                }
            }
            return null;
        }

        private string WithVrmp(string text)
        {
            return text.Replace(DefaultVrmpAddress, VrmpAddress);
        }

        /// <summary>
        /// The user the request's token was handed out to at sign-in (1 when it names none).
        /// </summary>
        private int UserOf(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"] ?? string.Empty;
            foreach (string part in header.Split(',', ' '))
            {
                int eq = part.IndexOf('=');
                int user;
                if (eq > 0 && part.Substring(0, eq) == "oauth_token" && tokenUsers.TryGetValue(Uri.UnescapeDataString(part.Substring(eq + 1).Trim('"')), out user))
                {
                    return user;
                }
            }
            return 1;
        }

        /// <summary>
        /// The replies are written as user 1 sees them: to another user, every "userId" of 1 names
        /// that user and every one of that user names user 1.
        /// </summary>
        private static JsonNode AsUser(JsonNode node, int user)
        {
            if (user == 1 || node == null)
            {
                return node;
            }
            if (node is JsonArray array)
            {
                foreach (JsonNode item in array)
                {
                    AsUser(item, user);
                }
            }
            else if (node is JsonObject obj)
            {
                foreach (var property in obj.ToList())
                {
                    if (property.Key == "userId" && property.Value is JsonValue value && value.TryGetValue(out int id) && (id == 1 || id == user))
                    {
                        obj[property.Key] = id == 1 ? user : 1;
                    }
                    else
                    {
                        AsUser(property.Value, user);
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// A folder as a zip archive: its files as entries of their names, each folder in it as an
        /// entry of its name holding that folder zipped (an asset bundle in the engine stand-in).
        /// </summary>
        private static byte[] Zip(string folder)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(folder).OrderBy(e => e, StringComparer.Ordinal))
                    {
                        byte[] bytes = File.Exists(entry) ? File.ReadAllBytes(entry) : Zip(entry);
                        using (Stream s = zip.CreateEntry(Path.GetFileName(entry)).Open())
                        {
                            s.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Rebuilds the signature base string as the game's signer makes it: method, URL, the query
        /// and form parameters, and the header's oauth_ values as they stand in the header (the
        /// signer signs them already escaped); then compares HMAC-SHA1 under the consumer secret and
        /// the token's secret.
        /// </summary>
        private bool SignatureChecks(HttpListenerRequest request, List<KeyValuePair<string, string>> parameters, bool withToken)
        {
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("OAuth ", StringComparison.Ordinal))
            {
                return false;
            }
            var oauth = new Dictionary<string, string>();
            foreach (string part in header.Substring(6).Split(','))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                {
                    return false;
                }
                oauth[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim().Trim('"');
            }

            string signature;
            string value;
            if (!oauth.TryGetValue("oauth_signature", out signature)
                || !oauth.TryGetValue("oauth_signature_method", out value) || value != "HMAC-SHA1"
                || !oauth.TryGetValue("oauth_consumer_key", out value) || Uri.UnescapeDataString(value) != consumerKey)
            {
                return false;
            }
            string tokenSecret = string.Empty;
            string token;
            if (oauth.TryGetValue("oauth_token", out token))
            {
                lock (tokenSecrets)
                {
                    if (!tokenSecrets.TryGetValue(Uri.UnescapeDataString(token), out tokenSecret))
                    {
                        return false;
                    }
                }
            }
            else if (withToken)
            {
                return false;
            }

            var all = new List<KeyValuePair<string, string>>(parameters);
            all.AddRange(ParseQuery(request.Url.Query.TrimStart('?'), false));
            all.AddRange(oauth.Where(p => p.Key != "oauth_signature" && p.Key != "realm"));
            string normalized = string.Join("&", all
                .OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value));
            int port = request.Url.Port;
            string url = "http://" + request.Url.Host.ToLowerInvariant() + (port == 80 ? string.Empty : ":" + port) + request.Url.AbsolutePath;
            string baseString = request.HttpMethod.ToUpperInvariant() + "&" + Encode(url) + "&" + Encode(normalized);
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(tokenSecret))))
            {
                byte[] expected = hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString));
                byte[] given;
                try
                {
                    given = Convert.FromBase64String(Uri.UnescapeDataString(signature));
                }
                catch (FormatException)
                {
                    return false;
                }
                return CryptographicOperations.FixedTimeEquals(expected, given);
            }
        }

        /// <summary>
        /// Name/value pairs of a query or form body: decoded (a form's values are signed as the
        /// game hands them to the signer, unescaped) or as they stand (a URL's query).
        /// </summary>
        private static List<KeyValuePair<string, string>> ParseQuery(string query, bool decode)
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string val = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                if (decode)
                {
                    name = Uri.UnescapeDataString(name.Replace('+', ' '));
                    val = Uri.UnescapeDataString(val.Replace('+', ' '));
                }
                list.Add(new KeyValuePair<string, string>(name, val));
            }
            return list;
        }

        private static string Encode(string value)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                char c = (char)b;
                if (char.IsAsciiLetterOrDigit(c) || c == '-' || c == '.' || c == '_' || c == '~')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('%').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }

        private static void Refuse(HttpListenerResponse response)
        {
            AnswerJson(response, 401, "{\"error\":{\"code\":\"401\",\"message\":\"Could not authenticate you.\"}}");
        }

        private static void AnswerJson(HttpListenerResponse response, int code, string json)
        {
            response.ContentType = "application/json; charset=utf-8";
            Answer(response, code, Encoding.UTF8.GetBytes(json));
        }

        private static void Answer(HttpListenerResponse response, int code, byte[] bytes)
        {
            response.StatusCode = code;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
