/*
 * Shows one rebirth requirement row: the monster needed from a category, how much of its souls,
 * level or evolution step the player has against what is needed, and, when that is not met, which
 * action button or drop hint helps get it. Initialize and OnUpdateData read "reqData" and call
 * ShowUiSet, which picks the monster to display, fills the labels and condition markers, and calls
 * SetButton only while the requirement is unmet. SetButton branches on the drop position bits of
 * the category's step-1 record and stores m_stageMasterData, m_worldPositionId and
 * m_reserveEventInfo, which the click handlers later read. The reservation modal calls back into
 * ReserveSuccess or CancelSuccess to swap the reserve and cancel buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ListPartRebirthMonster : UICommonWidget
{
	/// <summary>
	/// Bit flags tested against monsterMasterData.dropPosition: the underground bit leads to an
	/// underground world map action, and the stage bit leads to a boss stage lookup.
	/// </summary>
	private const int DropMaskStage = 1 << 2;
	private const int DropMaskUnderground = 1 << 15;

	[SerializeField] private GameObject m_reserveButton;
	[SerializeField] private GameObject m_cancelButton;
	[SerializeField] private GameObject m_soulsButton;
	[SerializeField] private GameObject m_questButton;
	[SerializeField] private GameObject m_levelUpButton;

	[SerializeField] private UILabel m_monsterName;

	[SerializeField] private UILabel m_haveLabel;
	[SerializeField] private UILabel m_needLabel;

	[SerializeField] private GameObject m_conditionNumberHolder;
	[SerializeField] private GameObject m_needSouls;
	[SerializeField] private GameObject m_needLevel;
	[SerializeField] private GameObject m_needEvolve;
	[SerializeField] private GameObject m_needRebirth;

	[SerializeField] private GameObject m_dropPositionObject;
	[SerializeField] private UILabel m_dropPositionLabel;

	[SerializeField] private GameObject m_conditionObject;
	[SerializeField] private GameObject m_clearObject;

	[SerializeField] private Transform m_monsterIconPos;

	/// <summary>
	/// Set by CheckPushSchedule when the boss stage has a scheduled event, then passed to the
	/// reservation modal.
	/// </summary>
	private WorldEventInfo m_reserveEventInfo = null;
	private WorldStageMasterData m_stageMasterData = null;
	/// <summary>
	/// Stays -1 until SetUndergroundWorldPosition parses a world map action, and becomes 0 if that
	/// parse fails; OnClick_GoToQuest acts only on values above 0.
	/// </summary>
	private int m_worldPositionId = -1;
	/// <summary>
	/// Reset to red at the start of each ShowUiSet and overwritten from the displayed or owned
	/// monster; SetUndergroundWorldPosition reads it, so ShowUiSet must set it before SetButton
	/// runs.
	/// </summary>
	private int m_attribute = (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED;
	/// <summary>
	/// Tint given to the have label once the requirement is met.
	/// </summary>
	private Color32 m_colorClearLabel = new Color32(255, 150, 0, 255);
	private MonsterRebirthRelationTable.MonsterRebirthRelationData m_requirement = null;
	private userMonsterData m_userMonster = null;
	private bool m_forceTouchQuest = false;
	private List<MonsterTable.MonsterData> m_reqMonsterList = null;

	private MonsterIconLight m_monsterIcon = null;

	/// <summary>
	/// True once the cancel button is showing, which happens when CheckPushSchedule finds an
	/// existing push reservation or a reservation succeeds.
	/// </summary>
	public bool ReservationFlag()
	{
		return m_cancelButton.activeSelf;
	}

	/// <summary>
	/// True when SetButton turned on the souls button, either for an underground drop or because
	/// the boss stage is part of a valid world event.
	/// </summary>
	public bool EventOpenFlag()
	{
		return m_soulsButton.activeSelf;
	}

	public WorldEventInfo GetWorldStageData()
	{
		return m_reserveEventInfo;
	}

	public WorldStageMasterData GetStageData()
	{
		return m_stageMasterData;
	}

	/// <summary>
	/// True after ShowUiSet found the have count at or above the needed value.
	/// </summary>
	public bool GetClearCheck()
	{
		return m_clearObject.activeSelf;
	}

	/// <summary>
	/// The icon widget is loaded once under m_monsterIconPos and reused on later calls; without
	/// "reqData" the row keeps whatever it showed before.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_requirement = UIUtil.GetData<MonsterRebirthRelationTable.MonsterRebirthRelationData>(data, "reqData", null);
		if (m_monsterIcon == null) {
			m_monsterIcon = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_monsterIconPos, true);
		}
		if (m_requirement != null)
		{
			ShowUiSet();
		}
	}

	/// <summary>
	/// Refresh path that does the same steps as Initialize, so updated requirement data redraws the
	/// row.
	/// </summary>
	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null)
	{
		base.OnUpdateData(data, cb);

		m_requirement = UIUtil.GetData<MonsterRebirthRelationTable.MonsterRebirthRelationData>(data, "reqData", null);
		if (m_monsterIcon == null) {
			m_monsterIcon = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_monsterIconPos, true);
		}
		if (m_requirement != null)
		{
			ShowUiSet();
		}
	}

	/// <summary>
	/// A boss stage found by SetButton takes precedence and jumps straight to it; otherwise the
	/// underground position id is used, and the initial -1 or a failed parse of 0 leaves the click
	/// without effect.
	/// </summary>
	public void OnClick_GoToQuest()
	{
		if(m_stageMasterData != null)
		{
			GameObject objectWorldMap = WorldMapDataManager.Instance.WorldMapObj;
			WorldMap scriptWorldMap = objectWorldMap.GetComponent<WorldMap>();

			UIManager.HideAllModals();
			scriptWorldMap.JumpToLevel(m_stageMasterData.WorldStageID);
		}
		else
		{
			if( m_worldPositionId > 0)
			{
				int worldPositionId = m_worldPositionId;

				GameObject objectWorldMap = WorldMapDataManager.Instance.WorldMapObj;
				WorldMap scriptWorldMap = objectWorldMap.GetComponent<WorldMap>();

				MapObject m_EventStageObject = scriptWorldMap.GetAdventMapObject(worldPositionId);

				if(m_EventStageObject != null)
				{
					UIManager.HideAllModals();
					// The callback runs after the camera reaches the map object and taps it only
					// when an underground action was resolved.
					scriptWorldMap.MoveCameraToObject(m_EventStageObject, scriptWorldMap.DefaultZoomToPercent(), ()=>{
						if(m_forceTouchQuest) m_EventStageObject.ForceTouch();
					});
				}
			}
		}

	}

	/// <summary>
	/// The modal is shown with the category's highest evolution step monster, found by asking for
	/// the maximum step and then looking up that step; m_requirement must already be set.
	/// isReserveNow false marks this as a new reservation, and ReserveSuccess updates the buttons
	/// afterwards.
	/// </summary>
	public void OnClick_ReserveQuest()
	{
		Dictionary<string, object> modalData = new Dictionary<string, object>();
		if(m_reserveEventInfo != null)
		{
			modalData.Add("reserveEventInfo", m_reserveEventInfo);
		}

		if(m_stageMasterData != null)
		{
			modalData.Add("stageData", m_stageMasterData);
		}
		modalData.Add("reserveAction", (Action)ReserveSuccess);
		modalData.Add("isReserveNow", false);

		int maxMonsterStep = masterDataManager.Instance.getMaxStepMonsterMasterData(m_requirement.NeedMonsterCategoryId);
		monsterMasterData modalMonsterIcon = masterDataManager.Instance.getEvolutionMonsterMasterData(m_requirement.NeedMonsterCategoryId, maxMonsterStep);
		modalData.Add("monsterId", modalMonsterIcon.MonsterId);

		UIManager.ShowModal("ModalChallengeSelect", modalData);
	}
	/// <summary>
	/// Counterpart of OnClick_ReserveQuest for an existing reservation: isReserveNow is true and
	/// CancelSuccess brings back the reserve button.
	/// </summary>
	public void OnClick_CancelReserve()
	{
		Dictionary<string, object> modalData = new Dictionary<string, object>();
		if(m_reserveEventInfo != null)
		{
			modalData.Add("reserveEventInfo", m_reserveEventInfo);
		}
		if(m_stageMasterData != null)
		{
			modalData.Add("stageData", m_stageMasterData);
		}

		modalData.Add("cancelAction", (Action)CancelSuccess);
		modalData.Add("isReserveNow", true);

		int maxMonsterStep = masterDataManager.Instance.getMaxStepMonsterMasterData(m_requirement.NeedMonsterCategoryId);
		monsterMasterData modalMonsterIcon = masterDataManager.Instance.getEvolutionMonsterMasterData(m_requirement.NeedMonsterCategoryId, maxMonsterStep);
		modalData.Add("monsterId", modalMonsterIcon.MonsterId);

		UIManager.ShowModal("ModalChallengeSelect", modalData);
	}

	/// <summary>
	/// m_userMonster is filled by SetButton and is null when the player owns no monster of the
	/// category, so the click then does nothing.
	/// </summary>
	public void OnClick_LevelUp()
	{
		if(m_userMonster != null)
		{
			Dictionary<string, object> monsterManageParam = new Dictionary<string, object>();
			monsterManageParam.Add("userMonsterData", m_userMonster);
			UIManager.ChangeScreen("ScreenMonsterManage", monsterManageParam);
		}
	}

	/// <summary>
	/// Builds the whole row from m_requirement. The have count stays 0 unless the player owns a
	/// monster of the category, so an unowned category always counts as unmet while NeedValue is
	/// above 0.
	/// </summary>
	private void ShowUiSet()
	{
		int haveCount = 0;
		m_attribute = (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED;

		m_reqMonsterList = MasterDataAssets.GetMonsterRecordsByCategory(m_requirement.NeedMonsterCategoryId);
		// With no category records the row keeps its previous labels and no buttons are set up.
		if(m_reqMonsterList == null)
		{
			return;
		}

		userMonsterData sameUserMonster = null;
		// Takes the first record in list order that the player owns by exact monster id.
		foreach(var monster in m_reqMonsterList)
		{
			sameUserMonster = masterDataManager.Instance.userMonster.GetUserMonsterData(monster.MonsterId);
			if(sameUserMonster != null)
			{
				break;
			}
		}

		MonsterTable.MonsterData reqMonsterData = null;
		foreach(var monster in m_reqMonsterList)
		{
			// For EVOLUTION the target is the first record whose step equals NeedValue. For souls
			// and level, each record from the base category lowers the chosen step and each other
			// record raises it; with steps 1, 2 and 3 all in the base category the pick is step 1,
			// and with none in it the pick is step 3.
			if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.EVOLUTION)
			{
				if(monster.EvolutionStep == m_requirement.NeedValue)
				{
					reqMonsterData = monster;
					break;
				}
			}
			else
			{
				if(reqMonsterData == null)
				{
					reqMonsterData = monster;
				}
				else
				{
					// ソウル、レベルの場合は、必要段階以下になるようにする（TYPE / 進化前）
					if(monster.MonsterCategoryId == m_requirement.BaseMonsterCategoryId)
					{
						if(monster.EvolutionStep < reqMonsterData.EvolutionStep)
						{
							reqMonsterData = monster;
						}
					}
					else
					{
						if(monster.EvolutionStep > reqMonsterData.EvolutionStep)
						{
							reqMonsterData = monster;
						}
					}
				}
			}
		}

		// Not owned: the chosen requirement record supplies the name, attribute and icon.
		if(sameUserMonster == null)
		{
			if(reqMonsterData != null)
			{
				m_monsterName.text = reqMonsterData.MonsterName;
				m_attribute = reqMonsterData.Attribute;
				m_monsterIcon.SetMonster(reqMonsterData.MonsterId);
			}
		}
		else
		{
			// Owned: the have count comes from the owned record's souls, level or evolution step,
			// matching the need type.
			if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.SOULS)
			{
				haveCount = sameUserMonster.Souls;
			}
			else if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.LEVEL)
			{
				haveCount = sameUserMonster.Level;
			}
			else if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.EVOLUTION)
			{
				haveCount = sameUserMonster.EvolutionStep;
			}

			m_attribute = sameUserMonster.Attribute;

			// For EVOLUTION the target step's name and icon are shown instead of the owned
			// monster's, so the row shows what to evolve into.
			if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.EVOLUTION && reqMonsterData != null)
			{
				m_monsterName.text = reqMonsterData.MonsterName;
				m_monsterIcon.SetMonster(reqMonsterData.MonsterId);
			}
			else
			{
				monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(sameUserMonster.MonsterId);
				if(monsterMasterData != null)
				{
					m_monsterName.text = monsterMasterData.MonsterName;
				}
				m_monsterIcon.SetMonster(sameUserMonster.MonsterId);
			}
		}

		m_haveLabel.text = haveCount.ToString();
		m_needLabel.text = m_requirement.NeedValue.ToString();

		// Only one need marker is visible at a time. For EVOLUTION, a target with a rebirth stage
		// id above 0 shows the rebirth marker and hides the have/need numbers.
		if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.SOULS)
		{
			m_conditionNumberHolder.SetActive(true);
			m_needSouls.SetActive(true);
			m_needLevel.SetActive(false);
			m_needEvolve.SetActive(false);
			m_needRebirth.SetActive(false);
		}
		else if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.LEVEL)
		{
			m_conditionNumberHolder.SetActive(true);
			m_needSouls.SetActive(false);
			m_needLevel.SetActive(true);
			m_needEvolve.SetActive(false);
			m_needRebirth.SetActive(false);
		}
		else if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.EVOLUTION)
		{
			m_needSouls.SetActive(false);
			m_needLevel.SetActive(false);
			if(reqMonsterData != null && reqMonsterData.RebirthStageId > 0)
			{
				m_needEvolve.SetActive(false);
				m_needRebirth.SetActive(true);
				m_conditionNumberHolder.SetActive(false);
			}
			else
			{
				m_needEvolve.SetActive(true);
				m_needRebirth.SetActive(false);
				m_conditionNumberHolder.SetActive(true);
			}
		}

		/// ▼ここからクリアフラグ
		if(haveCount < m_requirement.NeedValue)
		{
			m_conditionObject.SetActive(true);
			m_clearObject.SetActive(false);
			SetButton();
		}
		else
		{
			m_conditionObject.SetActive(false);
			m_clearObject.SetActive(true);
			m_haveLabel.color = m_colorClearLabel;
		}
	}

	/// <summary>
	/// Starts by hiding every button and the drop hint and clearing the stage data, so each call
	/// builds the button state from nothing. The drop bits always come from the category's step-1
	/// record, and without one the row is left with no buttons.
	/// </summary>
	private void SetButton()
	{
		UIUtil.SetActive(m_reserveButton, false);
		UIUtil.SetActive(m_cancelButton, false);
		UIUtil.SetActive(m_soulsButton, false);
		UIUtil.SetActive(m_questButton, false);
		UIUtil.SetActive(m_levelUpButton, false);
		UIUtil.SetActive(m_dropPositionObject, false);
		m_stageMasterData = null;

		monsterMasterData monsterMasterData = masterDataManager.Instance.getEvolutionMonsterMasterData(m_requirement.NeedMonsterCategoryId, 1);
		if(monsterMasterData == null)
		{
			return;
		}

		// Not owned with the underground bit set takes the first branch, and not owned without the
		// stage bit takes the second. So an unowned category reaching the later branches always
		// has the stage bit set and no underground bit.
		m_userMonster = masterDataManager.Instance.userMonster.getMonsterByCategory(m_requirement.NeedMonsterCategoryId);
		// そもそも持ってない場合かつ地下に出るとき
		if(m_userMonster == null && (monsterMasterData.dropPosition & DropMaskUnderground) > 0)
		{
			m_questButton.SetActive(true);
			SetUndergroundWorldPosition();
		}
		// そもそも持ってない場合かつ幻界のレリーフ産ではないとき
		else if(m_userMonster == null && (monsterMasterData.dropPosition & DropMaskStage) <= 0)
		{
			SetDropPosition(monsterMasterData.MonsterId);
		}
		else if(m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.LEVEL || m_requirement.NeedType == (int)MonsterRebirthRelationTable.NeedType.EVOLUTION)
		{
			if(m_userMonster != null)
			{
				m_levelUpButton.SetActive(true);
			}
			else if( (monsterMasterData.dropPosition & DropMaskUnderground) > 0)
			{
				m_soulsButton.SetActive(true);
				SetUndergroundWorldPosition();
			}
			else if( (monsterMasterData.dropPosition & DropMaskStage) > 0)
			{
				// Sorts the list in place by descending evolution step, for example steps 1, 2, 3
				// become 3, 2, 1, so the highest step that is a stage boss is found first;
				// ShowUiSet rebuilds the list on each run.
				m_reqMonsterList.Sort((MonsterTable.MonsterData a, MonsterTable.MonsterData b) =>
				                      {
					return b.EvolutionStep - a.EvolutionStep;
				});
				foreach(MonsterTable.MonsterData monster in m_reqMonsterList)
				{
					m_stageMasterData = masterDataManager.Instance.getWorldStageMasterDataFromBossId(monster.MonsterId, 2, 2);
					if(m_stageMasterData != null)
					{
						break;
					}
				}

				// No boss stage was found for any step, so the drop hint is shown instead.
				if(m_stageMasterData == null)
				{
					SetDropPosition(monsterMasterData.MonsterId);
				}
				else
				{
					// API使用出来るかっていうの
					if(APIAgent.Instance != null)
					{
						Dictionary<int,WorldEventInfo> eventInfo = masterDataManager.Instance.worldQuestData.worldEventInfo;
						if(eventInfo != null)
						{
							if(eventInfo.Count > 0)
							{
								foreach(KeyValuePair<int, WorldEventInfo> kvp in eventInfo)
								{
									WorldEventInfo ws = kvp.Value;
									if(!ws.IsValid)
									{
										continue;
									}
									Dictionary<int, WorldEventDifficultyInfo> eventDiffInfo = ws.GetDifficultyInfo();
									foreach(KeyValuePair<int,WorldEventDifficultyInfo> kvps in eventDiffInfo)
									{
										if(kvps.Value.WorldStageId == m_stageMasterData.WorldStageID)
										{
											m_soulsButton.SetActive(true);
											return;
										}
									}
								}
							}
						}
					}

					CheckPushSchedule();
				}
			}
			else
			{
				SetDropPosition(monsterMasterData.MonsterId);
			}
		}
		else
		{
			if( (monsterMasterData.dropPosition & DropMaskUnderground) > 0)
			{
				m_soulsButton.SetActive(true);
				SetUndergroundWorldPosition();
			}
			else if( (monsterMasterData.dropPosition & DropMaskStage) > 0)
			{
				m_reqMonsterList.Sort((MonsterTable.MonsterData a, MonsterTable.MonsterData b) =>
				                      {
					return b.EvolutionStep - a.EvolutionStep;
				});

				foreach(MonsterTable.MonsterData monster in m_reqMonsterList)
				{
					m_stageMasterData = masterDataManager.Instance.getWorldStageMasterDataFromBossId(monster.MonsterId, 2, 2);
					if(m_stageMasterData != null)
					{
						break;
					}
				}
				if(m_stageMasterData == null)
				{
					SetDropPosition(monsterMasterData.MonsterId);
				}
				else
				{
					// API使用出来るかっていうの
					if(APIAgent.Instance != null)
					{
						Dictionary<int,WorldEventInfo> eventInfo = masterDataManager.Instance.worldQuestData.worldEventInfo;
						if(eventInfo != null)
						{
							if(eventInfo.Count > 0)
							{
								foreach(KeyValuePair<int, WorldEventInfo> kvp in eventInfo)
								{
									WorldEventInfo ws = kvp.Value;
									if(!ws.IsValid)
									{
										continue;
									}
									Dictionary<int, WorldEventDifficultyInfo> eventDiffInfo = ws.GetDifficultyInfo();
									foreach(KeyValuePair<int,WorldEventDifficultyInfo> kvps in eventDiffInfo)
									{
										if(kvps.Value.WorldStageId == m_stageMasterData.WorldStageID)
										{
											m_soulsButton.SetActive(true);
											return;
										}
									}
								}
							}
						}
					}

					CheckPushSchedule();
				}
			}
			else
			{
				SetDropPosition(monsterMasterData.MonsterId);
			}
		}
	}

	/// <summary>
	/// Shows the drop hint object with text built from the category's step-1 record.
	/// </summary>
	private void SetDropPosition(int monsterId)
	{
		m_dropPositionObject.SetActive(true);

		m_dropPositionLabel.text = GetDropInfoText(monsterId);
	}

	/// <summary>
	/// Uses the dropPosition and id of the category's step-1 record, and if several records have
	/// step 1, the last one in the list wins. A value of 0 or below gives the error text.
	/// </summary>
	private string GetDropInfoText(int monsterId)
	{
		int dropPosition = 0;
		int evoStep1MonsterId = 0;
		string text = string.Empty;
		int monsterCategoryId = masterDataManager.Instance.getMonsterMasterData(monsterId).MonsterCategoryId;
		List<monsterMasterData> monsterMasterDataList = masterDataManager.Instance.getMonsterMasterDataListByMonsterCategoryId(monsterCategoryId);
		foreach(monsterMasterData monsterData in monsterMasterDataList)
		{
			if(monsterData.EvolutionStep == 1)
			{
				dropPosition = monsterData.dropPosition;
				evoStep1MonsterId = monsterData.MonsterId;
			}
		}

		if(dropPosition <= 0)
		{
			return UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_ERROR");
		}

		// Only the highest set bit from 16 down to 0 picks the text: for a value with bits 2 and 0
		// set, i = 2 is used and the outer break stops the scan. A missing localization key falls
		// back to the error text.
		for(int i=16; i>=0; i--)
		{
			if((dropPosition & 1<<i) != 0)
			{
				text = UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_" + i, UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_ERROR"));
				switch(i)
				{
				// For bits 1 and 2, the text is filled with the area and stage name of the first
				// stage that drops the step-1 monster, or replaced by the error text when there is
				// none.
				case 1:
				case 2:
					List<UserStageData> userStageDataList = new List<UserStageData>();
					userStageDataList = QuestManager.Instance.GetMonsterDropStages(evoStep1MonsterId);
					if(userStageDataList.Count > 0)
					{
						int areaId = userStageDataList[0].StageId;
						text = UIUtil.Format(text, QuestManager.Instance.GetAreaName(areaId), userStageDataList[0].StageName);
					}
					else
					{
						Debug.LogWarning("No stage drop monster");
						text = UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_ERROR");
					}
					break;
				}
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// Does nothing unless event schedule pushes are enabled and SetButton found a boss stage. A
	/// matching schedule entry is kept in m_reserveEventInfo even when it is not yet reserved.
	/// </summary>
	private void CheckPushSchedule()
	{
		if(!masterDataManager.Instance.eventSchedulePushFlg)
		{
			return;
		}

		if(m_stageMasterData == null)
		{
			return;
		}

		// 達成したPushの状態を取得 最新のPush通知状態を入手
		Dictionary<int, WorldEventInfo> eventScheduleInfo = masterDataManager.Instance.worldQuestData.worldEventScheduleInfo;

		foreach(KeyValuePair<int, WorldEventInfo> kvp in eventScheduleInfo)
		{
			if(m_stageMasterData.WorldStageID == kvp.Value.WorldStageId)
			{
				m_reserveEventInfo = kvp.Value;

				// もう予約してる
				if(kvp.Value.PushRecivedFlg)
				{
					m_reserveButton.SetActive(false);
					m_cancelButton.SetActive(true);
					return;
				}

				break;
			}
		}

		List<EventScheulePushInfo> eventScheulePushInfo = masterDataManager.Instance.worldQuestData.worldEventSchedulePushInfo;

		// A second source of reservations is checked as well. Each stageId is a string parsed with
		// int.Parse, so a non-numeric value throws a FormatException.
		foreach(EventScheulePushInfo info in eventScheulePushInfo)
		{
			if(m_stageMasterData.WorldStageID == int.Parse(info.stageId))
			{
				m_reserveButton.SetActive(false);
				m_cancelButton.SetActive(true);
				return;
			}
		}

		// Neither source holds a reservation for the stage, so reserve is offered.
		m_reserveButton.SetActive(true);
		m_cancelButton.SetActive(false);
	}

	/// <summary>
	/// Maps m_attribute to one of five tagged underground actions. An attribute outside those five,
	/// or a tag that finds nothing, leaves m_worldPositionId and m_forceTouchQuest unchanged.
	/// </summary>
	private void SetUndergroundWorldPosition()
	{
		WorldMapAction worldMapAction = null;
		switch(m_attribute)
		{
		case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED:
			worldMapAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(fire)");
			break;
		case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE:
			worldMapAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(water)");
			break;
		case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN:
			worldMapAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(wood)");
			break;
		case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW:
			worldMapAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(light)");
			break;
		case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE:
			worldMapAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(dark)");
			break;
		}

		if(worldMapAction != null)
		{
			if(!int.TryParse(worldMapAction.Value, out m_worldPositionId))
			{
				m_worldPositionId = 0;
			}
			m_forceTouchQuest = true;
		}
	}
	
	/// <summary>
	/// Called by the modal after a cancel. Unity's equality treats destroyed objects as null, so
	/// the check also skips buttons destroyed while the modal was open.
	/// </summary>
	private void CancelSuccess()
	{
		if(m_reserveButton != null && m_cancelButton != null)
		{
			m_reserveButton.SetActive(true);
			m_cancelButton.SetActive(false);
		}
	}

	private void ReserveSuccess()
	{
		SetupReserveData();
	}

	/// <summary>
	/// Reads the push result at the given index and returns without changes if the index is past
	/// the end. Only a result whose success flag is set swaps to the cancel button.
	/// </summary>
	public void SetupReserveData(int _index = 0)
	{
		List<EventSchedulePushResult> results = masterDataManager.Instance.worldQuestData.worldEventSchedulePushResult;
		EventSchedulePushResult result = new EventSchedulePushResult();
		if (_index < results.Count)
		{
			result = results[_index];
		}
		else
		{
			return;
		}

		if(m_reserveButton != null && m_cancelButton != null && result.successFlg)
		{
			m_reserveButton.SetActive(false);
			m_cancelButton.SetActive(true);
		}
	}
}
