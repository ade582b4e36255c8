/*
 * Builds a battle player's ability state at battle start by zeroing every ability-driven total and
 * flag, then adding up what each unit's ability list grants. There are three stages. A first pass
 * over the units resets per-unit bonuses, a second applies tribe changes, and a third walks each
 * unit's abilities to fill party-wide arrays, per-unit HP and attack bonuses, and the world and
 * hard-mode maxima. Some abilities touch only their holder and others touch every unit in the
 * party. After the loops, setAbilityStartUpdate, setArtifactEffectStart and
 * updateAbilityStatusUpAll run in that order; the last one turns the team attack-up list gathered
 * in the loop into final values.
 */
using UnityEngine;

public partial class battleMain : MonoBehaviour {

	//モンスターのアビリティをセットする
	void	setAbilityStart(ref battlePlayerData _battlePlayer){

		// Counted once, before the loops, by getPartyAttributeNum, so both multi-attribute
		// status-up helpers further down see the same party-wide count for every unit.
		int playerAttributeNum = 0;

		//マジックハンド効果データ初期化
		_battlePlayer.magicHandDataList.Clear();

		// Cleared first because the loop only ever sets it to true. One unit with the piece-fixing
		// ability is enough to turn it on for the whole player.
		_battlePlayer.abilityParalysPieceMove	= false;
		//---------------------------------
		//リストイニシャライズ
		//---------------------------------
		//アビリティによる変換コア数配列初期化			0:風化スキル 1:焔化スキル 2:潮化スキル 3:清化スキル 4:浄化スキル
		for( int i=0; i < _battlePlayer.abilityCoreBreakerPoint.Length ; i++ ){
			// The whole array is reset, whatever its length. The core breaker block later writes
			// slots 0 to 6, so the array must have at least seven entries or those writes throw
			// IndexOutOfRangeException.
			_battlePlayer.abilityCoreBreakerPoint[i]	= 0;
		}
		//---------------------------------
		//アビリティによるコア防御確率配列初期化			0:風化防御スキル 1:焔化防御スキル 2:潮化防御スキル
		for( int i=0; i < _battlePlayer.abilityPieceGuardLot.Length ; i++ ){
			// Slots 0 to 2 are filled later by summing over units, so they have to start at zero.
			_battlePlayer.abilityPieceGuardLot[i]	= 0;
		}
		//---------------------------------
		//アビリティによるコア呼び寄せ確率配列初期化		0:熱				1:冷				2:潤				3:活				4:静
		for( int i=0; i < _battlePlayer.abilityCallLot.Length ; i++ ){
			// Each slot is later raised by piece-call and lowered by anti-call. Starting from zero
			// keeps a second call of this method from adding on top of an earlier result.
			_battlePlayer.abilityCallLot[i]	= 0;
		}
		//アビリティによるスキルタイムを増やす初期化
		_battlePlayer.abilityTimeExtensionValue			= 0;
		//ハードモードのスキルタイムを減らす
		_battlePlayer.abilityTimeReductionValue			= 0;
		//---------------------------------
		//すべての属性の攻撃を軽減初期化
		_battlePlayer.abilityAllAttackDefense			= 0;
		//---------------------------------
		//状態異常神経衰弱時属性攻撃初期化
		_battlePlayer.abilityBadConditionBrainWashingAttack	= false;
		//---------------------------------

		//---------------------------------
		//デフォルトの通常攻撃防御
		_battlePlayer.abilityNormalAttackGuard			= 0;
		//---------------------------------

		//属性のユニット数を取得しておく
		playerAttributeNum = getPartyAttributeNum(ref _battlePlayer);

		//状態異常無効、軽減の初期化
		for( int i=0 ; i < _battlePlayer.unitData.Length ; i++ ){
			//===============================
			//変更アビリティ
			//===============================
			_battlePlayer.unitData[i].changeAbilityTribe	= monsterMasterData.MONSTER_TRIBE.TRIBE_NONE;

			//---------------------------------
			//HP上昇値初期化
			_battlePlayer.unitData[i].skillData.abilityHpUp			= 0;
			//攻撃力上昇値初期化
			_battlePlayer.unitData[i].skillData.abilityAtkUp		= 0;
			//HP50%以下必殺成功初期化
			_battlePlayer.unitData[i].skillData.abilityBerserk		= false;
			//奇跡の業火初期化
			_battlePlayer.unitData[i].skillData.abilityBerserkTrue	= false;

			// This holds the largest berserk effect value seen so far, and the berserk branches
			// only raise it. Resetting it to 0 is what lets the first matching entry take its
			// place.
			_battlePlayer.unitData[i].skillData.abilityBerserkAttackUp = 0;
			//すべての属性に攻撃初期化
			_battlePlayer.unitData[i].skillData.abilityAllAttack	= false;
			//全員の攻撃力を上げる初期化
			_battlePlayer.unitData[i].skillData.abilityAtkUpAll		= 0;
			//全員のHPを上げる初期化
			_battlePlayer.unitData[i].skillData.abilityHpUpAll		= 0;
			//サブアビ初期化
			_battlePlayer.unitData[i].skillData.abilitySubAttribute	= monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;

			//---------------------------------
			//腐食無効初期化
			_battlePlayer.unitData[i].skillData.abilitySilentGuard		= false;
			//状態異常軽減初期化
			for( int ii = 0 ; ii < _battlePlayer.unitData[i].skillData.abilityStateGuardLot.Length ; ii++ ){
				// Every slot is cleared, but the guard abilities below only ever add to slot 0.
				_battlePlayer.unitData[i].skillData.abilityStateGuardLot[ii]	= 0;
			}

			//---------------------------------
			//全属性への攻撃力上昇(チーム)初期化
			_battlePlayer.unitData[i].skillData.abilityStatusUpAllList.Clear();


			//---------------------------------
			_battlePlayer.unitData[i].skillData.artifactHpUp	= 0;
			// Artifact bonuses are cleared here together with the ability bonuses, before
			// setArtifactEffectStart runs at the end of the method.
			_battlePlayer.unitData[i].skillData.artifactAtkUp	= 0;

		}

		//===============================
		//変更アビリティ
		//===============================
		for( int i=0 ; i < _battlePlayer.unitData.Length ; i++ ){
			//種族を変更する
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count ; ii++ ){
				// This per-entry check is run for every item in abilityList, so a unit with
				// several tribe-change entries gets setAbilityChangeTribe once for each. This
				// whole pass finishes for all units before any other ability is applied.
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CHANGE_TRIBE ) ) {
					//種族を変更する
					setAbilityChangeTribe( ref _battlePlayer, i, ii );
				}
			}
		}


		// Main pass. Each block below either sets a flag, adds to a player-wide total, or adds to
		// a unit's own abilityHpUp and abilityAtkUp. Because of the += writes, the result depends
		// on the reset pass above having run first.
		for( int i=0 ; i < _battlePlayer.unitData.Length ; i++ ){
			//---------------------------------
			//すべての属性に攻撃
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ALL_ATTACK) ) {
				// This is a plain flag: having the ability several times gives the same result as
				// having it once.
				_battlePlayer.unitData[i].skillData.abilityAllAttack		= true;
			}


			//---------------------------------
			//呼び寄せ
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_CALL) ) {
				// Blocks that use checkAbility call their getter once per unit. The blocks that
				// loop with checkAbilitySingle instead act once per matching entry.
				int		achiveValue;

				//アビリティによるコア呼び寄せ確率配列を取得		0:熱				1:冷				2:潤				3:活				4:静
				achiveValue						= _battlePlayer.unitData[i].skillData.getAbilityPieceCall( monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED );
				// The five call slots follow the red, blue, green, yellow, purple order of the
				// attribute arguments. Values from every unit add up, so two units giving 10 each
				// to red leave slot 0 at 20.
				_battlePlayer.abilityCallLot[0]		+= achiveValue;

				// Slot 1 gathers the blue piece-call value.
				achiveValue						= _battlePlayer.unitData[i].skillData.getAbilityPieceCall( monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE );
				_battlePlayer.abilityCallLot[1]		+= achiveValue;

				// Slot 2 gathers the green piece-call value.
				achiveValue						= _battlePlayer.unitData[i].skillData.getAbilityPieceCall( monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN );
				_battlePlayer.abilityCallLot[2]		+= achiveValue;

				// Slot 3 gathers the yellow piece-call value.
				achiveValue						= _battlePlayer.unitData[i].skillData.getAbilityPieceCall( monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW );
				_battlePlayer.abilityCallLot[3]		+= achiveValue;

				// Slot 4 gathers the purple piece-call value. This is the last slot in the call
				// array.
				achiveValue						= _battlePlayer.unitData[i].skillData.getAbilityPieceCall( monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE );
				_battlePlayer.abilityCallLot[4]		+= achiveValue;
			}


			//---------------------------------
			//ステータスアップ
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP) ) {

				// The HP-only and ATK-only amounts go to their own stat.
				_battlePlayer.unitData[i].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityStatusUp( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP );
				_battlePlayer.unitData[i].skillData.abilityAtkUp	+= _battlePlayer.unitData[i].skillData.getAbilityStatusUp( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_ATK );
				// The HP_AND_ATK amount is added to both stats. For example, a value of 200 gives
				// +200 HP here and +200 attack on the next line, on top of any HP-only or ATK-only
				// amount.
				_battlePlayer.unitData[i].skillData.abilityHpUp 	+= _battlePlayer.unitData[i].skillData.getAbilityStatusUp( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK );
				_battlePlayer.unitData[i].skillData.abilityAtkUp 	+= _battlePlayer.unitData[i].skillData.getAbilityStatusUp( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK );

				// unitMaxHp is copied again from getHp() right after abilityHpUp changes. The same
				// refresh follows every HP bonus change below.
				_battlePlayer.unitData[i].unitMaxHp	= _battlePlayer.unitData[i].getHp();
			}



			//---------------------------------
			//コアブレイカー
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CORE_BREAKER) ) {

				//アビリティによる変換コア数配列		0:風化スキル 1:焔化スキル 2:潮化スキル 3:清化スキル 4:浄化スキル
				_battlePlayer.abilityCoreBreakerPoint[0]	+= _battlePlayer.unitData[i].skillData.getAbilityCoreBreakerValue(3);
				// Each slot is summed over all units from its own getAbilityCoreBreakerValue
				// argument. Slots 5 and 6 are written here as well, past the five named in the
				// reset comment.
				_battlePlayer.abilityCoreBreakerPoint[1]	+= _battlePlayer.unitData[i].skillData.getAbilityCoreBreakerValue(4);
				_battlePlayer.abilityCoreBreakerPoint[2]	+= _battlePlayer.unitData[i].skillData.getAbilityCoreBreakerValue(5);
				_battlePlayer.abilityCoreBreakerPoint[3]	+= _battlePlayer.unitData[i].skillData.getAbilityCoreBreakerValue(11);
				_battlePlayer.abilityCoreBreakerPoint[4]	+= _battlePlayer.unitData[i].skillData.getAbilityCoreBreakerValue(13);
				_battlePlayer.abilityCoreBreakerPoint[5]	+= _battlePlayer.unitData[i].skillData.getAbilityCoreBreakerValue(14);
				_battlePlayer.abilityCoreBreakerPoint[6]	+= _battlePlayer.unitData[i].skillData.getAbilityCoreBreakerValue(15);
			}
			//---------------------------------
			//コア防御
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_GUARD) ) {
				//アビリティによるコア防御確率配列0:スキル1:スキル2:スキル
				_battlePlayer.abilityPieceGuardLot[0]	+= _battlePlayer.unitData[i].skillData.getAbilityPieceGuardValue(6);
				// Like slot 0, slots 1 and 2 are sums over every unit that holds the piece guard
				// ability.
				_battlePlayer.abilityPieceGuardLot[1]	+= _battlePlayer.unitData[i].skillData.getAbilityPieceGuardValue(7);
				_battlePlayer.abilityPieceGuardLot[2]	+= _battlePlayer.unitData[i].skillData.getAbilityPieceGuardValue(8);
			}
			//---------------------------------
			//アビリティによるスキルタイムを増やす
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TIME_EXTENSION) ) {
				// Extensions from all units add together. This total is kept separate from
				// abilityTimeReductionValue, which the hard-mode block sets to a maximum instead.
				_battlePlayer.abilityTimeExtensionValue	+=	_battlePlayer.unitData[i].skillData.getAbilityTimeExtensionValue();
			}
			//---------------------------------
			//攻撃力上昇(限定版権）
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count ; ii++ ){
				// Team attack-up entries are only recorded here, one call per matching entry.
				// Their final effect is worked out at the end of the method by
				// updateAbilityStatusUpAll.
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ATK_UP_ALL ) ) {
					//リストでもつ
					setAbilityStatusUpAll( ref _battlePlayer, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ATK_UP_ALL, i, ii );
			 	}
			}
			//---------------------------------
			//マジックハンド
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_MAGIC_HAND) ) {
				// The outer checkAbility gate skips the entry loop for units without the ability.
				// Inside, each matching entry becomes its own MAGIC_HAND_DATA.
				for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count ; ii++ ){
					if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_MAGIC_HAND ) ) {
						// Each entry adds a separate record rather than a merged value. The list
						// was cleared at the top, so entries from an earlier call do not pile up.
						MAGIC_HAND_DATA magicHandData	= new MAGIC_HAND_DATA();
						// The damage comes from this entry's effect value, and the condition type
						// is copied from the entry's master data.
						magicHandData.damage		= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );
						magicHandData.conditionType	= _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType;
						_battlePlayer.magicHandDataList.Add( magicHandData );
					}
				}
			}

			//---------------------------------
			//天使の調律者
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count ; ii++ ){
				// For each matching entry, getAbilityTamerCoef gets a count using the entry's
				// Attribute, Tribe and OptionValue. That count is then passed to getAbilityTamer
				// for each condition type.
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TAMER ) ) {
					//属性、種族、パーティにいる数
					int		num	= getAbilityTamerCoef(
						ref	_battlePlayer,
							_battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.Attribute,
							_battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.Tribe,
							_battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.OptionValue
					);

					// Same pattern as the status-up block: ATK and HP each get their own amount,
					// and HP_AND_ATK is added to both. Every amount is scaled through
					// getAbilityTamer with num.
					_battlePlayer.unitData[i].skillData.abilityAtkUp	+= _battlePlayer.unitData[i].skillData.getAbilityTamer( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_ATK , num			);
					_battlePlayer.unitData[i].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityTamer( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP  , num			);
					_battlePlayer.unitData[i].skillData.abilityAtkUp	+= _battlePlayer.unitData[i].skillData.getAbilityTamer( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK , num	);
					_battlePlayer.unitData[i].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityTamer( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK , num	);

					// Max HP is refreshed after each matching tamer entry, because abilityHpUp may
					// have changed.
					_battlePlayer.unitData[i].unitMaxHp	= _battlePlayer.unitData[i].getHp();
				}
			}

			//---------------------------------
			//弱者の怨恨
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGE_OF_WEAKNESS) ) {
				// Here ii runs over party units, not over ability entries. The holder's bonus goes
				// to every unit that passes checkRarity(..., 2), the holder included if it
				// qualifies.
				for( int ii=0 ; ii < _battlePlayer.unitData.Length ; ii++ ){
					if( checkRarity(_battlePlayer.unitData[ii].monsterID ,2) ) {	//★２
						// The amounts come from unit i's getter but are added to unit ii. Two
						// holders of this ability therefore stack their bonuses on each qualifying
						// unit.
						_battlePlayer.unitData[ii].skillData.abilityAtkUp		+= _battlePlayer.unitData[i].skillData.getAbilityRevengeOfWeakness( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_ATK );
						_battlePlayer.unitData[ii].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityRevengeOfWeakness( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP  );
						_battlePlayer.unitData[ii].skillData.abilityAtkUp		+= _battlePlayer.unitData[i].skillData.getAbilityRevengeOfWeakness( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK );
						_battlePlayer.unitData[ii].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityRevengeOfWeakness( masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK );

						// The refresh is for the receiving unit ii, whose abilityHpUp has just
						// changed.
						_battlePlayer.unitData[ii].unitMaxHp	= _battlePlayer.unitData[ii].getHp();
					}
				}
			}

			//---------------------------------
			//状態異常軽減
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATE_GUARD) ) {
				// Only slot 0 of the holder's own guard array is raised.
				_battlePlayer.unitData[i].skillData.abilityStateGuardLot[0]	+= _battlePlayer.unitData[i].skillData.getAbilityStateGuardValue(16);
			}


			//---------------------------------
			//ステータスアップ（スキル取得）
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count; ii++ ){
				// Each matching entry is handed to setAbilityStatusUpLearnAbility with the unit
				// and entry index.
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_LEARN_ABILITY) ) {
					setAbilityStatusUpLearnAbility( ref _battlePlayer, i, ii );
				}
			}


			//---------------------------------
			//複数属性ステータスアップ
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count ; ii++ ){
			 	if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_MULTI_ATTRIBUTE_STATUS_UP ) ) {
					// Receives the party attribute count worked out once before the loops.
					setAbilityStatusUpAttributeNumAbilitySingle( ref _battlePlayer, i, ii , playerAttributeNum );
			 	}
			}


			//---------------------------------
			//複数属性ステータスアップ（チーム）
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count ; ii++ ){
			 	if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_MULTI_ATTRIBUTE_STATUS_UP_ALL ) ) {
					// The team version gets the same precomputed attribute count as the single
					// version above.
					setAbilityStatusUpAttributeNumAbility( ref _battlePlayer, i, ii , playerAttributeNum );
			 	}
			}

			//---------------------------------
			//全属性攻撃被ダメージ軽減
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEFENSE_ALL_ATTACK) ) {
				// Contributions from every holder add into one player-wide total.
				_battlePlayer.abilityAllAttackDefense += _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEFENSE_ALL_ATTACK);
			}
			//---------------------------------
			//属性協力
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count; ii++ ){
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ATTRIBUTE_COOPERATION) ) {
					//ゲートの属性がパーティにいれば（いくつもってても1効果）
					if( getUnitTargetAttributeNum( ref _battlePlayer, (monsterMasterData.MONSTER_ATTRIBUTE)_battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.Attribute ) > 0){
						// This is set only when the party has at least one unit of the entry's
						// attribute. If several entries qualify, the last one in list order wins,
						// because each one overwrites the field.
						_battlePlayer.unitData[i].skillData.abilitySubAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)_battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.Attribute;
					}
				}
			}

			//---------------------------------
			//痺れが悪化していると敵に攻撃する
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count; ii++ ){
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_BAD_CONDITION_PIECE_ATTACK) ) {
					// The flag is set only for entries whose ConditionType equals
					// BATTLE_STATE_COMA. Other entries with this effect are ignored here.
					if( _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType == (int)monsterMasterData.BATTLE_STATE.BATTLE_STATE_COMA ){
						_battlePlayer.abilityBadConditionBrainWashingAttack = true;
					}
				}
			}


			//---------------------------------
			//ステータスアップ（スキル取得）※重複チェック有り
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count; ii++ ){
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_LEARN_ABILITY_OVERLAP) ) {
					// Each matching entry is handed to setAbilityStatusUpLearnAbilityOverLap with
					// the unit and entry index.
					setAbilityStatusUpLearnAbilityOverLap( ref _battlePlayer, i, ii );
				}
			}

			//---------------------------------
			//サイレント無効化
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SILENT_GUARD) ) {
				// This is a per-unit flag that only turns on here and is never turned off. It was
				// cleared in the reset pass.
				_battlePlayer.unitData[i].skillData.abilitySilentGuard	= true;
			}
			//---------------------------------
			//コア固定
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PARALYS_PIECE_MOVE) ) {
				// One holder is enough to set the player-wide flag.
				_battlePlayer.abilityParalysPieceMove	= true;
			}
			//---------------------------------
			//アリーナ専用通常攻撃防御
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_NORMAL_ATTACK_GUARD_UP_ALL_ARENA) ) {
				// This total is added to whenever a unit has the ability, even though
				// checkTargetEnemyPlayer gates only the later arena block.
				_battlePlayer.abilityNormalAttackGuard += _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_NORMAL_ATTACK_GUARD_UP_ALL_ARENA );
			}
			//---------------------------------
			//状態異常軽減
			if( _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATE_GUARD_ALL) ) {
				// The holder's value is added to guard slot 0 of every party unit, itself
				// included. With two holders, each unit gets both values.
				for( int ii=0 ; ii < _battlePlayer.unitData.Length ; ii++ ){
					_battlePlayer.unitData[ii].skillData.abilityStateGuardLot[0]	+= _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATE_GUARD_ALL );
				}
			}

			// Per-entry pass for the rest of the effects. A single entry is tested against each
			// effect type in turn.
			for( int ii=0 ; ii < _battlePlayer.unitData[i].skillData.abilityList.Count; ii++ ){
				//---------------------------------
				//HP50%以下の成功率
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_BERSERK) ) {
					// The flag marks the unit, while the attack value below keeps only the largest
					// value seen.
					_battlePlayer.unitData[i].skillData.abilityBerserk	= true;

					//理由なく攻撃力を上げてみる
					int		valueAtk	= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );
					// This is a maximum, not a sum. For example, entries of 30 then 50 leave 50,
					// and entries of 50 then 30 also leave 50. The check is shared with the branch
					// below.
					if( _battlePlayer.unitData[i].skillData.abilityBerserkAttackUp < valueAtk ){
						_battlePlayer.unitData[i].skillData.abilityBerserkAttackUp	= valueAtk;
					}

				}
				//奇跡の業火
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_BERSERK_TRUE) ) {
					// The berserk and berserk-true flags can both be set on one unit. Both feed
					// the same abilityBerserkAttackUp maximum.
					_battlePlayer.unitData[i].skillData.abilityBerserkTrue	= true;

					//理由なく攻撃力を上げてみる
					int		valueAtk	= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );
					if( _battlePlayer.unitData[i].skillData.abilityBerserkAttackUp < valueAtk ){
						_battlePlayer.unitData[i].skillData.abilityBerserkAttackUp	= valueAtk;
					}

				}

				//---------------------------------
				//パーティ内に特定モンスターがいればSTATUSアップ
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_MONSTER_PARTY_STATUS_UP) ) {
					// The buff applies only when checkPartyTargetMonsterId finds the entry's
					// OptionValue in the party.
					if( checkPartyTargetMonsterId( ref _battlePlayer, _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.OptionValue ) ){
						// The ConditionType picks which stat gets the effect value. HP_AND_ATK
						// adds the full value to both stats, and any other type adds nothing.
						if( _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType == (int)masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP ){
							_battlePlayer.unitData[i].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );
						}else if( _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType == (int)masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_ATK ){
							_battlePlayer.unitData[i].skillData.abilityAtkUp	+= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );
						}else if( _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType == (int)masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK ){
							_battlePlayer.unitData[i].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );
							_battlePlayer.unitData[i].skillData.abilityAtkUp	+= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );
						}
						// Refreshed whenever the target check passes, even if the condition type
						// matched none of the branches.
						_battlePlayer.unitData[i].unitMaxHp	= _battlePlayer.unitData[i].getHp();
					}
				}

				//---------------------------------
				//世界争乱時攻撃力・回復力上昇
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_WORLD_OF_STRIFE) ) {
					// The world bonuses are kept on battleMain itself rather than on
					// _battlePlayer, and this method does not reset them.
					int		valueAtkHp	= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );

					// Keeps the highest value across all entries and units. The same rule applies
					// to the fog, prosperity, protect and revenge maxima below.
					if( abilityWorldOfStrife < valueAtkHp ){
						abilityWorldOfStrife	= valueAtkHp;
					}
				}

				//---------------------------------
				//世界霧散時攻撃力・回復力上昇
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_WORLD_OF_FOG) ) {
					// Keeps the largest fog value seen across all entries and units.
					int		valueAtkHp	= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );

					if( abilityWorldOfFog < valueAtkHp ){
						abilityWorldOfFog	= valueAtkHp;
					}
				}

				//---------------------------------
				//世界繁栄時攻撃力・回復力上昇
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_WORLD_OF_PROSPERITY) ) {
					// Keeps the largest prosperity value seen across all entries and units.
					int		valueAtkHp	= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );

					if( abilityWorldOfProsperity < valueAtkHp ){
						abilityWorldOfProsperity	= valueAtkHp;
					}
				}

				//---------------------------------
				//世界守護時攻撃力・回復力上昇
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_WORLD_OF_PROTECT) ) {
					// Keeps the largest protect value seen across all entries and units.
					int		valueAtkHp	= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );

					if( abilityWorldOfProtect < valueAtkHp ){
						abilityWorldOfProtect	= valueAtkHp;
					}
				}

				//---------------------------------
				//世界報復時攻撃力・回復力上昇
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_WORLD_OF_REVENGE) ) {
					// Keeps the largest revenge value seen across all entries and units.
					int		valueAtkHp	= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );

					if( abilityWorldOfRevenge < valueAtkHp ){
						abilityWorldOfRevenge	= valueAtkHp;
					}
				}

				//---------------------------------
				//コア呼び寄せ邪魔
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_ANTI_CALL) ) {
					//アビリティによるコア呼び寄せ確率配列を取得から減算していく		0:熱				1:冷				2:潤				3:活				4:静
					_battlePlayer.abilityCallLot[0]		-= _battlePlayer.unitData[i].skillData.getAbilityPieceAntiCall( ii , monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED );
					// Subtracts from the same slots that piece-call adds to, in the same attribute
					// order. Nothing here stops a slot going below zero. For example, a call of 10
					// and an anti-call of 15 leave -5.
					_battlePlayer.abilityCallLot[1]		-= _battlePlayer.unitData[i].skillData.getAbilityPieceAntiCall( ii , monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE );
					_battlePlayer.abilityCallLot[2]		-= _battlePlayer.unitData[i].skillData.getAbilityPieceAntiCall( ii , monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN );
					_battlePlayer.abilityCallLot[3]		-= _battlePlayer.unitData[i].skillData.getAbilityPieceAntiCall( ii , monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW );
					_battlePlayer.abilityCallLot[4]		-= _battlePlayer.unitData[i].skillData.getAbilityPieceAntiCall( ii , monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE );
				}


				//---------------------------------
				//性別ステータスアップ
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_TARGET_GENDER_ALL) ) {
					// Each matching entry is handed to setAbilityStatusUpAllTargetGender.
					setAbilityStatusUpAllTargetGender( ref _battlePlayer, i, ii );
				}
				//---------------------------------
				//性別指定ステータスアップ
			 	if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_TARGET_GENDER_NUM ) ) {

					//取得した性別のユニット数を取得
					int		num		= getPlayerUnitTargetGenderNum( ref _battlePlayer, _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.OptionValue );
					//獲得数と為になる数値を取得
					int		effValue		= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii ) * num;

					// The effect value is multiplied by the number of party units of the entry's
					// gender (OptionValue). For example, 100 with three such units gives 300. When
					// no unit matches, num is 0, so effValue is 0 and nothing is applied.
					if( effValue > 0 ){
						if( _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType == (int)masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP ){
							_battlePlayer.unitData[i].skillData.abilityHpUp		+= effValue;
						}else if( _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType == (int)masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_ATK ){
							_battlePlayer.unitData[i].skillData.abilityAtkUp	+= effValue;
						}else if( _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.ConditionType == (int)masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK ){
							_battlePlayer.unitData[i].skillData.abilityHpUp		+= effValue;
							_battlePlayer.unitData[i].skillData.abilityAtkUp	+= effValue;
						}
						// This refresh runs only when effValue was positive, since the HP bonus
						// cannot have changed otherwise.
						_battlePlayer.unitData[i].unitMaxHp	= _battlePlayer.unitData[i].getHp();
					}

				}
				//---------------------------------
				//特定モンスターカテゴリーid所持時、パーティー対象ステータスアップ
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_MONSTER_STATUS_UP) ) {
					//同じカテゴリーIDのユニットがいるかしらべる
					setAbilityStatusUpTargetMonsterCategoryId( ref _battlePlayer, i, ii );
				}
				//---------------------------------
				//特定モンスターカテゴリーid所持時、パーティー対象ステータスアップ（重複チェック有り）
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_MONSTER_STATUS_UP_OVERLAP) ) {
					//同じカテゴリーIDのユニットがいるかしらべる
					setAbilityStatusUpTargetMonsterCategoryIdOverLap( ref _battlePlayer, i, ii );
				}

				//---------------------------------
				//〇〇MaxHp超の回復にオーバー回復効果付与。
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_MAX_HP_UP) ) {
					// The entry's attribute and tribe are the filter that checkSkillTarget
					// compares against each unit's own attribute and tribe.
					int		skillAttribute	= _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.Attribute;
					int		skillTribe		= _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.Tribe;

					// Every party unit, the holder included, is tested. Each unit that passes gets
					// the holder's effect value through setAbilityMaxHpOverHealPercent.
					for( int t = 0 ; t < _battlePlayer.unitData.Length ; t++ ){
						//対象届く人だけ
						if( checkSkillTarget(
							(int)_battlePlayer.unitData[t].attribute,
							(int)_battlePlayer.unitData[t].getMonsterTribe(),
							skillAttribute,
							skillTribe
						) ) {
							// The percent comes from unit i's entry but is set on unit t.
							_battlePlayer.unitData[t].skillData.setAbilityMaxHpOverHealPercent( _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii ) );
						}
					}
				}
				//---------------------------------
				//ハードモードアビリティ
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_HARD_MODE) ) {
					//ハードモードスキル短縮(各属性1/無し（例：1500←1.5秒短縮）)
					float	skillReductionTimeValue		= _battlePlayer.unitData[i].skillData.abilityList[ii].autoSkillData.OptionValue / 1000f;

					//数値の高いのだけ入れておく
					if( _battlePlayer.abilityTimeReductionValue <= skillReductionTimeValue ){
						// OptionValue is in milliseconds, so 1500 becomes 1.5 seconds. Because of
						// the <= test, only the largest reduction across all entries is kept.
						_battlePlayer.abilityTimeReductionValue	= skillReductionTimeValue;
					}

					//ハードモード攻撃上昇(各属性100/200/300/300）
					int		atkUpValue		= _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii );

					//数値の高いのだけ入れておく
					if( _battlePlayer.abilityHardModeAttackUp <= atkUpValue ){
						// The attack-up also keeps only the largest value. abilityHardModeAttackUp
						// is not reset at the top of this method, unlike
						// abilityTimeReductionValue.
						_battlePlayer.abilityHardModeAttackUp	= atkUpValue;
					}
				}

				//===============================
				//オーバー回復効果
				//===============================
				if( _battlePlayer.unitData[i].skillData.checkAbilitySingle(ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_MAX_HP_UP_ONESELF) ) {
					//自分への回復上昇効果
					_battlePlayer.unitData[i].skillData.setAbilityMaxHpOverHealPercent( _battlePlayer.unitData[i].skillData.getAbilityEffectValue( ii ) );
				}

				//===============================
				//アリーナ専用ステータスアップ
				//===============================
				if( checkTargetEnemyPlayer() ){
				 	// The arena entries are read only when checkTargetEnemyPlayer() returns true.
				 	// Otherwise they are skipped completely.
				 	if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ATK_UP_ALL_ARENA )
				 	) {

					 	//リストでもつ
						setAbilityStatusUpAll( ref _battlePlayer, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ATK_UP_ALL_ARENA, i, ii );
				 	}
				 	// Arena status-up reads each condition type through
				 	// getAbilityConditionTypeEffectValue for this entry.
				 	if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( ii, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_ARENA )
				 	) {

						// HP and ATK each get their own amount, and the HP_AND_ATK amount is added
						// to both.
						_battlePlayer.unitData[i].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityConditionTypeEffectValue( ii , masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_ARENA , masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP );
						_battlePlayer.unitData[i].skillData.abilityAtkUp	+= _battlePlayer.unitData[i].skillData.getAbilityConditionTypeEffectValue( ii , masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_ARENA , masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_ATK );

						_battlePlayer.unitData[i].skillData.abilityHpUp		+= _battlePlayer.unitData[i].skillData.getAbilityConditionTypeEffectValue( ii , masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_ARENA , masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK );
						_battlePlayer.unitData[i].skillData.abilityAtkUp	+= _battlePlayer.unitData[i].skillData.getAbilityConditionTypeEffectValue( ii , masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATUS_UP_ARENA , masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_HP_AND_ATK );
						// Max HP is refreshed after the arena HP bonus has been applied.
						_battlePlayer.unitData[i].unitMaxHp	= _battlePlayer.unitData[i].getHp();
				 	}
				}
			}
		}


		//===============================
		//アビリティデータの数値をセットする
		//===============================
		setAbilityStartUpdate( ref _battlePlayer );


		//===============================
		//遺物効果
		//===============================
		//遺物効果をセットする
		setArtifactEffectStart( ref _battlePlayer );

		//===============================
		//アビリティ適用後処理
		//===============================
		//全属性への攻撃力上昇のリスト情報をもとに上昇値を決定する
		updateAbilityStatusUpAll(ref _battlePlayer);
	}
}
