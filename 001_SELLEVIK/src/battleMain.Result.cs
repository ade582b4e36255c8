/*
 * Runs the end-of-battle result flow as a per-frame state machine: each call to resultMain runs
 * the case chosen by mSubSeq, then counts the shared resultWaitTime timer down by the frame time.
 * A clear or a retire leads to building one APIAccessParameter from the battle's counters, unit
 * data and stage master data, and sending it through the multiplayer request in multi mode or
 * through APIAgent otherwise. Later states fade to a story window, show the stage-clear, tips,
 * score-drop or stage-save screens, and end with gameEnd. Waiting states do nothing; the flow
 * moves on only when a timer runs out or a UI or network callback writes a new mSubSeq.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;


public partial class battleMain : MonoBehaviour
{
    /// <summary>
    /// Meant to be called once per frame while the game-end sequence is active; mSubSeq must
    /// already hold an entry state such as _RETIRE or _GAME_CLEAR_INIT, since no case here enters
    /// them.
    /// </summary>
    private void resultMain()
    {
        // Only one case runs per call, so a chain like _RETIRE to _RETIRE_LOBI_STOP_INIT to
        // _GAME_RESULT_CONNECT_INIT takes at least three calls.
        switch (mSubSeq) {
            // Retire entry: shuts the unit skill info and monster info views and marks the result
            // as a retire, so the result request later takes its non-win branch.
            case _SUB_SEQ_GAME_END._RETIRE:
            {
                closeUintSkillInfo();
                m_canViewMonsterInfoFlg = false;
                resultState = _RESULT_STATE._RESULT_STATE_RETIRE;
                mSubSeq = _SUB_SEQ_GAME_END._RETIRE_LOBI_STOP_INIT;
                break;
            }
            // If a capture is running it is stopped first; the share modal is offered only when
            // the Lobi recording produced a movie, otherwise the flow goes straight to building
            // the result request.
            case _SUB_SEQ_GAME_END._RETIRE_LOBI_STOP_INIT:
            {
                if( RecWrapper.Instance.IsCapturing )
                {
                    //--------------------
                    //動画保存する場合は一旦録画終了
                    RecWrapper.Instance.StopRecoding();
                    // The modal's close callback is the only way out of _RETIRE_LOBI_STOP, so the
                    // result is not sent until the player closes the share dialog.
                    if( RecWrapper.Instance.IsLobiRec && RecWrapper.Instance.HasMovie ){
                        UIManager.ShowModal(
                                            "ModalLobiShare",
                                            null,
                                            ( Dictionary<string, object> x ) => 
                                            {
                                                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                                            }
                                            , false );
                        // Set after ShowModal, so the flow parks in the empty wait state until the
                        // callback above writes _GAME_RESULT_CONNECT_INIT.
                        mSubSeq = _SUB_SEQ_GAME_END._RETIRE_LOBI_STOP;
                    }else{
                        mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                    }
                }else{
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                }
                break;
            }
            // Idle state that only waits for the share modal callback.
            case _SUB_SEQ_GAME_END._RETIRE_LOBI_STOP:
            {
                //--------------------
                break;
            }
            // Clear entry: plays the stage-clear BGM, hides chat and chat-bubble controls, and
            // starts a 0.3 second pause before the clear effect.
            case _SUB_SEQ_GAME_END._GAME_CLEAR_INIT:
            {
                closeUintSkillInfo();
                m_canViewMonsterInfoFlg = false;
				GameSoundManager.Instance.playBGM(
												GameSoundManager._SOUND_BGM._SOUND_BGM_STAGE_CLEAR, 
												-1,
												0f,
												0f,
												true,
												false);
                // resultWaitTime is counted down at the end of this same call, so the pause begins
                // immediately; at 60 fps 0.3 seconds is about 18 frames.
                resultWaitTime = 0.3f;

                // Chat window, chat button and both bubble toggles are hidden and bubbles
                // disabled, so none of them remain over the result screens.
                closeChatWindow();
                setMultiChatButton(false);

                chatBubbleOffButton.SetActive(false);
                chatBubbleOnButton.SetActive(false);
                multiChatBubblesEnabled = false;

                mSubSeq = _SUB_SEQ_GAME_END._GAME_CLEAR_EFFECT_WAIT;
                break;
            }
            // Once the 0.3 second pause has run out, the clear object is shown and its effect is
            // restarted, then the flow waits for the effect's lifetime.
            case _SUB_SEQ_GAME_END._GAME_CLEAR_EFFECT_WAIT:
            {
                if (resultWaitTime <= 0f) {
                    resultClearObject.SetActive(true);
                    // Stop, Clear and Play restart the particle system from an empty state, so
                    // particles left from an earlier play are not shown.
                    resultClearObject.particleSystem.Stop();
                    resultClearObject.particleSystem.Clear();
                    resultClearObject.particleSystem.Play();
                    // Reuses the shared timer, so _GAME_CLEAR waits TIME_EFFECT_VALUE_LIFE seconds
                    // before reporting.
                    resultWaitTime = TIME_EFFECT_VALUE_LIFE;
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_CLEAR;
                }
                break;
            }
            // Every branch below sets a WIN result and moves to sending the result; multi mode
            // additionally hides the emotion button and closes the emotion menu first.
            case _SUB_SEQ_GAME_END._GAME_CLEAR:
            {
                if (resultWaitTime <= 0f) {
                    if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                        setMultiEmotionButton(false);
                        closeEmotionMenu(true);

                        if (battleMultiData.multiOffLineMode) {
                            resultState = _RESULT_STATE._RESULT_STATE_WIN;
                            mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                        } else if (battleMultiData.multiHost) {
                            resultState = _RESULT_STATE._RESULT_STATE_WIN;
                            mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                        } else {
                            resultState = _RESULT_STATE._RESULT_STATE_WIN;
                            mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                        }
                    } else {
                        resultState = _RESULT_STATE._RESULT_STATE_WIN;
                        mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                    }

                }
                break;
            }
            // Builds the whole result payload from scratch on each entry, including each retry
            // from _GAME_RESULT_CONNECT_RETRY, then sends it once and moves to the connect-wait
            // state.
            case _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT:
            {
                // Fields that a branch below does not set keep whatever default APIAccessParameter
                // gives them.
                APIAccessParameter apiPara = new APIAccessParameter();
                // 階数ごとの読み込み回数Dictionaryを設定(ゲーム進行状況送信用)
                apiPara.m_nWorldDungeonLoadCount = loadCount;

                // フレンドプレイフラグ
                apiPara.m_bWorldDungeonMultiFlg = false;

                // Fields up to the ranking block are filled the same way for single and multi
                // play.
                apiPara.m_nWorldDungeonBattleMaxDamage = maxDamage;
                // 蘇生継続回数があるか
                if( continueCount > 0 )
                {
                    // 階数ごとの蘇生継続回数Dictionaryを設定(ゲーム進行状況送信用)
                    apiPara.m_nWorldDungeonContinueList = new Dictionary<int, int>();
                    // Keys are 1-based floor numbers: floorContinueNum[0] goes under key 1,
                    // floorContinueNum[2] under key 3. The list is only sent when at least one
                    // continue happened.
                    for( int i = 0 ; i < floorContinueNum.Length ; i++ )
                    {
                        apiPara.m_nWorldDungeonContinueList.Add( ( i + 1 ), floorContinueNum[i] );
                    }
                }
                // 蘇生してないか
                if( continueCount == 0 )
                {
                    // 蘇生していないと1
                    apiPara.m_nWorldDungeonNoContinueFlg = 1;
                    // NoContinueFlg is the inverse of the count: 1 for zero continues, 0 for any
                    // other value. The same outcome is mirrored into GameManager.lobiNoContinue.
                    GameManager.instance.lobiNoContinue = true;
                }
                else
                {
                    // 蘇生していると0
                    apiPara.m_nWorldDungeonNoContinueFlg = 0;
                    GameManager.instance.lobiNoContinue = false;
                }
                // 自動進行回数があるか
                if( autoCount == 0 )
                {
                    // 自動進行してないと0
                    apiPara.m_nWorldDungeonAutoFlg = 0;
                }
                else
                {
                    // 自動進行していると1
                    apiPara.m_nWorldDungeonAutoFlg = 1;
                }
                // ゲームで使用したスキルDictionary=Dictionary<ユーザーモンスターID,Dictionary<ActionスキルID,使用数>>]
                apiPara.m_nWorldDungeonSkillCount = new Dictionary<int, Dictionary<int, int>>();
                // 各ユーザーモンスターの残りHpDictionary=Dictionary<ユーザーモンスターID,Hp>]
                apiPara.m_nWorldDungeonUnitHp = new Dictionary<int, int>();
                // 各ユーザーモンスターの最大HpDictionary=Dictionary<ユーザーモンスターID,Hp>]
                apiPara.m_nWorldDungeonUnitMaxHp = new Dictionary<int, int>();
                // Per unit, keyed by userMonsterID: a map of action skill id to use count, plus
                // current and maximum HP. Dictionary.Add throws on a repeated key, so each unit's
                // userMonsterID and each unit's action skill ids must be distinct.
                for (int i = 0; i < BattlePlayer.unitData.Length; i++) {
                    apiPara.m_nWorldDungeonSkillCount.Add(BattlePlayer.unitData[i].userMonsterID, new Dictionary<int, int>());
                    for (int j = 0; j < BattlePlayer.unitData[i].skillData.actionSkillList.Count; j++) {
                        apiPara.m_nWorldDungeonSkillCount[BattlePlayer.unitData[i].userMonsterID].Add(BattlePlayer.unitData[i].skillData.actionSkillList[j].actionSkillId,
                                                                                                      BattlePlayer.unitData[i].skillData.actionSkillList[j].actionSkillUseCount);
                    }
                    apiPara.m_nWorldDungeonUnitHp.Add(BattlePlayer.unitData[i].userMonsterID, BattlePlayer.unitData[i].unitHp);
                    apiPara.m_nWorldDungeonUnitMaxHp.Add(BattlePlayer.unitData[i].userMonsterID, BattlePlayer.unitData[i].unitMaxHp);
                }

                // スキルイベント貢献度Dictionary
                apiPara.m_nWorldDungeonSkillEventBonusPointDetail = new Dictionary<int, Dictionary<string, int>>();
                // One entry per index of eventSkillPatternSkillIdList, keyed by that index and not
                // by the skill id.
                for (int i = 0; i < eventSkillPatternSkillIdList.Count; i++) {
                    int skillId = eventSkillPatternSkillIdList[i];
                    int pointType = 0;
                    int skillPoint = 0;
                    // Defaults sent when nothing matches or the id is not positive: type 0, value
                    // 0, rate 100.
                    int skillBonusRate = 100;
                    if (skillId > 0) {
                        for (int j = 0; j < eventSkillPatternList.Count; j++) {
                            // Of all patterns the skill matches, the one with the highest
                            // _calcSkillPoint wins; the strict > keeps the first on a tie. For
                            // matching patterns worth 30 and 50 the entry gets value 50.
                            if (Singleton<MonsterManager>.Instance.CheckSamePattern(skillId, eventSkillPatternList[j])) {
                                if (_calcSkillPoint(skillId, eventSkillPatternList[j]) > skillPoint) {
                                    skillPoint = _calcSkillPoint(skillId, eventSkillPatternList[j]);
                                    // Rate and type are looked up from the skill id only, so they
                                    // are the same whichever matching pattern wins.
                                    skillBonusRate = _getBonusRate(skillId);
                                    pointType = _getBonusType(skillId);
                                }
                            }
                        }
                    }
                    // Each detail map always has exactly the keys "type", "value" and "rate".
                    Dictionary<string, int> detailDic = new Dictionary<string, int>();
                    detailDic.Add("type", pointType);
                    detailDic.Add("value", skillPoint);
                    detailDic.Add("rate", skillBonusRate);
                    apiPara.m_nWorldDungeonSkillEventBonusPointDetail.Add(i, detailDic);
                }
                // 毒状態で失われたコマ数
                apiPara.m_nWorldDungeonPoisonPieceNum = poisonDeletePieceCount;
                // 麻痺状態で失われたコマ数
                apiPara.m_nWorldDungeonParalysisPieceNum = paralysisNumDeletePieceCount;
                // 洗脳状態で失われたコマ数
                apiPara.m_nWorldDungeonConfusionPieceNum = brainwashingNumDeletePieceCount;
                // 回復スキルの利用回数
                apiPara.m_nWorldDungeonRecoverSkillCount = recoverSkillCount;
                // コアブレイクが行われたコマ数
                apiPara.m_nWorldDungeonAllCoreBreakPieceCount = allCoreBreakPieceCount;
                // 全てのコマをリフレッシュした回数
                apiPara.m_nWorldDungeonAllRefreshPieceCount = allRefreshPieceCount;
                // ユーザーモンスター解放状況Dictionary=Dictionary<ユーザーモンスターID,解放段>]
                apiPara.m_nWorldDungeonUnlockSecretAbilityStepLog = new Dictionary<int, int>();
                // Awakening step log per unit, keyed by userMonsterID, is sent for every result.
                for (int i = 0; i < BattlePlayer.unitData.Length; i++) {
                    apiPara.m_nWorldDungeonUnlockSecretAbilityStepLog.Add(BattlePlayer.unitData[i].userMonsterID, BattlePlayer.unitData[i].skillData.arousalAbilityStepLog);
                }

                //ステージが報告対象の上でゲーム進行詳細送信対象か
                if( masterDataManager.Instance.battleData.battleInfo.SendLog ){
                    // パーティ情報Dictionary
                    apiPara.m_nWorldDungeonPartyInfo = new Dictionary<int, Dictionary<string, int>>();
                    // Party and enemy details below are only attached when the stage's
                    // battleInfo.SendLog is set.
                    for( int i = 0 ; i < BattlePlayer.unitData.Length ; i++ )
                    {
                        int userMonsterId = BattlePlayer.unitData[i].userMonsterID;
                        apiPara.m_nWorldDungeonPartyInfo.Add( userMonsterId, new Dictionary<string, int>() );

                        // Base HP and attack, not the current values sent in
                        // m_nWorldDungeonUnitHp.
                        apiPara.m_nWorldDungeonPartyInfo[userMonsterId].Add("Hp", BattlePlayer.unitData[i].baseHp );
                        apiPara.m_nWorldDungeonPartyInfo[userMonsterId].Add("Attack", BattlePlayer.unitData[i].baseAttack );

                        for( int j = 0 ; j < BattlePlayer.unitData[i].skillData.actionSkillList.Count ; j++ )
                        {
                            // Keys are "Skill" followed by the action skill id, with the skill's
                            // Point as value; Add throws if one unit has the same action skill id
                            // twice.
                            apiPara.m_nWorldDungeonPartyInfo[userMonsterId].Add( "Skill" + BattlePlayer.unitData[i].skillData.actionSkillList[j].actionSkillId, BattlePlayer.unitData[i].skillData.actionSkillList[j].actionSkillData.Point );
                        }

                        for( int j = 0 ; j < BattlePlayer.unitData[i].skillData.abilityList.Count ; j++ )
                        {
                            // Abilities are checked first, so when a unit has the same autoSkillId
                            // more than once only the first ability's EffectValue is kept.
                            if( apiPara.m_nWorldDungeonPartyInfo[userMonsterId].ContainsKey( "Ability" + BattlePlayer.unitData[i].skillData.abilityList[j].autoSkillId ) == false )
                            {
                                apiPara.m_nWorldDungeonPartyInfo[userMonsterId].Add( "Ability" + BattlePlayer.unitData[i].skillData.abilityList[j].autoSkillId, BattlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.EffectValue );
                            }
                        }
                    }

                    // エネミー情報Dictionary
                    apiPara.m_nWorldDungeonEnemyInfo = new Dictionary<int, Dictionary<string, int>>();
                    // Enemies are keyed by their index in battleEnemyLists; the master field
                    // Deffence is sent under the key "Defense".
                    for( int i = 0 ; i < masterDataManager.Instance.battleData.battleEnemyLists.Length ; i++ )
                    {
                        apiPara.m_nWorldDungeonEnemyInfo.Add( i, new Dictionary<string, int>() );

                        apiPara.m_nWorldDungeonEnemyInfo[i].Add("Hp", masterDataManager.Instance.battleData.battleEnemyLists[i].Hp );
                        apiPara.m_nWorldDungeonEnemyInfo[i].Add("Attack", masterDataManager.Instance.battleData.battleEnemyLists[i].Attack );
                        apiPara.m_nWorldDungeonEnemyInfo[i].Add("Defense", masterDataManager.Instance.battleData.battleEnemyLists[i].Deffence );
                    }

                    //当ステージでは０指定
                    apiPara.m_nWorldDungeonStoneMoveFlg = 0;
                    // Flag is 1 only when m_stoneMoveFlg is set during the battle, otherwise the 0
                    // above is sent.
                    if (m_stoneMoveFlg ) {
                        //当ステージでは１指定
                        apiPara.m_nWorldDungeonStoneMoveFlg = 1;
                    }
                    // クリア時ターンカウント
                    apiPara.m_nWorldDungeonClearTurnNum = turnCount;
                    // The seed is 0 outside multi mode; in multi mode it is the shared
                    // multiRandSeed.
                    apiPara.m_nWorldDungeonSeed = 0;
                    if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI)
                    {
                        apiPara.m_nWorldDungeonSeed = battleMultiData.multiRandSeed;
                    }
                }

                // ランキング送信対象かどうか
                {
                    // Score result data is attached only when the world stage master entry exists
                    // and has ranking turned on; a missing entry just skips it.
                    WorldStageMasterData worldStage = masterDataManager.Instance.getWorldStageMasterData( GameManager.instance.SelectDungeonId );
                    if( ( null != worldStage ) && ( worldStage.RankingStatus == WorldStageMasterData.RANKING_STATUS.RANKING_ON ) ) {
                        Dictionary<string, System.Object> resultData = getScoreResultData();
                        apiPara.m_parameterDictionary = resultData;
                    }
                }

                // ステージ進行保存情報の初期化
                apiPara.m_nWorldDungeonStageSaveSend = false;
                // -1 means no boss HP is reported; only the single-play loss branch can replace
                // it, when checkBossHpSend allows.
                apiPara.m_nWorldDungeonStageSaveBossHp = -1;
                // 今回抽選で取ったコラボエピソードのモンスターのカテゴリID（抽選対象外ならば０）
                apiPara.m_nWorldDungeonPlayExtraEpisodeMonsterCategoryId = 0;

                // Multi branch: the result goes through MultiplayerSystem with delegate callbacks
                // instead of APIAgent.
                if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI)
                {
                    // フレンドプレイフラグ
                    apiPara.m_bWorldDungeonMultiFlg = true;
                    apiPara.m_nWorldDungeonIdForResult = GameManager.instance.SelectDungeonId;

                    // フレンドマルチ専用の蘇生回数
                    {
                        // The continue list is built here with the same 1-based floor keys as in
                        // the shared section.
                        if(continueCount > 0)
                        {
                            // 階数ごとの蘇生継続回数Dictionaryを設定(ゲーム進行状況送信用)
                            apiPara.m_nWorldDungeonContinueList = new Dictionary<int, int>();
                            for(int i = 0; i < floorContinueNum.Length; i++)
                            {
                                apiPara.m_nWorldDungeonContinueList.Add((i + 1), floorContinueNum[i]);
                            }
                        }
                    }

                    // 招待プレイで、ゲストがシングルモードの場合のみ報告する値
                    if (!battleMultiData.multiHost && battleMultiData.multiOffLineMode && battleMultiData.multiGuestCostPayment)
                    {
                        // 招待プレイゲストがシングルモードで行ったことを示す値
                        apiPara.m_nWorldDungeonGuestSingleMode = 1;
                    }

                    // Score summary sent for both wins and losses in multi mode: all-unit-skill
                    // flag as 0 or 1 plus four counters.
                    Dictionary<string, int> workAPIData = new Dictionary<string, int>();
                    workAPIData.Add("unitSkillFlg", unitSkillAllFlag ? 1 : 0);
                    workAPIData.Add("unitSkillMaxPieceCount", unitSkillMaxPieceCount );
                    workAPIData.Add("coreBreakMaxPieceCount", coreBreakMaxPieceCount );
                    workAPIData.Add("refreshMaxPieceCount", refreshMaxPieceCount );
                    workAPIData.Add("skillEventBonusPoint", skillEventBonusPoint);

                    apiPara.m_nWorldScoreData = workAPIData;

                    // Anything other than WIN, including a retire, is sent as a loss below.
                    if (resultState == _RESULT_STATE._RESULT_STATE_WIN) {
                        //クリア結果通知を呼ぶ
                        GameManager.instance.lobiGameResult = GameManager.GAME_BATTLE_RESULT.GAME_BATTLE_RESULT_WIN;
                        apiPara.m_nWorldDungeonBattleResult = 1;
                        // Border flag is 1 when the clear took no more turns than ClearBorderTurn:
                        // 12 turns against a border of 15 gives 1, 16 gives 0.
                        if (turnCount <= masterDataManager.Instance.battleData.battleInfo.ClearBorderTurn) {
                            apiPara.m_nWorldDungeonClearBorderTurnFlg = 1;
                        } else {
                            apiPara.m_nWorldDungeonClearBorderTurnFlg = 0;
                        }
                        // Unhurt means no unit died during the battle; the result is also kept in
                        // GameManager.lobiUnhurt.
                        if (deadCount == 0) {
                            apiPara.m_nWorldDungeonUnhurtFlg = 1;
                            GameManager.instance.lobiUnhurt = true;
                        } else {
                            apiPara.m_nWorldDungeonUnhurtFlg = 0;
                            GameManager.instance.lobiUnhurt = false;
                        }
                        // Escaped enemy entries are copied into a new array only when there are
                        // any; with none the field is left unset.
                        int enemyEscapeNum = enemyEscapeList.Count;
                        if (enemyEscapeNum > 0) {
                            apiPara.m_naWorldDungeonNervous = new int[enemyEscapeNum];
                            for (int i = 0; i < enemyEscapeNum; i++) {
                                apiPara.m_naWorldDungeonNervous[i] = enemyEscapeList[i];
                            }
                        }
                        // ユーザーモンスター解放状況Dictionary=Dictionary<ユーザーモンスターID,解放状態>
                        apiPara.m_nWorldDungeonUnlockSecretAbility = new Dictionary<int, int>();
                        // Only units that learned their awakening ability during this battle are
                        // listed, as userMonsterID to arousalAbilityId.
                        for (int i = 0; i < BattlePlayer.unitData.Length; i++) {
                            if (BattlePlayer.unitData[i].skillData.arousalAbilityLearn == true) {
                                apiPara.m_nWorldDungeonUnlockSecretAbility.Add(BattlePlayer.unitData[i].userMonsterID, BattlePlayer.unitData[i].skillData.arousalAbilityId);
                            }
                        }
                        // On a win the reached floor is stageNo itself, while a loss below reports
                        // stageNo + 1: stageNo 2 gives 2 on a win and 3 on a loss.
                        apiPara.m_nWorldDungeonBattleFloorReached = stageNo;
                        apiPara.m_nWorldDungeonFinalWaveTurnCount = finalWaveTurnCount;

                        // ゲーム進行状況に加算されたダメージの総量
                        apiPara.m_nWorldDungeonUnitTotalDamage = getUnitTotalDamage();

                    //ステージ進行の保存
                        if (battleMultiData.multiHost) {
                            // Only the host advances the map path; map type 2 goes to the tower
                            // map manager, every other type to the world map manager.
                            int mapType = WorldQuestData.getMapTypeFromStage(GameManager.instance.SelectDungeonId);
                            if (mapType == 2)
                            {
                                TowerMapDataManager.Instance.AdvancePathForStageID(GameManager.instance.SelectDungeonId);
                            }
                            else
                            {
                                WorldMapDataManager.Instance.AdvancePathForStageID(GameManager.instance.SelectDungeonId);
                            }
                        }
                    } else {
                        //リタイア or ゲームオーバーの通知を呼ぶ
                        apiPara.m_nWorldDungeonBattleResult = 0;
                        // Result code 0 is a game over; 2 replaces it when the retire came from
                        // the menu flag.
                        if (m_menuRetireFlg == true) {
                            apiPara.m_nWorldDungeonBattleResult = 2;
                        }
                        apiPara.m_nWorldDungeonClearBorderTurnFlg = 0;
                        apiPara.m_nWorldDungeonUnhurtFlg = 0;
                        apiPara.m_nWorldDungeonBattleFloorReached = stageNo + 1;
                    }

                    // Both callbacks ignore the response text and hand off to the same success and
                    // error handlers that APIAgent uses in the single-play branch.
                    MultiplayerSystem.Game.requestResult(
                            apiPara,
                            delegate(string response)
                            {
                                resultConnectSuccess();
                            },
                            delegate(string response)
                            {
                                resultConnectError();
                            }
                        );
                }
                else
                {
                    // 戦闘の最大コンボ数
                    apiPara.m_nWorldDungeonBattleMaxCombo = maxCombo;

                    // Single-play branch: adds the max combo, the stage id and the solo flag, and
                    // sends through APIAgent.
                    apiPara.m_nWorldDungeonIdForResult = GameManager.instance.SelectDungeonId;

                    // Solo flag is true only when checkSingleAdventStage accepts the selected
                    // stage.
                    if (checkSingleAdventStage(GameManager.instance.SelectDungeonId) == true) {
                        apiPara.m_nWorldDungeonSoloFlag = true;
                    } else {
                        apiPara.m_nWorldDungeonSoloFlag = false;
                    }

                    // スコアイベント
                    if (checkScoreEventStage(GameManager.instance.SelectDungeonId))
                    {
                    }

                    // ステージ進行保存情報
                    if ( masterDataManager.Instance.battleData.battleInfo.StageSave == 1 )
                    {
                        // Marks the stage-save fields as sent whenever the stage has StageSave set
                        // to 1, win or lose.
                        apiPara.m_nWorldDungeonStageSaveSend = true;
                    }

                    if (resultState == _RESULT_STATE._RESULT_STATE_WIN) {
                        //クリア結果通知を呼ぶ
                        GameManager.instance.lobiGameResult = GameManager.GAME_BATTLE_RESULT.GAME_BATTLE_RESULT_WIN;

                        // ランキング対象ステージのスコア情報
                        WorldStageMasterData stageData = masterDataManager.Instance.getWorldStageMasterData(GameManager.instance.SelectDungeonId);
                        // Full score data is built only for stages whose master Type is 2, in
                        // normal game mode; every other win sends the five-key summary.
                        if (stageData != null && stageData.Type == 2 && GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_NORMAL) {
                            // Ranking request data is prepared in RankingManager with fixed
                            // arguments and the weather poison ratio, then read back from its
                            // RequestData.
                            RankingManager.Instance.SetupRequestData(GameManager.instance.SelectDungeonId, 7, new int[] { 1 }, 1, m_weatherPoisonDamageRatio, 1, 5, 5, null);
                            apiPara.m_RankingRequestData = RankingManager.Instance.RequestData;
                            // Total score comes from GameManager.AdventQuestTotalScore using
                            // combos, turns, floor count, continues, no-death, all-unit-skill and
                            // all-pieces-deleted state; it is sent under "score" next to the
                            // inputs.
                            int totalScore = GameManager.AdventQuestTotalScore(totalCombo, turnCount, masterDataManager.Instance.battleData.battleInfo.FloorMax, continueCount, deadCount == 0, unitSkillAllFlag, pieceAllDeleteFlag);

                            Dictionary<string, int> scoreData = new Dictionary<string, int>();
                            scoreData.Add("totalCombo", totalCombo);
                            scoreData.Add("totalTurn", turnCount);
                            scoreData.Add("totalContinue", continueCount);
                            scoreData.Add("noMonsterDead", deadCount == 0 ? 1 : 0);
                            scoreData.Add("unitSkillFlg", unitSkillAllFlag ? 1 : 0);
                            scoreData.Add("coreBreakMaxPieceCount", coreBreakMaxPieceCount);
                            scoreData.Add("refreshMaxPieceCount", refreshMaxPieceCount);
                            scoreData.Add("skillEventBonusPoint", skillEventBonusPoint);
                            scoreData.Add("unitSkillMaxPieceCount", unitSkillMaxPieceCount);
                            scoreData.Add("allPieceDeleteFlg", pieceAllDeleteFlag ? 1 : 0);
                            scoreData.Add("score", totalScore);
                            apiPara.m_nWorldScoreData = scoreData;
                        } else {
                            Dictionary<string, int> scoreData = new Dictionary<string, int>();
                            scoreData.Add("unitSkillFlg", unitSkillAllFlag ? 1 : 0);
                            scoreData.Add("coreBreakMaxPieceCount", coreBreakMaxPieceCount);
                            scoreData.Add("refreshMaxPieceCount", refreshMaxPieceCount);
                            scoreData.Add("skillEventBonusPoint", skillEventBonusPoint);
                            scoreData.Add("unitSkillMaxPieceCount", unitSkillMaxPieceCount);
                            apiPara.m_nWorldScoreData = scoreData;
                        }

                        // Win fields below match the multi branch: result 1, border-turn flag,
                        // unhurt flag, escape list, learned awakening abilities, reached floor and
                        // final wave turns.
                        apiPara.m_nWorldDungeonBattleResult = 1;
                        if (turnCount <= masterDataManager.Instance.battleData.battleInfo.ClearBorderTurn) {
                            apiPara.m_nWorldDungeonClearBorderTurnFlg = 1;
                        } else {
                            apiPara.m_nWorldDungeonClearBorderTurnFlg = 0;
                        }
                        if (deadCount == 0) {
                            apiPara.m_nWorldDungeonUnhurtFlg = 1;
                            GameManager.instance.lobiUnhurt = true;
                        } else {
                            apiPara.m_nWorldDungeonUnhurtFlg = 0;
                            GameManager.instance.lobiUnhurt = false;
                        }
                        int enemyEscapeNum = enemyEscapeList.Count;
                        if (enemyEscapeNum > 0) {
                            apiPara.m_naWorldDungeonNervous = new int[enemyEscapeNum];
                            for (int i = 0; i < enemyEscapeNum; i++) {
                                apiPara.m_naWorldDungeonNervous[i] = enemyEscapeList[i];
                            }
                        }
                        // ユーザーモンスター解放状況Dictionary=Dictionary<ユーザーモンスターID,解放状態>
                        apiPara.m_nWorldDungeonUnlockSecretAbility = new Dictionary<int, int>();
                        for (int i = 0; i < BattlePlayer.unitData.Length; i++) {
                            if (BattlePlayer.unitData[i].skillData.arousalAbilityLearn == true) {
                                apiPara.m_nWorldDungeonUnlockSecretAbility.Add(BattlePlayer.unitData[i].userMonsterID, BattlePlayer.unitData[i].skillData.arousalAbilityId);
                            }
                        }
                        apiPara.m_nWorldDungeonBattleFloorReached = stageNo;
                        apiPara.m_nWorldDungeonFinalWaveTurnCount = finalWaveTurnCount;

                        // ゲーム進行状況に加算されたダメージの総量
                        apiPara.m_nWorldDungeonUnitTotalDamage = getUnitTotalDamage();

                        // 配信イベントエピソードで参加しているコラボエピソードのモンスターのカテゴリID（抽選対象外ならば０）
                        apiPara.m_nWorldDungeonPlayExtraEpisodeMonsterCategoryId = m_playExtraEpisodeMonsterCategoryId;

                        // In single play the map path is advanced on every win, with the same
                        // tower and world split by map type 2.
                        int mapType = WorldQuestData.getMapTypeFromStage(GameManager.instance.SelectDungeonId);
                        if (mapType == 2)
                        {
                            TowerMapDataManager.Instance.AdvancePathForStageID(GameManager.instance.SelectDungeonId);
                        }
                        else
                        {
                            WorldMapDataManager.Instance.AdvancePathForStageID(GameManager.instance.SelectDungeonId);
                        }
                    } else {
                        //リタイア or ゲームオーバーの通知を呼ぶ
                        apiPara.m_nWorldDungeonBattleResult = 0;
                        if (m_menuRetireFlg == true) {
                            apiPara.m_nWorldDungeonBattleResult = 2;
                        }
                        apiPara.m_nWorldDungeonClearBorderTurnFlg = 0;
                        apiPara.m_nWorldDungeonUnhurtFlg = 0;
                        apiPara.m_nWorldDungeonBattleFloorReached = stageNo + 1;

                        // Losses send the five-key score summary used in multi mode.
                        Dictionary<string, int> workAPIData = new Dictionary<string, int>();
                        workAPIData.Add("unitSkillFlg", unitSkillAllFlag ? 1 : 0);
                        workAPIData.Add("unitSkillMaxPieceCount", unitSkillMaxPieceCount );
                        workAPIData.Add("coreBreakMaxPieceCount", coreBreakMaxPieceCount );
                        workAPIData.Add("refreshMaxPieceCount", refreshMaxPieceCount );
                        workAPIData.Add("skillEventBonusPoint", skillEventBonusPoint);
                        apiPara.m_nWorldScoreData = workAPIData;

                        // ステージ進行保存情報
                        if( masterDataManager.Instance.battleData.battleInfo.StageSave == 1 )
                        {
                            // Saved stage progress from getStageAgainInfo is attached on a loss,
                            // and boss HP only when checkBossHpSend is true.
                            apiPara.m_nWorldDungeonStageSaveInfo = getStageAgainInfo();
                            if( checkBossHpSend() == true )
                            {
                                apiPara.m_nWorldDungeonStageSaveBossHp = m_stageSaveBossHp;
                            }
                            // This flag later decides the tips window and routes its callback to
                            // the stage-save info screen.
                            m_stageSaveResultInfo = true;
                        }
                    }

                    // ゲーム進行状況とスコアを送信
                    APIAgent.Instance.Access
                        ( APIAccessId.ID.WORLD_DUNGEON_RESULT
                        , this
                        , "resultConnectSuccess"
                        , "resultConnectError"
                        , apiPara
                        , false
                        );
                }
                // Set after the request starts in both branches; from here the flow only moves
                // when code outside this switch changes mSubSeq.
                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT;
                break;
            }
            // Idle until the result request completes; no case in this method leaves this state.
            case _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT:
            {
                //result通信終了待ち
                break;
            }
            // Retry goes back to the build state, so the payload is rebuilt from current values
            // and sent again.
            case _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_RETRY:
            {
                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
                break;
            }
            // Pause before the stage-clear modal; a timer already at 0 moves on next call.
            case _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_WAIT:
            {
                if (resultWaitTime <= 0f) {
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_INIT;
                }
                break;
            }
            // Waits for the host's result: the stand-by indicator appears only after
            // resultWaitTime runs out and is hidden again as soon as the host reports success.
            case _SUB_SEQ_GAME_END._GAME_RESULT_MULTI_CONNECT_STAND_BY:
            {
                if (resultWaitTime <= 0f) {
                    multiUserStandByObject.SetActive(true);
                }
                if (MultiplayerSystem.Game.isHostSendResultSuccess()) {
                    multiUserStandByObject.SetActive(false);
                    // A 0.5 second pause in _GAME_RESULT_CONNECT_WAIT before the score modal.
                    resultWaitTime = 0.5f;
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_WAIT;
                }
                break;
            }
            // Starts a fade to black: the clear effect is hidden and the overlay sprite is set to
            // black at alpha 0.
            case _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEOUT_INIT:
            {
                resultClearObject.SetActive(false);

                encountFadeOutAlpha = 0f;
                encountFadeOutSprite.color = Util.convertColor(0, 0, 0, 0);
                encountFadeOutSprite.alpha = encountFadeOutAlpha;
                encountFadeOutObject.SetActive(true);
                // Frame counter for the fade-out; alpha grows by 0.01 per frame, so it reaches 1
                // after 100 frames.
                encountFadeOutCount = 100f;
                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEOUT;
                break;
            }
            case _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEOUT:
            {
                encountFadeOutAlpha += 0.01f;
                if (encountFadeOutAlpha >= 1f) {
                    encountFadeOutAlpha = 1f;
                }
                encountFadeOutSprite.alpha = encountFadeOutAlpha;
                // The count is tested before it is decremented, so with a start of 100 the
                // fade-out lasts 101 calls before the 1.8 second pause is set.
                if (encountFadeOutCount <= 0f) {
                    resultWaitTime = 1.8f;
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEIN_INIT;
                }
                encountFadeOutCount--;
                break;
            }
            case _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEIN_INIT:
            {
                // After the 1.8 seconds of black, the story is set up and the stage's own BGM id,
                // loop and start settings are played before the fade-in.
                if (resultWaitTime <= 0f) {
                    storyInit();
                    GameSoundManager.Instance.playBGM(
                                                    GameSoundManager._SOUND_BGM._SOUND_BGM_BATTLE, 
                                                    masterDataManager.Instance.battleData.battleInfo.BgmId, 
                                                    masterDataManager.Instance.battleData.battleInfo.BgmLoop, 
                                                    masterDataManager.Instance.battleData.battleInfo.BgmStart,
                                                    true,
                                                    true);

                    encountFadeOutAlpha = 1f;
                    encountFadeOutSprite.alpha = encountFadeOutAlpha;
                    // Fade-in runs 81 calls; alpha drops 0.013 per frame from 1, so it is clamped
                    // at 0 from about the 77th frame.
                    encountFadeOutCount = 80f;
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEIN;
                }
                break;
            }
            case _SUB_SEQ_GAME_END._GAME_RESULT_STORY_FADEIN:
            {
                encountFadeOutAlpha -= 0.013f;
                if (encountFadeOutAlpha <= 0f) {
                    encountFadeOutAlpha = 0f;
                }
                encountFadeOutSprite.alpha = encountFadeOutAlpha;
                if (encountFadeOutCount <= 0f) {
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_STORY_INIT;
                }
                encountFadeOutCount--;
                break;
            }
            // Shows the story animation window; its close callback plays the no-fanfare clear BGM
            // and moves on to the score screen.
            case _SUB_SEQ_GAME_END._GAME_RESULT_STORY_INIT:
            {

                Dictionary<string, object> arg = new Dictionary<string, object>();

                UIManager.ShowCommonWindow( 
	                                        "WindowStoryAnimation", 
                                            arg, 
                                            ( Dictionary<string, object> result ) => 
                                            {
                                                GameSoundManager.Instance.playBGM(
                                                                                    GameSoundManager._SOUND_BGM._SOUND_BGM_STAGE_CLEAR_NO_FANFARE,
                                                                                    -1,
                                                                                    0F,
                                                                                    0F,
                                                                                    true,
                                                                                    true
                                                                                );

                                                // A zero timer makes _GAME_RESULT_CONNECT_WAIT move
                                                // to _GAME_RESULT_SCORE_INIT on the next call.
                                                resultWaitTime = 0f;
                                                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_WAIT;
                                            }
                                        );
                // Written after the window is opened, so the flow waits in _GAME_RESULT_STORY
                // until the callback runs.
                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_STORY;
                break;
            }
            case _SUB_SEQ_GAME_END._GAME_RESULT_STORY:
            {
                // ストーリーダイアログ終了待ち
                break;
            }
            // Shows the stage-clear modal with the dialog info, post-story flag and a flag to skip
            // the BGM fade.
            case _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_INIT:
            {
                resultClearObject.SetActive(false);

                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("StageResultInfoForUI", getDialogInfo());
                args.Add("StoryFlag", IsPostStory);
                args.Add("IgnoreBgmFade", true);

                UIManager.ShowModal( "ModalStageClear", 
                                        args, 
                                        ( Dictionary<string, object> param ) => 
                                        {
                                            // Closing the modal ends the game unless its result
                                            // holds "EvolveInfoChangeScreen", in which case
                                            // mSubSeq is left as it is.
                                            if ( !param.ContainsKey("EvolveInfoChangeScreen") ) {
                                                mSubSeq = _SUB_SEQ_GAME_END._GAME_END;
                                            }
                                        }
                                        , false );
                // Game data is destroyed right after the modal is opened, not when it closes, so
                // the modal works from the info passed in args.
                destroyGameData();
                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_TOTAL_SCORE;
                break;
            }
            // Idle until the stage-clear modal callback sets _GAME_END.
            case _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_TOTAL_SCORE:
            {
                // スコア集計
                break;
            }
            // Chooses the tips window: a game-over result gives QuestTips, then saved stage
            // progress gives QuestTips, then an advent stage with a lecture monster gives
            // PopupHintOrdeal, and any other case PopupHintNomal.
            case _SUB_SEQ_GAME_END._GAME_RESULT_TIPS_INIT:
            {
                string windowName = null;
                bool lobiOnly = false;

                if( checkGameOverResult(GameManager.instance.SelectDungeonId) )
                {
                    // ゲームオーバー
                    windowName = "QuestTips";

                     // lobiOnly is only possible for a game over on a score event stage.
                     if (checkScoreEventStage(GameManager.instance.SelectDungeonId))
                     {
                         lobiOnly = true;
                     }
                }else if( m_stageSaveResultInfo == true )
                {
                    // ステージ進行保存情報
                    windowName = "QuestTips";
                }else if( checkAdventStage(GameManager.instance.SelectDungeonId ) == true && masterDataManager.Instance.hasLectureMonster(GameManager.instance.SelectDungeonId) == true )
                {
                    windowName = "PopupHintOrdeal";

                    // For the ordeal hint the "Effects" child of the game-over object is hidden.
                    if( gameOverObject != null )
                    {
                        GameObject tempEffectsObj = gameOverObject.transform.FindChild("Effects").gameObject;
                        if( tempEffectsObj != null )
                        {
                            tempEffectsObj.SetActive(false);
                        }
                    }
                }else{
                    windowName = "PopupHintNomal";
                }
                if (lobiOnly)
                {
                    // A lobiOnly game over uses a fixed tips key instead of one from master data.
                    gameOverTipsKey = "SOLO_TOWER_GAMEOVER_LOBI_TEXT";
                }
                else
                {
                    int attr = DataAgent.Instance.GetAttr(GameManager.instance.SelectDungeonId);
                    // Stage-specific tips are used only on the last floor; with FloorMax 5,
                    // stageNo 4 uses the stage's tips and stageNo 3 uses the shared set under id
                    // 0. Both lookups use the stage's attribute.
                    if (stageNo >= masterDataManager.Instance.battleData.battleInfo.FloorMax - 1)
                    {
                        gameOverTipsKey = masterDataManager.Instance.GetGameoverTipsData(GameManager.instance.SelectDungeonId, attr);
                    }
                    else
                    {
                        gameOverTipsKey = masterDataManager.Instance.GetGameoverTipsData(0, attr);
                    }
                }

                // Status 4 is moved to 5 here, so the stamina refund view is switched on only once
                // per refund.
                if (masterDataManager.Instance.refundStaminaFlg && QuestManager.Instance.StaminaRefundViewStatus == 4)
                {
                    QuestManager.Instance.StaminaRefundViewStatus = 5;
                    if( gameOverObject != null )
                    {
                        GameObject tempViewObj = gameOverObject.transform.FindChild("StaminaRefund").gameObject;
                        if( tempViewObj != null )
                        {
                            tempViewObj.SetActive(true);
                        }
                    }
                }

                // When lobiOnly is set but lobiUseFlg is off, no tips window opens and the flow
                // pauses 0.5 seconds before the score screen.
                if (lobiOnly &&
                    !masterDataManager.Instance.lobiUseFlg)
                {
                    resultWaitTime = 0.5f;
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_WAIT;
                }
                else
                {
                    Dictionary<string, object> arg = new Dictionary<string, object>();
                    arg.Add("stageId", GameManager.instance.SelectDungeonId);
                    arg.Add("tipsKey", gameOverTipsKey);
                    // The game-over hint is passed only when the stage defines a non-empty one.
                    if (masterDataManager.Instance.battleData.battleInfo.GameOverHint != null && masterDataManager.Instance.battleData.battleInfo.GameOverHint.Length > 0)
                    {
                        arg.Add("gameOverHint", masterDataManager.Instance.battleData.battleInfo.GameOverHint);
                    }
                    arg.Add ("openFriendInvite", m_openFriendInviteFlag);
                    arg.Add ("lobiOnly", lobiOnly);
                    // activateBA is true when the stage's BrotherAbility value is positive.
                    arg.Add ("activateBA", masterDataManager.Instance.battleData.battleInfo.BrotherAbility > 0);
                    // ステージ進行保存情報がある場合
                    if(m_stageSaveResultInfo == true)
                    {
                        // "blockade" is only added when stage progress was saved; otherwise the
                        // key is absent.
                        arg.Add("blockade", 1);
                    }
                    // The callback repeats the window choice: a game over pauses 0.5 seconds
                    // before the score screen, saved progress starts the stage-save info sequence
                    // from INIT, and anything else ends the game.
                    UIManager.ShowCommonWindow( windowName, 
                                                arg, 
                                                ( Dictionary<string, object> result ) => 
                                                {
                                                    // ゲームオーバー
                                                    if( checkGameOverResult(GameManager.instance.SelectDungeonId) )
                                                    {
                                                        resultWaitTime = 0.5f;
                                                        mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_WAIT;
                                                    }else if( m_stageSaveResultInfo == true )
                                                    {
                                                        // ステージ進行保存情報
                                                        m_seqStageSaveResultInfo = _SEQ_STAGE_SAVE_RESULT_INFO.INIT;
                                                        mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_STAGE_SAVE_INFO;
                                                    }else{
                                                        mSubSeq = _SUB_SEQ_GAME_END._GAME_END;
                                                    }
                                                });
                    // Written after the window opens, so the flow waits in _GAME_RESULT_TIPS for
                    // the callback.
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_TIPS;
                }
                break;
            }
            case _SUB_SEQ_GAME_END._GAME_RESULT_TIPS:
            {
                // TIPSダイアログ終了待ち
                break;
            }
            // Shows the full tips list; closing it returns to _GAME_RESULT_TIPS_INIT, which opens
            // the tips window again.
            case _SUB_SEQ_GAME_END._GAME_RESULT_ALL_TIPS_INIT:
            {
                UIManager.ShowModal(    "PopupTipsList",
                                        null,
                                        ( Dictionary<string, object> result ) => 
                                        {
                                            mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_TIPS_INIT;
                                        }
                                        , false );
                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_ALL_TIPS;
                break;
            }
            case _SUB_SEQ_GAME_END._GAME_RESULT_ALL_TIPS:
            {
                // TIPS一覧ダイアログ終了待ち
                break;
            }
            // Shows the score drop bonus modal in game-over mode; closing it continues to the tips
            // window.
            case _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_DROP_INIT:
            {
                Dictionary<string, object> dicParam_prev2 = new Dictionary<string, object>();

                dicParam_prev2.Add ("IsGameOver", true);

                UIManager.ShowModal( "ModalScoreDropBonus", 
                                    dicParam_prev2, 
                                    ( Dictionary<string, object> result ) => 
                                    {
                                        mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_TIPS_INIT;
                                    }
                                    , false );
                mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_DROP;
                break;
            }
            case _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_DROP:
            {
                // スコア集計
                break;
            }
            // stageSaveResultInfoMain is polled once per call and the game ends on the first call
            // where it returns true.
            case _SUB_SEQ_GAME_END._GAME_RESULT_STAGE_SAVE_INFO:
            {
                if( stageSaveResultInfoMain() == true )
                {
                    mSubSeq = _SUB_SEQ_GAME_END._GAME_END;
                }
                break;
            }
            // No transition is made here, so gameEnd runs on every call while mSubSeq stays at
            // _GAME_END.
            case _SUB_SEQ_GAME_END._GAME_END:
            {
                gameEnd();
                break;
            }
        }
        
        // Runs after every case, so a time set in a case starts counting on the same frame; the
        // timer is clamped to 0 and never stays negative.
        if (resultWaitTime > 0f) {
            resultWaitTime -= Time.deltaTime;
        } else {
            resultWaitTime = 0F;
        }
        
    }}
