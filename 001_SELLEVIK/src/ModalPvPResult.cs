/*
 * Displays a PvP match result: a win or lose animation with its music, gained coins with a
 * count-up of the held total, the battle point total, a bonus label, a guild button and an enemy
 * party popup. Initialize reads IsWin and IsRetire, picks the guild button type and groups reward
 * drops by category. It then starts coroutines that wait WIN_LOSE_ANIMATION_TIME before filling
 * the coin and point labels from the shared dungeonResultData. Outside-touch closing stays off for
 * TOUCH_PROTECTION_TIME. Both tap handlers share m_isLock, so only one popup opens at a time, and
 * each popup's close callback releases the lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModalPvPResult : UIWindow
{

	private const float TOUCH_PROTECTION_TIME = 4.0f;
	private const float WIN_LOSE_ANIMATION_TIME = 2.0f;
	private const float COIN_COUNTUP_WAIT_TIME = 0.5f;
	private const float ONE_COUNT_ANIMATION_RATE = 0.15f;

	/// <summary>
	/// Which action the guild button offers; NONE hides the button.
	/// </summary>
	public enum GUILD_BTN_TYPE
	{
		NONE = 0,
		INVITE,
		JOIN,
	}

	#region Label
	[SerializeField]
	private GameObject GO_CoinWrap;
	[SerializeField]
	private UILabel T_ArenaCoin;
	[SerializeField]
	private UILabel T_TotalArenaCoin;

	[SerializeField]
	private GameObject GO_BattlePointWrap;
	[SerializeField]
	private UILabel T_TotalBattlePoint;

	#endregion

	#region ギルド勧誘boot

	[SerializeField]
	private GameObject GO_GuildBtn;
	[SerializeField]
	private UILabel T_GuildBtnTitle;

	#endregion

	private bool m_isWin;
	private bool m_isRetire;

	private GUILD_BTN_TYPE m_guildBtnType;
	/// <summary>
	/// Set while a popup opened from this window is showing, so repeated taps open nothing more.
	/// </summary>
	private bool m_isLock;

	[SerializeField]
	private GameObject ClassOverBonusObject;
	[SerializeField]
	private UILabel ClassOverBonusPoint;

	// BaseDepthPanel設定用
	[SerializeField]
	private UIPanel BasePanel;

	/// <summary>
	/// Reward drops grouped by AssetCategory, filled by LoadResultData during Initialize and read
	/// by SetCoinNum.
	/// </summary>
	private Dictionary<AssetData.CATEGORY, List<ResultItem>> m_resultItemList
	= new Dictionary<AssetData.CATEGORY, List<ResultItem>>();

	/// <summary>
	/// Looked up from m_data under the EnemyData key on every access rather than cached.
	/// </summary>
	private battlePlayerData EnemyData
	{
		get
		{
			return UIUtil.GetData<battlePlayerData>(m_data, "EnemyData");
		}
	}

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		m_isLock = false;
		if(data.ContainsKey("IsWin"))
			m_isWin = (bool)data["IsWin"];
		if(data.ContainsKey("IsRetire"))
			m_isRetire = (bool)data["IsRetire"];

		ClassOverBonusObject.SetActive(false);

		SetupGuild();

		// Fills m_resultItemList, which SetCoinNum reads after its delay.
		LoadResultData();

		// 通常演出
		GO_CoinWrap.SetActive(false);
		GO_BattlePointWrap.SetActive(false);
		StartCoroutine(this.SetCoinNum());
		StartCoroutine(this.SetBattleCoin());
		WinLoseAnimation();

		// Kept off so the win/lose presentation is not dismissed by a stray touch; TouchProtect
		// turns it back on.
		CloseOnOutsideTouch = false;

		StartCoroutine(TouchProtect());

		SetPanelDepthByParent(this.BasePanel,1);
	}

	IEnumerator TouchProtect()
	{
		// 演出中に押さないようにする
		yield return new WaitForSeconds(TOUCH_PROTECTION_TIME);
		CloseOnOutsideTouch = true;

	}

	/// <summary>
	/// Waits for the win/lose animation, then totals coins and fills the bonus and coin labels.
	/// Example: items with AssetId 3 and counts 6 and 4 give coinNum 10. With arenaWinBonusPt 4 the
	/// gained label shows 6, and with a held ArenaCoin of 100 the total counts up from 100 to 110.
	/// </summary>
	IEnumerator SetCoinNum()
	{
		yield return new WaitForSeconds(WIN_LOSE_ANIMATION_TIME);

		DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;

		if( RecWrapper.Instance.IsCapturing ){
			RecWrapper.Instance.StopRecoding();
			RecWrapper.Instance.IsReservation = true;
		}

		int coinNum = 0;
		if(m_resultItemList.ContainsKey(AssetData.CATEGORY.ITEM))
		{
			List<ResultItem> itemList = m_resultItemList[AssetData.CATEGORY.ITEM];
			for (int i = 0; i < itemList.Count; ++i) 
			{
				
				if(itemList[i].AssetId == 3)
				{
					coinNum += itemList[i].Num;
				}
			}

		}

		// The bonus label does not depend on coinNum, so it can show even when no coin drop is
		// listed.
		if(resultData.arenaWinBonusPt > 0)
		{
			ClassOverBonusPoint.text = "+"+resultData.arenaWinBonusPt.ToString();
			ClassOverBonusObject.SetActive(true);
		}

		if(coinNum > 0)
		{
			GO_CoinWrap.SetActive(true);

			string fText1 = UIManager.LocalizeKey("RESULT_ARENA_COIN_GET", "アリーナコインx{0}");
			// The bonus is shown on its own label, so it is taken out of the gained count here and
			// clamped at zero; a bonus of 12 against 10 coins shows 0.
			int normalCoin = coinNum - resultData.arenaWinBonusPt;
			if(normalCoin < 0)
			{
				normalCoin = 0;
			}
			T_ArenaCoin.text = string.Format(fText1, normalCoin);

			PvPUserData Data = PvPSystem.Instance.PvPPlayerData;

			fText1 = UIManager.LocalizeKey("RESULT_ARENA_TOTAL_COIN", "所持コインx{0}");
			int totalCoinNum = Data.ArenaCoin + coinNum;

			// The total label first shows the amount held before the drop, and CountUpAnimation
			// then raises it to totalCoinNum.
			T_TotalArenaCoin.text = string.Format(fText1, Data.ArenaCoin);

			yield return new WaitForSeconds(COIN_COUNTUP_WAIT_TIME);

			// SE
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP, true, false, 3 );
			// 修得コインカウントアップ
			System.Action cbStopSE = () =>
			{
				GameSoundManager.Instance.stopLoopSe();
			};
			// On completion the label is set to exactly totalCoinNum, and cbStopSE stops the
			// looping sound started above.
			this.CountUpAnimation( T_TotalArenaCoin, fText1, Data.ArenaCoin, totalCoinNum, cbStopSE );
		}
	}

	/// <summary>
	/// Fills the battle point total after the win/lose wait. Example: arenaBeforePt 1200 and
	/// arenaAddArenaPt 30 write 1230, and the wrap becomes visible because 30 is above zero. With a
	/// gain of 0 the text is still written, but the wrap stays hidden.
	/// </summary>
	IEnumerator SetBattleCoin()
	{
		DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;
		
		yield return new WaitForSeconds(WIN_LOSE_ANIMATION_TIME);


		string fText1 = UIManager.LocalizeKey("RESULT_BATTLE_TOTAL_POINT", "バトルポイントx{0}");
		int totalPt = resultData.arenaBeforePt + resultData.arenaAddArenaPt;
		if(T_TotalBattlePoint != null)
		{
			T_TotalBattlePoint.text = string.Format(fText1, totalPt);
		}

		int getPt = resultData.arenaAddArenaPt;
		if(getPt > 0)
		{
			GO_BattlePointWrap.SetActive(true);
		}
	}

	/// <summary>
	/// The button is hidden when there is no result data, no play user, or an NPC enemy. With
	/// guilds and the result recruit link both enabled, INVITE is chosen when the player's own
	/// guild role has RECRUIT_ACT permission. Otherwise JOIN is chosen when the first play user has
	/// a GuildId above zero. Every other case gives NONE.
	/// </summary>
	private void SetupGuild()
	{
		DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;
		if (resultData == null || resultData.PlayUserList.Count == 0)
		{
			this.GO_GuildBtn.SetActive(false);
			return;
		}

		// npc だったら表示しない
		if( EnemyData.m_isNpc )
		{
			this.GO_GuildBtn.SetActive(false);
			return;
		}
		

		GuildManager guildManager = Singleton<GuildManager>.Instance;

		bool isInvitationLink = masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.PVP_RESULT_RECRUIT);
		if (guildManager.IsEnableGuild(false) && isInvitationLink)
		{
			bool RecruitActPermission = false;
			// Outside a guild there is no role to check, so the permission stays false.
			if (guildManager.IsInGuild())
			{
				RecruitActPermission = GuildMemberData.IsPermission(guildManager.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT);
			}

			if (RecruitActPermission)
			{
				this.m_guildBtnType = GUILD_BTN_TYPE.INVITE;
			}
			else if (resultData.PlayUserList[0].GuildId > 0)
			{
				this.m_guildBtnType = GUILD_BTN_TYPE.JOIN;
			}
			else
			{
				this.m_guildBtnType = GUILD_BTN_TYPE.NONE;
			}
		}
		else
		{
			this.m_guildBtnType = GUILD_BTN_TYPE.NONE;
		}

		if(this.m_guildBtnType == GUILD_BTN_TYPE.JOIN)
		{
			this.T_GuildBtnTitle.text = UIManager.LocalizeKey("GUILD_BATTLE_RESULT_JOIN");
		}
		else if(this.m_guildBtnType == GUILD_BTN_TYPE.INVITE)
		{
			this.T_GuildBtnTitle.text = UIManager.LocalizeKey("GUILD_BATTLE_RESULT_INVITE");
		}

		this.GO_GuildBtn.SetActive(this.m_guildBtnType != GUILD_BTN_TYPE.NONE);
	}

	/// <summary>
	/// Loads the win or lose prefab from Resources, places it under this window at the local origin
	/// with unit scale, and plays its Animation. A win plays the win music and queues the result
	/// music after it; a loss plays only the lose music.
	/// </summary>
	private void WinLoseAnimation()
	{

		string path;
		if(m_isWin)
		{
			path = "Quest/Parts/PvPWinObject";
			GameObject winObject= UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(path) as GameObject);
			
			winObject.transform.parent = this.transform;
			Util.SetLocalX(winObject.transform, 0.0f);
			Util.SetLocalY(winObject.transform, 0.0f);
			Util.SetLocalZ(winObject.transform, 0.0f);
			winObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			winObject.SetActive(true);

			GameSoundManager.Instance.playBGM( GameSoundManager._SOUND_BGM._SOUND_BGM_PVP_STAGE_WIN, -1, 0f, 0f, true, true);
			GameSoundManager.Instance.queueBGM( GameSoundManager._SOUND_BGM._SOUND_BGM_PVP_STAGE_RESULT, -1, 0f, 0f, true);

			winObject.GetComponent<Animation>().Play();
		}
		else
		{
			path = "Quest/Parts/PvPLoseObject";
			GameObject loseObject= UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(path) as GameObject);

			// When the match was retired, the Retire child is shown only in an UNLIMITED lobby and
			// hidden in other lobbies; otherwise its state is left as the prefab has it.
			if(m_isRetire && loseObject.transform.FindChild("Retire") != null)
			{
				GameObject RetireText = loseObject.transform.FindChild("Retire").gameObject;
				if(RetireText != null)
				{
					if(PvPSystem.LobbyInfo.LobbyType == PVP_LOBBY_TYPE.UNLIMITED)
					{
						RetireText.SetActive(true);
					}
					else
					{
						RetireText.SetActive(false);
					}

				}
			}
			
			loseObject.transform.parent = this.transform;
			Util.SetLocalX(loseObject.transform, 0.0f);
			Util.SetLocalY(loseObject.transform, 0.0f);
			Util.SetLocalZ(loseObject.transform, 0.0f);
			loseObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			loseObject.SetActive(true);

			GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_PVP_STAGE_LOSE,-1, 0f, 0f, true, true);

			loseObject.GetComponent<Animation>().Play();
		}



	}




	/// <summary>
	/// Flattens every list in RewardList into m_resultItemList as ResultItems; the RewardList keys
	/// are not kept.
	/// </summary>
	private void LoadResultData()
	{
		DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;
		foreach (KeyValuePair<int, List<DungeonRewardData>> reward in resultData.RewardList) 
		{
			List<DungeonRewardData> dropList = reward.Value;
			for (int i = 0; i < dropList.Count; ++i)
			{
				ResultItem resultItem = new ResultItem(dropList[i]);
				AddResultItem(resultItem);
			}
		}

	}

	/// <summary>
	/// Appends to the category's list and creates that list on the first item of a new category.
	/// </summary>
	private void AddResultItem(ResultItem _item)
	{
		if(m_resultItemList.ContainsKey (_item.AssetCategory)) 
		{
			m_resultItemList[_item.AssetCategory].Add(_item);
		}
		else
		{
			List<ResultItem> itemList = new List<ResultItem>();
			itemList.Add(_item);
			m_resultItemList.Add(_item.AssetCategory,itemList);
		}
	}




	/// <summary>
	/// Tweens a number on the label over 1.5 seconds with iTween on this window's object. Each
	/// update writes the rounded-up value, so 104.2 on the way from 100 to 110 shows 105.
	/// Completion writes the exact target and then calls cb. A null format prints the bare number.
	/// </summary>
	private void CountUpAnimation ( UILabel label, string format, int from, int to, Action cb = null ) 
	{
		if (format == null) format = "{0}";
		iTween.ValueTo(gameObject,  iTween.Hash (
			"name", 		"StageClear",
			"from", 		from,
			"to", 			to,
			"time", 		1.5f,
			"onupdate", 	new Action<float>(( value ) => {
				label.text = string.Format (format, System.Math.Ceiling (value));
			}),
			"onupdatetarget", 	gameObject,
			"oncomplete", 	new Action<float>(( value ) => {
				label.text = string.Format (format, to);
				if (cb != null) cb ();
			}),
			"oncompletetarget", gameObject
			));

	}

	/// <summary>
	/// Builds the enemy party for PopupPartyDetail: one entry per unit, plus exactly four artifact
	/// slots and four weapon slots, with empty slots carrying id 0.
	/// </summary>
	public void OnTapEnemyPartyDetail()
	{
		if(m_isLock)
		{
			return;
		}

		if(EnemyData == null)
		{
			return;
		}
		m_isLock = true;

		List<Dictionary<string,object>> MonsterDataList = new List<Dictionary<string,object>>();
		foreach(gb2PlayerUnit PlayerUnit in EnemyData.unitData) 
		{
			Dictionary<string, object> monsDataParams = new Dictionary<string, object>() 
			{
				{ "MonsterId", PlayerUnit.monsterID },
				{ "MonsterLv", PlayerUnit.monsterLv },
				{ "Soul", PlayerUnit.soul },
				{ "IsArousal", PlayerUnit.checkArousal() },
				{ "exUnlock", PlayerUnit.checkLearnExAbility() }
			};
			MonsterDataList.Add(monsDataParams);
		}

		List<Dictionary<string,object>> ArtifactDataList = new List<Dictionary<string, object>>();
		List<BattleArtifactData> Artifacts = EnemyData.artifactData.artifactList;
		for(int Index=0; Index < 4; ++Index) 
		{
			bool hasEquip = true;
			// A null list, a list shorter than the slot index, or a null entry each count as an
			// empty slot.
			if(Artifacts == null || Artifacts.Count <= Index || Artifacts[Index] == null){
				hasEquip = false;
			}
			if(hasEquip){
				Dictionary<string, object> artifactDataParams = new Dictionary<string, object>()
				{
					{ "index", Index },
					{ "artifactId", Artifacts[Index].ArtifactId },
					{ "level", Artifacts[Index].Level },
					{ "iconType", WidgetArtifactIcon.TYPE.PARTY_DETAIL },
					{ "viewBf", 67 },
				};
				ArtifactDataList.Add(artifactDataParams);
			}else{
				Dictionary<string, object> artifactDataParams = new Dictionary<string, object>()
				{
					{ "index", Index },
					{ "artifactId", 0 },
					{ "level", 0 },
					{ "iconType", WidgetArtifactIcon.TYPE.PARTY_DETAIL },
					{ "viewBf", 16 }
				};
				ArtifactDataList.Add(artifactDataParams);
			}
		}

		List<Dictionary<string,object>> WeaponDataList = new List<Dictionary<string, object>>();
		for(int Index=0; Index < 4; ++Index) 
		{
			bool hasEquip = true;

			battlePlayerUnitWeaponData   weaponData = null;
			// A slot is empty when the unit is missing or has no weapon data; unlike filled slots,
			// empty weapon slots get no iconType entry.
			if( EnemyData.unitData == null || EnemyData.unitData.Length <= Index || EnemyData.unitData[Index] == null ){
				hasEquip	= false;
			}else{
				weaponData = EnemyData.unitData[Index].equipWeaponData;
				if( weaponData == null ){
					hasEquip	= false;
				}
			}

			if(hasEquip)
			{
				Dictionary<string, object> weaponDataParams = new Dictionary<string, object>() 
				{
					{ "weaponId", weaponData.getEquipWeaponId() },
					{ "soul", weaponData.getEquipWeaponSoul() },
					{ "iconType", WidgetWeaponIcon.TYPE.PARTY_DETAIL },
				};
				WeaponDataList.Add(weaponDataParams);
			}
			else
			{
				Dictionary<string, object> weaponDataParams = new Dictionary<string, object>() 
				{
					{ "weaponId", 0},
					{ "soul", 0},
				};
				WeaponDataList.Add(weaponDataParams);
			}
		}


		Dictionary<string, object> p = new Dictionary<string, object>()
		{
			{ "userId", EnemyData.playerUserId },
			{ "MonsterDataList", MonsterDataList},
			{ "ArtifactDataList", ArtifactDataList},
			{ "WeaponDataList", WeaponDataList},
			{ "IsCpu", EnemyData.m_isNpc}
		};
		// The lock is released only when the popup reports back through this callback.
		UIManager.ShowModal("PopupPartyDetail", p, (Dictionary<string, object> result) =>
		{
			m_isLock = false;
		}, false);
	}

	/// <summary>
	/// Repeats the result-data checks before using the first play user. JOIN opens a join request
	/// for that user's GuildId with a userData built from EnemyData and that user's stats; INVITE
	/// opens an invite carrying a GuildMemberData built the same way.
	/// </summary>
	public void OnTapGuildBtn()
	{
		if(m_isLock)
		{
			return;
		}

		if(m_guildBtnType == GUILD_BTN_TYPE.NONE)
		{
			return;
		}
		DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;

		if(resultData == null)
		{
			return;
		}

		if (resultData.PlayUserList.Count == 0)
		{
			return;
		}

		m_isLock = true;
		if(m_guildBtnType == GUILD_BTN_TYPE.JOIN)
		{
			userData data = new userData(EnemyData.playerUserId, resultData.PlayUserList[0].Level, EnemyData.playerName, EnemyData.playerFrameId, EnemyData.playerTitleId, resultData.PlayUserList[0].PlayMonsId, resultData.PlayUserList[0].MStatBf);
			Dictionary<string,object> param = new Dictionary<string, object>();
			param.Add("GuildId", resultData.PlayUserList[0].GuildId);
			param.Add("ReqType", PopupGuildRequest.REQUEST_TYPE.JOIN_REQ);
			param.Add("UserData", data);
			UIManager.ShowModal("PopupGuildRequest", param, (Dictionary<string, object> result) =>
			{
				m_isLock = false;
			},false);
		}
		else if(m_guildBtnType == GUILD_BTN_TYPE.INVITE)
		{
			GuildMemberData data = new GuildMemberData(EnemyData.playerUserId ,EnemyData.playerName, resultData.PlayUserList[0].Level, 
				resultData.PlayUserList[0].PlayMonsId, resultData.PlayUserList[0].MStatBf, EnemyData.playerArenaClassId, EnemyData.playerFrameId, EnemyData.playerTitleId, resultData.PlayUserList[0].TrophyNum);
			Dictionary<string,object> param = new Dictionary<string, object>();
			param.Add("GuildMember",data);
			UIManager.ShowModal("PopupGuildMemberInvite", param, (Dictionary<string, object> result) =>
			{
				m_isLock = false;
			}, false);
		}
	}


}
