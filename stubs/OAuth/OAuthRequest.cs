// Stand-in for the OAuth library's OAuthRequest: builds an OAuth 1.0a (RFC 5849) HMAC-SHA1 Authorization header.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace OAuth
{
	public class OAuthRequest
	{
		public string Method { get; set; }
		public string ConsumerKey { get; set; }
		public string ConsumerSecret { get; set; }
		public string RequestUrl { get; set; }
		public string Token { get; set; }
		public string TokenSecret { get; set; }

		public string GetAuthorizationHeader(NameValueCollection parameters)
		{
			var collection = new WebParameterCollection();
			foreach (string name in parameters.AllKeys)
			{
				collection.Add(name, parameters[name]);
			}
			return GetAuthorizationHeader(collection);
		}

		/// <summary>
		/// The given parameters (query and body) come percent-encoded, as the callers escape them,
		/// and are signed as they are, with the oauth_ ones made here; those whose name starts
		/// with oauth_ also go into the header.
		/// </summary>
		public string GetAuthorizationHeader(WebParameterCollection parameters)
		{
			var oauth = new WebParameterCollection();
			oauth.Add("oauth_consumer_key", Encode(ConsumerKey));
			oauth.Add("oauth_nonce", Guid.NewGuid().ToString("N"));
			oauth.Add("oauth_signature_method", "HMAC-SHA1");
			oauth.Add("oauth_timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
			if (!string.IsNullOrEmpty(Token))
			{
				oauth.Add("oauth_token", Encode(Token));
			}
			oauth.Add("oauth_version", "1.0");

			var all = new WebParameterCollection();
			foreach (var p in parameters)
			{
				all.Add(p.Key, p.Value ?? string.Empty);
				if (p.Key.StartsWith("oauth_", StringComparison.Ordinal))
				{
					oauth.Add(p.Key, p.Value ?? string.Empty);
				}
			}
			foreach (var p in oauth)
			{
				if (!parameters.Any(q => q.Key == p.Key))
				{
					all.Add(p.Key, p.Value);
				}
			}

			// HMAC-SHA1 over the signature base string: method, normalised URL and the sorted
			// parameters.
			string normalized = string.Join("&", all
				.OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
				.Select(p => p.Key + "=" + p.Value));
			string baseString = Method.ToUpperInvariant() + "&" + Encode(NormalizeUrl(RequestUrl)) + "&" + Encode(normalized);
			string key = Encode(ConsumerSecret) + "&" + Encode(TokenSecret);
			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
			{
				oauth.Add("oauth_signature", Encode(Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)))));
			}

			return "OAuth " + string.Join(",", oauth.Select(p => p.Key + "=\"" + p.Value + "\""));
		}

		private static string NormalizeUrl(string url)
		{
			var uri = new Uri(url);
			bool defaultPort = (uri.Scheme == "http" && uri.Port == 80) || (uri.Scheme == "https" && uri.Port == 443);
			return uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + (defaultPort ? string.Empty : ":" + uri.Port) + uri.AbsolutePath;
		}

		/// <summary>
		/// RFC 3986 percent-encoding of UTF-8 bytes: only letters, digits and -._~ stay as they are.
		/// </summary>
		private static string Encode(string value)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty))
			{
				char c = (char)b;
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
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
	}
}
