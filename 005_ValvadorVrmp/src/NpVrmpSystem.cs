/*
 * Sends serialized requests over a socket layer and queues decoded replies until the caller
 * collects them. Outgoing data is turned into bytes by the protocol object and handed to the
 * socket. Incoming buffers arrive back through AddResponseList, which the socket layer calls on
 * this object, and wait in a list until Response drains it. When an operation throws, the
 * exception is turned into an NpException code, logged, and the socket is disconnected. The object
 * also builds the login payload, checks the login reply, and acts as its own silent logger when no
 * logger is supplied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Valvador.Common;
using Valvador.Common.Exception;
using Valvador.Common.Log;
using Valvador.MessagePack;

namespace Valvador.Vrmp {

	internal class NpVrmpSystem : INpDebugLog, INpVrmpSocketSystem
	{

		private const string FIND_USER	= "finduser";
		private const string DIRECT		= "direct";
		private const string ROOM_ID	= "roomId";
		private const string MC			= "mc";

		private NpVrmpSocketSystem		mSocket;
		private NpVrmpProtocolSystem	mProtocol;
		private List<NpVrmpResponse>	mResponseList;
		private INpDebugLog				mDebugLog;
		private INpVrmpPeer				mListener;
	
		internal NpVrmpSocketSystem Socket { get { return mSocket; } }

		/// <summary>
		/// A null value falls back to this object, whose logging methods do nothing.
		/// </summary>
		internal INpDebugLog DebugLog { set { mDebugLog = (null == value) ? (this) : (value); } }

		internal NpVrmpSystem(INpVrmpPeer listener, INpDebugLog logListener)
		{
			// This must run before the socket is created, because the socket receives mDebugLog
			// here.
			DebugLog		= ((null == logListener)? this : logListener);
			mListener		= listener;
			mResponseList	= new List<NpVrmpResponse>();
			mProtocol		= new NpVrmpProtocolSystem();
			// Passing this makes this object the socket's callback target for login data, received
			// buffers and connect and disconnect events.
			mSocket			= new NpVrmpSocketSystem(this, mDebugLog);
		}

		~NpVrmpSystem()
		{
			Dispose(false);
		}

		internal void Connect(string url, NpVrmpUserIdType userType, object header)
		{
			try
			{
				var setting			= new NpVrmpSocketSystem.ConnectData();
				setting.URL			= url;
				setting.UserIdType	= userType;
				setting.Header		= header;
				mSocket.Connect(setting);
			}
			catch (Exception e)
			{
				// The code 723 is used only when the exception is neither an NpException nor a
				// SocketException.
				CommonException(723, e);
			}
		}

		internal void Sharding(string msg)
		{
			mSocket.Sharding(msg);
		}

		internal void Disconnect()
		{
			// Wraps code 0 so the socket layer still receives an NpException.
			mSocket.Disconnect(new NpException(0));
		}

		internal void Disconnect(NpException exception)
		{
			mSocket.Disconnect(exception);
		}

		internal void FindUser(string roomId)
		{
			var option	= new Dictionary<string, object>();
			// The request goes out with an empty command, an empty uint list as content,
			// "finduser" as value and "direct" as type, plus this option map.
			option.Add(MC, (byte)5);
			option.Add(ROOM_ID, roomId);
			Request("", new List<uint>(), FIND_USER, DIRECT, option);
		}

		internal void Request (string command, object content)
		{
			try
			{
				byte[]	request = null;
				mProtocol.Serialize(command, content, out request);
				mSocket.SendAsync(request);
			}
			catch (Exception e)
			{
				CommonException(741, e);
			}
		}

		internal void Request (string command, object content, string value, string type, object option)
		{
			try
			{
				byte[]	request = null;
				mProtocol.Serialize(command, content, value, type, option, out request);
				mSocket.SendAsync(request);
			}
			catch (Exception e)
			{
				CommonException(741, e);
			}
		}

		/// <summary>
		/// Hands over all queued responses at once and empties the queue. With 3 queued it returns
		/// 3 and a 3-element array; with none it returns 0 and leaves list null.
		/// </summary>
		internal int Response(out NpVrmpResponse[] list)
		{
			list = null;

			if (mResponseList.Count <= 0)
			{
				return 0;
			}

			list = mResponseList.ToArray();
			mResponseList.Clear();

			return list.Length;
		}

		internal void Resume()
		{
			try
			{
				mSocket.Resume();
			}
			catch (Exception e)
			{
				CommonException(760, e);
			}
		}

		internal void Suspend()
		{
			try
			{
				mSocket.Suspend();
			}
			catch (Exception e)
			{
				CommonException(762, e);
			}
		}

		internal void Update()
		{
			try
			{
				mSocket.Update();
			}
			catch (Exception e)
			{
				// Update errors get their own mapping: an InvalidCastException becomes code 747
				// and other errors become code 743.
				UpdateException(e);
			}
		}

		internal bool RegisterCommandType (string command, Type type)
		{
			return mProtocol.RegisterCommandType(command, type);
		}

		/// <summary>
		/// An NpException passes through unchanged, a SocketException keeps its own ErrorCode, and
		/// anything else gets baseCode. Every path ends by logging and disconnecting.
		/// </summary>
		private void CommonException(int baseCode, Exception e)
		{
			var codeException = e as NpException;
			if (null == codeException)
			{
				var socketException = e as SocketException;

				if (null != socketException)
				{
					codeException = new NpException(socketException.ErrorCode, e);
				}
				else
				{
					codeException = new NpException(baseCode, e);
				}

			}

			mDebugLog.Error(codeException.ToString());

			mSocket.Disconnect(codeException);
		}

		protected void UpdateException(Exception e)
		{
			var codeException = e as NpException;
			if (null == codeException)
			{
				if (e is SocketException)
				{
					codeException = new NpException(((SocketException)e).ErrorCode, e);
				}
				else if (e is InvalidCastException)
				{
					codeException = new NpException(747, e);
				}
				else
				{
					codeException = new NpException(743, e);
				}
			}

			mDebugLog.Error(codeException.ToString());

			mSocket.Disconnect(codeException);
		}

		/// <summary>
		/// The socket layer calls this for each received buffer. A buffer that deserializes to null
		/// is dropped without being queued.
		/// </summary>
		public void AddResponseList(byte[] buffer, byte index)
		{
			NpVrmpResponse response = null;
			mProtocol.Desrialize(index, buffer, out response);
			if (null == response)
			{
				return;
			}

			mResponseList.Add(response);
		}

		public void OnConnect()
		{
			mListener.OnConnect();
		}

		public void OnDisconnect(NpException exception)
		{
			mListener.OnDisconnect(exception);
		}

		public byte[] GetLoginBuffer(NpVrmpTcpSetting setting)
		{
			var header	= new Dictionary<string, object>();
			// The caller's header object is nested under the "headers" key, separately from the
			// credential map.
			header.Add("headers", setting.Header);

			var param	= new Dictionary<string, object>();
			param.Add("projectId", setting.ProjectId);
			param.Add("projectPass", setting.ProjectPass);
			param.Add("userId", setting.UserId);

			byte[] loginBuffer = null;
			mProtocol.LoginSerialize(param, header, out loginBuffer);

			return loginBuffer;
		}

		public void LoginResponse(MemoryStream stream)
		{
			var headerBuffer = new byte[10];
			// The first 10 bytes are treated as a header and skipped. For a 25-byte stream, 10
			// bytes go to the header and 15 go to the content that is unpacked.
			var contentBuffer = new byte[stream.Length - 10];

			stream.Read(headerBuffer, 0, headerBuffer.Length);
			stream.Read(contentBuffer, 0, contentBuffer.Length);

			var msgpack		= new NpMessagePack();

			var result = msgpack.Unpack<NpVrmpLoginReceponse>(contentBuffer);
			// resultCode is compared as the string "0". Any other value throws, and the connect
			// path that called this handles the failure.
			if (result.resultCode != 0.ToString())
			{
				throw new NpException(result.resultCode, result.resultMsg);
			}
		}

		/// <summary>
		/// These empty members make this object a silent fallback logger.
		/// </summary>
		public void Error(string msg) {}

		public void ErrorFormat(string msg, params object[] param) {}

		public void Log(string msg) {}

		public void LogFormat(string msg, params object[] param) {}

		public void Warning(string msg) {}

		public void WarningFormat(string msg, params object[] param) {}

		/// <summary>
		/// A true isDisposing also releases the protocol object. The socket is disposed and
		/// released in both cases.
		/// </summary>
		public void Dispose(bool isDisposing) {
			GC.SuppressFinalize(this);

			if (true == isDisposing) {
				mProtocol = null;
			}
			mSocket.Dispose (isDisposing);
			mSocket = null;
		}

		/// <summary>
		/// Clears socket-side state and also discards any responses that were never drained.
		/// </summary>
		internal void Clear()
		{
			mSocket.Clear();

			mResponseList.Clear();
		}
	}
}
