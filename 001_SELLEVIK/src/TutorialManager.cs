using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The beginner's tutorial: its sequence of steps (sent to the server as the tutorial step), the
/// player's progress on the tutorial island (the tutorial path of the world map), the gachas and
/// notices the first sessions lead to, and the transfer-skill tutorial of its quest.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	// チュートリアルの流れ（値はサーバーへ送るステップ）
	public enum _SEQ_TUTORIAL
	{
		_SEQ_NONE = 0,
		_SEQ_GACHA_1 = 1,
		_SEQ_GACHA_4 = 4,
		_SEQ_SHOW_TAP_ARROW_ON_FIRST_QUEST = 7,
		_SEQ_CONNECT_WORLD = 8,
		_SEQ_PUZZLE_STEP_1_1 = 10,
		_SEQ_PUZZLE_STEP_2_1 = 11,
		_SEQ_PUZZLE_STEP_4_1 = 13,
		_SEQ_PUZZLE_STEP_END = 15,
		_SEQ_SHOW_TAP_ARROW_ON_SECOND_QUEST = 16,
		_SEQ_SHOW_TAP_ARROW_ON_SECOND_SINGLE_QUEST = 17,
		_SEQ_CONNECT_WORLD_2 = 18,
		_SEQ_PUZZLE_STEP_S2_1_1 = 20,
	}

	/// <summary>
	/// Points of the sequence the screens test against.
	/// </summary>
	public static class TUTORIAL_SEQ
	{
		/// <summary>
		/// From here the quest window's cursor points at the action icon.
		/// </summary>
		public const _SEQ_TUTORIAL ACTIONICON_READY = _SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_SECOND_QUEST;
	}

	// チュートリアル島の進捗（チュートリアルパスの進み）
	public enum ISLAND_PROGRESS
	{
		STAGE_1 = 1,
		STAGE_2,
		STAGE_3,
		STAGE_4,
		STAGE_5,
		STAGE_6,
		STAGE_7,
		STAGE_8,
		STAGE_9,
		STAGE_10,
	}

	private const string PREFS_GACHA20_BALLOON = "TUTO_GACHA20_BALLOON_DONE";
	private const string PREFS_70CP_INFO = "TUTO_70CP_INFO_SHOWN";
	private const string PREFS_ANNIVERSARY_INFO = "TUTO_ANNIVERSARY_INFO_SHOWN";
	private const string PREFS_MOVIE_GACHA_INFO = "TUTO_MOVIE_GACHA_INFO_SHOWN";
	private const string PREFS_TRANS_PARTY_MESSAGE = "TUTO_TRANS_PARTY_MESSAGE_SHOWN";
	private const string PREFS_TRANS_TUTORIAL_DONE = "TUTO_TRANS_TUTORIAL_DONE";

	private static TutorialManager s_instance = null;

	/// <summary>
	/// The second summon of the tutorial is to be played when the gacha screen opens.
	/// </summary>
	public static bool NeedSecondGachaPlay = false;

	/// <summary>
	/// Set when the tutorial's first summon was not found.
	/// </summary>
	public static bool isGachaMissing = false;

	/// <summary>
	/// The world map opens the friend invite once (after the tutorial).
	/// </summary>
	public static bool NeedOpenFriendinviteWorldMap = false;

	private static bool s_giantGachaPlay = false;

	private _SEQ_TUTORIAL m_sequence = _SEQ_TUTORIAL._SEQ_NONE;
	private bool m_sequenceRead = false;
	private bool m_isShowTransPartyMessage = false;

	public static TutorialManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SINGLETON::TutorialManager");
				s_instance = go.AddComponent<TutorialManager>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Drops the manager (back at the title); the next use reads the tutorial state afresh.
	/// </summary>
	public static void DestroyManager()
	{
		if (s_instance != null)
		{
			Destroy(s_instance.gameObject);
			s_instance = null;
		}
	}

	/// <summary>
	/// True while a manager exists and the player is in the tutorial (nothing is made to ask).
	/// </summary>
	public static bool IsTutorialExists()
	{
		return s_instance != null && s_instance.IsTutorial;
	}

	/// <summary>
	/// True while the tutorial leads the player from its battles back to the map (a manager in the
	/// tutorial's quest part).
	/// </summary>
	public static bool IsTutorialBridge()
	{
		return IsTutorialExists() && s_instance.Sequence >= _SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_FIRST_QUEST;
	}

	//------------------------------------------------------------------
	// state
	//------------------------------------------------------------------

	/// <summary>
	/// True while the player has not finished the tutorial.
	/// </summary>
	public bool IsTutorial
	{
		get { return masterDataManager.Instance.tutorialData.IsTutorial; }
	}

	/// <summary>
	/// The step of the tutorial now (first read from the server's tutorial step).
	/// </summary>
	public _SEQ_TUTORIAL Sequence
	{
		get
		{
			if (!m_sequenceRead)
			{
				m_sequenceRead = true;
				m_sequence = IsTutorial ? (_SEQ_TUTORIAL)masterDataManager.Instance.tutorialData.Step : _SEQ_TUTORIAL._SEQ_NONE;
			}
			return m_sequence;
		}
		set
		{
			m_sequenceRead = true;
			m_sequence = value;
		}
	}

	/// <summary>
	/// Moves to the next step of the sequence; with updateStep it is sent to the server too. Then
	/// onNext is called.
	/// </summary>
	public void NextSequence(Action onNext, bool updateStep)
	{
		Sequence = Neighbour(Sequence, 1);
		if (updateStep)
		{
			UpdateTutorialStep((int)Sequence, true);
		}
		if (onNext != null)
		{
			onNext();
		}
	}

	/// <summary>
	/// Goes back one step of the sequence (a summon cancelled in the tutorial).
	/// </summary>
	public void BackSequence()
	{
		Sequence = Neighbour(Sequence, -1);
	}

	private static _SEQ_TUTORIAL Neighbour(_SEQ_TUTORIAL sequence, int direction)
	{
		_SEQ_TUTORIAL[] steps = (_SEQ_TUTORIAL[])Enum.GetValues(typeof(_SEQ_TUTORIAL));
		int index = Array.IndexOf(steps, sequence);
		if (index < 0)
		{
			return sequence;
		}
		return steps[Mathf.Clamp(index + direction, 0, steps.Length - 1)];
	}

	/// <summary>
	/// Records the tutorial step and sends it to the server (with the next access when reserve).
	/// </summary>
	public void UpdateTutorialStep(int step, bool reserve)
	{
		masterDataManager.Instance.tutorialData.Step = step;
		APIAccessParameter param = new APIAccessParameter();
		param.m_nTutorialStep = step;
		if (reserve)
		{
			APIAgent.Instance.ReserveAccess(APIAccessId.ID.TUTORIAL_SET_STEP, param);
		}
		else
		{
			APIAgent.Instance.Access(APIAccessId.ID.TUTORIAL_SET_STEP, null, null, null, param);
		}
	}

	/// <summary>
	/// Ends the tutorial (its last summon is settled): recorded here and sent to the server.
	/// </summary>
	public void SetTutorialEnd()
	{
		masterDataManager.Instance.tutorialData.Status = TutorialData.STATUS.FINISH;
		Sequence = _SEQ_TUTORIAL._SEQ_NONE;
		APIAgent.Instance.ReserveAccess(APIAccessId.ID.TUTORIAL_END, new APIAccessParameter());
	}

	/// <summary>
	/// True while the tutorial's summon is paid with the mana it hands out.
	/// </summary>
	public bool IsTutorialMana { get; set; }

	/// <summary>
	/// Takes away the tutorial's pointers (the overlay's cursors) while the player waits.
	/// </summary>
	public void StopIdle()
	{
		GameObject overlay = UIManager.Internal != null ? UIManager.Internal.GetOverlay("TutorialOverlay", false) : null;
		TutorialOverlayManager tom = overlay != null ? overlay.GetComponent<TutorialOverlayManager>() : null;
		if (tom != null)
		{
			tom.HideCursors();
		}
	}

	/// <summary>
	/// Starts the tutorial at the title's end: its summon (the gacha screen) comes before the
	/// first download of the game's data; false after that download, when the tutorial goes on on
	/// the world map (the tutorial island), which the title opens.
	/// </summary>
	public bool StartTutorial()
	{
		if (ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.FIRST_DOWNLOAD_COMPLETE))
		{
			return false;
		}
		UIManager.ChangeScreen("ScreenGachaTop");
		return true;
	}

	/// <summary>
	/// Runs the first download of the game's data after the tutorial's summon (the title screen in
	/// its download-only mode).
	/// </summary>
	public void ExecTutorialDownload()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["DownloadOnly"] = true;
		UIManager.ChangeScreen("ScreenDownloadTitle", data);
	}

	//------------------------------------------------------------------
	// tutorial island
	//------------------------------------------------------------------

	/// <summary>
	/// How far the player has come on the tutorial island (the tutorial path's progress).
	/// </summary>
	public ISLAND_PROGRESS TutorialProgress
	{
		get { return (ISLAND_PROGRESS)WorldMapDataManager.Instance.GetProgress(WorldMapDataManager.PathType.TUTORIAL); }
	}

	/// <summary>
	/// The last stage (level or dungeon of the map) reached on the tutorial island (0: none).
	/// </summary>
	public int LatestStageId
	{
		get
		{
			MapPath path;
			if (!WorldMapDataManager.Instance.MapPaths.TryGetValue((int)WorldMapDataManager.PathType.TUTORIAL, out path))
			{
				return 0;
			}
			for (int progress = path.GetProgress(); progress >= 0; progress--)
			{
				MapObject mapObject = path.GetObjectAt(progress);
				if (mapObject != null && (mapObject.GetType() == MapObject.MapObjectType.LEVEL || mapObject.GetType() == MapObject.MapObjectType.DUNGEON))
				{
					return mapObject.GetID();
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// True while the player has not come past the tutorial island.
	/// </summary>
	public bool IsTutorialIsland
	{
		get { return TutorialProgress < ISLAND_PROGRESS.STAGE_10; }
	}

	/// <summary>
	/// True while the world map's notices wait (the tutorial island).
	/// </summary>
	public bool IsSkipPop
	{
		get { return IsTutorial || IsTutorialIsland; }
	}

	/// <summary>
	/// True while the evolution guide is hidden (the tutorial island).
	/// </summary>
	public bool IsHideEvoNavi()
	{
		return IsTutorialIsland;
	}

	/// <summary>
	/// Points the world map's focus at the stage with the dialog text, once the map is shown; then
	/// onEnd. False when there is no map to point at.
	/// </summary>
	public bool PlayFocusAnimation(int stageId, string dialogText, Action onEnd)
	{
		if (!WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
			return false;
		}
		TutorialOverlayManager tom = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		if (tom == null)
		{
			return false;
		}
		tom.ShowMessage(dialogText, TutorialOverlayManager.Middle, true);
		tom.OnTap = () =>
		{
			tom.HideBoard();
			if (onEnd != null)
			{
				onEnd();
			}
		};
		return true;
	}

	//------------------------------------------------------------------
	// gachas and notices of the first sessions
	//------------------------------------------------------------------

	/// <summary>
	/// True when the tutorial's second summon is still to be played.
	/// </summary>
	public static bool NeedSecondGacha()
	{
		return masterDataManager.Instance.tutorialGiantGachaId > 0
			&& !Instance.IsTutorial
			&& !DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.SecondGacha];
	}

	/// <summary>
	/// True while summons of the advertised (CM) gacha are left to the player.
	/// </summary>
	public static bool NeedCmGacha()
	{
		return masterDataManager.Instance.remainingCmGachaCnt > 0 && !Instance.IsTutorial;
	}

	/// <summary>
	/// The advertised gacha is played now (the gacha screen is opened for it).
	/// </summary>
	public static void SetGiantGachaPlay()
	{
		s_giantGachaPlay = true;
	}

	/// <summary>
	/// The advertised gacha has been played: one summon of it less.
	/// </summary>
	public void SetGachaSubStatus()
	{
		if (s_giantGachaPlay && masterDataManager.Instance.remainingCmGachaCnt > 0)
		{
			masterDataManager.Instance.remainingCmGachaCnt--;
		}
		s_giantGachaPlay = false;
	}

	/// <summary>
	/// True while the map's balloon for the 20-summon gacha is to show.
	/// </summary>
	public bool IsShowGacha20Balloon
	{
		get { return ElestPrefs.GetInt(PREFS_GACHA20_BALLOON) == 0; }
	}

	public void SetDoneGacha20Balloon()
	{
		ElestPrefs.SetInt(PREFS_GACHA20_BALLOON, 1);
		ElestPrefs.Save();
	}

	/// <summary>
	/// True while the map is to point at the 70-summon gacha's stage (its notice not yet shown).
	/// </summary>
	public bool IsPlayFocusAnimFor70Gacha()
	{
		return masterDataManager.Instance.cm70GachaInfoId > 0 && ElestPrefs.GetInt(PREFS_70CP_INFO) == 0;
	}

	/// <summary>
	/// Shows the 70-summon campaign's notice once; false when there is none to show.
	/// </summary>
	public bool Show70CpInfomation()
	{
		if (!IsPlayFocusAnimFor70Gacha())
		{
			return false;
		}
		if (!OpenInformation(masterDataManager.Instance.cm70GachaInfoId, null))
		{
			return false;
		}
		ElestPrefs.SetInt(PREFS_70CP_INFO, 1);
		ElestPrefs.Save();
		return true;
	}

	/// <summary>
	/// True while the anniversary gacha's notice is still to be shown.
	/// </summary>
	public bool CheckAnniversaryInfo
	{
		get { return masterDataManager.Instance.specialGachaOpenFlg && masterDataManager.Instance.dreamInformationId > 0 && ElestPrefs.GetInt(PREFS_ANNIVERSARY_INFO) == 0; }
	}

	/// <summary>
	/// Shows the anniversary gacha's notice once, then onClose; false (onClose not called) when
	/// there is none to show.
	/// </summary>
	public bool OpenAnniversaryInfo(Action onClose)
	{
		if (!CheckAnniversaryInfo || !OpenInformation(masterDataManager.Instance.dreamInformationId, onClose))
		{
			return false;
		}
		ElestPrefs.SetInt(PREFS_ANNIVERSARY_INFO, 1);
		ElestPrefs.Save();
		return true;
	}

	/// <summary>
	/// Shows the movie gacha's notice (its information id, the MOVIE_GACHA_INFO_ID constant) once,
	/// then onClose; false when there is none to show.
	/// </summary>
	public bool OpenMovieGachaInfo(Action onClose)
	{
		ConstantNumberTable.ConstantNumberData infoId = MasterDataAssets.GetConstantNumber("MOVIE_GACHA_INFO_ID");
		if (!masterDataManager.Instance.specialMovieGachaOpenFlg || infoId == null || ElestPrefs.GetInt(PREFS_MOVIE_GACHA_INFO) != 0)
		{
			return false;
		}
		if (!OpenInformation(infoId.Value, onClose))
		{
			return false;
		}
		ElestPrefs.SetInt(PREFS_MOVIE_GACHA_INFO, 1);
		ElestPrefs.Save();
		return true;
	}

	private static bool OpenInformation(int informationId, Action onClose)
	{
		informationListItem[] items = masterDataManager.Instance.userEtcData.informationListItems;
		for (int i = 0; items != null && i < items.Length; i++)
		{
			if (items[i] != null && items[i].InformationId == informationId)
			{
				Dictionary<string, object> data = new Dictionary<string, object>();
				data["infoItem"] = items[i];
				UIManager.ShowModal("ModalNewsInfo", data, (result) =>
				{
					if (onClose != null)
					{
						onClose();
					}
				});
				return true;
			}
		}
		return false;
	}

	//------------------------------------------------------------------
	// transfer-skill tutorial
	//------------------------------------------------------------------

	/// <summary>
	/// True while the transfer-skill tutorial's quest is still to be played.
	/// </summary>
	public bool NeedTransSkillTutorial()
	{
		return masterDataManager.Instance.transSkillTutorialStageId > 0 && !IsTutorial && ElestPrefs.GetInt(PREFS_TRANS_TUTORIAL_DONE) == 0;
	}

	/// <summary>
	/// True when another quest's window is to remind the player of the transfer-skill tutorial
	/// (once).
	/// </summary>
	public bool NeedPopupTransTutorialPartyMessage()
	{
		return NeedTransSkillTutorial() && ElestPrefs.GetInt(PREFS_TRANS_PARTY_MESSAGE) == 0;
	}

	/// <summary>
	/// Shows the reminder of the transfer-skill tutorial over the quest window (once).
	/// </summary>
	public void PopupTransTutorialPartyMessage()
	{
		ElestPrefs.SetInt(PREFS_TRANS_PARTY_MESSAGE, 1);
		ElestPrefs.Save();
		ShowTransPartyMessage();
	}

	/// <summary>
	/// The transfer-skill tutorial's quest starts: it is done from now on, and its party message
	/// shows until the player taps it away.
	/// </summary>
	public void SetupTransTutorialPartyMessage()
	{
		ElestPrefs.SetInt(PREFS_TRANS_TUTORIAL_DONE, 1);
		ElestPrefs.Save();
		ShowTransPartyMessage();
	}

	private void ShowTransPartyMessage()
	{
		TutorialOverlayManager tom = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		if (tom == null)
		{
			return;
		}
		m_isShowTransPartyMessage = true;
		tom.ShowMessage(UIManager.LocalizeKey("TRANS_TUTORIAL_PARTY_MESSAGE"), TutorialOverlayManager.Middle, true);
		tom.OnTap = () =>
		{
			tom.HideBoard();
			m_isShowTransPartyMessage = false;
		};
	}

	public bool IsShowTransTutorialPartyMessage()
	{
		return m_isShowTransPartyMessage;
	}

	/// <summary>
	/// True when the player's first party holds the monster the transfer-skill tutorial asks for
	/// (the TRANS_TUTORIAL_MONSTER_ID constant).
	/// </summary>
	public bool TransTutorialMonserCheck()
	{
		ConstantNumberTable.ConstantNumberData monster = MasterDataAssets.GetConstantNumber("TRANS_TUTORIAL_MONSTER_ID");
		if (monster == null)
		{
			return true;
		}
		return masterDataManager.Instance.userMonster.getMonsterByCategory(masterDataManager.Instance.getMonsterMasterData(monster.Value).MonsterCategoryId) != null;
	}

	/// <summary>
	/// Takes the tutorial's marks (the overlay) off the world map when it is left.
	/// </summary>
	public void DeactivateTransMapEvent()
	{
		m_isShowTransPartyMessage = false;
		UIManager.CloseOverlay("TutorialOverlay");
	}
}
