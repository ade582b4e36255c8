/*
 * Runs the battle screen's auto-skill feature: button toggles, restoring the saved auto state at
 * battle start, choosing which unit's action skill auto play fires and where on the board its
 * pattern fits, plus a timed extra-debuff sequence. autoButtonEvent, autoQuickButtonEvent and
 * setStartAutoButton change m_puzzleAutoFlag and m_puzzleAutoQuickFlag and copy them into
 * GameManager so the choice carries into later battles; setAutoButton then redraws the buttons
 * from those flags. checkPuzzleAutoSkill filters each living unit's skills, calls the four
 * orientation checks, which share the checkPieceTarget grid, and copies the winning placement into
 * autoSkillPieceDataList, which checkAutoSkillTargetPiece searches. extraDebuffMain is a per-frame
 * state machine driven by m_seqExtraDebuff and m_extraDebuffWait; it reports true only once it
 * reaches END.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class battleMain : MonoBehaviour
{
    /// <summary>
    /// Toggles auto play on a tap. Both the GameManager copy and the button visuals are updated
    /// here, and the OK sound plays only when the toggle actually happens.
    /// </summary>
    public void autoButtonEvent()
    {
        //オートスキル無効状態
        if (tutorialController.tutorialAutoOffFlag)
        {
            return;
        }
        // When auto is not allowed (multiplayer or a score event stage, see
        // checkAutoButtonInvalid) the tap opens the explanation popup and leaves auto unchanged.
        if (autoButtonCautionFlag)
        {
            setActiveAutoDescription(true);
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
            return;
        }
        //オートスキル発動状態
        if (mSeqPuzzleSelect == _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO && m_puzzleAutoFlag)
        {
            // While auto is on and the auto select sequence is still counting m_autoSelectWait
            // down, taps are ignored, so auto cannot be switched off in the middle of that
            // countdown.
            if (m_autoSelectWait > 0f)
            {
                return;
            }
        }
        closeUintSkillInfo();

        //カセット使用フラグとは関係なくボタンの状態で切り替え
        if (m_puzzleAutoFlag)
        {
            // Turning auto off gives back touch control using the unitTouchActiveFlag and
            // unitTouchColorFlag values this class keeps, instead of forcing them on.
            m_puzzleAutoFlag = false;
            m_canViewMonsterInfoFlg = true;

            //アクション対象選択
            changeActiveUnitTouchObject(unitTouchActiveFlag, unitTouchColorFlag);
        }
        else
        {
            //アクション対象選択
            changeActiveUnitTouchObject(true, true);

            // Turning auto on forces the unit touch objects active and blocks the monster info
            // view.
            m_puzzleAutoFlag = true;
            m_canViewMonsterInfoFlg = false;

            // The wait is only primed when the sequence is not already in the auto select state,
            // so a sequence that is already running is not restarted.
            if (mSeqPuzzleSelect != _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO)
            {
                //オート発動
                m_autoSelectWait = TIME_EFFECT_VALUE_LIFE;
            }
        }
        // Kept in GameManager so setStartAutoButton can restore the same state when the next
        // battle starts.
        GameManager.instance.AutoButtonFlag = m_puzzleAutoFlag;

        setAutoButton();
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
    }

    /*!
     @brief オート中短縮ボタン処理
     */
    public void autoQuickButtonEvent()
    {
        // A plain toggle of the "quick" variant of auto. Its buttons only become visible while
        // auto itself is on (see setAutoButton).
        if (m_puzzleAutoQuickFlag)
        {
            m_puzzleAutoQuickFlag = false;
        }
        else
        {
            m_puzzleAutoQuickFlag = true;
        }
        // Kept in GameManager as with the main auto flag.
        GameManager.instance.AutoQuickButtonFlag = m_puzzleAutoQuickFlag;

        setAutoButton();
    }

    // オート開始ボタン.
    private void setStartAutoButton()
    {
        // Auto is only restored in normal game mode, outside both tutorials, when auto is not
        // disabled for the tutorial, and when no caution applies; otherwise the remembered state
        // is left alone.
        if (autoButtonCautionFlag)
        {
            return;
        }
        if (GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_NORMAL)
        {
            return;
        }
        if (tutorialController.tutorialFlag || tutorialController.tutorial2Flag)
        {
            return;
        }
        if (tutorialController.tutorialAutoOffFlag)
        {
            return;
        }

        //前回のオート状態を記憶
        m_puzzleAutoQuickFlag = GameManager.instance.AutoQuickButtonFlag;

        // The quick flag above is restored even when this check fails, so it keeps its remembered
        // value when auto starts off.
        if (GameManager.instance.AutoButtonFlag == true)
        {
            //オート例外
            WorldStageMasterData stageMaster = masterDataManager.Instance.getWorldStageMasterData(GameManager.instance.SelectDungeonId);
            if (stageMaster != null)
            {
                //チャレンジダンジョンはオート無し
                //ランキングイベント
                if (stageMaster.Type == 2 || stageMaster.Type == 11 || stageMaster.Type == 5)
                {
                    GameManager.instance.AutoButtonFlag = false;
                    GameManager.instance.AutoSelectMonsterId = 0;
                    return;
                }
            }
            // A stage setting can turn off auto at start in the same way, clearing both saved
            // values.
            if (masterDataManager.Instance.isEnableStageSetting(masterDataManager.CTRL_STAGE_SETTING.AUTO_START_OFF) == true)
            {
                GameManager.instance.AutoButtonFlag = false;
                GameManager.instance.AutoSelectMonsterId = 0;
                return;
            }

            //アクション対象選択
            changeActiveUnitTouchObject(true, true);

            // Restoring auto sets the same flags as the button does, but it does not prime
            // m_autoSelectWait.
            m_puzzleAutoFlag = true;
            m_canViewMonsterInfoFlg = false;
            setAutoButton();

            //オートスキルの指定があればアイコン変更
            int partyIndex = getPlayerMonsterIndexFromUserMonsterId(ref turnBattlePlayer, GameManager.instance.AutoSelectMonsterId);
            if (partyIndex != -1)
            {
                m_autoSKillTargetUnitIndex = partyIndex;

                //アクションスキル対象選択
                changeSelectUnitAutoObject(m_autoSKillTargetUnitIndex);
            }
            else
            {
                GameManager.instance.AutoSelectMonsterId = 0;
            }
        }
    }

    //オートボタン状態
    private void setAutoButton()
    {
        // In the tutorial states every auto button and the unit target marker are hidden, whatever
        // the flags say.
        if (tutorialController.tutorialFlag || tutorialController.tutorial2Flag || tutorialController.tutorialAutoOffFlag)
        {
            autoButtonOnObject.SetActive(false);
            autoButtonOffObject.SetActive(false);
            autoQuickButtonOnObject.SetActive(false);
            autoQuickButtonOffObject.SetActive(false);

            changeDisplayUnitAutoObject(false);
            return;
        }

        // Auto on shows the "on" button, the target marker at m_autoSKillTargetUnitIndex, and one
        // of the two quick buttons chosen by m_puzzleAutoQuickFlag.
        if (m_puzzleAutoFlag)
        {
            autoButtonOnObject.SetActive(true);
            autoButtonOffObject.SetActive(false);
            changeDisplayUnitAutoObject(true);

            changeSelectUnitAutoObject(m_autoSKillTargetUnitIndex);

            if (m_puzzleAutoQuickFlag)
            {
                autoQuickButtonOnObject.SetActive(true);
                autoQuickButtonOffObject.SetActive(false);
            }
            else
            {
                autoQuickButtonOnObject.SetActive(false);
                autoQuickButtonOffObject.SetActive(true);
            }
        }
        else
        {
            // Auto off hides both quick buttons and does not show an "off" quick button.
            autoButtonOnObject.SetActive(false);
            autoButtonOffObject.SetActive(true);
            changeDisplayUnitAutoObject(false);

            autoQuickButtonOnObject.SetActive(false);
            autoQuickButtonOffObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the popup that explains why auto is unavailable; nothing happens if the popup
    /// object is missing.
    /// </summary>
    private void setActiveAutoDescription(bool _active)
    {
        if (autoButtonDescription == null) return;

        if (_active == true)
        {
            // The grow animation only starts when the popup is hidden, so repeated taps while it
            // is showing neither restart the animation nor stack more hide timers.
            if (autoButtonDescription.activeSelf == false)
            {
                iTween.Stop(autoButtonDescription);
                autoButtonDescription.SetActive(true);
                // Starts from zero scale so the two tweens below can grow it to 1.2 over
                // TIME_EFFECT_PARTICLE_DELAY and then, delayed by that same time, settle it back
                // to 1.0; the whole pop lasts twice that delay.
                autoButtonDescription.transform.localScale = new Vector3(0, 0, 1.0f);

                iTween.ScaleTo(autoButtonDescription, iTween.Hash("x", 1.2f, "y", 1.2f, "time", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(autoButtonDescription, iTween.Hash("x", 1.0f, "y", 1.0f, "time", TIME_EFFECT_PARTICLE_DELAY, "delay", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));

                // Hands the popup to setActiveDelay with 3 seconds and false.
                StartCoroutine(setActiveDelay(3.0f, autoButtonDescription, false));
            }
        }
        else
        {
            autoButtonDescription.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the caution flag and popup text for the current battle. The flag is reset first, and
    /// multiplayer is tested before the score-event stage, so multiplayer wins when both apply.
    /// </summary>
    private void checkAutoButtonInvalid()
    {
        autoButtonCautionFlag = false;

        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI)
        {
            autoButtonDescriptionLabel.text = UIManager.LocalizeKey("ONRY_SINGLE_PLAY");
            autoButtonCautionFlag = true;
        }
        else if (checkScoreEventStage(GameManager.instance.SelectDungeonId))
        {
            autoButtonDescriptionLabel.text = UIManager.LocalizeKey("AUTO_CAUTION_SOLO_TOWER");
            autoButtonCautionFlag = true;
        }
    }

    /// <summary>
    /// Decides whether auto play can fire an action skill now. On success it stores the skill's
    /// target attribute in m_autoTargetAttribute and its board placement in autoSkillPieceDataList.
    /// </summary>
    private bool checkPuzzleAutoSkill()
    {
        int activePieceNum = 0;
        bool has_healer = false;

        List<int> enableActionList = new List<int>();
        enableActionList.Clear();

        //使用判定前に一旦フラグをオフにしておく
        for (int i = 0; i < BattlePlayer.unitData.Length; i++)
        {
            for (int j = 0; j < BattlePlayer.unitData[i].skillData.actionSkillList.Count; j++)
            {
                BattlePlayer.unitData[i].skillData.setActionSKillAutoPossible(j, false);
            }
        }

        //パーティー全体のHP％計算
        activePieceNum = getPartyHpPercentage(ref turnBattlePlayer, false);

        if (activePieceNum < 100)
        {
            has_healer = true;
        }

        //使用スキルチェック
        for (int i = 0; i < BattlePlayer.unitData.Length; i++)
        {
            //倒れてたら判定しない
            if (BattlePlayer.unitData[i].checkDead())
            {
                continue;
            }

            if (BattlePlayer.unitData[i].checkActionImpossible())
            {
                continue;
            }

            for (int j = 0; j < BattlePlayer.unitData[i].skillData.actionSkillList.Count; j++)
            {
                // A skill must pass, in order: the NPC AI filter, no use-count limit, general
                // availability, not sealed, no weather seal on the unit's ability, and the
                // recovery rule.
                if (!checkNpcAutoSkillUse(i, j))
                {
                    continue;
                }
                if (BattlePlayer.unitData[i].skillData.actionSkillList[j].actionSkillLimit == true)
                {
                    //使用回数制限の場合は判定しない
                    continue;
                }
                if (checkAvailableSkill(ref turnBattlePlayer, i, j) == false)
                {
                    continue;
                }
                if (BattlePlayer.unitData[i].skillData.checkSkillSealed() == true)
                {
                    continue;
                }
                if (checkAbilitySkillSealedForWeather(ref turnBattlePlayer, i) == true)
                {
                    continue;
                }

                if (!has_healer && BattlePlayer.unitData[i].skillData.checkSkillTypeRecoverOnly(j))
                {
                    continue;
                }

                // The skill's target attribute picks a piece colour. The skill is usable only if
                // at least actionSkillPieceNum pieces of that colour are on the board and its
                // command pattern fits somewhere (checkAutoSkillArrangementPanel).
                gb2Puzzle._PZL_TYPE skillPiece = getSkillTargetType((masterDataManager.SKILL_TARGET_ATTRIBUTE)BattlePlayer.unitData[i].skillData.actionSkillList[j].actionSkillData.SkillAttribute);
                int currentPieceMaster = getPieceAttributeNum(skillPiece);
                if (BattlePlayer.unitData[i].skillData.actionSkillList[j].actionSkillPieceNum <= currentPieceMaster)
                {
                    //使用数チェックOKならType配置チェック
                    if (checkAutoSkillArrangementPanel(i, j) == true)
                    {
                        BattlePlayer.unitData[i].skillData.setActionSKillAutoPossible(j, true);
                        // The unit index is added once per usable skill, so a unit with two usable
                        // skills appears twice and is twice as likely to be picked at random
                        // below.
                        enableActionList.Add(i);
                    }

                }
            }

        }

        if (enableActionList.Count > 0)
        {
            // A random entry gives the default unit; random is used with an upper bound of
            // enableActionList.Count.
            int enableAction1 = random(0, enableActionList.Count);
            int enableAction = enableActionList[enableAction1];
            int auto_target = m_autoSKillTargetUnitIndex;
            if (m_autoNpcFlag == true)
            {
                // In NPC mode the AI priority index replaces the player's chosen target.
                // Subtracting one means a priority of 0 gives -1, which the check below treats as
                // "no preference".
                auto_target = m_autoNpcAiSkillPriorityIndex - 1;
            }
            if (auto_target >= 0)
            {
                // When the preferred unit has any usable skill it overrides the random pick.
                for (int temp_i = 0; temp_i < enableActionList.Count; temp_i++)
                {
                    if (enableActionList[temp_i] == auto_target)
                    {
                        enableAction = enableActionList[temp_i];
                    }
                }
            }

            for (int i = 0; i < BattlePlayer.unitData[enableAction].skillData.actionSkillList.Count; i++)
            {
                // The first auto-possible skill of the chosen unit wins. Running
                // checkAutoSkillArrangementPanel again is needed because it leaves that skill's
                // winning placement in checkPieceTarget, which setAutoSkillSelectArrangement
                // copies next.
                if (BattlePlayer.unitData[enableAction].skillData.actionSkillList[i].actionSkillAutoPossible == true && checkAutoSkillArrangementPanel(enableAction, i) == true)
                {
                    m_autoTargetAttribute = getMonsterAttributeFromSkillTargetAttribute((masterDataManager.SKILL_TARGET_ATTRIBUTE)BattlePlayer.unitData[enableAction].skillData.actionSkillList[i].actionSkillData.SkillAttribute);
                    // A skill whose attribute maps to no monster attribute is passed over and the
                    // next skill of the same unit is tried; if none qualifies the method returns
                    // false.
                    if (m_autoTargetAttribute != 0)
                    {
                        setAutoSkillSelectArrangement();
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Gives party HP as a whole-number percentage. With _dead false, dead units are left out of
    /// both totals; the division truncates, so 999 of 1000 gives 99.
    /// </summary>
    private int getPartyHpPercentage(ref battlePlayerData _battlePlayer, bool _dead)
    {
        int ret = 0;
        float partyHp = 0;
        float partyMaxHp = 0;

        for (int i = 0; i < _battlePlayer.unitData.Length; i++)
        {
            if (_dead == false && _battlePlayer.unitData[i].checkDead())
            {
                continue;
            }
            else
            {
                partyHp += _battlePlayer.unitData[i].unitHp;
                partyMaxHp += _battlePlayer.unitData[i].unitMaxHp;
            }
        }

        ret = (int)((partyHp * 100) / partyMaxHp);

        return ret;
    }

    //一回自動スキルを使う際の配置をセットしてle座標だけ保存
    private void setAutoSkillSelectArrangement()
    {
        // Copies the marked cells of checkPieceTarget into the list and clears each copied mark,
        // so the grid is left empty for later checks.
        autoSkillPieceDataList.Clear();

        for (int x = 0; x < FIELD_WIDTH; ++x)
        {
            for (int y = 0; y < FIELD_HEIGHT; ++y)
            {
                if (checkPieceTarget[x][y] == true)
                {
                    autoSkillPieceData addAutoSkillPieceData;
                    addAutoSkillPieceData = new autoSkillPieceData();
                    addAutoSkillPieceData.x = x;
                    addAutoSkillPieceData.y = y;
                    autoSkillPieceDataList.Add(addAutoSkillPieceData);
                    checkPieceTarget[x][y] = false;
                }
            }
        }
    }

    /// <summary>
    /// Tries every board cell as an anchor, row by row, and stops at the first anchor where some
    /// orientation fits; checkPieceTarget then holds that fit.
    /// </summary>
    private bool checkAutoSkillArrangementPanel(int _unit, int _skillIndex)
    {
        for (int y = 0; y < FIELD_HEIGHT; ++y)
        {
            for (int x = 0; x < FIELD_WIDTH; ++x)
            {
                if (checkAutoSkillArrangement(_unit, _skillIndex, x, y) == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The skill needs a valid index, a positive id and loaded skill data before any orientation is
    /// tried.
    /// </summary>
    private bool checkAutoSkillArrangement(int _unit, int _skillIndex, int _x, int _y)
    {
        //選択ユニットのスキルチェック（セレクトボードに対する対象Type配置計算）
        if (_skillIndex < 0)
        {
            return false;
        }
        if (BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillId <= 0)
        {
            return false;
        }
        if (BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData == null)
        {
            return false;
        }

        // The four orientations are tried in a fixed order, and the first success wins. Because
        // each check clears checkPieceTarget when it starts, only the successful orientation's
        // cells stay marked.
        if (true == checkAutoSkillArrangementDirection(_unit, _skillIndex, _x, _y))
        {
            return true;
        }
        if (true == checkAutoSkillArrangementDirectionLeft(_unit, _skillIndex, _x, _y))
        {
            return true;
        }
        if (true == checkAutoSkillArrangementDirectionAbove(_unit, _skillIndex, _x, _y))
        {
            return true;
        }
        if (true == checkAutoSkillArrangementDirectionLower(_unit, _skillIndex, _x, _y))
        {
            return true;
        }

        return false;
    }

    //上から下、左から右（通常）
    private bool checkAutoSkillArrangementDirection(int _unit, int _skillIndex, int _x, int _y)
    {
        //配置記憶先初期化
        for (int i = 0; i < FIELD_WIDTH; ++i)
        {
            for (int j = 0; j < FIELD_HEIGHT; ++j)
            {
                checkPieceTarget[i][j] = false;
            }
        }

        int checkTargetX;//配置場所のX座標
        int checkTargetY;//配置場所のY座標

        for (int x = 0; x < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandX; ++x)
        {
            checkTargetX = _x + x;
            // Every cell of the pattern's bounding box must lie within columns 0..5 and rows 0..4,
            // even where the pattern has no piece; otherwise this orientation fails.
            if (checkTargetX < 0 || checkTargetX > 5)
            {
                return false;
            }
            for (int y = 0; y < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandY; ++y)
            {
                checkTargetY = _y - y;
                if (checkTargetY < 0 || checkTargetY > 4)
                {
                    return false;
                }
                if (BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandInfo[x][y] == 1)
                {
                    // A pattern cell fails on a board cell whose pzl is -1 or on a cell
                    // checkUnmovable reports as unmovable; cells that pass are marked in
                    // checkPieceTarget.
                    if (pzlMas[checkTargetX][checkTargetY].pzl == -1)
                    {
                        return false;
                    }
                    SELECT_MAS_INDEX checkMas = new SELECT_MAS_INDEX();
                    checkMas.indexX = checkTargetX;
                    checkMas.indexY = checkTargetY;

                    if (checkUnmovable(checkMas) == true)
                    {
                        return false;
                    }
                    checkPieceTarget[checkTargetX][checkTargetY] = true;
                }
            }
        }
        return true;
    }

    //左から右、上から下
    private bool checkAutoSkillArrangementDirectionLeft(int _unit, int _skillIndex, int _x, int _y)
    {
        //配置記憶先初期化
        for (int i = 0; i < FIELD_WIDTH; ++i)
        {
            for (int j = 0; j < FIELD_HEIGHT; ++j)
            {
                checkPieceTarget[i][j] = false;
            }
        }

        int checkTargetX;//配置場所のX座標
        int checkTargetY;//配置場所のY座標

        for (int y = 0; y < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandY; ++y)
        {
            checkTargetX = _x + y;
            if (checkTargetX < 0 || checkTargetX > 5)
            {
                return false;
            }
            for (int x = 0; x < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandX; ++x)
            {
                checkTargetY = _y - x;
                if (checkTargetY < 0 || checkTargetY > 4)
                {
                    return false;
                }
                // The row index is mirrored (CommandY - 1 - y) so that the pattern is rotated
                // rather than only transposed.
                if (BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandInfo[x][BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandY - 1 - y] == 1)
                {
                    if (pzlMas[checkTargetX][checkTargetY].pzl == -1)
                    {
                        return false;
                    }
                    SELECT_MAS_INDEX checkMas = new SELECT_MAS_INDEX();
                    checkMas.indexX = checkTargetX;
                    checkMas.indexY = checkTargetY;

                    if (checkUnmovable(checkMas) == true)
                    {
                        return false;
                    }
                    checkPieceTarget[checkTargetX][checkTargetY] = true;
                }
            }
        }
        return true;
    }

    //下から上、右から左
    private bool checkAutoSkillArrangementDirectionAbove(int _unit, int _skillIndex, int _x, int _y)
    {
        //配置記憶先初期化
        for (int i = 0; i < FIELD_WIDTH; ++i)
        {
            for (int j = 0; j < FIELD_HEIGHT; ++j)
            {
                checkPieceTarget[i][j] = false;
            }
        }

        int checkTargetX;//配置場所のX座標
        int checkTargetY;//配置場所のY座標

        for (int x = 0; x < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandX; ++x)
        {
            checkTargetX = _x + x;
            if (checkTargetX < 0 || checkTargetX > 5)
            {
                return false;
            }
            for (int y = 0; y < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandY; ++y)
            {
                checkTargetY = _y - y;
                if (checkTargetY < 0 || checkTargetY > 4)
                {
                    return false;
                }
                if (BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandInfo[BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandX - 1 - x][BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandY - 1 - y] == 1)
                {
                    if (pzlMas[checkTargetX][checkTargetY].pzl == -1)
                    {
                        return false;
                    }
                    SELECT_MAS_INDEX checkMas = new SELECT_MAS_INDEX();
                    checkMas.indexX = checkTargetX;
                    checkMas.indexY = checkTargetY;

                    if (checkUnmovable(checkMas) == true)
                    {
                        return false;
                    }
                    checkPieceTarget[checkTargetX][checkTargetY] = true;
                }
            }
        }
        return true;
    }

    //右から左、下から上
    private bool checkAutoSkillArrangementDirectionLower(int _unit, int _skillIndex, int _x, int _y)
    {
        //配置記憶先初期化
        for (int i = 0; i < FIELD_WIDTH; ++i)
        {
            for (int j = 0; j < FIELD_HEIGHT; ++j)
            {
                checkPieceTarget[i][j] = false;
            }
        }

        int checkTargetX;//配置場所のX座標
        int checkTargetY;//配置場所のY座標

        for (int y = 0; y < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandY; ++y)
        {
            checkTargetX = _x + y;
            if (checkTargetX < 0 || checkTargetX > 5)
            {
                return false;
            }
            for (int x = 0; x < BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandX; ++x)
            {
                checkTargetY = _y - x;
                if (checkTargetY < 0 || checkTargetY > 4)
                {
                    return false;
                }
                if (BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandInfo[BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillCommandX - 1 - x][y] == 1)
                {
                    if (pzlMas[checkTargetX][checkTargetY].pzl == -1)
                    {
                        return false;
                    }
                    SELECT_MAS_INDEX checkMas = new SELECT_MAS_INDEX();
                    checkMas.indexX = checkTargetX;
                    checkMas.indexY = checkTargetY;

                    if (checkUnmovable(checkMas) == true)
                    {
                        return false;
                    }
                    checkPieceTarget[checkTargetX][checkTargetY] = true;
                }
            }
        }
        return true;
    }

    //登録した配置場所かどうかチェック
    private bool checkAutoSkillTargetPiece(int _x, int _y)
    {
        for (int i = 0; i < autoSkillPieceDataList.Count; ++i)
        {
            if (autoSkillPieceDataList[i].x == _x)
            {
                if (autoSkillPieceDataList[i].y == _y)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //対象選択状態
    private void changeDisplayUnitAutoObject(bool _display)
    {
        // m_autoSelectUnitOffFlag only blocks showing; hiding still works, so turning auto off
        // always clears the marker.
        if (m_autoSelectUnitOffFlag && _display == true)
        {
            return;
        }
        if (autoSelectDescription == null)
        {
            return;
        }
        if (autoSelectUnitIconObject == null)
        {
            return;
        }

        autoSelectDescription.SetActive(_display);
        autoSelectUnitIconObject.SetActive(_display);
    }

    //対象アイコン
    private void changeSelectUnitAutoObject(int _unit)
    {
        if (m_autoSelectUnitOffFlag)
        {
            return;
        }
        if (autoSelectUnitIconObject == null)
        {
            return;
        }
        Util.SetX(autoSelectUnitIconObject.transform, battlePlayer.unitData[_unit].getWorldPos().x);
        if (autoSelectUnitIconSpriteObject != null)
        {
            autoSelectUnitIconSpriteObject.GetComponent<Animation>().Stop();
            autoSelectUnitIconSpriteObject.GetComponent<Animation>().Play("AutoSkillSelectOn");
            m_autoSKillTargetIconStartAnime = true;
        }
    }

    //進化前ボスAI用
    private bool checkNpcAutoSkillUse(int _unit, int _skillIndex)
    {
        if (m_autoNpcFlag == false)
        {
            return true;
        }
        // AI type 0 allows no skill, type 1 only the last skill, type 2 the last two, and type 3
        // or any other value allows every skill. For example, with 4 skills, type 2 allows indices
        // 2 and 3.
        if (m_autoNpcAiType == 0)
        {
            return false;
        }
        if (m_autoNpcAiType == 1)
        {
            int skillFlag;
            skillFlag = BattlePlayer.unitData[_unit].skillData.actionSkillList.Count - 1;
            if (_skillIndex >= skillFlag)
            {
                return true;
            }
            return false;
        }
        if (m_autoNpcAiType == 2)
        {
            int skillFlag;
            skillFlag = BattlePlayer.unitData[_unit].skillData.actionSkillList.Count - 2;
            if (_skillIndex >= skillFlag)
            {
                return true;
            }
            return false;
        }

        if (m_autoNpcAiType == 3)
        {
            return true;
        }

        return true;
    }

    /// <summary>
    /// True for PvP; checkGameModeRumble always returns false, so in practice this tests PvP only.
    /// </summary>
    private bool checkTargetEnemyPlayer()
    {
        if (checkGameModePvp() || checkGameModeRumble())
        {
            return true;
        }
        return false;
    }

    private bool checkGameModePvp()
    {
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// False when there is no enemy player object, so it can be called outside PvP.
    /// </summary>
    private bool checkPvPNpcMode()
    {
        if (battleEnemyPlayer == null)
        {
            return false;
        }
        if (battleEnemyPlayer.m_isNpc)
        {
            return true;
        }
        return false;
    }

    private bool checkGameModeRumble()
    {
        return false;
    }

    //skill target to puzzle pieces
    private gb2Puzzle._PZL_TYPE getSkillTargetType(masterDataManager.SKILL_TARGET_ATTRIBUTE _targetAttribute)
    {
        gb2Puzzle._PZL_TYPE ret = gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
        if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_FIRE) ret = gb2Puzzle._PZL_TYPE._PZL_TYPE_RED;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_WATER) ret = gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_THUNDER) ret = gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_LIGHT) ret = gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_DARK) ret = gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE;

        return ret;
    }
    //skill target to monster attribute
    private monsterMasterData.MONSTER_ATTRIBUTE getMonsterAttributeFromSkillTargetAttribute(masterDataManager.SKILL_TARGET_ATTRIBUTE _targetAttribute)
    {
        monsterMasterData.MONSTER_ATTRIBUTE ret = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
        if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_FIRE) ret = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_WATER) ret = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_THUNDER) ret = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_LIGHT) ret = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW;
        else if (_targetAttribute == masterDataManager.SKILL_TARGET_ATTRIBUTE.SKILL_TARGET_ATTRIBUTE_DARK) ret = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE;

        return ret;
    }

    /*!
     * @brief イベントで倒した、モンスターのカテゴリID取得
     */
    public int PlayExtraEpisodeMonsterCategoryId
    {
        get { return m_playExtraEpisodeMonsterCategoryId; }
    }

    //エキストラデバフメイン
    private bool extraDebuffMain()
    {
        bool ret = false;

        switch (m_seqExtraDebuff)
        {
            case _SEQ_EXTRA_DEBUFF.INIT:
                bool exitBuff = false;

                // Multiplayer skips the search, so no unit is marked and the sequence goes
                // straight to END.
                if (GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI)
                {
                    for (int i = 0; i < BattlePlayer.unitData.Length; i++)
                    {
                        // A unit qualifies when any enemy's extra-debuff AI accepts the unit's
                        // base category id.
                        if (checkEnemyExtraDebuff(BattlePlayer.unitData[i].monsterBaseCategoryID))
                        {
                            BattlePlayer.unitData[i].extraDebuffSuccess = true;
                            exitBuff = true;
                        }
                    }
                }

                if (exitBuff)
                {
                    m_extraDebuffWait = TIME_EFFECT_PARTICLE_REACH;
                    m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.START_WAIT;
                }
                else
                {
                    m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.END;
                }
                break;

            case _SEQ_EXTRA_DEBUFF.START_WAIT:
                // The wait steps check the timer before decrementing it, so each change of state
                // happens on the frame after the timer reaches zero or below.
                if (m_extraDebuffWait <= 0f)
                {
                    m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.UNIT_START_EFFECT_INIT;
                }
                m_extraDebuffWait -= Time.deltaTime;
                break;

            case _SEQ_EXTRA_DEBUFF.UNIT_START_EFFECT_INIT:
                for (int i = 0; i < BattlePlayer.unitData.Length; i++)
                {
                    if (BattlePlayer.unitData[i].extraDebuffSuccess)
                    {
                        BattlePlayer.unitData[i].unitFullObj.SetActive(true);
                        // The unit's full-body object is shown and lifted 120 units while its base
                        // object shrinks to zero, swapping the normal sprite for the large one;
                        // the piece condition effects are hidden at the same time.
                        BattlePlayer.unitData[i].setMonsterScale(0f, 1f, 0);

                        iTween.ScaleTo(BattlePlayer.unitData[i].unitBaseObj, iTween.Hash("x", 0f, "y", 0f, "time", 0.05f, "islocal", true, "easetype", iTween.EaseType.linear));
                        iTween.MoveTo(BattlePlayer.unitData[i].unitFullObj, iTween.Hash("y", 120f, "islocal", true, "time", 0.05f, "easetype", iTween.EaseType.linear));
                    }
                }

                dispOutPieceConditionEffectAll(true);

                m_extraDebuffWait = TIME_EFFECT_PARTICLE_DELAY;
                m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.UNIT_START_EFFECT;
                break;

            case _SEQ_EXTRA_DEBUFF.UNIT_START_EFFECT:
                if (m_extraDebuffWait <= 0f)
                {
                    for (int i = 0; i < BattlePlayer.unitData.Length; i++)
                    {
                        if (BattlePlayer.unitData[i].extraDebuffSuccess)
                        {
                            loadEffectDataParticle(unitExtraDebuffEffectObject, BattlePlayer.unitData[i].unitFullObj.transform.position.x, BattlePlayer.unitData[i].unitFullObj.transform.position.y, 2f);
                        }
                    }

                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_SIGN_KIN);

                    // After the unit particles and sound, a 0.3 second pause comes before the
                    // enemy reaction.
                    m_extraDebuffWait = 0.3f;
                    m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.UNIT_EFFECT_WAIT;
                }
                m_extraDebuffWait -= Time.deltaTime;
                break;

            case _SEQ_EXTRA_DEBUFF.UNIT_EFFECT_WAIT:
                if (m_extraDebuffWait <= 0f)
                {
                   m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.ENEMY_EFFECT_INIT;
                }
                m_extraDebuffWait -= Time.deltaTime;
                break;

            case _SEQ_EXTRA_DEBUFF.ENEMY_EFFECT_INIT:
                for (int i = 0; i < enemyList.Count; i++)
                {
                    // Only enemies that report themselves as extra-debuff targets get the
                    // damage-up effect and updateExtraDebuff; the sound and description box play
                    // either way.
                    if (enemyList[i].checkTargetExtraDebuff())
                    {
                        loadEffectDataParticle(damageUpEffectPrefab, enemyList[i].getWorldPos().x, enemyList[i].getWorldPos().y, 2f);
                        enemyList[i].updateExtraDebuff();
                    }
                }
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_DAMAGE);

                setInstantDescriptionBox(_TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_EXTRA_DEBUFF);

                m_extraDebuffWait = 1f;
                m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.ENEMY_EFFECT;
                break;

            case _SEQ_EXTRA_DEBUFF.ENEMY_EFFECT:
                if (m_extraDebuffWait <= 0f)
                {
                    m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.UNIT_END_EFFECT_INIT;
                }
                m_extraDebuffWait -= Time.deltaTime;
                break;

            case _SEQ_EXTRA_DEBUFF.UNIT_END_EFFECT_INIT:
                for (int i = 0; i < BattlePlayer.unitData.Length; i++)
                {
                    if (BattlePlayer.unitData[i].extraDebuffSuccess)
                    {
                        // Stops any running tween on the unit before the reverse animation, so the
                        // restore does not fight a leftover tween.
                        iTween.Stop(BattlePlayer.unitData[i].obj);

                        BattlePlayer.unitData[i].setMonsterScale(1f, 0f, 0);
                        iTween.ScaleTo(BattlePlayer.unitData[i].unitBaseObj, iTween.Hash("x", 1f, "y", 1f, "time", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.linear));
                        iTween.MoveTo(BattlePlayer.unitData[i].unitFullObj, iTween.Hash("y", 0f, "islocal", true, "time", 0.05f, "easetype", iTween.EaseType.linear));
                    }
                }

                m_extraDebuffWait = 0.5f;
                m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.UNIT_END_EFFECT;
                break;

            case _SEQ_EXTRA_DEBUFF.UNIT_END_EFFECT:
                if (m_extraDebuffWait <= 0f)
                {
                    for (int i = 0; i < BattlePlayer.unitData.Length; i++)
                    {
                        if (BattlePlayer.unitData[i].extraDebuffSuccess)
                        {
                            iTween.Stop(BattlePlayer.unitData[i].unitFullObj);
                            BattlePlayer.unitData[i].unitFullObj.SetActive(false);
                            // Clearing extraDebuffSuccess is required so that units do not stay
                            // marked when the sequence runs again from INIT.
                            BattlePlayer.unitData[i].extraDebuffSuccess = false;
                        }
                    }

                    dispInPieceConditionEffectAll(true);
                    m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.END;
                }
                m_extraDebuffWait -= Time.deltaTime;
                break;

            // The machine stays in END and keeps returning true until m_seqExtraDebuff is set to
            // another state.
            case _SEQ_EXTRA_DEBUFF.END:
                ret = true;
                break;
        }

        return ret;
    }

    //エキストラデバフ判定
    private bool checkEnemyExtraDebuff(int _monsterCategoryId)
    {
        bool ret = false;

        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].checkExtraDebuffAI(_monsterCategoryId))
            {
                ret = true;
            }
        }

        return ret;
    }
}
