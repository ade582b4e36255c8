/*
 * Sets up battle sides and runs PvP, championship and rumble helpers for battleMain. It draws and
 * consumes the PvP reversal banner and buff, keeps the championship timer and bet-rate display up
 * to date, and fires the abilities tied to units that died in PvP. It also copies quest control
 * settings and builds each side's unit data with its per-unit effect objects. For a quest,
 * initPlayerDataQuest creates battlePlayer, fills it through setPlayerUnit and then runs
 * setStartAbilityUpdateParam. For rumble, initPlayerDataRumble does the same and then builds up to
 * three rival sides in rumbleEnemyPlayer. The methods share state through class fields such as
 * battlePlayer, turnBattlePlayer, m_pvpReversalType, TweenIndex and DisplayCutOffTime.
 */
using UnityEngine;


public partial class battleMain : MonoBehaviour {

    //-------------------
    //PVPReversal
    //-------------------
    private bool setDrawPvpReversalTurnStart()
    {
        // Returns true only when a reversal banner was created and played this turn start. With no
        // reversal pending it returns false at once and touches nothing.
        bool ret = false;

        if( m_pvpReversalType == PVP_REVERSAL_TYPE._NONE ) return ret;

        // REVERSAL_1 shows the banner whichever side holds the reversal. REVERSAL_2 further down
        // also requires BattlePlayer.pvpReversal. The type holds one value, so at most one of the
        // two blocks runs.
        if( m_pvpReversalType == PVP_REVERSAL_TYPE.REVERSAL_1 )	// スライド入れ替わり
        {
            // Destroys any banner from an earlier turn first, so only one instance hangs under the
            // UI panel at a time.
            if( pvpTradingPlacesObject != null )
            {
                GameObject.Destroy(pvpTradingPlacesObject);
                pvpTradingPlacesObject = null;
            }
            pvpTradingPlacesObject = (GameObject)Instantiate( Resources.Load( "PvP/PVPTradingPlasesChance" ) as GameObject );
            // Setting transform.parent keeps the world position, so the local position is zeroed
            // and the scale reset to make the banner sit centred on uiObjectPanel.
            pvpTradingPlacesObject.transform.parent = uiObjectPanel.transform;
            Util.SetLocalX( pvpTradingPlacesObject.transform, 0 );
            Util.SetLocalY( pvpTradingPlacesObject.transform, 0 );
            Util.SetLocalZ( pvpTradingPlacesObject.transform, 0 );
            pvpTradingPlacesObject.transform.localScale = new Vector3( 1, 1, 1 );

            var label = (pvpTradingPlacesObject.transform.FindChild("MultiUserTurnLabel")).gameObject;
            if( label != null )
            {
                label.GetComponent<UILabel>().text = UIManager.LocalizeKey("PVP_TRADINGPLACES_TEXT_3");
            }

            pvpTradingPlacesObject.SetActive( true );
            // The clip is stopped before Play so that each turn start plays the motion from a
            // stopped state.
            pvpTradingPlacesObject.GetComponent<Animation>().Stop();
            pvpTradingPlacesObject.GetComponent<Animation>().Play("Motion_PvP_TradingPlaces");

            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_FIRE_ALL_SMALL, false, false, 3);

            ret = true;
        }

        if( m_pvpReversalType == PVP_REVERSAL_TYPE.REVERSAL_2 && BattlePlayer.pvpReversal == true )	// HP全回復＆スライド
        {
            if( pvpTradingPlacesObject != null )
            {
                GameObject.Destroy(pvpTradingPlacesObject);
                pvpTradingPlacesObject = null;
            }
            pvpTradingPlacesObject = (GameObject)Instantiate( Resources.Load( "PvP/PVPTradingPlasesChance" ) as GameObject );
            pvpTradingPlacesObject.transform.parent = uiObjectPanel.transform;
            Util.SetLocalX( pvpTradingPlacesObject.transform, 0 );
            Util.SetLocalY( pvpTradingPlacesObject.transform, 0 );
            Util.SetLocalZ( pvpTradingPlacesObject.transform, 0 );
            pvpTradingPlacesObject.transform.localScale = new Vector3( 1, 1, 1 );

            var label = (pvpTradingPlacesObject.transform.FindChild("MultiUserTurnLabel")).gameObject;
            if( label != null )
            {
                // The REVERSAL_2 text depends on whose turn it is: one key for the local player's
                // turn and another for the opponent's.
                if( checkPvpMyTurn() == true )
                {
                    label.GetComponent<UILabel>().text = UIManager.LocalizeKey("PVP_TRADINGPLACES_TEXT_2");
                }
                else
                {
                    label.GetComponent<UILabel>().text = UIManager.LocalizeKey("PVP_TRADINGPLACES_TEXT_4");
                }
            }

            pvpTradingPlacesObject.SetActive( true );

            pvpTradingPlacesObject.GetComponent<Animation>().Stop();
            pvpTradingPlacesObject.GetComponent<Animation>().Play("Motion_PvP_TradingPlaces");

            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_FIRE_ALL_SMALL, false, false, 3);

            ret = true;
        }

        return ret;
    }

    private bool checkReversal()
    {
        // Consumes the pending reversal. Only the side whose id is in turnPlayerId[0] can trigger
        // it, and then only if that side's pvpReversal flag is set. For example, if the enemy
        // holds the turn and has the flag, the enemy's pvpInvocationReversal becomes true and the
        // method returns true.
        bool ret = false;

        if( m_pvpReversalType == PVP_REVERSAL_TYPE._NONE ) return ret;

        if( turnPlayerId[0] == BattlePlayer.playerUserId )
        {
            if( BattlePlayer.pvpReversal == true )
            {
                BattlePlayer.pvpInvocationReversal = true;
                ret = true;
            }
        }
        else
        {
            if( BattleEnemyPlayer.pvpReversal == true )
            {
                BattleEnemyPlayer.pvpInvocationReversal = true;
                ret = true;
            }
        }

        // The type and both sides' flags are cleared however the check came out. A flag held by
        // the side not on turn is dropped, and any later call returns false at the first check.
        m_pvpReversalType = PVP_REVERSAL_TYPE._NONE;
        BattlePlayer.pvpReversal = false;
        BattleEnemyPlayer.pvpReversal = false;

        return ret;
    }

    private void setInvocationReversal(ref battlePlayerData _battlePlayer)
    {
        // Applies the reversal attack-up of m_pvpReversalValue to each living unit of the given
        // side and spawns a particle at that unit's world position. Dead units are skipped. With
        // four units and one dead, three buffs and three particles occur. The sound plays once,
        // and only if at least one unit was buffed.
        bool hitFlag = false;

        for(int i=0; i<_battlePlayer.unitData.Length; i++ )
        {
            if( _battlePlayer.unitData[i].checkDead() == true ) continue;

            _battlePlayer.unitData[i].skillData.setPvpReversalAttackUp(m_pvpReversalValue);

            loadEffectDataParticle( skillKyojinNoChikaraPrefab, _battlePlayer.unitData[i].getWorldPos().x, _battlePlayer.unitData[i].getWorldPos().y, 3f, false );

            hitFlag = true;
        }

        if( hitFlag == true )
        {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_KYOJIN_NO_CHIKARA, false, false, 3);
        }
    }


    //-----------------------
    //チャンピオンシップの表示
    //-----------------------    
    private void setChampionshipObject()
    {
        // Does nothing outside championship PvP, so the championship objects stay hidden in other
        // modes.
        if (PvPSystem.PvPInfo.CurrentPvPType != PvPInfomation.PvPType.CHAMPIONSHIP)
        {
            return;
        }       
        // The format string is kept in a field because both update methods reuse it and return
        // early while it is null. This method must run before they can show anything. The default
        // pattern formats the DateTime that ConvertUnixTimeToUtcDateTime builds.
        championshipTimeLocalizeText = UIManager.LocalizeKey("CHAMPIONSHIP_BATTLE_TIME_NUM", "{0:mm:ss:ff}");
        championshipTimeObject.SetActive( true );
        // A positive CutOffTime shows the lose-time display and hides the close-time one.
        // Otherwise the close-time display is shown. The matching update method refreshes the
        // label straight away.
        if (CutOffTime > 0)
        {
            UIUtil.SetActive(championshipLoseTimeObject, true);
            UIUtil.SetActive(championshipCloseTimeObject, false);
            updataChampionshipCutoffTime();
        }
        else
        {
            UIUtil.SetActive(championshipCloseTimeObject, true);
            UIUtil.SetActive(championshipLoseTimeObject, false);
            updataChampionshipCloseTime();
        }
        // Shows the bet multiplier. With the default pattern, a BetNum of 3 renders as "x3".
        string localeText = UIManager.LocalizeKey("CHAMPIONSHIP_BATTLE_BET_RATE_NUM", "x{0}");
        championshipRateTextLabel.text = string.Format(localeText, PvPSystem.PvPInfo.Lobby.BetNum);

        // During a collabo championship, the coin icon under the rate object is swapped for the
        // collabo coin sprite, but only if collabo info is found. Otherwise the existing sprite
        // stays.
        if (Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo == true &&
            PvPSystem.PvPInfo.CurrentPvPType == PvPInfomation.PvPType.CHAMPIONSHIP) {
            var iconObj = championshipRateObject.transform.FindChild("Coin").gameObject;
            var collaboInfo = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO);
            if ( collaboInfo != null ) {
                iconObj.GetComponent<UISprite>().spriteName = collaboInfo.GetCoinSpriteName(true);
            }
        }
        championshipRateObject.SetActive( true);
    }

    private void updataChampionshipCloseTime()
    {
        // Refreshes the close-time label from CloseTime. Each guard returns silently, so the label
        // changes only while every object exists, the format string is set, and both the time
        // object and the close-time object are active.
        if (PvPSystem.PvPInfo.CurrentPvPType != PvPInfomation.PvPType.CHAMPIONSHIP)
        {
            return;
        }
        if (championshipTimeObject == null)
        {
            return;
        }
        if (championshipCloseTimeObject == null)
        {
            return;
        }
        if (championshipCloseTimeTextLabel == null){
            return;
        }             
        if (championshipTimeLocalizeText == null)
        {
            return;
        }        
        if (championshipTimeObject.activeSelf == false)
        {
            return;
        }
        if (championshipCloseTimeObject.activeSelf == false)
        {
            return;
        }                
        championshipCloseTimeTextLabel.text = string.Format(championshipTimeLocalizeText, UIUtil.ConvertUnixTimeToUtcDateTime(CloseTime));
    }
    private void updataChampionshipCutoffTime()
    {
        // Refreshes the lose-time label from CutOffTime and plays a warning beat and tween when a
        // threshold in TweenTiming is crossed. Like the close-time updater, it stays silent unless
        // all objects exist and both displays are active.
        if (PvPSystem.PvPInfo.CurrentPvPType != PvPInfomation.PvPType.CHAMPIONSHIP)
        {
            return;
        }
        if (championshipTimeObject == null)
        {
            return;
        }        
        if (championshipLoseTimeObject == null)
        {
            return;
        }
        if (championshipLoseTimeTween == null)
        {
            return;
        }
        if (championshipLoseTimeTextLabel == null)
        {
            return;
        }        
        
        if (championshipTimeLocalizeText == null)
        {
            return;
        }        
        if (championshipTimeObject.activeSelf == false)
        {
            return;
        }
        if (championshipLoseTimeObject.activeSelf == false)
        {
            return;
        }
        // Once CutOffTime reaches 0, the view switches to the close-time display. The close object
        // is activated before updataChampionshipCloseTime is called, because that method returns
        // early while the object is inactive.
        if (CutOffTime == 0)
        {
            UIUtil.SetActive(championshipCloseTimeObject, true);
            UIUtil.SetActive(championshipLoseTimeObject, false);
            updataChampionshipCloseTime();
            return;
        }        
        UIUtil.SetText(championshipLoseTimeTextLabel, string.Format(championshipTimeLocalizeText, UIUtil.ConvertUnixTimeToUtcDateTime(CutOffTime)));
        // The tween fires only when the threshold at TweenIndex lies strictly between the new
        // CutOffTime and the value shown last time. This means the countdown just passed it.
        // Example: TweenTiming {30, 10}, TweenIndex 0, DisplayCutOffTime 31, CutOffTime 29 gives
        // 29 < 30 < 31, so the beat and tween play.
        if (TweenIndex < TweenTiming.Length)
        {
            if (CutOffTime < TweenTiming[TweenIndex] &&  TweenTiming[TweenIndex] < DisplayCutOffTime)
            {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_SIGN_BEAT, false, false, 3);
                championshipLoseTimeTween.enabled = true;
                // ResetToBeginning before PlayForward restarts the tween from its first frame,
                // even if an earlier crossing left it partway through.
                championshipLoseTimeTween.ResetToBeginning();
                championshipLoseTimeTween.PlayForward();
            }
        }
        // Remembers the shown value so the next call can detect the next crossing.
        DisplayCutOffTime = CutOffTime;
        // Moves TweenIndex past every threshold at or above the shown time, so a crossed threshold
        // never fires twice. Continuing the example with DisplayCutOffTime 29: 30 is not below 29,
        // so the index becomes 1. Then 10 < 29 stops the loop. The loop halts at the first entry
        // below the shown time, so it relies on the order of TweenTiming.
        while (true)
        {
            if (TweenTiming.Length <= TweenIndex)
            {
                break;
            }
            if (TweenTiming[TweenIndex] < DisplayCutOffTime)
            {
                break;
            }
            TweenIndex++;
        }
    }

    //出撃ユニットが倒された時のアビリティ
    private void checkPvpDeadAbility(ref battlePlayerData _battlePlayer, ref battlePlayerData _battleEnemyPlayer, int _attackUnitIndex) 
    {
        // Sums the rarity of enemy units that are dead and flagged justDead. Units that died
        // earlier are left out. For example, two fresh deaths of rarity 3 and 5 pass 8 to
        // setAbilityEnemyDead. If no enemy just died, that call is skipped.
        bool enemyDeadFlag = false;
        int enemyDeadRarityNum = 0;

        for (int i = 0; i < _battleEnemyPlayer.unitData.Length; i++)
        {
            if (_battleEnemyPlayer.unitData[i].checkDead() == false) continue;

            if (_battleEnemyPlayer.unitData[i].justDead == true)
            {
                enemyDeadRarityNum += _battleEnemyPlayer.unitData[i].rarity;
                enemyDeadFlag = true;
            }
        }

        if (enemyDeadFlag == true)
        {
            //敵ユニットが倒されたアビリティ
            setAbilityEnemyDead(ref _battlePlayer, enemyDeadRarityNum);
        }

        //自分ユニットが倒されたアビリティ
        setAbilityUnitDead(ref _battlePlayer, -1, -1);

        //敵ユニットが出撃したアビリティ
        setAbilityUnitDead(ref _battleEnemyPlayer, _attackUnitIndex, -1);
    }





    //-----------------------
    //クエストモードにて
    //-----------------------
    private void initQuestSetting()
    {
        // Clears both control setting values before battle data is read. setQuestSetting later
        // overwrites them from battleInfo.
        masterDataManager.Instance.ctrlStageSettingBf = 0;
        masterDataManager.Instance.ctrlBossSettingBf = 0;
    }

    private void setQuestSetting()
    {
        // Copies the stage and boss control settings for this battle into masterDataManager, where
        // isEnableBossBattleSetting is queried below.
        masterDataManager.Instance.ctrlStageSettingBf = masterDataManager.Instance.battleData.battleInfo.CtrlStageSettingBf;
        masterDataManager.Instance.ctrlBossSettingBf = masterDataManager.Instance.battleData.battleInfo.CtrlBossSettingBf;

        // ボス出現場所
        masterDataManager.Instance.BossAppearEffectType = 0;
        // BossAppearEffectType is reset to 0 first and becomes 1 only when the underground-appear
        // setting is enabled. A value left from an earlier battle never carries over.
        if (masterDataManager.Instance.isEnableBossBattleSetting( masterDataManager.CTRL_BOSS_BATTLE_SETTING.UNDER_GROUND_APPEAR ))
        {
            masterDataManager.Instance.BossAppearEffectType = 1;
        }

        // ボス召喚後即逃走(ボス召喚を除く) 
        masterDataManager.Instance.BossOnlyChange = false;
        // BossOnlyChange follows the same pattern: it is reset to false and set to true only when
        // that boss setting is enabled.
        if( masterDataManager.Instance.isEnableBossBattleSetting( masterDataManager.CTRL_BOSS_BATTLE_SETTING.BOSS_ONLY_CHANGE ))
        {
            masterDataManager.Instance.BossOnlyChange = true;
        }
    }

    //-----------------------
    //プレイヤーデータの設定
    //-----------------------
    private void initPlayerDataQuest()
    {
        //初期化
        battlePlayer = new battlePlayerData();
        // playerFlag marks this side as the local player. Rival and enemy sides built elsewhere
        // keep it false.
        battlePlayer.playerFlag = true;
        
        //アーティファクトデータの生成
        battlePlayer.artifactData.setArtifact(masterDataManager.Instance.battleData.battlePlayerArtifactDatas);
        
        // turnBattlePlayer refers to the same object as battlePlayer, so changes through either
        // are seen by both.
        turnBattlePlayer = battlePlayer;
        
        // setPlayerUnit writes into battlePlayer.unitData, so battlePlayer must already be the new
        // object here. Abilities can only start after the units exist.
        setPlayerUnit(masterDataManager.Instance.battleData.battlePlayerMonsterLists);

        setStartAbilityUpdateParam(ref battlePlayer);

        changeActiveUnitTouchObject(false, true, true);
    }

    //------------------
    //プレイヤーユニット
    //------------------
    private void setPlayerUnit(BattlePlayerMonsterList[] _battlePlayerMonsterLists)
    {
        // At most four units are built, one for each slot used from unitObjArray. With six
        // entries, only the first four are used. With two entries, unitData has length 2 and the
        // other slots stay hidden.
        int unitNum = _battlePlayerMonsterLists.Length;
        if (unitNum > 4) unitNum = 4;      
        
        // Every slot is hidden first, so a slot from an earlier deck is not left visible when the
        // new deck is smaller.
        for (int i = 0; i < unitObjArray.Length; i++)
        {
            unitObjArray[i].SetActive(false);
        }

        battlePlayer.unitData = new gb2PlayerUnit[unitNum];
        for (int i = 0; i < unitNum; i++)
        {

            unitObjArray[i].SetActive(true);

            // Each unit gets its own instances of every effect prefab. The attribute-coloured
            // effects take their colour from that unit's attribute through
            // getMonsterAttributeEggType.
            battlePlayer.unitData[i] = new gb2PlayerUnit(_battlePlayerMonsterLists[i]);

            battlePlayer.unitData[i].setPlayerUnit(unitObjArray[i], (GameObject)Instantiate(unitIconsPrefab));

            //-----------
            //プレイヤー
            //-----------
            //ユニットチャージエフェクトの生成
            battlePlayer.unitData[i].setUnitChargeEffect((GameObject)Instantiate(unitChargeEffectPrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battlePlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //ユニットATKチャージエフェクトの生成
            battlePlayer.unitData[i].setUnitAttackChargeEffect((GameObject)Instantiate(unitAttackChargeEffectPrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battlePlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //スキル発動演出（小）
            battlePlayer.unitData[i].setUnitSkillEffect((GameObject)Instantiate(activatedSkillParticlePrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battlePlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //スキル発動大演出
            battlePlayer.unitData[i].setUnitSkillLargeEffect((GameObject)Instantiate(activatedSkillLargeParticlePrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battlePlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //スキル発動大演出２
            battlePlayer.unitData[i].setUnitSkillLarge2Effect((GameObject)Instantiate(activatedSkillLarge2ParticlePrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battlePlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //	バトル予測の生成
            battlePlayer.unitData[i].setUnitSkillForeseeEffect((GameObject)Instantiate(activatedSkill_ForeseePrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battlePlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //	コア為割り戻し時の表示変更エフェクト生成
            //	ATACK↑
            battlePlayer.unitData[i].createUnitSkillAttackUpEffect((GameObject)Instantiate(skillAttackUpPrefab), puzzleDeleteEffectRoot);

            //睡眠
            battlePlayer.unitData[i].createBindEffect((GameObject)Instantiate(stateBindEffectPrefab), puzzleDeleteEffectRoot);

            //毒
            battlePlayer.unitData[i].createPoisonEffect((GameObject)Instantiate(piecePoisonUnitEffectPrefab), puzzleDeleteEffectRoot);

            //ATK↑
            battlePlayer.unitData[i].createAtkUpEffect((GameObject)Instantiate(skillAttackUpLoopPrefab), puzzleDeleteEffectRoot );

            //DEF↑
            battlePlayer.unitData[i].createDefUpEffect((GameObject)Instantiate( skillDefenseUpLoopPrefab ), puzzleDeleteEffectRoot );

            //ATK↑DEF↑
            battlePlayer.unitData[i].createAtkDefUpEffect( (GameObject)Instantiate( skillAtkDefUpLoopPrefab ), puzzleDeleteEffectRoot );

            //Heal
            battlePlayer.unitData[i].createHealEffect( (GameObject)Instantiate( unitCoreHealEffectPrefab ), puzzleDeleteEffectRoot );

            //アロゥザル
            battlePlayer.unitData[i].createArousalEffect( (GameObject)Instantiate( arousalUnitEffectObject ), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battlePlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot );

            // 踊る
            battlePlayer.unitData[i].createDanceEffect( (GameObject)Instantiate( skillDancePrefab ), puzzleDeleteEffectRoot);

            // バキュームカット
            battlePlayer.unitData[i].createVaccumEffect( (GameObject)Instantiate( skillVacuumPrefab ), puzzleDeleteEffectRoot );

            //武器攻撃チャージ演出
            if( battlePlayer.unitData[i].equipWeaponData != null )
            {
                // Weapon effects are created only for units with equipped weapon data and only
                // when the prefab is assigned. Other units get no weapon effect objects.
                if( weaponChargeEffectPrefab != null )
                {
                    battlePlayer.unitData[i].equipWeaponData.setWeaponChargeEffect((GameObject)Instantiate(weaponChargeEffectPrefab));
                }
            }

            //武器攻撃チャージ完了エフェクト
            if (battlePlayer.unitData[i].equipWeaponData != null) {
                if( weaponActivatedEffectPrefab != null )
                {
                    battlePlayer.unitData[i].equipWeaponData.setWeaponActivatedEffect((GameObject)Instantiate(weaponActivatedEffectPrefab));
                }
            }         
        }
        // In PvP mode, arena data is applied to each unit once all units of the side are built.
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
        {
            // アリーナブーストの開始設定
            for (int i = 0; i < battlePlayer.unitData.Length; i++ )
            {
                battlePlayer.unitData[i].changeArenaData();
            }
        }
    }


    //-----------------------
    //battlePlayerDataに対する　アビリティの開始
    //-----------------------
    private void setStartAbilityUpdateParam(ref battlePlayerData _battlePlayer)
    {
        //絶覚醒封印
        for (int i = 0; i < _battlePlayer.unitData.Length; i++)
        {
            // Sealed arousal abilities are handled before setAbilityStart, so the seal is already
            // in place when the start abilities run.
            if (_battlePlayer.unitData[i].skillData.arousalAbilitySealed == true)
            {
                _battlePlayer.unitData[i].skillData.sealedArousalAbility();
            }
        }
        //アビリティ開始
        setAbilityStart(ref _battlePlayer);

        //ドーピングなどのパッシブによるステータス変化
        //開始直前で呼ばないとちゃんと反映されないので注意
        for (int i = 0; i < _battlePlayer.unitData.Length; i++)
        {
            // Each unit starts at full HP, taking whatever unitMaxHp holds after setAbilityStart.
            // Any max-HP change made by the start abilities is therefore included.
            _battlePlayer.unitData[i].unitHp = _battlePlayer.unitData[i].unitMaxHp;
        }

        //HP系アビリティチェック
        checkAbilityChangeHp(ref _battlePlayer);
    }

    private void setEnemyPlayer(BattlePlayerMonsterList[] _battlePlayerMonsterLists)
    {
        // Builds the PvP opponent from the same deck list format, also capped at four units.
        // Unlike setPlayerUnit, it places units by getEnemyPosition under enemyPanel rather than
        // in unitObjArray slots, and it hides no slots.
        int unitNum = _battlePlayerMonsterLists.Length;
        if (unitNum > 4) unitNum = 4;

        battleEnemyPlayer.unitData = new gb2PlayerUnit[unitNum];
        for (int i = 0; i < unitNum; i++)
        {
            battleEnemyPlayer.unitData[i] = new gb2PlayerUnit(_battlePlayerMonsterLists[i]);

            Vector2 pos = getEnemyPosition(i, unitNum, false);

            battleEnemyPlayer.unitData[i].setEnemyPlayerUnit(i, pos.x, pos.y, (GameObject)Instantiate(pvpEnemyPrefab), enemyPanel, true);
            //テンプレート本体
            battleEnemyPlayer.unitData[i].obj.GetComponent<objectLongTapEvent>().targetGameObject = this.gameObject;
            battleEnemyPlayer.unitData[i].obj.GetComponent<objectLongTapEvent>().longTapSendParam = battleEnemyPlayer.unitData[i].touchId.ToString();

            //敵	ユニットチャージエフェクトの生成
            battleEnemyPlayer.unitData[i].setUnitChargeEffect((GameObject)Instantiate(unitChargeEffectPrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battleEnemyPlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //敵	スキル発動演出（小）
            battleEnemyPlayer.unitData[i].setUnitSkillEffect((GameObject)Instantiate(activatedEnemySkillParticlePrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battleEnemyPlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //敵	スキル発動大演出
            battleEnemyPlayer.unitData[i].setUnitSkillLargeEffect((GameObject)Instantiate(activatedEnemySkillLargeParticlePrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battleEnemyPlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //敵	スキル発動大演出2
            battleEnemyPlayer.unitData[i].setUnitSkillLarge2Effect((GameObject)Instantiate(activatedEnemySkillLarge2ParticlePrefab), GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType(battleEnemyPlayer.unitData[i].attribute), 255f), puzzleDeleteEffectRoot);

            //	コア為割り戻し時の表示変更エフェクト生成
            //	ATACK↑
            battleEnemyPlayer.unitData[i].createUnitSkillAttackUpEffect((GameObject)Instantiate(enemyCoreAttackEffectPrefab), puzzleDeleteEffectRoot);

            //睡眠
            battleEnemyPlayer.unitData[i].createBindEffect((GameObject)Instantiate(stateBindEnemyEffectPrefab), puzzleDeleteEffectRoot);

            //毒
            battleEnemyPlayer.unitData[i].createPoisonEffect((GameObject)Instantiate(piecePoisonEnemyEffectPrefab), puzzleDeleteEffectRoot);

            //ATK↑
            battleEnemyPlayer.unitData[i].createAtkUpEffect((GameObject)Instantiate(enemyCoreAttackEffectPrefab), puzzleDeleteEffectRoot);

            //DEF↑
            battleEnemyPlayer.unitData[i].createDefUpEffect((GameObject)Instantiate(enemyCoreDefenseEffectPrefab), puzzleDeleteEffectRoot);
            //Heal
            battleEnemyPlayer.unitData[i].createHealEffect((GameObject)Instantiate(enemyCoreHealEffectPrefab), puzzleDeleteEffectRoot);

            //ダンス
            battleEnemyPlayer.unitData[i].createDanceEffect((GameObject)Instantiate(skillDancePrefab), puzzleDeleteEffectRoot);

            // バキュームカット
            battleEnemyPlayer.unitData[i].createVaccumEffect((GameObject)Instantiate( skillVacuumPrefab ), puzzleDeleteEffectRoot );

            //武器攻撃チャージ演出
            if (battleEnemyPlayer.unitData[i].equipWeaponData != null)
            {
                if (weaponChargeEffectPrefab != null)
                {
                    battleEnemyPlayer.unitData[i].equipWeaponData.setWeaponChargeEffect((GameObject)Instantiate(weaponChargeEffectPrefab));
                }
            }

            //武器攻撃チャージ完了エフェクト
            if (battleEnemyPlayer.unitData[i].equipWeaponData != null)
            {
                if (weaponActivatedEffectPrefab != null)
                {
                    battleEnemyPlayer.unitData[i].equipWeaponData.setWeaponActivatedEffect((GameObject)Instantiate(weaponActivatedEffectPrefab));
                }
            }
        }

        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
        {
            // アリーナブーストの開始設定
            for (int i = 0; i < battleEnemyPlayer.unitData.Length; i++)
            {
                battleEnemyPlayer.unitData[i].changeArenaData();
            }
        }
    }


    //-----------------------
    //ランブルのみの処理
    //-----------------------
    private void setRumbleRivalPlayer(int _rivalIndex, BattlePlayerMonsterList[] _battlePlayerMonsterLists)
    {
        // Builds a rumble rival's units with the same cap of four. No effect objects are created,
        // and rumbleEnemyPlayer[_rivalIndex] must already exist.
        int unitNum = _battlePlayerMonsterLists.Length;
        if (unitNum > 4) unitNum = 4;

        rumbleEnemyPlayer[_rivalIndex].unitData = new gb2PlayerUnit[unitNum];
        for (int i = 0; i < unitNum; i++)
        {
            rumbleEnemyPlayer[_rivalIndex].unitData[i] = new gb2PlayerUnit(_battlePlayerMonsterLists[i]);

            Vector2 pos = getEnemyPosition(i, unitNum, false);

            // The last argument is false here, while setEnemyPlayer passes true for a PvP
            // opponent.
            rumbleEnemyPlayer[_rivalIndex].unitData[i].setEnemyPlayerUnit(i, pos.x, pos.y, (GameObject)Instantiate(pvpEnemyPrefab), enemyPanel, false);
            //テンプレート本体
            rumbleEnemyPlayer[_rivalIndex].unitData[i].obj.GetComponent<objectLongTapEvent>().targetGameObject = this.gameObject;
            rumbleEnemyPlayer[_rivalIndex].unitData[i].obj.GetComponent<objectLongTapEvent>().longTapSendParam = rumbleEnemyPlayer[_rivalIndex].unitData[i].touchId.ToString();

            //敵ユニットの距離計算のためだけにつくる
            //攻撃したら非表示にする
            rumbleEnemyPlayer[_rivalIndex].unitData[i].obj.SetActive(false);
        }
    }

    //ジャイアントガーディアンのセット
    private void setRumbleGuardian(ref battlePlayerData _battlePlayer, BattleRumbleGuardianMonster _battleRumbleGuardianMonster)
    {
        // Replaces any guardian data the side already had with one built from the given rumble
        // guardian monster.
        _battlePlayer.guardianData = new battlePlayerGuardian(_battleRumbleGuardianMonster);
    }




    //-----------------------
    //battleRumbleDataの取得（外部用）
    //-----------------------
    public battleRumbleData BattleRumbleData
    {
        // Exposes the rumble data created in initRumble. It stays unset until that method has run.
        get { return m_battleRumbleData; }
    }

    //-----------------------
    //ランブルデータのセット
    //-----------------------
    private void initPlayerDataRumble()
    {
        //初期化
        battlePlayer = new battlePlayerData();
        // Entry 0 of the rumble user list is the local player. Its id, name and deck fill
        // battlePlayer.
        battlePlayer.playerUserId = masterDataManager.Instance.battleData.battleRumbleUserList[0].UserId;
        battlePlayer.playerName = masterDataManager.Instance.battleData.battleRumbleUserList[0].UserName;
        battlePlayer.playerFlag = true;

        turnBattlePlayer = battlePlayer;

        setPlayerUnit(masterDataManager.Instance.battleData.battleRumbleUserList[0].DeckMonsterLists);

        // Start abilities run on the local player before its guardian is created. Each rival
        // follows the same order below.
        setStartAbilityUpdateParam(ref battlePlayer);

        //Guardian作成
        setRumbleGuardian(ref battlePlayer, masterDataManager.Instance.battleData.battleRumbleUserList[0].RumbleGuardianMonster);


        changeActiveUnitTouchObject(false, true, true);


        //ライバルのデータ
        //runble敵データはバフ処理などしかしない
        rumbleEnemyPlayer = new battlePlayerData[3];

        // User list entry i fills rival slot i-1. A list of four users fills slots 0 to 2. With
        // fewer users, the remaining slots stay null.
        for (int i = 1; i < masterDataManager.Instance.battleData.battleRumbleUserList.Length; i++)
        {
            //プレイヤーのインデックス分だけ引いて区別する
            int rivalIndex = i-1;
       
            //初期化
            rumbleEnemyPlayer[rivalIndex] = new battlePlayerData();
            rumbleEnemyPlayer[rivalIndex].playerUserId = masterDataManager.Instance.battleData.battleRumbleUserList[i].UserId;
            rumbleEnemyPlayer[rivalIndex].playerName = masterDataManager.Instance.battleData.battleRumbleUserList[i].UserName;
            // Rivals are marked as non-player sides. They still get the same start-ability
            // processing and guardian as the local player.
            rumbleEnemyPlayer[rivalIndex].playerFlag = false;

            //ランブル敵側データの設定
            setRumbleRivalPlayer(rivalIndex, masterDataManager.Instance.battleData.battleRumbleUserList[i].DeckMonsterLists);

            setStartAbilityUpdateParam(ref rumbleEnemyPlayer[rivalIndex]);


            setRumbleGuardian(ref rumbleEnemyPlayer[rivalIndex], masterDataManager.Instance.battleData.battleRumbleUserList[i].RumbleGuardianMonster);
        }
    }


    //-----------------------
    //ランブルモードデータの初期化
    //-----------------------
    private void initRumble()
    {
        // Creates fresh rumble data and resets the rumble turn counter to 0.
        m_battleRumbleData = new battleRumbleData();
        m_rumbleBattleTurnNum = 0;
    }

}
