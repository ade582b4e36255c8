/*
 * Displays one mission row for a stage and monster pair taken from "MissionDecentData" in the row
 * data. Setup runs on both Initialize and OnUpdateData. It shows the cleared markers, then
 * searches every world event's difficulty list for one whose WorldStageId equals the mission's
 * stageId. A match sets isOpen and keeps that event and difficulty. isOpen picks the button text
 * and sprite, and OnPush routes to OpenEventQuest, which jumps to the event on the world map, or
 * to OpenAdventHint, which opens a capture hint modal. Both handlers read fields that Setup fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetMissionOrdeal : DRVColumn
{
	[SerializeField] private GameObject m_clearObject;
	[SerializeField] private GameObject m_clearRibbonObject;
	[SerializeField] private GameObject m_notAdvent;
	[SerializeField] private UILabel m_buttonLabel;
	[SerializeField] private UISprite m_buttonSprite;
	[SerializeField] private UILabel m_stageNameLabel;
	[SerializeField] private UITexture m_monsterTexture;

	private bool isOpen = false;
	private MissionDecentData m_decentData;
	private WorldEventInfo eventInfo;
	private WorldEventDifficultyInfo m_difficultyInfo;

	public void OnPush()
	{
		if (isOpen)
		{
			OpenEventQuest();
		}
		else
		{
			OpenAdventHint();
		}
	}

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb = null)
	{
		base.Initialize( data, cb );
		Setup();
	}

	protected override void OnUpdateData(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb = null)
	{
		base.Initialize( data, cb );
		Setup();
	}

	private void Setup()
	{
		// The entry must be a MissionDecentData; a missing key or another type throws here.
		m_decentData = (MissionDecentData)m_data["MissionDecentData"];
		m_clearObject.SetActive(m_decentData.clearFlg);
		m_clearRibbonObject.SetActive(m_decentData.clearFlg);

		// Reset before the search so a reused row does not stay open from its previous data.
		// eventInfo and m_difficultyInfo are cleared too, and the hint builds a difficulty from
		// the stage master data only when it is null.
		isOpen = false;
		eventInfo = null;
		m_difficultyInfo = null;
		Dictionary<int, WorldEventInfo> events = masterDataManager.Instance.worldQuestData.worldEventInfo;
		// The search stops at the first match. The inner break leaves the difficulty loop and the
		// isOpen check leaves the event loop, so if several events share the stage, the first one
		// met in dictionary enumeration wins.
		foreach (int key in events.Keys)
		{
			Dictionary<int, WorldEventDifficultyInfo> difList = events[key].GetDifficultyInfo();
			foreach (int difKey in difList.Keys)
			{
				if (difList[difKey].WorldStageId == m_decentData.stageId)
				{
					isOpen = true;
					eventInfo = events[key];
					m_difficultyInfo = difList[difKey];
					break;
				}
			}

			if (isOpen)
			{
				break;
			}
		}

		if (isOpen)
		{
			m_buttonLabel.text = UIManager.LocalizeKey("ORDEAL_OPEN");
			m_buttonSprite.spriteName = "Button_Square_Emphasize";
		}
		else
		{
			m_buttonLabel.text = UIManager.LocalizeKey("ADVENT_HINT_TO_INFO");
			m_buttonSprite.spriteName = "Button_Square_Alt2";
		}
		// The not-advent marker is shown exactly when no event difficulty matched.
		m_notAdvent.SetActive(!isOpen);

		WorldStageMasterData stageData = masterDataManager.Instance.getWorldStageMasterData(m_decentData.stageId);
		// The stage name is written only when both the stage and its area master data resolve;
		// otherwise the label keeps its previous text.
		if(stageData != null)
		{
			WorldAreaTable.WorldAreaData areaData = MasterDataAssets.GetWorldArea(stageData.WorldAreaID);
			
			if(areaData != null)
			{
				m_stageNameLabel.text = areaData.Name + "\n" + stageData.Name;
				// Cleared rows get grey text (each channel about 0.59), uncleared rows white.
				m_stageNameLabel.color = (m_decentData.clearFlg) ? new Color(0.5882353f, 0.5882353f, 0.5882353f, 1.0f) : Color.white;
			}
		}

		MonsterManager.SetMonsterIconTexture(m_decentData.monsterId , m_monsterTexture);
	}

	private void OpenAdventHint()
	{
		// The hint opens only when both ids are positive; otherwise the push does nothing.
		if(m_decentData.stageId > 0 && m_decentData.monsterId > 0)
		{
			// When no event matched, a difficulty is built from the stage master data; if the
			// stage is not found, the method returns without opening a modal.
			if(m_difficultyInfo == null)
			{
				m_difficultyInfo = new WorldEventDifficultyInfo();
				
				WorldStageMasterData stageData = masterDataManager.Instance.getWorldStageMasterData(m_decentData.stageId);
				if(stageData != null)
				{
					m_difficultyInfo.WorldStageId = m_decentData.stageId;
					m_difficultyInfo.Difficulty = stageData.difficulty;
					m_difficultyInfo.AbsoluteDifficulty = stageData.difficultyLevel;
					m_difficultyInfo.NeedStamina = stageData.NeedStamina;
				}else{
					return;
				}
			}
			
			Dictionary<string, object> bundle = new Dictionary<string, object>();
			// The stage id is sent under both "stageId" and "DungeonID".
			bundle.Add("stageId"					, m_decentData.stageId);
			bundle.Add("DungeonID"					, m_decentData.stageId);
			bundle.Add("MonsterID"					, m_decentData.monsterId);
			bundle.Add("WorldEventDifficultyInfo"	, m_difficultyInfo);		
			
			UIManager.ShowModal("PopupAdventBossCapture", bundle);
		}
	}

	private void OpenEventQuest()
	{
		WorldMap worldMap = null;
		if (eventInfo == null)
		{
			return;
		}

		// Outside the world map screen, the code changes screen and passes the event's position as
		// the jump target. On the map, it moves the camera to the event object instead.
		if(UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
		{
			Dictionary<string, object> bundle = new Dictionary<string, object>();
			bundle.Add("JumpToWorldPosition", eventInfo.WorldPositionId);
			UIManager.ChangeScreen("ScreenWorldMap", bundle);			
		}
		else
		{
			// This returns early, without hiding modals, when the map is not loaded or its object
			// has no WorldMap component.
			if (WorldMapDataManager.Instance.IsWorldMapLoaded()) worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			if (worldMap == null)
			{
				return;
			}
			MapObject m_EventStageObject = worldMap.GetAdventMapObject(eventInfo.WorldPositionId);
			if (m_EventStageObject != null)
			{
				// The object is touched only after the camera move completes, through the
				// callback.
				worldMap.MoveCameraToObject(m_EventStageObject, worldMap.DefaultZoomToPercent(), () => {
					m_EventStageObject.ForceTouch();
				});
			}
		}
		
		// Modals are hidden on both paths unless an early return happened above.
		UIManager.HideAllModals();
	}
}
