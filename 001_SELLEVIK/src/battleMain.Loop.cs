using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's engine hooks and main loop: Start sets the battle up from the stage start data
/// (the mode's battle data, the board, the party), Update runs the frame's managers and steps the
/// battle's sequence (mSeq) from loading through each floor's entry, the turns (battleMain.Loop.Turn,
/// a tutorial turn's end with its explanation) and the game over to the battle's end.
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// The board's cell backgrounds, column by column (FIELD_HEIGHT a column); a cell's piece
	/// stands where its background is.
	/// </summary>
	[SerializeField]
	private UISprite[] pieceBgSprite = new UISprite[ FIELD_WIDTH * FIELD_HEIGHT ];

	#region プールのパーティクルのプレハブ
	[SerializeField]
	private GameObject deleteEffectPrefab;
	[SerializeField]
	private GameObject damageEffectPrefab;
	[SerializeField]
	private GameObject criticalEffectPrefab;
	[SerializeField]
	private GameObject energyBallSmallEffectPrefab;
	[SerializeField]
	private GameObject energyBallMediumEffectPrefab;
	[SerializeField]
	private GameObject energyBallLargeEffectPrefab;
	[SerializeField]
	private GameObject skillTargetEffectPrefab;
	[SerializeField]
	private GameObject enemyStartEffectPrefab;
	[SerializeField]
	private GameObject enemyTrailEffectPrefab;
	[SerializeField]
	private GameObject enemyCoreMarkerEffectPrefab;
	[SerializeField]
	private GameObject pieceChangeColorEffectPrefab;
	[SerializeField]
	private GameObject cureEffectPrefab;
	[SerializeField]
	private GameObject cureLargeEffectPrefab;
	[SerializeField]
	private GameObject comboChargeEffectPrefab;
	[SerializeField]
	private GameObject comboObjectPrefab;
	#endregion

	/// <summary>
	/// Meter points the floor progress meter fills by each step.
	/// </summary>
	private const float progressValueStep = 1.0f;

	#region エンジン
	void Start() {
		// 戦闘中は画面を消さない (destroyGameData gives it back)
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// A quest comes in with no mode set; the battle is in its mode until sceneLoad clears it.
		if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_NONE ) {
			GameManager.instance.GameMode = GameManager.GAME_MODE.GAME_MODE_NORMAL;
		}
		switch( GameManager.instance.GameMode ) {
		case GameManager.GAME_MODE.GAME_MODE_MULTI:
			masterDataManager.Instance.battleData.UpdateForMultiQuest();
			break;
		case GameManager.GAME_MODE.GAME_MODE_PVP:
			masterDataManager.Instance.battleData.UpdateForPvP();
			break;
		case GameManager.GAME_MODE.GAME_MODE_RUMBLE:
			masterDataManager.Instance.battleData.UpdateForRumble();
			break;
		default:
			masterDataManager.Instance.battleData.UpdateForQuest();
			break;
		}

		// ステージの設定
		initQuestSetting();
		if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_NORMAL || GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ) {
			setQuestSetting();
		}
		initGimmickTurnLimit();
		initGimmickStageAgain();
		loadStageAgainInfo();
		setEventSkillForm();
		setStageGimmickPieceDrop();
		floorContinueNum = new int[ masterDataManager.Instance.battleData.battleInfo.FloorMax ];
		expViewFlag = ( masterDataManager.Instance.battleData.battleInfo.ExpView > 0 );
		m_stageWeather = (masterDataManager.WEATHER)masterDataManager.Instance.battleData.battleInfo.WeatherType;
		progressValueAdd = progressValueStep;
		touchStart = touchDown = touchEnd = new Vector2( NONE_TOUCH_POSITION, NONE_TOUCH_POSITION );

		// 背景
		mapController = new battleMapController();
		mapController.createMapObject( mapObject, centerPanel );
		setObjectBasePosition();

		// 盤面
		initBoard();

		// 味方
		if( checkGameModeRumble() ) {
			initPlayerDataRumble();
			initRumble();
		} else if( checkGameModePvp() ) {
			initPlayerDataPvP();
		} else {
			initPlayerDataQuest();
		}
		if( isMultiMode() ) {
			initMultiPlayData();
		}
		setStageGimmickAttributeAttackUp();
		setStageGimmickStartOnce();
		createUnitAttributeInfo();
		updateWeatherParam();

		// 最初のピース
		setCreateEggColorLot();
		setInitPuzzle();
		setTouchPosition();

		GameSoundManager.Instance.queueBGM( GameSoundManager._SOUND_BGM._SOUND_BGM_BATTLE, masterDataManager.Instance.battleData.battleInfo.BgmId, masterDataManager.Instance.battleData.battleInfo.BgmLoop, masterDataManager.Instance.battleData.battleInfo.BgmStart, false );
	}

	void Update() {
		readTouch();
		updateSequence();
		// Once the battle's objects are gone (the result's window is up), only its sequence runs.
		if( isDestroyedGameData ) {
			return;
		}

		if( isMultiMode() ) {
			checkMultiUserConnect();
			multiPlayerOffLineMain();
		}
		puzzleManager();
		enemyManager();
		playerUnitManager();
		mapManager();
		itemDropManager();
		autoManager();
		bossLastBgmEffectManager();
		updateSelectTime();
	}
	#endregion

	/// <summary>
	/// The engine's pointer as the board reads it, in the UI's world (two units over the screen's
	/// height, centred): where the finger went down this frame (touchStart), where it is while it
	/// is on the screen (touchDown), where it was lifted this frame (touchEnd); no touch otherwise.
	/// </summary>
	private void readTouch() {
		touchStart = touchDown = touchEnd = new Vector2( NONE_TOUCH_POSITION, NONE_TOUCH_POSITION );
		if( Input.touchCount == 0 ) {
			return;
		}
		Touch touch = Input.GetTouch( 0 );
		float scale = 2.0f / UIUtil.ScreenHeight;
		Vector2 position = new Vector2( ( touch.position.x - UIUtil.ScreenWidth * 0.5f ) * scale, ( touch.position.y - UIUtil.ScreenHeight * 0.5f ) * scale );
		touchDown = position;
		if( touch.phase == TouchPhase.Began ) {
			touchStart = position;
		} else if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ) {
			touchEnd = position;
		}
	}

	#region 準備
	/// <summary>
	/// The board: each cell at its background, empty, and the pool of pieces that fill it.
	/// </summary>
	private void initBoard() {
		pzlMas = new PUZZLE_MAS[ FIELD_WIDTH ][];
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			pzlMas[ x ] = new PUZZLE_MAS[ FIELD_HEIGHT ];
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				UISprite bg = pieceBgSprite[ x * FIELD_HEIGHT + y ];
				pzlMas[ x ][ y ].bgObj = bg.gameObject;
				pzlMas[ x ][ y ].bgObjSprite = bg;
				pzlMas[ x ][ y ].x = bg.transform.localPosition.x;
				pzlMas[ x ][ y ].y = bg.transform.localPosition.y;
				pzlMas[ x ][ y ].scale = 1.0f;
				pzlMas[ x ][ y ].pzl = -1;
				pzlMas[ x ][ y ].healParam = new List<PuzzleMasParam>();
			}
		}
		for( int i = 0; i < _PUZZLE_MAX; i++ ) {
			pzl[ i ] = new gb2Puzzle();
			initPuzzle( i );
		}
	}

	/// <summary>
	/// Fills the particle pools: every slot holds its prefab's particle, hidden and free.
	/// </summary>
	private void loadEffectResources() {
		loadEffectData( deleteEffectData, deleteEffectPrefab );
		loadEffectData( damageEffectData, damageEffectPrefab );
		loadEffectData( criticalEffectData, criticalEffectPrefab );
		loadEffectData( energyBallSmallEffectData, energyBallSmallEffectPrefab );
		loadEffectData( energyBallMediumEffectData, energyBallMediumEffectPrefab );
		loadEffectData( energyBallLargeEffectData, energyBallLargeEffectPrefab );
		loadEffectData( skillTargetEffectData, skillTargetEffectPrefab );
		loadEffectData( enemyStartEffectData, enemyStartEffectPrefab );
		loadEffectData( enemyTrailEffectData, enemyTrailEffectPrefab );
		loadEffectData( enemyCoreMarkerEffectData, enemyCoreMarkerEffectPrefab );
		loadEffectData( pieceChangeColorEffectData, pieceChangeColorEffectPrefab );
		loadEffectData( cureEffectData, cureEffectPrefab );
		loadEffectData( cureLargeEffectData, cureLargeEffectPrefab );
		loadEffectData( comboChargeEffectData, comboChargeEffectPrefab );
		loadEffectData( comboObjectData, comboObjectPrefab );
	}

	private void loadEffectData( EFFECT_INS_DATA[] _data, GameObject _prefab ) {
		for( int i = 0; i < _data.Length; i++ ) {
			_data[ i ].effectObj = (GameObject)Instantiate( _prefab );
			_data[ i ].effectObj.transform.parent = puzzleDeleteEffectRoot.transform;
			_data[ i ].effectObj.SetActive( false );
			_data[ i ].effectState = _EFFECT_STATE._EFFECT_STATE_NONE;
		}
	}
	#endregion

	#region シーケンス
	/// <summary>
	/// One step of the battle's sequence a frame; each step runs its part's own sequence until it
	/// ends, then sets that of the next step going.
	/// </summary>
	private void updateSequence() {
		switch( mSeq ) {
		case _SEQ_PUZZLE._SEQ_PUZZLE_RESOURCES_LOAD:
			loadEffectResources();
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_STAGE_TITLE;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_STAGE_TITLE:
			// The first floor (or the floor a saved stage is taken up again on) comes in; the
			// arena's two parties face each other at once.
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_INIT;
			mSeq = checkGameModePvp() ? _SEQ_PUZZLE._SEQ_PUZZLE_PVP_CUTIN : _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_FLOOR_MAIN;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_STAGE_CHECK:
			if( checkGameModePvp() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_EVALUATION;
			} else if( enemyList.Count == 0 ) {
				// フロアの敵が全滅: 次のフロアへ (the last one's clear move included)
				stageNo++;
				clearStageAgainFirstFloor();
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_FLOOR_MAIN;
			} else {
				m_floorMoveFirstTurn = false;
				mSeq = isMultiMode() ? _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_DECISION : _SEQ_PUZZLE._SEQ_PUZZLE_UNIT_AROUSAL;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_FLOOR_MAIN:
			if( nextFloorMain() ) {
				if( stageNo >= masterDataManager.Instance.battleData.battleInfo.FloorMax ) {
					mSubSeq = _SUB_SEQ_GAME_END._GAME_CLEAR_INIT;
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAME_END;
				} else if( GameManager.instance.Resume ) {
					// A quest taken up again at the start (LocalQuestMgr.ResumeAction) picks up
					// from its save.
					GameManager.instance.Resume = false;
					checkLoadSequence();
				} else {
					m_floorMoveFirstTurn = true;
					m_seqFieldEffect = _SEQ_FIELD_EFFECT.INIT;
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_WEATHER_EFFECT;
				}
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_WEATHER_EFFECT:
			if( fieldEffectMain() ) {
				mSeqPlayerFirstAbility = _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_UNIT_FIRST_ABILITY_CHECK;
			}
			break;
		case _SEQ_PUZZLE._SEQ_UNIT_FIRST_ABILITY_CHECK:
			if( playerFirstAbilityMain( ref battlePlayer ) ) {
				mSeq = _SEQ_PUZZLE._SEQ_UNIT_FIRST_ATTACK_CHECK;
			}
			break;
		case _SEQ_PUZZLE._SEQ_UNIT_FIRST_ATTACK_CHECK:
			mSeq = _SEQ_PUZZLE._SEQ_ENEMY_FIRST_ATTACK_CHECK;
			break;
		case _SEQ_PUZZLE._SEQ_ENEMY_FIRST_ATTACK_CHECK:
			mSeq = isMultiMode() ? _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_DECISION : _SEQ_PUZZLE._SEQ_PUZZLE_UNIT_AROUSAL;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_DECISION:
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_DECISION_WAIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_GUEST_COST_PAYMENT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_START_INIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_TURN_START:
		case _SEQ_PUZZLE._SEQ_PUZZLE_MULTI_ROOM_OUT_END:
			multiTurnSequence();
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_UNIT_AROUSAL:
			mSeqPlayerAbilityTurnStart = _SEQ_PLAYER_ABILITY_TURN_START._SEQ_PLAYER_ABILITY_TURN_START_INIT;
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_UNIT_ABILITY_TURN_START;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_UNIT_ABILITY_TURN_START:
			if( playerAbilityTurnStartMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_SELECT_INIT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_SELECT_INIT:
			setStageGimmickTurnStart();
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_INIT;
			if( m_gimmickTurnLimit ) {
				m_seqLimitTurnStart = _SEQ_LIMIT_TURN_START.INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_LIMIT_TURN_START;
			} else {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MAIN;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_LIMIT_TURN_START:
			if( limitTurnStartMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MAIN;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MAIN:
			if( playPuzzleMain() ) {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_INIT;
				mSeq = checkGameModePvp() ? _SEQ_PUZZLE._SEQ_PUZZLE_PVP_BATTLE_MAIN : _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_TERN;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_TERN:
			if( playerAttackMain() ) {
				mSeq = checkPlayerUnitDead( ref battlePlayer ) ? _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK : _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN:
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN_ATTACK:
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN_ATTACK_MAIN:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_COUNTER:
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_CORE_EFFECT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_CORE_EFFECT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_ABILITY_TURN_END:
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_ESCAPE:
		case _SEQ_PUZZLE._SEQ_PUZZLE_GIMMICK_TURN_END:
		case _SEQ_PUZZLE._SEQ_PUZZLE_TURN_END:
			enemyTurnSequence();
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK:
		case _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_EFFECT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_INIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE:
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_CONECT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_CONECT_WAIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_END:
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_PIECE_REFRESH_INIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_PIECE_REFRESH:
		case _SEQ_PUZZLE._SEQ_PUZZLE_SHOP_INIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_SHOP:
			gameOverSequence();
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MENU_INIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_MENU:
			menuSequence();
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TURNEND1:
		case _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TURNEND2:
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_STAGE_CHECK;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR1_END:
			if( tutorialTransFloor1EndMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_STAGE_CHECK;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR2_END:
			if( tutorialTransFloor2EndMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_STAGE_CHECK;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_GAME_END:
			if( checkGameModePvp() ) {
				// リタイア: the arena's result
				resultState = _RESULT_STATE._RESULT_STATE_RETIRE;
				mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_RESULT;
			} else {
				resultMain();
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_CUTIN:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_EVALUATION:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_PLAYER_SET:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START_CHECK:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START_INIT:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_BATTLE_MAIN:
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_RESULT:
			pvpSequence();
			break;
		}
	}

	/// <summary>
	/// The player's turn: the pieces are picked and moved (puzzleSelectMain) until the move is
	/// made, then the move is resolved on the board; true once the turn's pieces are counted.
	/// </summary>
	private bool playPuzzleMain() {
		switch( mSeqPlay ) {
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_INIT:
			// このターンの揃えた数・連鎖数
			BattlePlayer.pzlMatch = 0;
			pzlCombo = 0;
			mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_INIT;
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SELECT;
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SELECT:
			if( puzzleSelectMain() ) {
				mSeqUnitSilence = _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_INIT;
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SILENCE_CHECK;
			}
			break;
		default:
			return playPuzzleResolveMain();
		}
		return false;
	}
	#endregion
}
