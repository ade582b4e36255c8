/*
 * Holds a flat list of force-open stage entries, each built from an area id, a sub id and a JSON
 * object. Callers look entries up by area, or by area together with sub id. Entries are added only
 * through Add and removed only all at once by Clear. Add never replaces an entry, so duplicates
 * stay, and refilling the list without Clear keeps the old entries beside the new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceStageInfo
{
	/// <summary>
	/// Kept in insertion order. The lookups below scan it from the front, so when two entries share
	/// an area and sub id pair, the one added first is returned.
	/// </summary>
	private List<ForceStageInfoItem> m_forceStageInfoItems = new List<ForceStageInfoItem>();

	public static int FORCE_OPENED_EVENT_ID = 77777;

	//--------------------------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public ForceStageInfo() {}

	//--------------------------------------------------------------------------------
	// イベントIDのサブ定数（メニューイベントの強制開放タイプ）
	//--------------------------------------------------------------------------------
	public enum ForceOpenEventSubType
	{
		NONE = 0,
		CRYSTAL_SHORT_RARE_4 = 41,
		CRYSTAL_SHORT_RARE_5 = 51,
		CRYSTAL_SHORT_RARE_6 = 61,
		CRYSTAL_SHORT_RARE_7 = 71,
		CRYSTAL_LONG_RARE_4 = 42,
		CRYSTAL_LONG_RARE_5 = 52,
		CRYSTAL_LONG_RARE_6 = 62,
		CRYSTAL_LONG_RARE_7 = 72,
	}

	//--------------------------------------------------------------------------------
	// イベントIDのサブ定数（ソウルゲート開放）
	//--------------------------------------------------------------------------------
	public enum SoulGateSubType
	{
		Key = 1,		// 鍵
		Crystal = 2,	// クリスタル
	}

	//--------------------------------------------------------------------------------
	// 強制開放ステージ情報をクリア
	//--------------------------------------------------------------------------------
	public void Clear ()
	{
		m_forceStageInfoItems.Clear ();
	}

	//--------------------------------------------------------------------------------
	// 強制開放ステージ情報を追加
	//--------------------------------------------------------------------------------
	public void Add (int _areaId, int _subId, JSONObject _json)
	{
		// This class does not parse the JSON; any reading of it is left to the ForceStageInfoItem
		// constructor.
		m_forceStageInfoItems.Add (new ForceStageInfoItem (_areaId, _subId, _json));
	}

	//--------------------------------------------------------------------------------
	// 強制開放ステージ情報を取得
	//--------------------------------------------------------------------------------
	public List<ForceStageInfoItem> GetAllItems ()
	{
		// Returns the internal list itself, not a copy. Changes a caller makes to it, and later
		// Add or Clear calls, show through the returned reference.
		return m_forceStageInfoItems;
	}

	//--------------------------------------------------------------------------------
	// 強制開放ステージ情報を取得 for AreaId トレジャーエリアにどんなのが存在するかとか取る
	//--------------------------------------------------------------------------------
	public List<ForceStageInfoItem> GetItemsByAreaId (int AreaId)
	{
		// A new list is built on each call, so it is empty rather than null when no entry has that
		// area id.
		List<ForceStageInfoItem> temp = new List<ForceStageInfoItem> ();
		foreach (ForceStageInfoItem item in m_forceStageInfoItems) {
			if (item.areaId == AreaId) {
				temp.Add (item);
			}
		}
		return temp;
	}

	//--------------------------------------------------------------------------------
	// 強制開放ステージ情報を取得 areaId と subId の各トレジャー情報を取ってくる
	//--------------------------------------------------------------------------------
	public ForceStageInfoItem GetItem (int AreaId, int SubId)
	{
		foreach (ForceStageInfoItem item in m_forceStageInfoItems) {
			if (item.areaId == AreaId && item.subId == SubId) {
				return item;
			}
		}
		// Null, not an empty item, when no entry matches both ids, so callers must check before
		// use.
		return null;
	}

	//--------------------------------------------------------------------------------
	// マナクリスタルイベントのレア指定
	//--------------------------------------------------------------------------------
	public ForceStageInfoItem GetItemTargetRare( int areaId , int rare )
	{
		// Uses the same match as GetItem: the rarity is compared against the stored sub id. An
		// entry is found only when its sub id was stored as that rarity value.
		foreach (ForceStageInfoItem item in m_forceStageInfoItems) {
			if (item.areaId == areaId && item.subId == rare) {
				return item;
			}
		}
		return null;
	}
};
