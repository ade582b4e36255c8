/*
 * Holds one layer of a special adventure parsed from a JSON object, with a status bit set decoded
 * into open, new, cleared, stage-name and suspended-save flags. The abstract base holds every
 * field, and CollaboLayerInfo only names its event type. The layer id comes from the caller, not
 * from the JSON.
 */
using UnityEngine;

/// <summary>
/// 特殊冒険 レイヤー情報基底クラス
/// </summary>
public abstract class AdditionalWorldLayerInfo
{
	public AdditionalWorldLayerInfo(JSONObject json, int layerId)
	{
		// LayerId is assigned before the null check, so a layer built from null JSON still knows
		// its id while every other value stays at its type default, which leaves NowHp at 0 rather
		// than the -1 used for a missing key.
		LayerId = layerId;

		if(json == null)
		{
			return;
		}

		LayerName = json.GetString("layerName", null);
		Status = json.GetInt("status", 0);
		NowStageId = json.GetInt("nowStageId", 0);
		NowHp = json.GetInt("nowHp", -1);
        NowBossMonsterId = json.GetInt("nowBossMonsterId", 0);
	}

	private enum LayerStatus
	{
		None = 0x0000,
		Open = 0x0001, // 開放されているか
		New = 0x0002, // 新規開放か
		Cleared = 0x0004, // ボスステージクリア済か
		UseStageName = 0x0008, // レイヤ名ではなくステージ名を使うか
		HasSave = 0x0010, // 中断セーブがあるか
	}

	public abstract AdditionalWorldUtil.EventType EventType { get; }
	private int Status { get; set; }
	public bool IsOpen { get { return (Status & (int)LayerStatus.Open) > 0; } }
	public bool IsNew { get { return (Status & (int)LayerStatus.New) > 0; } }
	public bool IsCleared { get { return (Status & (int)LayerStatus.Cleared) > 0; } }
	public bool IsUseStageName { get { return (Status & (int)LayerStatus.UseStageName) > 0; } }
	public bool HasSave { get { return (Status & (int)LayerStatus.HasSave) > 0; } }

	/// <summary>
	/// 0～
	/// </summary>
	public int LayerId { get; private set; }

	private string _LayerName = null;
	/// <summary>
	/// When no name was given, the getter formats the localized UNDERGROUND_LAYER_NAME template
	/// with LayerId and caches the result, so layer 3 gets the template with 3 in its first slot.
	/// </summary>
	public string LayerName { get { if(string.IsNullOrEmpty(_LayerName)) { _LayerName = string.Format(UIManager.LocalizeKey("UNDERGROUND_LAYER_NAME", null), this.LayerId); } return _LayerName ?? string.Empty; } private set { _LayerName = value; } }
	/// <summary>
	/// 現在のステージID
	/// 未開放時は0
	/// </summary>
	public int NowStageId { get; private set; }
	/// <summary>
	/// 現在のHP
	/// 未開放時は-1
	/// </summary>
	public int NowHp { get; private set; }
	/// <summary>
	/// 現在のボスモンスターID
	/// </summary>
	public int NowBossMonsterId { get; private set; }
}

/// <summary>
/// コラボ特殊冒険 レイヤー情報クラス
/// </summary>
public class CollaboLayerInfo : AdditionalWorldLayerInfo
{
	public CollaboLayerInfo(JSONObject json, int layerId)
		: base(json, layerId)
	{
	}

	public override AdditionalWorldUtil.EventType EventType { get { return AdditionalWorldUtil.EventType.Collabo; } }
}
