/// <summary>
/// スター報酬
/// </summary>
public class StarRewardListItem {

	/// <summary>
	/// Values run 0 to 3 in declaration order, and NONE is also the default-constructed status.
	/// </summary>
	public enum STATUS {
		NONE = 0,	// 0：なし
		LOCKED,		// 1：受け取り不可
		ENABLE,		// 2：受け取り可
		DONE,		// 3：受け取り済み
	};	

    /// <summary>
    /// Star count for this reward. Nothing in this class compares it with a player's stars, so
    /// status has to be set separately.
    /// </summary>
    private int				need_num;			//!< スター数
	private STATUS			status;				//!< ステータス
	private AssetData[]		assets;				//!< AssetData

    public StarRewardListItem() {
        need_num    = 0;
		status      = STATUS.NONE;
		assets      = new AssetData[0];
    }

	/// <summary>
	/// Keeps the _assets reference as passed, so later edits to that array show here. Passing null
	/// leaves assets null, unlike the default constructor's empty array.
	/// </summary>
	public StarRewardListItem(
		int _num,
		STATUS _status,
		AssetData[] _assets) {

		need_num = _num;
		status = _status;
		assets = _assets;
	}

	//----------------------------

	public int NeedNum{
		get { return need_num; }
		set { need_num = value; }
	}

	/// <summary>
	/// ステータス
	/// </summary>
	public STATUS Status{ 
		get { return status; }
		set { status = value; }
	}
	/// <summary>
	/// AssetData
	/// </summary>
	public AssetData[] Assets{ 
		get { return assets; }
		set { assets = value; }
	}

	//================================================================
	//	デバッグ
	//================================================================
	/// <summary>
	/// ログ出力
	/// </summary>
	public void DumpLog( int id ){
	}

}
