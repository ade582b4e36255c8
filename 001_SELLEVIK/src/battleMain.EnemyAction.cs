/*
 * Runs the enemy side of a puzzle battle on a 6×5 board: it checks which board cells an enemy may
 * target, and it drives several multi-frame enemy sequences. Those sequences are core heal and
 * color change, escape, self-destruct, transform and counterattack. Each sequence is a switch on
 * its own sequence field that moves one step per call, waits on float timers reduced by
 * Time.deltaTime, and returns true once it reaches its END state. The sequences share enemyList,
 * actEnemy and the board arrays pzlMas and pzl; the self-destruct and transform sequences remove
 * actEnemy from enemyList and set it to -1. A boss last-BGM switch starts a fade that
 * bossLastBgmEffectManager advances on each call and that the self-destruct dead check waits on,
 * while setEnemyAiPatterInfo refills an enemy's AI counters from party, board and enemy state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/**
 * 
 * バトルメイン
 * バトルシーン処理を行う
 * 
*/
public partial class battleMain : MonoBehaviour
{
    /// <summary>
    /// 敵のターゲットマスかどうかチェックする
    /// </summary>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    /// <param name="core"></param>
    /// <param name="targetAttribute"></param>
    /// <param name="checkPlayerCore"></param>
    /// <returns></returns>
    private bool checkEnemyTargetPiece(int _x, int _y, bool core, int targetAttribute, bool checkPlayerCore)
	{
		// Xチェック
		if (_x < 0 || _x > 5)
		{
			// Board columns run 0 to 5, so any x outside that range is never a target.
			return false;
		}

		// Yチェック
		if (_y < 0 || _y > 4)
		{
			// Rows run 0 to 4, which together with the 6 columns gives 30 cells.
			return false;
		}

        // パズルチェック
        if (pzlMas[_x][_y].pzl == -1)
        {
            // A pzlMas value of -1 marks a cell with no piece, and it must be rejected here before
            // pzl is indexed with it below.
            return false;
        }

        // 破損マスチェック
        if (checkBrokenSpace(pzlMas[_x][_y].pzl) == true)
        {
            // checkBrokenSpace receives the piece number held in the cell, not the coordinates.
            return false;
        }

        // 敵コアマスチェック
        if (checkEnemyCore(pzl[pzlMas[_x][_y].pzl].type, checkPlayerCore) == true)
        {
            // checkPlayerCore is passed through unchanged, so checkEnemyCore decides from the
            // piece type and this flag whether the piece is excluded.
            return false;
        }

        // ターゲットマスチェック
        if (checkNotTargetPieceCondition(pzlMas[_x][_y].pzl) == true)
        {
            return false;
        }

        // 通常パズルチェック
        if (pzl[pzlMas[_x][_y].pzl].state != gb2Puzzle._PZL_STATE._PZL_STATE_LIVE)
		{
			// Only pieces in the LIVE state qualify, so pieces in any other state are rejected.
			return false;
		}

		// 色チェック 0以外の場合にチェック
		if (targetAttribute != 0)
		{
			// A targetAttribute of 0 accepts any color; any other value is cast to
			// monsterMasterData.MONSTER_ATTRIBUTE and matched against the piece type.
			if (equalAttribute(pzl[pzlMas[_x][_y].pzl].type, (monsterMasterData.MONSTER_ATTRIBUTE)targetAttribute) == false)
			{
				return false;
			}
		}

        // コアチェック
		if (core)
		{
			// 攻撃セット判定
			if (checkSetCorePiece(_x, _y) == false)
			{
				// When core is requested, the cell must also pass checkSetCorePiece, which works
				// from the coordinates rather than the piece number.
				return false;
			}
		}

		// Reaching here means every check passed. The order matters because the range and -1
		// checks guard all the later pzl[...] lookups.
		return true;
	}

    /// <summary>
    /// 敵のアクションパネルかどうかをチェックする
    /// </summary>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    /// <returns></returns>
    private bool checkEnemyPieceAttackBoard(int _enemy, int _x, int _y)
    {
        //  表示してる配列を使用する
        int _currentnumber = _x + (_y * 6);
        // The index computed above is row-major with 6 columns, so cell (2,1) maps to 2 + 1*6 = 8
        // in the form returned for enemy _enemy.
        int[] _actBoardForm = enemyList[_enemy].getActionPuzzleBoardForm();
        // 配列の指定外はfalseにする
        if (_actBoardForm == null)
        {
            // Without a form, no cell counts as an attack cell.
            return false;
        }
        // A form shorter than the index does not cover that cell, so short forms are accepted and
        // read as false past their end.
        if (_actBoardForm.Count() <= _currentnumber)
        {
            return false;
        }

        // Only the ATTACK_BOARD value marks an attack cell; any other value, including the
        // color-change values, gives false.
        if (_actBoardForm[_currentnumber] == (int)gb2Enemy._ENEMY_CHANGE_BOARD_FROM._ENEMY_CHANGE_BOARD_ATTACK_BOARD)
        {
            return true;
        }
        // 配列の変化場所以外と指定された場合はfalseにする
        return false;
    }

    /// <summary>
    /// 敵の変え先のパネルかどうかをチェックする
    /// </summary>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    /// <returns></returns>
    private int getEnemyChangeBoardPieceBgType(int _enemy, int _x, int _y)
    {
        //  表示してる配列を使用する
        int result = (int)gb2Enemy._ENEMY_CHANGE_BOARD_FROM._ENEMY_CHANGE_BOARD_NONE;
        // Uses the same row-major index as checkEnemyPieceAttackBoard. result starts at NONE and
        // is returned unchanged on every early exit.
        int _currentnumber = _x + (_y * 6);
        int[] _actBoardForm = enemyList[_enemy].getActionPuzzleBoardForm();
        // 配列の指定外は"なし"を返す
        if (_actBoardForm == null)
        {
            return result;
        }
        if (_actBoardForm.Count() <= _currentnumber)
        {
            return result;
        }

        // Only the five CHANGE_TO_* values are passed back, so the caller gets one of them or
        // NONE; an ATTACK_BOARD cell yields NONE here.
        if (_actBoardForm[_currentnumber] == (int)gb2Enemy._ENEMY_CHANGE_BOARD_FROM._ENEMY_CHANGE_BOARD_CHANGE_TO_RED ||
            _actBoardForm[_currentnumber] == (int)gb2Enemy._ENEMY_CHANGE_BOARD_FROM._ENEMY_CHANGE_BOARD_CHANGE_TO_BLUE ||
            _actBoardForm[_currentnumber] == (int)gb2Enemy._ENEMY_CHANGE_BOARD_FROM._ENEMY_CHANGE_BOARD_CHANGE_TO_GREEN ||
            _actBoardForm[_currentnumber] == (int)gb2Enemy._ENEMY_CHANGE_BOARD_FROM._ENEMY_CHANGE_BOARD_CHANGE_TO_YELLOW ||
            _actBoardForm[_currentnumber] == (int)gb2Enemy._ENEMY_CHANGE_BOARD_FROM._ENEMY_CHANGE_BOARD_CHANGE_TO_PURPLE)
        {
            result = _actBoardForm[_currentnumber];
        }
        // 配列の対象場所以外と指定された場合"なし"を返す
        return result;
    }

    /// <summary>
    /// 敵一部色変化
    /// </summary>
    /// <returns></returns>
    private bool enemyCoreEffectMain()
    {
        // 終了フラグ
        bool end = false;

        // 回復SE再生フラグ
        bool seHealFlag = false;

        // Advances one step per call in the order INIT, HEAL_INIT, HEAL wait, COLOR_CHANGE_INIT,
        // COLOR_CHANGE wait, END. The caller keeps calling until true comes back from END.
        switch (mSeqEnemyCoreEffect)
        {
            case _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_INIT:
                // When no enemy has a core heal or a core color change, both effects are skipped
                // and the sequence goes straight to END.
                if (checkCoreAction() == true)
                {
                    mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_HEAL_INIT;                    
                }
                else
                {
                    mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_END;                    
                }
                break;

            case _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_HEAL_INIT:
                // Each enemy with both a positive coreHealNum and a positive coreHealPoint heals
                // by getSkillParam(maxHp, coreHealPoint). The cure effect and the recover label
                // are placed at that enemy's world and local positions.
                for (int i = 0; i < enemyList.Count; ++i)
                {
                    if (enemyList[i].coreHealNum > 0 && enemyList[i].coreHealPoint > 0)
                    {
                        int point = getSkillParam(enemyList[i].maxHp, enemyList[i].coreHealPoint);
                        enemyList[i].hpRecover(point);

                        setEffectDataParticle(cureEffectData,
                                                enemyList[i].getWorldPos().x,
                                                enemyList[i].getWorldPos().y,
                                                2.0f);

                        setSingleRecoverLabel(enemyList[i].getLocalPos().x,
                                              enemyList[i].getLocalPos().y,
                                              point);

                        seHealFlag = true;
                    }
                }

                // The two heal sounds play once per call, however many enemies healed, because the
                // flag only records whether any did.
                if (seHealFlag)
                {
                    // 回復のミニ爆発SE
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3);                    
                    // 回復SE
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3);
                    seHealFlag = false;
                }
                // HEAL_INIT does not set m_fEnemyCoreEffectWait, so the HEAL wait uses whatever
                // value the field already holds.
                mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_HEAL;
                break;

            case _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_HEAL:
                // The check comes before the decrement, so the state moves on in the call after
                // the timer drops to zero or below. A timer that is already at or below zero moves
                // on at once.
                if (m_fEnemyCoreEffectWait <= 0)
                {
                    mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_COLOR_CHANGE_INIT;
                }
                m_fEnemyCoreEffectWait -= Time.deltaTime;
                break;

            case _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_COLOR_CHANGE_INIT:
                // If setCoreColorChange replaced any piece, a 1.0 second wait lets the change
                // show; otherwise the sequence enters END without waiting.
                if (setCoreColorChange() == true)
                {
                    m_fEnemyCoreEffectWait = 1.0f;
                    mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_COLOR_CHANGE;
                }
                else
                {
                    mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_END;
                }
                break;

            case _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_COLOR_CHANGE:
                // Uses the same check-then-decrement pattern as the HEAL wait.
                if (m_fEnemyCoreEffectWait <= 0)
                {
                    mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_END;
                }
                m_fEnemyCoreEffectWait -= Time.deltaTime;
                break;

            case _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_END:
                end = true;
                break;
        }

        return end;
    }

    /// <summary>
    /// 敵コア行動有無チェック
    /// </summary>
    /// <returns></returns>
    private bool checkCoreAction()
    {
        // Returns true at the first enemy that has either a heal (count and point both positive)
        // or a positive coreColorChangeNum. This is the gate used by the INIT state of
        // enemyCoreEffectMain.
        for (int i = 0; i < enemyList.Count; ++i)
        {
            if (enemyList[i].coreHealNum > 0 && enemyList[i].coreHealPoint > 0)
            {
                return true;
            }
            if (enemyList[i].coreColorChangeNum > 0)
            {
                return true;
            }
        }

        // An empty enemyList gives false.
        return false;
    }

    private bool setCoreColorChange()
    {
        // Scans every board cell for core color-change pieces and has replacePiece turn pieces of
        // each core's base type into its target type. It returns whether any replacement happened.
        bool onAction = false;

        // The piece attribute list is refreshed once, before the scan and before any replacePiece
        // call.
        setPieceAttributeList();

        for (int i = 0; i < FIELD_WIDTH; ++i)
        {
            for (int j = 0; j < FIELD_HEIGHT; ++j)
            {
                int pzlNo = pzlMas[i][j].pzl;
                // Empty cells hold -1 and are skipped before pzl is indexed.
                if (pzlNo == -1)
                {
                    continue;
                }

                if (pzl[pzlNo].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE)
                {
                    // Each core piece makes its own replacePiece call, so two cores on the board
                    // make two calls, and onAction becomes true if either one changed something.
                    if (replacePiece(pzl[pzlNo].coreChangeAttributeBaseType, pzl[pzlNo].coreChangeAttributeType, true) == true)
                    {
                        onAction = true;
                    }
                }
            }
        }

        // The color-change sound plays once per call, and only when at least one replacement took
        // place.
        if (onAction)
        {
            // ルーンEFF再生
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
        }

        return onAction;
    }

    /// <summary>
    /// 逃げる敵演出
    /// </summary>
    /// <returns></returns>
    private bool enemyEscapeMain()
    {
        // 終了フラグ
        bool end = false;

        // INIT counts down escape turns; MAIN waits and then removes the escaped enemies; END
        // reports completion.
        switch (mSeqEnemyEscape)
        {
            case _SEQ_ENEMY_ESCAPE._SEQ_ENEMY_ESCAPE_INIT:
                // 指定ターン経過した敵を逃げる状態にする

                bool Escape = false;
                // Each enemy with escapeFlag loses one escapeTurn per run of INIT and is switched
                // to escape by setEscape at 0 or below. For example, an enemy with escapeTurn 2
                // escapes on the second run, and each escaping enemy plays its own sound.
                for (int i = 0; i < enemyList.Count; ++i)
                {
                    if(enemyList[i].escapeFlag == true)
                    {
                        enemyList[i].escapeTurn--;
                        if(enemyList[i].escapeTurn <= 0)
                        {
                            enemyList[i].setEscape();
                            Escape = true;
                            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENEMY_ESCAPE, false, false, 3); ;// 敵逃亡SE(勝ち吠える?)  
                        }
                    }
                }

                // 逃げ状態がいる場合はウエイトをプラスしてメインへ移行する
                if (Escape)
                {
                    // A 0.5 second wait before removal is set only when at least one enemy started
                    // escaping.
                    m_fEscapeWait = 0.5f;
                    mSeqEnemyEscape = _SEQ_ENEMY_ESCAPE._SEQ_ENEMY_ESCAPE_MAIN;
                }
                else
                {
                    // With no escapes on this run, the sequence ends at once.
                    mSeqEnemyEscape = _SEQ_ENEMY_ESCAPE._SEQ_ENEMY_ESCAPE_END;
                }
                break;

            case _SEQ_ENEMY_ESCAPE._SEQ_ENEMY_ESCAPE_MAIN:
                // 逃げる時間になると一旦ウエイトを入れて敵を削除する
                if (checkEnemyState(gb2Enemy._ENEMY_STATE._ENEMY_STATE_ESCAPE) == 0)
                {
                    // The wait only counts down while checkEnemyState(ESCAPE) returns 0. Once the
                    // wait runs out, enemies whose state is ESCAPE are removed.
                    m_fEscapeWait -= Time.deltaTime;
                    if (m_fEscapeWait <= 0.0f)
                    {
                        // 逃げる状態か調べてオブジェ削除
                        for (int i = enemyList.Count - 1; i >= 0; --i)
                        {
                            // Looping from the end keeps the remaining indexes valid while
                            // RemoveAt shifts later entries down.
                            if (enemyList[i].state == gb2Enemy._ENEMY_STATE._ENEMY_STATE_ESCAPE)
                            {
                                // The escaped enemy's worldEnemyId is recorded in enemyEscapeList
                                // before its object and list entry go away.
                                enemyEscapeList.Add(enemyList[i].worldEnemyId);
                                // enemyDelete is given the index while the entry still exists, so
                                // it has to run before RemoveAt.
                                enemyDelete(i);
                                enemyList.RemoveAt(i);
                            }
                        }
                        mSeqEnemyEscape = _SEQ_ENEMY_ESCAPE._SEQ_ENEMY_ESCAPE_END;
                    }
                }
                break;

            case _SEQ_ENEMY_ESCAPE._SEQ_ENEMY_ESCAPE_END:
                end = true;
                break;
        }

        return end;
    }

    /// <summary>
    /// スキル自壊演出
    /// </summary>
    /// <returns></returns>
    private bool enemySkillDestructMain()
    {
        // 終了フラグ
        bool end = false;

        // Plays the self-destruct of enemy actEnemy. The steps are the effect, a 2 s wait, damage
        // to the enemy equal to its hp, hits on its targets, a wait for the enemy to return to
        // NORMAL, and then a dead check.
        switch (mSeqEnemySkillDestruct)
        {
            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_INIT:
                mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DAMAGE_INIT;
                break;

            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DAMAGE_INIT:
                // The effect is placed at actEnemy's world position with a value of 5.0, and the
                // self-destruct sound starts at the same moment.
                loadEffectDataParticle(enemySkillDestructPrefab,
                                        enemyList[actEnemy].getWorldPos().x,
                                        enemyList[actEnemy].getWorldPos().y,
										5.0f,
										false);

				// 演出が始まったタイミングで鳴らすSE：敵のスキルで自害を選択した時
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENEMY_SELFDESTRUCT, false, false, 3);
                
                // 2.0 seconds pass before the damage is applied.
                m_fEnemySkillDestructWait = 2.0f;
                mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DAMAGE;
                break;

            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DAMAGE:
                // 敵のダメージ処理
                if (m_fEnemySkillDestructWait <= 0.0f)
                {
                    // Damage equals the current hp and is added to totalDamage, so hp <=
                    // totalDamage afterwards, which is the condition checkEnemyCounter uses to
                    // skip an enemy. For example, hp 350 adds 350.
                    int damage = enemyList[actEnemy].hp;
                    enemyList[actEnemy].totalDamage += damage;
                    enemyList[actEnemy].setCounterDamage(damage, -1);
                    // The damage is recorded before changeBossLastBgm runs, and that call may
                    // start the boss fade that the dead check below waits on.
                    enemyList[actEnemy].setHpGaugeDamage(damage, true, false);

                    // ボス最終形態チェック
                    changeBossLastBgm(actEnemy);

                    // The damage label sits 110 units below the enemy's local position.
                    setSingleDamageLabel(enemyList[actEnemy].getLocalPos().x,
                                            enemyList[actEnemy].getLocalPos().y - 110.0f,
                                            damage,
                                            GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL,
						                    _DMG_VIEW_TYPE._NORMAL);

                    mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_PLAYER_DAMAGE_INIT;
                }
                m_fEnemySkillDestructWait -= Time.deltaTime;
                break;

            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_PLAYER_DAMAGE_INIT:
                // The list is cleared and then replaced by the target list that
                // setEnemyTargetUnitList builds for actEnemy.
                m_enemyDestructList.Clear();
                m_enemyDestructList = setEnemyTargetUnitList(actEnemy);
                if (m_enemyDestructList.Count > 0)
                {
                    // Damage per target is the base turn attack plus getSkillParam(turnAttack,
                    // actionPoint), and every target gets the same value.
                    int damage = enemyList[actEnemy].getTurnAttack();
                    damage += getSkillParam(enemyList[actEnemy].getTurnAttack(),
                                            enemyList[actEnemy].getActionPoint());                    
                    for (int i = 0; i < m_enemyDestructList.Count; ++i)
                    {
                        int actPcNumber = m_enemyDestructList[i];

                        // Each target gets its own coroutine with zero delay, so all hits start
                        // together. The next state waits on the enemy's state, not on the
                        // coroutines themselves.
                        StartCoroutine(setEnemyAttackParticle(0.0f,
															  actEnemy,
                                                              actPcNumber,
                                                              damage,
                                                              false,
                                                              true,
                                                              false,
                                                              false));
                    }
                    mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_PLAYER_DAMAGE;
                }
                else
                {
                    // Without targets, the player damage and the dead check are skipped and the
                    // sequence ends.
                    mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_END;
                }
                break;

            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_PLAYER_DAMAGE:
                //敵が通常状態に戻るのを待つ
                if (enemyList[actEnemy].state == gb2Enemy._ENEMY_STATE._ENEMY_STATE_NORMAL)
                {
                    // The sequence moves on only once actEnemy's state is NORMAL again, and this
                    // wait has no timeout.
                    mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DEAD_CHECK_INIT;
                }
                break;

            //敵死亡チェック開始
            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DEAD_CHECK_INIT:
                //ダメージを受けた敵を消去する 処理
                enemyDamageHit();
                // A short 0.15 second pause follows once the death effects have cleared.
                m_fEnemySkillDestructWait = 0.15f;
                mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DEAD_CHECK;
                break;

            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DEAD_CHECK:
                //敵死亡演出終了待ち
                if (checkEnemyState(gb2Enemy._ENEMY_STATE._ENEMY_STATE_DEAD) == 0 && bossLastBgmChangeFadeFlag == false && checkEnemyDangerModeWait() == false)
                {
                    // The timer runs only while checkEnemyState(DEAD) returns 0, the boss fade is
                    // not active, and no enemy has a danger-mode wait flag set.
                    m_fEnemySkillDestructWait -= Time.deltaTime;
                    if (m_fEnemySkillDestructWait <= 0.0f)
                    {
                        // An actEnemy left in ESCAPE is removed here and actEnemy becomes -1, so
                        // later code must treat it as no enemy.
                        if (enemyList[actEnemy].state == gb2Enemy._ENEMY_STATE._ENEMY_STATE_ESCAPE)
                        {
                            enemyDelete(actEnemy);
                            enemyList.RemoveAt(actEnemy);
                            actEnemy = -1;
                        }
                        mSeqEnemySkillDestruct = _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_END;
                    }
                }
                break;

            case _SEQ_ENEMY_SKILL_DESTRUCT._SEQ_ENEMY_SKILL_DESTRUCT_END:
                end = true;                
                break;
        }

        return end;
    }

    /// <summary>
    /// 対象のパズルの個数取得
    /// </summary>
    /// <returns></returns>
    private int getEnemyCallValue(int _color)
    {
        // 呼び出した時の数
        int value = 0;

        // pzlNum maps the five color piece types to 1 to 5 in the order red, blue, green, yellow,
        // purple. Any other type leaves it at 0, and 0 is returned.
        int pzlNum = 0;

        // A null enemyList gives 0.
        if (enemyList == null){ return value; }

        switch ((gb2Puzzle._PZL_TYPE)_color)
        {
            case gb2Puzzle._PZL_TYPE._PZL_TYPE_RED:
                pzlNum = 1;
                break;

            case gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE:
                pzlNum = 2;
                break;

            case gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN:
                pzlNum = 3;
                break;

            case gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW:
                pzlNum = 4;
                break;

            case gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE:
                pzlNum = 5;
                break;
        }

        if(pzlNum == 0) { return value;}

        // 敵の数だけ判定する
        for (int i = 0; i < enemyList.Count; ++i)
        {
            // Sums getPieceCallValue over all enemies. For example, for blue with two enemies
            // returning 1 and 2, the result is 3.
            value += enemyList[i].getPieceCallValue(pzlNum);
        }

        return value;
    }

    /// <summary>
    /// ボスラストBGMフラグ
    /// </summary>
    public Boolean SetBossLastBgmFlag
    {
        // Read-only view of setBossLastBgmFlag; within this class the flag is only set, in
        // changeBossLastBgm.
        get { return setBossLastBgmFlag; }
    }

    /// <summary>
    /// ボスラストBGM変更
    /// </summary>
    /// <param name="_enemy"></param>
    private void changeBossLastBgm(int _enemy)
    {
        // もう変更済みの場合はチェックしない
        if (setBossLastBgmFlag)
        {
            // The switch does not repeat while the flag stays set.
            return;
        }

        // ラストBGM切り替えHP割合がない場合はチェックしない
        if (masterDataManager.Instance.battleData.battleInfo.BossLastBgmBorder <= 0)
        {
            // A border of 0 or less turns the switch off.
            return;
        }

        // ラストBGMIDがない場合はチェックしない
        if (masterDataManager.Instance.battleData.battleInfo.BossLastBgmId <= 0)
        {
            // A missing BGM id (0 or less) turns it off as well.
            return;
        }

        // 対象の敵が存在していない場合はチェックしない
        if (_enemy < 0)
        {
            // A negative index, such as -1 after actEnemy was removed, is ignored before enemyList
            // is indexed.
            return;
        }

        // 対象の敵がボスとして設定されていない場合はチェックしない
        if (enemyList[_enemy].bossFlag == false)
        {
            return;
        }

        // ボスフロア以外の場合はチェックしない
        if (masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType != (int)BattleDefine._BATTLE_FLOOR_TYPE._BATTLE_FLOOR_TYPE_BOSS &&
            masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType != (int)BattleDefine._BATTLE_FLOOR_TYPE._BATTLE_FLOOR_TYPE_BOSSRAID)
        {
            // Only boss and boss-raid floors of the current stageNo qualify.
            return;
        }

        // BGM切り替えの区切り以下の場合は切り替えを行う
        if (enemyList[_enemy].checkDying(masterDataManager.Instance.battleData.battleInfo.BossLastBgmBorder))
        {
            // BGM再生を止める
            GameSoundManager.Instance.stopBGM();
            // 1秒ディレイしてBGMを再生する
            StartCoroutine(DelayPlayBossLastBgm(1.0f));

            // 全画面のフェード
            encountFadeOutSprite.color = Util.convertColor(255.0f, 255.0f, 255.0f, 255.0f);
            // The fade object is shown, and its count and alpha are reset to 0 so that
            // bossLastBgmEffectManager's ramp starts from transparent on its next call.
            encountFadeOutObject.SetActive(true);
            bossLastBgmChangeFadeCount = 0;
            bossLastBgmChangeFadeAlpha = 0.0f;

            // ルーンEFF再生
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ATTACK_GOOD, false, false, 3);
            // フラグを立てる
            setBossLastBgmFlag = true;
            // bossLastBgmChangeFadeFlag drives bossLastBgmEffectManager and holds the
            // self-destruct dead check until the fade ends.
            bossLastBgmChangeFadeFlag = true;
        }
    }
    /// <summary>
    /// BGM再生
    /// </summary>
    private void playBossLastBgm()
    {
        // Nothing plays without an id; the loop and start values come from the same battleInfo
        // record.
        if (masterDataManager.Instance.battleData.battleInfo.BossLastBgmId <= 0)
        {
            return;
        }
        // BGM再生
        GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_BOSS_LAST, masterDataManager.Instance.battleData.battleInfo.BossLastBgmId, masterDataManager.Instance.battleData.battleInfo.BossLastBgmLoop, masterDataManager.Instance.battleData.battleInfo.BossLastBgmStart, true, true);
    }
    /// <summary>
    /// BGM再生ディレイ
    /// </summary>
    /// <returns></returns>
    private IEnumerator DelayPlayBossLastBgm(float _time)
    {
        // Waits _time seconds (1.0 when called from changeBossLastBgm) after stopBGM before
        // starting the last BGM, so the music comes back during the fade.
        yield return new WaitForSeconds(_time);

        // BGM再生
        playBossLastBgm();
    }

    /// <summary>
    /// ボス戦世界観演出
    /// </summary>
    private void bossLastBgmEffectManager()
    {
        // ボス戦用演出が有効でない場合は行わない
        if (bossLastBgmChangeFadeFlag == false)
        {
            // Called repeatedly and does nothing unless changeBossLastBgm started the fade.
            return;
        }

        // 規定数を超えたら演出を終了する
        if (bossLastBgmChangeFadeCount > bossLastBgmChangeFadeMaxCount)
        {
            // After the count passes bossLastBgmChangeFadeMaxCount, the fade object is hidden and
            // the flag is cleared, which releases the self-destruct dead check.
            bossLastBgmChangeFadeFlag = false;
            encountFadeOutObject.SetActive(false);
            return;
        }

        // 規定カウントでボスマップをリセットする
        if (bossLastBgmChangeFadeCount == pieceAppearLotBase)
        {
            // The boss map is reset only on the call where the count equals pieceAppearLotBase,
            // which is where the alpha turns from rising to falling.
            mapController.resetBossMap();
        }

        // 規定カウントまで暗転させる
        if (bossLastBgmChangeFadeCount < pieceAppearLotBase)
        {
            // Alpha rises 30 per call and is clamped to 255. If pieceAppearLotBase were 10, alpha
            // would go 30, 60 and on to 240, then clamp to 255 on the ninth call, so the reset
            // happens at full alpha.
            bossLastBgmChangeFadeAlpha += 30.0f;
            if (bossLastBgmChangeFadeAlpha >= 255.0f)
            {
                bossLastBgmChangeFadeAlpha = 255.0f;
            }
        }
        else
        {
            // After that point alpha falls 30 per call and is clamped at 0.
            bossLastBgmChangeFadeAlpha -= 30.0f;
            if (bossLastBgmChangeFadeAlpha <= 0.0f)
            {
                bossLastBgmChangeFadeAlpha = 0.0f;
            }
        }
        // The color stays white; only alpha changes, on the 0 to 255 scale passed to
        // Util.convertColor.
        encountFadeOutSprite.color = Util.convertColor(255.0f, 255.0f, 255.0f, bossLastBgmChangeFadeAlpha);

        bossLastBgmChangeFadeCount++;
    }

    /// <summary>
    /// スキル変身演出
    /// </summary>
    /// <returns></returns>
    private bool enemySkillTranformMain()
    {
        // 終了フラグ
        bool end = false;

        // Plays the transform of actEnemy. The steps are a start effect, a 2 s wait, the swap to
        // the new enemy, emission turned off, a 2 s wait, and then the effect is destroyed.
        switch (m_seqEnemyTransform)
        {
            case _SEQ_ENEMY_SKILL_TRANSFORM.INIT:
                m_seqEnemyTransform = _SEQ_ENEMY_SKILL_TRANSFORM.START_EFFECT_INIT;
                break;

            case _SEQ_ENEMY_SKILL_TRANSFORM.START_EFFECT_INIT:
                // The effect object is created under puzzleDeleteEffectRoot at actEnemy's world x
                // and y. Its particles are stopped, cleared and played again so it starts empty.
                m_enemyTransformEffectObject = Instantiate(enemySkillChangeUnitEffectPrefab) as GameObject;
                m_enemyTransformEffectObject.transform.parent = puzzleDeleteEffectRoot.transform;
                Util.SetX(m_enemyTransformEffectObject.transform, enemyList[actEnemy].getWorldPos().x);
                Util.SetY(m_enemyTransformEffectObject.transform, enemyList[actEnemy].getWorldPos().y);
                m_enemyTransformEffectObject.SetActive(true);
                m_enemyTransformEffectObject.particleSystem.Stop();
                m_enemyTransformEffectObject.particleSystem.Clear();
                m_enemyTransformEffectObject.particleSystem.Play();

                // 変身演出SE
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_FLASH, false, false, 3);

                // 2.0 seconds of start effect run before the swap.
                m_enemyTransformWait = 2.0f; ;
                m_seqEnemyTransform = _SEQ_ENEMY_SKILL_TRANSFORM.START_EFFECT;
                break;

            case _SEQ_ENEMY_SKILL_TRANSFORM.START_EFFECT:
                if (m_enemyTransformWait <= 0.0f)
                {
                    m_seqEnemyTransform = _SEQ_ENEMY_SKILL_TRANSFORM.TRANSFORM;
                }
                m_enemyTransformWait -= Time.deltaTime;
                break;

            case _SEQ_ENEMY_SKILL_TRANSFORM.TRANSFORM:
                // Position, target life and the list index of the new enemy are all read before
                // actEnemy is removed; getActionOptionValue1 selects the new enemy.
                int positionId = enemyList[actEnemy].positionId;
                int life = enemyList[actEnemy].getActionPoint();
                int listsIndex = getEnemyListsIndex(enemyList[actEnemy].getActionOptionValue1());
                // A non-positive action point keeps the current HP share instead, computed as
                // hp*100/maxHp and truncated. For example, hp 450 of 1200 gives 37.
                if (life <= 0)
                {
                    life = (int)(enemyList[actEnemy].hp * 100.0f / enemyList[actEnemy].maxHp);
                }

                // The swap happens only for a found index (-1 means none found) for which
                // checkSetEnemyId returns false. Otherwise the old enemy stays and the end effect
                // still plays.
                if (listsIndex != -1 && checkSetEnemyId(listsIndex) == false)
                {
                    //actEnemyの敵を削除する
                    enemyDelete(actEnemy);
                    enemyList.RemoveAt(actEnemy);
                    // actEnemy becomes -1, and changeEnemyIndex takes what enemyTransform returns
                    // for the new enemy.
                    actEnemy = -1;
                    //新たな敵を生成する
                    changeEnemyIndex = enemyTransform(listsIndex, positionId, life);
                }

                m_seqEnemyTransform = _SEQ_ENEMY_SKILL_TRANSFORM.END_EFFECT_INIT;
                break;

            case _SEQ_ENEMY_SKILL_TRANSFORM.END_EFFECT_INIT:
                // Emission is switched off instead of destroying the object at once, so live
                // particles can die out during the 2.0 second wait.
                changeEnableEmission(m_enemyTransformEffectObject, false);
                m_enemyTransformWait = 2.0f;
                m_seqEnemyTransform = _SEQ_ENEMY_SKILL_TRANSFORM.END_EFFECT;
                break;

            case _SEQ_ENEMY_SKILL_TRANSFORM.END_EFFECT:
                if (m_enemyTransformWait <= 0.0f)
                {
                    // After the wait, the effect object is destroyed and the field is set to null.
                    Destroy(m_enemyTransformEffectObject);
                    m_enemyTransformEffectObject = null;
                    m_seqEnemyTransform = _SEQ_ENEMY_SKILL_TRANSFORM.END;
                }
                m_enemyTransformWait -= Time.deltaTime;
                break;

            case _SEQ_ENEMY_SKILL_TRANSFORM.END:
                end = true;
                break;
        }

        return end;
    }
    
    /// <summary>
    /// AIパターン用バトルデータセット
    /// </summary>
    /// <param name="_enemy"></param>
    private void setEnemyAiPatterInfo(int _enemy)
    {
        // All counters are reset first. pieceTypeNum and pieceConditionTypeNum are filled with Add
        // without a ContainsKey check, so stale keys from an earlier call would collide.
        enemyList[_enemy].aiPatternInfo.partyNum = 0;
        enemyList[_enemy].aiPatternInfo.enemyNum = 0;
        enemyList[_enemy].aiPatternInfo.partyAttributeNum.Clear();
        enemyList[_enemy].aiPatternInfo.partyTribeNum.Clear();
        enemyList[_enemy].aiPatternInfo.partyGenderNum.Clear();
        enemyList[_enemy].aiPatternInfo.pieceTypeNum.Clear();
        enemyList[_enemy].aiPatternInfo.pieceConditionTypeNum.Clear();

        enemyList[_enemy].aiPatternInfo.enemyMonsterIdNum.Clear();
        enemyList[_enemy].aiPatternInfo.enemyMonsterCategoryIdNum.Clear();
        enemyList[_enemy].aiPatternInfo.enemyMonsterEventArousalNum.Clear();

        enemyList[_enemy].aiPatternInfo.worldEnemyIdNum.Clear();


        // 陣営
        enemyList[_enemy].aiPatternInfo.partyNum = getLiveUnitNum();

        // 出現数
        enemyList[_enemy].aiPatternInfo.enemyNum = enemyList.Count;


        // 属性別陣営
        int _unitattribute;
        // Counts living party units by attribute, skipping dead units. For example, living units
        // red, red and blue give {red:2, blue:1}.
        for (int i = 0; i < BattlePlayer.unitData.Length; ++i)
        {
            // 無視項目
            if (BattlePlayer.unitData[i].checkDead() == true)
            {
                continue;
            }
            _unitattribute = (int)BattlePlayer.unitData[i].attribute;
            if(enemyList[_enemy].aiPatternInfo.partyAttributeNum.ContainsKey(_unitattribute) == true)
            {
                enemyList[_enemy].aiPatternInfo.partyAttributeNum[_unitattribute]++;
            }
            else
            {
                enemyList[_enemy].aiPatternInfo.partyAttributeNum.Add(_unitattribute, 1);
            }
        }


        // 種族別陣営
        int _unittribe;
        // Counts living units by tribe in the same way.
        for (int i = 0; i < BattlePlayer.unitData.Length; ++i)
        {
            // 無視項目
            if (BattlePlayer.unitData[i].checkDead() == true)
            {
                continue;
            }
            _unittribe = (int)BattlePlayer.unitData[i].getMonsterTribe();
            if (enemyList[_enemy].aiPatternInfo.partyTribeNum.ContainsKey(_unittribe) == true)
            {
                enemyList[_enemy].aiPatternInfo.partyTribeNum[_unittribe]++;
            }
            else
            {
                enemyList[_enemy].aiPatternInfo.partyTribeNum.Add(_unittribe, 1);
            }
        }


        // 性別陣営
        int _unitgender;
        // Counts living units by gender in the same way.
        for (int i = 0; i < BattlePlayer.unitData.Length; ++i)
        {
            // 無視項目
            if (BattlePlayer.unitData[i].checkDead() == true)
            {
                continue;
            }
            _unitgender = (int)BattlePlayer.unitData[i].gender;
            if (enemyList[_enemy].aiPatternInfo.partyGenderNum.ContainsKey(_unitgender) == true)
            {
                enemyList[_enemy].aiPatternInfo.partyGenderNum[_unitgender]++;
            }
            else
            {
                enemyList[_enemy].aiPatternInfo.partyGenderNum.Add(_unitgender, 1);
            }
        }


        //  盤面属性パネル
        int _pz;

        //  盤面属性パネル-レッド
        _pz = getPieceTypeNum(gb2Puzzle._PZL_TYPE._PZL_TYPE_RED);
        // The board count for each of the five colors is stored, even when it is zero.
        enemyList[_enemy].aiPatternInfo.pieceTypeNum.Add((int)gb2Puzzle._PZL_TYPE._PZL_TYPE_RED , _pz);

        //  盤面属性パネル-ブルー
        _pz = getPieceTypeNum(gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE);
        enemyList[_enemy].aiPatternInfo.pieceTypeNum.Add((int)gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE , _pz);

        //  盤面属性パネル-グリーン
        _pz = getPieceTypeNum(gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN);
        enemyList[_enemy].aiPatternInfo.pieceTypeNum.Add((int)gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN, _pz);

        //  盤面属性パネル-イエロー
        _pz = getPieceTypeNum(gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW);
        enemyList[_enemy].aiPatternInfo.pieceTypeNum.Add((int)gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW , _pz);

        //  盤面属性パネル-パープル
        _pz = getPieceTypeNum(gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE);
        enemyList[_enemy].aiPatternInfo.pieceTypeNum.Add((int)gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE , _pz);


        //  盤面変換状態パネル

        //  盤面変換状態パネル-毒
        _pz = getPieceConditionTypeNum(gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON);
        // Counts of poison, brainwashing and paralysis pieces are stored in the same way.
        enemyList[_enemy].aiPatternInfo.pieceConditionTypeNum.Add((int)gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON , _pz);

        //  盤面変換状態パネル-洗脳
        _pz = getPieceConditionTypeNum(gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING);
        enemyList[_enemy].aiPatternInfo.pieceConditionTypeNum.Add((int)gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING , _pz);

        //  盤面変換状態パネル-麻痺
        _pz = getPieceConditionTypeNum(gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS);
        enemyList[_enemy].aiPatternInfo.pieceConditionTypeNum.Add((int)gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS, _pz);


        // 個別モンスターID
        int monsterID;
        // Unlike the loops above, this loop and the next two include dead units, since they make
        // no checkDead test.
        for (int i = 0; i < BattlePlayer.unitData.Length; ++i)
        {
            monsterID = BattlePlayer.unitData[i].monsterID;

            if (enemyList[_enemy].aiPatternInfo.enemyMonsterIdNum.ContainsKey(monsterID) == true)
            {
                enemyList[_enemy].aiPatternInfo.enemyMonsterIdNum[monsterID]++;
            }
            else
            {
                enemyList[_enemy].aiPatternInfo.enemyMonsterIdNum.Add(monsterID, 1);
            }
        }

        // 個別モンスターカテゴリーID
        int monsterCategoryID;
        for (int i = 0; i < BattlePlayer.unitData.Length; ++i)
        {
            monsterCategoryID = BattlePlayer.unitData[i].monsterCategoryID;

            if (enemyList[_enemy].aiPatternInfo.enemyMonsterCategoryIdNum.ContainsKey(monsterCategoryID) == true)
            {
                enemyList[_enemy].aiPatternInfo.enemyMonsterCategoryIdNum[monsterCategoryID]++;
            }
            else
            {
                enemyList[_enemy].aiPatternInfo.enemyMonsterCategoryIdNum.Add(monsterCategoryID, 1);
            }
        }

         // 殻成長イベント未到達
        for (int i = 0; i < BattlePlayer.unitData.Length; ++i)
        {
            // Counts units whose skillData.arousalFlag is false, keyed by monster category id.
            if (BattlePlayer.unitData[i].skillData.arousalFlag == false)
            {
                monsterCategoryID = BattlePlayer.unitData[i].monsterCategoryID;

                if (enemyList[_enemy].aiPatternInfo.enemyMonsterEventArousalNum.ContainsKey(monsterCategoryID) == true)
                {
                    enemyList[_enemy].aiPatternInfo.enemyMonsterEventArousalNum[monsterCategoryID]++;
                }
                else
                {
                    enemyList[_enemy].aiPatternInfo.enemyMonsterEventArousalNum.Add(monsterCategoryID, 1);
                }
            }
        }

        // 敵子数
        int worldEnemyId;
        // Counts enemies by worldEnemyId, including the enemy being updated, so a value of 2 means
        // two enemies share that id.
        for (int i = 0; i < enemyList.Count; ++i)
        {
            worldEnemyId = enemyList[i].worldEnemyId;

            if (enemyList[_enemy].aiPatternInfo.worldEnemyIdNum.ContainsKey(worldEnemyId) == true)
            {
                enemyList[_enemy].aiPatternInfo.worldEnemyIdNum[worldEnemyId]++;
            }
            else
            {
                enemyList[_enemy].aiPatternInfo.worldEnemyIdNum.Add(worldEnemyId, 1);
            }
        }
    }

    /// <summary>
    /// 敵のルートパネルとコアマスを分割実行するかをチェック
    /// </summary>
    /// <returns></returns>
    private bool checkEnemyDangerModeWait()
    {
        // True while any enemy has either danger-mode wait flag set; the self-destruct dead check
        // holds while this is true.
        for (int i = 0; i < enemyList.Count; ++i)
        {
            if(enemyList[i].aiDangerModeWait)
            {
                return true;
            }

            if(enemyList[i].aiDangerModeEndWait)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 敵カウンターメイン
    /// </summary>
    /// <returns></returns>
    private bool enemyCounterkMain()
    {
        // 終了フラグ
        bool end = false;

        // CHECK and MAIN alternate until no further counter is set up or the party is dead; END
        // then clears the counter flags.
        switch (mSeqEnemyCounter)
        {
            case _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_INIT:
                mSeqEnemyCounter = _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_CHECK;
                break;

            case _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_CHECK:
                // A dead party ends the counter chain before any further counter is set up.
                if (checkPlayerUnitDead(ref battlePlayer))
                {
                    mSeqEnemyCounter = _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_END;
                }
                else
                {
                    // When setEnemyCounter sets up a counter, the shared enemy attack sequence is
                    // reset to INIT and reused for it.
                    if (setEnemyCounter())
                    {
                        // 敵演出に隠れる演出背景を非表示にする
                        skillEffectBgObject.SetActive(false);

                        mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_INIT;
                        mSeqEnemyCounter = _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_MAIN;
                    }
                    else
                    {
                        mSeqEnemyCounter = _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_END;
                    }
                }
                break;

            case _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_MAIN:
                // enemyAttackMain runs the counter attack. After each one, turnBattlePlayer's
                // counter data is cleared and CHECK runs again, so several counters can chain.
                if (enemyAttackMain())
                {
                    clearPlayerCounterData(ref turnBattlePlayer);
                    
                    mSeqEnemyCounter = _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_CHECK;
                }
                break;

            case _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_END:
                // The counter flags are cleared once, on the way out.
                clearEnemyCounterFlag();
                end = true;
                break;
        }

        return end;
    }

    /// <summary>
    /// 敵カウンター有無確認
    /// </summary>
    /// <returns></returns>
    private bool checkEnemyCounter()
    {
        // An enemy can counter only if it is still alive by hp > totalDamage, has counterFlag set
        // and passes checkCounter. For example, hp 100 with totalDamage 100 is skipped.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].hp <= enemyList[i].totalDamage)
            {
                continue;
            }

            if (enemyList[i].counterFlag == false)
            {
                continue;
            }

            if (enemyList[i].checkCounter() == false)
            {
                continue;
            }

            return true;
        }

        // An empty enemyList, or one with no enemy passing all three checks, gives false.
        return false;
    }
}
