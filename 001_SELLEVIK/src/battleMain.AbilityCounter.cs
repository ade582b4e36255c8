/*
 * Resolves passive abilities during battle: counter and party-counter setup, turn-end effects such
 * as combo attack boosts, forced skill selection, revival, core-piece shuffling and poison
 * placement, plus the board and party queries these effects use. Most methods loop over a
 * battlePlayerData's unitData and each unit's skillData.abilityList, test an entry with
 * checkAbilitySingle or the whole list with checkAbility, and read autoSkillData OptionValue,
 * Attribute and Tribe as thresholds or filters. Board methods read the shared pzlMas grid and pzl
 * pieces, where a pzl value of -1 marks an empty cell. Core moving depends on call order:
 * setCoreMovePieceList fills corePieceList and destinationList, and each coreRandomMove then uses
 * up entries from both. Turn-end wrappers always handle turnBattlePlayer, and handle
 * turnBattleEnemyPlayer only in PvP mode.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class battleMain : MonoBehaviour
{
	//=========================================================================================
	/**
	 * スキル発動時 (反撃スキル)のユニット別設定
	 * setUnitSkillData()で設定したユニットで設定 (updateUnitSkillState() 相当)
	 */
	private void setUnitSkillCounterData( int _unit /*呼び出し側で確認*/, int _enemy )
	{
		// The default is the last entry of actionSkillList, so the list must hold at least one
		// skill; with an empty list the index would be -1.
		int skillSelect = BattlePlayer.unitData[_unit].skillData.actionSkillList.Count - 1; // 最終スキル番号取得
		if ( BattlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RANDOM_SKILL_COUNTER ) )
		{	// ランダムにする
			// With the random counter ability the fixed last-index choice is replaced by an index
			// drawn with random(0, Count), which is then used directly as a list index.
			skillSelect = random( 0, BattlePlayer.unitData[_unit].skillData.actionSkillList.Count );
		}
		// 最終スキル使用確認
		BattlePlayer.unitData[_unit].skillData.abilityLastSkill = false;
		// Checked after the random choice, so for a dead unit with the last-skill ability index 0
		// takes priority over both the default and the random pick.
		if ( BattlePlayer.unitData[_unit].checkDead() && BattlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_LAST_SKILL ) )
		{	// ラストスキル使用
			skillSelect = 0;
			BattlePlayer.unitData[_unit].skillData.abilityLastSkill = true;
		}
		// A new skill entry starts in the order-wait sequence with time and cut-in type and id at
		// zero, and it is appended to battleSkillDataList only after its cut-in name is set.
		battleSkillData skillData = new battleSkillData();
		skillData.m_unit = _unit;
		skillData.m_enemy = _enemy;
		skillData.m_fTime = 0;
		skillData.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ORDER_WAIT;
		skillData.m_cutinType = 0;
		skillData.m_cutinSkillId = 0;
		// Only the first ability that matches one of the counter effects supplies the cut-in name;
		// the last-skill ability counts only while the unit is dead. If nothing matches,
		// m_cutinSkillNameText is left unset.
		for ( int abilitySingle = 0; abilitySingle < BattlePlayer.unitData[_unit].skillData.abilityList.Count; abilitySingle++ )
		{	// スキル条件が一致する特殊能力名取得
			if ( BattlePlayer.unitData[_unit].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_COUNTER ) ||
				BattlePlayer.unitData[_unit].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RANDOM_SKILL_COUNTER ) ||
				( BattlePlayer.unitData[_unit].checkDead() && BattlePlayer.unitData[_unit].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_LAST_SKILL ) ) )
			{	// スキル条件を特殊能力名に表示する
				skillData.m_cutinSkillNameText = BattlePlayer.unitData[_unit].skillData.abilityList[abilitySingle].autoSkillData.Name;
				break;
			}
		}
		battleSkillDataList.Add( skillData ); // スキル情報登録

		// Enemy depth is raised only when checkSkillTypeChangeColor returns false for the chosen
		// index; the target list is battleEnemyPlayer.unitData in PvP and enemyList otherwise.
		if ( !BattlePlayer.unitData[_unit].skillData.checkSkillTypeChangeColor( skillSelect, true ) )
		{	// 敵画像側に表示するならデプスを近づける
			if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
			{	// PvP
				for ( int enemy = 0; enemy < battleEnemyPlayer.unitData.Length; enemy++ )
				{
					battleEnemyPlayer.unitData[enemy].addDepth( playerSkillEnemyAddDepth );
				}
			}
			else
			{	// PvE
				for ( int enemy = 0; enemy < enemyList.Count; enemy++ )
				{
					enemyList[enemy].addDepth( playerSkillEnemyAddDepth );
				}
			}
		}

		// Two counters go up: the unit-wide actionSkillUseNum, and the actionSkillUseCount of the
		// chosen list entry.
		BattlePlayer.unitData[_unit].actionSkillUseNum++;

	// 使用回数を増やす
		gb2PlayerUnitSkillData.ACTIONSKILL_DATA data = BattlePlayer.unitData[_unit].skillData.actionSkillList[skillSelect];
		// The entry is read into a local, incremented, and then stored back at the same index so
		// the list holds the new count.
		data.actionSkillUseCount++;
		BattlePlayer.unitData[_unit].skillData.actionSkillList[skillSelect] = data;

	// カウンター設定
		BattlePlayer.unitData[_unit].skillData.abilitySkillCounter = true;
		// The current selection is saved before it is overwritten, so the skill chosen before the
		// counter stays available in abilitySkillCounterBackUpSkillSelect.
		BattlePlayer.unitData[_unit].skillData.abilitySkillCounterBackUpSkillSelect = BattlePlayer.unitData[_unit].skillData.actionSkillSelect;
		BattlePlayer.unitData[_unit].skillData.actionSkillSelect = skillSelect;
	}

	//=========================================================================================
	/** 特殊能力 守護者の反撃確認 */
	private bool checkPartyCounter( ref battlePlayerData _battlePlayer )
	{
		// Stops at the first unit that qualifies, so the result only says whether any unit can
		// counter, not which one.
		for( int unit = 0; unit < _battlePlayer.unitData.Length; unit++ )
		{
			if( checkUnitPartyCounter( ref _battlePlayer, unit ) )
			{
				return true;
			}
		}
		return false;
	}
	/** 特殊能力 (ユニット別) 守護者の反撃確認 */
	private bool checkUnitPartyCounter( ref battlePlayerData _battlePlayer, int _unit )
	{
		// The four checks run in order: alive, hit during this turn, guard counter not yet used,
		// and owning the party counter ability. All four must pass.
		if( _battlePlayer.unitData[_unit].checkDead() )
		{	// 既に死亡しているならfalse
			return false;
		}
		if( !_battlePlayer.unitData[_unit].turnDamageHit )
		{	// ターン中被弾していないならfalse
			return false;
		}
		// setUnitPartyCounterData sets this flag, so once a unit has triggered the guard counter
		// this check fails for it until the flag is cleared elsewhere.
		if( _battlePlayer.unitData[_unit].skillData.abilityUsePartyCounter )
		{	// 特殊能力 守護者の反撃発動中ならfalse
			return false;
		}
		if ( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PARTY_COUNTER ) )
		{	// 反撃スキル持ちいるならtrue
			return true;
		}
		return false;
	}
	/** 特殊能力 (ユニット別) 守護者の反撃発動設定 */
	private bool setUnitPartyCounterData( int _unit, int _enemy )
	{
		// Returns true only when at least one other living ally is flagged to counter.
		bool returnValue = false;
		int attr = 0;
		int tribe = 0;
	// パーティメンバーの能力取得
		for ( int abilitySingle = 0; abilitySingle < BattlePlayer.unitData[_unit].skillData.abilityList.Count; abilitySingle++ )
		{
			// The attribute and tribe filter comes from the first party counter ability only; if
			// the unit has none, both stay 0, and allies whose attribute or tribe value is 0 then
			// match.
			if ( BattlePlayer.unitData[_unit].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PARTY_COUNTER ) )
			{
				attr = BattlePlayer.unitData[_unit].skillData.abilityList[abilitySingle].autoSkillData.Attribute;
				tribe = BattlePlayer.unitData[_unit].skillData.abilityList[abilitySingle].autoSkillData.Tribe;
				break;
			}
		}
	// 反撃を設定
		for ( int unitIndex = 0; unitIndex < BattlePlayer.unitData.Length; unitIndex++ )
		{
			// The flag is cleared for every unit before any skip, so dead units and the trigger
			// unit itself always end up false.
			BattlePlayer.unitData[unitIndex].skillData.abilityPartyCounter = false;
			if ( _unit == unitIndex )
			{	// 発動者は除く
				continue;
			}
			if ( BattlePlayer.unitData[unitIndex].checkDead() )
			{	// 既に死亡しているなら除く
				continue;
			}
			// Either match is enough. For example, a filter of attribute 2 and tribe 5 flags an
			// ally with attribute 2 and any tribe.
			if ( attr == (int)BattlePlayer.unitData[unitIndex].attribute || tribe == (int)BattlePlayer.unitData[unitIndex].getMonsterTribe() )
			{	// 属性か種族が合うなら発動
				BattlePlayer.unitData[unitIndex].skillData.abilityPartyCounter = true;
				returnValue = true;
			}
			
		}
		// Recorded even when no ally was flagged, so a failed trigger still counts as the unit's
		// one use.
		BattlePlayer.unitData[_unit].skillData.abilityUsePartyCounter = true; // 使用を保存しておく
		return returnValue;
	}
	/** 特殊能力 祟り返し (敵ブーストスキルの反撃)確認 */
	private bool checkAttackCounter( ref battlePlayerData _battlePlayer )
	{
		// Mirrors checkPartyCounter for the attack counter ability and returns on the first
		// qualifying unit.
		for( int unit = 0; unit < _battlePlayer.unitData.Length; unit++ )
		{
			if( checkUnitAttackCounter( ref _battlePlayer, unit ) )
			{
				return true;
			}
		}
		return false;
	}
	/** 特殊能力 (ユニット別) 祟り返し (敵ブーストスキルの反撃)確認 */
	private bool checkUnitAttackCounter( ref battlePlayerData _battlePlayer, int _unit )
	{
		// Uses the same order of checks as checkUnitPartyCounter, with abilityUseAttackCounter as
		// the already-used flag.
		if( _battlePlayer.unitData[_unit].checkDead() )
		{	// 既に死亡しているならfalse
			return false;
		}
		if( !_battlePlayer.unitData[_unit].turnDamageHit )
		{	// ターン中被弾していないならfalse
			return false;
		}
		if( _battlePlayer.unitData[_unit].skillData.abilityUseAttackCounter )
		{	// 特殊能力 祟り返し発動中ならfalse
			return false;
		}
		if ( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ATTACK_COUNTER ) )
		{	// 反撃スキル持ちいるならtrue
			return true;
		}
		return false;
	}
	// ================================================================================
	/** 特殊能力 指定エレメントパズル数の取得 */
	private int getTargetPieceAttributeNum( int _attribute )
	{
		// Counts over the full FIELD_WIDTH by FIELD_HEIGHT grid. Empty cells are skipped, and
		// every other piece counts when equalAttribute says its type matches the given attribute.
		int count = 0;
		int p;
		for ( int i = 0; i < FIELD_WIDTH; i++ )
		{
			for ( int j = 0; j < FIELD_HEIGHT; j++ )
			{
				p = pzlMas[i][j].pzl;
				if ( p == -1 )
				{
					continue;
				}
				if ( equalAttribute( pzl[p].type, (monsterMasterData.MONSTER_ATTRIBUTE)_attribute ) )
				{	// 指定エレメントならカウント
					count++;
				}
			}
		}
		return count;
	}
	/** 特殊能力 キラー値上昇を全員で最大値を取得 */
	public int getAbilityKillerUpValueParty( ref battlePlayerData _battlePlayer, monsterMasterData.MONSTER_ATTRIBUTE _monsterAttribute, monsterMasterData.MONSTER_TRIBE _monsterTribe, monsterMasterData.MONSTER_ATTRIBUTE _killerAttribute, monsterMasterData.MONSTER_TRIBE _killerTribe )
	{
		// Takes the highest value from any unit, dead ones included, and does not sum them.
		// Starting at 0 means that if no unit yields a positive value the result is 0.
		int brigadeUpValue = 0;
		int killerUpValue = 0;
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			killerUpValue = _battlePlayer.unitData[unitIndex].skillData.getAbilityKillerUpValue( _monsterAttribute, _monsterTribe, _killerAttribute, _killerTribe );
			if ( brigadeUpValue < killerUpValue )
			{
				brigadeUpValue = killerUpValue;
			}
		}
		return brigadeUpValue;
	}
	//=========================================================================================
	/** 特殊能力 スキル効果UP (全体)を全員に設定 */
	private void setAbilitySkillEffectValueUpAll( ref battlePlayerData _battlePlayer, int _unit, int _ability )
	{
		for(int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++)
		{
			// The source ability's OptionValue is used as an ability id, and only units that own
			// that id receive the source's effect value.
			if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilityId( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue ) )
			{	// 効果が一致しているなら設定、対象スキルでない場合は設定せず
				_battlePlayer.unitData[unitIndex].skillData.setAbilitySkillEffectValueUpAll( _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}
	/** 特殊能力 スキル効果UP (グループ単位)を全員に設定 */
	private void setAbilitySkillEffectValueUpGroup( ref battlePlayerData _battlePlayer, int _unit, int _ability )
	{
		for(int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++)
		{
			// Unlike the All variant, every unit receives the call, with the group key in
			// OptionValue and the effect value; any filtering happens inside
			// setAbilitySkillEffectValueUpGroup.
			_battlePlayer.unitData[unitIndex].skillData.setAbilitySkillEffectValueUpGroup( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
		}
	}
	/** 特殊能力 同一ジェムターン終了時 確認 */
	private void setAbilityPieceTurnEnd( ref battlePlayerData _battlePlayer )
	{
		// The side's match count for this turn drives every threshold below: each ability's
		// OptionValue, and for the combo skill also its effect value, is compared against it with
		// <=.
		int pzlMatch = _battlePlayer.pzlMatch;
		int effectValue, abilityValue, random;
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			effectValue = 0;
			// スキル演奏 追加値を初期化
			_battlePlayer.unitData[unitIndex].skillData.actionSkillAddPieceNumAbilityUp = 0;
			// The piece-count bonus above is reset even for dead units; after this check, dead
			// units are left untouched.
			if ( _battlePlayer.unitData[unitIndex].checkDead() )
			{	// 死亡しているなら除外
				continue;
			}
			// Combo attack abilities add up when their thresholds are met. With thresholds 5 and
			// 8, values 10 and 20, and pzlMatch 6, only the first counts, so effectValue becomes
			// 10.
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMBO_ATK_UP ) )
				{
					abilityValue = _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.OptionValue;
					if ( abilityValue <= pzlMatch )
					{	// 条件を満たしているならプラス
						effectValue += _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
					}
				}
			}
			// abilityTurnAtkUp is written only when some bonus applies; otherwise it keeps
			// whatever value it already had.
			if ( effectValue > 0 )
			{
				_battlePlayer.unitData[unitIndex].skillData.abilityTurnAtkUp = getSkillParam( _battlePlayer.unitData[unitIndex].getAttackPower(), effectValue );
			}
			// 特殊能力 一緒に食べる (自身のみ)
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{	// 一緒に食べるが行動不能じゃないなら
				// The combo skill needs the unit to be able to act, not silenced, not sealed and
				// not sealed by weather. The loop does not break, so a unit with several such
				// abilities runs this block once per ability.
				if ( !_battlePlayer.unitData[unitIndex].checkActionImpossible() && _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMBO_SKILL ) &&
					!_battlePlayer.unitData[unitIndex].skillData.checkActionSkillSilent() && !_battlePlayer.unitData[unitIndex].skillData.checkSkillSealed() && !checkAbilitySkillSealedForWeather( ref _battlePlayer, unitIndex ) )
				{
					abilityValue = _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.OptionValue;
					// effectValue is reused here: it now holds this ability's effect value, read
					// as a second and stricter threshold rather than as an attack bonus.
					effectValue = _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
					bool trigger = false;
					// When both thresholds are met, this branch wins and selects skill 0. For
					// example, with OptionValue 4, effect 7 and pzlMatch 5, this test fails, the
					// next one passes, and skill 1 or skill 0 is chosen by list size.
					if ( effectValue <= pzlMatch )
					{	// 効果のほうが条件を満たしているならそっち
						_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect = 0;
						trigger = true;
					}
					else if ( abilityValue <= pzlMatch )
					{	// 条件を満たしているなら変更
						// 一緒に食べる発動チェック
						if ( _battlePlayer.unitData[unitIndex].skillData.actionSkillList.Count >= 3 )
						{	// 基本と継続スキルしかないなら効果は1.5倍調整を無視
							// With three or more skills, skill 1 is forced if the unit was not
							// already triggering, or if it had a selection above 0. A unit already
							// triggering on skill 0 keeps its selection and does not count as
							// triggered.
							if ( !_battlePlayer.unitData[unitIndex].actionSkillTriggeringPossible )
							{
								_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect = 1;
								trigger = true;
							}
							else if ( _battlePlayer.unitData[unitIndex].skillData.actionSkillSelect > 0 )
							{
								_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect = 1;
								trigger = true;
							}
						}
						else
						{	// 基本か継続スキルしかないなら強制基本スキル
							_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect = 0;
							trigger = true;
						}
					}
					if ( trigger )
					{	// 選択内容から必要なマス数設定
						// The required piece count is recalculated after every change of
						// selection. State setup runs only the first time the unit becomes able to
						// trigger in this pass.
						updateSkillAddPieceNum( ref _battlePlayer, unitIndex ); // パズル演奏数取得更新
						// 演奏有効設定
						if ( !_battlePlayer.unitData[unitIndex].actionSkillTriggeringPossible )
						{
							_battlePlayer.unitData[unitIndex].actionSkillTriggeringPossible = true;
							_battlePlayer.unitData[unitIndex].skillData.actionSkillTrigger = true;
							updateUnitSkillState( ref _battlePlayer, unitIndex );
						}
					}
				}
			}
			// スキルの変更が発動しているなら他もチェック
			if ( _battlePlayer.unitData[unitIndex].actionSkillTriggeringPossible )
			{
				// 特殊能力 マエストロ変身
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_MASTER ) )
				{
					// A roll is compared with <= against the skill master effect value; a success
					// moves the selection down one step.
					random = this.random( 0, 100 );
					if ( random <= _battlePlayer.unitData[unitIndex].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_MASTER ) )
					{	// ゲージが1つ減る
						_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect -= 1;
						if ( _battlePlayer.unitData[unitIndex].skillData.actionSkillSelect < 0 )
						{	// 変身状態
							_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect = 0;
						}
						updateSkillAddPieceNum( ref _battlePlayer, unitIndex ); // パズル演奏数取得更新
					}
				}
				for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
				{
					// スキル演奏 指定属性パネル数アップ
					if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_PIECE_NUM_POINT_UP ) )
					{	// 指定属性パネルの数を取得し、現在設定されている値と比較して大きいほうに設定
						// Several piece-up abilities do not add together; the largest attribute
						// count among them becomes the bonus for this turn.
						int count = getDeletePieceTargetAttributeNum( ref _battlePlayer, _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.Attribute );
						if ( _battlePlayer.unitData[unitIndex].skillData.actionSkillAddPieceNumAbilityUp < count )
						{
							_battlePlayer.unitData[unitIndex].skillData.actionSkillAddPieceNumAbilityUp = count;
						}
					}
					// 特殊能力 コンボバースト
					if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMBO_BURST ) )
					{
						// A combo burst uses the same threshold test as the combo attack. For
						// example, OptionValue 3 and pzlMatch 4 lower a selection of 2 to 1, and
						// each qualifying burst ability lowers it again.
						abilityValue = _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.OptionValue;
						if ( abilityValue <= pzlMatch )
						{	// ゲージが1つ減る
							_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect -= 1;
							if ( _battlePlayer.unitData[unitIndex].skillData.actionSkillSelect < 0 )
							{	// 変身状態
								_battlePlayer.unitData[unitIndex].skillData.actionSkillSelect = 0;
							}
							updateSkillAddPieceNum( ref _battlePlayer, unitIndex ); // パズル演奏数取得更新
						}
					}
				}
			}
		}
	}
	//=========================================================================================
	/** 特殊能力 サプライズアタック確認 単体 */
	private bool checkAbilitySkillCgange( ref battlePlayerData _battlePlayer, int _unit )
	{
		// Units not currently able to trigger always return false.
		if ( _battlePlayer.unitData[_unit].actionSkillTriggeringPossible )
		{
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[_unit].skillData.abilityList.Count; abilitySingle++ )
			{
				if ( _battlePlayer.unitData[_unit].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SURPRISE_ATTACK ) && _battlePlayer.unitData[_unit].skillData.actionSkillSelect > 0 )
				{	// アビリティー条件を確認
					// Counts the board pieces of the egg type that belongs to the ability's
					// attribute. A count at or below OptionValue is the condition, so a scarce
					// attribute switches the skill to 0.
					int attributeNum = getPieceTypeNum( getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_battlePlayer.unitData[_unit].skillData.abilityList[abilitySingle].autoSkillData.Attribute ) );
					if ( attributeNum <= _battlePlayer.unitData[_unit].skillData.abilityList[abilitySingle].autoSkillData.OptionValue )
					{	// 基本スキルに変更
						_battlePlayer.unitData[_unit].skillData.actionSkillSelect = 0;
						updateSkillAddPieceNum( ref _battlePlayer, _unit ); // パズル演奏数取得更新
						// Returns on the first ability that fires; if the selection is already 0,
						// no surprise ability fires.
						return true;
					}
				}
			}
		}
		return false;
	}
	//=========================================================================================
	/** 特殊能力 指定エレメントユニット数の取得 */
	private int getUnitTargetAttributeNum( ref battlePlayerData _battlePlayer, monsterMasterData.MONSTER_ATTRIBUTE _attribute )
	{
		// Dead units count too, since only the attribute is compared.
		int count = 0;
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			if ( _battlePlayer.unitData[unitIndex].attribute == _attribute )
			{	// 指定エレメントならカウント
				count++;
			}
		}
		return count;
	}
	//=========================================================================================
	/** 特殊能力 ターン終了時 ユニットを回復状態にする */
	private bool abilityTurnEndRevive( ref battlePlayerData _battlePlayer )
	{
		bool reviveFlag = false;
		int randNam;
		int skillParamValue;
		// The total reduction is computed once, across every unit on the side, dead or alive, and
		// applies to each immortality check in the loop.
		int immortalityTurnCount = abilityImmortalityTurnDecrease( ref _battlePlayer );
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			if ( !_battlePlayer.unitData[unitIndex].checkDead() )
			{	// 死亡状態でないなら除く
				continue;
			}
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_IMMORTALITY ) )
				{	// ターン終了時にHP回復
					// The required dead turns shrink by the total reduction. For example,
					// OptionValue 3 with a reduction of 1 lets the unit revive once deadTurnCount
					// reaches 2.
					int decreaseTarn = _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.OptionValue - immortalityTurnCount;
					if ( _battlePlayer.unitData[unitIndex].deadTurnCount < decreaseTarn )
					{
						// The unit keeps waiting, and the loop moves on to its next ability.
						continue;
					}
					// An effect value of 0 or less revives nothing, and later abilities are still
					// checked.
					randNam = _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
					if ( randNam > 0 )
					{
						// 残りHPを0として、最大HPからアビリティ回復率で計算して設定
						_battlePlayer.unitData[unitIndex].refreshHpLimitLower(); // HP下限値リフレッシュ
						// The HP floor is refreshed before revival, and the new HP is derived from
						// unitMaxHp and the ability's effect value through getSkillParam.
						skillParamValue = getSkillParam( _battlePlayer.unitData[unitIndex].unitMaxHp, randNam );
						_battlePlayer.unitData[unitIndex].revive( skillParamValue );
						// エフェクト表示
						loadEffectDataParticle( reviveEffectPrefab, _battlePlayer.unitData[unitIndex].getWorldPos().x, _battlePlayer.unitData[unitIndex].getWorldPos().y, 2.0f, false );
						reviveFlag = true;
						break; // 1体につき1回だけ
					}
				}
				// Reincarnation differs from immortality in three ways: it is gated by
				// checkAbilityUse with a count of 1, its wait is the full OptionValue with no
				// reduction, and each revival adds to the ability's use count.
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REINCARNATION ) )
				{	// ターン終了時に回復
					if ( !_battlePlayer.unitData[unitIndex].skillData.checkAbilityUse( abilitySingle, 1/*使用回数*/ ) )
					{	// 使用していないならだめ
						continue;
					}
					if ( _battlePlayer.unitData[unitIndex].deadTurnCount < _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.OptionValue )
					{
						continue;
					}
					randNam = _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
					if ( randNam > 0 )
					{
						// 残りHPを0として、最大HPからアビリティ回復率で計算して設定
						_battlePlayer.unitData[unitIndex].refreshHpLimitLower(); // HP下限値リフレッシュ
						skillParamValue = getSkillParam( _battlePlayer.unitData[unitIndex].unitMaxHp, randNam );
						_battlePlayer.unitData[unitIndex].revive( skillParamValue );
						_battlePlayer.unitData[unitIndex].skillData.addAbilityUseCount( abilitySingle );
						// エフェクト表示
						loadEffectDataParticle( reviveEffectPrefab, _battlePlayer.unitData[unitIndex].getWorldPos().x, _battlePlayer.unitData[unitIndex].getWorldPos().y, 2.0f, false );
						reviveFlag = true;
						break; // 1体につき1回だけ
					}
				}
			}
		}
		// True when any unit on the side revived this call.
		return reviveFlag;
	}
	//=========================================================================================
	/** 特殊能力 ターン終了時 設置型ギミックパネル配置 */
	private bool turnEndMovePiece()
	{
		// Both sides are always processed in PvP, even after the player side has already moved a
		// piece.
		bool moved = false;
		// プレイヤー
		if ( abilityTurnEndMovePiece( ref turnBattlePlayer ) )
		{	// 交換されたならtrue
			moved = true;
		}
		// CPU
		if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{	// PvP
			if ( abilityTurnEndMovePiece( ref turnBattleEnemyPlayer ) )
			{	// 交換されたならtrue
				moved = true;
			}
		}
		return moved;
	}
	/** 特殊能力 ターン終了時 pzlMasKakuのメモした値をpzlMasに代入 */
	private bool abilityTurnEndMovePiece( ref battlePlayerData _battlePlayer )
	{
		bool moved = false;
		// The candidate lists are rebuilt from the current board at the start of each side's pass,
		// even if no unit owns the ability.
		setCoreMovePieceList(); // 動かすジェムリスト、移動先取得
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			if ( _battlePlayer.unitData[unitIndex].checkDead() )
			{	// 死亡しているなら除外
				continue;
			}
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{
				// 特殊能力 ターン終了時 ランダムにコアジェムを入れ替え
				if ( _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.Type == 51/* <= 能力タイプ省略*/ )
				{
					// The effect value sets how many swaps are attempted. Every attempt uses up
					// one core from the shared list, so the total of swaps across all units is
					// limited by the number of cores and destinations.
					int moveCount = _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
					for ( int i = 0; i < moveCount; i++ )
					{
						if ( coreRandomMove() )
						{	// 1つでも発生すればtrue
							moved = true;
						}
					}
				}
			}
		}
		return moved;
	}
	/** パズル移動対象リスト、移動先設定 */
	private void setCoreMovePieceList()
	{
		// リスト化
		destinationList.Clear();
		// Both lists hold piece ids taken from pzl, not grid coordinates.
		corePieceList.Clear();
		for ( int i = 0; i < FIELD_WIDTH; i++ )
		{
			for ( int j = 0; j < FIELD_HEIGHT; j++ )
			{
				int p;
				p = pzlMas[i][j].pzl;
				if ( p == -1 )
				{
					continue;
				}
				// Cores are collected before the broken and unmovable checks, so a core can be
				// moved even when its own cell could not be a destination.
				if ( checkEnemyCore( pzl[p].type, true ) )
				{	// コアなら
					corePieceList.Add( p );
				}
				if ( checkBrokenSpace( p ) )
				{	// 破損状態の場合はスペースに置いた先に表示する
					continue;
				}
				// Any remaining occupied cell, core or not, becomes a possible destination.
				if ( checkUmMovablePieceCondition( p, false ) )
				{	// 移動させられないの条件ならリストにセットしない
					continue;
				}
				// 表示
				destinationList.Add( p );
			}
		}
	}
	/** コアジェムのランダム配置 */
	private bool coreRandomMove()
	{
		bool moved = false;
		int random;
		int movePiece = -1;
		int destinationPiece = -1;
	// ジェムの移動元を取得
		if ( corePieceList.Count <= 0 || destinationList.Count <= 0 )
		{	// いないなら何もしない
			// With no cores or no destinations nothing is consumed and false is returned.
			return false;
		}
		random = this.random( 0, corePieceList.Count );
		// The chosen core is removed before the destination is picked, so later calls cannot
		// choose it again.
		movePiece = corePieceList[random];
		corePieceList.RemoveAt( random );
	// ジェムの移動先を取得
		for ( int i = destinationList.Count - 1; i >= 0; i-- )
		{	// 候補地の中に現在の位置があったら取り除く
			// Removes the core's own id so it cannot be swapped with itself. If that empties the
			// list, the core is still used up but no swap happens.
			if ( movePiece == destinationList[i] )
			{
				destinationList.RemoveAt( i );
			}
		}
		if ( destinationList.Count > 0 )
		{
			random = this.random( 0, destinationList.Count );
			destinationPiece = destinationList[random];
			// The destination is removed as well, so each target receives at most one core per
			// pass.
			destinationList.RemoveAt( random );
		}
		// 時差が発生するのでもう一度確認しながら入れ替える
		if ( movePiece != -1 && destinationPiece != -1 )
		{	// 位置更新
			// Grid positions are looked up again by piece id at swap time, since earlier swaps in
			// the same pass may have moved these pieces.
			battleMain.SELECT_MAS_INDEX selMovePiece = searchPuzzleMas( movePiece );
			battleMain.SELECT_MAS_INDEX selDestination = searchPuzzleMas( destinationPiece );
			// The background alpha of both cells is set to 1 before the pieces are exchanged.
			pzlMas[selMovePiece.indexX][selMovePiece.indexY].bgObjSprite.alpha = 1;
			pzlMas[selDestination.indexX][selDestination.indexY].bgObjSprite.alpha = 1;
			changeMovePiece( selMovePiece.indexX, selMovePiece.indexY, selDestination.indexX, selDestination.indexY );
			moved = true;
		}
		return moved;
	}
	//=========================================================================================
	/** 特殊能力 指定モンスターIDの確認 */
	private bool checkPartyTargetMonsterId( ref battlePlayerData _battlePlayer, int _monsterCategoryId )
	{
		// Dead units count too, and the first match returns true.
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			if ( _battlePlayer.unitData[unitIndex].monsterCategoryID == _monsterCategoryId )
			{
				return true;
			}
		}
		return false;
	}
	/** 特殊能力 指定モンスター種族の確認 */
	private bool checkPartyTargetTribe( ref battlePlayerData _battlePlayer, int _unit, int _tribe )
	{
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			// Only the calling unit is excluded; dead allies of the tribe still count.
			if ( _unit == unitIndex )
			{	// 発動者は除く
				continue;
			}
			if ( (int)_battlePlayer.unitData[unitIndex].getMonsterTribe() == _tribe )
			{
				return true;
			}
		}
		return false;
	}
	//=========================================================================================
	/** 特殊能力 ターン終了時にジェム変化 */
	private bool checkAbilityTurnEndChangePiece( ref battlePlayerData _battlePlayer )
	{
		// Returns true when any living unit placed poison in this pass.
		bool placedPoison = false;
		int ability, poisonPoint, poisonTurns;
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			if ( _battlePlayer.unitData[unitIndex].checkDead() )
			{	// 既に死亡してるなら除外
				continue;
			}
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_POISON_GENERATION ) )
				{	// 毒フィールド
					// OptionValue is passed to setGimmickPieceCondition as its count argument, and
					// a value of 0 or less places nothing. The damage comes from the effect value,
					// and the duration is fixed at 999.
					ability = _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.OptionValue;
					poisonPoint = _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
					poisonTurns = 999;
					if ( ability > 0/*ギミックを使用するなら*/ )
					{
						// The call is made once for each matching ability on each living unit, so
						// several owners each place their own gimmick.
						setGimmickPieceCondition( BattleGimmickList.GIMMICK_TYPE.POISON, ability, poisonPoint, poisonTurns, GIMMICK_TARGE_PIECE.NONE, 0 );
						placedPoison = true;
					}
				}
			}
		}
		return placedPoison;
	}
	// ================================================================================
	/** ターン終了時の各状態の確認 */
	private bool turnEndStateChangePiece()
	{
		// The guard lottery always runs first, whatever the poison checks return.
		bool placedPoison = false;
		// 特殊能力 パネル庇護抽選
		lotAbilityPieceGuard();
		// 特殊能力 ターン終了時にジェム変化
		if ( checkAbilityTurnEndChangePiece( ref turnBattlePlayer ) )
		{	// 毒だったならtrue
			// Both sides are checked in PvP; a true result from the player does not skip the enemy
			// check.
			placedPoison = true;
		}
		if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{	// PvP
			if ( checkAbilityTurnEndChangePiece( ref turnBattleEnemyPlayer ) )
			{	// 毒だったならtrue
				placedPoison = true;
			}
		}
		return placedPoison;
	}
	/** 特殊能力 先制攻撃の有無を確認 */
	private bool checkAbilityFirstAttack( ref battlePlayerData _battlePlayer, int _unit )
	{
		// Returns true when the unit owns the first attack ability in any slot.
		if ( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_FIRST_ATTACK ) )
		{
			return true;
		}
		return false;
	}
	/** 特殊能力 パネルのリフレッシュ確認 */
	private bool checkAbilityBoardRefresh( ref battlePlayerData _battlePlayer )
	{
		// Dead units are included. The check returns on the first ability whose attribute's piece
		// count is at or below its effect value; for example, an effect value of 3 with 2 such
		// pieces on the board allows a refresh.
		int pieceCount;
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_NUM_BORDER_REFRESH ) )
				{
					// 指定エレメントのパネル数を取得
					pieceCount = getPieceTypeNum( getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.Attribute ) );
					if ( pieceCount <= _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle) )
					{	// リフレッシュ可能
						return true;
					}
				}
			}
		}
		return false;
	}
	/** 特殊能力 パネルのリフレッシュ確認 */
	private bool allCheckAbilityBoardRefresh()
	{
		// Both sides are evaluated before any refresh, so at most one refresh runs even when both
		// sides qualify.
		bool canRefresh = false;
		// プレイヤー
		if ( checkAbilityBoardRefresh( ref turnBattlePlayer ) )
		{	// リフレッシュ可能ならtrue
			canRefresh = true;
		}
		// CPU
		if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{	// PvP
			if ( checkAbilityBoardRefresh( ref turnBattleEnemyPlayer ) )
			{	// リフレッシュ可能ならtrue
				canRefresh = true;
			}
		}
		// リフレッシュを実行
		if ( canRefresh )
		{	// リフレッシュ可能なら
			actionSkillboardRandomRefresh(); // スキルの発動をする
		}
		return canRefresh;
	}
	//=========================================================================================
	/** 特殊能力 変身を設定 */
	private void setAbilityChangeTribe( ref battlePlayerData _battlePlayer, int _unit, int _ability )
	{
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			// Compares the unit's tribe field, not getMonsterTribe(), with the ability's Tribe;
			// every match, including the owner itself, receives OptionValue.
			if ( (int)_battlePlayer.unitData[unitIndex].tribe == _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe )
			{
				_battlePlayer.unitData[unitIndex].setAbilityChangeTribe( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue );
			}
		}
	}
	//=========================================================================================
	/** 特殊能力 オーラアップ確認 */
	private int getAbilityAuraUp( ref battlePlayerData _battlePlayer, int _unit )
	{
		// The result is 0 when the unit lacks the aura ability or its soul is below 20. For
		// example, a soul of 85 gives level 3, and a soul of 99 or more gives level 4.
		int auraUpLv = 0;
	// 特殊能力 オーラアップ
		if ( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AURA_UP ) )
		{
			// Thresholds are checked from highest to lowest.
			if ( _battlePlayer.unitData[_unit].soul >= 99 )
			{
				auraUpLv = 4;
			}
			else if ( _battlePlayer.unitData[_unit].soul >= 80 )
			{
				auraUpLv = 3;
			}
			else if ( _battlePlayer.unitData[_unit].soul >= 50 )
			{
				auraUpLv = 2;
			}
			else if ( _battlePlayer.unitData[_unit].soul >= 20 )
			{
				auraUpLv = 1;
			}
		}
		return auraUpLv;
	}
	/** 特殊能力 リバースオーラ確認 */
	private bool checkAbilityReverseAura()
	{
		// プレイヤー
		for ( int unitIndex = 0; unitIndex < turnBattlePlayer.unitData.Length; unitIndex++ )
		{
			// Any unit on the player side, dead or alive, enables the reverse aura; the enemy side
			// is checked only in PvP.
			if ( turnBattlePlayer.unitData[unitIndex].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVERSE_AURA ) )
			{
				return true;
			}
		}
		if ( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{	// PvP
		// CPU
			for ( int unitIndex = 0; unitIndex < turnBattleEnemyPlayer.unitData.Length; unitIndex++ )
			{
				if ( turnBattleEnemyPlayer.unitData[unitIndex].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVERSE_AURA ) )
				{
					return true;
				}
			}
		}
		return false;
	}
	/** 特殊能力 ブースト値アップ */
	private int abilityBoostUp( ref battlePlayerData _battlePlayer, int _attribute, int _tribe, int _basePoint )
	{
		// With no matching ability, the base point is returned unchanged.
		int point = _basePoint;
		int effectValue = 0;
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_BOOST_UP ) )
				{
					// An Attribute or Tribe of 0 on the ability acts as a wildcard; any nonzero
					// value must equal the argument exactly.
					if ( _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.Attribute != 0 )
					{
						if ( _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.Attribute != _attribute )
						{
							continue;
						}
					}
					if ( _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.Tribe != 0 )
					{
						if ( _battlePlayer.unitData[unitIndex].skillData.abilityList[abilitySingle].autoSkillData.Tribe != _tribe )
						{
							continue;
						}
					}
					// The strongest matching ability is used, and values are not added together.
					if ( effectValue < _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle ) )
					{
						effectValue = _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
					}
				}
			}
		}
		if ( effectValue > 0 )
		{	// 特殊効果UP
			// The effect value is a percentage of the base, not a bonus added to it. For example,
			// base 7 with effect 150 gives 10.5, which the cast truncates to 10, and an effect
			// below 100 lowers the point.
			point = (int)( (float)_basePoint * (float)effectValue / 100.0f );
		}
		return point;
	}
	/** 特殊能力 不死身ターン数減少の合計値を取得 */
	private int abilityImmortalityTurnDecrease( ref battlePlayerData _battlePlayer )
	{
		// Sums every reduction ability on every unit, dead ones included, so several owners stack
		// their reductions.
		int totalDecrease = 0;
		for ( int unitIndex = 0; unitIndex < _battlePlayer.unitData.Length; unitIndex++ )
		{
			for ( int abilitySingle = 0; abilitySingle < _battlePlayer.unitData[unitIndex].skillData.abilityList.Count; abilitySingle++ )
			{
				if ( _battlePlayer.unitData[unitIndex].skillData.checkAbilitySingle( abilitySingle, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_IMMORTALITY_TURN_REDUCTION ) )
				{
					totalDecrease += _battlePlayer.unitData[unitIndex].skillData.getAbilityEffectValue( abilitySingle );
				}
			}
		}
		return totalDecrease;
	}
}
