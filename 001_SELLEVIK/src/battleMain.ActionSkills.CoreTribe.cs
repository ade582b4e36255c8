/*
 * Carries out the effects of action skills during battle: taking over an opponent's cores on the
 * board, reviving, clearing or granting buffs, transforming monsters and skills, changing tribes,
 * healing, multi-target magic attacks, and recolouring or erasing pieces. Unit skills mostly pick
 * targets by a type code (1 the caster, 5 all living allies, 7 the lowest-HP ally, other codes via
 * checkSkillTargetUnit), apply the effect, spawn a particle, and raise endFlag so the sound plays
 * once and only if something happened. Board skills scan the pzlMas grid into a list of pzl
 * indices, then draw from it at random without replacement. Enemy-side code switches between
 * BattleEnemyPlayer.unitData and enemyList through checkTargetEnemyPlayer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public partial class battleMain : MonoBehaviour{

	/**
	 * コア強奪
	 *  
	 * @param   int  _unit       ユニット
	 *  
	 * @param   int  _targetType ドロップ種類
	    "11":敵の攻撃コア
	    "12":敵の守備コア
	    "13":敵の回復コア
	    "15":敵の封印コア
	 *  
	 * @param   int  _turn       ドロップ持続ターン数
	 *  
	 * @param   int  _point      倍率
	 *  
	 * @param   int  _num        生成数
	 *  
	 * @return  void
	 */
	private void actionSkillCoreSteal(int _unit, int _targetType,int _turn,int _point,int _num){
		// work is the random position inside checkIndex; targetIndex is the pzl index stored at
		// that position.
		int work = 0;
		int targetIndex = 0;
		int corePuzzle;
		bool ret = false;
		// Raised once any core has been converted; it only decides whether the colour-change sound
		// is played at the end.
		bool endFlag = false;
		
		SELECT_MAS_INDEX selMas = new SELECT_MAS_INDEX();
		// Holds pzl indices, not grid coordinates, and is filled completely before any conversion,
		// so a core converted in this call cannot be picked again.
		List<int> checkIndex = new List<int>();
		checkIndex.Clear();
		//-------------------------------------------------
		// 先に対象となるパズルのリストアップ
		for( int j = 0 ; j < FIELD_WIDTH ; j++ ){
			for( int i = 0 ; i < FIELD_HEIGHT ; i++ ){
				corePuzzle = pzlMas[j][i].pzl;
				if( corePuzzle == -1 )continue;
				// Each target type accepts two piece types: the type checked first, and the player
				// core of the same role when another player owns it. Cores owned by BattlePlayer
				// are never collected. A target type outside 11, 12, 13 and 15 collects nothing,
				// so the conversion loop stops at once.
				if( _targetType == 11 ){
					if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX ){
						checkIndex.Add( corePuzzle );
					}
					else if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK ){
						// corePlayerFlag records which player owns a player core; only cores whose
						// owner differs from the acting player qualify.
						if ( pzl[corePuzzle].corePlayerFlag != BattlePlayer.playerFlag ){
							checkIndex.Add( corePuzzle );
						}
					}
				}
				else if( _targetType == 12 ){
					if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER ){
						checkIndex.Add( corePuzzle );
					}
					else if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER ){
						if ( pzl[corePuzzle].corePlayerFlag != BattlePlayer.playerFlag ){
							checkIndex.Add( corePuzzle );
						}
					}
				}
				else if( _targetType == 13 ){
					if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL ){
						checkIndex.Add( corePuzzle );
					}
					else if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL ){
						if ( pzl[corePuzzle].corePlayerFlag != BattlePlayer.playerFlag ){
							checkIndex.Add( corePuzzle );
						}
					}
				}
				else if( _targetType == 15 ){
					if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED ){
						checkIndex.Add( corePuzzle );
					}
					else if( pzl[corePuzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED ){
						if ( pzl[corePuzzle].corePlayerFlag != BattlePlayer.playerFlag ){
							checkIndex.Add( corePuzzle );
						}
					}
				}
			}
		}

		//-------------------------------------------------
		// コア変更
		for( int i = 0 ; i < _num ; i++ ){
		
			// Reset per pick so the removal, effect and background work below runs only for a
			// piece that was actually converted.
			ret = false;

			// チェック対象なし
			if( checkIndex.Count <= 0 ){
				// Fewer candidates than _num ends the loop early; for example _num 3 with 2
				// candidates converts 2 cores.
				break;
			}
			
			//ランダムで一つピックアップ
			work = random(0,checkIndex.Count);
			targetIndex = checkIndex[work];
			
			if( targetIndex == -1 )continue;

			// Conversion turns the piece into the acting player's core of the same role, lasting
			// _turn turns with strength _point.
			if( _targetType == 11 ){
				pzl[targetIndex].setPlayerCoreAttack( _turn , _point ,BattlePlayer.playerFlag );
				ret = true;
			}
			else if( _targetType == 12 ){
				pzl[targetIndex].setPlayerCoreBarrier( _turn , _point ,BattlePlayer.playerFlag );
				ret = true;
			}
			else if( _targetType == 13 ){
				pzl[targetIndex].setPlayerCoreHeal( _turn , _point ,BattlePlayer.playerFlag );
				ret = true;
			}
			else if( _targetType == 15 ){
				// A sealed core keeps the attribute it already seals; only its owner, duration and
				// strength change.
				pzl[targetIndex].setPlayerCoreColorSealed( _turn ,pzl[targetIndex].coreSealedAttributeType, _point ,BattlePlayer.playerFlag );
				ret = true;
			}
			
			if( ret ){
				// The old piece object is removed before the effect is played at the piece's world
				// position, so the converted core is shown in its new form.
				deletePieceObject(targetIndex);
				setEffectDataParticle(pieceChangeColorEffectData,pzl[targetIndex].getWorldPos().x,pzl[targetIndex].getWorldPos().y,2.0f);
				selMas = searchPuzzleMas(targetIndex);
				
				// searchPuzzleMas returns -1 coordinates when it finds no cell for the piece; the
				// background sprite is only hidden when both coordinates are valid.
				if( selMas.indexX != -1 && selMas.indexY != -1 ){
					pzlMas[selMas.indexX][selMas.indexY].bgObjSprite.alpha = 0.0f;
				}
				
				// The condition effect is deactivated and destroyed, and the reference is nulled
				// so later checks see that the piece has no condition effect.
				if( pzl[targetIndex].conditionEffectObj != null ){
					pzl[targetIndex].conditionEffectObj.SetActive( false );
					Destroy( pzl[targetIndex].conditionEffectObj );		
					pzl[targetIndex].conditionEffectObj = null;
				}
				
				endFlag = true;
			}
			
			// チェック済みリストから削除
			checkIndex.RemoveAt( work );
		}
		
		// Runs whether or not any core was converted.
		updateEnemyCore();
		if( endFlag ){
			// SE再生	
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);	
		}
	}

	/**
	 * 対象ユニット生き返しスキル
	 *  
	 * @param   int  _unit ユニット
	 * 
	 * @param   int  _num  対象数
	 * 
	 * @param   int  _targetAbilityType　ユニットの対象になる特性       
	 *  
	 * @param   int  _point   回復倍率
	 *  
	 * @return  bool 成功true　失敗false
	 */
	 private bool actionSkillRevivalTargetAbility(int _unit,int _num,int _targetAbilityType,int _point){
		// A _num of zero or less means as many tries as there are player units, for example 5
		// tries with a 5-unit team.
		int num = _num;
		int hp;
		bool endFlag = false;
		
		if( num <= 0 ){
			  num = BattlePlayer.unitData.Length;
		}
		for( int i = 0 ; i < num ; i++ ){
		    // The index is asked for afresh on each pass; -1 means no match was found, and that
		    // pass then does nothing.
		    int idx = getDeadLearningAbilityUnitIndex(_targetAbilityType);
		  	if (idx != -1)
		  	{
		  		// The HP lower limit is refreshed before the revival HP is computed and applied.
		  		BattlePlayer.unitData[idx].refreshHpLimitLower();
		  		// Revival HP is derived from the unit's maximum HP and the _point rate through
		  		// getSkillParam.
		  		hp = getSkillParam(BattlePlayer.unitData[idx].unitMaxHp, _point);
		  		BattlePlayer.unitData[idx].revive(hp);
		  		loadEffectDataParticle(reviveEffectPrefab, BattlePlayer.unitData[idx].getWorldPos().x, BattlePlayer.unitData[idx].getWorldPos().y, 2.0f, false);
		  		endFlag = true;
			}
		}

		// Returns true only when at least one unit was revived, so the caller can tell whether the
		// skill had an effect.
		if( endFlag ){
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3);
			return true;		
		}
		
		return false;
	 
	}
	/**
	 * 敵の攻撃力アップ解除
	 *  
	 * @param   int  _unit ユニット
	 *
	 * @param   int  _enemy 敵
	        targetType
			5：敵全体 		
			それ以外：_enemyの１体 	 
	 * @param   int  _targetType　敵の対象			
	 *  
	 * @return  void
	 */
	 private void actionSkillEnemyAttackUpEraser(int _unit,int _enemy,int _targetType){
		// Type 5 clears attack-up buffs on every enemy; any other type clears them on the single
		// enemy at index _enemy, which must be valid for whichever list checkTargetEnemyPlayer
		// selects.
		int enemyLength;
		bool endFlag = false;
		
		if ( _targetType == 5 ){
			if( checkTargetEnemyPlayer() ){
				enemyLength = BattleEnemyPlayer.unitData.Length;
			}else{
				enemyLength = enemyList.Count;
			}
			// Dead enemy-player units are skipped and do not raise endFlag; enemyList entries are
			// processed without a death check.
			for( int i = 0 ; i < enemyLength ; i++ ){
				if( checkTargetEnemyPlayer() ){
					// A dead unit's buffs are left as they are and no effect is played for it.
					if( BattleEnemyPlayer.unitData[i].checkDead() ){continue;}
					
					// AtkUpのリフレシュを行う
					BattleEnemyPlayer.unitData[i].skillData.refreshAtkParamUpAll();
					loadEffectDataParticle( statusUpRefreshEffectPrefab, BattleEnemyPlayer.unitData[i].getWorldPos().x, BattleEnemyPlayer.unitData[i].getWorldPos().y, 2.0f, false );
				}else{
					// AtkUpのリフレシュを行う
					enemyList[i].refreshAtkParamUpAll();
					loadEffectDataParticle( statusUpRefreshEffectPrefab, enemyList[i].getWorldPos().x, enemyList[i].getWorldPos().y, 2.0f, false );
				}
			    endFlag = true;
			}		
		}else{
			// The single-target branch does no death check and always raises endFlag.
			if( checkTargetEnemyPlayer() ){
				BattleEnemyPlayer.unitData[_enemy].skillData.refreshAtkParamUpAll();
				loadEffectDataParticle( statusUpRefreshEffectPrefab, BattleEnemyPlayer.unitData[_enemy].getWorldPos().x, BattleEnemyPlayer.unitData[_enemy].getWorldPos().y, 2.0f, false );
			}else{
				enemyList[_enemy].refreshAtkParamUpAll();
				loadEffectDataParticle( statusUpRefreshEffectPrefab, enemyList[_enemy].getWorldPos().x, enemyList[_enemy].getWorldPos().y, 2.0f, false );
			}
			endFlag = true;
		}
		
		// 今回何かが起動していれば 
		if( endFlag ){
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_EFFECTRESET, false, false, 3);	
		}
			
	}


	/**
	 * 攻撃力アップ・モンスター変身
 	 *
     * @param   int   _unit       スキル発動ユニットのインデックス
     *
     * @param   int   _targetType 対象
     * 
	 * @param   int   _point   変身倍率
	   
	 * @param   int   _monsterId 変身id
	
	 *  
	 * @return  void
	 */
	private void actionSkillAttackUpChangeMonster(int _unit,int _attribute,int _tribe,int _targetType,int _point,int _monsterId){
		// Type 1 transforms the caster without a death check; every other type goes to living
		// units that pass checkSkillTargetUnit with _attribute and _tribe.
		bool endFlag = false;
		if( _targetType == 1 ){
			// The transformation rate is set before changeMonster swaps the monster to _monsterId.
			BattlePlayer.unitData[_unit].skillData.setActionSkillChangeMonster( _point );
			BattlePlayer.unitData[_unit].changeMonster( _monsterId );
			
			// エフェクト起動 
			loadEffectDataParticle( skillKyojinNoChikaraPrefab, BattlePlayer.unitData[_unit].getWorldPos().x, BattlePlayer.unitData[_unit].getWorldPos().y, 3.0f, false );
			endFlag = true;
		}else{
			// endFlag is raised only when at least one living unit matched, so an empty match
			// plays no sound.
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j, _targetType, _attribute, _tribe) ){
					BattlePlayer.unitData[j].skillData.setActionSkillChangeMonster( _point );
					BattlePlayer.unitData[j].changeMonster( _monsterId );
					loadEffectDataParticle( skillKyojinNoChikaraPrefab, BattlePlayer.unitData[j].getWorldPos().x, BattlePlayer.unitData[j].getWorldPos().y, 3.0f, false );
					endFlag = true;
				}
			}	
		}

		if( endFlag ){
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_KYOJIN_NO_CHIKARA, false, false, 3);	
		}
	}

	/**
	 * ランダムスキル変化
	 *
	 * @param   battlePlayerData _battlePlayer
	 *
	 * @return  void
	 */
	private void actionSkillChangeRandomSkill( ref battlePlayerData _battlePlayer ){
		// Replaces each unit's triggered random skill with one concrete skill drawn from its
		// result group; actionSkillChangeRandomSkillRestore undoes this.
		int selSkillId;
		int selId;
		int selEggId;

		for (int i = 0; i < _battlePlayer.unitData.Length; i++) {
			// actionSkillSelect is the index of the chosen skill in actionSkillList; a negative
			// value means no skill was chosen.
			selSkillId = _battlePlayer.unitData[i].skillData.actionSkillSelect;
			// 起動したスキルがない
			if (selSkillId < 0) {continue;}
			
			// 起動したスキルが技能発動ではない
			if (!_battlePlayer.unitData[i].skillData.actionSkillTrigger) {continue;}

			// スキル効果がランダムスキルではない
			if (!_battlePlayer.unitData[i].skillData.checkRandomSkill( selSkillId )){
				// Only skills that checkRandomSkill marks as random are replaced; others keep
				// their effect.
				continue;
			}
			
			// 選んだ効果のスキルIDのリストを取得
			List<int> resultIdList = masterDataManager.Instance.getActionSkillIdGroupList (
				_battlePlayer.unitData[i].skillData.actionSkillList[selSkillId].actionSkillData.ResultDetail);
			// ResultDetail of the selected skill names a group in the master data; an empty group
			// leaves the skill unchanged.
			if (resultIdList.Count <= 0){
				continue;
			}
			
			// 取得したリストからランダムで抽出
			selId = random(0,resultIdList.Count);
			selEggId = resultIdList[selId];
			// Ids of zero or less are not applied, so the skill stays as it was for this unit.
			if( selEggId <= 0 ){ continue; }

			// スキル変身
			_battlePlayer.unitData[i].skillData.setChangeActionSkill(  selSkillId , selEggId );
		}
	}

	/**
	 * 変身スキルの効果を戻す
	 *  
	 * @param   battlePlayerData _battlePlayer ターンプレイヤー
	 *  
	 * @return  void
	 */
	private void actionSkillChangeRandomSkillRestore( ref battlePlayerData _battlePlayer ){
		// Every unit is restored, including dead units and units whose skill was never replaced.
		for (int i = 0; i < _battlePlayer.unitData.Length; i++) {
		   _battlePlayer.unitData[i].skillData.restoreChangeActionSkill();
		}
	}
	
	/**
	 * ２つの属性のドロップへ変化
	 *  
	 * @param   int  _attribute1 属性１
	 * 
	 * @param   int  _attribute2 属性２
	 *  
	 * @return  void
	 */
	private void actionSkillBoardTwoColorRefresh(int _attribute1,int _attribute2){
		// Recolours every eligible piece on the board into two attributes split as evenly as
		// possible, then refreshes the enemy core state.
		int work = 0;
		int index = 0;
		int num1,num2;
		int pieceIndex;
		List<int> checkIndex = new List<int>();
		checkIndex.Clear();
		//-------------------------------------------------
		// 消す対象にならないパネル
		// 削除対象にならないコア
		// 先に対象となるパズルのリストアップ
		for( int j = 0 ; j < FIELD_WIDTH ; j++ ){
			for( int i = 0 ; i < FIELD_HEIGHT ; i++ ){
				pieceIndex = pzlMas[j][i].pzl;
				if( pieceIndex == -1 )continue;
				if( checkBrokenSpace(pieceIndex)){
				  continue;
				}
				if( checkEnemyCore(pzl[pieceIndex].type,true)){
  				  continue;
				}
				
				if( checkNotTargetPieceCondition(pieceIndex)){
					continue;
				}
				// Each eligible piece loses its object during the scan, before setRefresh gives it
				// a new type below.
				deletePieceObject( pieceIndex );
				// 背景はドロップ消去にしておく
				pzlMas[j][i].bgObjSprite.alpha = 1.0f;
				checkIndex.Add( pieceIndex );
			}
		}
		// 属性指定が均等になるように調整用のカウント
		num1 = checkIndex.Count/2;
		num2 = checkIndex.Count - num1;
		// ドロップ生成
		while(true){
			// The loop ends only when every collected piece has been drawn once and removed.
			if( checkIndex.Count <= 0 ){
				break;
			}
			// ランダムで一つ抽出する
			
			work = random(0,checkIndex.Count);
			index = checkIndex[work];
		
			if( num1 > 0 ){
				// The attribute number is cast to MONSTER_ATTRIBUTE and mapped to the matching
				// piece type by getMonsterAttributeEggType.
				pzl[index].setRefresh( getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)_attribute1) );
				--num1;
			}else if(num2 > 0){
				pzl[index].setRefresh( getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)_attribute2) );
				--num2;
			}else{
				pzl[index].setRefresh( getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)_attribute1) );
			}
			
			// エフェクト
			setEffectDataParticle(pieceChangeColorEffectData,pzl[index].getWorldPos().x,pzl[index].getWorldPos().y,2.0f);
			checkIndex.RemoveAt(work);
		}
		updateEnemyCore();
		// The sound plays even when no piece was eligible.
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);	
	}
	
	/**
	 * 固定バリア付与
	 *  
	 * @param   int  _unit				ユニット
	 * @param   int  _attribute			属性
	 * @param   int  _tribe				種族
	 * @param   int  _targetType		対象ユニット
	 * 										1				1体
	 * 										7				HP最少の味方
	 * 										その他		checkSkillTargetUnitで判定
	 * @param   int  _fixingPoint		固定ポイント
	 * @param   int  _point				倍率
	 *  
	 * @return  void
	 */
	 private void actionSkillFixingBarrier(int _unit ,int _attribute,int _tribe,int _targetType,int _fixingPoint,int _point){
		// Type 1 targets the caster and type 7 the lowest-HP ally, both without a death check;
		// other types go to living units matched by checkSkillTargetUnit.
		bool endFlag = false;

		if( _targetType == 1 ){
			BattlePlayer.unitData[_unit].skillData.setActionSkillFixingBarrier( _fixingPoint , _point );
			endFlag = true;
	  	}else if( _targetType == 7 ){
		    // The index from getLowHpUnitIndex is used directly into unitData.
		    int idx = getLowHpUnitIndex();
		    BattlePlayer.unitData[idx].skillData.setActionSkillFixingBarrier( _fixingPoint , _point );
			endFlag = true;
		}else{
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,_targetType,_attribute,_tribe) ){
					BattlePlayer.unitData[j].skillData.setActionSkillFixingBarrier( _fixingPoint , _point );
					endFlag = true;
				}
			}	
	  	}
	  	
	  	if( endFlag ){
	  		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false , false , 3);			
	  	}
	}

	/**
	 * 回復処理
	 *  
 	 * @param   int  _unit              ユニット
 	 * 
     * @param   int   _targetType 対象
     *  
	 * @param   int   _point 倍率
     * 
     * @param   int   _animationId アニメーション番号
      	
	 * @return  void
	 */
	private void actionSkillLifeRecover(int _unit,int _targetType,int _point,int _animationId,int _attribute,int _tribe){
		// [true]小回復
		// [false]大回復
		bool lifeRecoverType = false;
		bool endFlag = false;

		// An _animationId above 1 selects the small-heal sound; 0 or 1 selects the large-heal
		// sound.
		if( _animationId > 1 ){
			lifeRecoverType = true;
		}

		int work;
		// The heal amount is based on the caster's max HP, not its current unitHp.
		int recoverHp = getSkillParam(BattlePlayer.unitData[_unit].unitMaxHp,_point);

		// 回復量の補正
		float boostRate = getAbilityRecoverBoost(ref turnBattlePlayer,_unit);
		// The boost multiplies the heal and the cast truncates; for example 333 with a rate of 1.5
		// gives 499.5, stored as 499.
		recoverHp = (int)(recoverHp*boostRate);
	
		// Each target type is checked in its own if; types 1, 5, 7, 2, 3 and 22 are handled, and
		// any other type heals nobody.
		if( _targetType == 1 ){
			// Type 1 heals the caster at _unit without a death check.
			unitActionSkillRecover( ref turnBattlePlayer , _unit ,recoverHp , lifeRecoverType, false);
			endFlag = true;
		}
		if( _targetType == 5 ){
			// Indices come from BattlePlayer.unitData while the heal is applied through
			// turnBattlePlayer.
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				unitActionSkillRecover( ref turnBattlePlayer , j , recoverHp , lifeRecoverType, false);
				endFlag = true;
			}
		}
		
		if( _targetType == 7 ){
			work = getLowHpUnitIndex();
			unitActionSkillRecover( ref turnBattlePlayer , work , recoverHp , lifeRecoverType, false);
			endFlag = true;
		}
		
		if( _targetType == 2 ){
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,2,_attribute,_tribe)) {
					unitActionSkillRecover( ref turnBattlePlayer , j , recoverHp , lifeRecoverType, false);
					endFlag = true;
				}
			}
		}
		
		if( _targetType == 3 ){
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,3,_attribute,_tribe)) {
					unitActionSkillRecover( ref turnBattlePlayer , j , recoverHp , lifeRecoverType, false);
					endFlag = true;
				}
			}
		}
		
		// 対象種別22の味方を回復
		if( _targetType == 22 ){
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,22,_attribute,_tribe)) {
					unitActionSkillRecover( ref turnBattlePlayer , j , recoverHp , lifeRecoverType, false);
					endFlag = true;
				}
			}
		}
	
		// SE再生
		if( endFlag ){
		  	if( lifeRecoverType ){
		  		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3);
		  	}else{
		  		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE, false, false, 3);
		  	}
		  	// Played after the small or large heal sound whenever at least one unit was healed.
		  	GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3);	
		}
		
		// スキル回復の回数を記録しておく
		recoverSkillCount++;
	}
	
	/**
	 * 毒状態の敵へのダメージ増加
	 *  
	 * @param   int  _unit ユニット
	 * @param   int _enemy　対象の敵
	   
	 * @param	int _targetType		対象
	 * 										5			敵全体
	 * 										それ以外	_enemyの１体
	 * 
	 * 
	 * @param   int _point　倍率					
	 * @param   int _optionPoint	毒状態の敵への追加倍率		
	 * @param   int _group	グループ
	 * @return  void
	 */
	private void actionSkillMagicPoisonUp(int _unit, int _enemy, int _targetType, int _point , int _optionPoint, int _group ){
		// Deals skill damage to one enemy or to all enemies, with a higher rate against poisoned
		// targets, then applies drain to the damage dealt.
		int hitPoint, calcDmg;
		int damage = 0; // 通常攻撃はダメージを加算する
		int attackCount = 1;
		int enemyLength , groupTmp;
		bool drainFlag = false;

		// The group bonus from getAttackSkillGroupUp is added to every rate below.
		groupTmp = BattlePlayer.unitData[_unit].skillData.getAttackSkillGroupUp(_group);
		// actionSkillAddPieceNum sets the hit count: 6 or more gives 3 hits, 1 to 5 gives 2, and 0
		// keeps 1.
		if (BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 6) {
			attackCount = 3;
		} else if (BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 1) {
			attackCount = 2;
		}

		// When checkEnemyLive(0) fails the method returns before any damage, sound or clearing of
		// the attack-up buff.
		if( !checkEnemyLive(0) ){
			return;
		}

		if( _targetType == 5 ){
		  	// 攻撃メッセージ表示
		  	BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
			if( checkTargetEnemyPlayer() ){
				enemyLength = BattleEnemyPlayer.unitData.Length;
			}else{
				enemyLength = enemyList.Count;
			}
			for( int i = 0 ; i < enemyLength ; i++ ){
				if( checkTargetEnemyPlayer() ){
					if( BattleEnemyPlayer.unitData[i].checkDead() ){continue;}
					if( BattleEnemyPlayer.unitData[i].skillData.checkPoisonState() ){
						// Rate for a poisoned enemy is _point+_optionPoint+groupTmp; with 200, 100
						// and 50 that is 350, against 250 for an enemy without poison.
						hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_point+_optionPoint+groupTmp );
					}else{
						hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_point+groupTmp );
					}
				}else{				
					// enemyList entries are not checked for death here, while dead enemy-player
					// units are skipped above.
					if( enemyList[i].checkPoisonState() ){
						hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_point+_optionPoint+groupTmp );
					}else{
						hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_point+groupTmp );
					}
				}
			    // Damage runs in three steps: getUnitSkillDamage computes it, checkDamageInvalid
			    // can zero it, and setEnemyDamage applies it with attackCount and returns the
			    // amount dealt.
			    calcDmg = getUnitSkillDamage( _unit , i , hitPoint , 0 , 0 ,false);
	
				if( checkDamageInvalid( _unit , i , 0) ){
					calcDmg = 0; // 戦場から逃亡しているものはダメージなし
				}
				
				// 通常スキルによる攻撃(ダメージ算出から経験値の処理をまで)
				calcDmg = setEnemyDamage( _unit , i , calcDmg , attackCount ,false , 0 , false , false ,false , battleMain._DMG_VIEW_TYPE._NORMAL , false);

				// 攻撃ヒット音
				setAttackHitSe( _unit );
				
				// The total over all enemies is what the drain step below receives.
				damage += calcDmg;
			}

			// 敵リスト全員に攻撃後に吸収特性処理
			if( abilityAttackDrain(  ref turnBattlePlayer ,_unit , damage ) ){
				drainFlag = true;
			}
		}else{
			if( checkTargetEnemyPlayer() ){
				if( BattleEnemyPlayer.unitData[_enemy].skillData.checkPoisonState() ){
					hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_point+_optionPoint+groupTmp);
				}else{
					hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower() ,_point+groupTmp);
				}
			}else{
				if( enemyList[_enemy].checkPoisonState() ){
					hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_point+_optionPoint+groupTmp);
				}else{
					hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower() ,_point+groupTmp);
				}
			}
			calcDmg = getUnitSkillDamage( _unit , _enemy , hitPoint , 0 , 0 ,false);
			
			if( checkDamageInvalid( _unit , _enemy , 0) ){
			 	calcDmg = 0; // 戦場から逃亡しているものはダメージなし
			}
			
			// 通常攻撃による攻撃(ダメージ算出から経験値の処理をまで)
			calcDmg = setEnemyDamage( _unit , _enemy , calcDmg , attackCount ,false , 0 , false , false ,false , battleMain._DMG_VIEW_TYPE._NORMAL , false);

			// 攻撃後に吸収特性処理
			if( abilityAttackDrain(  ref turnBattlePlayer ,_unit , calcDmg ) ){
				drainFlag = true;
			}

			// 攻撃ヒット音
			setAttackHitSe( _unit );
		}
		
		// 攻撃力のアップ情報を初期化
		BattlePlayer.unitData[_unit].skillData.clearActionSkillAttackUp();

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3);

		if( drainFlag ){
			// SE再生 
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3);
		  	GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3);	
		}
	}
	/**
	 * スキルによる種族変化ターン(敵味方全体)
	 *  
	 * @param   int  _unit ユニット
	   
	 * @param   int _changeTribe　変化させたい種族
	   
	 * @param   int  _turn　ターン数						
	 * @return  void
	 */
	private void actionSkillChangeTribeTurnAll(int _unit,int _changeTribe,int _turn){
		// Applies a tribe change lasting _turn turns to every living ally and to the enemy side.
		int enemyLength;
		bool endFlag = false;

		// 種族変化無効のチェック
		bool rateFlag = checkAbilityNoChangeTribe();
		if( rateFlag ){ return; }

		// 自陣
		for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
			if (BattlePlayer.unitData[j].checkDead()) { continue; }
			// 変化前の種族と変化先の種族のエフェクト表示を変更させる
			setTribeChangeParticle(BattlePlayer.unitData[j].getWorldPos().x , BattlePlayer.unitData[j].getWorldPos().y , (int)BattlePlayer.unitData[j].getMonsterTribe() , _changeTribe );

			BattlePlayer.unitData[j].skillData.setActionSkillChangeTribeTurn( _changeTribe , _turn );
			// Only the own side raises endFlag; if every ally is dead, enemies still change tribe
			// but no sound plays.
			endFlag = true;
		}

		// 敵陣
		if( checkTargetEnemyPlayer() ){
			enemyLength = BattleEnemyPlayer.unitData.Length;
		}else{
			enemyLength = enemyList.Count;
		}
		// Dead enemy-player units are skipped; enemyList entries are changed without a death
		// check.
		for( int i = 0 ; i < enemyLength ; i++ ){
			if( checkTargetEnemyPlayer() ){
				if( BattleEnemyPlayer.unitData[i].checkDead() ){continue;}
				// 変化前の種族と変化先の種族のエフェクト表示を変更させる 
				setTribeChangeParticle(BattleEnemyPlayer.unitData[i].getWorldPos().x , BattleEnemyPlayer.unitData[i].getWorldPos().y , (int)BattleEnemyPlayer.unitData[i].getMonsterTribe() , _changeTribe );
			 	BattleEnemyPlayer.unitData[i].skillData.setActionSkillChangeTribeTurn( _changeTribe , _turn );
			}else{
				setTribeChangeParticle(enemyList[i].getWorldPos().x , enemyList[i].getWorldPos().y , (int)enemyList[i].getMonsterTribe() , _changeTribe );
				enemyList[i].setChangeTribeTurn( _changeTribe , _turn );
			}
		}
		
		if( endFlag ){
		  	GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_CHANGE_TRIBE, false, false, 3);	
		}
	}
	
	/**
	 * スキルによる種族変化(回数)
	 *  
	 * @param   int  _unit         ユニット
	 * @param   int  _attribute    属性
	 * @param   int  _tribe        種族
	 * @param   int  _targetType   対象	
	 *   				1：自身		
	 *   				7：HP最少の味方 		
	 *   				それ以外：checkSkillTargetUnitで判定 
	   
	 * @param   int _changeTribe　変化させたい種族
	   
	 * @param   int  _num　　　変化させたい回数		
	 						
	 * @return  void
	 */
	private void actionSkillChangeTribeCount(int _unit,int _attribute,int _tribe,int _targetType,int _changeTribe,int _num){
		// Applies a tribe change that lasts _num counts, using the same target rules as the fixed
		// barrier: 1 the caster, 7 the lowest-HP ally, others through checkSkillTargetUnit.
		bool endFlag = false;
		int workIndex;

		// 種族変化無効のチェック
		bool rateFlag = checkAbilityNoChangeTribe();
		if( rateFlag ){ return; }

		if( _targetType == 1 ){
			// The particle reads the current tribe, so it is spawned before the change is set.
			setTribeChangeParticle(BattlePlayer.unitData[_unit].getWorldPos().x , BattlePlayer.unitData[_unit].getWorldPos().y , (int)BattlePlayer.unitData[_unit].getMonsterTribe() , _changeTribe );
			BattlePlayer.unitData[_unit].skillData.setActionSkillChangeTribeCount( _changeTribe ,_num );
			endFlag = true;
		}else if( _targetType == 7 ){
		    // The index from getLowHpUnitIndex is used directly into unitData.
		    workIndex = getLowHpUnitIndex();

			setTribeChangeParticle(BattlePlayer.unitData[workIndex].getWorldPos().x , BattlePlayer.unitData[workIndex].getWorldPos().y , (int)BattlePlayer.unitData[workIndex].getMonsterTribe() , _changeTribe );
			
		    BattlePlayer.unitData[workIndex].skillData.setActionSkillChangeTribeCount( _changeTribe ,_num);
			endFlag = true;
		}else{
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,_targetType,_attribute,_tribe) ){
					setTribeChangeParticle(BattlePlayer.unitData[j].getWorldPos().x , BattlePlayer.unitData[j].getWorldPos().y , (int)BattlePlayer.unitData[j].getMonsterTribe() , _changeTribe );
					BattlePlayer.unitData[j].skillData.setActionSkillChangeTribeCount( _changeTribe , _num );
					endFlag = true;
				}
			}	
		}

		if( endFlag ){
		  	GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_CHANGE_TRIBE, false, false, 3);	
		}
		
	}
	/**
	 * スキルによる種族変化
	 *  
	 * @param   int  _unit         ユニット
	 * @param   int  _targetType   対象	
	 *   				1：自身		
	 *   				2：属性系対象 		
	 *   				3：種族系対象 		
	 *   				5：味方全体 
	 * 					7：HP最少の味方
	 * 					22：checkSkillTargetUnitで判定
	 * @param   int  _attribute    属性
	 * @param   int  _tribe        種族
	   
	 * @param   int _changeTribe　変化させたい種族	
	 						
	 * @return  void
	 */
	 
	 private void actionSkillChangeTribe(int _unit,int _targetType,int _attribute,int _tribe,int _changeTribe){
		// Changes tribe through setSkillChangeTribe, with no turn or count limit passed, for the
		// target types listed in the header.
		bool endFlag = false;
		int workIndex;

		// 種族変化無効のチェック
		bool rateFlag = checkAbilityNoChangeTribe();
		if( rateFlag ){ return; }

	    // Types 1 and 7 act on one unit without a death check; types 5, 2, 3 and 22 loop over
	    // living units only.
	    if( _targetType == 1 ){
			setTribeChangeParticle(BattlePlayer.unitData[_unit].getWorldPos().x , BattlePlayer.unitData[_unit].getWorldPos().y , (int)BattlePlayer.unitData[_unit].getMonsterTribe() , _changeTribe );
			BattlePlayer.unitData[_unit].setSkillChangeTribe( _changeTribe );
			endFlag = true;
		}else if( _targetType == 5 ){
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				setTribeChangeParticle(BattlePlayer.unitData[j].getWorldPos().x , BattlePlayer.unitData[j].getWorldPos().y , (int)BattlePlayer.unitData[j].getMonsterTribe() , _changeTribe );
				BattlePlayer.unitData[j].setSkillChangeTribe( _changeTribe );
				endFlag = true;
			}
		}else if( _targetType == 7 ){
		    workIndex = getLowHpUnitIndex();
			setTribeChangeParticle(BattlePlayer.unitData[workIndex].getWorldPos().x , BattlePlayer.unitData[workIndex].getWorldPos().y , (int)BattlePlayer.unitData[workIndex].getMonsterTribe() , _changeTribe );
		    BattlePlayer.unitData[workIndex].setSkillChangeTribe( _changeTribe );
			endFlag = true;
		}else if( _targetType == 2 ){
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,2,_attribute,_tribe) ){
					setTribeChangeParticle(BattlePlayer.unitData[j].getWorldPos().x , BattlePlayer.unitData[j].getWorldPos().y , (int)BattlePlayer.unitData[j].getMonsterTribe() , _changeTribe );
					BattlePlayer.unitData[j].setSkillChangeTribe( _changeTribe );
					endFlag = true;
				}
			}
		}else if( _targetType == 3 ){
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,3,_attribute,_tribe) ){
					setTribeChangeParticle(BattlePlayer.unitData[j].getWorldPos().x , BattlePlayer.unitData[j].getWorldPos().y , (int)BattlePlayer.unitData[j].getMonsterTribe() , _changeTribe );
					BattlePlayer.unitData[j].setSkillChangeTribe( _changeTribe );
					endFlag = true;
				}
			}
		}
		
		// 対象種別22の味方の種族を変化させる
		if( _targetType == 22 ){
			for (int j = 0; j < BattlePlayer.unitData.Length; j++) {
				if (BattlePlayer.unitData[j].checkDead()) { continue; }
				if( checkSkillTargetUnit(j,22,_attribute,_tribe) ){
					setTribeChangeParticle(BattlePlayer.unitData[j].getWorldPos().x , BattlePlayer.unitData[j].getWorldPos().y , (int)BattlePlayer.unitData[j].getMonsterTribe() , _changeTribe );
					BattlePlayer.unitData[j].setSkillChangeTribe( _changeTribe );
					endFlag = true;
				}
			}
		}
		
		if( endFlag ){
		  	GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_CHANGE_TRIBE, false, false, 3);	
		}
	 }
	/**
	 * 魔法拡散攻撃(対象と対象以外の敵で倍率違う)
	 *  
	 * @param   int  _unit ユニット
	   
	 * @param	int _enemy					魔法対象				
	 * @param   int _point　　対象への攻撃倍率					
	 * @param   int _optionPoint	対象以外の敵への攻撃倍率		
	 * @param   int _groupId　グループ					
	 * @return  void
	 */
	private void actionSkillMagicDiffusion(int _unit, int _enemy , int _point, int _optionPoint ,int _groupId){
		// Hits every enemy: the enemy at index _enemy at rate _point and all others at rate
		// _optionPoint, each plus the group bonus.
		int hitPoint, calcDmg;
		int attackCount = 1;
		int enemyLength,groupTmp;
		int damage = 0;
		bool drainFlag = false;

		groupTmp = BattlePlayer.unitData[_unit].skillData.getAttackSkillGroupUp(_groupId);
		// Same hit-count rule as the poison attack: 6 or more added pieces gives 3 hits, 1 to 5
		// gives 2, otherwise 1.
		if (BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 6) {
			attackCount = 3;
		} else if (BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 1) {
			attackCount = 2;
		}
		
		// Returning here also leaves the caster's attack-up buff in place.
		if( !checkEnemyLive(0) ){
			return;
		}

		
		// 攻撃メッセージ表示
		BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
		
		// 敵全員に攻撃力を分散させて設定	
	  	if( checkTargetEnemyPlayer() ){
			enemyLength = BattleEnemyPlayer.unitData.Length;
		}else{
			enemyLength = enemyList.Count;
		}

		for( int i = 0 ; i < enemyLength ; i++ ){
				
			// Only enemy-player units are checked for death; every enemyList entry is attacked.
			if( checkTargetEnemyPlayer() ){
				if( BattleEnemyPlayer.unitData[i].checkDead() ){continue;}
			}
			// 直接攻撃と全体攻撃の威力指定
			if( i == _enemy ){
				hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_point+groupTmp );
			}else{
				hitPoint = getSkillParam(BattlePlayer.unitData[_unit].getAttackPower(),_optionPoint+groupTmp );
			}
			
		    calcDmg = getUnitSkillDamage( _unit , i , hitPoint , 0 , 0 ,false);

			
			if( checkDamageInvalid( _unit , i , 0) ){
				calcDmg = 0; // 戦場から逃亡しているものはダメージなし
			}
			
			// 通常攻撃による攻撃(ダメージ算出から経験値の処理をまで)
			calcDmg = setEnemyDamage( _unit , i , calcDmg , attackCount , false , 0 , false , false ,false , battleMain._DMG_VIEW_TYPE._NORMAL , false);
			
			// 攻撃ヒット音
			setAttackHitSe( _unit );
			
			// Summed so that drain below is based on the total damage over all enemies.
			damage += calcDmg;
		}
		
		// 敵リスト全員に攻撃後に吸収特性処理
		if( abilityAttackDrain(  ref turnBattlePlayer ,_unit , damage ) ){
			drainFlag = true;
		}


		// 攻撃力のアップ情報を初期化
		BattlePlayer.unitData[_unit].skillData.clearActionSkillAttackUp();

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3);

		if( drainFlag ){
			// SE再生 
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3);
		  	GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3);	
		}
	}
	/**
	 * 同じ特性を持っている仲間全員の攻撃力アップ
	 *  
	 * 特性は足し算
	 *  
	 * @param   int  _unit             ユニット
	 * @param   int  _abilityType      指定対象特性
	 * @param   int  _point            倍率
	 * @param   int  _animationId      アニメーション
	 * @param   bool _isPermanent      恒久効果かどうか
	 * 	
	 * @return  void
	 */
	private void actionSkillAttackUpLearningAbilityUnit(int _unit,int _abilityType,int _point, int _animationId, bool _isPermanent = false){
		// Grants the attack-up to every living ally that has learned _abilityType; _isPermanent is
		// passed through to setActionSkillAttackUp.
		bool endFlag = false;

		for (int i = 0; i < BattlePlayer.unitData.Length; i++) {
			if (BattlePlayer.unitData[i].checkDead()) { continue; }

			// Allies without the ability are skipped, and endFlag stays false if none of them
			// qualify.
			if( !BattlePlayer.unitData[i].skillData.checkLearningAbilityType(_abilityType) ){
				continue;
			}
			
			BattlePlayer.unitData[i].skillData.setActionSkillAttackUp(_point, _isPermanent);
			endFlag = true;
		}
		if( endFlag ){
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3);
		}
	}
	
	/**
	 * 指定した属性以外のパネルを消去
	 *  
	 * @param   int  _attribute 属性
	 * @param   int  _num	対象となる数
	 *  
	 * @return  void
	 */
	private void actionSkillPieceEraseOtherAttribute(int _attribute,int _num){
		// Erases up to _num random pieces whose attribute differs from _attribute, skipping broken
		// spaces, enemy cores and pieces in a non-target condition.
		int work,index;
		int pieceIndex;
		List<int> checkIndex = new List<int>();
		bool ret = false;

		for( int j = 0 ; j < FIELD_WIDTH ; j++ ){
			for( int i = 0 ; i < FIELD_HEIGHT ; i++ ){
				pieceIndex = pzlMas[j][i].pzl;
				if( pieceIndex == -1 )continue;
				if( checkBrokenSpace(pieceIndex)){
				  continue;
				}

				if( checkEnemyCore(pzl[pieceIndex].type,true)){
  				  continue;
				}
				if( checkNotTargetPieceCondition(pieceIndex)){
					continue;
				}
				
				// 引数で指定した属性以外を抽選に加える
				if( !equalAttribute(pzl[pieceIndex].type,(monsterMasterData.MONSTER_ATTRIBUTE)_attribute) ){
					checkIndex.Add( pieceIndex );
				}	
			}	
						
		}
		// 抽選対象のパネルを指定した数ブレイク
		for( int i = 0 ; i < _num ; i++ ){
			// Fewer candidates than _num ends the erasing early; for example _num 5 with 3
			// candidates erases 3 pieces.
			if( checkIndex.Count <= 0 ){
				break;
			}
			
			//ランダムで一つ抽出して、ブレイク
			work = random(0,checkIndex.Count);
			index = checkIndex[work];
			if( index == -1 )continue;
			// Each drawn piece is erased with the regular core-break particle and then removed
			// from the list, so no piece is erased twice.
			targetIndexPieceErase(index,coreBreakRegularEffectParticlePrefab,0);
			
			checkIndex.RemoveAt( work );
			ret = true;
		}
		// Both sounds play only when at least one piece was erased.
		if( ret ){
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_DELETE1, false, false, 3);	
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_BREAK, false, false, 3);
		}
	}
}
