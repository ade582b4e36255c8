/*
 * Shown when another player, identified by a host user code, calls this player to a multiplayer
 * stage. Initialize sets the returned "Response" to "cancel", hides every section and disables the
 * timed buttons for a time set in master data. It then uses GuildManager's cached caller data when
 * the user codes match, or requests it from the server with one retry. CB_RequestHostOK fills in
 * the caller's profile and shows an ordeal stage, a normal stage or the no-stage view. Accepting
 * sets "Response" to "success" and closes. Hide is refused while the request is pending and clears
 * the cached caller data when it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupGuildMemberCalled : UIWindow
{
	/// <summary>
	/// Key for the host user code in the Initialize data; the value is cast to string.
	/// </summary>
	public const string INITKEY_USERCODE = "HostUserCode";

	[SerializeField] [Header("ControlActive")] GameObject m_userInfoRoot;
	[SerializeField] GameObject m_noStage;
	[SerializeField] GameObject m_stageRoot;
	[SerializeField] GameObject m_normalStageRoot;
	[SerializeField] GameObject m_ordealStageRoot;
	[SerializeField] GameObject[] m_difficultyBGs;
	[SerializeField] UILabel m_difficultyLabel;
	[SerializeField] GameObject[] m_timerDisableBtns;

	[Header("SetUserIcon")]
	[SerializeField] UITexture m_MonsterIcon;
	[SerializeField] UISprite m_MonsterBorder;
	[SerializeField] UISprite m_MonsterAwake;
	[SerializeField] UISprite m_ArenaIcon;
	[SerializeField] UISprite m_userNameFrame;
	[SerializeField] UISprite m_titleSprite;
	[SerializeField] UITexture m_titleSubTexture;
	[SerializeField] UILabel m_titleLabel;

	[Header("SetUserText")]
	[SerializeField] UILabel m_NameValue;
	[SerializeField] UILabel m_RankValue;

	[Header("SetOrdealQuest")]
	[SerializeField] UILabel m_ordQuestNameLabel;
	[SerializeField] UISprite m_ordMonsterAttributeSprite;
	[SerializeField] UITexture m_ordMonsterIcon;
	[SerializeField] UISprite m_ordMonsterBorder;

	[Header("SetNormalQuest")]
	[SerializeField] UILabel m_norQuestAreaNameLabel;
	[SerializeField] UILabel m_norQuestNameLabel;
	[SerializeField] UISprite m_norQuestAttributeSprite;


	/// <summary>
	/// isWaitAPI is set while the caller request is in flight and blocks the buttons and Hide;
	/// isLock is set while the boss hint popup is open.
	/// </summary>
	bool isWaitAPI = false;
	bool isLock    = false;

	WorldStageMasterData m_worldStageData = null;


	string m_hostUserCode = string.Empty;
	int m_stageId = -1;

	/// <summary>
	/// Allows one retry: the first failure drops this to 0 and sends again, and a second failure
	/// closes the popup.
	/// </summary>
	int m_retryAPIcnt = 1;

	GuildManager GM {	get { do {return Singleton<GuildManager>.Instance;} while(false); }

	}
	//---------------------//

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// Defaults to "cancel", so any close other than BtnAcceptJoin reports "cancel".
		AddToReturnData("Response", "cancel"); // 入室確認ポップアップが閉じたときに処理を続行するか

		if (data != null && data.ContainsKey(INITKEY_USERCODE)) {
			m_hostUserCode = (string)data[INITKEY_USERCODE];
		}

		// Without a host code the popup closes at once; isWaitAPI is still false here, so Hide
		// goes through.
		if (string.IsNullOrEmpty(m_hostUserCode)) {
			Debug.LogError("HostUserCode is nullempty");
			Hide();
			return;
		}
		if (m_userInfoRoot != null) {
			m_userInfoRoot.SetActive(false);
		}
		if (m_normalStageRoot != null) {
			m_normalStageRoot.SetActive(false);
		}
		if (m_ordealStageRoot != null) {
			m_ordealStageRoot.SetActive(false);
		}

		float tTimerSec = BROTHER_CALLED_POPUP_DISBUTTON_SEC();
		StartCoroutine( WaitDisableEnd (tTimerSec) );
		SetTimerDisableButtons(true);

		BrotherCallerData tBrotherCallerData = GM.GetBrotherCallerData();
		// The cached caller data is reused only when its user code matches; otherwise it is
		// fetched from the server.
		if (tBrotherCallerData == null || !m_hostUserCode.Equals(tBrotherCallerData.UserCode)) {
			DoAPIGetCaller();
		} else {
			CB_RequestHostOK();
		}
	}
	private void DoAPIGetCaller()
	{
		UIManager.ShowOverlay ("Spinner", null, null);
		isWaitAPI = true;
		// The host code is given to GuildManager before the access call, which itself takes no
		// parameters.
		GM.requestUserCode = m_hostUserCode;
		APIAgent.Instance.Access(APIAccessId.ID.BROTHER_GET_MULTI_CALLER, this, "CB_RequestHostOK", "CB_RequestHostFAIL");
	}
	private IEnumerator WaitDisableEnd(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		SetTimerDisableButtons(false);
	}
	private void SetTimerDisableButtons(bool isDisable)
	{
		// A null array or null entries are skipped.
		if (m_timerDisableBtns == null) {
			return;
		}
		for (int i = 0, max = m_timerDisableBtns.Length; i < max; i++) {
			if (m_timerDisableBtns[i] == null) {
				continue;
			}
			UIUtil.SetDisableButton(m_timerDisableBtns[i], isDisable);
		}
	}

	/// <summary>
	/// A static cache shared by every instance of this popup; a negative value means the constant
	/// has not been read yet.
	/// </summary>
	private static float s_disableButtonTimerSec = -1.0f;
	private float BROTHER_CALLED_POPUP_DISBUTTON_SEC()
	{
		// Once set, the value is returned without reading master data again. For example, 1500 ms
		// gives 1.5 s, and a missing constant gives 2 s.
		if (0.0f <= s_disableButtonTimerSec) {
			return s_disableButtonTimerSec;
		}
		var tConstData = MasterDataAssets.GetConstantNumber("BROTHER_CALLED_POPUP_DISBUTTON_MSEC");
		if (tConstData == null) {
			s_disableButtonTimerSec = 2.0f;
		} else {
			int tSetup = tConstData.Value;
			s_disableButtonTimerSec = (float)tSetup / 1000.0f; // ms -> sec変換
		}
		return s_disableButtonTimerSec;
	}

	public void BtnShowAdventHint()
	{
		// Ignored while the caller data is loading or the hint popup is already open.
		if (isWaitAPI || isLock) {
			return;
		}
		isLock = true;

		Dictionary<string, object> tAdventParam = new Dictionary<string, object>();
		tAdventParam.Add("stageId", m_stageId);
		// The lock is released when the hint popup returns, whatever it returns.
		UIManager.ShowModal("PopupAdventBossCapture", tAdventParam, (result) =>
		{
			isLock = false;
		});
	}

	public void BtnAcceptJoin()
	{
		// Accepting is blocked while the data loads or the hint popup is open.
		if (isWaitAPI || isLock) {
			return;
		}

		AddToReturnData("Response", "success");

		Hide();
	}

	public override void Hide ()
	{
		// Closing is refused while the caller request is in flight.
		if (isWaitAPI) {
			return;
		}

		// The cached caller data is cleared on every close that gets past the wait check.
		GM.ClearBrotherCallerData();

		base.Hide();
	}

	public void CB_RequestHostOK()
	{
		UIManager.CloseOverlay ("Spinner");
		isWaitAPI = false;

		var tBrotherCaller = GM.GetBrotherCallerData();
		// The quest counts as invalid unless caller data exists and its room data is not empty.
		bool tIsInvalidQuest = true;
		if(tBrotherCaller != null) {
			tIsInvalidQuest = tBrotherCaller.IsRoomDataEmpty;
			m_stageId = tBrotherCaller.StageId;

			// ユーザー情報の表示
			if (m_userInfoRoot != null) {
				// アイコンなど
				monsterMasterData tLeadMonsterData = masterDataManager.Instance.getMonsterMasterData(tBrotherCaller.LeadMonsterId);
				MonsterManager.SetMonsterIconTexture(tLeadMonsterData.MonsterId, m_MonsterIcon);
				// The awake border uses the lead monster's attribute only when that monster is
				// awake; otherwise attribute 0 is passed.
				MonsterManager.SetMonsterBorderTexture(tBrotherCaller.IsLeadMonsterAwake ? tLeadMonsterData.Attribute : 0, m_MonsterBorder, m_MonsterAwake);
				PvPUserClassInfo.SetupClassIcon(m_ArenaIcon, tBrotherCaller.ArenaClassId);
				// 基本テキスト
				m_NameValue.text = tBrotherCaller.Nickname;
				m_RankValue.text = tBrotherCaller.Level.ToString();
				// フレーム
				m_userNameFrame.spriteName = UserFrame.GetNameFrameSprite(tBrotherCaller.FrameId);
				// 称号
				UserTitle.SetupTitle(m_titleLabel, m_titleSprite, m_titleSubTexture, tBrotherCaller.TitleId);
				// ユーザー情報の表示
				m_userInfoRoot.SetActive(true);
			}
		}

		if (tIsInvalidQuest == false)
		{
			// A stage id missing from master data is logged and handled like no quest.
			m_worldStageData = masterDataManager.Instance.getWorldStageMasterData( m_stageId );
			if (m_worldStageData == null) {
				Debug.LogError("BCalled worldstagedata is null stageId:" + m_stageId);
				tIsInvalidQuest = true;
			} else if (m_worldStageData.Type == (int)WorldStageMasterData.STAGE_TYPE.ORDEAL) {
				if (m_ordealStageRoot != null) {
					// テキストのラベルの文言を作成
					SetDifficulty(m_worldStageData.difficulty);
					if (m_ordQuestNameLabel != null) {
						m_ordQuestNameLabel.text = m_worldStageData.Name;
					}
					if (m_ordMonsterBorder != null) {
						MonsterManager.SetMonsterBorderTexture(0, m_ordMonsterBorder);
					}
					if (m_ordMonsterIcon != null) {
						MonsterManager.SetMonsterIconTexture(m_worldStageData.bossMonsterID, m_ordMonsterIcon);
					}
					if (m_ordMonsterAttributeSprite != null) {
						monsterMasterData tMMD = masterDataManager.Instance.getMonsterMasterData(m_worldStageData.bossMonsterID);
						if (tMMD != null) {
							MonsterManager.SetAttributeSprite(tMMD.Attribute, m_ordMonsterAttributeSprite, 0);
						}
					}
					m_ordealStageRoot.SetActive(true);
				}
			} else {
				if (m_normalStageRoot != null) {
					if (m_norQuestAreaNameLabel != null) {
						var tWorldAreaData = MasterDataAssets.GetWorldArea( m_worldStageData.WorldAreaID );
						if (tWorldAreaData != null) {
							m_norQuestAreaNameLabel.text = tWorldAreaData.Name;
						}
					}
					if (m_norQuestNameLabel != null) {
						m_norQuestNameLabel.text = m_worldStageData.Name;
					}
					if (m_norQuestAttributeSprite != null) {
						int tAttribute = DataAgent.Instance.GetAttr( m_stageId );
						MonsterManager.SetAttributeSprite(tAttribute, m_norQuestAttributeSprite, 0);
					}
					m_normalStageRoot.SetActive(true);
				}
			}
		}

		// With no valid quest both stage sections are hidden and the no-stage view is shown.
		if (tIsInvalidQuest)
		{
			// クエストなし(もしくは表示不能なクエストがbCallから飛んでいる)
			if (m_ordealStageRoot != null) {
				m_ordealStageRoot.SetActive(false);
			}
			if (m_normalStageRoot != null) {
				m_normalStageRoot.SetActive(false);
			}
			if (m_noStage != null) {
				m_noStage.SetActive(true);
			}
		}
	}

	public void CB_RequestHostFAIL()
	{
		UIManager.CloseOverlay ("Spinner");
		isWaitAPI = false;
		// Retries run out after one resend; the next failure closes the popup.
		if (m_retryAPIcnt <= 0) {
			Hide();
			return;
		}
		--m_retryAPIcnt;
		DoAPIGetCaller();
	}

	private void SetDifficulty(int difficulty)
	{
		string difficultyStr = string.Empty;
		const int DIFFICULTY_MAX = 3;
		// At least three background objects are needed; otherwise the error is logged and the
		// difficulty display is left as it was.
		if (m_difficultyBGs.Length < DIFFICULTY_MAX) {
			Debug.LogError("m_difficultyBGs.Length error:" + m_difficultyBGs.Length);
			return;
		}
		int tIdx;
		// Difficulty 1 uses background 0 and difficulty 3 uses background 2; any other value, 2 or
		// 0 included, uses background 1 with the middle text.
		switch (difficulty) {
		case 1:
			difficultyStr = UIManager.LocalizeKey("LOBI_META_DIFF_01");
			tIdx = 0;
			break;
		case 3:
			difficultyStr = UIManager.LocalizeKey("LOBI_META_DIFF_03");
			tIdx = 2;
			break;
		default:
			difficultyStr = UIManager.LocalizeKey("LOBI_META_DIFF_02");
			tIdx = 1;
			break;
		}
		difficultyStr = difficultyStr.ToUpper ();
		// Exactly the chosen background is shown and the other two are hidden.
		for (int iBGIdx = 0; iBGIdx < DIFFICULTY_MAX; iBGIdx++) {
			if (m_difficultyBGs [iBGIdx] != null) {
				m_difficultyBGs [iBGIdx].SetActive (iBGIdx == tIdx);
			}
		}
		if (m_difficultyLabel != null) {
			m_difficultyLabel.text = difficultyStr;
		}
	}
}
