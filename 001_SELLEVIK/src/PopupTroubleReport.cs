/*
 * Shows a multiplayer report popup with up to three reportable players from
 * MultiplayerSystem.Instance.ReportUserDict, a set of reason buttons and a submit button. Player
 * rows and reasons work as two separate single-select toggles through OnReportUser and
 * OnReportText. The reason buttons become clickable only after a player is picked. The submit
 * button also needs a reason. OnReport turns the chosen player's ReportUserInfo into a JSON
 * fragment and sends it through APIAgent, and isLock blocks back, selection and submit until
 * ReportSccess or ReportError runs. On success a message modal appears, and its callback clears
 * the stored report data and hides the popup with Report=success in the return data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/**
 * \~japanese-en
 * \ru通報ポップアップスクリプト
 */
public class PopupTroubleReport : UIWindow
{
	// externalized object properties
	[SerializeField] private UILabel m_reportLabel = null;
	[SerializeField] private UISprite m_report = null;
	[SerializeField] private UITweener m_reportSubTween = null;
	[SerializeField] private UILabel m_reportTitleSubLabel = null;
	[SerializeField] private UITweener m_reportTitleSubTween = null;
	/// <summary>
	/// m_UserContainObjs[i] is the slot holding the TroubleUser for row i, and
	/// m_reportClickedObjs[i] is the highlight for reason i. The inline array sizes are replaced by
	/// whatever the inspector serializes.
	/// </summary>
	[SerializeField] private UnityEngine.GameObject[] m_UserContainObjs = new UnityEngine.GameObject[3];
	[SerializeField] private UISprite[] m_reportSprite = new UISprite[3];
	[SerializeField] private UnityEngine.GameObject[] m_reportClickedObjs = new UnityEngine.GameObject[3];

	// members
	private List<TroubleUser> m_TroubleUserList;
	/// <summary>
	/// Selected player row, or -1 for none; OnReport uses it to index m_TroubleUserList.
	/// </summary>
	private int m_nowSelectIndex = -1;
	/// <summary>
	/// Selected reason, or -1 for none; OnReport sends it plus one as blockCause.
	/// </summary>
	private int m_selectReportIndex = -1;
	/// <summary>
	/// Set while the block request is in flight; only ReportSccess or ReportError clear it.
	/// </summary>
	private bool isLock = false;

	/**
	 * \~japanese-en
	 * \ru初期化
	 * \~japanese-end
	 * \param data [in] IN/OUTパラメータ(拡張用)
	 * \param cb [in] 選択結果の通知を受取るデリゲート
	 */
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		// 親クラスのメソッドを呼び出し
		base.Initialize(data, cb);

		m_TroubleUserList = new List<TroubleUser>();

		for(int index = 0; index < m_UserContainObjs.Length; index++) {
			// Each container must carry a TroubleUser component. The list keeps the container's
			// index, so one index addresses both the container and its TroubleUser.
			TroubleUser troubleUser = m_UserContainObjs[index].GetComponent<TroubleUser>();
			
			m_TroubleUserList.Add(troubleUser);
			
			m_UserContainObjs[index].SetActive( false );
		}
		
		// Rows are filled in dictionary enumeration order and filling stops when the slots run
		// out. With five reportable users, only the first three enumerated get a row.
		int i = 0;
		foreach(int key in MultiplayerSystem.Instance.ReportUserDict.Keys) {
			if(i >= m_UserContainObjs.Length) {
				break;
			}
			
			// objをアクティブにする
			m_UserContainObjs[i].SetActive(true);
			
			m_TroubleUserList[i].Init(MultiplayerSystem.Instance.ReportUserDict[key]);
			
			i++;
		}
		
		// Reasons and the submit button start unclickable; OnReportUser enables them once a player
		// is chosen.
		foreach(UISprite spr in m_reportSprite) {
			if(spr.collider != null) {
				spr.collider.enabled = false;
			}
		}
		
		if(m_report.collider != null) {
			m_report.collider.enabled = false;
		}
		
		m_reportTitleSubTween.enabled = true;
		
	}
	/**
	 * \~japanese-en
	 * \ru戻るボタン押下
	 * \~japanese-end
	 */
	public override void OnBack()
	{
		if(isLock) {
			return;
		}
		
		base.OnBack();
	}

	/**
	 * \~japanese-en
	 * \ru通報ユーザーボタン押下
	 * \~japanese-end
	 * \param _index ユーザークリックインデックス
	 */
	public void OnReportUser(int _index)
	{
		if(isLock) {
			return;
		}
		
		// Tapping the selected row deselects it, and tapping another row selects it. Every other
		// row is switched off either way, so at most one row is active.
		for(int i = 0; i < m_UserContainObjs.Length; i++) {
			if(i == _index) {
				// Deselecting greys out and disables the reasons and the submit button.
				// m_selectReportIndex is kept, so picking a player again restores the submit
				// button without choosing a reason again.
				if(m_nowSelectIndex == _index) {
					m_nowSelectIndex = -1;
					m_TroubleUserList[i].ChangeActive(false);
					
					foreach(UISprite spr in m_reportSprite) {
						spr.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
						if(spr.collider != null) {
							spr.collider.enabled = false;
						}
					}
					
					m_reportLabel.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
					m_reportSubTween.enabled = false;
					
					m_report.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
					if(m_report.collider != null) {
						m_report.collider.enabled = false;
					}
					
					m_reportTitleSubTween.enabled = true;
					
				} else {
					m_nowSelectIndex = _index;
					m_TroubleUserList[i].ChangeActive(true);
					
					foreach(UISprite spr in m_reportSprite) {
						spr.color = Color.white;
						if(spr.collider != null) {
							spr.collider.enabled = true;
						}
					}
					
					m_reportLabel.color = Color.white;
					m_reportSubTween.enabled = true;
					
					// Submit is re-enabled only if a reason is already chosen; otherwise
					// OnReportText enables it later.
					if(m_selectReportIndex >= 0) {
						m_report.color = Color.white;
						if(m_report.collider != null) {
							m_report.collider.enabled = true;
						}
					}
					
					m_reportTitleSubLabel.color = Color.white;
					m_reportTitleSubTween.enabled = false;
					
				}
				
			} else {
				m_TroubleUserList[i].ChangeActive(false);
			}
		}
		
	}
	
	/**
	 * \~japanese-en
	 * \ru通報テキストボタン押下
	 * \~japanese-end
	 * \param _index テキストクリックインデックス
	 */
	public void OnReportText(int _index)
	{
		if(isLock) {
			return;
		}
		
		// Same toggle pattern as OnReportUser, over the reason highlights. Choosing a reason
		// enables submit directly, and OnReport still ignores the press when no player is
		// selected.
		for(int i = 0; i < m_reportClickedObjs.Length; i++) {
			if(i == _index) {
				if(m_selectReportIndex == _index) {
					m_selectReportIndex = -1;
					m_reportClickedObjs[i].SetActive(false);
					
					m_report.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
					if(m_report.collider != null) {
						m_report.collider.enabled = false;
					}
					
				} else {
					m_selectReportIndex = _index;
					m_reportClickedObjs[i].SetActive(true);
					
					m_report.color = Color.white;
					if(m_report.collider != null) {
						m_report.collider.enabled = true;
					}
					
				}
				
			} else {
				m_reportClickedObjs[i].SetActive(false);
			}
		}
		
	}
	
	/**
	 * \~japanese-en
	 * \ru通報ボタン押下
	 * \~japanese-end
	 */
	public void OnReport()
	{
		// Both a player and a reason are required. The lock is taken before the request is built,
		// so a second tap cannot send a duplicate.
		if(m_nowSelectIndex < 0 || m_selectReportIndex < 0) {
			return ;
		}
		
		if(isLock) {
			return ;
		}
		isLock = true;

		// addFlag puts a comma before every present coreDamage entry except the first. For
		// example, if only COLOR_CHANGE=3 and HEAL_DOWN=1 are recorded, the output is
		// "coreDamage":{"change":3,"heal":1}. With none recorded it is "coreDamage":{}.
		bool addFlag = false;
		
		APIAccessParameter accessParam = new APIAccessParameter();
		StringBuilder request = new StringBuilder();
		// The selected row's UserID is used as the ReportUserDict key, so it must equal a key in
		// that dictionary or the indexer throws.
		MultiplayerSystem.ReportUserInfo rui = MultiplayerSystem.Instance.ReportUserDict[m_TroubleUserList[m_nowSelectIndex].UserID];
		
		// coreDamage
		request.Append("\"coreDamage\":{");
		if(rui.CoreDamage.ContainsKey((int)CORE_IRREGULAR_TYPE.ATTACK_UP)) {
			if(addFlag) {
				request.Append(",");
			}
			addFlag = true;
			request.Append("\"attack\":");
			request.Append(rui.CoreDamage[(int)CORE_IRREGULAR_TYPE.ATTACK_UP]);
		}
		if(rui.CoreDamage.ContainsKey((int)CORE_IRREGULAR_TYPE.COLOR_CHANGE)) {
			if(addFlag) {
				request.Append(",");
			}
			addFlag = true;
			request.Append("\"change\":");
			request.Append(rui.CoreDamage[(int)CORE_IRREGULAR_TYPE.COLOR_CHANGE]);
		}
		if(rui.CoreDamage.ContainsKey((int)CORE_IRREGULAR_TYPE.DEFENSE_DOWN)) {
			if(addFlag) {
				request.Append(",");
			}
			addFlag = true;
			request.Append("\"defense\":");
			request.Append(rui.CoreDamage[(int)CORE_IRREGULAR_TYPE.DEFENSE_DOWN]);
		}
		if(rui.CoreDamage.ContainsKey((int)CORE_IRREGULAR_TYPE.HEAL_DOWN)) {
			if(addFlag) {
				request.Append(",");
			}
			addFlag = true;
			request.Append("\"heal\":");
			request.Append(rui.CoreDamage[(int)CORE_IRREGULAR_TYPE.HEAL_DOWN]);
		}
		if(rui.CoreDamage.ContainsKey((int)CORE_IRREGULAR_TYPE.ATTACK_FIX)) {
			if(addFlag) {
				request.Append(",");
			}
			addFlag = true;
			request.Append("\"rock\":");
			request.Append(rui.CoreDamage[(int)CORE_IRREGULAR_TYPE.ATTACK_FIX]);
		}
		if(rui.CoreDamage.ContainsKey((int)CORE_IRREGULAR_TYPE.SKILL_SEAL)) {
			if(addFlag) {
				request.Append(",");
			}
			addFlag = true;
			request.Append("\"silent\":");
			request.Append(rui.CoreDamage[(int)CORE_IRREGULAR_TYPE.SKILL_SEAL]);
		}
		if(rui.CoreDamage.ContainsKey((int)CORE_IRREGULAR_TYPE.PIECE_DELETE)) {
			if(addFlag) {
				request.Append(",");
			}
			addFlag = true;
			request.Append("\"antiPiece\":");
			request.Append(rui.CoreDamage[(int)CORE_IRREGULAR_TYPE.PIECE_DELETE]);
		}
		request.Append("}");
		
		// blockCause
		request.Append(",\"blockCause\":");
		// The reason index is sent one-based: the second reason (index 1) sends 2.
		request.Append((m_selectReportIndex + 1));
		// blockUserId
		request.Append(",\"blockUserId\":");
		request.Append(rui.UserID);
		// delConfusionPiece
		request.Append(",\"delConfusionPiece\":");
		request.Append(rui.ConfusionDeleteNum);
		// delPoisonPiece
		request.Append(",\"delPoisonPiece\":");
		request.Append(rui.PoisonDeleteNum);
		// noMoveTurn
		request.Append(",\"noMoveTurn\":");
		request.Append(rui.NoOperateTurn);
		// totalMoveTurn
		request.Append(",\"totalMoveTurn\":");
		request.Append(rui.GrossOperateTurn);
		// stageId
		request.Append(",\"worldStageId\":");
		request.Append(rui.stageID);
		// roomId
		request.Append(",\"roomId\":");
		request.Append(rui.RoomID);
		
		// The body has no outer braces. It is stored as the value under the MULTI_PLAY_USER_BLOCK
		// request name.
		Dictionary<string, string> reqdic = new Dictionary<string, string>();
		
		reqdic.Add(MultiplayerBridgeCode.RequestID2String(APIRequest.REQUEST_ID.MULTI_PLAY_USER_BLOCK), request.ToString());

		accessParam.m_oDictRequest = reqdic;
		
		// The results come back through the methods passed here by name as strings, so these
		// strings must keep matching ReportSccess and ReportError.
		APIAgent.Instance.Access( APIAccessId.ID.MULTI_PLAY_USER_BLOCK , this ,
							   	   "ReportSccess", "ReportError", accessParam , false  );
	}
	/**
	 * \~japanese-en
	 * \ru通報成功
	 * \~japanese-end
	 */
	private void ReportSccess() {
		// Unlock first. The popup stays open behind the modal until the modal's callback hides it.
		isLock = false;
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Title", UIManager.LocalizeTitleKey("MULTI_TROBLE_REPORT"));
		data.Add("Message", UIManager.LocalizeKey("MULTI_TROBLE_REPORT"));

		UIManager.ShowModal("ModalMessage", data,
			delegate(Dictionary<string, object> res) {
				// Clearing the report data and hiding happen only when the modal returns its
				// result.
				MultiplayerSystem.Instance.ResetReportUserInfo();
				AddToReturnData("Report", "success");
				Hide();
		}, false);
	}
	/**
	 * \~japanese-en
	 * \ru通報失敗
	 * \~japanese-end
	 */
	private void ReportError() {
		// Only releases the lock. Selections stay as they were, so the user can submit again.
		isLock = false;
	}
}
