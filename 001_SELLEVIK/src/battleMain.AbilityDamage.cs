/*
 * Battle rules for automatic unit abilities, as part of battleMain: damage scaling and cuts,
 * evasion and protection rolls, survival and poison checks, end-of-enemy and targeting effects,
 * core-breaker and piece-guard lookups, and ability-driven board colour changes. Each method takes
 * a player's unit array by ref and reads or writes per-unit skillData flags such as parryFlag,
 * abilityRecoverValue, abilityCharm and abilityTargeted, which later battle steps read. Board
 * methods first rebuild the shared per-colour and per-condition piece lists through
 * setPieceAttributeList, then replace pieces, and play one sound per kind of change at the end.
 * Random checks compare random(0, 100) with a percentage rate.
 */
using System;
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
  /// <summary>
  /// アビリティ: POWER UP EFFECTをチェック
  /// </summary>
  private bool checkAbilityPowerUpEffect(ref battlePlayerData _battlePlayer, int _unit)
  {
    // LATENT_ENERGY: 潜在能力
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_LATENT_ENERGY))
    {
      // HP share is truncated to a whole percent, e.g. 450 of 1000 HP gives 45, which the skill
      // data then tests against its own threshold.
      int hpPercent = (int)(_battlePlayer.unitData[_unit].unitHp * 100.0f / _battlePlayer.unitData[_unit].unitMaxHp);
      if (_battlePlayer.unitData[_unit].skillData.checkAbilityLatentEnergy(hpPercent))
      {
        return true;
      }
    }
     
    // REVENGER: 復讐
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGER))
    {
      // Each check returns as soon as it passes, so later effects are not evaluated once an
      // earlier one applies.
      int deadUnitCount = getDeadUnitNum(ref _battlePlayer);
      if (_battlePlayer.unitData[_unit].skillData.checkAbilityRevenger(deadUnitCount))
      {
        return true;
      }
    }
     
    // WORLD OF REVENGE: 復讐の世界
    if (abilityWorldOfRevenge > 0)
    {
      int deadUnitCount = getDeadUnitNum(ref _battlePlayer);
      if (deadUnitCount > 0)
      {
        return true;
      }
    }
     
    return false;
  }
  
  /// <summary>
  /// Counts, over every unit in the party (dead ones included), how many of three traits match the
  /// target: attribute, tribe and sub-tribe. Each unit can add up to 3, and up to 2 of those come
  /// from its single ability tribe. If _targetTribe equals _targetSubTribe, a matching unit counts
  /// twice. An empty party yields 0.
  /// </summary>
  public int getAbilityTamerCoef(ref battlePlayerData _battlePlayer, int _targetAttribute, int _targetTribe, int _targetSubTribe)
  {
    int coefficient = 0;
     
    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      if ((int)_battlePlayer.unitData[i].attribute == _targetAttribute)
      {
        ++coefficient;
      }
      if ((int)_battlePlayer.unitData[i].getAbilityMonsterTribe() == _targetTribe)
      {
        ++coefficient;
      }
      if ((int)_battlePlayer.unitData[i].getAbilityMonsterTribe() == _targetSubTribe)
      {
        ++coefficient;
      }
    }
    return coefficient;
  }
  
  /// <summary>
  /// True when the master data rarity is at or below the given limit, e.g. Rare 3 against limit 4
  /// passes, and Rare 5 fails.
  /// </summary>
  public bool checkRarity(int _monsterId, int rarity)
  {
    monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(_monsterId);
    if (monsterData.Rare <= rarity)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Runs the defending unit's damage through a fixed sequence of adjustments: weakness, own guard,
  /// damage cut, party target guard and artifact attribute resistance. Each step passes the already
  /// adjusted damage to getSkillParam, so the steps compound and reordering them changes the
  /// result. The result is clamped so it is never below 0.
  /// </summary>
  private int setAbilityDamageDefense(ref battlePlayerData _battlePlayer, int _unit, monsterMasterData.MONSTER_ATTRIBUTE _enemyAttribute, monsterMasterData.MONSTER_TRIBE _enemyTribe, int _damage)
  {
    int effectValue;
    int pure_damage;
    pure_damage = _damage;

    // 弱体化を検査  
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_WEAK))
    {
      effectValue = _battlePlayer.unitData[_unit].skillData.getAbilityTargetValue(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_WEAK, _enemyAttribute, _enemyTribe);
      // When the weakness applies, the artifact flag replaces the increase. With the flag set,
      // damage is never raised, and it is lowered only if a resist point is configured.
      if (effectValue > 0)
      {
        // アビリティ：弱體化を無効
        if (_battlePlayer.artifactData.artifactAbilityWeakInvalid)
        {
          if (_battlePlayer.artifactData.artifactAbilityWeakResistPoint > 0)
          {
            pure_damage -= getSkillParam(pure_damage, _battlePlayer.artifactData.artifactAbilityWeakResistPoint);
          }
        }
        else
        {
          pure_damage += getSkillParam(pure_damage, effectValue);
        }
      }
    }

    // 防御を検査  
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_GUARD))
    {
      // 防御値を取得
      effectValue = _battlePlayer.unitData[_unit].skillData.getAbilityGuardValue(_enemyAttribute, _enemyTribe);
      // ダメージをカット
      pure_damage -= getSkillParam(pure_damage, effectValue);
    }

    // チェンジアビリティ：ダメージCUT
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_CUT))
    {
      effectValue = _battlePlayer.unitData[_unit].skillData.getAbilityTypeEffectValue(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_CUT);
      pure_damage -= getSkillParam(pure_damage, effectValue);
    }

    // アビリティ：味方のダメージをカット
    effectValue = 0;
    // Sums TARGET_GUARD values from every ability of every unit, the defender and dead units
    // included, so several guards stack into one cut applied once.
    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      for (int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; ++j)
      {
        if (_battlePlayer.unitData[i].skillData.checkAbilitySingle(j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_GUARD))
        {
          effectValue += _battlePlayer.unitData[i].skillData.getAbilityTargetValueSingle(j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_GUARD, _enemyAttribute, _enemyTribe);
        }
      }
    }
    if (effectValue > 0)
    {
      // 効果値に従ってカット
      pure_damage -= getSkillParam(pure_damage, effectValue);
    }

    // アビリティ：「ATTRIBUTE」からの弱體化に対して抵抗力
    if (checkArtifactWeakAttributeResist(ref _battlePlayer, _unit, _enemyAttribute))
    {
      pure_damage -= getSkillParam(pure_damage, _battlePlayer.artifactData.artifactWeakAttributeResistPoint);
    }

    // The subtractions above can overshoot, so the result is clamped here to keep it from going
    // negative.
    if (pure_damage < 0)
    {
      pure_damage = 0;
    }

    return pure_damage;
  }

  /// <summary>
  /// Rolls up to three independent evasion chances: passive parry, action-skill parry, and a
  /// gender-matched ability for each list entry. Any success makes the hit avoided and sets
  /// parryFlag. The flag is reset on entry, so it reflects only this call.
  /// </summary>
  private bool setAbilityAvoidance(ref battlePlayerData _battlePlayer, int _unit, int _gender)
  {
    bool isAvoid = false;
    int randomValue = 0;
    int rate = 0;

    _battlePlayer.unitData[_unit].skillData.parryFlag = false;

    // パリィをチェック
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PARRY))
    {
      randomValue = random(0, 100);
      rate = _battlePlayer.unitData[_unit].skillData.getAbilityParryValue();
      if (randomValue < rate)
      {
        isAvoid = true;
        _battlePlayer.unitData[_unit].skillData.parryFlag = true;
      }
    }

    // アクションスキルのパリィをチェック
    if (_battlePlayer.unitData[_unit].skillData.actionParamParry > 0)
    {
      randomValue = random(0, 100);
      // The action-skill parry is consumed only when it succeeds. A failed roll leaves it in place
      // for later hits.
      if (randomValue < _battlePlayer.unitData[_unit].skillData.actionParamParry)
      {
        isAvoid = true;
        _battlePlayer.unitData[_unit].skillData.parryFlag = true;
        _battlePlayer.unitData[_unit].skillData.clearActionSkillParry();
      }
    }

    // 性別によるダメージ無効化アビリティをチェック
    for (int i = 0; i < _battlePlayer.unitData[_unit].skillData.abilityList.Count; ++i)
    {
      // ゆるふわアビリティ
      if (_battlePlayer.unitData[_unit].skillData.checkAbilitySingle(i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_GENDER_DAMAGE_DISABLE))
      {
        // The ability's OptionValue is read as the gender it applies to and compared against the
        // attacker's gender passed in. Each matching ability rolls its own chance.
        if (_battlePlayer.unitData[_unit].skillData.checkGender((monsterMasterData.MONSTER_GENDER)_battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillData.OptionValue, (monsterMasterData.MONSTER_GENDER)_gender))
        {
          randomValue = random(0, 100);
          if (randomValue < _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue(i))
          {
            isAvoid = true;
            _battlePlayer.unitData[_unit].skillData.parryFlag = true;
          }
        }
      }
    }

    return isAvoid;
  }
  
  /// <summary>
  /// Checks attribute and tribe immunity. Both checks always run, and each sets parryFlag when it
  /// passes. The flag is never cleared here, so a value set earlier by setAbilityAvoidance
  /// survives.
  /// </summary>
  private bool checkAbilityProtection(ref battlePlayerData _battlePlayer, int _unit, int _attribute, int _tribe)
  {
    bool isProtect = false;

    // ATTRIBUTE属性のダメージを無効
    if (_battlePlayer.unitData[_unit].skillData.checkAttributeProtection(_attribute))
    {
      isProtect = true;
      _battlePlayer.unitData[_unit].skillData.parryFlag = true;
    }

    // 種族のダメージを無効
    if (_battlePlayer.unitData[_unit].skillData.checkTribeProtection(_tribe))
    {
      isProtect = true;
      _battlePlayer.unitData[_unit].skillData.parryFlag = true;
    }

    return isProtect;
  }
  
  /// <summary>
  /// 指定HP以下ならダメージ無効アビリティをチェック
  /// </summary>
  private bool checkAbilityHpRangeDamageDisable(ref battlePlayerData _battlePlayer, int _unit, int _damage)
  {
    bool isProtect = false;
    int checkValue;

    // 指定HP以下ならダメージ無効
    for (int i = 0; i < _battlePlayer.unitData[_unit].skillData.abilityList.Count; ++i)
    {
      if (_battlePlayer.unitData[_unit].skillData.checkAbilitySingle(i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_HP_RANGE_DAMAGE_DISABLE))
      {
        // Threshold is a percentage of max HP, truncated: max HP 2000 with value 15 gives 300, so
        // a hit of 300 is nullified and 301 is not. Any single matching ability is enough.
        checkValue = (int)((float)_battlePlayer.unitData[_unit].unitMaxHp * (float)_battlePlayer.unitData[_unit].skillData.getAbilityEffectValue(i) / 100f);
        if (checkValue >= _damage)
        {
          isProtect = true;
          _battlePlayer.unitData[_unit].skillData.parryFlag = true;
        }
      }
    }

    return isProtect;
  }
  
  /// <summary>
  /// アビリティ：ダメージヒット
  /// </summary>
  private void setAbilityDamageHit(ref battlePlayerData _battlePlayer, int _unit)
  {
    // Dead units get no on-hit trigger.
    if (_battlePlayer.unitData[_unit].checkDead())
    {
      return;
    }

    // チェンジアビリティ：攻撃力UPトリガー
    // 攻撃力UP確率
    int rate;
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_TRIGGER))
    {
      rate = _battlePlayer.unitData[_unit].skillData.getAbilityTypeEffectValue(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_TRIGGER);
      if (rate > 0)
      {
        // The effect value is used directly as the attack-up amount. The status-up sound plays
        // once for each trigger.
        _battlePlayer.unitData[_unit].skillData.setActionSkillAttackUp(rate, false);
        // スキル効果音(ステータス変化)
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3);
      }
    }
  }

  /// <summary>
  /// Runs when an enemy falls, in three phases: reset every unit's pending recovery, collect
  /// bravery, holy gift and soul-change effects from each living unit, then apply the summed
  /// recovery to each living unit. Sounds are deferred so each kind plays at most once however many
  /// units triggered it.
  /// </summary>
  void setAbilityEnemyDead(ref battlePlayerData _battlePlayer, int _totalRarity)
  {
    int effectValue;
    int hitCount;
    bool soundFlag = false;
    bool soundHealLargeFlag = false;
    bool soundHealFlag = false;
    bool soundColorChange = false;
    for(int i = 0; i < _battlePlayer.unitData.Length; i++)
    {
      // Cleared for every unit, dead ones too, so recovery from an earlier call cannot carry over
      // into the apply phase below.
      _battlePlayer.unitData[i].skillData.abilityRecoverValue = 0;
      _battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge = false;
    }

    // 盤面のパズルの属性リストを作成
    setPieceAttributeList();

    for(int i = 0; i < _battlePlayer.unitData.Length; i++)
    {
      if (_battlePlayer.unitData[i].checkDead())
      {
        continue;
      }

      if (_battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_BRAVERY))
      {
        effectValue = _battlePlayer.unitData[i].skillData.getAbilityBraveryValue();
        if (effectValue > 0)
        {
          _battlePlayer.unitData[i].skillData.setActionSkillAttackUp(effectValue, false);
          soundFlag = true;
        }
      }

      if (_battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_HOLY_GIFT))
      {
        effectValue = _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_HOLY_GIFT);
        if (effectValue > 0)
        {
          // The animation level of the gift decides the large heal effect. A level above 1 marks
          // every living ally for the large effect and the large heal sound.
          hitCount = _battlePlayer.unitData[i].skillData.getAbilityAnimationLevel(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_HOLY_GIFT);
          for (int j = 0; j < _battlePlayer.unitData.Length; j++)
          {
            if (_battlePlayer.unitData[j].checkDead())
            {
              continue;
            }
            
            if(hitCount > 1)
            {
              soundHealLargeFlag = true;
              _battlePlayer.unitData[j].skillData.abilityRecoverEffectLarge = true;
            }
            
            // Each holy-gift holder adds its value to every living ally, so two holders of 10 give
            // each ally 20 recovery.
            _battlePlayer.unitData[j].skillData.abilityRecoverValue += effectValue;

          }
        }
      }

      // 魂の変換
      for (int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; ++j)
      {
        if (_battlePlayer.unitData[i].skillData.checkAbilitySingle(j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SOUL_CHANGE))
        {
          // The loop bound is computed again on each pass from the total rarity. Each success of
          // replacePiece only sets the colour-change sound.
          for (int k = 0; k < getAbilityPieceChangeNum(_totalRarity); ++k)
          {
            if (replacePiece(_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.ConditionType, _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute, false))
            {
              // サウンド用(色変化)
              soundColorChange = true;
            }
          }
        }
      }
    }

    for (int i = 0; i < _battlePlayer.unitData.Length; i++)
    {
      if (_battlePlayer.unitData[i].checkDead())
      {
        continue;
      }

      // Recovery is applied after all contributions are summed, so each unit gets a single call to
      // unitActionSkillRatioRecover.
      if (_battlePlayer.unitData[i].skillData.abilityRecoverValue > 0)
      {
        unitActionSkillRatioRecover(ref _battlePlayer, i, _battlePlayer.unitData[i].skillData.abilityRecoverValue, _battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge);
        // サウンド用(回復スキルか回復アビリティ)
        soundHealFlag = true;
      }
    }

    if (soundFlag)
    {
      // ステータス変化
      GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3);
    }
    if (soundHealFlag)
    {
      if (soundHealLargeFlag)
      {
        // Hp回復(全体 効果大)
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE, false, false, 3);
      }
      else
      {
        // Hp回復(全体 効果小)
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3);
      }
    }
    if (soundColorChange)
    {
      // 色変化
      GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
    }
  }
  
  /// <summary>
  /// Rerolls, for each unit, the charm and targeted flags that steer enemy attacks. Flags are
  /// cleared for every unit first, so dead units always end with both false, and a failed roll
  /// leaves the flag false.
  /// </summary>
  void setAbilityEnemyTarget(ref battlePlayerData _battlePlayer)
  {
    int rate;
    for (int i = 0; i < _battlePlayer.unitData.Length; i++)
    {
      _battlePlayer.unitData[i].skillData.abilityCharm = false;
      _battlePlayer.unitData[i].skillData.abilityTargeted = false;
      if (_battlePlayer.unitData[i].checkDead())
      {
        continue;
      }

      // 攻撃集中アビリティチェック
      if (_battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CHARM))
      {
        rate = random(0, 100);
        if (rate < _battlePlayer.unitData[i].skillData.getAbilityCharmValue())
        {
          _battlePlayer.unitData[i].skillData.abilityCharm = true;
        }
      }

      // 被ダメージ被弾の確率をチェック
      if (_battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGETED))
      {
        rate = random(0, 100);
        if (rate < _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGETED))
        {
          _battlePlayer.unitData[i].skillData.abilityTargeted = true;
        }
      }
    }
  }

  /// <summary>
  /// アビリティ：耐久 (アクションスキル使用中も判定)
  /// </summary>
  private bool getAbilityPatience(ref battlePlayerData _battlePlayer, int _unit)
  {
    int randomValue = 0;

    // アクションスキル使用中
    if (_battlePlayer.unitData[_unit].skillData.checkActionSkillPatience())
    {
      return true;
    }

    // 耐久アビリティ
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PATIENCE))
    {
      randomValue = random(0, 100);
      int rate = _battlePlayer.unitData[_unit].skillData.getAbilityPatience();
      if (randomValue < rate)
      {
        return true;
      }
    }

    // ONCE REVIVAL 一度だけ復活した
    for (int i = 0; i < _battlePlayer.unitData[_unit].skillData.abilityList.Count; ++i)
    {
      if (_battlePlayer.unitData[_unit].skillData.checkAbilitySingle(i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ONCE_REVIVAL))
      {
        // Only reads abilityUseRevive. It is not set here, so marking the revival as used must
        // happen where this result is acted on.
        if (!_battlePlayer.unitData[_unit].skillData.abilityUseRevive)
        {
          return true;
        }
      }
    }

    return false;
  }
  
  /// <summary>
  /// アビリティ：毒無効
  /// </summary>
  private bool getAbilityPoisonProtect(ref battlePlayerData _battlePlayer, int _unit)
  {
    // 毒無効
    if (_battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_POISON_PROTECT))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// True if any unit in the party has the ally-wide poison protection, whether that unit is dead
  /// or alive.
  /// </summary>
  private bool checkAbilityPoisonProtectAdaptToAlly(ref battlePlayerData _battlePlayer)
  {
    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      if (_battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_POISON_PROTECT_ADAPT_TO_ALLY))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// 味方の毒無効確率で最大の確率を取得する
  /// </summary>
  private int getAbilityPoisonProtectPartyMostValue(ref battlePlayerData _battlePlayer)
  {
    int ret = 0;
    int target;
    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      target = _battlePlayer.unitData[i].skillData.getAbilityPoisonProtectValue();
      if (target > ret)
      {
        ret = target;
      }
    }

    return ret;
  }

  /// <summary>
  /// コアブレイカーのコアタイプ別の値を取得
  /// </summary>
  private int getAbilityCoreBreakerPoint(gb2Puzzle._PZL_TYPE _type)
  {
    int ret = 0;

    if (_type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX ||
        _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK)
    {
      ret = BattlePlayer.abilityCoreBreakerPoint[(int)ABILITY_CORE_BREAKER.ABILITY_CORE_BREAKER_ATTACK];
    }
    else if (_type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER ||
             _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER)
    {
      ret = BattlePlayer.abilityCoreBreakerPoint[(int)ABILITY_CORE_BREAKER.ABILITY_CORE_BREAKER_BARRIER];
    }
    else if (_type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL ||
             _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL)
    {
      ret = BattlePlayer.abilityCoreBreakerPoint[(int)ABILITY_CORE_BREAKER.ABILITY_CORE_BREAKER_HEAL];
    }
    else if (_type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE)
    {
      // 封印解除
      ret = BattlePlayer.abilityCoreBreakerPoint[(int)ABILITY_CORE_BREAKER.ABILITY_CORE_BREAKER_SILENCE];
    }
    else if (_type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED ||
             _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED)
    {
      // 色封印解除
      ret = BattlePlayer.abilityCoreBreakerPoint[(int)ABILITY_CORE_BREAKER.ABILITY_CORE_BREAKER_COLOR_SEALED];
    }
    else if (_type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE)
    {
      // 色変化解除
      ret = BattlePlayer.abilityCoreBreakerPoint[(int)ABILITY_CORE_BREAKER.ABILITY_CORE_BREAKER_COLOR_CHANGE];
    }
    else if (_type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK)
    {
      // 妨害解除
      ret = BattlePlayer.abilityCoreBreakerPoint[(int)ABILITY_CORE_BREAKER.ABILITY_CORE_BREAKER_ROCK];
    }

    return ret;
  }

  // ガードフラグをクリア
  private void clearAbilityPieceGuard()
  {
    // Player flags are always cleared. The enemy side is cleared only when checkTargetEnemyPlayer
    // reports an enemy player.
    for (int i = 0; i < (int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_MAX; ++i)
    {
      BattlePlayer.abilityPieceGuardJudge[i] = false;
    }

    if (checkTargetEnemyPlayer())
    {
      for (int i = 0; i < (int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_MAX; ++i)
      {
        BattleEnemyPlayer.abilityPieceGuardJudge[i] = false;
      }
    }
  }

  // ガードフラグを抽選し直す
  private void lotAbilityPieceGuard()
  {
    int randomValue;
    int rate;
    // A flat bonus from dance and piece-guard action skills is added to every slot's rate. In PvP
    // the enemy side's bonus is added as well.
    int num = getActionSkillDancePointPartyAll(ref turnBattlePlayer, gb2PlayerUnitSkillData._DANCE_TYPE.PIECE_STATUS_GUARD, true) + getActionSkillPieceGuardPoint(ref turnBattlePlayer);
    if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
    {
      num = num + (getActionSkillDancePointPartyAll(ref turnBattleEnemyPlayer, gb2PlayerUnitSkillData._DANCE_TYPE.PIECE_STATUS_GUARD, true) + getActionSkillPieceGuardPoint(ref turnBattleEnemyPlayer));
    }
    // Each guard slot gets its own roll. In PvP both sides' lot rates are summed, e.g. lot 20 plus
    // enemy lot 10 plus bonus 15 passes when the roll is below 45. Results are written only to
    // BattlePlayer's judge array.
    for (int i = 0; i < (int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_MAX; ++i)
    {
      BattlePlayer.abilityPieceGuardJudge[i] = false;
      randomValue = random(0, 100);
      rate = BattlePlayer.abilityPieceGuardLot[i];
      
      if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
      {
        rate += BattleEnemyPlayer.abilityPieceGuardLot[i];
      }
      
      if (randomValue < (rate + num))
      {
        BattlePlayer.abilityPieceGuardJudge[i] = true;
      }
    }
  }
  
  private bool lotAbilityStateGuard(ref battlePlayerData _battlePlayer, int _unit, ABILITY_STATE_GUARD _type)
  {
    // One roll against the unit's stored lot for this state type. A lot of 0 or less can only pass
    // if random returns a negative value.
    int randomValue = random(0, 100);
    if (randomValue < _battlePlayer.unitData[_unit].skillData.abilityStateGuardLot[(int)_type])
    {
      return true;
    }
    return false;
  }
  
  /// <summary>
  /// ターン開始前に使用するアビリティのパズル変換（色変化）
  /// </summary>
  private bool firstChangePiece(ref battlePlayerData _battlePlayer)
  {
    bool ret = false;

    // 盤面のパズルの属性リストを作成
    setPieceAttributeList();

    // 通常のアビリティなどによるパズル変換
    if (abilityFirstChangePiece(ref _battlePlayer))
    {
      ret = true;
    }

    if (ret)
    {
      // サウンド：色変化
      GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
    }

    return ret;
  }
  
  /// <summary>
  /// ターン終了時に使用するアビリティのパズル変換（色変化）
  /// </summary>
  private bool turnEndChangePiece()
  {
    // soundHealSmall is raised only by the refresh-generation pass, so the recovery sound plays
    // alongside the colour-change sound only when pieces were regenerated.
    bool ret = false;
    bool soundHealSmall = false;

    // 盤面のパズルの属性リストを作成
    setPieceAttributeList();

    // ターン終了時に新しくパズルを生成する処理
    if (abilityTurnEndRefreshChangePiece(ref turnBattlePlayer))
    {
      ret = true;
      soundHealSmall = true;
    }
    if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP && abilityTurnEndRefreshChangePiece(ref turnBattleEnemyPlayer))
    {
      ret = true;
      soundHealSmall = true;
    }

    // 通常のアビリティなどによるパズル変換
    if (abilityTurnEndChangePiece(ref turnBattlePlayer))
    {
      ret = true;
    }
    if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP && abilityTurnEndChangePiece(ref turnBattleEnemyPlayer))
    {
      ret = true;
    }

    if (ret)
    {
      if (soundHealSmall)
      {
        // サウンド：回復小
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3);
      }

      // サウンド：色変化
      GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
    }

    return ret;
  }

  /// <summary>
  /// ターン終了時に、使用するアビリティ：盤面より少ない色を多い色に変換
  /// </summary>
  private bool turnEndChangeFewPieceChangeManyPiece()
  {
    bool ret = false;
    bool soundChange = false;

    // The scarce colour is read once, before any change, and both sides' checks use that same
    // value.
    int fewAttribute = getBoardFewPieceAttribute();

    // 「少」の属性を多い属性に変化
    if (abilityTurnEndFewPieceChangeMenyPiece(ref turnBattlePlayer, fewAttribute))
    {
      ret = true;
    }
    if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP && abilityTurnEndFewPieceChangeMenyPiece(ref turnBattleEnemyPlayer, fewAttribute))
    {
      ret = true;
    }

    // The two calls above only report whether a matching ability exists. The actual board
    // conversion happens here, once, even when both sides qualify. ret stays true even if no piece
    // ends up converted.
    if (ret)
    {
      // 「多」の属性を取得
      int manyAttribute = getBoardManyPieceAttribute();
      // A value of 0 from getBoardManyPieceAttribute skips the conversion, while ret is still
      // returned true.
      if (manyAttribute != 0)
      {
        int pzl_no;
        gb2Puzzle._PZL_TYPE typeBefore = getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)fewAttribute);
        gb2Puzzle._PZL_TYPE typeAfter = getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)manyAttribute);
        for (int i = 0; i < FIELD_HEIGHT; ++i)
        {
          for (int j = 0; j < FIELD_WIDTH; ++j)
          {
            // The outer loop walks rows and the inner loop walks columns, so the grid is indexed
            // as pzlMas[column][row].
            pzl_no = pzlMas[j][i].pzl;
            
            // 何もない
            if (pzl_no == -1)
            {
              continue;
            }

            // 指定属性以外
            if (pzl[pzl_no].type != typeBefore)
            {
              continue;
            }

            // 破損空間は対象外
            if (checkBrokenSpace(pzl_no))
            {
              continue;
            }

            // 敵コアは対象外
            if (checkEnemyCore(pzl[pzl_no].type, true))
            {
              continue;
            }

            // 色変化対象外
            if (checkNotTargetPieceCondition(pzl_no))
            {
              continue;
            }

            // Every eligible piece of the scarce colour is converted, not a fixed count. Broken
            // spaces, enemy cores and excluded conditions are skipped above.
            skillChangePuzzle(pzl_no, typeAfter, true);

            soundChange = true;
          }
        }

        if (soundChange)
        {
          // サウンド：色変化
          GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
        }
      }

    }

    return ret;
  }

  // 盤面のパズルの属性リストを作る
  private void setPieceAttributeList()
  {
    // Every list is cleared first so the rebuild reflects only the current board.
    firePieceList.Clear();
    waterPieceList.Clear();
    thunderPieceList.Clear();
    lightPieceList.Clear();
    darkPieceList.Clear();
    allPieceList.Clear();

    poisonPieceList.Clear();
    brainwashingPieceList.Clear();
    paralysisPieceList.Clear();
    badStatusAllPieceList.Clear();

    // 色の判別
    int pzl_id;
    for (int i = 0; i < FIELD_WIDTH; ++i)
    {
      for (int j = 0; j < FIELD_HEIGHT; ++j)
      {
        pzl_id = pzlMas[i][j].pzl;

        // 何もない
        if (pzl_id == -1)
        {
          continue;
        }

        // 状態変化色、变化色パズルは除外
        if (checkNotTargetPieceCondition(pzl_id))
        {
          continue;
        }

        // The five colours each map to an attribute list and to allPieceList. Piece types outside
        // these five join no colour list.
        if (pzl[pzl_id].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_RED)
        {
          firePieceList.Add(pzl_id);
          allPieceList.Add(pzl_id);
        }
        else if (pzl[pzl_id].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE)
        {
          waterPieceList.Add(pzl_id);
          allPieceList.Add(pzl_id);
        }
        else if (pzl[pzl_id].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN)
        {
          thunderPieceList.Add(pzl_id);
          allPieceList.Add(pzl_id);
        }
        else if (pzl[pzl_id].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW)
        {
          lightPieceList.Add(pzl_id);
          allPieceList.Add(pzl_id);
        }
        else if (pzl[pzl_id].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE)
        {
          darkPieceList.Add(pzl_id);
          allPieceList.Add(pzl_id);
        }

        // 状態異常を調べる
        if (pzl[pzl_id].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON)
        {
          poisonPieceList.Add(pzl_id);
          badStatusAllPieceList.Add(pzl_id);
        }
        else if (pzl[pzl_id].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING)
        {
          brainwashingPieceList.Add(pzl_id);
          badStatusAllPieceList.Add(pzl_id);
        }
        else if (pzl[pzl_id].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS)
        {
          paralysisPieceList.Add(pzl_id);
          badStatusAllPieceList.Add(pzl_id);
        }

      }
    }
  }
  
  /// <summary>
  /// ターン開始前に使用するアビリティによるパズルの色変化
  /// </summary>
  private bool abilityFirstChangePiece(ref battlePlayerData _battlePlayer)
  {
    bool ret = false;
    int count;
    int attributeBefore;
    int attributeAfter;
    bool reverseFlag = false;

    // 逆属性アビリティ
    reverseFlag = checkAbilityReverseAura();

    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      if (_battlePlayer.unitData[i].checkDead())
      {
        continue;
      }

      // 色変化を調べる
      for (int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; ++j)
      {
        if (_battlePlayer.unitData[i].skillData.checkAbilitySingle(j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AURA))
        {
          // The piece count is the ability's own value plus any aura boost, passed through
          // getAbilityPieceChangeNum. That call is repeated on every pass of the loop below.
          count = _battlePlayer.unitData[i].skillData.getAbilityEffectValue(j) + getAbilityAuraUp(ref _battlePlayer, i);
          attributeBefore = _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.ConditionType;
          attributeAfter = _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute;
          
          // 逆属性アビリティチェック
          if (reverseFlag)
          {
            attributeBefore = _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute;
            attributeAfter = _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.ConditionType;
          }
          
          for (int n = 0; n < getAbilityPieceChangeNum(count); ++n)
          {
            if (replacePiece(attributeBefore, attributeAfter, true))
            {
              ret = true;
            }
          }
        }
      }
    }

    return ret;
  }
  
  /// <summary>
  /// ターン終了時に使用するアビリティによるパズルの色変化
  /// </summary>
  private bool abilityTurnEndRefreshChangePiece(ref battlePlayerData _battlePlayer)
  {
    bool ret = false;

    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      if (_battlePlayer.unitData[i].checkDead())
      {
        continue;
      }

      for (int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; ++j)
      {
        // ターン終了時に新しくパズルを生成する処理
        if (_battlePlayer.unitData[i].skillData.checkAbilitySingle(j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TURN_END_PIECE_REFRESH_GENERATION))
        {
          // Each living unit's refresh-generation abilities call refreshReplacePiece rather than
          // replacePiece. The return value is true if any single replacement succeeded.
          for (int n = 0; n < getAbilityPieceChangeNum(_battlePlayer.unitData[i].skillData.getAbilityEffectValue(j)); ++n)
          {
            if (refreshReplacePiece(_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.ConditionType, _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute, true))
            {
              ret = true;
            }
          }
        }
      }
    }

    return ret;
  }

  // プレイヤー・アビリティによるパズルの変換
  private bool abilityTurnEndChangePiece(ref battlePlayerData _battlePlayer)
  {
    bool ret = false;

    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      if (_battlePlayer.unitData[i].checkDead())
      {
        continue;
      }

      // アクションスキルのパズルの色変化
      int attributeBefore;
      int attributeAfter;
      // Queued action-skill colour changes are applied, then the queue is cleared, so each queued
      // change runs exactly once. Dead units are skipped before this point, so their queues stay
      // unchanged.
      for (int j = 0; j < _battlePlayer.unitData[i].skillData.actionSkillChangePiece.Count; ++j)
      {
        attributeBefore = _battlePlayer.unitData[i].skillData.actionSkillChangePiece[j].attributeBefore;
        attributeAfter = _battlePlayer.unitData[i].skillData.actionSkillChangePiece[j].attributeAfter;
        if (replacePiece(attributeBefore, attributeAfter, true))
        {
          ret = true;
        }
      }

      _battlePlayer.unitData[i].skillData.actionSkillChangePiece.Clear();

      // パズル生成
      if (_battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_PIECE_GENERATION))
      {
        for (int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; ++j)
        {
          // Entries are picked by their raw Type number instead of checkAbilitySingle.
          // checkAbility above only gates whether the list is scanned at all.
          if (_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Type == 22)
          {
            for (int n = 0; n < getAbilityPieceChangeNum(_battlePlayer.unitData[i].skillData.getAbilityEffectValue(j)); ++n)
            {
              if (replacePiece(_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.ConditionType, _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute, true))
              {
                ret = true;
              }
            }
          }
        }
      }

      // 魂の疎通
      if (_battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SOUL_TRANS))
      {
        // The piece count for each matching entry equals the number of dead units in the party
        // passed through getAbilityPieceChangeNum. This unit is alive here, so at most the other
        // units can count.
        int deadUnitNum = 0;
        for (int j = 0; j < _battlePlayer.unitData.Length; ++j)
        {
          if (_battlePlayer.unitData[j].checkDead())
          {
            ++deadUnitNum;
          }
        }
        for (int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; ++j)
        {
          if (_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Type == 75)
          {
            for (int n = 0; n < getAbilityPieceChangeNum(deadUnitNum); ++n)
            {
              if (replacePiece(_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.ConditionType, _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute, true))
              {
                ret = true;
              }
            }
          }
        }
      }

    }

    return ret;
  }
  
  /// <summary>
  /// ターン終了時に使用するアビリティ：盤面より少ない色を多い色に変化
  /// </summary>
  private bool abilityTurnEndFewPieceChangeMenyPiece(ref battlePlayerData _battlePlayer, int _fewAttribute)
  {
    bool ret = false;

    for (int i = 0; i < _battlePlayer.unitData.Length; ++i)
    {
      if (_battlePlayer.unitData[i].checkDead())
      {
        continue;
      }

      for (int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; j++)
      {
        // 色の少ない方を多い色に変換
        if (_battlePlayer.unitData[i].skillData.checkAbilitySingle(j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_TARGET_FEW_CHANGE_MANY_ATTRIBUTE))
        {
          if (_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute == _fewAttribute)
          {
            ret = true;
          }
        }
      }
    }

    return ret;
  }
  
}
