/*
 * Builds the stamina ("life") part of a quest confirm popup. setLifeView picks a bar layout by
 * LIFE_BAR_TYPE and works out the cost to show, from daily event stamina, campaign prices and zero
 * for first-clear bombs. It queues campaign and refund messages into m_messageList_single and
 * m_messageList_multi, then starts StartLifeNumCount. That coroutine waits for the window
 * animation, counts the number down, and reveals the message labels through StartLifeAnimation,
 * while the PingPong handlers keep cycling those labels through the queued lists.
 * m_uniqueDisplayCount is the shared token that lets a newer display cancel older coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PopupQuestConfirm : UIWindow
{
	/// <summary>
	/// Shows LifeBarList entry 0 for the default case, 1 for DOUBLE, 2 for COIN, 3 for ITEM_DOUBLE
	/// and 4 for ITEM_TRIPLE, so the list must reach the chosen index. With _overrideLife, an
	/// active m_lifeCampaign replaces a side's target with the campaign cost, but only when no bomb
	/// is shown there. Messages are appended to the shared lists and never cleared here.
	/// </summary>
	private void setLifeView(LIFE_BAR_TYPE type, bool _overrideLife = false)
	{
		// singleSideOn gates the single-side first-quest marker and multiSideOn gates the multi side.
		// MultiplayType 2 turns off the single side and MultiplayType 1 turns off the multi side;
		// any other value keeps both on.
		bool singleSideOn = true;
		bool multiSideOn = true;
		if (m_stageData.MultiplayType == 2)
		{
			singleSideOn = false;
		}
		else if (m_stageData.MultiplayType == 1)
		{
			multiSideOn = false;
		}
		GameObject lifeBar = null;
		// Both calls differ only in the last argument; the value fetched with false is used only
		// as the target when a campaign overrides the cost.
		int lifeCost = DataAgent.Instance.GetConsumeLife(DungeonID, false, true);
		int campaignLifeCost = DataAgent.Instance.GetConsumeLife(DungeonID, false, false);
		// Daily stages take NeedStamina from the first seed event entry whose WorldStageId
		// matches; with no match the cost stays at the GetConsumeLife value.
		if (m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.DAILY)
		{
			Dictionary<int, WorldSeedEventInfo> worldSeedEventInfo = masterDataManager.Instance.worldQuestData.worldSeedEventInfo;
			foreach (KeyValuePair<int, WorldSeedEventInfo> item in worldSeedEventInfo)
			{
				WorldSeedEventInfo value = item.Value;
				if (value.WorldStageId == DungeonID)
				{
					lifeCost = value.NeedStamina;
					break;
				}
			}
		}
		else if (m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.ORDEAL && m_lineMulti && m_Multi_firstQuest)
		{
			lifeCost = 0;
		}
		switch (type)
		{
		default:
		{
			lifeBar = LifeBarList[0];
			lifeBar.SetActive(true);
			// The label starts at the full cost and counts down to targetLife in StartLifeNumCount. If
			// targetLife is not lower, no count-down runs.
			int consumeLife = DataAgent.Instance.GetConsumeLife(DungeonID, false, true);
			int targetLife = lifeCost;
			bool bombShown = false;
			singleLife = lifeBar.transform.FindChild("LifeNum").gameObject.GetComponent<UILabel>();
			singleLife.text = consumeLife.ToString();
			// The bomb child is optional here; without it bombShown stays false, so a campaign may
			// still set the target.
			Transform bombTransform = lifeBar.transform.FindChild("bomb");
			if (bombTransform != null)
			{
				GameObject bomb = bombTransform.gameObject;
				if (m_lineMulti && m_Multi_firstQuest)
				{
					bomb.SetActive(true);
					bombShown = true;
				}
				else
				{
					bomb.SetActive(false);
				}
			}
			// The campaign text goes first into the single list, so it becomes the message shown
			// before any refund notice.
			if (_overrideLife && !bombShown && m_lifeCampaign != null)
			{
				AddStageMessage(m_messageList_single, m_lifeCampaign.GetSetting("detailMsg", null));
				targetLife = campaignLifeCost;
			}
			// The refund notice is added only when something is still charged. This branch writes
			// status 3; the double bar writes 1 and then 2, so the last side that qualifies
			// decides the stored value.
			if (QuestManager.Instance.CheckStaminaRefundStage(DungeonID) && targetLife > 0)
			{
				QuestManager.Instance.StaminaRefundViewStatus = 3;
				AddStageMessage(m_messageList_single, UIManager.LocalizeKey("CONFIRM_LIFE_REFUND_MESSAGE", string.Empty));
			}
			// Only the first queued message is shown at first; later ones are rotated in by
			// PingPongMessageLabel_Single.
			if (m_messageList_single.Count > 0)
			{
				m_Life_SingleLabel.text = m_messageList_single[0].Msg;
				if (m_messageList_single[0].OverrideColor)
				{
					m_Life_SingleLabel.color = m_messageList_single[0].TextColor;
				}
				else
				{
					m_Life_SingleLabel.color = GetMessageColor(0);
				}
				// The label is set almost transparent, and its TweenColor is rebuilt to fade the
				// same color from alpha 0.01 up to 1 when StartLifeAnimation plays it.
				Color color = m_Life_SingleLabel.color;
				color.a = 0.01f;
				m_Life_SingleLabel.color = color;
				TweenColor labelTween = m_Life_SingleLabel.gameObject.transform.GetComponent<TweenColor>();
				if (labelTween != null)
				{
					labelTween.to = m_Life_SingleLabel.color;
					labelTween.to.a = 1f;
					labelTween.from = labelTween.to;
					labelTween.from.a = 0.01f;
				}
			}
			else
			{
				m_Life_SingleLabel.text = string.Empty;
			}
			StartCoroutine(StartLifeNumCount(type, singleLife, consumeLife, targetLife, null, 0, 0));
			break;
		}
		case LIFE_BAR_TYPE.LIFE_BAR_TYPE_DOUBLE:
		{
			// The double bar needs children named single/bomb, multi/bomb, single/LifeNum and
			// multi/LifeNum; reading .gameObject on a missing child throws.
			lifeBar = LifeBarList[1];
			lifeBar.SetActive(true);
			GameObject multiBomb = lifeBar.transform.FindChild("multi/bomb").gameObject;
			multiBomb.SetActive(false);
			GameObject singleBomb = lifeBar.transform.FindChild("single/bomb").gameObject;
			singleBomb.SetActive(false);
			singleLife = lifeBar.transform.FindChild("single/LifeNum").gameObject.GetComponent<UILabel>();
			multiLife = lifeBar.transform.FindChild("multi/LifeNum").gameObject.GetComponent<UILabel>();
			int singleTargetLife = lifeCost;
			int multiTargetLife = lifeCost;
			bool singleBombShown = false;
			bool multiBombShown = false;
			singleLife.text = lifeCost.ToString();
			multiLife.text = lifeCost.ToString();
			// A first quest on a side shows its bomb and counts that side to zero, unless
			// MultiplayType has switched that side off.
			if (m_Single_firstQuest && singleSideOn)
			{
				singleBombShown = true;
				singleTargetLife = 0;
				singleBomb.SetActive(true);
			}
			if (m_Multi_firstQuest && multiSideOn)
			{
				multiBombShown = true;
				multiTargetLife = 0;
				multiBomb.SetActive(true);
			}
			// The campaign applies to the single side unless it is multi-only, and to the multi
			// side below unless it is single-only.
			if (_overrideLife && !singleBombShown && m_lifeCampaign != null && m_lifeCampaign.GetMultiplayAvailabilty() != CampaignListItem.MULTI_FLAG.MULTI_ONLY)
			{
				AddStageMessage(m_messageList_single, m_lifeCampaign.GetSetting("detailMsg", null));
				singleTargetLife = campaignLifeCost;
			}
			if (QuestManager.Instance.CheckStaminaRefundStage(DungeonID) && singleTargetLife > 0)
			{
				QuestManager.Instance.StaminaRefundViewStatus = 1;
				AddStageMessage(m_messageList_single, UIManager.LocalizeKey("CONFIRM_LIFE_REFUND_MESSAGE_SHORT", string.Empty));
			}
			if (m_messageList_single.Count > 0)
			{
				m_Life2_S_SingleLabel.text = m_messageList_single[0].Msg;
				if (m_messageList_single[0].OverrideColor)
				{
					m_Life2_S_SingleLabel.color = m_messageList_single[0].TextColor;
				}
				else
				{
					m_Life2_S_SingleLabel.color = GetMessageColor(0);
				}
				Color color2 = m_Life2_S_SingleLabel.color;
				color2.a = 0.01f;
				m_Life2_S_SingleLabel.color = color2;
				TweenColor labelTween = m_Life2_S_SingleLabel.gameObject.transform.GetComponent<TweenColor>();
				if (labelTween != null)
				{
					labelTween.to = m_Life2_S_SingleLabel.color;
					labelTween.to.a = 1f;
					labelTween.from = labelTween.to;
					labelTween.from.a = 0.01f;
				}
			}
			else
			{
				m_Life2_S_SingleLabel.text = string.Empty;
			}
			if (_overrideLife && !multiBombShown && m_lifeCampaign != null && m_lifeCampaign.GetMultiplayAvailabilty() != CampaignListItem.MULTI_FLAG.SINGLE_ONLY)
			{
				AddStageMessage(m_messageList_multi, m_lifeCampaign.GetSetting("detailMsg", null));
				multiTargetLife = campaignLifeCost;
			}
			if (QuestManager.Instance.CheckStaminaRefundStage(DungeonID) && multiTargetLife > 0)
			{
				QuestManager.Instance.StaminaRefundViewStatus = 2;
				AddStageMessage(m_messageList_multi, UIManager.LocalizeKey("CONFIRM_LIFE_REFUND_MESSAGE_SHORT", string.Empty));
			}
			if (m_messageList_multi.Count > 0)
			{
				m_Life2_M_SingleLabel.text = m_messageList_multi[0].Msg;
				if (m_messageList_multi[0].OverrideColor)
				{
					m_Life2_M_SingleLabel.color = m_messageList_multi[0].TextColor;
				}
				else
				{
					m_Life2_M_SingleLabel.color = GetMessageColor(0);
				}
				Color color3 = m_Life2_M_SingleLabel.color;
				color3.a = 0.01f;
				m_Life2_M_SingleLabel.color = color3;
				TweenColor labelTween = m_Life2_M_SingleLabel.gameObject.transform.GetComponent<TweenColor>();
				if (labelTween != null)
				{
					labelTween.to = m_Life2_M_SingleLabel.color;
					labelTween.to.a = 1f;
					labelTween.from = labelTween.to;
					labelTween.from.a = 0.01f;
				}
			}
			else
			{
				m_Life2_M_SingleLabel.text = string.Empty;
			}
			// Both sides count down from the same full cost. With a cost of 10, a single-side
			// first quest and no campaign, the single side goes 10 to 0 and the multi side stays
			// at 10.
			int consumeLife2 = DataAgent.Instance.GetConsumeLife(DungeonID, false, true);
			StartCoroutine(StartLifeNumCount(type, singleLife, consumeLife2, singleTargetLife, multiLife, consumeLife2, multiTargetLife));
			break;
		}
		case LIFE_BAR_TYPE.LIFE_BAR_TYPE_COIN:
		{
			lifeBar = LifeBarList[2];
			lifeBar.SetActive(true);
			// The coin bar keeps two copies of each icon, one under BorgCoins and one at the root,
			// and switches both copies together.
			UILabel possessionLabel = lifeBar.transform.FindChild("ItemPossessionNum").gameObject.GetComponent<UILabel>();
			UILabel requiredLabel = lifeBar.transform.FindChild("ItemNum").gameObject.GetComponent<UILabel>();
			UITexture coinItemTexture = lifeBar.transform.FindChild("BorgCoins/Item_texture").gameObject.GetComponent<UITexture>();
			UITexture itemTexture = lifeBar.transform.FindChild("Item_texture").gameObject.GetComponent<UITexture>();
			UISprite coinManaSprite = lifeBar.transform.FindChild("BorgCoins/mana_texture").gameObject.GetComponent<UISprite>();
			UISprite manaSprite = lifeBar.transform.FindChild("mana_texture").gameObject.GetComponent<UISprite>();
			UISprite coinCrystalSprite = lifeBar.transform.FindChild("BorgCoins/crystal_texture").gameObject.GetComponent<UISprite>();
			UISprite crystalSprite = lifeBar.transform.FindChild("crystal_texture").gameObject.GetComponent<UISprite>();
			WorldStageRequirementItem needItemForQuest = QuestManager.Instance.GetNeedItemForQuest(masterDataManager.Instance.worldQuestData.GetCurrentWorld(), DungeonID);
			// With no requirement item the bar is shown with its labels and icons left as they
			// were.
			if (needItemForQuest != null)
			{
				// Category 4 shows the mana sprite and category 2 the crystal sprite. Any other
				// category loads the item texture by ItemId.
				switch (needItemForQuest.Category)
				{
				case 4:
					coinItemTexture.gameObject.SetActive(false);
					itemTexture.gameObject.SetActive(false);
					coinManaSprite.gameObject.SetActive(true);
					manaSprite.gameObject.SetActive(true);
					coinCrystalSprite.gameObject.SetActive(false);
					crystalSprite.gameObject.SetActive(false);
					break;
				case 2:
					coinItemTexture.gameObject.SetActive(false);
					itemTexture.gameObject.SetActive(false);
					coinManaSprite.gameObject.SetActive(false);
					manaSprite.gameObject.SetActive(false);
					coinCrystalSprite.gameObject.SetActive(true);
					crystalSprite.gameObject.SetActive(true);
					break;
				default:
					UserItemData.SetItemTexture(needItemForQuest.ItemId, coinItemTexture);
					UserItemData.SetItemTexture(needItemForQuest.ItemId, itemTexture);
					coinItemTexture.gameObject.SetActive(true);
					itemTexture.gameObject.SetActive(true);
					coinManaSprite.gameObject.SetActive(false);
					manaSprite.gameObject.SetActive(false);
					coinCrystalSprite.gameObject.SetActive(false);
					crystalSprite.gameObject.SetActive(false);
					break;
				}
				possessionLabel.text = needItemForQuest.HasNumString;
				requiredLabel.text = needItemForQuest.ReqNumString;
			}
			break;
		}
		// Both item layouts share SetLifeBarItem and differ only in their prefab.
		case LIFE_BAR_TYPE.LIFE_BAR_TYPE_ITEM_DOUBLE:
			lifeBar = LifeBarList[3];
			lifeBar.SetActive(true);
			SetLifeBarItem(lifeBar);
			break;
		case LIFE_BAR_TYPE.LIFE_BAR_TYPE_ITEM_TRIPLE:
			lifeBar = LifeBarList[4];
			lifeBar.SetActive(true);
			SetLifeBarItem(lifeBar);
			break;
		}
	}

	/// <summary>
	/// Reports a stage as cleared only on the world map or tower map screen while that map is
	/// loaded. The map path's progress must be strictly greater than the stage's unlock progress,
	/// so equal progress, an unloaded map or any other screen gives false.
	/// </summary>
	private bool GetStageClear(int stageId)
	{
		bool result = false;
		MapObject mapObject = null;
		if (UIManager.CurrentScreen() != null)
		{
			if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
			{
				if (WorldMapDataManager.Instance.IsWorldMapLoaded())
				{
					mapObject = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>().GetMapObjectFromStageId(stageId);
				}
			}
			else if (UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap) && TowerMapDataManager.Instance.IsWorldMapLoaded())
			{
				mapObject = TowerMapDataManager.Instance.TowerMap.GetComponent<WorldMap>().GetMapObjectFromStageId(stageId);
			}
		}
		if (mapObject == null)
		{
			return false;
		}
		MapPath pathObject = mapObject.GetPathObject();
		if (pathObject.GetProgress() > mapObject.GetUnlockProgress())
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Fills the "Use" slots Item01, Item02... with required counts and the "Have" slots item01,
	/// item02... with owned counts; note the lowercase prefix on the Have side. Index 0 formats as
	/// "Item01" and index 9 as "Item10". The prefab needs a slot for every requirement; a missing
	/// slot throws. A null list leaves the bar untouched.
	/// </summary>
	private void SetLifeBarItem(GameObject obj)
	{
		Transform useRoot = obj.transform.FindChild("Use");
		Transform haveRoot = obj.transform.FindChild("Have");
		List<WorldStageRequirementItem> needItemListForQuest = QuestManager.Instance.GetNeedItemListForQuest(masterDataManager.Instance.worldQuestData.GetCurrentWorld(), DungeonID);
		if (needItemListForQuest == null)
		{
			return;
		}
		for (int i = 0; i < needItemListForQuest.Count; i++)
		{
			WorldStageRequirementItem worldStageRequirementItem = needItemListForQuest[i];
			Transform slot = useRoot.FindChild(string.Format("Item{0:D2}", i + 1));
			UILabel reqNumLabel = slot.FindChild("ItemNum").gameObject.GetComponent<UILabel>();
			reqNumLabel.text = worldStageRequirementItem.ReqNumString;
			GameObject itemTextureObject = slot.FindChild("Item_texture").gameObject;
			GameObject manaObject = slot.FindChild("mana_texture").gameObject;
			GameObject crystalObject = slot.FindChild("crystal_texture").gameObject;
			// Same category mapping as the coin bar: 4 is mana, 2 is crystal, anything else is an
			// item texture.
			switch (worldStageRequirementItem.Category)
			{
			case 4:
				itemTextureObject.SetActive(false);
				manaObject.SetActive(true);
				crystalObject.SetActive(false);
				break;
			case 2:
				itemTextureObject.SetActive(false);
				manaObject.SetActive(false);
				crystalObject.SetActive(true);
				break;
			default:
				UserItemData.SetItemTexture(worldStageRequirementItem.ItemId, itemTextureObject.GetComponent<UITexture>());
				itemTextureObject.SetActive(true);
				manaObject.SetActive(false);
				crystalObject.SetActive(false);
				break;
			}
		}
		for (int j = 0; j < needItemListForQuest.Count; j++)
		{
			WorldStageRequirementItem worldStageRequirementItem2 = needItemListForQuest[j];
			Transform slot = haveRoot.FindChild(string.Format("item{0:D2}", j + 1));
			UILabel hasNumLabel = slot.FindChild("ItemPossessionNum").gameObject.GetComponent<UILabel>();
			GameObject itemTextureObject = slot.FindChild("Item_texture").gameObject;
			GameObject manaObject = slot.FindChild("mana_texture").gameObject;
			GameObject crystalObject = slot.FindChild("crystal_texture").gameObject;
			hasNumLabel.text = worldStageRequirementItem2.HasNumString;
			switch (worldStageRequirementItem2.Category)
			{
			case 4:
				itemTextureObject.SetActive(false);
				manaObject.SetActive(true);
				crystalObject.SetActive(false);
				break;
			case 2:
				itemTextureObject.SetActive(false);
				manaObject.SetActive(false);
				crystalObject.SetActive(true);
				break;
			default:
				UserItemData.SetItemTexture(worldStageRequirementItem2.ItemId, itemTextureObject.GetComponent<UITexture>());
				itemTextureObject.SetActive(true);
				manaObject.SetActive(false);
				crystalObject.SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// Captures m_uniqueDisplayCount and checks it again after every wait, so a newer display of
	/// the popup ends this run. It first waits frame by frame until IsAnimationPlaying is false.
	/// Phase one pops each label that will count down; phase two counts it down and then reveals
	/// its message label.
	/// </summary>
	private IEnumerator StartLifeNumCount(LIFE_BAR_TYPE _type, UILabel _single, int _singleFrom, int _singleTo, UILabel _multi, int _multiFrom, int _multiTo)
	{
		int displayCount = m_uniqueDisplayCount;
		while (IsAnimationPlaying())
		{
			yield return new WaitForEndOfFrame();
		}
		if (displayCount != m_uniqueDisplayCount)
		{
			yield break;
		}
		// The same 0.4 seconds is used for the pop and for the extra pause before the multi
		// message appears.
		float _waitTime = 0.4f;
		if (_single != null && _singleFrom > _singleTo)
		{
			// Scales the label from 1 to 2 with an easeOutBack overshoot, only on sides that
			// actually count down.
			iTween.ValueTo(base.gameObject, iTween.Hash("time", _waitTime, "from", 1f, "to", 2f, "easetype", iTween.EaseType.easeOutBack, "onupdate", new Action<float>(delegate(float value)
			{
				if (_single != null)
				{
					float num = value;
					_single.gameObject.transform.localScale = new Vector3(num, num, 1f);
				}
			})));
		}
		if (_multi != null && _multiFrom > _multiTo)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("time", _waitTime, "from", 1f, "to", 2f, "easetype", iTween.EaseType.easeOutBack, "onupdate", new Action<float>(delegate(float value)
			{
				if (_single != null)
				{
					float num = value;
					_multi.gameObject.transform.localScale = new Vector3(num, num, 1f);
				}
			})));
		}
		yield return new WaitForSeconds(_waitTime);
		if (displayCount != m_uniqueDisplayCount)
		{
			yield break;
		}
		bool singleHasLifeAnimation = false;
		if (_single != null && _singleFrom > _singleTo)
		{
			singleHasLifeAnimation = true;
			// Counts over 0.4 seconds and shows the message label when done. The text shows the
			// truncated int, so a count from 10 to 4 shows 9 as soon as the value drops below 10.
			iTween.ValueTo(base.gameObject, iTween.Hash("time", 0.4f, "from", _singleFrom, "to", _singleTo, "oncomplete", new Action<float>(delegate(float value)
			{
				StartLifeAnimation(_type, true);
			}), "oncompletetarget", base.gameObject, "onupdate", new Action<float>(delegate(float value)
			{
				if (_single != null)
				{
					_single.text = ((int)value).ToString();
					// Shrinks the label from the popped scale of 2 back to 1 as the count ends.
					// From 10 to 4: value 10 gives 2, value 7 gives 1.5 and value 4 gives 1. From
					// greater than to is checked above, so the divisor is never zero.
					float num = 1f + (value - (float)_singleTo) / (float)(_singleFrom - _singleTo);
					_single.gameObject.transform.localScale = new Vector3(num, num, 1f);
				}
			})));
		}
		else if (m_messageList_single.Count > 0)
		{
			StartLifeAnimation(_type, true);
		}
		if (_multi != null && _multiFrom > _multiTo)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("time", 0.4f, "from", _multiFrom, "to", _multiTo, "oncomplete", new Action<float>(delegate(float value)
			{
				StartLifeAnimation(_type, false, true);
			}), "oncompletetarget", base.gameObject, "onupdate", new Action<float>(delegate(float value)
			{
				_multi.text = ((int)value).ToString();
				float num = 1f + (value - (float)_multiTo) / (float)(_multiFrom - _multiTo);
				_multi.gameObject.transform.localScale = new Vector3(num, num, 1f);
			})));
		}
		else
		{
			// When only the single side counted, the multi message waits one more interval so it
			// appears after the single count-down.
			if (singleHasLifeAnimation)
			{
				yield return new WaitForSeconds(_waitTime);
				if (displayCount != m_uniqueDisplayCount)
				{
					yield break;
				}
			}
			if (m_messageList_multi.Count > 0)
			{
				StartLifeAnimation(_type, false, true);
			}
		}
	}

	/// <summary>
	/// The SINGLE type drives only m_Life_SingleLabel, and only DOUBLE goes on to the two side
	/// labels. Showing needs a non-empty list for that label; hiding (_isActive false) always runs.
	/// </summary>
	private void StartLifeAnimation(LIFE_BAR_TYPE _type, bool _single = false, bool _multi = false, bool _isActive = true)
	{
		if (_type == LIFE_BAR_TYPE.LIFE_BAR_TYPE_SINGLE && ((_isActive && m_messageList_single.Count > 0) || !_isActive))
		{
			m_Life_SingleLabel.gameObject.SetActive(_isActive);
			PlayLabelTweenAnimation(m_Life_SingleLabel, _isActive);
		}
		if (_type != LIFE_BAR_TYPE.LIFE_BAR_TYPE_DOUBLE)
		{
			return;
		}
		if (_single && ((_isActive && m_messageList_single.Count > 0) || !_isActive))
		{
			m_Life2_S_SingleLabel.gameObject.SetActive(_isActive);
			PlayLabelTweenAnimation(m_Life2_S_SingleLabel, _isActive);
		}
		if (_multi && ((_isActive && m_messageList_multi.Count > 0) || !_isActive))
		{
			m_Life2_M_SingleLabel.gameObject.SetActive(_isActive);
			PlayLabelTweenAnimation(m_Life2_M_SingleLabel, _isActive);
		}
	}

	/// <summary>
	/// Hides every single and plural message label on all three layouts and disables their tweens.
	/// </summary>
	private void SetLifeLabelClear()
	{
		m_Life_SingleLabel.gameObject.SetActive(false);
		PlayLabelTweenAnimation(m_Life_SingleLabel, false);
		m_Life_PluralLabel.SetActive(false);
		for (int i = 0; i < m_Life_PluralLabelList.Length; i++)
		{
			PlayLabelTweenAnimation(m_Life_PluralLabelList[i], false);
		}
		m_Life2_S_SingleLabel.gameObject.SetActive(false);
		PlayLabelTweenAnimation(m_Life2_S_SingleLabel, false);
		m_Life2_S_PluralLabel.SetActive(false);
		for (int j = 0; j < m_Life2_S_PluralLabelList.Length; j++)
		{
			PlayLabelTweenAnimation(m_Life2_S_PluralLabelList[j], false);
		}
		m_Life2_M_SingleLabel.gameObject.SetActive(false);
		PlayLabelTweenAnimation(m_Life2_M_SingleLabel, false);
		m_Life2_M_PluralLabel.SetActive(false);
		for (int k = 0; k < m_Life2_M_PluralLabelList.Length; k++)
		{
			PlayLabelTweenAnimation(m_Life2_M_PluralLabelList[k], false);
		}
	}

	/// <summary>
	/// Each tween that exists is reset and played forward even when it is being disabled; the
	/// enabled flag decides whether it keeps updating. TweenColor's ends are rebuilt from the
	/// label's current color as opaque and 0.01 alpha.
	/// </summary>
	private void PlayLabelTweenAnimation(UILabel _label, bool _isEnable)
	{
		TweenColor component = _label.gameObject.transform.GetComponent<TweenColor>();
		if (component != null)
		{
			component.enabled = _isEnable;
			component.ResetToBeginning();
			component.PlayForward();
			component.to = _label.color;
			component.to.a = 1f;
			component.from = component.to;
			component.from.a = 0.01f;
		}
		TweenAlpha component2 = _label.gameObject.transform.GetComponent<TweenAlpha>();
		if (component2 != null)
		{
			component2.enabled = _isEnable;
			component2.ResetToBeginning();
			component2.PlayForward();
		}
		TweenPosition component3 = _label.gameObject.transform.GetComponent<TweenPosition>();
		if (component3 != null)
		{
			component3.enabled = _isEnable;
			component3.ResetToBeginning();
			component3.PlayForward();
		}
	}

	/// <summary>
	/// Advances the index before use, so the first call after setLifeView moves from message 0 to
	/// 1. The cycle length is the longer of the two lists, keeping both sides in step. With one
	/// single and three multi messages, the indices run 1, 2, 0, and only index 0 holds a single
	/// message; the others fall back to default(StageMessage).
	/// </summary>
	public void PingPongMessageLabel_Single(UITweener tween, UILabel label)
	{
		int num = Mathf.Max(m_messageList_multi.Count, m_messageList_single.Count);
		// With both lists empty the label is cleared and the tween is not restarted, which stops
		// the cycle.
		if (num <= 0)
		{
			if (label != null)
			{
				label.text = string.Empty;
			}
			return;
		}
		m_messageListIndex_single++;
		int num2 = m_messageListIndex_single % num;
		StageMessage msg = default(StageMessage);
		if (num2 < m_messageList_single.Count)
		{
			msg = m_messageList_single[num2];
		}
		if (label != null)
		{
			label.text = msg.Msg;
			TweenColor component = label.gameObject.transform.GetComponent<TweenColor>();
			if (component != null)
			{
				component.to = GetMessageColor(num2, msg);
				component.from = component.to;
				component.from.a = 0.01f;
			}
		}
		// Restarts the tween with no delay so the next message fades in at once.
		if (tween != null)
		{
			tween.delay = 0f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	/// <summary>
	/// Mirrors PingPongMessageLabel_Single with its own index and the multi list as the source of
	/// messages.
	/// </summary>
	public void PingPongMessageLabel_Multi(UITweener tween, UILabel label)
	{
		int num = Mathf.Max(m_messageList_multi.Count, m_messageList_single.Count);
		if (num <= 0)
		{
			if (label != null)
			{
				label.text = string.Empty;
			}
			return;
		}
		m_messageListIndex_multi++;
		int num2 = m_messageListIndex_multi % num;
		StageMessage msg = default(StageMessage);
		if (num2 < m_messageList_multi.Count)
		{
			msg = m_messageList_multi[num2];
		}
		if (label != null)
		{
			label.text = msg.Msg;
			TweenColor component = label.gameObject.transform.GetComponent<TweenColor>();
			if (component != null)
			{
				component.to = GetMessageColor(num2, msg);
				component.from = component.to;
				component.from.a = 0.01f;
			}
		}
		if (tween != null)
		{
			tween.delay = 0f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	/// <summary>
	/// A message's own color wins; otherwise the color comes from the palette by position.
	/// </summary>
	private Color GetMessageColor(int index, StageMessage msg)
	{
		if (msg.OverrideColor)
		{
			return msg.TextColor;
		}
		return GetMessageColor(index);
	}

	/// <summary>
	/// Rotates through four colors: yellow, yellow-green, orange and cyan, so index 5 gives
	/// yellow-green. C# remainders keep the sign, so only a negative index reaches the purple
	/// default.
	/// </summary>
	private Color GetMessageColor(int index)
	{
		switch (index % 4)
		{
		case 0:
			return new Color(1f, 0.9f, 0f, 1f);
		case 1:
			return new Color(0.58f, 0.9f, 0f, 1f);
		case 2:
			return new Color(1f, 0.6f, 0f, 1f);
		case 3:
			return new Color(0f, 1f, 0.9f, 1f);
		default:
			return new Color(0.6f, 0.2f, 0.7f, 1f);
		}
	}

	/// <summary>
	/// Both button lists always get identical states. Entry 0 is always on, entry 3 is on only when
	/// IsLobiRec is true, and entries 1 and 2 swap with IsLobiMic while recording.
	/// </summary>
	private void SetLobiView()
	{
		if (RecWrapper.Instance.IsLobiRec && RecWrapper.Instance.IsLobiMic)
		{
			LobiButtonList[0].SetActive(true);
			LobiButtonList[1].SetActive(false);
			LobiButtonList[2].SetActive(true);
			LobiButtonList[3].SetActive(true);
			LobiButtonListCampaign[0].SetActive(true);
			LobiButtonListCampaign[1].SetActive(false);
			LobiButtonListCampaign[2].SetActive(true);
			LobiButtonListCampaign[3].SetActive(true);
		}
		else if (RecWrapper.Instance.IsLobiRec && !RecWrapper.Instance.IsLobiMic)
		{
			LobiButtonList[0].SetActive(true);
			LobiButtonList[1].SetActive(true);
			LobiButtonList[2].SetActive(false);
			LobiButtonList[3].SetActive(true);
			LobiButtonListCampaign[0].SetActive(true);
			LobiButtonListCampaign[1].SetActive(true);
			LobiButtonListCampaign[2].SetActive(false);
			LobiButtonListCampaign[3].SetActive(true);
		}
		else
		{
			LobiButtonList[0].SetActive(true);
			LobiButtonList[1].SetActive(true);
			LobiButtonList[2].SetActive(false);
			LobiButtonList[3].SetActive(false);
			LobiButtonListCampaign[0].SetActive(true);
			LobiButtonListCampaign[1].SetActive(true);
			LobiButtonListCampaign[2].SetActive(false);
			LobiButtonListCampaign[3].SetActive(false);
		}
	}

	/// <summary>
	/// The object must carry a BoxCollider and a UISprite. Turning the collider off stops NGUI
	/// input on it, and the translucent gray tint marks it disabled; false restores input and
	/// opaque white.
	/// </summary>
	private void SetGray(GameObject obj, bool flg)
	{
		if (flg)
		{
			obj.GetComponent<BoxCollider>().enabled = false;
			obj.GetComponent<UISprite>().color = new Color(0.678f, 0.678f, 0.678f, 0.623f);
		}
		else
		{
			obj.GetComponent<BoxCollider>().enabled = true;
			obj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
		}
	}
}
