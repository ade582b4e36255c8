using System;

namespace Valvador.Vrmp
{
	/// <summary>
	/// 本APIの内部実装インターフェース
	/// ソケット状態が変更された時に発報を行う
	/// </summary>
	public interface INpVrmpPeer
	{
		/// <summary>
		/// TCP接続状態変更時の発報
		/// </summary>
		void OnConnect();

		/// <summary>
		/// サービス切断時の発報
		/// </summary>
		/// <param name='exception'>
		/// 切断時の要因
		/// </param>
		void OnDisconnect( Common.Exception.NpException exception );
	}
}
