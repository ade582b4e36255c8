/*
 * Holds one owned berry entry as an id and a count, which can be copied field by field, and builds
 * its icon by passing itself to the common widget loader under the "userBerryData" key.
 */
using System.Collections.Generic;

/// <summary>
/// 所持シードデータ
/// </summary>
public class userBerryData {

	/// <summary>
	/// Ranks are numbered from 1, so a rank value of 0 has no named member.
	/// </summary>
	public enum SeedRanks
	{
		Silver = 1,
		Gold = 2,
		Rainbow = 3,
	}

	protected int	berry_id;		// ベリーID
	protected int	berry_count;	// 個数
	
	public userBerryData(){}

	/*/数値を設定
	 * @param	id		ベリーID
	 * @param	count	所持数
	 */
	public userBerryData(int id,int count) {
		berry_id = id;
		berry_count = count;
	}
	
	public userBerryData( userBerryData data ) {
		berry_id	= data.BerryID;
		berry_count	= data.BerryCount;
	}
	
	public int BerryID {
		get {
			return berry_id;
		}
		set {
			berry_id = value;
		}
	}
	
	public int BerryCount {
		get {
			return berry_count;
		}
		set {
			berry_count = value;
		}
	}
	
	/// <summary>
	/// 素材アイコンのプレハブを作る
	/// </summary>
	public UnityEngine.GameObject CreatePrefab()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		// The instance goes in under "userBerryData", while userSeedData passes itself under
		// "SeedData" to the same "WidgetSeedIcon" widget name.
		param.Add("userBerryData", this);
		UIBase widget = UIManager.LoadCommonWidget("WidgetSeedIcon", param, null, true);

		return widget.gameObject;
	}

	/// <summary>
	/// デバッグ用：マスターデータログ出力
	/// </summary>
	/// <param name="i">出力する回数</param>
	public void DumpLog(int i)
	{
		return ;
	}
}
