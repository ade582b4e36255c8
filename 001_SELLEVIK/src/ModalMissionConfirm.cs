/*
 * Confirms and claims one mission reward. Initialize reads the mission entry at data["Index"] and
 * stores its ids. It then picks which reward display to show by prizeCategory. OnGetReward sends
 * the claim request. On success, SuccessPrizeReceive notifies the world map and then takes one of
 * three paths: it raises the mana well level (category 8), plays the monster-get animation
 * (category 1), or simply hides. Hide reopens PopupMission with the same world map and mission
 * count unless the mana path cleared recallListOnHide. The header blur is off while this window is
 * open and is restored in OnFinal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModalMissionConfirm : UIWindow
{
	[SerializeField]
	private UISprite prizeIcon;

	[SerializeField]
	private UILabel prizeNum;

	[SerializeField]
	private GameObject prizObject;

	[SerializeField]
	private GameObject manaObject;

	[SerializeField]
	private GameObject monsterIconObject;

	[SerializeField]
	private UITexture monsterIcon;

	[SerializeField]
	private GameObject eventRewardIconObject;

	[SerializeField]
	private UITexture eventRewardIcon;

	[SerializeField]
	private UILabel eventRewardNum;

	private int eventType;

	private int missionId;

	private int prizeCategory;

	private bool isLock;

	private bool isManaLevelUp;

	private bool isMonsterGet;

	private Header m_header;

	private bool recallListOnHide = true;

	public void OnGetReward()
	{
		// Blocks repeat taps while a claim request is in flight; the error callback and Initialize
		// clear it, so after success the window must close.
		if (isLock)
		{
			return;
		}
		isLock = true;
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
		APIAccessParameter aPIAccessParameter = new APIAccessParameter();
		aPIAccessParameter.m_nInformationId = eventType;
		aPIAccessParameter.m_nPresentRecieveType = missionId;
		aPIAccessParameter.m_nSphereId = prizeCategory;
		// Header icon animation is enabled only for categories 2 and 4; OnFinal sets the flag back
		// to false when the window finishes.
		if (prizeCategory == 2 || prizeCategory == 4)
		{
			Header.CanAnimateIcon = true;
		}
		APIAgent.Instance.Access(APIAccessId.ID.MISSION_PRIZE_RECEIVE, this, "SuccessPrizeReceive", "ErrorPrizeReceive", aPIAccessParameter);
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// data must carry "Index" as a boxed int; it selects the entry in the master mission list.
		int index = (int)data["Index"];
		WindowIndicator windowIndicator = (WindowIndicator)UIManager.GetWindow("WindowIndicator");
		if (windowIndicator != null)
		{
			m_header = windowIndicator.header;
			m_header.ToggleBlur(false);
		}
		MissionListData missionListData = masterDataManager.Instance.missionData.missionList[index];
		eventType = missionListData.eventType;
		missionId = missionListData.missionId;
		prizeCategory = missionListData.prizeCategory;
		// Default count label, e.g. prizeNum 50 gives "x50"; category 8 blanks it and category 9
		// writes its own label.
		prizeNum.text = "x" + missionListData.prizeNum;
		// Every Initialize starts from the plain prize layout with all flags cleared, so nothing
		// from a mission shown earlier in this instance stays visible.
		manaObject.SetActive(false);
		monsterIconObject.SetActive(false);
		prizObject.SetActive(true);
		eventRewardIconObject.SetActive(false);
		isManaLevelUp = false;
		isMonsterGet = false;
		isLock = false;
		recallListOnHide = true;
		// Categories not listed below keep the plain prize object and whatever sprite prizeIcon
		// already had; category 9 also keeps it active beside the event reward icon.
		if (missionListData.prizeCategory == 2)
		{
			prizeIcon.spriteName = "Quest_QuestClear_Crystal";
			return;
		}
		if (missionListData.prizeCategory == 4)
		{
			prizeIcon.spriteName = "Quest_QuestClear_Mana";
			return;
		}
		if (missionListData.prizeCategory == 8)
		{
			prizeIcon.spriteName = "Mission_Mana_Reward";
			prizeNum.text = string.Empty;
			manaObject.SetActive(true);
			isManaLevelUp = true;
			return;
		}
		if (missionListData.prizeCategory == 1)
		{
			monsterIconObject.SetActive(true);
			prizObject.SetActive(false);
			MonsterManager.SetMonsterIconTexture(missionListData.prizeValue, monsterIcon);
			isMonsterGet = true;
			return;
		}
		if (missionListData.prizeCategory == 9)
		{
			eventRewardIconObject.SetActive(true);
			TreasureEventInfo.SetEventItemTexture(missionListData.prizeValue, eventRewardIcon);
			eventRewardNum.text = "x" + missionListData.prizeNum;
		}
	}

	public override void OnFinal()
	{
		if (m_header != null)
		{
			m_header.ToggleBlur(true);
		}
		Header.CanAnimateIcon = false;
		base.OnFinal();
	}

	private void SuccessPrizeReceive()
	{
		// m_data must hold "WorldMap" as a Component and "MissionCount" as a string; that string
		// is the method name SendMessage calls on the world map.
		Component worldMapComponent = (Component)m_data["WorldMap"];
		worldMapComponent.SendMessage((string)m_data["MissionCount"]);
		// Runs only for category 8 with a positive mission count. Clearing recallListOnHide and
		// m_callback keeps Hide from reopening the mission list after the well is levelled.
		if (isManaLevelUp && masterDataManager.Instance.missionData.currentCount > 0)
		{
			recallListOnHide = false;
			m_callback = null;
			WorldMap component = WorldMapDataManager.Instance.WorldMap.GetComponent<WorldMap>();
			WorldMapAction actionByTag = WorldMapDataManager.Instance.GetActionByTag("Action:Mana_Well");
			int requiredPath = actionByTag.RequiredPath;
			int requiredProgress = actionByTag.RequiredProgress;
			// The well is found at the path number and progress index of the "Action:Mana_Well"
			// action; the cast requires the object there to be a MapObject_Glotama_ManaWell.
			MapObject_Glotama_ManaWell mapObject_Glotama_ManaWell = (MapObject_Glotama_ManaWell)component.GetPathByNumber(requiredPath).GetObjectAt(requiredProgress);
			mapObject_Glotama_ManaWell.SetToLevel(masterDataManager.Instance.missionData.currentCount, null);
			Hide();
			return;
		}
		if (isMonsterGet)
		{
			// The first non-empty list among newMonster, soulMonster and orbMonster supplies the
			// id, in that order; if all are empty the id stays 0 and the window just hides.
			int monsterId = 0;
			if (masterDataManager.Instance.missionData.newMonster.Length > 0)
			{
				monsterId = masterDataManager.Instance.missionData.newMonster[0].GachaResultItems[0].MonsterMasterId;
			}
			else if (masterDataManager.Instance.missionData.soulMonster.Length > 0)
			{
				monsterId = masterDataManager.Instance.missionData.soulMonster[0].BaseMonster.MonsterId;
			}
			else if (masterDataManager.Instance.missionData.orbMonster.Length > 0)
			{
				monsterId = masterDataManager.Instance.missionData.orbMonster[0];
			}
			if (monsterId > 0)
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				int num = 1;
				dictionary.Add("MonsterBaseId", monsterId);
				dictionary.Add("SoulNum", num);
				// Hide waits for the animation modal's callback, which refreshes monster data
				// first.
				UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", dictionary, delegate
				{
					MonsterManager.UpdateMonsterData();
					Hide();
				});
			}
			else
			{
				Hide();
			}
		}
		else
		{
			Hide();
		}
	}

	private void ErrorPrizeReceive()
	{
		// Releasing the lock lets the player tap again after a failed request.
		isLock = false;
	}

	public override void Hide()
	{
		base.Hide();
		// True unless the mana-well success path cleared it.
		if (recallListOnHide)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("MissionCount", m_data["MissionCount"]);
			dictionary.Add("WorldMap", m_data["WorldMap"]);
			UIManager.ShowModal("PopupMission", dictionary);
		}
	}
}
