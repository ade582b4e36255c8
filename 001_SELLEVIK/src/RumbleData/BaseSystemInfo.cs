/*
 * Holds connection settings as mutable properties: a beta flag, an exchange flag, the MessagePack
 * switch (true by default), the socket URL (empty by default) and a socket number that starts at
 * -1.
 */
namespace RumbleData
{
	public class BaseSystemInfo
	{

		#region インスタンス変数
		bool m_IsBeta;
		
		public bool IsBeta {
			get { return this.m_IsBeta; }
			set { m_IsBeta = value; }
		}
		
		bool m_IsExchangeable;
		public bool IsExchangeable {
			get { return this.m_IsExchangeable; }
			set { m_IsExchangeable = value; }
		}
		
		bool _useMessagePack = true;
		public bool useMessagePack {
			get { return _useMessagePack; }
			set { _useMessagePack = value; }
		}
		
		/// <summary>
		/// While this stays empty, RumbleSystem.StartSocketConnection does not connect and reports
		/// failure instead.
		/// </summary>
		string _socketConnectURL = string.Empty;
		public string socketConnectURL {
			get { return _socketConnectURL; }
			set { _socketConnectURL = value; }
		}
		
		int m_SocketNum = -1;
		public int SocketNum {
			get { return this.m_SocketNum; }
			set { m_SocketNum = value; }
		}
		
		#endregion インスタンス変数
		
	}
}
