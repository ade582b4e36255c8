/*
 * Drives per-frame updates and enemy handling for a battle, as part of the battle controller. The
 * result-connection callbacks choose the next end-of-game sub-step. The per-frame managers forward
 * to the map, player units, puzzle pieces, enemies and item drops. setStageEnemy builds a floor's
 * enemy list from the master battle data and places each enemy through getEnemyPosition and
 * setEnemy. Taps on an enemy come back through enemyTapEvent and toggle that enemy as the attack
 * target. setEnemyAttack, updateEnemyCore and checkEnemyDead run the enemy turn and decide a wipe,
 * all sharing enemyList, whose entries carry the id that taps send back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class battleMain : MonoBehaviour {

	/// <summary>
	/// Called after the result request succeeds. A retire result goes to the score-drop or tips
	/// step on game over, and otherwise ends the game directly. Any other result may advance the
	/// tutorial, then goes either to the story fade-out or to a timed connect-wait step.
	/// </summary>
	private void resultConnectSuccess()
	{
		// Save data is cleared before any branching, so every success path discards it, whether
		// retiring or not.
		clearSaveData();
		
		if( resultState == battleMain._RESULT_STATE._RESULT_STATE_RETIRE ) {
			if( gameOverFlag == true ) {
				// The check picks between the two game-over result screens: score drop when it
				// returns true, tips otherwise.
				if (checkScoreGameOverResult())
				{
					mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_DROP_INIT;
				}
				else
				{
					mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_TIPS_INIT;
				}
			}
			else {
				mSubSeq = _SUB_SEQ_GAME_END._GAME_END;
			}
		}
		else {
		
			// The tutorial step is updated only while the tutorial is active; the story-or-wait
			// choice below runs either way.
			if( tutorialController.tutorialFlag == true ) {
				TutorialManager.Instance.UpdateTutorialStep( 23, true );
			}
			
			// A positive AnimationType routes to the story fade-out; zero or a negative value uses
			// the wait step instead.
			if( masterDataManager.Instance.battleData.battleInfo.AnimationType > 0 ) {
				mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEOUT_INIT;
			}
			else {
				// The wait step is given half a second in resultWaitTime before its sub-sequence
				// starts.
				resultWaitTime = 0.5f;
				mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_WAIT;	
			}
		}
	}

	/// <summary>
	/// On a failed result request only the sub-step changes, to the retry step; save data is left
	/// as it is, unlike the success path.
	/// </summary>
	private void resultConnectError()
	{
		mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_RETRY;
	}
	
	
	/// <summary>
	/// Forwards the per-frame update; the null check lets this run before a map controller is
	/// assigned.
	/// </summary>
	private void mapManager()
	{
		if( mapController != null ) {
			mapController.manager();	
		}
	}	
	
	/// <summary>
	/// Every own unit is updated on each call; the opposing player's units are updated only when
	/// checkGameModePvp is true.
	/// </summary>
	private void playerUnitManager()
	{
		//味方プレイヤー
		for( int i=0; i < BattlePlayer.unitData.Length; i++) {
			BattlePlayer.unitData[i].manager();	
		}
		
		if (checkGameModePvp())
		{
			for( int i=0; i < BattleEnemyPlayer.unitData.Length; i++) {
				BattleEnemyPlayer.unitData[i].manager();	
			}
		}
	}	
	
	/// <summary>
	/// Recomputes the touch rectangle of every cell that holds a piece. Cell size comes from the
	/// spacing of background objects, so pzlMas needs at least two entries on each index. For
	/// example, background x of 0.0 and 0.5 give a width of 0.5, and a piece at x 1.2 then gets
	/// touchX 0.95.
	/// </summary>
	private void setTouchPosition()
	{
		for( int y=0; y < FIELD_WIDTH; y++) {
			for( int x=0; x < FIELD_HEIGHT; x++) {
			
				// A pzl value of -1 marks an empty cell; its touch values are left untouched.
				if(pzlMas[y][x].pzl != -1) {
					
					// Every cell gets the same size: width from the x gap between [1][0] and
					// [0][0], height from the y drop between [0][0] and [0][1].
					pzlMas[y][x].touchWidth = pzlMas[1][0].bgObj.transform.position.x - pzlMas[0][0].bgObj.transform.position.x;
					pzlMas[y][x].touchHeight = pzlMas[0][0].bgObj.transform.position.y - pzlMas[0][1].bgObj.transform.position.y;
					
					// The touch rectangle is one cell (the distance between neighbouring cells),
					// centred on the piece: its origin is the position minus half the size on
					// each axis.
					pzlMas[y][x].touchX = pzl[pzlMas[y][x].pzl].obj.transform.position.x 
						- ( pzlMas[y][x].touchWidth / 2 );
					
					pzlMas[y][x].touchY = pzl[pzlMas[y][x].pzl].obj.transform.position.y 
						- ( pzlMas[y][x].touchHeight / 2 );					

				}
			}
		}	
	}
	
	/**
	 * パズルを初期化
	 *
	 * @param _index インデックス
	 */	
	private void initPuzzle( int _index )
	{
		//オブジェクト化
		pzl[_index].puzzleObj = (GameObject)Instantiate( puzzlePrefab );
		// Setting the parent keeps the world transform, so the local scale is reset to 1
		// afterwards to make the piece take the panel's scale.
		pzl[_index].puzzleObj.transform.parent = eggPanel.transform;
		pzl[_index].puzzleObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		
		
		
		// Every lookup below needs the prefab to contain a child with the exact name given; a
		// missing child makes FindChild return null, and the .gameObject access then throws.
		pzl[_index].animeObj 
			= pzl[_index].puzzleObj.transform.FindChild( "Puzzle" ).gameObject; //アニメーション用オブジェクト
		
		pzl[_index].animationManager = pzl[_index].animeObj.GetComponent<PieceAnimationManager>();
		
		pzl[_index].obj = pzl[_index].animeObj.transform.FindChild( "puzzlePiece" ).gameObject;
		
		pzl[_index].sprite = pzl[_index].obj.GetComponent<UISprite>();
		
		
		// Overlay objects are wired here but start hidden; showing them is left to the piece's own
		// logic.
		pzl[_index].obj.SetActive( false );
		
		pzl[_index].pieceCoverObj = pzl[_index].animeObj.transform.FindChild( "puzzleCover" ).gameObject;
		pzl[_index].pieceCoverSprite = pzl[_index].pieceCoverObj.GetComponent<UISprite>();
		
		pzl[_index].pieceCoverObj.SetActive( false );
		
		pzl[_index].shadowObj = pzl[_index].puzzleObj.transform.FindChild( "pieceShadow" ).gameObject;
		pzl[_index].shadowObj.SetActive( false );	
		
		pzl[_index].silenceObj = pzl[_index].puzzleObj.transform.FindChild( "pieceSilence" ).gameObject;
		pzl[_index].silenceObj.SetActive( false );			
		
		pzl[_index].hpGaugeObj = pzl[_index].puzzleObj.transform.FindChild( "pieceGauge" ).gameObject;
		pzl[_index].hpGaugeObj.SetActive( false );	

		// The gauge bar is searched under the gauge object, not the piece root.
		pzl[_index].hpGaugeBarObj = pzl[_index].hpGaugeObj.transform.FindChild( "gaugeBar" ).gameObject;	
		
		pzl[_index].changeColorBaseObj = pzl[_index].animeObj.transform.FindChild( "changeColorBase" ).gameObject;
		pzl[_index].changeColorBaseSprite = pzl[_index].changeColorBaseObj.GetComponent<UISprite>();
		pzl[_index].changeColorBaseObj.SetActive( false );				
		
		pzl[_index].changeColorObj = pzl[_index].animeObj.transform.FindChild( "changeColor" ).gameObject;
		pzl[_index].changeColorSprite = pzl[_index].changeColorObj.GetComponent<UISprite>();
		pzl[_index].changeColorObj.SetActive( false );	
		
		pzl[_index].sealedColorObj = pzl[_index].animeObj.transform.FindChild( "sealedColor" ).gameObject;
		pzl[_index].sealedColorSprite = pzl[_index].sealedColorObj.GetComponent<UISprite>();
		pzl[_index].sealedColorObj.SetActive( false );	
		
		pzl[_index].coreLvParentObj = pzl[_index].puzzleObj.transform.FindChild( "pieceLevel" ).gameObject;
		pzl[_index].coreLvParentObj.SetActive( false );	
		// Five level icons, iconLv1 to iconLv5, are stored in order, so coreLvObj must already
		// have at least five slots.
		for( int i = 0; i < 5; i++) {
   			pzl[_index].coreLvObj[i] = pzl[_index].coreLvParentObj.transform.FindChild( "iconLv" + ( i + 1 ) ).gameObject;
		}
		
		pzl[_index].coreLvAuraObj = pzl[_index].puzzleObj.transform.FindChild( "pieceAura" ).gameObject;
		pzl[_index].coreLvAuraObj.SetActive( false );		
		


		//ピースについているエフェクト
		pzl[_index].setPieceMagicSquareEffect( (GameObject)Instantiate( pieceMagicSquarePrefab ) ,puzzleDeleteEffectRoot );
		
		// Each piece gets its own instance of both effects, handed puzzleDeleteEffectRoot along
		// with the new object.
		pzl[_index].setSkillMatchEffect( (GameObject)Instantiate( puzzleSkillMatchEffectPrefab ),puzzleDeleteEffectRoot );
	}		

	/**
	 * パズル全般の処理管理
	 */
	private void puzzleManager()
	{
		// Updates each of the _PUZZLE_MAX pieces in index order, so every slot up to that count
		// must have been initialized.
		for (int i = 0; i < _PUZZLE_MAX; i++) 
		{
			pzl[i].manager();
		}	
	}	
	

	
	/**
	 * 任意のフロアのボスのデータを検索する（ユーザーのデッキ内にパズルがあるか調べるため）
	 *
	 * @param _stage 検索するフロアインデックス
	 */		
	private int getFloorBossAttribute( int _stage )
	{
		// Floor values in the enemy data are 1-based while _stage is 0-based: _stage 2 matches
		// Floor 3. The first boss entry on that floor wins; 0 is returned when the floor has none.
		for( int i = 0; i < masterDataManager.Instance.battleData.battleEnemyLists.Length; i++) {	

			//指定フロアのデータを検索
			if( masterDataManager.Instance.battleData.battleEnemyLists[i].Floor == _stage + 1 ) {
				//ボスのみ
				if( masterDataManager.Instance.battleData.battleEnemyLists[i].Boss == true ) {
					
					return masterDataManager.Instance.battleData.battleEnemyLists[i].Attribute;
				}
			}
		}	
	
		return 0;
		
	}	
	
	/**
	 * フロアごとのエネミーをセットする
	 * 
	 * @param stage セットするフロアのインデックス
	 */	
	private void setStageEnemy( int stage )
	{
		// Rebuilds all enemy state for one floor. It tears down old enemies, lists the floor's
		// entries (at most four), places them unless setStageAgainEnemy returns true, then records
		// boss maxima and dead-enemy data.
		int	i;
		

		//エネミーが居た場合は削除
		for( i = 0; i < enemyList.Count; i++) {
			// enemyDelete reads enemyList, so every old enemy is torn down before the list is
			// cleared.
			enemyDelete( i );
		}	
		
		//エネミーリストを初期化
		enemyList.Clear();
		floorEnemyList.Clear();
		
		// floorEnemyMax grows alongside floorEnemyList, so it ends equal to the list's count.
		floorEnemyMax = 0;
		

		//初期化
		if(masterDataManager.Instance.battleData.battleFloorLists[stage].FloorType == 3 ||
			masterDataManager.Instance.battleData.battleFloorLists[stage].FloorType == 4) {
			// Floor types 3 and 4 set the boss flag; the loop below can also set it, but never
			// clears it.
			bossFloor = true;
		}
		else {
			bossFloor = false;
		}
		
		

		//フロアの敵が入っているリストの作成
		for( i=0; i < masterDataManager.Instance.battleData.battleEnemyLists.Length; i++) {
		
			//指定位置に敵が出ているデータを探す
			if( masterDataManager.Instance.battleData.battleEnemyLists[i].Floor == ( stage + 1 ) ){
				
				//味方プレイヤー召喚は除外
				if(masterDataManager.Instance.battleData.battleEnemyLists[i].MonsterType != 1) {
					// The list stores indices into battleEnemyLists, not the entries themselves;
					// MonsterType 1 entries are skipped entirely.
					floorEnemyList.Add( i );
					
					floorEnemyMax++;
					
					if(masterDataManager.Instance.battleData.battleEnemyLists[i].Boss == true) {
						bossFloor = true;
					}
				}
			}
			
			//最大数は４
			if( floorEnemyList.Count >= 4 ) {
				// The count is checked after each entry is examined, so the list never holds more
				// than four indices.
				break;
			}
		}	
		
		// Placement below runs only when setStageAgainEnemy returns false; an empty list matches
		// no branch and places no enemy.
		if (!setStageAgainEnemy())
		{
			int positionId = 0;
			Vector2 enemyPosition = Vector2.zero;
			//フロア敵リストのサイズで敵のポジションを決める
			if(floorEnemyList.Count == 1) {
				
				positionId = 0;
				
				BattleEnemyList _data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 0, 1, bossFloor );
				
				// Each branch passes the list slot as positionId, the battleEnemyLists index as
				// id, full scale 1,1 and the floor count. With three enemies on a normal floor,
				// for example, they land at x -180, 0 and 180, all at y 385.
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x,  enemyPosition.y,  1.0f,1.0f, _data, floorEnemyMax ) ;			
				
			}
			else if(floorEnemyList.Count == 2) {
				
				positionId = 0;
				
				BattleEnemyList _data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 0, 2, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );
					
				
				positionId = 1;
				
				_data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 1, 2, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );					
					
			}
			else if(floorEnemyList.Count == 3) {
				
				//位置チェンジ
				positionId = 0;
				
				BattleEnemyList _data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 0, 3, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );
					
				
				positionId = 1;
				
				_data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 1, 3, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );				

				positionId = 2;
				
				_data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 2, 3, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );					
				
			}	
			else if(floorEnemyList.Count == 4) {
				
				positionId = 0;
				
				BattleEnemyList _data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 0, 4, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );	
				
				positionId = 1;
				
				_data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 1, 4, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );			
				
				positionId = 2;
				
				_data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 2, 4, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );		
				
				positionId = 3;
				
				_data = masterDataManager.Instance.battleData.battleEnemyLists[floorEnemyList[positionId]];
				
				enemyPosition = getEnemyPosition( 3, 4, bossFloor );
				
				setEnemy( floorEnemyList[positionId], positionId,
					enemyPosition.x, enemyPosition.y, 1.0f,1.0f, _data, floorEnemyMax );	
			}			
		}
		
		//ボスフロアのみ
		coreLvParamMaxHp = 0;
		coreLvParamMaxAtk = 0;
		
		// Both maxima are reset on every floor but filled only on boss floors, each taken
		// independently. Enemies with hp 500/atk 80 and hp 300/atk 120 give 500 and 120.
		if(bossFloor == true) {
			
			for(i = 0; i < enemyList.Count; i++) {
				
				if(enemyList[i].maxHp > coreLvParamMaxHp) {
					coreLvParamMaxHp = enemyList[i].maxHp;
				}
				
				if(enemyList[i].baseAttack > coreLvParamMaxAtk) {
					coreLvParamMaxAtk = enemyList[i].baseAttack;
				}
			}
		}
		
		//続きからも最大数を調べる
		setStageAgainDeadEnemyList();
		
	}
	
	
	/**
	 * モンスターの配置情報を取得する
	 *
	 * @param _num 配置するモンスターの番号
	 * @param _maxNum 配置するモンスターの数
	 * @param _bossFloor ボスフロアかどうか
	 * @return　配置するモンスターの位置情報
	 */	
	private Vector2 getEnemyPosition( int _num, int _maxNum, bool _bossFloor  )
	{
		// Counts outside 1 to 4, or a _num past the count, fall through and return the zero
		// vector.
		Vector2 ret = new Vector2(0.0f, 0.0f);
		
		// A single enemy is centred at x 0.
		if( _maxNum == 1 ) {
			ret.x = 0.0f;
			ret.y = 385.0f;
		}			
		else if( _maxNum == 2 ) {
			// Two enemies spread wider on a boss floor: ±150 instead of ±120.
			if( _bossFloor ) {
				if( _num == 0 ) {
					ret.x = -150.0f;
					ret.y = 385.0f;
				}	
				else if( _num == 1 ) {
					ret.x = 150.0f;
					ret.y = 385.0f;
				}	

			}
			else {
				if( _num == 0 ) {
					ret.x = -120.0f;
					ret.y = 385.0f;
				}	
				else if( _num == 1 ) {
					ret.x = 120.0f;
					ret.y = 385.0f;
				}				
			}
		}
		else if( _maxNum == 3 ) {
			if( _num == 0 ) {
				if( _bossFloor ) {
					// Three enemies keep the middle at 0; the outer two sit at ±210 on boss floors
					// and ±180 otherwise.
					ret.x = -210f;
				}
				else {
					ret.x = -180f;	
				}
				ret.y = 385.0f;
			}	
			else if( _num == 1 ) {
				ret.x = 0.0f;
				ret.y = 385.0f;
			}
			else if( _num == 2 ) {
				if( _bossFloor ) {
					ret.x = 210f;
				}
				else {
					ret.x = 180f;	
				}
				ret.y = 385.0f;
			}
		}	
		else if( _maxNum == 4 ) {
			// Four enemies ignore the boss flag and stagger in height, alternating between y 400
			// and 380 across x -240, -80, 80 and 240.
			if( _num == 0 ) {
				ret.x = -240.0f;
				ret.y = 400.0f;
			}	
			else if( _num == 1 ) {
				ret.x = -80.0f;
				ret.y = 380.0f;
			}	
			else if( _num == 2 ) {
				ret.x = 80.0f;
				ret.y = 400.0f;
			}
			else if( _num == 3 ) {
				ret.x = 240.0f;
				ret.y = 380.0f;
			}
		}	
		
		return ret;
	}
	
	/**
	 * モンスターの情報を指定位置に設置する
	 *
	 * @param _id モンスターのインデックス
	 * @param _positionId モンスターの配置する位置
	 * @param _x モンスターのピクセル座標x
	 * @param _y モンスターのピクセル座標y
	 * @param _w モンスターの幅 (1.0fでMAX値）
	 * @param _h モンスターの高さ(1.0fでMAX値）
	 * @param _data モンスターのデータ
	 * @param _enemyNum モンスター現在の数
	 * @return　最後に追加されたモンスターのリストでのID
	 */
	private int setEnemy( int _id, int _positionId, float _x,float _y,float _w,float _h, BattleEnemyList _data, int _enemyNum )
	{

		int	ret;
		GameObject	obj;
		
		bool changeBossFlag;
		// When BossOnlyChange is set and more than one enemy shares the floor, the flag makes a
		// boss take the ordinary enemy prefab. The same flag is also passed to gb2Enemy.
		changeBossFlag = false;
		
		//ボスのみ変化
		if(masterDataManager.Instance.BossOnlyChange == true) {
			if(_enemyNum > 1) {
				changeBossFlag = true;
			}
		}


		//プレファブオブジェクトを作る
		if( _data.Boss == true && changeBossFlag == false) {
			// A positive Scale picks the big boss prefab regardless of how many enemies there are.
			if(_data.Scale > 0) {
				obj = (GameObject)Instantiate( BigBossEnemyPrefab);
			}
			else {
				//一体のみのボスの場合（ボス体力ゲージ）
				if( _enemyNum == 1 && checkEnemySoloGauge(GameManager.instance.SelectDungeonId)) {
					obj = (GameObject)Instantiate( bossSoloEnemyPrefab );
				}
				else {
					obj = (GameObject)Instantiate( bossEnemyPrefab );
				}
			}
		}
		else {
			obj = (GameObject)Instantiate( enemyPrefab );
		}
		
		// ret is the index of the new entry, so every reference below is to the enemy just added.
		enemyList.Add( new gb2Enemy( _id, _positionId, _x,_y,_w,_h, _data, obj, enemyPanel, changeBossFlag )  );
		ret = enemyList.Count - 1;
		
		//オブジェクト配置処理
		enemyList[ret].enemyPrefab.GetComponent<objectTapEvent>().targetGameObject = this.gameObject;
		
		// The tap component is pointed at this battle object and carries the enemy's id as a
		// string, which is the form enemyTapEvent parses with int.Parse.
		enemyList[ret].enemyPrefab.GetComponent<objectTapEvent>().tapSendParam = enemyList[ret].id.ToString();
		
		//スキルエフェクトのプレファブを設定
		enemyList[ret].setEnemyAttackUpEffect( (GameObject)Instantiate( skillAttackUpPrefab ),puzzleDeleteEffectRoot );
		
		//コア発動エフェクトのプレファブを設定
		enemyList[ret].setEnemyCoreAttackEffect( (GameObject)Instantiate( enemyCoreAttackEffectPrefab ),puzzleDeleteEffectRoot );
		enemyList[ret].setEnemyCoreDefenseEffect( (GameObject)Instantiate( enemyCoreDefenseEffectPrefab ),puzzleDeleteEffectRoot );
		enemyList[ret].setEnemyCoreHealEffect( (GameObject)Instantiate( enemyCoreHealEffectPrefab ),puzzleDeleteEffectRoot );
		
		//状態異常エフェクトのプレファブを設定
		enemyList[ret].setEnemyStatePoisonEffect( (GameObject)Instantiate( piecePoisonEnemyEffectPrefab ),puzzleDeleteEffectRoot );
		
		// Only enemies whose AI data has at least one Dangers entry get the angry and angry-clear
		// effects; enemyDelete null-checks both, so enemies without them are fine.
		if(enemyList[ret].aiData.Dangers.Length > 0) {
			enemyList[ret].setEnemyAngryEffect((GameObject)Instantiate( enemyAngryEffectPrefab ),puzzleDeleteEffectRoot);
			
			enemyList[ret].setEnemyAngryClearEffect((GameObject)Instantiate( statusUpRefreshEffectPrefab ),puzzleDeleteEffectRoot );			
		}			
 
		// The index is returned to the caller, though setStageEnemy does not use it.
		return ret;
	}		

	
	
	/**
	 * モンスターのタップイベント
	 *
	 * @param param モンスターのリストでのインデックス
	 */ 
	private void enemyTapEvent( string param )
	{
		// param is the id string set in setEnemy; int.Parse throws on anything non-numeric.
		int	tapId = int.Parse( param );
		
		Debug.Log( "enemyTapEvent enemyId=" + tapId  );
		
		// Taps are ignored unless the battle is in the puzzle main sequence and the select
		// sub-step, and the selection timer has not started.
		if( mSeq == _SEQ_PUZZLE._SEQ_PUZZLE_MAIN ) {
		
			//敵選択可能状態にあるとき のみ
			if( mSeqPlay == _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SELECT ) {
				
				//選択前だったら
				if( m_bSelectTimeStart == false ) {
					// In multi and PvP, only the user whose turn it is may target. Their choice is
					// logged to the history, sent to the others, then applied; taps from other
					// users do nothing.
					if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
						GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
						if(battleMultiData.multiUserId == battleMultiData.multiTurnUserId) {
							
							battleMultiData.MULTI_SELECT_HISTORY multiHistory = new battleMultiData.MULTI_SELECT_HISTORY();
							
							multiHistory.state = global::battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_ENEMY_TARGET;
							
							// The history entry has no enemy field, so the enemy id travels in
							// pieceX.
							multiHistory.pieceX = tapId;
							
							battleMultiData.multiSelectHistoryList.Add (multiHistory);
						
							Debug.Log( "send================enemyTapEvent enemyId=" + tapId  );
							
							
							//履歴を送信
							if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
								// The history is sent before the local target is set, by the
								// method that matches the game mode.
								multiActiveUserSetHistory();
							}
							else if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
								pvpActiveUserSetHistory();
							}
							
							//選択
							setEnemyTarget( tapId );

							GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_LOCKON,false,false,3 );
						}
					}
					else {
						//選択
						setEnemyTarget( tapId );

						GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_LOCKON,false,false,3 );
					}
				}
			}
		}
		
	}
	

	/*
	 * プレイヤーのスキルターゲット設定
	*/ 
	private void setPlayerTarget( int _selectId )
	{
		// A negative id means no selection and leaves every flag untouched.
		if( _selectId < 0 ) {
			return;
		}
		
		// The chosen living unit's flag is toggled and every other living unit is cleared. Dead
		// units keep whatever flag they had, so tapping the same unit twice turns it on, then off.
		for( int i = 0; i < battlePlayer.unitData.Length; i++) {
			//死亡済みは攻撃しません
			if( battlePlayer.unitData[i].checkDead() == true ) {
				continue;	
			}
			
			//指定位置
			if( i == _selectId ) {
				
				if( battlePlayer.unitData[i].attackTarget == false ) {
					battlePlayer.unitData[i].attackTarget = true;
				}
				else {
					battlePlayer.unitData[i].attackTarget = false;
				}
			}
			else {
				battlePlayer.unitData[i].attackTarget = false;
			}	
		}
		
	}
					
	/*
	 * 敵ターゲット設定
	*/ 
	private void setEnemyTarget( int _selectId )
	{
		//PvPプレイヤーが出現ならば
		if ( checkTargetEnemyPlayer() )
		{
			// Against an enemy player, units are matched by touchId. Units with playerFlag and
			// dead units are skipped and keep their current target state.
			for( int i = 0; i < BattleEnemyPlayer.unitData.Length; i++) 
			{			
				//味方プレイヤーは除外
				if(BattleEnemyPlayer.unitData[i].playerFlag == true) {
					continue;
				}
			
				//死亡済みは攻撃しません
				if( BattleEnemyPlayer.unitData[i].checkDead() == true ) {
					continue;	
				}				
				
				//ユーザー毎に違うので、リストIDで調べる
				if( BattleEnemyPlayer.unitData[i].touchId == _selectId ) {
					if( BattleEnemyPlayer.unitData[i].attackTarget == false ) {
						BattleEnemyPlayer.unitData[i].attackTargetObj.SetActive( true );
						BattleEnemyPlayer.unitData[i].attackTarget = true;
					}
					else {
						BattleEnemyPlayer.unitData[i].attackTargetObj.SetActive( false );
						BattleEnemyPlayer.unitData[i].attackTarget = false;
					}
				}
				else {
					BattleEnemyPlayer.unitData[i].attackTargetObj.SetActive( false );
					BattleEnemyPlayer.unitData[i].attackTarget = false;
				}
			}				
		}
		else
		{		
			// Otherwise enemies are matched by id with no dead check. Tapping the current target
			// clears it, so there can be no target at all afterwards.
			for( int i = 0; i < enemyList.Count; i++) 
			{
				
				if( enemyList[i].id == _selectId ) {
					
					if( enemyList[i].attackTarget == false ) {
						enemyList[i].attackTargetObj.SetActive( true );
						enemyList[i].attackTarget = true;
					}
					else {
						enemyList[i].attackTargetObj.SetActive( false );
						enemyList[i].attackTarget = false;
					}
				}
				else {
					enemyList[i].attackTargetObj.SetActive( false );
					enemyList[i].attackTarget = false;
				}
			}		
		}
		
	}

	/*
	 * モンスター削除
	 *
	 * @param _enemy モンスターのリストでのインデックス
	*/
	private void enemyDelete( int _enemy )
	{
		//同じ画像を使用しているか
		bool	delFlag = true;
		
		// The material is released only when no other enemy in the list shares this enemyId; the
		// texture reference itself is always cleared.
		for(int i = 0; i <  enemyList.Count; i++) {
			
			if(i != _enemy && enemyList[i].enemyId == enemyList[_enemy].enemyId) {
				delFlag = false;
			}
		}
		
		enemyList[_enemy].enemyThumTex.GetComponent<UITexture>().mainTexture = null;
		
		if( delFlag ) {
			enemyList[_enemy].enemyThumTex.GetComponent<UITexture>().material = null;
			enemyList[_enemy].startMaterial = null;
		}
		
		// Each owned object is destroyed and its reference nulled, so a second call on the same
		// entry skips objects already removed.
		if( enemyList[_enemy].enemyPrefab != null ) {
			Destroy( enemyList[_enemy].enemyPrefab );
			enemyList[_enemy].enemyPrefab = null;		
		}
		
		if( enemyList[_enemy].enemyAtkUpEffectObject != null ) {
			Destroy( enemyList[_enemy].enemyAtkUpEffectObject );
			enemyList[_enemy].enemyAtkUpEffectObject= null;		
		}	
		
		if( enemyList[_enemy].enemyCoreAttackEffectObject != null ) {
			Destroy( enemyList[_enemy].enemyCoreAttackEffectObject );
			enemyList[_enemy].enemyCoreAttackEffectObject= null;		
		}
		
		if( enemyList[_enemy].enemyCoreDefenseEffectObject != null ) {
			Destroy( enemyList[_enemy].enemyCoreDefenseEffectObject );
			enemyList[_enemy].enemyCoreDefenseEffectObject= null;		
		}			
		
		if( enemyList[_enemy].enemyCoreHealEffectObject != null ) {
			Destroy( enemyList[_enemy].enemyCoreHealEffectObject );
			enemyList[_enemy].enemyCoreHealEffectObject= null;		
		}			
		
		
		if( enemyList[_enemy].poisonStateEffectObj != null ) {
			Destroy( enemyList[_enemy].poisonStateEffectObj );
			enemyList[_enemy].poisonStateEffectObj = null;		
		}
		
		if( enemyList[_enemy].aiDangerEffect != null ) {
			Destroy( enemyList[_enemy].aiDangerEffect );
			enemyList[_enemy].aiDangerEffect = null;		
		}
		
		if( enemyList[_enemy].aiDangerClearEffect != null ) {
			Destroy( enemyList[_enemy].aiDangerClearEffect );
			enemyList[_enemy].aiDangerClearEffect = null;		
		}		
		
	}

	/*
	 * 指定状態のモンスターの数
	 * @param _state 指定するモンスターの状態
	*/
	private int checkEnemyState( gb2Enemy._ENEMY_STATE _state )
	{
		// Returns 0 for an empty list.
		int	ret = 0;
		
		for(int i = 0; i < enemyList.Count(); i++) {
			
			//状態が一致していたら
			if( enemyList[i].state == _state ) {
				ret++;
			}
		}
		
		return ret;
	}
	/**
	 * メインシーケンス アイテムドロップ関連の処理
	 */
	private void  itemDropManager()
	{
		
		int		i;
		float	x;
		float	y;
		
		//リストが空
		if( itemDropList == null ) {
			return;
		}
		
		// Walking backwards lets an entry be removed at index i without skipping any entry that
		// has not been visited yet.
		for( i = itemDropList.Count-1; i >= 0; i--) {
			// Each drop moves INIT, then ANIME1 (0.5 s wait, then fly to the icon), ANIME2 (0.25
			// s, then add to the total), then DESTROY (0.5 s). A drop therefore lasts about 1.25 s
			// plus a few frames.
			if( itemDropList[i].state == gb2EnemyDropData._DROP_STATE._DROP_STATE_INIT ) {
				
				if( itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_MANA ) {

					x = itemDropList[i].position.x;
					y = itemDropList[i].position.y;

					itemDropList[i].obj = ( GameObject )Instantiate( manaEffectPrefab );
					itemDropList[i].obj.transform.parent = puzzleDeleteEffectRoot.transform;
					Util.SetX( itemDropList[i].obj.transform, x );
					Util.SetY( itemDropList[i].obj.transform, y );					
							
					itemDropList[i].obj.SetActive( true );	
					itemDropList[i].obj.particleSystem.Stop();
					itemDropList[i].obj.particleSystem.Clear();
					// Stop and Clear before Play restart the particles from empty.
					itemDropList[i].obj.particleSystem.Play();
					
					itemDropList[i].wait = 0.5f;
					itemDropList[i].state = gb2EnemyDropData._DROP_STATE._DROP_STATE_ANIME1;
				}
				else if( itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_EXP ) {

					x = itemDropList[i].position.x;
					y = itemDropList[i].position.y;
				
					//指定Expよりも上回っていたら
					if(itemDropList[i].expNum > expBigBattlePoint) {
						itemDropList[i].obj = ( GameObject )Instantiate( getExpLargePrefab );
					}
					else {
						itemDropList[i].obj = ( GameObject )Instantiate( getExpPrefab );
					}
				
					itemDropList[i].obj.transform.parent = puzzleDeleteEffectRoot.transform;
					Util.SetX( itemDropList[i].obj.transform, x );
					Util.SetY( itemDropList[i].obj.transform, y );					
							
					itemDropList[i].obj.SetActive( true );	
					itemDropList[i].obj.particleSystem.Stop();
					itemDropList[i].obj.particleSystem.Clear();
					itemDropList[i].obj.particleSystem.Play();
					
					itemDropList[i].wait = 0.5f;
					itemDropList[i].state = gb2EnemyDropData._DROP_STATE._DROP_STATE_ANIME1;				
				}
			}
			else if( itemDropList[i].state == gb2EnemyDropData._DROP_STATE._DROP_STATE_ANIME1 ) {
			
				if( itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_MANA ) {
					if( itemDropList[i].wait <= 0.0f ) {
						itemDropList[i].wait = 0.25f;
				
						// The tween time matches the 0.25 s wait set just above, so the value is
						// added as the effect reaches the icon.
						iTween.MoveTo( itemDropList[i].obj ,iTween.Hash("x", manaIconObject.transform.position.x, 
																		"y", manaIconObject.transform.position.y, 
																		"time", 0.25f, 
																		"easetype", iTween.EaseType.easeOutCubic));
						
						GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MANA_DROP,false,false,3 );
						
						itemDropList[i].state = gb2EnemyDropData._DROP_STATE._DROP_STATE_ANIME2;
					}
					
					// The timer is checked before it is decremented, so the move starts on the
					// first frame after it reaches zero.
					itemDropList[i].wait -= Time.deltaTime;
				}
				else if( itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_EXP ) {
					if( itemDropList[i].wait <= 0.0f ) {
						itemDropList[i].wait = 0.25f;
				
						iTween.MoveTo( itemDropList[i].obj ,iTween.Hash("x", expIconObject.transform.position.x, 
																		"y", expIconObject.transform.position.y, 
																		"time", 0.25f, 
																		"easetype", iTween.EaseType.easeOutCubic));
						
						GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MANA_DROP,false,false,3 );
						
						itemDropList[i].state = gb2EnemyDropData._DROP_STATE._DROP_STATE_ANIME2;
					}
					
					itemDropList[i].wait -= Time.deltaTime;
				}
			}
			else if( itemDropList[i].state == gb2EnemyDropData._DROP_STATE._DROP_STATE_ANIME2 ) {
			
				if( itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_MANA || itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_EXP ) {
					if( itemDropList[i].wait <= 0.0f ) {
					
						if( itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_MANA ) {
							// Totals change only here, at the end of the flight, and the label is
							// formatted with group separators and no decimals.
							manaNum += itemDropList[i].manaNum;
							manaNumLabel.text = string.Format("{0:n0}",manaNum);
						}
						else if( itemDropList[i].itemType == gb2EnemyDropData._DROP_ITEM_TYPE._DROP_ITEM_TYPE_EXP ) {
							expNum += itemDropList[i].expNum;
							expNumLabel.text = string.Format("{0:n0}",expNum);
							
							//指定Expよりも上回っていたら
							if(itemDropList[i].expNum > expBigBattlePoint) {
								TweenScale tweenScale = expWindowObject.GetComponent<TweenScale>();
								tweenScale.ResetToBeginning();
								tweenScale.enabled = true;
								tweenScale.PlayForward();
							}
						}
				
						// Emission stops but the object stays 0.5 s longer, so particles already
						// emitted can still play out before it is destroyed.
						changeEnableEmission( itemDropList[i].obj, false );
						
						itemDropList[i].wait = 0.5f;
						
						itemDropList[i].state = gb2EnemyDropData._DROP_STATE._DROP_STATE_DESTROY;
					}
					
					itemDropList[i].wait -= Time.deltaTime;
				}
			}
			else if( itemDropList[i].state == gb2EnemyDropData._DROP_STATE._DROP_STATE_DESTROY ) {

				itemDropList[i].wait -= Time.deltaTime;
				
				if( itemDropList[i].wait <= 0.0f ) {
					itemDropList[i].obj.SetActive( false );
					Destroy( itemDropList[i].obj );
					itemDropList[i].obj = null;
				
					// The state is reset before the entry is removed; once removed it is never
					// visited again.
					itemDropList[i].state = gb2EnemyDropData._DROP_STATE._DROP_STATE_INIT;
					itemDropList.Remove( itemDropList[i] );
				}
			}
		}
		
		
		
	}	
	
	
	/**
	 * モンスターの管理処理
	 */
	private void enemyManager()
	{
		int		i;
	
		// Each enemy runs its update and then its HP gauge animation every frame, in list order.
		for( i = 0; i < enemyList.Count(); i++ ) {
			enemyList[i].manager();
			enemyList[i].hpGaugeAnim();
		}
	}
	
	
	/**
	 * 指定の状態となっているユニットの数を返す
	 * @param _state	検索するステータス
	 * @return	ステータスと一致しているユニットの数
	 */
	public int checkUnitState( gb2PlayerUnit._UNIT_STATE _state )
	{
		// Counts only the own player's units, never the opposing player's.
		int	ret = 0;

		foreach( gb2PlayerUnit obj in BattlePlayer.unitData ) {
			
			//状態が一致していたら
			if( obj.state == _state ) {
				ret++;
			}
		}
		
		return ret;
	}		
	
	/**
	 * モンスターの行動順を決められるようにするかどうかを判定する
	 */
	private bool setEnemyAttack()
	{
		// Each call walks enemies in list order and flags every one it visits, so each enemy
		// counts down once per turn. For example, attackTurn 3 becomes 2 and the loop continues,
		// while 1 becomes 0 and that enemy acts. The call returns true after the first enemy that
		// acts, so the rest are handled on later calls; false means every enemy has been flagged.
		for(int i = 0; i < enemyList.Count; i++) {
			
			//既に行動順が決まっていたら
			if(enemyList[i].actionTurnFlag == true) {
				continue;
			}
			
			//行動順が決まっていないなら、行動順が回って来たら（フラグ）
			enemyList[i].actionTurnFlag = true;
			
			//待機
			if( enemyList[i].turnNotAttackFlag == false ) {
			
			
				//ターンを減らす
				enemyList[i].attackTurn--;
				
				//数字情報を更新
				enemyList[i].updateAttackTurn();
				
							
				//敵のスキルを決める
				if(enemyList[i].attackTurn <= 0) {
					
					//このターンの攻撃によるAI行動処理
					setEnemyAiPatterInfo(i);
					
					//行動パターンの抽選テーブルリストをセットする
					enemyList[i].setAiPatternLotList();
					
					//抽選可能なパターンの最大値を求める
					int lotRange = enemyList[i].getAttackLotRange();
					
					//ランダムで抽選暗号を決める
					int lotNum = random(0,lotRange);
				
					//ランダムで抽選暗号から、敵の行動を決める
					enemyList[i].getAttackLot(lotNum);
					
					//シーケンス管理用のバトル終了パターンを作る
					actEnemy = i;

					//攻撃したモンスターの削除もしないように
					changeEnemyIndex = -1;
					
					
					// Returning here leaves later enemies unflagged, so the next call resumes with
					// them.
					return true;
				}
			}
		}
	
		return false;
	}
	
	//エネミーコア
	private void updateEnemyCore()
	{
		//リセット前の値からの読込がされる部分
		//ターン毎における、
		//スキルの状態リセット
		//(プレイヤー)
		
		for( int i = 0; i < BattlePlayer.unitData.Length; i++) {
			// Own units' silence state is cleared at the start of each turn, before any core
			// values are recalculated.
			BattlePlayer.unitData[i].skillData.actionSkillSilenceState = false;
		}
		
		
		//PvP判定
		if ( checkTargetEnemyPlayer() )
		{
			
		}
		else
		{
			// Enemy core values are updated only outside PvP; the PvP branch does nothing.
			for( int i = 0; i < enemyList.Count; i++) {
				updateEnemyCoreNum( i );
			}			
		}
		
		//増減量が反映されるのが、ターン終了後なので、ターン始めにアイコンをアップデート
		for( int i = 0; i < BattlePlayer.unitData.Length; i++) {
			// Icons are refreshed after the enemy core updates so they show the changes from this
			// turn.
			BattlePlayer.unitData[i].skillData.updateActionSKillParamUpIcon();
		}		
		
		
		//自分コアアップデート
		updatePlayerCore( ref turnBattlePlayer );
		
		// The opposing player's core is updated only when checkTargetEnemyPlayer is true.
		if ( checkTargetEnemyPlayer() )
		{
			updatePlayerCore( ref turnBattleEnemyPlayer );
		}		
	}

	/**
	 * モンスター全滅判定
	 */
	private bool checkEnemyDead()
	{
		//PvP判定
		if ( checkTargetEnemyPlayer() )
		{
			// Against an enemy player, any unit not yet dead means the battle continues.
			for( int i = 0; i < BattleEnemyPlayer.unitData.Length; i++) 
			{
				if( BattleEnemyPlayer.unitData[i].checkDead() == false ) {
					return false;
				}
			}
		}
		else
		{		
			//チュートリアルの判定
			if( tutorialController.tutorialFlag ) {
				// While the tutorial has enemyEndure set, enemies never count as wiped out.
				if( tutorialController.enemyEndure ){
					return false;
				}
			}			

			for( int i = 0; i < enemyList.Count(); i++ ) {
				// An enemy still counts as alive while hp exceeds totalDamage. With hp 100 and
				// totalDamage 100 it counts as dead, and an empty list returns true.
				if( enemyList[i].hp > enemyList[i].totalDamage ) {
					return false;
				}
			}
		}
		
		return true;
	}
	
}
