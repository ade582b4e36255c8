/*
 * Shows the result window of a skill event and counts the earned points up on screen. Initialize
 * reads the bonus rate and the event skill data, takes the rewards from the "resultItemList"
 * entry, and fills the header, the maximum count and the bonus rows. InitSkillPattern fills three
 * skill slots from prizes 11–13 and adds their points into eventBonusPointSum, which
 * ResultAnimation reads afterwards. ResultAnimation runs one CountUpAnimation at a time and waits
 * for each callback before starting the next. Hide is refused while CloseWaitLock's short lock
 * runs and until the animation has turned CloseOnOutsideTouch back on.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スキルイベントリザルトウィンドウ
/// </summary>
public class ModalStageClearSkillEvent : UIWindow
{
	/// <summary>
	/// Prize ids found in the result list. Any item whose PrizeId is none of these five counts as a
	/// generic bonus row and takes the next free bonus slot.
	/// </summary>
	private class SkillEventConst
	{
		public const int REWARD_SKILL_COUNT = 1;
		public const int REWARD_SKILL_BONUS = 2;
		public const int REWARD_SKILL_BONUS1 = 11;
		public const int REWARD_SKILL_BONUS2 = 12;
		public const int REWARD_SKILL_BONUS3 = 13;
	}
	/// <summary>
	/// Filled from Initialize's data. If the key is absent it stays empty, and every loop over it
	/// then does nothing.
	/// </summary>
	private List<ResultItem> m_resultItemList = new List<ResultItem>();


	/// <summary>
	/// Seconds per count-up tween. The steps run one after another, so the total time grows with
	/// the number of non-zero rows.
	/// </summary>
	const float COUNT_ANIMATION_RATE = 0.5f;
	[SerializeField]
	UILabel skillCountLabel;
	[SerializeField]
	UILabel skillCountMaxLabel;
	[SerializeField]
	UILabel skillBonusLabel;
	[SerializeField]
	UILabel totalPointLabel;
	[SerializeField]
	UILabel bonusRateLabel;
	[SerializeField]
	UILabel m_eventItemName;
	[SerializeField]
	UITexture eventItemTexture;
	[SerializeField]
	GameObject closeButton;
	[SerializeField]
	List<GameObject> skillPatternList;
	[SerializeField]
	List<UILabel> bonusTitleLabelList;
	[SerializeField]
	List<UILabel> bonusPointLabelList;
	[SerializeField]
	List<GameObject> bonusObjList;
	
	/// <summary>
	/// Indexed in step with the skillPatternList slots: entry i gets its widget under slot i.
	/// </summary>
	List<EventSkillPatternData> m_skillPatternList;
	EventSettingInfoData m_settingInfoData;
	/// <summary>
	/// Sum of Num over prizes 11–13. Initialize resets it to 0, InitSkillPattern adds to it, and
	/// ResultAnimation reads it.
	/// </summary>
	int eventBonusPointSum;

	bool m_closeLock;//ロックbool
	const float LOCKCHECKTIME = 0.4f;//ロック秒数
	/// <summary>
	/// Percentage, so 100 means ×1.0. It is shown on the rate label and multiplies the final total.
	/// </summary>
	int eventBonusRate = 100; // score bonus
	
	List<WidgetSkillPattern> m_widgetSkillPatternList = new List<WidgetSkillPattern>();
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;

        this.eventBonusRate = resultData.eventBonusRate;

		m_skillPatternList = masterDataManager.Instance.battleData.battleEventInfo.EventSkillPatternList;
		m_settingInfoData = masterDataManager.Instance.battleData.battleEventInfo.EventSettingData;
		eventBonusPointSum = 0;
		if (data.ContainsKey("resultItemList"))
		{
			m_resultItemList = (List<ResultItem>)data["resultItemList"];
			if(m_resultItemList.Count > 0)
			{
				// header
				string _eventName = UIManager.LocalizeKey("TREASURE_EVENT_ITEM", "イベントアイテム");
				_eventName = _eventName +"\n" +DataAgent.Instance.GetTreasureEventItemName();
				if(m_eventItemName != null)
				{
					m_eventItemName.text = _eventName;
				}
				
				// eventItem
				TreasureEventInfo.SetEventItemTexture(m_resultItemList[0].AssetId,eventItemTexture);
			}
			else
			{
				Debug.LogError ("resultItemList's length is 0.");
			}
			
		}
		else
		{
			Debug.LogError ("resultItemList is null.");
		}
		
		string _label;

		// skill count max
		_label = UIManager.LocalizeKey("RESULT_SKILL_EVENT_MAXPOINT", "最大{0}個");
		// The max label is set only when a count reward (prize 1) exists; otherwise it keeps its
		// prefab text.
		if(_getResultItem(SkillEventConst.REWARD_SKILL_COUNT) != null)
		{
			ResultItem _resultItem = _getResultItem(SkillEventConst.REWARD_SKILL_COUNT);
			skillCountMaxLabel.text = string.Format(_label, _resultItem.Max);
		}

		// init bonus
		for (int i = 0; i < bonusObjList.Count; i++) {
			bonusObjList[i].SetActive(false);
		}

		// _offset numbers the generic items in list order. ResultAnimation repeats this order with
		// bonusIdx, so the n-th generic item always uses slot n in all three bonus lists.
		int _offset = 0;
		for (int i = 0; i < m_resultItemList.Count; i++) {
			if(m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS && 
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_COUNT &&
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS1 &&
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS2 &&
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS3)
			{
				// The title key comes from the PrizeId as two digits, e.g. PrizeId 5 gives
				// "SKILL_BONUS_TITLE_05".
				bonusTitleLabelList[_offset].text = UIManager.LocalizeKey(string.Format("SKILL_BONUS_TITLE_{0:D2}",m_resultItemList[i].PrizeId));
				bonusObjList[_offset].SetActive(true);
				_offset++;
			}
		}

		// Disables the close button for LOCKCHECKTIME right away, before any count has started.
		StartCoroutine(CloseWaitLock());//後ろ枠タップ処理

		skillCountLabel.text = "0";
		skillBonusLabel.text = "0";
		totalPointLabel.text = "0";

		// Shows the rate as a multiplier, e.g. 150 gives "1.5".
		bonusRateLabel.text = string.Format("{0:0.0}",(eventBonusRate / 100.0f));

		// Blocks Hide until ResultAnimation ends and sets this back to true.
		CloseOnOutsideTouch = false;
		InitSkillPattern();

		// Must start after InitSkillPattern, because the animation reads the eventBonusPointSum
		// built there.
		StartCoroutine(ResultAnimation());
	}
	
	/// <summary>
	/// Resets every slot to "0Pt" with its descriptions and bonus label hidden. Then it shows each
	/// slot that has a matching prize, and attaches or reuses one pattern widget per
	/// m_skillPatternList entry.
	/// </summary>
	void InitSkillPattern()
	{
		if(skillPatternList == null)
		{
			return;
		}

		string _label = UIManager.LocalizeKey("EVENT_SKILL_POINT_FORMAT", "{0}Pt");
		int num = 0;
		for (int i = 0; i < skillPatternList.Count; i++) {

			string _num = UIUtil.Format(_label, num);

			skillPatternList[i].transform.FindChild ("SkillDescription1").GetComponent<UILabel>().text = _num;
			skillPatternList[i].transform.FindChild ("SkillDescription2").GetComponent<UILabel>().text = _num;

			skillPatternList[i].transform.FindChild ("SkillDescription1").gameObject.SetActive(false);
			skillPatternList[i].transform.FindChild ("SkillDescription2").gameObject.SetActive(false);
			skillPatternList[i].transform.FindChild ("SkilLAttributeBonus").gameObject.SetActive(false);
		}

		for (int i = 0; i < m_resultItemList.Count; i++) {

			string _num = string.Format (_label, m_resultItemList [i].Num);
			int _index = -1;
			// Prizes 11, 12 and 13 map to slots 0, 1 and 2. Any other prize leaves _index at -1
			// and is skipped here.
			if(m_resultItemList[i].PrizeId == SkillEventConst.REWARD_SKILL_BONUS1)
			{
				_index = 0;
			}
			else if(m_resultItemList[i].PrizeId == SkillEventConst.REWARD_SKILL_BONUS2)
			{
				_index = 1;
			}
			else if(m_resultItemList[i].PrizeId == SkillEventConst.REWARD_SKILL_BONUS3)
			{
				_index = 2;
			}

			if(_index >= 0)
			{
				eventBonusPointSum += m_resultItemList [i].Num;
				// A positive BonusType shows SkillDescription2 and the bonus label. Under
				// attribute settings, BonusType 3 gives the key "ATTRIBUTE_BONUS_03". Other
				// setting types leave the label text unchanged.
				if(m_resultItemList[i].BonusType > 0)
				{
					skillPatternList[_index].transform.FindChild ("SkillDescription1").gameObject.SetActive(false);
					skillPatternList[_index].transform.FindChild ("SkillDescription2").gameObject.SetActive(true);
					skillPatternList[_index].transform.FindChild ("SkilLAttributeBonus").gameObject.SetActive(true);
					if(m_settingInfoData != null)
					{
						if(m_settingInfoData.Type == (int)EventSettingInfoData.BonusType.属性)
						{
							skillPatternList[_index].transform.FindChild ("SkilLAttributeBonus").GetComponent<UILabel>().text = UIManager.LocalizeKey(string.Format("ATTRIBUTE_BONUS_{0:D2}",m_resultItemList[i].BonusType));
						}
						else if(m_settingInfoData.Type == (int)EventSettingInfoData.BonusType.攻撃形状)
						{
							skillPatternList[_index].transform.FindChild ("SkilLAttributeBonus").GetComponent<UILabel>().text = UIManager.LocalizeKey(string.Format("SKILL_TYPE_BONUS_{0:D2}",m_resultItemList[i].BonusType));
						}
			
					}
					skillPatternList[_index].transform.FindChild ("SkillDescription2").GetComponent<UILabel>().text = _num;
				}
				else
				{
					skillPatternList[_index].transform.FindChild ("SkillDescription1").gameObject.SetActive(true);
					skillPatternList[_index].transform.FindChild ("SkillDescription2").gameObject.SetActive(false);
					skillPatternList[_index].transform.FindChild ("SkillDescription1").GetComponent<UILabel>().text = _num;
				}
			}
			
		}

		// Widgets are cached by index, so calling this again reuses them instead of adding
		// duplicates under the slot's "pattern" child.
		if (m_skillPatternList != null) {
			for (int i = 0; i < m_skillPatternList.Count; i++) {
				WidgetSkillPattern  _widget = null;
				GameObject _parent = skillPatternList [i].transform.FindChild ("pattern").gameObject;
				
				if (m_widgetSkillPatternList.Count > i) {
					_widget = m_widgetSkillPatternList [i];
				}else{
					_widget = (WidgetSkillPattern)UIManager.LoadCommonWidget ("WidgetSkillPattern");
					NGUITools.AddChildWithoutInstantiate (_parent, _widget.gameObject);
					m_widgetSkillPatternList.Add (_widget);
				}
				_widget.SetSkillPattern (m_skillPatternList [i]);
			}
		}
	}


	/// <summary>
	/// Linear search that returns the first matching item, or null; later items with the same
	/// PrizeId are ignored.
	/// </summary>
	ResultItem _getResultItem(int prizeId)
	{
		for(int i = 0; i < m_resultItemList.Count; i++)
		{
			if(m_resultItemList[i].PrizeId == prizeId)
			{
				return m_resultItemList [i];
			}
		}
		return null;
	}
	IEnumerator ResultAnimation()
	{
		// skillPtSum gathers each positive amount as its count finishes. Amounts of zero or less
		// are not tweened, and their labels keep the "0" set in Initialize.
		int skillPtSum = 0;
		bool isAnimationEnd = false;
		if(_getResultItem(SkillEventConst.REWARD_SKILL_COUNT) != null)
		{
			int point = _getResultItem(SkillEventConst.REWARD_SKILL_COUNT).Num;
			if(point > 0)
			{
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_MANA_COUNT, false, true, 3);
				CountUpAnimation(skillCountLabel, 0, point, () => {
					isAnimationEnd = true;
				});
				// Polls once per frame until CountUpAnimation's completion callback sets the flag,
				// so the counts never overlap.
				while(!isAnimationEnd)
				{
					yield return new WaitForEndOfFrame();
				}
				skillPtSum += point;
			}
		}

		
		if(eventBonusPointSum > 0)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_MANA_COUNT, false, true, 3);
			isAnimationEnd = false;
			CountUpAnimation(skillBonusLabel, 0, eventBonusPointSum, () => {
				isAnimationEnd = true;
			});
			while(!isAnimationEnd)
			{
				yield return new WaitForEndOfFrame();
			}
			skillPtSum += eventBonusPointSum;
		}
		
		int bonusIdx = 0;
		for (int i = 0; i < m_resultItemList.Count; i++) {
			if(m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS && 
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_COUNT &&
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS1 &&
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS2 &&
			   m_resultItemList[i].PrizeId != SkillEventConst.REWARD_SKILL_BONUS3)
			{
				int point = m_resultItemList[i].Num;
				if(point > 0)
				{
					GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_MANA_COUNT, false, true, 3);
					isAnimationEnd = false;
					CountUpAnimation(bonusPointLabelList[bonusIdx], 0, point, () => {
						isAnimationEnd = true;
					});
					while(!isAnimationEnd)
					{
						yield return new WaitForEndOfFrame();
					}
					skillPtSum += point;
				}
				else
				{
					// A value of zero or less is written straight to the label, with no tween or
					// sound.
					bonusPointLabelList[bonusIdx].text = point +"";
				}
				bonusIdx++;
			}
		}

		// The sum is scaled by the rate and rounded up, e.g. 37 points at rate 150 give 55.5,
		// shown as 56.
		int totalPt = (int)(Math.Ceiling(skillPtSum * (eventBonusRate / 100.0f)));
		
		if(totalPt > 0)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_MANA_COUNT, false, true, 3);
			isAnimationEnd = false;
			CountUpAnimation(totalPointLabel, 0, totalPt, () => {
				isAnimationEnd = true;
			});
			while(!isAnimationEnd)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		// From here Hide accepts a close, provided the 0.4 s lock has also run out.
		CloseOnOutsideTouch = true;
	}

	void CountUpAnimation ( UILabel label ,int from, int to, System.Action cb = null)
	{
		// Tweens a float from→to on this GameObject. Each update shows the value rounded up with
		// thousands separators; on completion the exact target is written and cb runs.
		iTween.ValueTo(gameObject, iTween.Hash(
			"name", "StageClear",
			"from", from,
			"to", to,
			"time", COUNT_ANIMATION_RATE,
			"onupdate", (System.Action<float>)((value) => {
			label.text = string.Format("{0:n0}", Math.Ceiling(value));
		}),
			"onupdatetarget", gameObject,
		    "oncomplete", (System.Action<float>)((value) => {
			label.text = string.Format("{0:n0}", to);
			if(cb != null) { cb(); }
		}),
			"oncompletetarget", gameObject
			));
	}
	/// <summary>
	/// 閉じる挙動を止める
	/// </summary>
	IEnumerator CloseWaitLock()
	{
		// Greys out the close button and sets m_closeLock for LOCKCHECKTIME seconds, then releases
		// both.
		UIUtil.SetDisableButtonWithLabel(this.closeButton, true, false, 0.6f);
		m_closeLock = true;
		yield return new WaitForSeconds(LOCKCHECKTIME);
		m_closeLock = false;
		UIUtil.SetDisableButtonWithLabel(this.closeButton, false, false, 0.6f);
	}
	
	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Hide ()
	{
		// A close while locked or still animating is dropped after the log line, not queued.
		if(m_closeLock || !CloseOnOutsideTouch)
		{
			Debug.Log ("Locking time");
			return;
		}
		base.Hide ();
	}
}
