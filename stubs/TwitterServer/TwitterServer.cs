// Stand-in for the Twitter API (a service that is not rebuilt): answers POST /1.1/statuses/update.json on 127.0.0.1 once the OAuth 1.0a HMAC-SHA1 signature checks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class TwitterServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string consumerKey;
    private readonly string consumerSecret;
    private readonly string token;
    private readonly string tokenSecret;
    private readonly List<string> statuses = new List<string>();
    private Task loop;

    public TwitterServer(int port, string consumerKey, string consumerSecret, string token, string tokenSecret)
    {
        Port = port;
        this.consumerKey = consumerKey ?? string.Empty;
        this.consumerSecret = consumerSecret ?? string.Empty;
        this.token = token ?? string.Empty;
        this.tokenSecret = tokenSecret ?? string.Empty;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public int Port { get; private set; }

    /// <summary>The texts of the posts that were accepted, in order.</summary>
    public List<string> Statuses
    {
        get { lock (statuses) { return new List<string>(statuses); } }
    }

    public void Start()
    {
        listener.Start();
        loop = Task.Run(Serve);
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
                Answer(context.Response, 500, "{\"errors\":[{\"code\":131,\"message\":\"" + e.GetType().Name + "\"}]}");
            }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/1.1/statuses/update.json")
        {
            Answer(context.Response, 404, "{\"errors\":[{\"code\":34,\"message\":\"Sorry, that page does not exist.\"}]}");
            return;
        }

        string body;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        var parameters = ParseQuery(request.Url.Query.TrimStart('?'));
        if ((request.ContentType ?? string.Empty).StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
        {
            parameters.AddRange(ParseQuery(body));
        }

        if (!SignatureChecks(request, parameters))
        {
            Answer(context.Response, 401, "{\"errors\":[{\"code\":32,\"message\":\"Could not authenticate you.\"}]}");
            return;
        }

        // This stub accepts any non-empty status, while Twitter rejects a duplicate or over-long
        // one.
        string status = parameters.Where(p => p.Key == "status").Select(p => p.Value).FirstOrDefault();
        if (string.IsNullOrEmpty(status))
        {
            Answer(context.Response, 403, "{\"errors\":[{\"code\":170,\"message\":\"Missing required parameter: status.\"}]}");
            return;
        }

        int id;
        lock (statuses)
        {
            statuses.Add(status);
            id = statuses.Count;
        }
        // Ids here count up from 1 and the body holds only id and text, while Twitter sends large
        // ids with id_str and a full tweet object.
        Answer(context.Response, 200, "{\"id\":" + id + ",\"text\":\"" + status.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}");
    }

    /// <summary>
    /// Rebuilds the signature base string from the request (method, URL, query, form body and the
    /// header's oauth_ values) and compares HMAC-SHA1 under the known secrets.
    /// </summary>
    private bool SignatureChecks(HttpListenerRequest request, List<KeyValuePair<string, string>> parameters)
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
            oauth[Uri.UnescapeDataString(part.Substring(0, eq).Trim())] = Uri.UnescapeDataString(part.Substring(eq + 1).Trim().Trim('"'));
        }

        string signature;
        string value;
        // Unlike Twitter, oauth_timestamp and oauth_nonce are never checked here, so a stale or
        // repeated request passes.
        if (!oauth.TryGetValue("oauth_signature", out signature)
            || !oauth.TryGetValue("oauth_signature_method", out value) || value != "HMAC-SHA1"
            || !oauth.TryGetValue("oauth_consumer_key", out value) || value != consumerKey
            || (oauth.TryGetValue("oauth_token", out value) ? value : string.Empty) != token)
        {
            return false;
        }

        var all = new List<KeyValuePair<string, string>>(parameters);
        all.AddRange(oauth.Where(p => p.Key != "oauth_signature" && p.Key != "realm"));
        string normalized = string.Join("&", all
            .Select(p => new KeyValuePair<string, string>(Encode(p.Key), Encode(p.Value)))
            .OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
            .Select(p => p.Key + "=" + p.Value));
        string url = "http://" + request.Url.Host.ToLowerInvariant() + ":" + request.Url.Port + request.Url.AbsolutePath;
        string baseString = "POST&" + Encode(url) + "&" + Encode(normalized);
        using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(tokenSecret))))
        {
            byte[] expected = hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString));
            byte[] given;
            try
            {
                given = Convert.FromBase64String(signature);
            }
            catch (FormatException)
            {
                return false;
            }
            return CryptographicOperations.FixedTimeEquals(expected, given);
        }
    }

    private static List<KeyValuePair<string, string>> ParseQuery(string query)
    {
        var list = new List<KeyValuePair<string, string>>();
        foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string name = eq < 0 ? pair : pair.Substring(0, eq);
            string val = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            list.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(name.Replace('+', ' ')), Uri.UnescapeDataString(val.Replace('+', ' '))));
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

    private static void Answer(HttpListenerResponse response, int code, string json)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(json);
        response.StatusCode = code;
        response.ContentType = "application/json; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}
