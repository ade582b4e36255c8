/*
 * Evaluates passive abilities of battle units at turn boundaries and after damage, and writes the
 * results into per-unit skillData fields, the puzzle board, unit HP and the opposing units. Most
 * methods take a battlePlayerData by ref and walk its unitData array. They test either one ability
 * slot with checkAbilitySingle or the whole unit with checkAbility, and read slot values such as
 * Attribute, ConditionType, OptionValue, AnimationLevel and the effect value. Wrapper methods run
 * a party routine on turnBattlePlayer and then, only in PVP mode, on turnBattleEnemyPlayer, and
 * combine the two boolean results. Several routines zero a skillData field across the whole party
 * before recomputing it, so each call starts from a clean value. The sacrifice path chains into
 * damage, scoring, death handling, damage-triggered recovery and dead-unit abilities in that
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// battle main クラス
/// </summary>
public partial class battleMain : MonoBehaviour
{
	//=========
	//アビリティ
	
	/// <summary>
	/// ターン開始時のアビリティスキル終了
	/// </summary>
	private bool setAbilitySkillEnd( ref battlePlayerData _battlePlayer ,int _unit ){
		//指定属性のコマが入れ替わったか？
		bool _replaceFlag = false;
		// Set when any living unit is healed, so at most one heal sound plays for the whole call;
		// recoverLargeFlag then picks the large or the small variant.
		bool _recoverSoundFlag = false;
		bool recoverLargeFlag = false;
		
		int _effectValue;
		int _animationLevel;
		int _attribute;
		
		// The accumulators are zeroed for every unit, not only _unit, so a value left from an
		// earlier call cannot heal anyone in the apply loop below.
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			_battlePlayer.unitData[i].skillData.abilityRecoverValue = 0;
			_battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge = false;
		}
		
		//配置コマの集計
		setPieceAttributeList();
		
		// Each ability slot of _unit is tested separately, so a unit holding two piece-count
		// recovery abilities adds both into the same accumulator.
		for( int j=0; j < _battlePlayer.unitData[ _unit ].skillData.abilityList.Count; j++ ){
			//----コマ消去で○回復
			if ( _battlePlayer.unitData[ _unit ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_PIECE_NUM_RECOVER ) ) {

				_attribute = getDeletePieceTargetAttributeNum( ref _battlePlayer,_battlePlayer.unitData[ _unit ].skillData.abilityList[ j ].autoSkillData.Attribute );
				if ( _attribute > 0 ) {
					// Recovery scales with the count returned for the slot's attribute. An effect
					// value of 150 with a count of 4 adds 600, and a count of 0 skips the slot
					// entirely.
					_effectValue = _battlePlayer.unitData[ _unit ].skillData.getAbilityEffectValue( j ) * _attribute;
					
					_animationLevel = _battlePlayer.unitData[ _unit ].skillData.abilityList[ j ].autoSkillData.AnimationLevel;
					// An AnimationLevel above 1 selects the large heal effect and sound, while
					// levels 0 and 1 keep the small ones.
					if ( _animationLevel > 1 ) {
						recoverLargeFlag = true;
						_battlePlayer.unitData[ _unit ].skillData.abilityRecoverEffectLarge = true;
					}
					
					_battlePlayer.unitData[ _unit ].skillData.abilityRecoverValue += _effectValue;
					
				}
			}
			//----コマ変化
			if ( _battlePlayer.unitData[ _unit ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_TRANS ) ) {
				_effectValue = _battlePlayer.unitData[ _unit ].skillData.getAbilityEffectValue( j );
				int _attribute1 = _battlePlayer.unitData[ _unit ].skillData.abilityList[ j ].autoSkillData.ConditionType;
				int _attribute2 = _battlePlayer.unitData[ _unit ].skillData.abilityList[ j ].autoSkillData.Attribute;
				// The bound is re-evaluated on every pass. With effect value 3 and
				// abilityWorldOfProsperity 150 it is (int)4.5 = 4 replacement attempts.
				for( int i = 0; i < getAbilityPieceChangeNum ( _effectValue ); i ++ ){
					// ConditionType is passed as the first attribute and Attribute as the second.
					// One successful replacement is enough to report a board change.
					if( replacePiece( _attribute1, _attribute2, true ) ){
						_replaceFlag = true;
					}
				}
			}
		}
		
		// Healing runs in a second pass, so all of the unit's slots have been summed first and the
		// unit is healed once with the total.
		for( int k=0; k < _battlePlayer.unitData.Length; k++ ){
			// Dead units are skipped, so any value accumulated for them is dropped.
			if ( _battlePlayer.unitData[ k ].checkDead() ) {
				continue;
			}
			if ( _battlePlayer.unitData[ k ].skillData.abilityRecoverValue > 0 ) {
				unitActionSkillRecover( ref _battlePlayer, k, _battlePlayer.unitData[ k ].skillData.abilityRecoverValue, _battlePlayer.unitData[ k ].skillData.abilityRecoverEffectLarge, false );
				_recoverSoundFlag = true;
				// A heal also counts as a change for the return value, so callers react to
				// recovery even when no piece was replaced.
				_replaceFlag = true;
			}
		}
		
		if ( _recoverSoundFlag ) {
			if ( recoverLargeFlag ) {
				GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE,false,false,3 );
			}else{
				GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL,false,false,3 );
			}
		}
		// Returns true when any piece replacement succeeded or any living unit was healed.
		return _replaceFlag;
	}
	
	/// <summary>
	/// 全パーティの復讐の憎悪アビリティのHP割合判定
	/// </summary>
	private void checkAbilityChangeHpAllUnit(){
		//まずはPlayer判定
		checkAbilityChangeHp( ref turnBattlePlayer );
		// The opposing party is recalculated only in PVP mode; other modes update turnBattlePlayer
		// alone.
		if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP ) {
			checkAbilityChangeHp( ref turnBattleEnemyPlayer );
		}
	}
	
	/// <summary>
	/// パーティの復讐の憎悪アビリティのHP割合判定
	/// </summary>
	private void checkAbilityChangeHp( ref battlePlayerData _battlePlayer ){
		int _effectValue;
		int _hpRatio;
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			// The bonus is reset to 0 first, so a unit without the ability, or one whose allies
			// have recovered, does not keep an old bonus.
			_battlePlayer.unitData[ i ].skillData.abilityAtkUpRevenger = 0;
			if ( _battlePlayer.unitData[ i ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGER_HP_RATIO_STATUS_ATK_UP ) ) {
				_effectValue = _battlePlayer.unitData[ i ].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGER_HP_RATIO_STATUS_ATK_UP );
				_hpRatio = getAbilityRevengerHpRatioValue( ref _battlePlayer, i );
				// Example: an effect value of 40 and a missing-HP total of 150 gives (int)(40 *
				// 150 / 100.0) = 60. The float division keeps the fraction until the final
				// truncation.
				_battlePlayer.unitData[ i ].skillData.abilityAtkUpRevenger = (int)( _effectValue * _hpRatio / 100.0F );
			}
		}
	}
	
	/// <summary>
	/// パーティの復讐の憎悪アビリティのHPの割合(自分以外)値返し
	/// </summary>
	private int getAbilityRevengerHpRatioValue( ref battlePlayerData _battlePlayer ,int _unit ){
		int _value = 0;;
		int _hpRatio;
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			//自分はスキップ
			if ( i == _unit ) {
				continue;
			}
			// Each other unit contributes its truncated missing-HP percentage. A unit at 750 of
			// 1000 HP gives 75 and adds 25, and a unit at 0 HP adds 100.
			_hpRatio = (int)( _battlePlayer.unitData[ i ].unitHp * 100.0F / _battlePlayer.unitData[ i ].unitMaxHp );
			// Capping at 100 keeps HP above the maximum from producing a negative contribution
			// that would lower the total.
			if ( _hpRatio >= 100 ) {
				_hpRatio = 100;
			}
			// The total grows with party size, so three allies at 0 HP sum to 300.
			_value += 100 - _hpRatio;
		}
		return _value;
	}
	
	/// <summary>
	/// 染色スキルのアビリティによる、入れ替えコマ数を粛清の理想国の効果で増加させる
	/// </summary>
	private int getAbilityPieceChangeNum( int _num ){
		// When abilityWorldOfProsperity is 0 or less, the count is returned unchanged.
		int _resultNum = _num;
		if ( abilityWorldOfProsperity > 0 ) {
			// The value works as a percentage. Two pieces at 250 give 5, and three pieces at 150
			// give 4 because the fraction is dropped; a value below 100 lowers the count.
			_resultNum = (int)(_num * abilityWorldOfProsperity / 100.0F);
		}
		return _resultNum;
	}
	
	/// <summary>
	/// 少ない属性取得
	/// </summary>
	private int getBoardFewPieceAttribute(){
		//最小値
		int _minAttri = 0;
		// Attribute 0 means that no attribute was chosen. It is both the initial state and the
		// result when the minimum is shared.
		int _minAttriNum = 0;
		
		//判定コマ数
		int _num = 0;
		//複数属性一致
		bool _sameFlag = false;
		// Attributes 1 to 5 are scanned in order, and each one is mapped to its egg piece type
		// before the board is counted.
		for( int i = 1; i <= 5; i++ ){
			_num = getPieceTypeNum( getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)i ) );
			//一番最初に来た属性であれば入れておく
			if ( _minAttri == 0 ) {
				_minAttri = i;
				_minAttriNum = _num;
				_sameFlag = false;
			}else if ( _minAttriNum == _num ) {
			//属性コマの数が一致してたら一致フラグを立てる
				_sameFlag = true;
			}else if ( _minAttriNum > _num ) {
				//チェック対象の属性の方がコマが少なければ、入れ替え
				_minAttri = i;
				// A strictly smaller count takes over and clears the tie flag, because an earlier
				// tie at a higher count no longer concerns the minimum.
				_minAttriNum = _num;
				_sameFlag = false;
			}
		}
		
		//複数の最小属性があれば、属性対象を指定しない
		if ( _sameFlag ) {
			// Example: counts 3, 5, 3, 6, 4 tie at the minimum 3, so 0 is returned. Counts 3, 5,
			// 3, 2, 4 return 4, because the new minimum 2 at attribute 4 cleared the tie.
			_minAttri = 0;
			_minAttriNum = 0;
		}
		return _minAttri;
	}
	
	/// <summary>
	/// 多い属性取得
	/// </summary>
	private int getBoardManyPieceAttribute(){
		//最大値
		int _minAttri = 0;
		// Despite its name, this pair tracks the largest count seen so far.
		int _minAttriNum = 0;
		
		//判定コマ数
		int _num = 0;
		for( int i = 1; i <= 5; i++ ){
			_num = getPieceTypeNum( getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)i ) );
			//一番最初に来た属性か、属性コマの数同じか、チェック対象の属性の方がコマが多ければ、入れ替え
			if ( _minAttriNum <= _num ) {
				// The comparison is <=, so on a tie the later attribute wins. Counts 2, 6, 6, 1, 3
				// return 3, and an all-zero board returns 5.
				_minAttri = i;
				_minAttriNum = _num;
			}
		}
		// Unlike the minimum search, a tie here never yields 0.
		return _minAttri;
	}
	
	//-----ここから変身能力-----
	/// <summary>
	/// 変身能力
	/// </summary>
	private void abilitySKillMetamorphose( ref battlePlayerData _battlePlayer, int _unit ){
		bool recoverSoundFlag = false;
		bool recoverLargeFlag = false;
		
		//----全てのコマを消去した時に指定の割合回復
		if ( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_METAMORPHOSE_RECOVER ) ) {
			// The effect value is read by ability type, not per slot. A value of 0 or less means
			// no heal and no sound.
			int _effectValue = _battlePlayer.unitData[ _unit ].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_METAMORPHOSE_RECOVER );
			if ( _effectValue > 0 ) {
				int _animeLv = _battlePlayer.unitData[ _unit ].skillData.getAbilityAnimationLevel( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_METAMORPHOSE_RECOVER );
				if ( _animeLv > 1 ) {
					recoverLargeFlag = true;
				}
				// The unit's effect value and the size flag chosen from the animation level go to
				// unitActionSkillRatioRecover, and the matching sound follows immediately.
				unitActionSkillRatioRecover( ref _battlePlayer, _unit, _effectValue, recoverLargeFlag );
				if ( recoverLargeFlag ) {
					GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE,false,false,3 );
				}else{
					GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL,false,false,3 );
				}
			}
		}
	}
	
	/// <summary>
	/// 不死身のアビリティによるターン数回復（ターン終了時に1減る分を無効化）
	/// </summary>
	private void abilityImmortalityDecrease( ref battlePlayerData _battlePlayer, int _decreaseTurn ){
		bool recoverSoundFlag = false;
		
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			// Only dead units are handled; living holders of the ability are skipped.
			if ( !_battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if ( _battlePlayer.unitData[ i ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_IMMORTALITY ) ) {
				// _decreaseTurn is added to deadTurnCount once for each dead holder of the
				// ability.
				_battlePlayer.unitData[ i ].deadTurnCount += _decreaseTurn;
				
				// Each affected unit gets its own particle at its position, but the life-recover
				// sound after the loop plays only once per call.
				loadEffectDataParticle( unitTargetEffectPrefab, _battlePlayer.unitData[ i ].getWorldPos().x, _battlePlayer.unitData[ i ].getWorldPos().y, 2.0F, false );
				
				recoverSoundFlag = true;
			}
		}
		if ( recoverSoundFlag ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER,false,false,3 );
		}
	}
	
	/// <summary>
	/// 不死身の指定ターン数経過による自動復活
	/// </summary>
	private bool abilityImmortalityRevive( ref battlePlayerData _battlePlayer ){
		//このアビリティで復活した時にTrue
		bool _abilityReviveFlag = false;
		int _getSkillParam;
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			// Only dead units are candidates, and this method does not look at deadTurnCount.
			if ( !_battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			for( int j=0; j < _battlePlayer.unitData[ i ].skillData.abilityList.Count; j++ ){
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_IMMORTALITY ) ) {
					int _effectValue = _battlePlayer.unitData[ i ].skillData.getAbilityEffectValue( j );
					// A slot whose effect value is 0 or less does not revive the unit; the loop
					// moves on to the unit's next slot.
					if ( _effectValue > 0 ) {
						//最低HPは引き上げておく
						_battlePlayer.unitData[ i ].refreshHpLimitLower();
						//復活時HP表示
						_getSkillParam = getSkillParam( _battlePlayer.unitData[ i ].unitMaxHp, _effectValue );
						// The revive HP comes from getSkillParam applied to max HP and the effect
						// value, after refreshHpLimitLower has run.
						_battlePlayer.unitData[ i ].revive( _getSkillParam );
						
						loadEffectDataParticle( reviveEffectPrefab, _battlePlayer.unitData[ i ].getWorldPos().x, _battlePlayer.unitData[ i ].getWorldPos().y, 2.0F, false );
						
						_abilityReviveFlag = true;
						// break ends the slot loop, so a unit with several immortality abilities
						// revives once, using the first slot with a positive value.
						break;
					}
				}
			}
		}
		// Returns true if at least one unit revived during this call.
		return _abilityReviveFlag;
	}
	
	/// <summary>
	/// ターン終了
	/// </summary>
	private bool turnEndPieceRefresh(){
		//コマの種類が変更されたか？
		bool _pieceRefreshFlag = false;
		
		// Both parties are evaluated without short-circuiting, so in PVP the opponent's refresh
		// still runs when the player's call has already returned true.
		if ( abilityTurnEndPieceRefresh( ref turnBattlePlayer ) ) {
			_pieceRefreshFlag = true;
		}
		if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP ) {
			if ( abilityTurnEndPieceRefresh( ref turnBattleEnemyPlayer ) ) {
				_pieceRefreshFlag = true;
			}
		}
		return _pieceRefreshFlag;
	}
	
	/// <summary>
	/// ターン終了
	/// </summary>
	private bool abilityTurnEndPieceRefresh( ref battlePlayerData _battlePlayer ){
		//コマの種類が変更されたか？
		bool _pieceRefreshFlag = false;
		
		// Reassigned for every matching slot, so each refresh uses its own slot's mapping.
		int _refreshNum;
		//全ユニット判定
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			//コマ可変アビリティ
			for( int j=0; j < _battlePlayer.unitData[ i ].skillData.abilityList.Count; j++ ){
				//----コマリフレッシュ条件
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_REFRESH ) ) {
					//----回復Bのコマ
					if ( _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.ConditionType == 6 ) {
						// ConditionType values 6, 7, 8 and 17 map to piece numbers 8, 9, 10 and
						// 21.
						_refreshNum = 8;
					//----防御Bのコマ
					}else if ( _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.ConditionType == 7 ) {
						_refreshNum = 9;
					//----毒Bのコマ
					}else if ( _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.ConditionType == 8 ) {
						_refreshNum = 10;
					}else if ( _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.ConditionType == 17 ) {
						_refreshNum = 21;
					}else{
						// Any other ConditionType maps to 0, and that 0 is still passed to
						// actionSkillPieceRefresh.
						_refreshNum = 0;
					}
					//新しくリフレッシュコマが作られてるか
					if ( actionSkillPieceRefresh( i, _refreshNum, _battlePlayer.unitData[ i ].skillData.getAbilityEffectValue( j ) ) ) {
						// Receives the unit index i, the piece number and the slot's effect value.
						// A unit with two refresh abilities triggers two separate refreshes.
						_pieceRefreshFlag = true;
					}
				}
			}
		}
		//行われてたらtrueを返す
		return _pieceRefreshFlag;
	}
	
	/// <summary>
	/// ターゲットをランダムに設定するアビリティ
	/// </summary>
	private bool abilityTargetRandom( ref battlePlayerData _battlePlayer, int _unit ){
		// Returns true whenever the unit holds the ability; the unit's dead state is not checked.
		if ( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_RANDOM ) ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// パーティの対象の性属の数を返す
	/// </summary>
	private int getPlayerUnitTargetGenderNum( ref battlePlayerData _battlePlayer, int _gender ){
		int _num = 0;
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			// Every unit is counted, dead or alive. checkGender compares the requested gender with
			// the unit's own gender.
			if ( _battlePlayer.unitData[ i ].skillData.checkGender( (monsterMasterData.MONSTER_GENDER)_gender, _battlePlayer.unitData[ i ].gender ) ) {
				_num ++;
			}
		}
		return _num;
	}
	
	/// <summary>
	/// プレイヤーのモンスターの覚醒モンスターがいるかチェック
	/// </summary>
	private bool checkPlayerMonsterAwaken(){
		//Player情報ターンフラグではない
		for( int i=0; i < BattlePlayer.unitData.Length; i++ ){
			// Reads BattlePlayer rather than turnBattlePlayer, and stops at the first unit that
			// has learned its awakening ability.
			if ( BattlePlayer.unitData[ i ].skillData.arousalAbilityLearn ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// まだ発動回数が残っていればダメージ判定後に回復スキル発動（Player対象のみ）
	/// </summary>
	private void checkAbilityDamageRecover( ref battlePlayerData _battlePlayer, int _unit ){
		//死亡していたら何もしない
		if ( _battlePlayer.unitData[ _unit ].checkDead() ) {
			return;
		}
		
		// Every matching slot is evaluated in the same call, so two such abilities can both heal
		// after a single hit.
		for( int j=0; j < _battlePlayer.unitData[ _unit ].skillData.abilityList.Count; j++ ){
			if ( _battlePlayer.unitData[ _unit ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_HP_BELOW_ONCE_RECOVER ) ) {
				//残回数が１以下だったら判定しない
				if ( !_battlePlayer.unitData[ _unit ].skillData.checkAbilityUse( j, 1 ) ) {
					// checkAbilityUse with 1 decides whether the slot still has uses left; a spent
					// slot is skipped.
					continue;
				}
				//ＨＰ割合判定
				int _ratio = (int)( _battlePlayer.unitData[ _unit ].unitHp * 100.0F / _battlePlayer.unitData[ _unit ].unitMaxHp );
				// The ratio is truncated. 290 of 1000 HP gives 29, which triggers with an
				// OptionValue of 30 and also with 29, because the test is <=.
				if ( _ratio <= _battlePlayer.unitData[ _unit ].skillData.abilityList[ j ].autoSkillData.OptionValue ) {
					// The large flag is reset for each trigger, so an earlier large heal does not
					// carry over to a small one.
					_battlePlayer.unitData[ _unit ].skillData.abilityRecoverEffectLarge = false;
					if ( _battlePlayer.unitData[ _unit ].skillData.abilityList[ j ].autoSkillData.AnimationLevel > 1 ) {
						_battlePlayer.unitData[ _unit ].skillData.abilityRecoverEffectLarge = true;
					}
					// The heal uses the slot's effect value. The use count is advanced only after
					// the heal and the sound, and only when the threshold was met.
					unitActionSkillRatioRecover( ref _battlePlayer, _unit, _battlePlayer.unitData[ _unit ].skillData.getAbilityEffectValue( j ), _battlePlayer.unitData[ _unit ].skillData.abilityRecoverEffectLarge );
					if ( _battlePlayer.unitData[ _unit ].skillData.abilityRecoverEffectLarge ) {
						GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE,false,false,3 );
					}else{
						GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL,false,false,3 );
					}
					//回数を減らす
					_battlePlayer.unitData[ _unit ].skillData.addAbilityUseCount( j );
				}
			}
		}
	}
	
	/// <summary>
	/// 一撃でキルされたら生存する確率判定の取得 -1 で発動しない
	/// </summary>
	private int getAvilityDamageReceiveUnit( ref battlePlayerData _battlePlayer, int _targetUnit, int _damage ){
		//HPが残っていたら何もしない
		if ( _battlePlayer.unitData[ _targetUnit ].unitHp > _damage ) {
			// Damage equal to the remaining HP counts as lethal; -1 is returned only when HP is
			// strictly greater than the damage.
			return -1;
		}
		//死んだ状態から判定
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			// The target cannot protect itself; the holder must be another living unit.
			if ( i == _targetUnit ) {
				continue;
			}
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if ( _battlePlayer.unitData[ i ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_OVER_DAMAGE_RECEIVE ) ) {
				// Returns the lowest index that holds the ability, so later holders are never
				// considered.
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// ターンエンドで他モンスターを犠牲にして生存するかの判定
	/// </summary>
	private bool checkTurnEndSacrifice() {
		bool _isSacrificeDone = false;
		bool _isSacrificeEnded = false;
        
		// プレイヤーのモンスターの生存判定
		_isSacrificeEnded = checkAbilityTurnEndSacrifice( ref turnBattlePlayer );
		if ( _isSacrificeEnded ) {
			_isSacrificeDone = true;
		}
		// ＰＶＰ対戦の場合
		if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP ) {
			// The opposing party is processed only in PVP. A true result from either party makes
			// the overall result true.
			_isSacrificeEnded = checkAbilityTurnEndSacrifice( ref turnBattleEnemyPlayer );
			if ( _isSacrificeEnded ) {
				_isSacrificeDone = true;
			}
		}
		return _isSacrificeDone;
	}
	
	/// <summary>
	/// Units are processed in index order, and state changes as sacrifices happen. A unit killed as
	/// an earlier unit's sacrifice is skipped by the dead check when its own turn comes, and it can
	/// no longer be picked as a target.
	/// </summary>
	private bool checkAbilityTurnEndSacrifice( ref battlePlayerData _battlePlayer ){
		//まずはモンスターアビリティスキルの値を算出する
		bool _isSacrificeDone = false;
		int  _targetUnitIndex = 0;
		
		// パーティ全員ループ
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			// HPが残っているモンスターならば
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			// モンスターのアビリティスキルを探索する
			for( int j=0; j < _battlePlayer.unitData[ i ].skillData.abilityList.Count; j++ ){
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TURN_END_OTHER_UNIT_SACRIFICE ) ) {
					// アビリティスキルが発動された回数分ループ
					for( int k = 0; k < _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.OptionValue; k ++ ) {
						// OptionValue sets how many victims this slot takes. Each pass picks a
						// fresh random living unit other than the holder.
						_targetUnitIndex = getPartyLiveOtherUnitIndex( ref _battlePlayer, i );
						// -1 means no other living unit remained; that pass then does nothing.
						if ( _targetUnitIndex != -1 && checkAbilityTargetUnitHpRatioSacrifice( ref _battlePlayer, _targetUnitIndex ) ) {
							_isSacrificeDone = true;
						}
					}
				}
			}
		}
		return _isSacrificeDone;
	}
	
	/// <summary>
	/// HPが残っている他ユニットのインデックスを返す
	/// </summary>
	private int getPartyLiveOtherUnitIndex( ref battlePlayerData _battlePlayer, int _selfIndex ) {
		// Stays -1 when no candidate exists, for example when the holder is the only living unit.
		int returnIndex = -1;
		
		// 自身以外の存命モンスターのインデックスリスト
		List<int> hpLiveList = new List<int>();
		// 自分以外で生存してるモーンスターを探す
		for( int i = 0; i < _battlePlayer.unitData.Length; i ++ ) {
			// 自分自身はスキップ
			if ( _selfIndex == i ) {
				continue;
			}
			// 死んでいたらスキップ
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			hpLiveList.Add( i );
		}
		// モンスターがいればランダムに返す
		if ( hpLiveList.Count > 0 ) {
			int targetIndex = random( 0, hpLiveList.Count );
			// The random draw indexes hpLiveList, so the value returned is an index into unitData,
			// not a position in the list.
			returnIndex = hpLiveList[ targetIndex ];
		}
		return returnIndex;
	}
	
	/// <summary>
	/// Deals the victim's entire current HP as damage and runs the full damage follow-up. Returns
	/// false only for index -1 or an already dead unit.
	/// </summary>
	private bool checkAbilityTargetUnitHpRatioSacrifice( ref battlePlayerData _battlePlayer, int _unitIndex ) {
		if ( _unitIndex == -1 ) {
			return false;
		}
		// HPが残っていない場合判定しない
		if ( _battlePlayer.unitData[ _unitIndex ].checkDead() ) {
			return false;
		}
		
		// スコア集計に追加
		this.addScoreEventDataDamagePoint( _battlePlayer.unitData[ _unitIndex ].unitHp );
		// Scores are credited with the HP before the hit, because hpDamage below removes it.
		this.addScoreUnitTotalDamage( _battlePlayer.unitData[ _unitIndex ].unitHp );
		
		bool tutorialFlag = false;
		//チュートリアルトラップ発生中は、先頭以外のダメージを受けないようにする
		if ( tutorialController.tutoriarArena && _battlePlayer.playerFlag ) {
			// In the tutorial arena, on the player's side, hpDamage is called with the tutorial
			// flag set.
			tutorialFlag = true;
		}
		// updateUnitDead runs only when the returned state is the dead state. If the unit
		// survives, the later checkAbilityDamageRecover call can still heal it; for a dead unit
		// that call returns immediately.
		var _UNIT_DAMAGE_STATE = _battlePlayer.unitData[ _unitIndex ].hpDamage( _battlePlayer.unitData[ _unitIndex ].unitHp, tutorialFlag );
		
		// このダメージで死んだ場合
		if ( _UNIT_DAMAGE_STATE == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD ) {
			//死亡判定
			updateUnitDead();
		}

		//モンスター被弾時のレベルアップで回復スキル獲得した場合
		this.checkAbilityDamageRecover( ref _battlePlayer, _unitIndex );
		
		//状態異常エフェクトをTextだけONにして表示
		List<string> objNames = new List<string>();
		// Only the child object named Text stays switched on in the death-damage effect.
		objNames.Add("Text");
		loadEffectDataParticleOffObject( deathDamageEffectPrefab, _battlePlayer.unitData[ _unitIndex ].getWorldPos().x, _battlePlayer.unitData[ _unitIndex ].getWorldPos().y, 1f, false, objNames );
		
		// The hit and ally-death sounds play even when the victim survived the hit.
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_ENEMY_NOMAL,false,false,3 );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MIKATA_DEAD,false,false,3 );

		//モンスター死亡時のアビリティ判定へ
		setAbilityUnitDead( ref _battlePlayer, -1, -1 );
		
		// Dead-unit abilities are then evaluated with -1, -1 as arguments, and true is reported
		// for any living target.
		return true;
	}

	/// <summary>
	/// アビリティの事前のステータス発動
	/// </summary>
	private void setAbilityStartUpdate( ref battlePlayerData _battlePlayer ){
		//一度スキル状態をクリア
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			// Every unit is cleared before any boost is applied. This stops boosts from an earlier
			// call from stacking, and stops one unit's clear from wiping a boost that another
			// unit's ability just gave it.
			_battlePlayer.unitData[ i ].skillData.clearAbilitySkillEffectValueUp();
		}
		
		//スキル効果値UP
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			//全能力をチェック フィールドスキル以外
			for( int j=0; j < _battlePlayer.unitData[ i ].skillData.abilityList.Count; j++ ){
				//フィールドスキルの効果値UP
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_EFFECT_VALUE_UP ) ) {
					// Dead units are not skipped in this loop, so their abilities still apply
					// boosts.
					setAbilitySkillEffectValueUp( ref _battlePlayer, i, j );
				}
				
				//全フィールドスキルの効果値UP
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_EFFECT_VALUE_UP_ALL ) ) {
					setAbilitySkillEffectValueUpAll( ref _battlePlayer, i, j );
				}
				
				//属性スキルの効果値UP
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_EFFECT_VALUE_UP_GROUP ) ) {
					setAbilitySkillEffectValueUpGroup( ref _battlePlayer, i, j );
				}
			}
		}
	}
	
	/// <summary>
	/// 状態異常支配（カウンター）
	/// </summary>
	private bool checkAbnormalStateCounter( ref battlePlayerData _battlePlayer ){
		//誰にか影響を及ぼすか判定
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			//影響を及ぼしていればTrue
			if ( checkUnitAbnormalStateCounter( ref _battlePlayer, i ) ) {
				// Stops at the first unit with a pending counter; the remaining units are not
				// checked.
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 状態異常支配（カウンター）ユニット別判定
	/// </summary>
	private bool checkUnitAbnormalStateCounter( ref battlePlayerData _battlePlayer, int _unit ){
		//死んでたら正気に戻る
		if ( _battlePlayer.unitData[ _unit ].checkDead() ) {
			return false;
		}
		//被弾してなければカウンターは無効
		if ( !_battlePlayer.unitData[ _unit ].turnDamageHit ) {
			// turnDamageHit gates both counters, so a unit that was not hit never reports a
			// pending counter.
			return false;
		}
		if ( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_SEALED_COUNTER ) ) {
			//自分がCPUじゃなければ本来のプレイヤー
			if ( checkTargetEnemyPlayer() && !_battlePlayer.unitData[ _unit ].skillData.abilityUseSkillSealedCounter ) {
				// The sealing counter is pending only against another player, and only while
				// abilityUseSkillSealedCounter is still false.
				return true;
			}
		}
		
		if ( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_UP_COUNTER ) ) {
			// The damage-up counter is pending in any mode until abilityUseDamageUpCounter is set.
			if ( !_battlePlayer.unitData[ _unit ].skillData.abilityUseDamageUpCounter ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 状態異常支配（カウンター）
	/// </summary>
	private bool enemyAbnormalStateCounter( ref battlePlayerData _battlePlayer, int _targetEnemy ){
		bool _abilityFlag = false;
		// Without a target index, no counter is applied and no used flag is set.
		if ( _targetEnemy == -1 ) {
			return _abilityFlag;
		}
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			//被ダメージでなければ無効
			if ( !_battlePlayer.unitData[ i ].turnDamageHit ) {
				continue;
			}
			for( int j=0; j < _battlePlayer.unitData[ i ].skillData.abilityList.Count; j++ ){
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_SEALED_COUNTER ) ) {
					// OptionValue is passed as the turn count for setSkillSealedTurn.
					int _turn = _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.OptionValue;
					// Against a non-player enemy, no seal is written and _abilityFlag stays
					// unchanged. The used flag below is still set, so the slot no longer reports
					// as pending.
					if ( checkTargetEnemyPlayer() ) {
						this.BattleEnemyPlayer.unitData[ _targetEnemy ].skillData.setSkillSealedTurn( _turn );
						_abilityFlag = true;
					}else{
						//-----プレイヤーからCPUのスキル封印フィールドに書き込むと共有してるので、使わないようにしとく
					}
					_battlePlayer.unitData[ i ].skillData.abilityUseSkillSealedCounter = true;
				}
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_UP_COUNTER ) ) {
					// Attribute, OptionValue and the slot effect value go to setDamageUp in that
					// order, on the enemy player's unit or on the enemyList entry.
					int _Attribute = _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.Attribute;
					int _days = _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.OptionValue;
					int _effectValue = _battlePlayer.unitData[ i ].skillData.getAbilityEffectValue( j );
					if ( checkTargetEnemyPlayer() ) {
						this.BattleEnemyPlayer.unitData[ _targetEnemy ].skillData.setDamageUp( _Attribute, _days, _effectValue );
						_abilityFlag = true;
					}else{
						enemyList[ _targetEnemy ].setDamageUp( _Attribute, _days, _effectValue );
						_abilityFlag = true;
					}
					// Setting this flag after applying the effect makes
					// checkUnitAbnormalStateCounter treat the counter as used.
					_battlePlayer.unitData[ i ].skillData.abilityUseDamageUpCounter = true;
				}
			}
		}
		
		// Only one effect on the target and one sound are produced, however many counters fired.
		if ( _abilityFlag ) {
			//アビリティ発動確認エフェクト（ケルベ、だわ、誕生の5、モラトリ、所望の17、夏ひね、運ダイヤ、サンフラ、運ス）
			if ( checkTargetEnemyPlayer() ) {
				loadEffectDataParticle( damageUpEffectPrefab, this.BattleEnemyPlayer.unitData[ _targetEnemy ].getWorldPos().x, this.BattleEnemyPlayer.unitData[ _targetEnemy ].getWorldPos().y, 2.0F, false );
			}else{
				loadEffectDataParticle( damageUpEffectPrefab, enemyList[ _targetEnemy ].getWorldPos().x, enemyList[ _targetEnemy ].getWorldPos().y, 2.0F, false );
			}
			
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_DAMAGE,false,false,3 );
		}
		return _abilityFlag;
	}
	
	/// <summary>
	/// スキル封印のアビリティを持ってるユニットインデックスを返す
	/// </summary>
	private int getAbilityCounterSealedUnitIndex( ref battlePlayerData _battlePlayer ){
		//相手がCPUでない場合抜ける
		if ( !checkTargetEnemyPlayer() ) {
			// Only applies when facing another player; otherwise -1 is returned.
			return -1;
		}
		// A null party also yields -1 before unitData is read.
		if ( _battlePlayer == null ) {
			return -1;
		}
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			//死んでたら正気に戻る
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if ( _battlePlayer.unitData[ i ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COUNTER_SEALED ) ) {
				// Returns the first living holder in index order.
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// パーティコンボプラス数取得
	/// </summary>
	private int getAbilityComboPlusNum( ref battlePlayerData _battlePlayer ){
		int _num = 0;
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if ( _battlePlayer.unitData[ i ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMBO_PLUS ) ) {
				// Sums the bonus of every living holder; two holders with values 1 and 2 give 3.
				_num += _battlePlayer.unitData[ i ].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMBO_PLUS );
			}
		}
		return _num;
	}
	
	/// <summary>
	/// 全パーティのコンボ勝利数によるステータスアップアビリティ
	/// </summary>
	private void setAbilityComboWin( ref battlePlayerData _battlePlayer ){
		//・全滅後・・・勝利後に下記のステータス上昇は解除
		int _effectValue;
		// Both bonuses are zeroed for all units first, so a dead unit, or a unit whose holder
		// died, keeps no stale bonus.
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			_battlePlayer.unitData[ i ].skillData.abilityComboWinParamUpAtk = 0;
			_battlePlayer.unitData[ i ].skillData.abilityComboWinParamUpDef = 0;
		}
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			for( int j=0; j < _battlePlayer.unitData[ i ].skillData.abilityList.Count; j++ ){
				//全員が防御アップする
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMBO_WIN_GUARD_UP_ALL_ARENA ) ) {
					// Each living holder applies its value to every living unit, itself included.
					_effectValue = _battlePlayer.unitData[ i ].skillData.getAbilityEffectValue( j );
					for( int k=0; k < _battlePlayer.unitData.Length; k++ ){
						if ( _battlePlayer.unitData[ k ].checkDead() ) {
							continue;
						}
						_battlePlayer.unitData[ k ].skillData.setAbilityComboWinParamUpDef( _effectValue );
					}
				}
				//全員が攻撃上昇する(倍率がある)
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMBO_WIN_ATTACK_UP_ALL_ARENA ) ) {
					// The attack value scales with pzlMatch, so 5 per match with pzlMatch 3 gives
					// 15.
					_effectValue = _battlePlayer.unitData[ i ].skillData.getAbilityEffectValue( j ) * _battlePlayer.pzlMatch;
					for( int k=0; k < _battlePlayer.unitData.Length; k++ ){
						if ( _battlePlayer.unitData[ k ].checkDead() ) {
							continue;
						}
						_battlePlayer.unitData[ k ].skillData.setAbilityComboWinParamUpAtk( _effectValue );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 死亡封印者（粘着アミのアビリティ）の存在確認
	/// </summary>
	private bool checkAbilityUnitDeadSealed( ref battlePlayerData _abilityPlayer ){
		// Outside PVP this check always returns false.
		if ( !checkGameModePvp() ) {
			return false;
		}
		if ( _abilityPlayer == null ) {
			return false;
		}
		// The opposing party is looked up by the ability player's user id, and only its living
		// units count.
		battlePlayerData _vsPlayer = getBattleEnemyPlayer( _abilityPlayer.playerUserId );
		//VSパーティの中にいるか
		for( int i=0; i < _vsPlayer.unitData.Length; i++ ){
			if ( _vsPlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if ( _vsPlayer.unitData[ i ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_ABILITY_SEALED ) ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// ユニットスキル発動判定
	/// </summary>
	private void updateUnitSkillState( ref battlePlayerData _battlePlayer, int _unit ){
		//スキルのチャージを開始する
		_battlePlayer.unitData[ _unit ].attackChargeStart( false );
		//UNITスキルの発動をしている時は、エフェクト出す
		if ( _battlePlayer.unitData[ _unit ].unitSkillEffect != null ) {
			//片方ずつにスキルエフェクトを出す
			if ( !_battlePlayer.unitData[ _unit ].unitSkillEffect.activeSelf ) {
				// An inactive effect has its tweens and particles stopped and cleared before it is
				// moved and enabled, so it restarts at the unit's thumbnail position.
				iTween.Stop( _battlePlayer.unitData[ _unit ].unitSkillEffect );
				_battlePlayer.unitData[ _unit ].unitSkillEffect.transform.particleSystem.Stop( true );
				_battlePlayer.unitData[ _unit ].unitSkillEffect.transform.particleSystem.Clear();
				Util.SetX( _battlePlayer.unitData[ _unit ].unitSkillEffect.transform, _battlePlayer.unitData[ _unit ].getWorldPosThumTex().x );
				Util.SetY( _battlePlayer.unitData[ _unit ].unitSkillEffect.transform, _battlePlayer.unitData[ _unit ].getWorldPosThumTex().y );
				changeEnableEmission( _battlePlayer.unitData[ _unit ].unitSkillEffect, true );
				_battlePlayer.unitData[ _unit ].unitSkillEffect.SetActive( true );
			}else{
				// An effect that is already active is only moved to follow the thumbnail.
				Util.SetX( _battlePlayer.unitData[ _unit ].unitSkillEffect.transform, _battlePlayer.unitData[ _unit ].getWorldPosThumTex().x );
				Util.SetY( _battlePlayer.unitData[ _unit ].unitSkillEffect.transform, _battlePlayer.unitData[ _unit ].getWorldPosThumTex().y );
			}
		}
		
		//攻撃アイコンの光らせ設定（スキルが変わる度にセットすると、同時に別のスキルで発動したらスキル待ちしたスキルのエフェクトが終われない）
		_battlePlayer.unitData[ _unit ].equipWeaponData.updateActivatedSkillEffect();
		
		//攻撃アップ倍率クリア（属性スキル情報が書き変わるので、直前のスキル情報が邪魔にならないように、ここで持たせておいた値を先にクリア）
		_battlePlayer.unitData[ _unit ].clearAttackUpPercent();
		
		//☆ACT２：スキル発動のサウンド
		if ( !playSkillAuraSe ) {
			// Once playSkillAuraSe is true, this method does not play the aura sound again.
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_AURA, true, false, 3 );
			//一度なったら終了
			playSkillAuraSe = true;
		}
	}
	
	/// <summary>
	/// マエゼツ判定
	/// </summary>
	private int getAbilityConversionOperationAttribute( ref battlePlayerData _battlePlayer ){
		int _value = 0;
		for( int i=0; i < _battlePlayer.unitData.Length; i++ ){
			if ( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			
			//アビリティ判定
			for( int j=0; j < _battlePlayer.unitData[ i ].skillData.abilityList.Count; j++ ){
				if ( _battlePlayer.unitData[ i ].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_CHANGE_COLOR_CONVERSION_OPERATION ) ) {
					// A zero Attribute is ignored, and the last nonzero one found wins across all
					// units and slots.
					if ( _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.Attribute != 0 ) {
						_value = _battlePlayer.unitData[ i ].skillData.abilityList[ j ].autoSkillData.Attribute;
					}
				}
			}
		}
		// Returns 0 when no living unit has a conversion slot with a nonzero Attribute.
		return _value;
	}

 	/// <summary>
	/// 天候発動による悪天候スキル封印スキルを持っているか判定
	/// </summary>
	private bool checkAbilitySkillSealedForWeather( ref battlePlayerData _battlePlayer, int _unit ){
		for( int i=0; i < _battlePlayer.unitData[ _unit ].skillData.abilityList.Count; i++ ){
			if ( _battlePlayer.unitData[ _unit ].skillData.checkAbilitySingle( i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_WEATHER_GOOD_SKILL_UP_BAD_SKILL_SEALED ) ) {
				// The current stage weather, as an int, must equal the slot's OptionValue; the
				// unit's dead state is not checked.
				if ( (int)m_stageWeather == _battlePlayer.unitData[ _unit ].skillData.abilityList[ i ].autoSkillData.OptionValue ) {
					return true;
				}
			}
		}
		return false;
	}
}
