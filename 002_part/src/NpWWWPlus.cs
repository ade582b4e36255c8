/*
 * Wraps an HTTP.Request so a coroutine can wait on it. The constructors build a GET, a form
 * request or a raw-bytes POST, with or without headers. send starts the request, polls it every
 * frame until it is done, and then exposes either the exception message as error or the response
 * text and bytes. The shown callers treat a null error as success.
 */
using HTTP;
using System;
using System.Collections;
using UnityEngine;

public class NpWWWPlus
{
	private const int DEFAULT_TIME_OUT = 20;

	private string _error;

	private string _text;

	private byte[] _bytes;

	private Request request;

	private int timeout = 20;

	/// <summary>
	/// These three limits reach Request.Send only when useNewWebRequest is nonzero. timeout is
	/// assigned to the request in both cases.
	/// </summary>
	private int connectTimeout = 10000;

	private int sendTimeout = 7000;

	private int receiveTimeout = 15000;

	private int useNewWebRequest = 1;

	public string error
	{
		get
		{
			return _error;
		}
	}

	public string text
	{
		get
		{
			return _text;
		}
	}

	public byte[] bytes
	{
		get
		{
			return _bytes;
		}
	}

	public NpWWWPlus(string uri)
	{
		request = new Request("GET", uri);
	}

	public NpWWWPlus(string uri, Hashtable headers)
	{
		request = new Request("GET", uri);
		foreach (DictionaryEntry header in headers)
		{
			// Values go through ToString, so the integer X-OSType is sent as text.
			request.headers.Set(header.Key.ToString(), header.Value.ToString());
		}
	}

	public NpWWWPlus(string uri, WWWForm form)
	{
		request = new Request(uri, form);
	}

	public NpWWWPlus(string uri, WWWForm form, Hashtable headers)
	{
		request = new Request(uri, form);
		foreach (DictionaryEntry header in headers)
		{
			request.headers.Set(header.Key.ToString(), header.Value.ToString());
		}
	}

	public NpWWWPlus(string uri, byte[] bytes, Hashtable headers)
	{
		request = new Request("POST", uri, bytes);
		foreach (DictionaryEntry header in headers)
		{
			request.headers.Set(header.Key.ToString(), header.Value.ToString());
		}
	}

	public void setTimeout(int sec)
	{
		timeout = sec;
	}

	public bool isDone
	{
		get
		{
			if (request != null)
			{
				return request.isDone;
			}
			return true;
		}
	}

	public void SetTimeouts(int _connectTimeout, int _sendTimeout, int _receiveTimeout)
	{
		connectTimeout = _connectTimeout;
		sendTimeout = _sendTimeout;
		receiveTimeout = _receiveTimeout;
	}

	public void SetUseRequestVersion(int v)
	{
		useNewWebRequest = v;
	}

	public IEnumerator send()
	{
		request.timeout = timeout;
		if (useNewWebRequest != 0)
		{
			request.Send(connectTimeout, sendTimeout, receiveTimeout);
		}
		else
		{
			request.uniWeb_Send();
		}
		while (!request.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		// Only one outcome is stored: after an exception, text and bytes stay null; otherwise
		// error stays null.
		if (request.exception != null)
		{
			_error = request.exception.Message;
		}
		else
		{
			_text = request.response.Text;
			_bytes = request.response.Bytes;
		}
	}

	public IEnumerator send(Action<NpWWWPlus> action)
	{
		yield return send();
		action(this);
	}
}
