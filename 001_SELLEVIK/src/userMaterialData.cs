/*
 * Holds one owned material entry as a user material id, a material id, a code and a count with
 * plain setters. Builds its icon widget by handing the loader itself plus any parameters the
 * caller supplies.
 */
using System.Collections.Generic;

/// <summary>
/// 所持素材データ
/// </summary>
public class userMaterialData {

	protected int	user_material_id;	// 所持素材ID
	protected int	material_id;		// 素材ID
	protected int	material_code;		// 素材コード
	protected int	material_num;		// 個数
	
	public userMaterialData(){}

	/// <summary>
	/// Copies the ids, code and count; a null argument throws.
	/// </summary>
	public userMaterialData( userMaterialData data ) {
		// Copies through the other object's properties, so the new object has its own field
		// values.
		user_material_id = data.UserMaterialId;
		material_id	= data.MaterialId;
		material_code = data.MaterialCode;
		material_num= data.MaterialNum;
	}
	
	public int MaterialId {
		get {
			return material_id;
		}
		set {
			material_id = value;
		}
	}
	
	public int UserMaterialId {
		get {
			return user_material_id;
		}
		set {
			user_material_id = value;
		}
	}

	public int MaterialCode {
		get {
			return material_code;
		}
		set {
			material_code = value;
		}
	}

	public int MaterialNum {
		get {
			return material_num;
		}
		set {
			material_num = value;
		}
	}
	
	/// <summary>
	/// デバッグ用：マスターデータログ出力
	/// </summary>
	/// <param name="i">出力する回数</param>
	public void DumpLog(int i)
	{
		return ;
	}

	/// <summary>
	/// 素材アイコンのプレハブを作る
	/// </summary>
	public UnityEngine.GameObject CreatePrefab(Dictionary<string, object> _param = null)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		// "MaterialData" is added first, so a caller parameter with the same key makes Add throw
		// an ArgumentException instead of replacing it.
		param.Add("MaterialData", this);
		if (_param != null)
		{
			// Caller entries are copied one by one; a null dictionary skips this, and only the
			// material itself is passed.
			foreach (var value in _param)
				param.Add(value.Key, value.Value);
		}
		UIBase widget = UIManager.LoadCommonWidget("WidgetMaterialObject", param, null, true);

		return widget.gameObject;
	}
}
