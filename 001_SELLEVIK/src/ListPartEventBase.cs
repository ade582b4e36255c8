/*
 * Base list item for the event list that adds a sortable event category and a priority value to
 * the common widget. Initialize zeroes the priority after the base setup, so a subclass that wants
 * a priority must set it after calling base.Initialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//ベース用のリストアイテムクラス
public class ListPartEventBase : UICommonWidget {

	// リスト順位付け用enum
	// 注意：ここの並び順は、イベントリスト画面の表示並び順に影響するのでむやみに変更しないこと。
	public enum EVENT_TYPE_FOR_EVENTLIST
	{
		NONE,			// 不明値はここに入る。
		BATTLE_ARENA,	// バトルアリーナ
		TREASURE_EVENT,	// トレジャー
		SOLO_EVENT,		// ソロプレイ
		NORMAL_EVENT,	// 通常イベント
		SOUL_PARADE,    // ソウルパレード
		TOWER_EVENT,	// 塔
		TRADE_EVENT,	// トレードイベント
		PRESENT_ITEM,	// 配布イベント
	};
	/// <summary>
	/// Starts as NONE, the first enum value, until a caller or subclass assigns a category.
	/// </summary>
	public EVENT_TYPE_FOR_EVENTLIST EventType = EVENT_TYPE_FOR_EVENTLIST.NONE;	// リスト並び順指定enum

    
    [SerializeField]
    protected float m_priorityPoint = 0;
    public float PriorityPoint {
        get { return m_priorityPoint; }
        set { m_priorityPoint = value; }
    }

    //データ登録
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);

        // 順番
        m_priorityPoint = 0;
    }
}
