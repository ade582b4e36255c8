/*
 * Handles the damage side of a puzzle battle in the partial battleMain class: choosing which
 * enemies or opposing player units an attack or skill hits, computing each hit's damage, and
 * applying the results when enemies fall. Targets come from getUnitAttackTargetEnemyList,
 * getUnitAttackTargetEnemy, getRandomEnemyTarget or setUnitSkillTargetEnemyList.
 * getUnitSkillDamage adjusts attack values and hands them to getUnitAttackDamage, which also feeds
 * maxDamage and battleTotalDamage. enemyDamageHit then resolves pending damage on enemyList,
 * granting drops and showing popups. turnEnd closes a turn and picks the next puzzle sequence,
 * while addPuzzle, setInitEgg and setInitPuzzle fill empty board cells.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

using System.Linq;
using UnityEngine.UI;


public partial class battleMain : MonoBehaviour
{

    /// <summary>
    /// Resolves pending damage on each enemy in enemyList in index order. Enemies that damageHit
    /// reports as defeated get drops, sounds and death bookkeeping. Afterwards the mana and
    /// experience popups are shown if anything dropped. mDropFlag and eDropFlag gather across the
    /// whole loop, so several kills produce one popup of each kind, not one per enemy.
    /// </summary>
    private void enemyDamageHit()
    {
        bool skillFlag = false;
        bool mDropFlag = false;
        bool eDropFlag = false;
        int damage;
        int guardPoint = 0;

        // 敵へのダメージ
        for (int i = 0; i < enemyList.Count(); i++)
        {
            // skillFlag is reset per enemy so an earlier enemy's value does not carry over. It is
            // set when the tutorial endure mode is on or APIAgent reports IsEnsureEnemy, and it is
            // passed into damageHit with guardPoint.
            skillFlag = false;
            // チュートリアル用の耐久モードに入っていたら
            if (tutorialController.tutorialFlag == true && tutorialController.enemyEndure == true)
            {
                skillFlag = true;
                guardPoint = 6;
            }
            if (APIAgent.Instance.IsEnsureEnemy == true)
            {
                skillFlag = true;
            }
            // オーバーキル時の特殊計算
            if (enemyList[i].bossFlag == true)
            {
                // The overkill margin is taken before damageHit applies totalDamage, so it
                // reflects the pending damage. Example: hp 100 with totalDamage 130 gives -30, and
                // 30 is passed with maxHp to the score event; exactly lethal damage passes 0.
                damage = (enemyList[i].hp - enemyList[i].totalDamage);
                if (damage <= 0)
                {
                    // オーバーキル時の計算
                    setScoreEventDataOverKillPoint((damage * -1), enemyList[i].maxHp);
                }
            }
            // ダメージ処理
            if (enemyList[i].damageHit(skillFlag, guardPoint) == true)
            {
                // 撃破時
                if (enemyList[i].dropMonster > 0)
                {
                    // Defeat branch: each drop kind is granted only when its amount is above zero.
                    getMonster(enemyList[i].dropMonster);
                }
                if (enemyList[i].dropMana > 0)
                {
                    getMana(enemyList[i].dropMana);

                    // A drop record at the enemy's current world position is queued in
                    // itemDropList.
                    gb2EnemyDropData dropData = new gb2EnemyDropData();
                    dropData.setManaDrop(enemyList[i].dropMana, enemyList[i].getWorldPos().x, enemyList[i].getWorldPos().y);
                    itemDropList.Add(dropData);

                    mDropFlag = true;
                }
                if (enemyList[i].dropExp > 0)
                {
                    getMonsterExp(enemyList[i].dropExp);

                    // Experience is granted either way; expViewFlag only decides whether a drop
                    // record and the experience popup are produced.
                    if (expViewFlag == true)
                    {
                        gb2EnemyDropData dropData = new gb2EnemyDropData();
                        dropData.setExpDrop(enemyList[i].dropExp, enemyList[i].getWorldPos().x, enemyList[i].getWorldPos().y);
                        itemDropList.Add(dropData);

                        eDropFlag = true;
                    }
                }

                //撃破の効果音を流す
                if (enemyList[i].deadEscapeFlag == true)
                {
                    // 逃げたら一律ザコの音声
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MONSTER_DEAD_ZAKO);
                }
                else if (enemyList[i].viewBossFlag == true)
                {
                    // ボス
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MONSTER_DEAD_BOSS);
                }
                else
                {
                    // ザコ
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MONSTER_DEAD_ZAKO);
                }

                // Runs for every defeated enemy, escaped or not. The sound above is chosen with
                // deadEscapeFlag checked first, so an escaping enemy gets the ordinary enemy sound
                // even when viewBossFlag is set.
                enemyList[i].setDeadEffect();

                // 召喚敵の場合は退場透明にしない
                if (enemyList[i].callFlag == false)
                {
                    // 倒した敵の情報を登録しておく
                    DEAD_ENEMY deadData = new DEAD_ENEMY();
                    // Only enemies with callFlag false are recorded in deadEnemyList, keeping
                    // their data id, position id and base local position.
                    deadData.dataIndex = enemyList[i].id;
                    deadData.positionId = enemyList[i].positionId;
                    deadData.localX = enemyList[i].basePosition.x;
                    deadData.localY = enemyList[i].basePosition.y;
                    deadEnemyList.Add(deadData);
                }


                // チュートリアルの警告アイコンが出ていたら、倒しきったので非表示
                if (tutorialController.tutorialFlag == true && TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_END)
                {
                    if (tutorialBattleCautionObject != null)
                    {
                        tutorialBattleCautionObject.SetActive(false);
                    }
                    UIUtil.SetActive(tutorialBattleNextObject, false);
                }

            }
            else
            {
                // 戦闘不能にならなかったら
                changeBossLastBgm(i);
            }
        }

        if (mDropFlag == true)
        {
            // The base Y is read from the anchor object at each showing. The window is placed 100
            // units above it, springs down over 0.5 seconds, then springs back up after a 2 second
            // delay.
            manaWindowBasePositionY = manaWindowObjectBasePosition.transform.localPosition.y;
            Util.SetLocalY(manaWindowObject.transform, manaWindowBasePositionY + 100);

            // The n0 format gives group separators and no decimals, so 12345 shows as 12,345 under
            // an English culture.
            manaNumLabel.text = String.Format("{0:n0}", manaNum);
            manaWindowObject.SetActive(true);
            iTween.MoveTo(manaWindowObject, iTween.Hash("y", manaWindowBasePositionY, "islocal", true, "time", 0.5f, "delay", 0f, "easetype", iTween.EaseType.spring));
            iTween.MoveTo(manaWindowObject, iTween.Hash("y", manaWindowBasePositionY + 100, "islocal", true, "time", 0.5f, "delay", 2f, "easetype", iTween.EaseType.spring));
        }

        if (eDropFlag == true)
        {
            // Same slide-in and slide-out sequence as the mana window, using the experience anchor
            // and expNum.
            expWindowBasePositionY = expWindowObjectBasePosition.transform.localPosition.y;
            Util.SetLocalY(expWindowObject.transform, expWindowBasePositionY + 100);

            expNumLabel.text = String.Format("{0:n0}", expNum);
            expWindowObject.SetActive(true);
            iTween.MoveTo(expWindowObject, iTween.Hash("y", expWindowBasePositionY, "islocal", true, "time", 0.5f, "delay", 0f, "easetype", iTween.EaseType.spring));
            iTween.MoveTo(expWindowObject, iTween.Hash("y", expWindowBasePositionY + 100, "islocal", true, "time", 0.5f, "delay", 2f, "easetype", iTween.EaseType.spring));
        }

        // In multiplayer the emotion state is recomputed after every damage pass: it is _NORMAL
        // unless checkEmotionWinMode returns true.
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI)
        {
            multiWinEmotionMode = battleMain._EMOTION_STATE._NORMAL;
            bool win = checkEmotionWinMode();
            if (win == true)
            {
                multiWinEmotionMode = battleMain._EMOTION_STATE._WIN;
            }
        }

    }

    /// <summary>
    /// Returns true only when stageNo is at least FloorMax - 1, that floor's FloorType is 3 or 4,
    /// and no enemy is still in the normal state. Example: FloorMax 5 requires stageNo 4 or more.
    /// An empty enemyList passes the last test.
    /// </summary>
    private bool checkEmotionWinMode()
    {
        if (stageNo < (masterDataManager.Instance.battleData.battleInfo.FloorMax - 1))
        {
            return false;
        }

        if (masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType != 3 && masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType != 4)
        {
            return false;
        }

        for (int i = 0; i < enemyList.Count(); i++)
        {
            if (enemyList[i].state == gb2Enemy._ENEMY_STATE._ENEMY_STATE_NORMAL)
            {
                return false;
            }
        }

        return true;

    }

    /// <summary>
    /// Builds the target indices for a unit attack. With _all, PvP yields every living opposing
    /// unit, while the enemyList path yields every index, including enemies already carrying lethal
    /// pending damage. Without _all it holds one index from getRandomEnemyTarget or
    /// getUnitAttackTargetEnemy. The list is empty when no opposing PvP unit is alive or enemyList
    /// is empty, so callers must handle a count of zero.
    /// </summary>
    private List<int> getUnitAttackTargetEnemyList(bool _all, bool _random = false)
    {
        List<int> targetList = new List<int>();

        targetList.Clear();

        int enemy;

        if (checkTargetEnemyPlayer() == true)
        {
            if (getPvpPlayerUnitLiveNum() <= 0)
            {
                return targetList;
            }

            if (_all == true)
            {
                for (int i = 0; i < BattleEnemyPlayer.unitData.Length; i++)
                {
                    if (BattleEnemyPlayer.unitData[i].checkDead() == true)
                    {
                        continue;
                    }
                    targetList.Add(i);
                }
            }
            else
            {
                if (_random == true)
                {
                    enemy = getRandomEnemyTarget();
                }
                else
                {
                    enemy = getUnitAttackTargetEnemy();
                }

                targetList.Add(enemy);
            }
        }
        else
        {
            if (enemyList.Count() <= 0)
            {
                return targetList;
            }
            if (_all == true)
            {
                for (int i = 0; i < enemyList.Count(); i++)
                {
                    targetList.Add(i);
                }
            }
            else
            {
                if (_random == true)
                {
                    enemy = getRandomEnemyTarget();
                }
                else
                {
                    enemy = getUnitAttackTargetEnemy();
                }

                targetList.Add(enemy);
            }
        }

        return targetList;

    }

    /// <summary>
    /// Picks a single target index. A non-negative result from getTargetEnemy is kept as is.
    /// Otherwise PvP takes the first living opposing unit, and the enemyList path takes the
    /// leftmost enemy whose hp still exceeds its pending totalDamage.
    /// </summary>
    private int getUnitAttackTargetEnemy()
    {
        int enemy;
        bool firstFlag = false;
        float toLeft = 0.0f;

        enemy = getTargetEnemy();

        if (checkTargetEnemyPlayer() == true)
        {
            // PvP
            if (enemy < 0)
            {
                // Scans in index order and stops at the first unit whose checkDead is false.
                for (int i = 0; i < BattleEnemyPlayer.unitData.Length; i++)
                {
                    // 戦闘不能になっていない相手が居たら
                    if (BattleEnemyPlayer.unitData[i].checkDead() == true)
                    {
                        continue;
                    }
                    enemy = i;
                    break;
                }
            }
            // If every opposing unit is dead, index 0 is returned rather than a negative value.
            if (enemy < 0)
            {
                enemy = 0;
            }
        }
        else
        {
            if (enemy < 0)
            {
                // 最も左にいる敵
                for (int i = 0; i < enemyList.Count(); i++)
                {
                    // firstFlag lets the first still-alive enemy in regardless of toLeft's
                    // starting 0; after that only enemies further left by dPosition.x replace it.
                    // Example: x values 50, -20, 10, where index 1 is already fully damaged, give
                    // index 2. Index 0 is taken first, index 1 fails the hp test, and 10 is left
                    // of 50.
                    if (toLeft > enemyList[i].dPosition.x || firstFlag == false)
                    {
                        Debug.Log("[" + i + "]totalDamage=" + enemyList[i].totalDamage + " HP=" + enemyList[i].hp);
                        if (enemyList[i].hp > enemyList[i].totalDamage)
                        {
                            toLeft = enemyList[i].dPosition.x;
                            enemy = i;
                            firstFlag = true;
                        }
                    }
                }
            }
            // When every enemy already has pending damage at or above its hp, lastTargetEnemy is
            // reused if it is still within enemyList, otherwise index 0.
            if (enemy < 0)
            {
                // すべての敵のHPのどれよりも、こちらにとっての必要ダメージが多い時、一番左の敵を攻撃する
                if (0 <= lastTargetEnemy && lastTargetEnemy < enemyList.Count())
                {
                    enemy = lastTargetEnemy;
                }
                else
                {
                    enemy = 0;
                }
            }
            else
            {
                // lastTargetEnemy is updated only by a real pick, including one from
                // getTargetEnemy, so the fallback above repeats the most recent valid choice.
                lastTargetEnemy = enemy;
            }
        }

        return enemy;
    }

    /// <summary>
    /// Chooses a uniformly random index: among living units in PvP, or among all of enemyList
    /// regardless of pending damage. Returns 0 when there are no candidates.
    /// </summary>
    private int getRandomEnemyTarget()
    {
        int enemy = 0;
        int tagetIndex;


        List<int> listEnemy = new List<int>();
        listEnemy.Clear();

        if (checkTargetEnemyPlayer() == true)
        {
            for (int i = 0; i < BattleEnemyPlayer.unitData.Length; i++)
            {
                // 戦闘不能になっていない相手が居たら
                if (BattleEnemyPlayer.unitData[i].checkDead() == true)
                {
                    continue;
                }
                listEnemy.Add(i);
            }
        }
        else
        {
            for (int i = 0; i < enemyList.Count(); i++)
            {
                listEnemy.Add(i);
            }
        }

        if (listEnemy.Count > 0)
        {
            // The random value indexes listEnemy directly, so this relies on random staying below
            // its upper bound.
            tagetIndex = random(0, listEnemy.Count);
            enemy = listEnemy[tagetIndex];
        }

        return enemy;
    }

    /// <summary>
    /// Fills the unit's enemySkillTargetList with up to Num distinct targets for the given action
    /// skill. The target from getTargetEnemy, when not -1, is added first and uses one slot. The
    /// rest are drawn at random without repeats from living PvP units, or from enemies whose hp
    /// exceeds totalDamage, excluding that target.
    /// </summary>
    private void setUnitSkillTargetEnemyList(int _unit, int _skillIndex)
    {
        List<int> listEnemy = new List<int>();

        int rnd;
        int playerTarget;
        int num = BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData.Num;

        // Cleared first so targets from a previous skill never mix in.
        BattlePlayer.unitData[_unit].skillData.enemySkillTargetList.Clear();

        playerTarget = getTargetEnemy();
        if (playerTarget != -1)
        {
            num--;
            BattlePlayer.unitData[_unit].skillData.enemySkillTargetList.Add(playerTarget);
        }

        // The early returns below keep the getTargetEnemy target that was already added.
        if (checkTargetEnemyPlayer() == true)
        {
            if (getPvpPlayerUnitLiveNum() <= 0)
            {
                return;
            }
            for (int i = 0; i < BattleEnemyPlayer.unitData.Length; i++)
            {
                if (playerTarget == i)
                {
                    continue;
                }
                // 戦闘不能になっていない相手が居たら
                if (BattleEnemyPlayer.unitData[i].checkDead() == true)
                {
                    continue;
                }
                listEnemy.Add(i);
            }
        }
        else
        {
            if (enemyList.Count() <= 0)
            {
                return;
            }
            for (int i = 0; i < enemyList.Count(); i++)
            {
                if (playerTarget == i)
                {
                    continue;
                }
                if (enemyList[i].hp > enemyList[i].totalDamage)
                {
                    listEnemy.Add(i);
                }
            }
        }

        // Draws without replacement by removing each chosen index, and stops early when candidates
        // run out. Example: Num 3, chosen target 1 and enemies 0 to 3 all alive give 1 plus two
        // distinct picks from 0, 2 and 3. With Num 0 and a chosen target, num becomes -1 and
        // nothing is drawn.
        for (int i = 0; i < num; i++)
        {
            if (listEnemy.Count <= 0)
            {
                break;
            }
            rnd = random(0, listEnemy.Count());
            BattlePlayer.unitData[_unit].skillData.enemySkillTargetList.Add(listEnemy[rnd]);
            listEnemy.RemoveAt(rnd);
        }
    }

    /// <summary>
    /// Computes one hit from _unit on _enemy from the main and sub attribute attack values. It
    /// records on the unit the raw damage and the attribute evaluations. The PvP path (or _target
    /// 1) uses BattleEnemyPlayer units; the other uses enemyList. Both paths clamp the result to at
    /// least 1 and add it to maxDamage and battleTotalDamage, so every call counts toward battle
    /// totals.
    /// </summary>
    private int getUnitAttackDamage(int _unit, int _enemy, int _attack, int _subAttack, int _target, bool _skill, bool _penetrate)
    {
        int damage = 0;
        int damage2 = 0;

        float fDamageMain = 0;
        float fDamageSub = 0;
        float fDamageAllMain = 0;
        float fDamageAllSub = 0;

        float attributeCoefficient = 0;
        float damageSkillUp = 0;
        float damageUp = 0;
        float defenseUp = 0;


        // Reset before each hit, so a part with zero attack reports NORMAL and ATTRIBUTE_NONE
        // instead of values left from a previous hit.
        BattlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
        BattlePlayer.unitData[_unit].attackSubAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
        BattlePlayer.unitData[_unit].attackDamageAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
        BattlePlayer.unitData[_unit].attackDamageSubAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;

        if (checkTargetEnemyPlayer() == true || _target == 1)
        {
            // Player同士
            damageUp = getAbilityAttackBoost(ref turnBattlePlayer, _unit, _enemy, BattleEnemyPlayer.unitData[_enemy].attribute, BattleEnemyPlayer.unitData[_enemy].getMonsterTribe(), BattleEnemyPlayer.unitData[_enemy].gender, _skill, true);
            // In PvP, damageUp is applied to each part before the attribute coefficient. The
            // target's skill damage-up then multiplies the result before setAbilityDamageDefense
            // adjusts it as an int.
            damageSkillUp = BattleEnemyPlayer.unitData[_enemy].skillData.getDamageUp(true);
            if (_attack > 0)
            {
                GameBattle2Constant._ATK_EVALUATION atkEval;

                BattlePlayer.unitData[_unit].attackDamageAttribute = BattlePlayer.unitData[_unit].getAttackAttribute();

                // The enchant check sets the coefficient. GOOD forces attackCoefficientGood and a
                // GOOD evaluation. NORMAL leaves the evaluation NORMAL. Any other result falls
                // back to getAttributeCoefficient and getAttackEvalution for the attribute pair.
                atkEval = BattlePlayer.unitData[_unit].skillData.checkAttributeEnchant(BattlePlayer.unitData[_unit].getAttackAttribute(), BattleEnemyPlayer.unitData[_enemy].attribute);
                if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD)
                {
                    // エンチャントによる効果
                    attributeCoefficient = attackCoefficientGood;
                    BattlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD;
                }
                else if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL)
                {
                    // エンチャント無し
                    attributeCoefficient = attackCoefficientNormal;
                }
                else
                {
                    attributeCoefficient = getAttributeCoefficient(BattlePlayer.unitData[_unit].getAttackAttribute(), BattleEnemyPlayer.unitData[_enemy].attribute);
                    BattlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant.instance.getAttackEvalution(BattlePlayer.unitData[_unit].getAttackAttribute(), BattleEnemyPlayer.unitData[_enemy].attribute);
                }
                fDamageMain = (float)getSkillParamForFloat(_attack, damageUp) * attributeCoefficient;
                fDamageAllMain = (float)fDamageMain * damageSkillUp;
                // The int cast drops the fractional part before defense is applied, so 57.8
                // becomes 57.
                fDamageAllMain = (float)setAbilityDamageDefense(ref turnBattleEnemyPlayer, _enemy, BattlePlayer.unitData[_unit].getAttackAttribute(), BattlePlayer.unitData[_unit].getMonsterTribe(), (int)fDamageAllMain);
            }

            if (_subAttack > 0)
            {
                GameBattle2Constant._ATK_EVALUATION atkEval;

                BattlePlayer.unitData[_unit].attackDamageSubAttribute = BattlePlayer.unitData[_unit].getAttackSubAttribute();

                // The sub attribute follows the same enchant rules as the main one, writing to the
                // Sub fields.
                atkEval = BattlePlayer.unitData[_unit].skillData.checkAttributeEnchant(BattlePlayer.unitData[_unit].getAttackSubAttribute(), BattleEnemyPlayer.unitData[_enemy].attribute);
                if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD)
                {
                    // エンチャントによる効果
                    attributeCoefficient = attackCoefficientGood;
                    BattlePlayer.unitData[_unit].attackSubAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD;
                }
                else if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL)
                {
                    // エンチャント無し
                    attributeCoefficient = attackCoefficientNormal;
                }
                else
                {
                    attributeCoefficient = getAttributeCoefficient(BattlePlayer.unitData[_unit].getAttackSubAttribute(), BattleEnemyPlayer.unitData[_enemy].attribute);
                    BattlePlayer.unitData[_unit].attackSubAttributeEvalution = GameBattle2Constant.instance.getAttackEvalution(BattlePlayer.unitData[_unit].getAttackSubAttribute(), BattleEnemyPlayer.unitData[_enemy].attribute);
                }
                fDamageSub = (float)getSkillParamForFloat(_subAttack, damageUp) * attributeCoefficient;
                fDamageAllSub = (float)fDamageSub * damageSkillUp;
                fDamageAllSub = (float)setAbilityDamageDefense(ref turnBattleEnemyPlayer, _enemy, BattlePlayer.unitData[_unit].getAttackSubAttribute(), BattlePlayer.unitData[_unit].getMonsterTribe(), (int)fDamageAllSub);

            }
            // unitAttackDamage keeps the sum before the target's damage-up and defense, while
            // damage2 carries the adjusted value. Each is truncated after the two parts are
            // summed.
            BattlePlayer.unitData[_unit].unitAttackDamage = (int)(fDamageMain + fDamageSub);
            damage2 = (int)(fDamageAllMain + fDamageAllSub);

            // The all-target and normal-attack reductions stack, and each takes getSkillParam of
            // the current damage2. The second is therefore computed on the already reduced value.
            if (BattlePlayer.unitData[_unit].actionAllAttackFlag == true && BattleEnemyPlayer.abilityAllAttackDefense > 0)
            {
                damage2 -= getSkillParam(damage2, BattleEnemyPlayer.abilityAllAttackDefense);
            }

            if (_skill == false && BattleEnemyPlayer.abilityNormalAttackGuard > 0)
            {
                damage2 -= getSkillParam(damage2, BattleEnemyPlayer.abilityNormalAttackGuard);
            }

            damage = damage2;
        }
        else
        {
            // Non-PvP path: each part is scaled by its coefficient and by the enemy's
            // getSkillDefenseUp for that attribute, with _penetrate passed through. damageUp and
            // the enemy's damage-up are applied afterward to the combined value.
            if (_attack > 0)
            {
                BattlePlayer.unitData[_unit].attackDamageAttribute = BattlePlayer.unitData[_unit].getAttackAttribute();

                GameBattle2Constant._ATK_EVALUATION atkEval;

                atkEval = BattlePlayer.unitData[_unit].skillData.checkAttributeEnchant(BattlePlayer.unitData[_unit].getAttackAttribute(), enemyList[_enemy].attribute);
                if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD)
                {
                    // エンチャントによる効果
                    attributeCoefficient = attackCoefficientGood;
                    BattlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD;
                }
                else if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL)
                {
                    // エンチャント無し
                    attributeCoefficient = attackCoefficientNormal;
                }
                else
                {
                    attributeCoefficient = getAttributeCoefficient(BattlePlayer.unitData[_unit].getAttackAttribute(), enemyList[_enemy].attribute);
                    BattlePlayer.unitData[_unit].attackAttributeEvalution = GameBattle2Constant.instance.getAttackEvalution(BattlePlayer.unitData[_unit].getAttackAttribute(), enemyList[_enemy].attribute);
                }
                defenseUp = enemyList[_enemy].getSkillDefenseUp(BattlePlayer.unitData[_unit].getAttackAttribute(), BattlePlayer.unitData[_unit].getMonsterTribe(), _penetrate);
                fDamageMain = _attack * attributeCoefficient;
                fDamageAllMain = fDamageMain * defenseUp;
            }

            if (_subAttack > 0)
            {
                BattlePlayer.unitData[_unit].attackDamageSubAttribute = BattlePlayer.unitData[_unit].getAttackSubAttribute();

                GameBattle2Constant._ATK_EVALUATION atkEval;

                atkEval = BattlePlayer.unitData[_unit].skillData.checkAttributeEnchant(BattlePlayer.unitData[_unit].getAttackSubAttribute(), enemyList[_enemy].attribute);
                if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD)
                {
                    // エンチャントによる効果
                    attributeCoefficient = attackCoefficientGood;
                    BattlePlayer.unitData[_unit].attackSubAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD;
                }
                else if (atkEval == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL)
                {
                    // エンチャント無し
                    attributeCoefficient = attackCoefficientNormal;
                }
                else
                {
                    attributeCoefficient = getAttributeCoefficient(BattlePlayer.unitData[_unit].getAttackSubAttribute(), enemyList[_enemy].attribute);
                    BattlePlayer.unitData[_unit].attackSubAttributeEvalution = GameBattle2Constant.instance.getAttackEvalution(BattlePlayer.unitData[_unit].getAttackSubAttribute(), enemyList[_enemy].attribute);
                }
                defenseUp = enemyList[_enemy].getSkillDefenseUp(BattlePlayer.unitData[_unit].getAttackSubAttribute(), BattlePlayer.unitData[_unit].getMonsterTribe(), _penetrate);
                fDamageSub = _subAttack * attributeCoefficient;
                fDamageAllSub = fDamageSub * defenseUp;
            }

            damageUp = getAbilityAttackBoost(ref turnBattlePlayer, _unit, _enemy, enemyList[_enemy].attribute, enemyList[_enemy].getMonsterTribe(), enemyList[_enemy].gender, _skill, false);
            damageSkillUp = enemyList[_enemy].getDamageUp(true);

            // damageUp goes onto the raw sum for unitAttackDamage and onto the defended sum for
            // damage2. damage2 is then multiplied by damageSkillUp and truncated.
            BattlePlayer.unitData[_unit].unitAttackDamage = getSkillParamForFloat(fDamageMain + fDamageSub, damageUp);
            damage2 = (int)(getSkillParamForFloat(fDamageAllMain + fDamageAllSub, damageUp) * damageSkillUp);

            // Penetrating hits skip the core barrier reduction, which applies only while
            // coreBarrierNum is above zero.
            if (_penetrate == false)
            {
                if (enemyList[_enemy].coreBarrierNum > 0)
                {
                    damage2 -= getSkillParam(damage2, enemyList[_enemy].coreBarrierPoint);
                }
            }

            // Turn defense is a flat subtraction and may push the value to zero or below, which
            // the floor at the end turns into 1. Example: damage2 30 with turn defense 40 gives
            // -10, reported as 1.
            damage = (damage2 - enemyList[_enemy].getTurnDefense());
            // Attack guard zeroes only normal attacks, so skill hits pass through. A zeroed hit
            // still becomes 1 below.
            if (_skill == false)
            {
                if (enemyList[_enemy].checkAttackGuard() == true)
                {
                    damage = 0;
                }
            }

            // During the tutorial damage cut, a unit that is not aroused deals random(1, 6),
            // replacing everything computed above.
            if (tutorialController.enemyDamageCut == true)
            {
                // ダメージ上昇してきたら、よりダメージを受けないようにする
                if (BattlePlayer.unitData[_unit].checkArousal() == false)
                {
                    damage = random(1, 6);
                }
            }

        }

        // Applies to both paths, so every hit deals at least 1.
        if (damage <= 0)
        {
            damage = 1;
        }

        if (maxDamage < damage)
        {
            maxDamage = damage;
        }

        battleTotalDamage += damage;

        return damage;

    }

    /// <summary>
    /// Applies the unit's action-skill attack modifiers to both attack values, then passes them to
    /// getUnitAttackDamage as a skill hit. unitAttackUpFlag is cleared first and set only when an
    /// increase touches a positive attack value.
    /// </summary>
    private int getUnitSkillDamage(int _unit, int _enemy, int _totalAttack, int _totalSubAttack, int _target=0, bool _penetrate=false)
    {
        int damage = 0;
        // 行動スキル判定
        int totalAttack = _totalAttack;
        int totalSubAttack = _totalSubAttack;

        BattlePlayer.unitData[_unit].unitAttackUpFlag = false;

        // 攻撃力上昇
        int skillVal = BattlePlayer.unitData[_unit].skillData.getActionSkillAttackUp();

        // ダンスポイントによる攻撃力上昇
        skillVal += getActionSkillDancePointPartyAll(ref turnBattlePlayer, gb2PlayerUnitSkillData._DANCE_TYPE.POWER_UP, true);

        if (skillVal > 0)
        {
            if (_totalAttack > 0)
            {
                // Increases and decreases are both derived from the original _totalAttack and
                // _totalSubAttack, not the running totals, so up and down do not compound.
                totalAttack += getSkillParam(_totalAttack, skillVal);
                BattlePlayer.unitData[_unit].unitAttackUpFlag = true;
            }
            if (_totalSubAttack > 0)
            {
                totalSubAttack += getSkillParam(_totalSubAttack, skillVal);
                BattlePlayer.unitData[_unit].unitAttackUpFlag = true;
            }
        }

        // 攻撃力低下
        skillVal = BattlePlayer.unitData[_unit].skillData.getActionSKillAttackDown();
        if (skillVal > 0)
        {
            if (_totalAttack > 0)
            {
                totalAttack -= getSkillParam(_totalAttack, skillVal);
                // Decreases are clamped at zero so a part never goes negative. A zero part is then
                // skipped inside getUnitAttackDamage.
                if (totalAttack <= 0)
                {
                    totalAttack = 0;
                }
            }
            if (_totalSubAttack > 0)
            {
                totalSubAttack -= getSkillParam(_totalSubAttack, skillVal);
                if (totalSubAttack <= 0)
                {
                    totalSubAttack = 0;
                }
            }
        }

        // 攻撃力変化無効
        if (BattlePlayer.unitData[_unit].skillData.checkActionSKillAttackWeakening() == true)
        {
            // Attack weakening clears both values after the other modifiers, so neither part
            // contributes damage of its own.
            totalAttack = 0;
            totalSubAttack = 0;
        }

        damage = getUnitAttackDamage(_unit, _enemy, totalAttack, totalSubAttack, _target, true, _penetrate);

        return damage;
    }

    /// <summary>
    /// Reports whether a hit is nullified. PvP targets (or _target 1) never are; an enemy is when
    /// checkGuardCombo accepts the current BattlePlayer.pzlMatch.
    /// </summary>
    private bool checkDamageInvalid(int _unit, int _enemy, int _target=0)
    {
        if (checkTargetEnemyPlayer() == true || _target == 1)
        {
        }
        else
        {
            if (enemyList[_enemy].checkGuardCombo(BattlePlayer.pzlMatch) == true)
            {
                return true;
            }
        }

        return false;
    }


    //ターン終了処理
    private void turnEnd()
    {
        // Folds the per-turn piece counters into their maxima before zeroing them, so the maxima
        // survive across turns.
        skillTurnCount++;

        // 記録用
        coreBreakMaxPieceCount = Math.Max(coreBreakPieceCount, coreBreakMaxPieceCount);
        coreBreakPieceCount = 0;
        refreshMaxPieceCount = Math.Max(refreshPieceCount, refreshMaxPieceCount);
        refreshPieceCount = 0;
        poisonDeleteTurnPieceCount = 0;

        // アビリティ発動記録用(最大同時消し記録)
        if (skillPieceIndexDict.Count == 4 || turnUnitSkillAllFlag == true)
        {
            // When four skill groups fired or turnUnitSkillAllFlag is set, counts distinct piece
            // indices across all groups. Example: groups {1,2,3} and {3,4} give 4, since piece 3
            // is counted once.
            List<int> list = new List<int>();
            foreach (int key in skillPieceIndexDict.Keys)
            {
                for (int i = 0; i < skillPieceIndexDict[key].Count; i++)
                {
                    int t = skillPieceIndexDict[key][i];
                    if (!list.Contains(t)) { list.Add(t); } // 重複追加回避
                }
            }
            unitSkillMaxPieceCount = Math.Max(unitSkillMaxPieceCount, list.Count);
        }
        // The dictionary and flag are reset every turn, whether or not the record changed.
        skillPieceIndexDict.Clear();
        turnUnitSkillAllFlag = false;

        setCreateEggColorLot();

        BattlePlayer.turnEnd();
        for (int i = 0; i < BattlePlayer.unitData.Length; i++)
        {
            BattlePlayer.unitData[i].turnEnd();

        }

        // Only the side being fought is ticked: BattleEnemyPlayer and its units in PvP, enemyList
        // otherwise.
        if (checkTargetEnemyPlayer() == true)
        {
            BattleEnemyPlayer.turnEnd();
            for (int i = 0; i < BattleEnemyPlayer.unitData.Length; i++)
            {
                BattleEnemyPlayer.unitData[i].turnEnd();

            }
        }
        else
        {
            for (int i = 0; i < enemyList.Count(); i++)
            {
                enemyList[i].turnEnd();
            }
        }

        for (int i = 0; i < FIELD_WIDTH; i++)
        {
            for (int j = 0; j < FIELD_HEIGHT; j++)
            {
                // For each occupied cell, poison, paralysis and brainwashing count down by one. At
                // zero or below the piece reverts to normal, loses its effect object and gets its
                // default sprite; otherwise changePieceCondition is called for it. Example:
                // conditionTurn 1 drops to 0 and the condition clears this turn.
                if (pzlMas[i][j].pzl != -1)
                {
                    if (pzl[pzlMas[i][j].pzl].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON ||
                        pzl[pzlMas[i][j].pzl].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS ||
                        pzl[pzlMas[i][j].pzl].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING)
                    {
                        pzl[pzlMas[i][j].pzl].conditionTurn--;
                        if (pzl[pzlMas[i][j].pzl].conditionTurn <= 0)
                        {
                            pzl[pzlMas[i][j].pzl].conditionType = gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_NORMAL;
                            if (pzl[pzlMas[i][j].pzl].conditionEffectObj != null)
                            {
                                // The reference is cleared after Destroy, so the null check above
                                // skips this piece on later turns.
                                Destroy(pzl[pzlMas[i][j].pzl].conditionEffectObj);
                                pzl[pzlMas[i][j].pzl].conditionEffectObj = null;
                            }
                            pzl[pzlMas[i][j].pzl].conditionTurn = 0;
                            pzl[pzlMas[i][j].pzl].changeDefaultSprite();
                        }
                        else
                        {
                            changePieceCondition(pzlMas[i][j].pzl);
                        }
                    }
                    // coreFirstFlag is cleared on every occupied piece, whatever its condition.
                    pzl[pzlMas[i][j].pzl].coreFirstFlag = false;
                }

            }
        }

        // Enemy cores and ability HP changes are updated after the board tick and before the next
        // sequence is chosen.
        updateEnemyCore();

        checkAbilityChangeHpAllUnit();

        // Sets mSeq for the next step. PvP goes straight to the next-stage check, and rumble mode
        // resets the weather state and runs the weather effect. Other modes go to the next-stage
        // check unless a tutorial step redirects it.
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
        {
            mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_STAGE_CHECK;
        }
        else if (checkGameModeRumble() == true)
        {
            rumbleTurnEnd();
            m_weatherFloorChange = false;
            m_seqFieldEffect = _SEQ_FIELD_EFFECT.INIT;
            mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_WEATHER_EFFECT;
        }
        else
        {
            mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_NEXT_STAGE_CHECK;
            if (tutorialController.tutorialFlag == true)
            {
                // Tutorial step 2_1 diverts only on turnCount 1. Step 4_1 ends endure mode, hides
                // the caution and next objects and advances the tutorial.
                if (TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_2_1)
                {
                    if (turnCount == 1)
                    {
                        m_seqPuzzleTutorialSkill = _SUB_SEQ_PUZZLE_TUTORIAL_SKILL._SUB_SEQ_PUZZLE_TUTORIAL_SKILL_INIT;
                        mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TURNEND1;
                    }
                }
                else if (TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_4_1)
                {
                    tutorialBattleCautionObject.SetActive(false);
                    UIUtil.SetActive(tutorialBattleNextObject, false);
                    tutorialController.enemyEndure = false;
                    TutorialManager.Instance.NextSequence(null, false);
                    mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TURNEND2;
                }
            }
            else if (tutorialController.tutorialTransFlag == true)
            {
                // In the transition tutorial, clearing all enemies on stage 0 or 1 starts the
                // matching floor-end sequence.
                if (stageNo == 0 && enemyList.Count == 0)
                {
                    m_seqTutorialTransFloor1End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.INIT;
                    mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR1_END;
                }
                else if (stageNo == 1 && enemyList.Count == 0)
                {
                    m_seqTutorialTransFloor2End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.INIT;
                    mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR2_END;
                }
            }
        }
    }

    /// <summary>
    /// Refills every empty cell, column by column, with a piece from the free pool. spawnDeley
    /// grows by one per placed piece, so three empty cells get delays 0, 1 and 2 and the drops are
    /// staggered. If searchFreePzl returns -1 the cell stays empty.
    /// </summary>
    private void addPuzzle()
    {
        int spawnDeley = 0;

        for (int i = 0; i < FIELD_WIDTH; i++)
        {
            for (int j = 0; j < FIELD_HEIGHT; j++)
            {
                if (pzlMas[i][j].pzl == -1)
                {
                    int index = searchFreePzl();
                    if (index != -1)
                    {
                        gb2Puzzle._PZL_TYPE setType = gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
                        // A tutorial mode may script a colour for this cell and turn.
                        // _PZL_TYPE_NONE means no script, and getCreateEggColor picks instead.
                        if (tutorialController.tutorialFlag == true)
                        {
                            setType = tutorialController.getTutorialPieceColor(i, j, turnCount);
                        }
                        else if (tutorialController.tutorialTransFlag == true)
                        {
                            setType = tutorialController.getTutorialTransPieceColor(i, j, turnCount);
                        }

                        gb2Puzzle._PZL_TYPE type;

                        if (setType == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE)
                        {
                            type = getCreateEggColor();
                        }
                        else
                        {
                            type = setType;
                        }

                        // Refilled pieces are placed without the match test that setInitEgg runs.
                        pzl[index].setPuzzleDrop(type, pzlMas[i][j].x, pzlMas[i][j].y, pzlMas[i][j].scale, spawnDeley);
                        pzl[index].setDepth(j);
                        spawnDeley++;

                        pzlMas[i][j].pzl = index;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Places one piece in an empty cell of the initial board, redrawing until it forms no
    /// horizontal or vertical run of three or more. The cell is bound to the piece before the loop
    /// so the match checks include it.
    /// </summary>
    private void setInitEgg(int _x, int _y, gb2Puzzle._PZL_TYPE _type, bool _center)
    {
        int num;
        gb2Puzzle._PZL_TYPE type;
        gb2Puzzle._PZL_TYPE setType = _type;

        if (pzlMas[_x][_y].pzl == -1)
        {
            num = searchFreePzl();
            if (num != -1)
            {
                pzlMas[_x][_y].pzl = num;

                while (true)
                {
                    // Check grids and counters are cleared on each attempt, so every try starts
                    // from clean marks and zero counts.
                    for (int i = 0; i < FIELD_WIDTH; i++)
                    {
                        for (int j = 0; j < FIELD_HEIGHT; j++)
                        {
                            checkPzlHor[i][j] = false;
                            checkPzlVar[i][j] = false;
                        }
                    }
                    pzlDelCountHor = 0;
                    pzlDelCountVar = 0;

                    // A requested type is used only on the first attempt and then reset. If it
                    // would form a match, the retries fall back to getCreateEggColor.
                    if (setType == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE)
                    {
                        type = getCreateEggColor();
                    }
                    else
                    {
                        type = setType;
                        setType = gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
                    }

                    pzl[num].setPuzzle(type, pzlMas[_x][_y].x, pzlMas[_x][_y].y, pzlMas[_x][_y].scale);
                    pzl[num].setDepth(_y);

                    deletePzlCheckHor(_x, _y);
                    deletePzlCheckVar(_x, _y);

                    // Accepts once both run counts are below 3; a count of 3 or more in either
                    // direction repeats with a new colour.
                    if (pzlDelCountHor < 3 && pzlDelCountVar < 3)
                    {
                        break;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Builds the initial board cell by cell. Each tutorial mode may script a colour using turn 0,
    /// and setInitEgg can still replace a scripted colour that would make a match.
    /// </summary>
    private void setInitPuzzle()
    {
        gb2Puzzle._PZL_TYPE setType = gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;

        for (int i = 0; i < FIELD_WIDTH; i++)
        {
            for (int j = 0; j < FIELD_HEIGHT; j++)
            {
                setType = gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
                if (tutorialController.tutorialFlag == true)
                {
                    setType = tutorialController.getTutorialPieceColor(i, j, 0);
                }
                else if (tutorialController.tutorial2Flag == true)
                {
                    setType = tutorialController.getTutorial2PieceColor(i, j, 0);
                }
                else if (tutorialController.tutorialTransFlag == true)
                {
                    setType = tutorialController.getTutorialTransPieceColor(i, j, 0);
                }

                setInitEgg(i, j, setType, false);
            }
        }
    }
}
