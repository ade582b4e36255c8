// Stand-in for the OAuth library's OAuthRequest: builds an OAuth 1.0a (RFC 5849) HMAC-SHA1 Authorization header.
using System;
using System.Collections.Generic;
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
		/// The given parameters (query and body) are signed with the oauth_ ones; those whose name
		/// starts with oauth_ also go into the header.
		/// </summary>
		public string GetAuthorizationHeader(WebParameterCollection parameters)
		{
			var oauth = new WebParameterCollection();
			oauth.Add("oauth_consumer_key", ConsumerKey ?? string.Empty);
			oauth.Add("oauth_nonce", Guid.NewGuid().ToString("N"));
			oauth.Add("oauth_signature_method", "HMAC-SHA1");
			oauth.Add("oauth_timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
			if (!string.IsNullOrEmpty(Token))
			{
				oauth.Add("oauth_token", Token);
			}
			oauth.Add("oauth_version", "1.0");
			foreach (var p in parameters)
			{
				if (p.Key.StartsWith("oauth_", StringComparison.Ordinal))
				{
					oauth.Add(p.Key, p.Value);
				}
			}

			var all = new WebParameterCollection();
			all.AddRange(parameters.Where(p => !p.Key.StartsWith("oauth_", StringComparison.Ordinal)));
			all.AddRange(oauth);
			string signature = Sign(Method, RequestUrl, all, ConsumerSecret, TokenSecret);
			oauth.Add("oauth_signature", signature);

			return "OAuth " + string.Join(",", oauth.Select(p => Encode(p.Key) + "=\"" + Encode(p.Value) + "\""));
		}

		/// <summary>
		/// HMAC-SHA1 over the signature base string: method, normalised URL and sorted, encoded parameters.
		/// </summary>
		private static string Sign(string method, string url, IEnumerable<KeyValuePair<string, string>> parameters, string consumerSecret, string tokenSecret)
		{
			string normalized = string.Join("&", parameters
				.Select(p => new KeyValuePair<string, string>(Encode(p.Key), Encode(p.Value)))
				.OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
				.Select(p => p.Key + "=" + p.Value));
			string baseString = method.ToUpperInvariant() + "&" + Encode(NormalizeUrl(url)) + "&" + Encode(normalized);
			string key = Encode(consumerSecret ?? string.Empty) + "&" + Encode(tokenSecret ?? string.Empty);
			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
			}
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
