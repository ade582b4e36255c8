/// <summary>
/// ボーナスデイリー用のパラメータをもつクラス
/// </summary>
public class BonusDailyDungeonData {
	

	public enum STATUS {
		NONE = 0,                   // 0：なし
		LOCKED,                     // 1：ロック中
		ENABLE,                     // 2：デイリーボーナスダンジョン可
		FEVER,                      // 3：フィーバータイム中
	};

//----------------------------------------

    public BonusDailyDungeonData() {
    }    

    /// <summary>
    /// ステータス
    /// </summary>
    public int Status {
		get { return 1; }
    }

	/// <summary>
	/// 進行ポイント.
	/// </summary>
	public int Point {
		get { return 0; }
	}

	/// <summary>
	/// ポイント上限.
	/// </summary>
	public int PointMax {
		// PointMax and PointRest both return 100000 while Point returns 0, so the rest equals the
		// maximum.
		get { return 100000; }
	}

	/// <summary>
	/// 次のフィーバータイムまでの残りポイント.
	/// </summary>
	public int PointRest {
		get { return 100000; }
	}

    //================================================================
    //	デバッグ
    //================================================================

    /// <summary>
    /// ログ出力
    /// </summary>
    public void DumpLog(){
    }
}
