using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's multiplayer steps: the players of the lobby take the turns in order (the host
/// first), each player's turn decided before the party's turn starts on every player's side; the
/// player whose turn it is moves the pieces and the others replay the moves they receive
/// (puzzleSelectMain_MULTI_STAND_BY). A player whose link drops is shown and skipped; a guest whose
/// host is gone goes on alone (guestSingleMain) or leaves the battle.
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// How long the turn's player is shown before the turn starts.
	/// </summary>
	private const float MULTI_TURN_DECISION_WAIT = 0.5f;

	private float m_multiTurnWait;

	/// <summary>
	/// The game's players (the lobby's members, the host first and then by id, the order of their
	/// turns), the player, the host and the shared seed.
	/// </summary>
	private void initMultiPlayData() {
		battleMultiData.multiUserId = MultiplayerBridgeCode.GetUserIDFromGame();
		battleMultiData.multiHostUserId = MultiplayerSystem.Lobby.HostUserId;
		battleMultiData.multiHost = ( battleMultiData.multiUserId == battleMultiData.multiHostUserId );
		battleMultiData.multiRandSeed = masterDataManager.Instance.battleData.battleInfo.RandomSeed;
		List<int> members = new List<int>( MultiplayerSystem.Lobby.Members.Keys );
		members.Remove( battleMultiData.multiHostUserId );
		members.Sort();
		members.Insert( 0, battleMultiData.multiHostUserId );
		for( int i = 0; i < members.Count; i++ ) {
			battleMultiData.MULTI_MEMBER_INFO member = new battleMultiData.MULTI_MEMBER_INFO();
			member.id = members[ i ];
			member.connect = true;
			member.defaultTurn = i;
			battleMultiData.multiMemberInfoList.Add( member );
		}
		battleMultiData.multiTurnOrder = 0;
		setMultiPlayerTurnInfo();
		MultiplayerSystem.Instance.ResetReportUserInfo();
	}

	/// <summary>
	/// The turn's player is decided (the next one in order whose link is up; alone, the player),
	/// shown, and the turn starts; a guest whose host is gone first goes on alone.
	/// </summary>
	private void multiTurnSequence() {
		switch( mSeq ) {
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_DECISION:
			MultiplayerSystem.Game.NextTurn();
			int turnUserId = -1;
			if( !battleMultiData.multiOffLineMode ) {
				for( int i = 0; i < battleMultiData.multiMemberInfoList.Count && turnUserId == -1; i++ ) {
					turnUserId = getMultiTurnOrder();
				}
			}
			battleMultiData.multiTurnUserId = ( turnUserId == -1 ) ? battleMultiData.multiUserId : turnUserId;
			for( int i = 0; i < battleMultiData.multiMemberInfoList.Count; i++ ) {
				multiPlayerInfoTurnActive[ i ].SetActive( battleMultiData.multiMemberInfoList[ i ].id == battleMultiData.multiTurnUserId );
			}
			multiPieceCursorObject.GetComponent<UISprite>().spriteName = getMultiUserCursorColorSprite( getMultiUserTurnNum( battleMultiData.multiTurnUserId ) );
			m_multiTurnWait = MULTI_TURN_DECISION_WAIT;
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_DECISION_WAIT;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_DECISION_WAIT:
			m_multiTurnWait -= Time.deltaTime;
			if( m_multiTurnWait > 0.0f ) {
				break;
			}
			if( !battleMultiData.multiHost && !battleMultiData.multiOffLineMode && !MultiplayerSystem.Game.isUserConnect( battleMultiData.multiHostUserId ) ) {
				// ホストが落ちた: ゲストシングルモードへ
				battleMultiData.multiOffLineMode = true;
				battleMultiData.multiTurnUserId = battleMultiData.multiUserId;
				m_seq_guest_single = _SUB_SEQ_MULTI_GUEST_SINGLE_MODE._SEQ_NONE;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_GUEST_COST_PAYMENT;
			} else {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_START_INIT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_GUEST_COST_PAYMENT:
			guestSingleMain();
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_START_INIT:
			setMultiEmotionButton( battleMultiData.multiUserId != battleMultiData.multiTurnUserId );
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_START;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_START:
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_UNIT_AROUSAL;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_ROOM_OUT_END:
			// ゲストが続けられない: 結果を送らずに戻る
			gameEnd();
			break;
		}
	}

	/// <summary>
	/// While the battle's menu is open in a multiplayer game, the other player's turn goes on: once
	/// a piece of it has dropped (or it ended) the menu closes and the turn is followed again.
	/// </summary>
	private void closeMultiMenu() {
		if( ( isMultiMode() || checkGameModePvp() ) && checkMultiMenuClose() ) {
			ModalGameOption menu = FindObjectOfType<ModalGameOption>();
			if( menu != null ) {
				menu.closeWindow();
			}
		}
	}
}
