// Stands in for the UniWeb HTTP library's HTTP.Request: makes a real HTTP request through HttpClient.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class Request
	{
		private const int DEFAULT_CONNECT_TIMEOUT = 10000;
		private const int DEFAULT_SEND_TIMEOUT = 7000;
		private const int DEFAULT_RECEIVE_TIMEOUT = 15000;

		private string method;
		private Uri uri;
		private byte[] bytes;
		public Headers headers = new Headers();
		/// <summary>Seconds for the whole exchange; 0 leaves it to the receive timeout.</summary>
		public int timeout;
		public Response response;
		public Exception exception;

		private volatile bool done;

		public bool isDone
		{
			get { return this.done; }
		}

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = new Uri(uri);
		}

		public Request(string method, string uri, byte[] bytes) : this(method, uri)
		{
			this.bytes = bytes;
		}

		/// <summary>A POST of the form's encoded body, with the form's Content-Type.</summary>
		public Request(string uri, WWWForm form) : this("POST", uri, form.data)
		{
			foreach (DictionaryEntry header in form.headers)
			{
				this.headers.Set(header.Key.ToString(), header.Value.ToString());
			}
		}

		public void Send()
		{
			this.Send(DEFAULT_CONNECT_TIMEOUT, DEFAULT_SEND_TIMEOUT, DEFAULT_RECEIVE_TIMEOUT);
		}

		public void uniWeb_Send()
		{
			this.Send();
		}

		/// <summary>Starts the request in the background; isDone turns true when a response or an exception is in.</summary>
		public void Send(int connectTimeout, int sendTimeout, int receiveTimeout)
		{
			this.done = false;
			this.response = null;
			this.exception = null;
			int total = this.timeout > 0 ? this.timeout * 1000 : sendTimeout + receiveTimeout;
			Task.Run(() => this.Run(connectTimeout, total));
		}

		private async Task Run(int connectTimeout, int totalTimeout)
		{
			try
			{
				SocketsHttpHandler handler = new SocketsHttpHandler();
				handler.ConnectTimeout = TimeSpan.FromMilliseconds(connectTimeout);
				using (HttpClient client = new HttpClient(handler))
				{
					client.Timeout = TimeSpan.FromMilliseconds(totalTimeout);
					HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(this.method), this.uri);
					if (this.bytes != null)
					{
						message.Content = new ByteArrayContent(this.bytes);
					}
					this.headers.ApplyTo(message);
					using (HttpResponseMessage reply = await client.SendAsync(message))
					{
						Response r = new Response();
						r.Bytes = await reply.Content.ReadAsByteArrayAsync();
						this.response = r;
					}
				}
			}
			catch (Exception e)
			{
				this.exception = e;
			}
			this.done = true;
		}
	}
}
