using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_EDITOR
#endif
using UnityEngine.UI;
//--------------------------------------------------------------
// バトル画面
//--------------------------------------------------------------
public partial class battleMain : MonoBehaviour
{
	//--------------------------------------------------------------
	// バトルのデータ
	//--------------------------------------------------------------
	public battleMultiData BattleMultiData {
		get { return battleMultiData; }
	}

	//--------------------------------------------------------------
	// マルチプレイかの確認
	//--------------------------------------------------------------
	private bool isMultiMode() {
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------
	// マルチプレイのターン情報設置
	//--------------------------------------------------------------
	private void setMultiPlayerTurnInfo() {
		bool smallMode = true;
		GameObject infoObject;
		if (battleMultiData.multiMemberInfoList.Count == 4) {
			infoObject = multiPlayerTurnInfoObject.transform.FindChild("ex_4player").gameObject;
			smallMode = true;
		}
		else if (battleMultiData.multiMemberInfoList.Count == 3) {
			infoObject = multiPlayerTurnInfoObject.transform.FindChild("ex_4player").gameObject;
			smallMode = true;
		}
		else if (battleMultiData.multiMemberInfoList.Count == 2) {
			infoObject = multiPlayerTurnInfoObject.transform.FindChild("ex_4player").gameObject;
		}
		else {
			infoObject = multiPlayerTurnInfoObject.transform.FindChild("ex_4player").gameObject;
		}
		// プレイヤー名表示
		for (int i = 0; i < 4; i++) {
			GameObject infoBgObject = infoObject.transform.FindChild("TurnInfoBg" + (i + 1)).gameObject;
			// 名前
			multiPlayerInfoName[i] = infoBgObject.transform.FindChild("UserName").gameObject;
			
			// 兄弟ボーナスアイコン
			GameObject brotherIconObject = infoBgObject.transform.FindChild("BrotherIcon").gameObject;
			brotherIconObject.SetActive(false);
			
			if (i < battleMultiData.multiMemberInfoList.Count) {
				string nickName = "";

				// 自分のことは名前を出す
				if (battleMultiData.multiUserId == battleMultiData.multiMemberInfoList[i].id) {
					nickName = UIManager.LocalizeKey("MULTI_PLAYER_NAME");
				}
				// 自分がプレイ中の他プレイヤ名前
				else {
					nickName = MultiplayerSystem.Game.GetNickName(battleMultiData.multiMemberInfoList[i].id);
				}
				
				if (nickName != null) {
					// 名前のサイズ調整
					if (smallMode && nickName.Length > 7) {
						nickName = nickName.Substring(0, 7) + UIManager.LocalizeKey("MULTI_PLAYER_NAME_OVER_STRING");
					}
					multiPlayerInfoName[i].GetComponent<UILabel>().text = nickName;
				}
				else {
					multiPlayerInfoName[i].GetComponent<UILabel>().text = "";
				}

				// 兄弟ボーナスアイコン
				if (masterDataManager.Instance.battleData.battleInfo.BrotherAbility > 0) {
					// 各自判断
					int trgId = battleMultiData.multiMemberInfoList[i].id;
					if (trgId == MultiplayerBridgeCode.GetUserIDFromGame()) {
						// 自分
						if (MultiplayerSystem.Lobby.HasMyBrother()) {
							brotherIconObject.SetActive(true);
						}
					} else {
						if (MultiplayerSystem.Lobby.IsMyBrother(battleMultiData.multiMemberInfoList[i].id)) {
							brotherIconObject.SetActive(true);
						}
					}
				}
			}
			else {
				string noplayer = UIManager.LocalizeKey("MULTI_PLAYER_NO_USER");
				multiPlayerInfoName[i].GetComponent<UILabel>().text = noplayer;
				multiPlayerInfoName[i].GetComponent<UILabel>().color = Util.convertColor(100.0f, 100.0f, 100.0f, 255.0f);
			}
			// 表示
			multiPlayerInfoName[i].SetActive(true);
			
			// ターン表示
			multiPlayerInfoTurnActive[i] = infoBgObject.transform.FindChild("TurnActive").gameObject;
			multiPlayerInfoTurnActive[i].SetActive(false);
		}

		// 4人対応での人数に応じた背景変更
		GameObject arrowBoxObject = infoObject.transform.FindChild("TurnArrowBox").gameObject;
		if (battleMultiData.multiMemberInfoList.Count == 2) {
			GameObject arrowObject2 = arrowBoxObject.transform.FindChild("TurnArrow_2").gameObject;
			arrowObject2.GetComponent<UISprite>().color = Util.convertColor(100.0f, 100.0f, 100.0f, 255.0f);
			GameObject arrowObject3 = arrowBoxObject.transform.FindChild("TurnArrow_3").gameObject;
			arrowObject3.GetComponent<UISprite>().color = Util.convertColor(100.0f, 100.0f, 100.0f, 255.0f);
		}
		else if (battleMultiData.multiMemberInfoList.Count == 3) {
			GameObject arrowObject3 = arrowBoxObject.transform.FindChild("TurnArrow_3").gameObject;
			arrowObject3.GetComponent<UISprite>().color = Util.convertColor(100.0f, 100.0f, 100.0f, 255.0f);
		}
		
		// 対象表示
		infoObject.SetActive(true);
		multiPlayerTurnInfoObject.SetActive(true);
	}

	//--------------------------------------------------------------
	// エモーションボタンのセットアップ
	//--------------------------------------------------------------
	private void setMultiEmotionButton(bool _active) {
		if (_active) {
			multiEmotionButtonBoxCollider.enabled = true;
			multiEmotionButtonBoxSprite.color = Util.convertColor(255.0f, 255.0f, 255.0f, 255.0f);
			multiEmotionButtonBoxLabel.color = Util.convertColor(255.0f, 255.0f, 255.0f, 255.0f);
		} else {
			multiEmotionButtonBoxCollider.enabled = false;
			multiEmotionButtonBoxSprite.color = Util.convertColor(90.0f, 90.0f, 90.0f, 255.0f);
			multiEmotionButtonBoxLabel.color = Util.convertColor(90.0f, 90.0f, 90.0f, 255.0f);
		}
		// 同じ状態にする
		setMultiChatButton(_active);
	}
	//--------------------------------------------------------------
	// チャットボタンのセットアップ
	//--------------------------------------------------------------
	private void setMultiChatButton(bool _active) {
		if (_active) {
			multiChatButtonBoxCollider.enabled = true;
			multiChatButtonBoxSprite.color = Util.convertColor(255.0f, 255.0f, 255.0f, 255.0f);
			if (multiChatButtonBoxSubSprite != null) {
				multiChatButtonBoxSubSprite.color = Util.convertColor(255.0f, 255.0f, 255.0f, 255.0f);
			}
			multiChatButtonBoxLabel.color = Util.convertColor(255.0f, 255.0f, 255.0f, 255.0f);
		} else {
			multiChatButtonBoxCollider.enabled = false;
			multiChatButtonBoxSprite.color = Util.convertColor(90.0f, 90.0f, 90.0f, 255.0f);
			if (multiChatButtonBoxSubSprite != null) {
				multiChatButtonBoxSubSprite.color = Util.convertColor(90.0f, 90.0f, 90.0f, 255.0f);
			}
			multiChatButtonBoxLabel.color = Util.convertColor(90.0f, 90.0f, 90.0f, 255.0f);
		}
	}

	//--------------------------------------------------------------
	// タイムゲージのセットアップ
	//--------------------------------------------------------------
	private void setMultiTimeGauge(bool _active) {
		if (_active) {
			// マルチは時間表示を変更
			if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI){
				// 通常表示OFF
				timeGaugeObject.SetActive(false);
				// マルチプレイ用表示ON
				timeGaugeMultiObject.SetActive(true);
			} else {
				// マルチプレイ用表示OFF
				timeGaugeMultiObject.SetActive(false);
				// 通常表示ON
				timeGaugeObject.SetActive(true);
			}
		} else {
			if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI){
				// 通常表示OFF
				timeGaugeObject.SetActive(false);
				// マルチプレイ用表示OFF
				timeGaugeMultiObject.SetActive(false);
			} else {
				// マルチプレイ用表示OFF
				timeGaugeMultiObject.SetActive(false);
				// 通常表示OFF
				timeGaugeObject.SetActive(false);
			}
		}
	}

	//--------------------------------------------------------------
	// チャットバブル表示反転
	//--------------------------------------------------------------
	public void ToggleChatBubbles() {
		multiChatBubblesEnabled = !multiChatBubblesEnabled;
		chatBubbleOffButton.SetActive(!multiChatBubblesEnabled);
		chatBubbleOnButton.SetActive(multiChatBubblesEnabled);
	}
	
	//--------------------------------------------------------------
	// マルチプレイ他ユーザが落ちた時の表示
	//--------------------------------------------------------------
	private void setMultiOffLineUserInfo(int _userId) {
		multiPlayerOffLineInfoLabel.text = getMultiOffLineUserNameAddColor(0,_userId);
	}
	//--------------------------------------------------------------
	// メニューを閉じられるかを確認
	//--------------------------------------------------------------
	private bool checkMultiMenuClose() {
		// ドロップ確認
		List<battleMultiData.MULTI_SELECT_HISTORY> historyList = new List<battleMultiData.MULTI_SELECT_HISTORY>();
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI){
			historyList = MultiplayerSystem.Game.GetHistory();
		}
		else if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP){
			historyList = pvpGetReceiveHistory();
		}
		for (int i = 0; i < historyList.Count; i++) {
			if (historyList[i].state == battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_DROP) {
				return true;
			}
			if (historyList[i].state == battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END) {
				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------
	// プレイのオーダー
	//--------------------------------------------------------------
	private int getMultiTurnOrder() {
		int ret = -1;
		if(battleMultiData.multiMemberInfoList[battleMultiData.multiTurnOrder].connect){ //接続されてれば
			ret = battleMultiData.multiMemberInfoList[battleMultiData.multiTurnOrder].id;
		}
		battleMultiData.multiTurnOrder = (battleMultiData.multiTurnOrder + 1);
		battleMultiData.multiTurnOrder = battleMultiData.multiTurnOrder % battleMultiData.multiMemberInfoList.Count;
		return ret;
	}

	//--------------------------------------------------------------
	// ユーザのターン
	//--------------------------------------------------------------
	private int getMultiUserTurnNum(int _turnUserId) {
		int ret = 0;
		for (int i = 0; i < battleMultiData.multiMemberInfoList.Count; i++) {
			if (_turnUserId == battleMultiData.multiMemberInfoList[i].id) {
				ret = battleMultiData.multiMemberInfoList[i].defaultTurn;
				break;
			}
		}
		return ret;
	}

	//--------------------------------------------------------------
	// ユーザのターンカーソルの色
	//--------------------------------------------------------------
	private string getMultiUserCursorColorSprite(int _turnNum) {
		if (_turnNum == 0) {
			return "hand_1p";
		}
		else if (_turnNum == 1) {
			return "hand_2p";
		}
		else if (_turnNum == 2) {
			return "hand_3p";
		}
		else if (_turnNum == 3) {
			return "hand_4p";
		}
		return "hand_1p";
	}

	//--------------------------------------------------------------
	// プレイヤの接続確認
	//--------------------------------------------------------------
	private void checkMultiUserConnect() {
		for (int i = 0; i < battleMultiData.multiMemberInfoList.Count; i++) {
			if (battleMultiData.multiUserId != battleMultiData.multiMemberInfoList[i].id) {	// 自分はチェックしない、サーバ側で固まる事がある為
				battleMultiData.MULTI_MEMBER_INFO memberInfo = battleMultiData.multiMemberInfoList[i];
				if (memberInfo.connect) {
					if (!MultiplayerSystem.Game.isUserConnect(memberInfo.id)) {
						// 接続切れ
						memberInfo.connect = false;
						multiOffLineUserList.Add(memberInfo.id);
						multiPlayerInfoName[i].GetComponent<UILabel>().color = Util.convertColor(128.0f, 128.0f, 128.0f, 255.0f);
					}
				}

				battleMultiData.multiMemberInfoList[i] = memberInfo;
			}
		}
	}

	//--------------------------------------------------------------
	// [ ユーザ名タグ等色付きの落ちた場合の文字を取得
	//--------------------------------------------------------------
	private string getMultiOffLineUserNameAddColor(int _userTunr, int _userId) {
		int userCount = MultiplayerSystem.Game.GetLiveMemberCount();
		string CommentString;	// 書式指定文字
		if(userCount >= 2){
			CommentString = UIManager.LocalizeKey("MULTI_INFO_TEXT_2_NODOWN");
		}
		else{
			CommentString = UIManager.LocalizeKey("MULTI_INFO_TEXT_2");
		}
		string startSymbol = "[FFFFFF]";
		return string.Format(CommentString,
		                         startSymbol,
		                         MultiplayerSystem.Game.GetNickName(_userId),
		                         "[FFFFFF]"
		                         );
	}
	//--------------------------------------------------------------
	// [ 接続を待っている間のメッセージを自分以外表示と、繋がったよ表示の2種類
	//--------------------------------------------------------------
	private void setMultiConnectWaitMessage(MULTI_CONNECT_WAIT_MESSAGE _type) {
		if (_type == MULTI_CONNECT_WAIT_MESSAGE.MULTI_CONNECT_WAIT_MESSAGE_USER_ACTION) {
			multiUserStandByLabel.text = UIManager.LocalizeKey("MULTI_WAIT");
		}

		if (_type == MULTI_CONNECT_WAIT_MESSAGE.MULTI_CONNECT_WAIT_MESSAGE_CONTINUE) {
			multiUserStandByLabel.text = UIManager.LocalizeKey("MULTI_WAIT_CONTINUE");
		}
	}
	//--------------------------------------------------------------
	// エモーション
	//--------------------------------------------------------------
	private void setEmotion(int _unit ,int _id) {
		string path = "Quest/emotion/emotion";

		GameObject obj = (GameObject)Instantiate(Resources.Load(path) as GameObject);
		if(obj != null) {
			obj.transform.parent = BattlePlayer.unitData[_unit].obj.transform;
			obj.transform.localPosition = new Vector3(0, 50, 0);
			obj.transform.localScale = new Vector3(1, 1, 1);
			Destroy (obj, 2);

			var emoji = obj.GetComponent<EmotionWidget>();
			if (emoji != null) {
				emoji.SetTextureId(_id);
			}

			// キャラのチャットバブルは消しておく
			if (_unit >= 0 && _unit < chatBubbleObjects.Length && chatBubbleObjects[_unit] != null && chatBubbleObjects[_unit].gameObject != null) {
				chatBubbleObjects[_unit].gameObject.SetActive(false);
			}
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL,false ,false ,3);
		}
	}
	
	//--------------------------------------------------------------
	// ゲーム開始時の構成、受信の確認
	//--------------------------------------------------------------
	private void multiActiveUserSetHistory() {
		if (battleMultiData.multiHost) {
			// 送信
			MultiplayerSystem.Game.SetHistory(battleMultiData.multiSelectHistoryList,0);
		}
		else {
			// 受信
			MultiplayerSystem.Game.SetHistory(battleMultiData.multiSelectHistoryList);
		}
	}
	
	//--------------------------------------------------------------
	// HOSTの送信、受信
	//--------------------------------------------------------------
	private void multiHostSendHistory(List<battleMultiData.MULTI_SELECT_HISTORY> _history) {
		// HOST
		if (battleMultiData.multiHost) {
			battleMultiData.multiSelectHistoryList.Clear();
			for (int i = 0; i < _history.Count; i++) {
				battleMultiData.MULTI_SELECT_HISTORY work = new battleMultiData.MULTI_SELECT_HISTORY ();
				work.state = _history[i].state;
				work.pieceX = _history[i].pieceX;
				work.pieceY = _history[i].pieceY;
				work.piecePositionX = _history[i].piecePositionX;
				work.piecePositionY = _history[i].piecePositionY;
				battleMultiData.multiSelectHistoryList.Add (work);
			}
			if (!MultiplayerSystem.Game.isUserConnect (battleMultiData.multiTurnUserId) || !MultiplayerSystem.Game.isUserConnect (battleMultiData.multiUserId)) {
				// 終了が送信されていない場合で、切れているプレイヤが居る場合
				int size = _history.Count - 1;
				if (size >= 0) {
					// 末尾が終了の場合は送信しない
					if (_history [size].state != battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END) {
						battleMultiData.MULTI_SELECT_HISTORY work = new battleMultiData.MULTI_SELECT_HISTORY ();
						work.state = battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END;
						work.piecePositionX = 1.0f;
						battleMultiData.multiSelectHistoryList.Add (work);
					}
				} else {
					battleMultiData.MULTI_SELECT_HISTORY work = new battleMultiData.MULTI_SELECT_HISTORY ();
					work.state = battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END;
					work.piecePositionX = 1.0f;
					battleMultiData.multiSelectHistoryList.Add (work);
				}
			}
			MultiplayerSystem.Game.SetHistory (battleMultiData.multiSelectHistoryList, 1);
		}
	}

	//--------------------------------------------------------------
	// マルチプレイ他ユーザが落ちた時の表示
	//--------------------------------------------------------------
	private void multiPlayerOffLineMain() {
		switch(m_seqOffLine) {
		case _SEQ_MULTI_PLAYER_OFFLINE._SEQ_MULTI_PLAYER_OFFLINE_INIT:
			if (multiOffLineUserList.Count > 0) {
				m_seqOffLine = _SEQ_MULTI_PLAYER_OFFLINE._SEQ_MULTI_PLAYER_OFFLINE;
			}
			break;
		case _SEQ_MULTI_PLAYER_OFFLINE._SEQ_MULTI_PLAYER_OFFLINE:
			if(multiOffLineUserList.Count <= 0){
				m_seqOffLine = _SEQ_MULTI_PLAYER_OFFLINE._SEQ_MULTI_PLAYER_OFFLINE_INIT;
			}
			else {
				iTween.Stop(multiPlayerOffLineInfo);
				Util.SetLocalY(multiPlayerOffLineInfo.transform, -100.0f);
				multiPlayerOffLineInfo.SetActive(true);
				setMultiOffLineUserInfo(multiOffLineUserList[0]);
				iTween.MoveTo(multiPlayerOffLineInfo,iTween.Hash("y",0.0f,
				                                    			 "islocal",true,
				                                    			 "time",0.5f,
				                                    			 "easetype",iTween.EaseType.linear));
				iTween.MoveTo(multiPlayerOffLineInfo,iTween.Hash("y",-100.0f,
				                                     			 "islocal",true,
				                                     			 "time",0.5f,
				                                     			 "delay",3.0f,
				                                     			 "easetype",iTween.EaseType.linear));
				m_offLineWait = 4.0f;
				m_seqOffLine = _SEQ_MULTI_PLAYER_OFFLINE._SEQ_MULTI_PLAYER_OFFLINE_WAIT;
			}
			break;
		case _SEQ_MULTI_PLAYER_OFFLINE._SEQ_MULTI_PLAYER_OFFLINE_WAIT:
			if(m_offLineWait < 0.0f){
				iTween.Stop(multiPlayerOffLineInfo);
				multiPlayerOffLineInfo.SetActive(false);
				if(multiOffLineUserList.Count > 0){
					multiOffLineUserList.RemoveAt(0);
				}
				m_seqOffLine = _SEQ_MULTI_PLAYER_OFFLINE._SEQ_MULTI_PLAYER_OFFLINE_INIT;
			}
			m_offLineWait -= Time.deltaTime;
			break;
		}
	}
}
