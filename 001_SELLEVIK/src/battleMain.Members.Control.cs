using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's control work that its other parts call: which units and enemies take touches,
/// the menu, the match forecast after a move, the weapons' turn hooks, the versus turn's move
/// history, the tutorial steps of the puzzle phase and the scripted tutorial moves.
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// Board cells the current board would clear (the forecast after a move).
	/// </summary>
	private bool[][] m_forecastDelete = newBoardFlags();
	/// <summary>
	/// The versus opponent's moves received for its turn, and this side's moves sent.
	/// </summary>
	private List<battleMultiData.MULTI_SELECT_HISTORY> m_pvpSendHistoryList = new List<battleMultiData.MULTI_SELECT_HISTORY>();
	private float m_weaponStartWait;
	private float m_tutorialStepWait;

	#region タッチ
	/// <summary>
	/// Whether the party's units take touches (skill info on a long tap) and whether they show
	/// in their own colours or greyed; _save keeps the state for menus to give back.
	/// </summary>
	private void changeActiveUnitTouchObject( bool _active, bool _color, bool _save = false ) {
		if( _save ) {
			unitTouchActiveFlag = _active;
			unitTouchColorFlag = _color;
		}
		if( BattlePlayer == null || BattlePlayer.unitData == null ) {
			return;
		}
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ i ];
			if( unit.obj != null ) {
				BoxCollider collider = unit.obj.GetComponent<BoxCollider>();
				if( collider != null ) {
					collider.enabled = _active;
				}
			}
			if( unit.unitThumTex != null ) {
				UITexture texture = unit.unitThumTex.GetComponent<UITexture>();
				if( texture != null ) {
					texture.color = ( _color || unit.checkDead() ) ? Color.white : Color.gray;
				}
			}
		}
	}

	/// <summary>
	/// Whether the enemies take touches (choosing the target); _save keeps the state.
	/// </summary>
	private void changeActiveEnemyTouchObject( bool _active, bool _save = false ) {
		if( _save ) {
			enemyTouchColorFlag = _active;
		}
		for( int i = 0; i < enemyList.Count; i++ ) {
			if( enemyList[ i ].enemyPrefab == null ) {
				continue;
			}
			BoxCollider collider = enemyList[ i ].enemyPrefab.GetComponent<BoxCollider>();
			if( collider != null ) {
				collider.enabled = _active;
			}
		}
		if( checkTargetEnemyPlayer() && BattleEnemyPlayer != null ) {
			for( int i = 0; i < BattleEnemyPlayer.unitData.Length; i++ ) {
				if( BattleEnemyPlayer.unitData[ i ].obj == null ) {
					continue;
				}
				BoxCollider collider = BattleEnemyPlayer.unitData[ i ].obj.GetComponent<BoxCollider>();
				if( collider != null ) {
					collider.enabled = _active;
				}
			}
		}
	}

	/// <summary>
	/// Whether the menu button takes touches.
	/// </summary>
	private void changeEnableMenuButton( bool _enable ) {
		if( menuButtonObject == null ) {
			return;
		}
		BoxCollider collider = menuButtonObject.GetComponent<BoxCollider>();
		if( collider != null ) {
			collider.enabled = _enable;
		}
		UISprite sprite = menuButtonObject.GetComponent<UISprite>();
		if( sprite != null ) {
			sprite.color = _enable ? Color.white : Color.gray;
		}
	}

	/// <summary>
	/// The device's back key: opens the battle menu, as the menu button does, while the player
	/// may move pieces.
	/// </summary>
	public void onBackMenuButton() {
		if( menuButtonEventMulti() ) {
			return;
		}
		if( mSeq != _SEQ_PUZZLE._SEQ_PUZZLE_MAIN || mSeqPlay != _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SELECT ) {
			return;
		}
		if( menuButtonObject != null ) {
			BoxCollider collider = menuButtonObject.GetComponent<BoxCollider>();
			if( collider != null && !collider.enabled ) {
				return;
			}
		}
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );
		mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MENU_INIT;
	}
	#endregion

	#region 予測
	/// <summary>
	/// Clears the last forecast and marks the cells the board as it stands would clear, counting
	/// them by colour into puzzleChargeForecastNum.
	/// </summary>
	private void deletePuzzleForecast() {
		for( int i = 0; i < puzzleChargeForecastNum.Length; i++ ) {
			puzzleChargeForecastNum[ i ] = 0;
		}
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				m_forecastDelete[ x ][ y ] = false;
			}
		}
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				if( m_forecastDelete[ x ][ y ] || !checkPieceDeleteSingle( x, y ) ) {
					continue;
				}
				bool hor = pzlDelCountHor >= 3;
				bool ver = pzlDelCountVar >= 3;
				for( int xx = 0; xx < FIELD_WIDTH; xx++ ) {
					for( int yy = 0; yy < FIELD_HEIGHT; yy++ ) {
						if( ( hor && checkPzlHor[ xx ][ yy ] ) || ( ver && checkPzlVar[ xx ][ yy ] ) ) {
							m_forecastDelete[ xx ][ yy ] = true;
						}
					}
				}
			}
		}
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				if( !m_forecastDelete[ x ][ y ] ) {
					continue;
				}
				int type = (int)pzl[ pzlMas[ x ][ y ].pzl ].type;
				if( type >= 0 && type < puzzleChargeForecastNum.Length ) {
					puzzleChargeForecastNum[ type ]++;
				}
			}
		}
	}

	/// <summary>
	/// Shows the charge effect on the units the forecast matches would charge.
	/// </summary>
	private void unitAttackForecast() {
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ i ];
			if( unit.unitChargeEffect == null ) {
				continue;
			}
			int num = 0;
			if( !unit.checkDead() && !unit.checkActionImpossible() ) {
				num += getForecastNum( unit.attribute );
				num += getForecastNum( unit.subAttribute );
			}
			unit.unitChargeEffect.SetActive( num > 0 );
		}
	}

	private int getForecastNum( monsterMasterData.MONSTER_ATTRIBUTE _attribute ) {
		int type = (int)getMonsterAttributeEggType( _attribute );
		if( type < 0 || type >= puzzleChargeForecastNum.Length ) {
			return 0;
		}
		return puzzleChargeForecastNum[ type ];
	}
	#endregion

	#region 武器
	/// <summary>
	/// The unit's weapon readies its skill when the unit's chosen skill is the weapon's and it
	/// has charged.
	/// </summary>
	private void checkUnitWeaponSkillReady( ref battlePlayerData _battlePlayer, int _unit ) {
		battlePlayerUnitWeaponData weapon = _battlePlayer.unitData[ _unit ].equipWeaponData;
		if( weapon == null ) {
			return;
		}
		if( !weapon.checkEquipSkillIndex( _battlePlayer.unitData[ _unit ].skillData.actionSkillSelect ) ) {
			return;
		}
		if( weapon.checkSkillChargeTurn() ) {
			weapon.setSkillReady();
			weapon.updateActivatedSkillEffect();
		}
	}

	/// <summary>
	/// The weapons whose skill waits for a combo count check this turn's combo.
	/// </summary>
	private void checkWeaponSkillConditionTypeCombo( ref battlePlayerData _battlePlayer ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			if( _battlePlayer.unitData[ i ].equipWeaponData != null ) {
				_battlePlayer.unitData[ i ].equipWeaponData.checkSkillConditionTypeComboNum( _battlePlayer.pzlMatch );
			}
		}
	}

	/// <summary>
	/// The weapons' turn start: their charge counts on.
	/// </summary>
	private void pieceSelectStartPlayerUnitWeapon( ref battlePlayerData _battlePlayer ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			if( _battlePlayer.unitData[ i ].equipWeaponData != null ) {
				_battlePlayer.unitData[ i ].equipWeaponData.pieceSelectStart( _battlePlayer.unitData[ i ].checkDead() );
			}
		}
	}

	private void destroyPlayerUnitWeaponData( ref battlePlayerData _battlePlayer, int _unit ) {
		if( _battlePlayer.unitData[ _unit ].equipWeaponData != null ) {
			_battlePlayer.unitData[ _unit ].equipWeaponData.destroyData();
		}
	}

	/// <summary>
	/// Frees the weapons of both sides and the slash effects left.
	/// </summary>
	private void destroyWeapon() {
		destroyPartyWeapon( battlePlayer );
		destroyPartyWeapon( battleEnemyPlayer );
		for( int i = 0; i < m_weaponSlashEffectList.Count; i++ ) {
			if( m_weaponSlashEffectList[ i ] != null ) {
				Destroy( m_weaponSlashEffectList[ i ] );
			}
		}
		m_weaponSlashEffectList.Clear();
		m_weaponSlashTargetList.Clear();
	}

	private void destroyPartyWeapon( battlePlayerData _battlePlayer ) {
		if( _battlePlayer == null || _battlePlayer.unitData == null ) {
			return;
		}
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			destroyPlayerUnitWeaponData( ref _battlePlayer, i );
		}
	}

	/// <summary>
	/// The weapons' start at a new floor: their charge gauges come up with the start animation.
	/// </summary>
	private bool weaponStartMain() {
		bool endFlag = false;
		switch( m_seqWeaponStart ) {
		case _SEQ_WEAPON_START.INIT:
			for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
				battlePlayerUnitWeaponData weapon = BattlePlayer.unitData[ i ].equipWeaponData;
				if( weapon == null || !weapon.checkEquip() ) {
					continue;
				}
				weapon.setWeaponStartAnimeDepth();
				weapon.setStartChargeTurnObject( true );
			}
			m_weaponStartWait = 1.0f;
			m_seqWeaponStart = _SEQ_WEAPON_START.EFFECT;
			break;
		case _SEQ_WEAPON_START.EFFECT:
			m_weaponStartWait -= Time.deltaTime;
			if( m_weaponStartWait <= 0.0f ) {
				for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
					battlePlayerUnitWeaponData weapon = BattlePlayer.unitData[ i ].equipWeaponData;
					if( weapon == null || !weapon.checkEquip() ) {
						continue;
					}
					weapon.setWeaponStartAnimeEndDepth();
				}
				m_seqWeaponStart = _SEQ_WEAPON_START.END;
			}
			break;
		case _SEQ_WEAPON_START.END:
			endFlag = true;
			break;
		}
		return endFlag;
	}
	#endregion

	#region ターン
	/// <summary>
	/// One more turn: the battle's and the score floor's counts.
	/// </summary>
	private void addBattleTurn() {
		turnCount++;
		addScoreEventDataTurnNum();
		setMultiLogTurnCount();
	}

	/// <summary>
	/// The end of a rumble turn: the turn goes to the next user in the order.
	/// </summary>
	private void rumbleTurnEnd() {
		m_rumbleBattleTurnNum++;
		if( rumbleTurnUserIdList.Count > 0 ) {
			int userId = rumbleTurnUserIdList[ 0 ];
			rumbleTurnUserIdList.RemoveAt( 0 );
			rumbleTurnUserIdList.Add( userId );
		}
	}

	/// <summary>
	/// The start of play after a load: every piece stops where it is and is live.
	/// </summary>
	private void pieceStartStop() {
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index == -1 ) {
					continue;
				}
				pzl[ index ].setClearMove();
			}
		}
		pieceScaleClear();
	}
	#endregion

	#region 対戦の履歴
	/// <summary>
	/// This side's moves of the turn so far, sent to the opponent.
	/// </summary>
	private void pvpActiveUserSetHistory() {
		if( !checkPvpMyTurn() ) {
			return;
		}
		m_pvpSendHistoryList.Clear();
		m_pvpSendHistoryList.AddRange( battleMultiData.multiSelectHistoryList );
		PvPSystem.Instance.SendHistory( m_pvpSendHistoryList );
	}

	/// <summary>
	/// The opponent's moves received for its turn.
	/// </summary>
	private List<battleMultiData.MULTI_SELECT_HISTORY> pvpGetReceiveHistory() {
		return PvPSystem.Instance.GetHistory();
	}

	/// <summary>
	/// The opponent's turn has been played out: its moves are done with.
	/// </summary>
	private void pvpHistoryReceiveEnd() {
		battleMultiData.multiSelectHistoryStep = 0;
		battleMultiData.multiSelectHistoryList.Clear();
	}

	/// <summary>
	/// Whether the turn is this side's.
	/// </summary>
	private bool checkPvpMyTurn() {
		return turnBattlePlayer == battlePlayer;
	}

	/// <summary>
	/// Gives the turn to one side for a pass over both (0: this side, 1: the opponent); false when
	/// that side is not in the battle.
	/// </summary>
	private bool pvpTurnAssignmentTurn( int _playerNum ) {
		if( _playerNum == 0 ) {
			if( battlePlayer == null ) {
				return false;
			}
			turnBattlePlayer = battlePlayer;
			turnBattleEnemyPlayer = battleEnemyPlayer;
		} else {
			if( battleEnemyPlayer == null ) {
				return false;
			}
			turnBattlePlayer = battleEnemyPlayer;
			turnBattleEnemyPlayer = battlePlayer;
		}
		turnPlayerId[ 0 ] = turnBattlePlayer.playerUserId;
		turnPlayerId[ 1 ] = ( turnBattleEnemyPlayer != null ) ? turnBattleEnemyPlayer.playerUserId : 0;
		return true;
	}

	/// <summary>
	/// Shows that the opponent is thinking.
	/// </summary>
	private void setPvpEnemyPlayerThinkInfo() {
		m_bThinkingTimeStart = true;
		if( multiUserStandByObject != null ) {
			multiUserStandByObject.SetActive( true );
		}
		setMultiConnectWaitMessage( MULTI_CONNECT_WAIT_MESSAGE.MULTI_CONNECT_WAIT_MESSAGE_USER_ACTION );
	}

	private void endPvpEnemyPlayerThinkInfo() {
		m_bThinkingTimeStart = false;
		if( multiUserStandByObject != null ) {
			multiUserStandByObject.SetActive( false );
		}
	}
	#endregion

	#region チュートリアル
	private bool puzzleTutorial1Main() {
		bool endFlag = false;
		switch( m_seqPuzzleTutorial1 ) {
		case _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_INIT:
			m_seqPuzzleTutorial1 = _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_SKILL_TUTORIAL_INIT;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_SKILL_TUTORIAL_INIT:
			showTutorialBallon( tutorialController.tutorialBallon1Obj );
			m_seqPuzzleTutorial1 = _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_SKILL_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_SKILL_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon1Obj ) ) {
				m_seqPuzzleTutorial1 = _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_END;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	private bool puzzleTutorial2Main() {
		bool endFlag = false;
		switch( m_seqPuzzleTutorial2 ) {
		case _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_INIT:
			m_seqPuzzleTutorial2 = _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_ATTACK_BUTTON_TUTORIAL_INIT;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_ATTACK_BUTTON_TUTORIAL_INIT:
			showTutorialBallon( tutorialController.tutorialBallon2Obj );
			m_seqPuzzleTutorial2 = _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_ATTACK_BUTTON_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_ATTACK_BUTTON_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon2Obj ) ) {
				m_seqPuzzleTutorial2 = _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_END;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	private bool puzzleTutorial3Main() {
		bool endFlag = false;
		switch( m_seqPuzzleTutorial3 ) {
		case _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_INIT:
			m_seqPuzzleTutorial3 = _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_SKILL_END_TUTORIAL_INIT;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_SKILL_END_TUTORIAL_INIT:
			showTutorialBallon( tutorialController.tutorialBallon3Obj );
			m_seqPuzzleTutorial3 = _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_SKILL_END_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_SKILL_END_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon3Obj ) ) {
				m_seqPuzzleTutorial3 = _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_AUTO_TUTORIAL_INIT;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_AUTO_TUTORIAL_INIT:
			showTutorialBallon( tutorialController.tutorialBallon4Obj );
			m_seqPuzzleTutorial3 = _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_AUTO_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_AUTO_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon4Obj ) ) {
				m_seqPuzzleTutorial3 = _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_END;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	private bool puzzleTutorial4Main() {
		bool endFlag = false;
		switch( m_seqPuzzleTutorial4 ) {
		case _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_INIT:
			m_seqPuzzleTutorial4 = _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TUTORIAL_INIT;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TUTORIAL_INIT:
			showTutorialBallon( tutorialController.tutorialBallon1Obj );
			m_seqPuzzleTutorial4 = _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon1Obj ) ) {
				m_seqPuzzleTutorial4 = _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TOUCH_INIT;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TOUCH_INIT:
			// 解魔法陣の説明: the unit's skill info opens on a tap of the unit.
			tutorialController.unitTapInfoFlag = true;
			if( tutorialSkillDescriptionObject != null ) {
				tutorialSkillDescriptionObject.SetActive( true );
			}
			m_seqPuzzleTutorial4 = _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TOUCH;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TOUCH:
			if( tutorialController.unitTapInfoEndFlag ) {
				tutorialController.unitTapInfoFlag = false;
				if( tutorialSkillDescriptionObject != null ) {
					tutorialSkillDescriptionObject.SetActive( false );
				}
				m_seqPuzzleTutorial4 = _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_END;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	private bool puzzleTutorial5Main() {
		bool endFlag = false;
		switch( m_seqPuzzleTutorial5 ) {
		case _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_INIT:
			m_seqPuzzleTutorial5 = _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL_INIT;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL_INIT:
			showTutorialBallon( tutorialController.tutorialBallon2Obj );
			m_seqPuzzleTutorial5 = _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon2Obj ) ) {
				m_seqPuzzleTutorial5 = _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL2_INIT;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL2_INIT:
			showTutorialBallon( tutorialController.tutorialBallon3Obj );
			m_seqPuzzleTutorial5 = _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL2;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL2:
			if( waitTutorialBallon( tutorialController.tutorialBallon3Obj ) ) {
				m_seqPuzzleTutorial5 = _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_END;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	private bool puzzleTutorialAutoOffMain() {
		bool endFlag = false;
		switch( m_seqPuzzleTutorialAutoOff ) {
		case _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.INIT:
			m_seqPuzzleTutorialAutoOff = _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.AUTO_BUTTON_TUTORIAL_INIT;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.AUTO_BUTTON_TUTORIAL_INIT:
			showTutorialBallon( tutorialController.tutorialBallon2Obj );
			m_seqPuzzleTutorialAutoOff = _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.AUTO_BUTTON_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.AUTO_BUTTON_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon2Obj ) ) {
				m_seqPuzzleTutorialAutoOff = _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.ATTACK_EREA_TUTORIAL_INIT;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.ATTACK_EREA_TUTORIAL_INIT:
			// 攻撃で開けられる範囲: the enemy area buttons show while the balloon explains them.
			enemyEreaAttackTopButton.SetActive( true );
			enemyEreaAttackUnderButton.SetActive( true );
			showTutorialBallon( tutorialController.tutorialBallon4Obj );
			m_seqPuzzleTutorialAutoOff = _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.ATTACK_EREA_TUTORIAL;
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.ATTACK_EREA_TUTORIAL:
			if( waitTutorialBallon( tutorialController.tutorialBallon4Obj ) ) {
				enemyEreaAttackTopButton.SetActive( false );
				enemyEreaAttackUnderButton.SetActive( false );
				m_seqPuzzleTutorialAutoOff = _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.END;
			}
			break;
		case _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	/// <summary>
	/// Shows a tutorial balloon with its pop-up; a tap (or 5 seconds) closes it.
	/// </summary>
	private void showTutorialBallon( GameObject _ballon ) {
		m_tutorialStepWait = 5.0f;
		if( _ballon == null ) {
			return;
		}
		iTween.Stop( _ballon );
		_ballon.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
		_ballon.SetActive( true );
		iTween.ScaleTo( _ballon, iTween.Hash( "x", 1.0f, "y", 1.0f, "time", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.easeOutBack ) );
	}

	/// <summary>
	/// Whether the balloon's time is up or the player tapped; then it closes.
	/// </summary>
	private bool waitTutorialBallon( GameObject _ballon ) {
		m_tutorialStepWait -= Time.deltaTime;
		bool tapped = touchEnd.x != NONE_TOUCH_POSITION && touchEnd.y != NONE_TOUCH_POSITION;
		if( m_tutorialStepWait > 0.0f && !tapped ) {
			return false;
		}
		if( _ballon != null ) {
			iTween.Stop( _ballon );
			_ballon.SetActive( false );
		}
		return true;
	}
	#endregion

	#region チュートリアルのオート
	/// <summary>
	/// The cell of the next scripted tutorial move, or (-1,-1) when the script is done.
	/// </summary>
	private SELECT_MAS_INDEX getTutorialAutoSelectPiece() {
		SELECT_MAS_INDEX ret;
		ret.indexX = -1;
		ret.indexY = -1;
		int step = tutorialController.selectPieceList.Count - m_puzzleAutoNum;
		if( step >= 0 && step < tutorialController.selectPieceList.Count ) {
			ret.indexX = tutorialController.selectPieceList[ step ].selectPieceX;
			ret.indexY = tutorialController.selectPieceList[ step ].selectPieceY;
		}
		return ret;
	}

	/// <summary>
	/// Where the scripted move from this cell drops the piece, or (-1,-1).
	/// </summary>
	private SELECT_MAS_INDEX getTutorialAutoDropPiece( int _x, int _y ) {
		SELECT_MAS_INDEX ret;
		ret.indexX = -1;
		ret.indexY = -1;
		int step = tutorialController.selectPieceList.Count - m_puzzleAutoNum;
		if( step >= 0 && step < tutorialController.selectPieceList.Count &&
		    tutorialController.selectPieceList[ step ].selectPieceX == _x && tutorialController.selectPieceList[ step ].selectPieceY == _y ) {
			ret.indexX = tutorialController.selectPieceList[ step ].targetPieceX;
			ret.indexY = tutorialController.selectPieceList[ step ].targetPieceY;
		}
		return ret;
	}

	/// <summary>
	/// Whether the first (second, third, fourth) unit's skill layout is on the board now; that
	/// unit's skill effect is flagged for the tutorial.
	/// </summary>
	private bool checkSkillMatch1() {
		return checkTutorialSkillMatch( 0 );
	}

	private bool checkSkillMatch2() {
		return checkTutorialSkillMatch( 1 );
	}

	private bool checkSkillMatch3() {
		return checkTutorialSkillMatch( 2 );
	}

	private bool checkSkillMatch4() {
		return checkTutorialSkillMatch( 3 );
	}

	private bool checkTutorialSkillMatch( int _unit ) {
		if( _unit >= BattlePlayer.unitData.Length ) {
			return false;
		}
		gb2PlayerUnit unit = BattlePlayer.unitData[ _unit ];
		if( unit.checkDead() || !unit.actionSkillTriggeringPossible ) {
			return false;
		}
		unit.tutorialSkillEffectFlag = true;
		return true;
	}
	#endregion
}
