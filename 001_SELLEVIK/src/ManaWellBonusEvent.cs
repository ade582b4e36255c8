/*
 * Keeps the state of a mana bonus campaign: whether it is on, its rate, and its remaining and
 * total seconds. These are stamped with the local time the data arrived. SetManawellEventData
 * fills the state from a campaign item. The remaining time is aged on each read by subtracting the
 * seconds passed since that stamp, so no timer is needed.
 */
using UnityEngine;
using System;

public class ManaWellBonusEvent
{
	//--------------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------------
	public bool IsEventValid { get; private set; }          // マナを貯するイベントが有効かどうか
	public float BonusRate { get; private set; }            // マナ増量率 eventNumに対応したmanaRate
	public int EventRemainingSecond { get; private set; }   // イベント残り秒
	public int EventTotalSecond { get; private set; }       // イベントopen～close間のトータル秒

	/// <summary>
	/// Compared against DateTime.Now in GetEventRemainingSecond, so it needs to be a local time to
	/// stay on the same clock.
	/// </summary>
	public DateTime DataGetTime { get; private set; }       // イベント情報を取ってきた時間

	//--------------------------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public ManaWellBonusEvent()
	{
		IsEventValid = false;
		BonusRate = 0f;
		EventRemainingSecond = 0;
	}

	//--------------------------------------------------------------------------------
	// マナ貯蔵イベントが有効かどうか取ってくる
	//--------------------------------------------------------------------------------
	public bool IsEventValidNow()
	{
		// Cleared or never-set data counts as invalid, whatever the stored seconds say.
		if (!IsEventValid)
		{
			// イベントが無い
			return false;
		}
		// イベント開始から終了すると、終了時間後までイベントが有効扱いされてしまうので、その余分な分を減らしたイベント有効残り時間
		if (GetEventRemainingSecond() - EventTotalSecond > 0)
		{
			// When the aged remaining time is larger than the event's whole length, for example
			// 4000 against a total of 3600, the event is reported as not valid.
			return false;
		}
		// イベント残り時間がプラス数値ならイベント有効中
		if (GetEventRemainingSecond() > 0)
		{
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------------------------
	// マナ貯蔵イベントの残り時間取得 (秒)
	//--------------------------------------------------------------------------------
	public int GetEventRemainingSecond()
	{
		TimeSpan dataAge = (DateTime.Now - DataGetTime); 
		// Example: 600 seconds received and 250 seconds passed since DataGetTime gives 350. The
		// value goes negative once the event time is used up.
		return this.EventRemainingSecond - (int)dataAge.TotalSeconds;
	}

	//--------------------------------------------------------------------------------
	// マナ貯蔵量増加イベントのデータ取り除き
	//--------------------------------------------------------------------------------
	public void ClearManaWellBonusEvent()
	{
		IsEventValid = false;
	}

	//--------------------------------------------------------------------------------
	// マナ貯蔵量増加イベント設定
	//--------------------------------------------------------------------------------
	public void SetManawellEventData( DateTime _getTime , CampaignListItem _cmpdata )
	{
		// Validity is set before the rate is checked, so a bad or missing rate can turn it back
		// off through ClearManaWellBonusEvent.
		IsEventValid = true;
		DataGetTime = _getTime;

		// イベント全体の時間を入れる
		EventTotalSecond = _cmpdata.GetEventOpenTotalSeconds();
		// イベント残り時間を入れる
		EventRemainingSecond = _cmpdata.remainSec;

		if (_cmpdata.setting.ContainsKey("rate"))
		{
			int rate = 0;
			// A failed parse leaves rate at 0, which is then handled the same way as any rate that
			// is not positive.
			int.TryParse(_cmpdata.setting["rate"] , out rate);
			// Rates are percentages, so 150 gives a BonusRate of 1.5. A rate of 0 or below clears
			// the event, but BonusRate is still set from it.
			if( rate <= 0 )
			{
				// コノママ推移すると、イベント増量率が0以下になる
				// レスポンスの内容が不正または無い
				Debug.LogError("マナの泉増量イベントのrateの数値が異常。またはParse失敗（000008）のレスポンスを確認してください");
				// 強制的にイベント潰そう
				ClearManaWellBonusEvent();
			}
			// 増量率入れる
			BonusRate = rate / 100f;
		}
		else
		{
			// レスポンスの内容が不正または無い
			Debug.LogError("マナの泉増量イベントのrate が無いです！(000008)のレスポンスの確認をお願いします");
			// 強制的にイベント潰そう
			ClearManaWellBonusEvent();
		}
	}

};
