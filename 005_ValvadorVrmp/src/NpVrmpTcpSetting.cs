/*
 * Turns a connection string shaped like host:port/?projectid=…&me=… into a port, a project id, a
 * password derived from that id, a host name and a user id, and keeps the caller's header
 * unchanged. Sharding can later replace the host and port. SerchHostAddress resolves the current
 * host name into IPv4 and IPv6 addresses, and it must run before SocketConnect, which tries those
 * addresses in order. After Sharding, SerchHostAddress has to run again, because the address list
 * only changes when it does.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;
using Valvador.Common.Exception;

namespace Valvador.Vrmp
{
	/// <summary>
	/// VRMPのUserIdとして格納したい型指定
	/// </summary>
	public enum NpVrmpUserIdType { 
		/// <summary>
		/// 文字列
		/// </summary>
		String,
		/// <summary>
		/// 数値
		/// </summary>
		Uint
	};

	/// <summary>
	/// TCP接続時に使用する接続先の情報を保持する。
	/// </summary>
	internal sealed class NpVrmpTcpSetting
	{
		/// <summary>
		/// These names must match the named groups in the pattern in RegexUrl.
		/// </summary>
		private const string PORT = "port";
		private const string PROJECT_ID = "projectId";
		private const string PASS = "pass";
		private const string HOST = "host";
		private const string USER_ID = "userId";

		private List<IPAddress> mHostAddressList;
		private string mHostName = "";
		private int mPort;
		private string mProjectId;
		private string mProjectPass;
		private object mUserId;

		private object mHeader;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="userIdType">接続ユーザーのユーザーID格納型指定</param>
		/// <param name="url">接続先情報が文字列で格納されている</param>
		/// <param name="header">TCP接続時に使用するID等が格納されたTCPヘッダー</param>
		public NpVrmpTcpSetting( NpVrmpUserIdType userIdType, string url, object header )
		{
			mHeader = header;
			//マッチ種別の取得を行う。

			Match match = RegexUrl( url ); //マッチ種別の取得

			//マッチしたデータから使用する情報を抜き出す
			SetParameter( match , userIdType );
		}

		#region プロパティ定義

		/// <summary>SerchHostAddressで初期化が行われる。</summary>
		public List<IPAddress> HostAddressList
		{
			get => mHostAddressList;
		}

		/// <summary>接続先ポート番号</summary>
		public int Port
		{
			get => mPort;
		}

		/// <summary>TCPヘッダー</summary>
		public object Header
		{
			get => mHeader;
		}

		/// <summary>プロジェクトID</summary>
		internal string ProjectId => mProjectId;

		/// <summary>プロジェクトパス</summary>
		internal string ProjectPass => mProjectPass;

		/// <summary>ユーザーID</summary>
		internal object UserId => mUserId;

		#endregion


		#region プライベートメソッド

		/// <summary>
		/// 接続先情報の文字列の分解を行います。
		/// </summary>
		private Match RegexUrl( string url )
		{
			//接続先情報文字列を分解する。
			Regex pat = new Regex( @"(?<host>.+):(?<port>[0-9]+)/\?projectid=(?<projectId>.+)&me=(?<userId>.+)$" );
			// Both host and projectId are greedy. For "h:8080/?projectid=ab.cd&me=7" this yields
			// host "h", port "8080", projectId "ab.cd" and userId "7".
			Match match = pat.Match( url ); //接続先情報の文字列を分解

			// A string that does not match throws out of the constructor, so no half-filled
			// setting is returned.
			if ( ! match.Success ){
				//接続先情報の要素が異常であった場合は例外を返す
				throw new NpException( 725 );
			}
			return match;
		}

		/// <summary>
		/// 分解された接続先情報の文字列を各種メンバーに詰めていきます。
		/// </summary>
		private void SetParameter( Match match , NpVrmpUserIdType userIdType )
		{
			//ポート番号は数字の文字列で送られてくるのでint型にキャストして渡す
			mPort = int.Parse( match.Groups[PORT].Value );
			//プロジェクトIDが伝送されるので記録しておく。
			mProjectId = match.Groups[PROJECT_ID].Value;
			//プロジェクトパスワードはプロジェクトIDから生成が行われる。
			string[] project = mProjectId.Split( '.' );
			string projectValue = mProjectId;
			// For "ab.cd" or "ab.cd.ef" the password becomes "cdpass". An id with no dot is used
			// whole, so "ab" gives "abpass".
			if ( project.Length > 1 ) {
				//プロジェクトの先頭から小数点までの文字列は削除する。
				projectValue = project[1];
			}
			mProjectPass = projectValue + PASS;

			//送られてきたホスト名を記録しておく。
			mHostName = match.Groups[HOST].Value;

			//繋げるユーザーIDを選択する。それに沿って格納する型も変更する
			switch( userIdType ) {
				case NpVrmpUserIdType.String:
					mUserId = match.Groups[USER_ID].Value;
					break;
				case NpVrmpUserIdType.Uint:
					//数値を渡された場合は数値にキャストしてから格納
					uint uintTmp = 0;
					// Text that is not numeric or lies outside the uint range, such as "-1", is
					// stored as a string, so the runtime type of UserId depends on the input.
					if( uint.TryParse( match.Groups[USER_ID].Value , out uintTmp ) ) {
						mUserId = uintTmp;
					} else {
						//キャストに失敗したら文字列で格納してしまう。
						mUserId = match.Groups[USER_ID].Value;
					}
					break;
			}
		}


		#endregion





		/// <summary>
		/// ホスト名とポート番号を変更するメソッドです。
		/// </summary>
		/// <param name="msg">ホスト名:ポート番号</param>
		internal void Sharding( string msg )
		{
			// The message must hold a colon followed by a number. Without a colon, reading the
			// second element throws.
			string[] hostInfo = msg.Split( ':' );
			mHostName = hostInfo[0];
			mPort = int.Parse( hostInfo[1] );
		}

		/// <summary>
		/// ホスト名からIPアドレスを検索するメソッドです。
		/// </summary>
		internal void SerchHostAddress()
		{
			//ネットワーク情報を抽出します。そこからIPの情報を得ます。
			IPHostEntry hostEntry = Dns.GetHostEntry( mHostName );
			IPAddress[] addressList = hostEntry.AddressList;

			// The list is reused and cleared, so a second lookup replaces the old addresses
			// instead of adding to them.
			if( mHostAddressList == null )
				mHostAddressList = new List<IPAddress>();
			else
				mHostAddressList.Clear();

			//IPアドレスの中からIPV4とIPV6だけを抜き出しメンバーに記憶しておきます。
			foreach( IPAddress ipAddress in addressList ) {
				if( ipAddress.AddressFamily == AddressFamily.InterNetwork ||
					ipAddress.AddressFamily == AddressFamily.InterNetworkV6 ) {
					mHostAddressList.Add( ipAddress );
				}
			}
			//IPアドレスがなかった場合は例外を返します。
			if( mHostAddressList == null || mHostAddressList.Count <= 0 )
				throw new NpException( 726 );
		}

		/// <summary>
		/// ソケット接続を行ないます。
		/// </summary>
		/// <returns>接続が終わったsocketを直接返す</returns>
		internal Socket SocketConnect()
		{
			Exception exception = null;
			Socket socket = null;
			// HostAddressList stays null until SerchHostAddress has run.
			for( int index = 0; index < HostAddressList.Count; index++ ) {
				try {
					//インスタンス化したいIPアドレスを取得
					IPAddress ipAddress = HostAddressList[index];

					//インスタンス化アドレス形式に対応しているかで問題ないかを判定する。
					socket = new Socket( ipAddress.AddressFamily , SocketType.Stream , ProtocolType.Tcp );
					socket.NoDelay = true;
					//インスタンス化したIPアドレスへ接続する
					socket.Connect( ipAddress , this.Port );

					//例外がなかった場合当該エラーを空で返します。
					exception = null;
				}
				catch( Exception e ) {
					// The error is kept and the next address is tried. A later successful connect
					// resets it to null.
					exception = e;
					if( socket != null ) {
						socket.Close();
					}
					socket = null;
					continue;
				}
				//正常にインスタンス化ができているのであればループを返し正常にインスタンス化を返す
				break;
			}
			//インスタンス化した際の例外が残っていた場合は、発生した例外を返す
			if( exception != null ) {
				// When every address fails, only the last address's exception is thrown.
				throw exception;
			}

			//ソケットインスタンス化できていない場合はIPアドレス検索エラーを返す
			if( socket == null ) {
				// This is reached only when the address list is empty and the loop never runs.
				throw new NpException( 721 );
			}
			return socket;
		}
	}
}
