using System;
using System.IO;

namespace Valvador.Vrmp
{
	/// <summary>
	/// 状態パターンインターフェース
	/// </summary>
	internal interface INpVrmpSocketSystem
	{
		/// <summary>
		/// 接続時の処理
		/// </summary>
		void OnConnect();

		/// <summary>
		/// 切断
		/// </summary>
		/// <param name="error">例外</param>
		void OnDisconnect( Common.Exception.NpException error );

		/// <summary>
		/// ログインバッファを生成し返却する
		/// </summary>
		/// <returns>ログインバッファ</returns>
		/// <param name="setting">TCPヘッダー</param>
		byte[] GetLoginBuffer( NpVrmpTcpSetting setting );

		/// <summary>
		/// ログインの応答を処理する
		/// </summary>
		/// <param name="buffer">ログイン応答受信バッファ</param>
		void LoginResponse(MemoryStream buffer);

		/// <summary>
		/// 受信データの応答格納を行う
		/// </summary>
		/// <param name='buffer'>受信データ</param>
		/// <param name='index'>受信データの格納位置</param>
		void AddResponseList( byte[] buffer , byte index );
	}
}
