/*
 * Shows a compact two-slot ranking for one world dungeon stage: slot 0 holds the top entry and
 * slot 1 the viewing user's own entry. Initialize and OnUpdateData both run Setup, which reads the
 * stage master, ranking and event types, title and ranking list from the widget's data and then
 * fills both slots through BuildRanking and SetRankingData. Tapping opens either the full ranking
 * popup, after configuring RankingManager's request, or a user profile popup for one slot. Closing
 * either popup rebuilds the slots from the same list, which BuildRanking may have changed by
 * storing a built self entry at index 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 世界ダンジョンクエスト情報 ランキング部品 </summary>
public class ListPartQuestRankingUserInfo : UICommonWidget
{
	[Header("Ranking")]
	[SerializeField] private UILabel m_titleTop;
	[SerializeField] private GameObject m_noRankingHolder;
	[SerializeField] private GameObject m_noRankingHolderMini;
	[SerializeField] private GameObject[] m_rankingHolders;
	[SerializeField] private GameObject[] m_rankingCounter;
	[SerializeField] private UILabel[] m_nickNameLabel;
	[SerializeField] private UISprite[] m_namePlate;
	[SerializeField] private UILabel[] m_scoreLabel;
	[SerializeField] private UISprite[] m_rankIcon;
	[SerializeField] private UILabel[] m_rankLabel;
	[SerializeField] private UITexture[] m_monsterIcons;
	[SerializeField] private UISprite[] m_monsterBorder;
	[SerializeField] private UISprite[] m_monsterAwaken;
	[SerializeField] private UISprite[] m_backgroundSprite;
	[SerializeField] private GameObject m_newObj;

	/// <summary>
	/// Inspector defaults; Setup replaces both on every call, but only when a stage master is
	/// present.
	/// </summary>
	[SerializeField] private RankingManager.RankingType m_rankingType = RankingManager.RankingType.GUILD;
	[SerializeField] private EventData.EVENT_TYPE m_eventType = EventData.EVENT_TYPE.ORDEAL_EVENT;

	/// <summary>
	/// Index 0 is the top entry and index 1 the self entry; BuildRanking may write a built entry
	/// into index 1, so the list is changed in place.
	/// </summary>
	private List<RankingData> m_rankingData;
	private WorldStageMasterData m_stageMaster;


	/// <summary> 初期化 </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Setup();
	}

	/// <summary> データ更新 </summary>
	protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData(data, cb);
		Setup();
	}

	private void Setup()
	{
		//=================================================================
		// ダンジョン情報からパラメータ取得
		//=================================================================
		m_stageMaster = UIUtil.GetData<WorldStageMasterData>(m_data, "StageMasterData", null);

		// Without a stage master, Setup stops here, so types, title and ranking keep their
		// previous values and OnClick_OpenRanking does nothing.
		if (m_stageMaster == null)
			return;

		//=================================================================
		// RankingType/EventTypeから対象日時の取得
		//=================================================================
		m_rankingType	= UIUtil.GetData<RankingManager.RankingType>(m_data, "RankingType", RankingManager.RankingType.GUILD);
		m_eventType		= UIUtil.GetData<EventData.EVENT_TYPE>(m_data, "EventType", EventData.EVENT_TYPE.ORDEAL_EVENT);

		//=================================================================
		// 表示パラメータ
		//=================================================================
		m_titleTop.text = UIUtil.GetData(m_data, "Title", string.Empty);

		//=================================================================
		// ランキングデータ取得
		//=================================================================
		if (m_data != null && m_data.ContainsKey("RankData"))
		{
			// The cast throws if "RankData" holds anything other than a List<RankingData>.
			m_rankingData = (List<RankingData>)m_data["RankData"];
			BuildRanking();
		}
		// The new badge is visible only while the stored pref value is 0; the same test is
		// repeated when the ranking popup closes.
		UIUtil.SetActive(m_newObj, ElestPrefs.GetInt("GKEY_ARTIFACT_NEW_1") == 0);
	}

	/// <summary> ランキング詳細表示操作 </summary>
	public void OnClick_OpenRanking()
	{
		if (m_stageMaster != null)
		{
			int[] requestData = new int[1] { (int)m_rankingType };
			// The request carries the stage ID, the event type and a one-element array with the
			// ranking type; the other numeric arguments are fixed values.
			RankingManager.Instance.SetupRequestData(m_stageMaster.WorldStageID, (int)m_eventType, requestData, 1, 10, 1, 5, 5, null);

			Action<Dictionary<string, object>> CallBack = null;
			// The badge refresh callback is built only when the badge is visible at tap time, so a
			// hidden badge is not re-checked on close.
			if (m_newObj != null && m_newObj.activeSelf)
			{
				CallBack = (x) => { UIUtil.SetActive(m_newObj, ElestPrefs.GetInt("GKEY_ARTIFACT_NEW_1") == 0); };
			}

			// ランキング画面に渡すデータ作成
			string Title = QuestManager.Instance.GetNormalQuestTitle(m_stageMaster.WorldStageID);					// 指定ダンジョン名のランキング

			var uiData = new Dictionary<string, object>();
			uiData.Add("Title", Title);
			uiData.Add("ShowMissionListButton", true);
			uiData.Add("useArtifactCon", true);

			// On close the badge refresh runs first, then BuildRanking redraws both slots from
			// m_rankingData.
			UIManager.ShowModal("PopupRankingList", uiData, (x) =>
				{
					CallBack?.Invoke(x);
					BuildRanking();
				}, false);
		}
	}

	/// <summary> ユーザプロフィール表示操作 </summary>
	/// <param name="index"></param>
	public void OnClick_ShowProfile(int index)
	{
		// Taps on indices outside the list or on null entries are ignored.
		if (index >= 0 && index < m_rankingData.Count && m_rankingData[index] != null)
		{
			int userId = m_rankingData[index].userId;

			Dictionary<string, object> uiData = new Dictionary<string, object>();
			uiData.Add("userId", userId);

			UIManager.ShowModal("PopupUserProfile", uiData, (x) => BuildRanking(), false);
		}
	}

	private void BuildRanking()
	{
		// Both slots index the list directly, so at least two entries are needed; with zero or one
		// entry the slots keep what they showed before.
		if (m_rankingData == null || m_rankingData.Count <= 1)
			return;

		foreach (RankingData data in m_rankingData)
		{
			if (data != null && data.self)
			{
				// Self entries take their leader monster from current user data, so the icon
				// follows the user's present leader rather than the ranking snapshot.
				data.SetLeaderMonsterFromUserData(masterDataManager.Instance.userDataInfo);
			}
		}

		var UserData = masterDataManager.Instance.userDataInfo;

		if (m_rankingData[0] == null)
		{
			m_rankingHolders[0].SetActive(false);
			m_noRankingHolder.SetActive(true);
		}
		else
		{
			m_noRankingHolder.SetActive(false);
			m_rankingHolders[0].SetActive(true);
			SetRankingData(m_rankingData[0], 0);
		}

		m_rankingHolders[1].SetActive(true);
		m_noRankingHolderMini.SetActive(false);
		// A null index 1 means no self entry. If the top entry is missing or belongs to someone
		// else, a self entry is built and stored so later rebuilds reuse it. If the top entry is
		// the user, slot 1 is hidden and the mini placeholder is shown instead, so the user does
		// not appear twice.
		if (m_rankingData[1] == null)
		{
			// 自身のデータ取得できてない場合は自身を自動的に作成
			if ((m_rankingData[0] != null && !m_rankingData[0].self) || m_rankingData[0] == null)
			{
				// Rank and score are passed as 0, so SetRankingData shows "-", the out-of-range
				// text and the self background.
				var rank = new RankingData(0, UserData.UserId, UserData.FrameId, UserData.TitleId, 0, UserData.ClassId, null, UserData.Name, null, null, UserData.LeaderMonsterId, UserData.LeaderMonsterAwakend, UserData.LeaderMonsterLevel, UserData.LeaderMonsterSouls, 0, UserData.LeaderMonsterExUnlock);
				m_rankingData[1] = rank;

				SetRankingData(rank, 1);
			}
			else
			{
				m_rankingHolders[1].SetActive(false);
				m_noRankingHolderMini.SetActive(true);

			}
		}
		else
		{
			SetRankingData(m_rankingData[1], 1);
		}
	}

	private void SetRankingData(RankingData data, int index)
	{
		// Icon and border change only when monster master data exists; otherwise the slot keeps
		// its earlier textures.
		var monsterData = masterDataManager.Instance.getMonsterMasterData(data.leaderMonsterId);

		if (monsterData != null)
		{
			MonsterManager.SetMonsterIconTexture(data.leaderMonsterId, m_monsterIcons[index]);
			// The border uses the monster's attribute only when it is awakened and passes 0
			// otherwise.
			MonsterManager.SetMonsterBorderTexture((data.leaderMonsterAwaken) ? monsterData.Attribute : 0, m_monsterBorder[index], m_monsterAwaken[index], data.leaderMonsterExUnlock);
		}

		// The score is cleared first, so a zero score leaves it empty unless the rank 0 branch
		// below sets the out-of-range text.
		m_scoreLabel[index].text = string.Empty;

		if (m_rankingCounter[index] != null)
		{
			m_rankingCounter[index].SetActive(true);
		}

		// Ranks 1 to 3 use a dedicated icon and background and hide the counter, e.g. rank 2 gives
		// "Ranking_Icon_02" and "Button_Square_Ranking02".
		if (data.rank > 0 && data.rank <= 3)
		{
			m_rankIcon[index].gameObject.SetActive(true); ;
			m_rankIcon[index].spriteName = "Ranking_Icon_" + data.rank.ToString("D2");
			m_rankLabel[index].gameObject.SetActive(false);
			m_backgroundSprite[index].spriteName = "Button_Square_Ranking" + data.rank.ToString("D2");
			if (m_rankingCounter[index] != null)
			{
				m_rankingCounter[index].gameObject.SetActive(false);
			}
		}
		else if (data.rank == 0)
		{
			// Rank 0 shows "-" and the out-of-range text; a positive score at the end of this
			// method still replaces that text.
			m_rankIcon[index].gameObject.SetActive(false);
			m_rankLabel[index].gameObject.SetActive(true);
			m_rankLabel[index].text = "-";
			m_scoreLabel[index].text = UIManager.LocalizeKey("RANKING_OUT_OF_RANGE");

			if (data.self)
			{
				m_backgroundSprite[index].spriteName = "Button_Square_Ranking05";
			}
			else
			{
				m_backgroundSprite[index].spriteName = "Button_Square_Ranking04";
			}
		}
		else
		{
			m_rankIcon[index].gameObject.SetActive(false);
			m_rankLabel[index].gameObject.SetActive(true);
			// Negative ranks also reach this branch; "n0" adds group separators for the current
			// culture, e.g. 12345 becomes "12,345" with comma separators.
			m_rankLabel[index].text = data.rank.ToString("n0");
			if (data.self)
			{
				m_backgroundSprite[index].spriteName = "Button_Square_Ranking05";
			}
			else
			{
				m_backgroundSprite[index].spriteName = "Button_Square_Ranking04";
			}
		}

		if (data.self)
		{
			m_nickNameLabel[index].text = UIManager.LocalizeKey("USER_SELF");
		}
		else
		{
			m_nickNameLabel[index].text = data.nickName;
		}

		m_namePlate[index].spriteName = UserFrame.GetNameFrameSprite(data.frameId);

		if (data.score > 0)
		{
			// dispValue is looked up as a localization key for the score format, and "{0}" is used
			// as the fallback, which shows the bare number.
			string Format = UIManager.LocalizeKey(data.dispValue, "{0}");
			m_scoreLabel[index].text = string.Format(Format, data.score.ToString("n0"));
		}
	}
}
