using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tower event's map screen (world 2). The tower's map data is fetched before the screen is
/// changed to (TowerMapDataManager.APIToEnterTowerMap); the screen shows the tower map (TowerMap)
/// in place of the world map, with the common header and footer, the mission button and the
/// boss rate bonus the party leader gives. Back goes to the world map.
/// </summary>
public class ScreenTowerMap : UIScreen
{
	[SerializeField]
	private GameObject OpenMissionListButton;		// ミッションボタン(Animationで点滅)
	[SerializeField]
	private UILabel MissionNumbers;					// ミッション数
	[SerializeField]
	private GameObject NewMissionDisplay;			// ミッション数のバッジ
	[SerializeField]
	private GameObject m_bossRateUpObject;			// リーダーでボス出現率が上がっている時に出す

	private GameObject m_towerMapObj;
	private TowerMap m_map;
	private WindowIndicator indicator;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		masterDataManager.Instance.worldQuestData.SetCurrentWorld(WorldQuestData.TOWER_WORLD_ID);
		UIUtil.changeFrameRate(UIUtil.eFrameRateType.LOW, UIUtil.eFrameRateType.SUPER_LOW);

		indicator = UIManager.ShowCommonWindow("WindowIndicator") as WindowIndicator;
		GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_MAP);

		// The world map stays loaded for the way back; it is only hidden here.
		if (WorldMapDataManager.IsCreated && WorldMapDataManager.Instance.WorldMapObj != null)
		{
			WorldMapDataManager.Instance.WorldMapObj.SetActive(false);
		}

		m_towerMapObj = TowerMapDataManager.Instance.TowerMap;
		if (m_towerMapObj == null)
		{
			m_towerMapObj = Instantiate(Resources.Load("TowerMap/TowerMap")) as GameObject;
			m_towerMapObj.name = "TowerMap";
			if (m_towerMapObj.GetComponent<TowerMap>() == null)
			{
				m_towerMapObj.AddComponent<TowerMap>();
			}
		}
		m_towerMapObj.SetActive(true);
		m_map = m_towerMapObj.GetComponent<TowerMap>();

		SetShown(m_bossRateUpObject, false);
		StartCoroutine(_WaitForLoadedMap());
	}

	private IEnumerator _WaitForLoadedMap()
	{
		while (!m_map.IsLoaded())
		{
			yield return new WaitForEndOfFrame();
		}
		m_map.UpdateAvatar();
		PlayMissionIconAnimation();
	}

	/// <summary>
	/// Shows the mission count on the mission button and flashes it.
	/// </summary>
	public void PlayMissionIconAnimation()
	{
		if (OpenMissionListButton == null)
		{
			return;
		}
		MissionData missionData = masterDataManager.Instance.missionData;
		if (missionData != null)
		{
			missionData.FilteringMissionNewNotificationList();
			int missionNum = missionData.missionNum;
			SetShown(NewMissionDisplay, missionNum > 0);
			if (MissionNumbers != null)
			{
				MissionNumbers.text = missionData.IsMissionClear() ? "!" : missionNum.ToString();
			}
		}
		Animation anim = OpenMissionListButton.GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play();
		}
	}

	/// <summary>
	/// Shows whether the party leader the avatar shows raises the tower boss's rate: the tower
	/// event gives the avatar bonus and the leader is of the tower's attribute (any attribute in
	/// the all-attributes tower).
	/// </summary>
	public void UpdateBossRate(WorldMapAvatar avatar)
	{
		bool bonus = false;
		WorldTowerEventInfo towerInfo = masterDataManager.Instance.worldQuestData.towerEventInfo;
		userMonsterData leader = MonsterManager.GetLeaderUserMonster();
		if (avatar != null && towerInfo != null && towerInfo.UseAvatarBonusFlag && leader != null)
		{
			monsterMasterData leaderMaster = masterDataManager.Instance.getMonsterMasterData(leader.MonsterId);
			TowerMapDataManager.TOWER_TYPE towerType = TowerMapDataManager.Instance.GetCurrentTowerType();
			bonus = towerType == TowerMapDataManager.TOWER_TYPE.ALL_ATTRIBUTES
				|| (leaderMaster != null && leaderMaster.Attribute == (int)towerType);
		}
		SetShown(m_bossRateUpObject, bonus);
	}

	private static void SetShown(GameObject go, bool shown)
	{
		if (go != null)
		{
			go.SetActive(shown);
		}
	}

	public override void OnBack()
	{
		UIManager.ChangeScreen("ScreenWorldMap");
	}

	public override void OnFinal()
	{
		if (m_map != null)
		{
			m_map.ResetWorldState();
		}
		if (m_towerMapObj != null)
		{
			Destroy(m_towerMapObj);
			m_towerMapObj = null;
		}
		base.OnFinal();
	}
}
