/*
 * Holds one owned seed entry as an id and a count, which can be copied field by field, and builds
 * its icon by passing itself under the "SeedData" key to the common widget loader.
 */
using System.Collections.Generic;

/// <summary>
/// 所持シードデータ
/// </summary>
public class userSeedData {

	public enum SeedRanks
	{
		Silver = 1,
		Gold = 2,
		Rainbow = 3,
	}

	protected int	seed_id;		// シードID
	protected int	seed_count;	// 個数
	
	public userSeedData(){}

	/*/数値を設定
	 * @param	id		シードID
	 * @param	count	所持数
	 */
	public userSeedData(int id,int count) {
		seed_id = id;
		seed_count = count;
	}
	
	/// <summary>
	/// Copies through the other object's properties; a null argument throws.
	/// </summary>
	public userSeedData( userSeedData data ) {
		seed_id	= data.SeedID;
		seed_count	= data.SeedCount;
	}
	
	public int SeedID {
		get {
			return seed_id;
		}
		set {
			seed_id = value;
		}
	}
	
	public int SeedCount {
		get {
			return seed_count;
		}
		set {
			seed_count = value;
		}
	}
	
	/// <summary>
	/// 素材アイコンのプレハブを作る
	/// </summary>
	public UnityEngine.GameObject CreatePrefab()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		// The key differs from userBerryData's "userBerryData", although both load
		// "WidgetSeedIcon".
		param.Add("SeedData", this);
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
