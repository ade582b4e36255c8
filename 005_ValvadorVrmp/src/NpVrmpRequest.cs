using System.Collections.Generic;

namespace Valvador.Vrmp {
	/// <summary>
	/// VRMPへのリクエスト用のヘッダークラス
	/// </summary>
	internal class NpVrmpRequest{
	   //! コマンド
      public Dictionary <string, object> command;
      //! コンテンツ
	    public object content;
	    //! デリバリー種別
	    public string type = "";
	}
}
