/*
 * Holds one owned stone entry as an id and a count, which can be copied field by field, and builds
 * its icon by passing itself under the "StoneData" key to the common widget loader as
 * "WidgetStoneIcon".
 */
using System.Collections.Generic;

/// <summary>
/// 所持ストーンデータ
/// </summary>
public class userStoneData {

	/// <summary>
	/// Ranks start at 1, with the same numbers as the seed and berry ranks.
	/// </summary>
	public enum StoneRanks
	{
		Silver = 1,
		Gold = 2,
		Rainbow = 3,
	}

	protected int	stone_id;		// ストーンID
	protected int	stone_count;	// 個数
	
	public userStoneData(){}

	/*/数値を設定
	 * @param	id		ストーンID
	 * @param	count	所持数
	 */
	public userStoneData(int id,int count) {
		stone_id = id;
		stone_count = count;
	}
	
	/// <summary>
	/// Copies through the other object's properties; a null argument throws.
	/// </summary>
	public userStoneData( userStoneData data ) {
		stone_id	= data.StoneID;
		stone_count	= data.StoneCount;
	}
	
	public int StoneID {
		get {
			return stone_id;
		}
		set {
			stone_id = value;
		}
	}
	
	public int StoneCount {
		get {
			return stone_count;
		}
		set {
			stone_count = value;
		}
	}
	
	/// <summary>
	/// 素材アイコンのプレハブを作る
	/// </summary>
	public UnityEngine.GameObject CreatePrefab()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("StoneData", this);
		UIBase widget = UIManager.LoadCommonWidget("WidgetStoneIcon", param, null, true);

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
