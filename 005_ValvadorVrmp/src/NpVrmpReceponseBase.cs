using System.Collections.Generic;

namespace Valvador.Vrmp{
	/// <summary>
	/// VRMP-3ソケット返信時の基底クラス
	/// </summary>
	public class NpVrmpReceponseBase{
	    //! オプション（バイナリでそのまま受け取る）
		internal Dictionary <string, object> option;
		//! レスポンス時間
		internal long resTime = 0;
		//! 送り主
		internal object sender;
		//！  正常かどうか
		internal string resultCode = "";
		//! 送信結果メッセージ
		internal string resultMsg = "";
		//! 返事したコマンド
		internal string command = "";
		//! 何番のMCに対する返事か
		internal int mc = 0;
	}
}
