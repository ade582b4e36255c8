/*
 * Runs several battle side systems: enemy counterattack choice, score-event skill-pattern bonuses,
 * per-floor solo tower score statistics, the activity-log banner, and weather field effects.
 * Per-floor statistics live in scoreEventDataList, where the last entry is the floor in play. The
 * add/set helpers change only that entry, and scoreEventMain appends a fresh zeroed one each time
 * it reaches END. For skill-pattern bonuses, eventSkillPatternSkillIdList runs parallel to
 * eventSkillPatternList, with one slot per pattern holding the skill that claimed it, or 0 while
 * the slot is free. scoreEventMain and fieldEffectMain move one state per call and return true
 * only in END; modal, asset-load and tutorial-window callbacks move them past their waiting
 * states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	// ===== Enemy関連：敵のカウンターを設定する関数 =====
	bool setEnemyCounter()
	{
		// 敵を1体ずつ判定
		for (int i = 0; i < enemyList.Count; i++)
		{
			// 生きてないかチェック
			if (enemyList[i].hp <= enemyList[i].totalDamage) continue;
			// カウンターフラグが立っているかチェック
			if (!enemyList[i].counterFlag) continue;
			// 使用できる攻撃パターンのセット
			setEnemyAiPatterInfo(i);
			// カウンターさせる
			enemyList[i].counterFlag = false;
			// カウンター回数データを進める
			if(enemyList[i].counterNum > 0)
            {
				// This code runs only after the enemy's counter flag has been cleared, so an enemy
				// whose counter pattern list turns out empty below still uses up its flag and is
				// not tried again. The pattern lists for the turn are also rebuilt before the
				// check.
				enemyList[i].counterNum--;
				if (enemyList[i].counterNum < 0)
                {
					enemyList[i].counterNum = 0;
                }
				// パラメータアップ表示更新
				enemyList[i].updateParamUpEffect();
            }
			// カウンターで使用できる攻撃パターンのセット
			if (enemyList[i].setCounterAiPatternLotList())
			{
				// カウンターで行動できる攻撃が設定された場合
				// 攻撃の抽選
				int lotEnd = enemyList[i].getAttackLotRange();      // 抽選の最大値
				// lotEnd comes from the enemy's own pattern list, so the draw is weighted by
				// whatever setCounterAiPatternLotList just built.
				int lot = random(0, lotEnd);                        // 抽選
				enemyList[i].getAttackLot(lot);                     // 攻撃を決める
				// Reset before the check so that a counter with no attacked unit keeps -1 rather
				// than a target left from an earlier action.
				enemyList[i].counterTarget = -1;					// デフォルトは -1

				// カウンター相手を記録
				if (enemyList[i].attackUnitIndex != -1)
				{
					// attackUnitIndex is read after getAttackLot, so the counter targets the unit
					// recorded for this enemy, not one chosen by the draw.
					enemyList[i].counterTarget = enemyList[i].attackUnitIndex;
				}
				// カウンター出来ました！
				actEnemy = i;				// 攻撃する敵ID
				// Setting -1 cancels any pending enemy switch so that the counterattack takes over
				// the enemy's turn.
				changeEnemyIndex = -1;		// 敵変更をキャンセル
				return true;
			}
		}
		// カウンターできなかった
		return false;
	}
	/// <summary>
	/// 敵ユニットのカウンターフラグをリセット
	/// </summary>
	void clearEnemyCounterFlag()
	{
		// 敵を1体ずつ判定
		for (int i = 0; i < enemyList.Count; i++)
		{
			// カウンターフラグ、カウンターターゲットのクリア
			enemyList[i].counterFlag = false;
			// Target and attacked-unit index are cleared together with the flag, so a later
			// setEnemyCounter cannot read a stale unit index.
			enemyList[i].counterTarget = -1;
			enemyList[i].attackUnitIndex = -1;
		}
	}
	/// <summary>
	/// 敵ユニットの先制攻撃情報をリセット
	/// </summary>
	void clearEnemyFirstAttackInfo()
	{
		// 敵を1体ずつ判定
		for (int i = 0; i < enemyList.Count; i++)
		{
			// 先制攻撃情報のクリア
			enemyList[i].turnNotAttackFlag = false;
		}
	}
	// ===== フロアステータススコアイベント用変数 =====
	/// <summary>
	/// Per-floor statistics. One entry is appended per floor, and the last entry is always the
	/// floor in progress.
	/// </summary>
	private	SCORE_EVENT_DATA			m_scoreEventData;
	/// <summary>
	/// Set true by scoreEventInfoSuccess only when a log message arrived, cleared by
	/// setScoreEventInfoConnect and scoreEventInfoManager. The banner shows only while this flag
	/// and m_scoreEventFloorChangeFlag are both true.
	/// </summary>
	private bool                        m_scoreEventConnectLogFlag;         // スコアイベントAPIからログ取得済みフラグ


	// ===== スコアイベント関連：スコアイベントキャラ用バトルデータのスキル関連設定処理 =====
	private void setEventSkillForm()
	{
		// Emptied first so that, when the master data has no pattern list, the battle runs with no
		// patterns instead of keeping the previous ones.
		eventSkillPatternList.Clear();
		if (masterDataManager.Instance.battleData.battleEventInfo.EventSkillPatternList != null)
		{
			eventSkillPatternList = masterDataManager.Instance.battleData.battleEventInfo.EventSkillPatternList;
		}

		if (masterDataManager.Instance.battleData.battleEventInfo.EventSettingData != null)
		{
			eventSettingInfoData = masterDataManager.Instance.battleData.battleEventInfo.EventSettingData;
		}

		// Builds one slot per pattern, all 0, which marks every pattern as unclaimed.
		// checkEventSkillForm and CheckBonusSkill index both lists with the same i, so the counts
		// must match.
		eventSkillPatternSkillIdList.Clear();
		for (int i = 0; i < eventSkillPatternList.Count; i++)
		{
			eventSkillPatternSkillIdList.Add(0);
		}
		// The running bonus total starts over together with the slots.
		skillEventBonusPoint = 0;
	}

	// ===== スコアイベント関連：スキルパターン判定を行う関数 =====
	private bool checkEventSkillForm(int _unit, int _skillIndex)
	{
		// 一人用対戦のみ判定を行う
		if (checkTargetEnemyPlayer())
		{
			// Battles against another player skip the check, so no pattern points are earned
			// there.
			return false;
		}

		// スキルセットが無い場合はチェック終了
		if (_skillIndex < 0)
		{
			return false;
		}

        // スキルパーツを上書きで持っておく
        if (BattlePlayer.unitData[_unit].actionSkillPieceIndexList.Count > 0)
        {
            // A copy of the unit's current skill piece indices is stored once per unit. The
            // ContainsKey guard keeps the first snapshot for the unit and ignores later ones.
            List<int> partsList = new List<int>();
            for (int cnt = 0; cnt < (BattlePlayer.unitData[_unit].actionSkillPieceIndexList.Count); cnt++)
            {
                partsList.Add(BattlePlayer.unitData[_unit].actionSkillPieceIndexList[cnt]);
            }
            if (skillPieceIndexDict.ContainsKey(_unit) == false)
            {
                skillPieceIndexDict.Add(_unit, partsList);
            }
        }
        else if (BattlePlayer.unitData[_unit].actionSkillPieceBackUpIndexList.Count > 0)
        {
            // Falls back to the backup index list when the current list is empty, and stores
            // nothing if both are empty.
            List<int> partsList = new List<int>();
            for (int cnt = 0; cnt < (BattlePlayer.unitData[_unit].actionSkillPieceBackUpIndexList.Count); cnt++)
            {
                partsList.Add(BattlePlayer.unitData[_unit].actionSkillPieceBackUpIndexList[cnt]);
            }
            if (skillPieceIndexDict.ContainsKey(_unit) == false)
            {
                skillPieceIndexDict.Add(_unit, partsList);
            }
        }

        // パターンに合致した際の最大獲得ポイント
        int maxPoint = 0;
		// patternNo and maxSkillId are read only when maxPoint ends above 0, so their starting
		// values never leak out.
		int patternNo = 0;
		int maxSkillId = 0;
        for (int i = 0; i < eventSkillPatternList.Count; i++)
        {
			// A non-zero slot means that pattern was already claimed earlier in the battle, so
			// each pattern can be won only once.
			if (eventSkillPatternSkillIdList[i] > 0)
			{
				// 既にパターンで使用していた場合は除外
				continue;
			}
			// 発動させようとするスキル取得
			int newSkillId = BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillId;
			// Among the unclaimed matching patterns, the one with the highest point wins. The
			// comparison is strict, so on a tie the lower index is kept. A matching pattern worth
			// 0 can never win, because maxPoint starts at 0.
			if (Singleton<MonsterManager>.Instance.CheckSamePattern(newSkillId, eventSkillPatternList[i]))
			{
				// 比較するスキルの点数がこれまでの最大より高ければ入れ替え
				if (_calcSkillPoint(newSkillId, eventSkillPatternList[i]) > maxPoint)
				{
					maxSkillId = newSkillId;
		            patternNo = i;
					maxPoint = _calcSkillPoint(newSkillId, eventSkillPatternList[i]);
				}
			}
        }

        // スキルパターンに合致したものがある場合
        if (maxPoint > 0)
        {
			// Shows the floating point display over the unit, then claims the slot with the skill
			// id and adds the points to the battle total.
			getSkillEventPoint(_unit, _skillIndex, maxPoint);
			eventSkillPatternSkillIdList[patternNo] = maxSkillId;
			skillEventBonusPoint += maxPoint;
			return true;
        }
        else
        {
			// 演出済みのパターンへの置きかえが発生するか判定
			CheckBonusSkill(BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillId);
        }

		// Also returned after the CheckBonusSkill branch, even when that branch raised the total.
		return false;
	}

	/// <summary>
	/// Lets a stronger skill take over a slot already claimed for the same pattern, and adds only
	/// the point difference. Example: the recorded skill scores 10 and the new one 15, so 5 is
	/// added and the slot now holds the new id.
	/// </summary>
	private void CheckBonusSkill(int _actionSkillID)
    {
		if (eventSkillPatternSkillIdList == null)
        {
			return;
        }

		// 編成されているスキルで演出対象になったパターンがあるかを検索
		var index = eventSkillPatternList.FindIndex(s => Singleton<MonsterManager>.Instance.CheckSamePattern(_actionSkillID, s) == true);
		if (index < 0)
        {
			return;
        }

		var pattern = eventSkillPatternList[index];
		int increasePoint = -1;
		int patternNo = -1;
		// The loop keeps overwriting increasePoint and patternNo, so when several slots qualify,
		// the last qualifying slot is replaced, not the one with the largest gain.
		for (int i = 0; i < eventSkillPatternSkillIdList.Count; i++ )
        {
			// 演出済みの行と合致する行がある場合
			if(Singleton<MonsterManager>.Instance.CheckSamePattern(eventSkillPatternSkillIdList[i], pattern) == true)
            {
				// 演出済みの行と比較して、ボーナスが加算される場合
				int sumPoint = _calcSkillPoint(eventSkillPatternSkillIdList[i], pattern);
				int tmpPoint = _calcSkillPoint(_actionSkillID, pattern);
				if (tmpPoint > sumPoint)
				{
					increasePoint = (tmpPoint - sumPoint);
					patternNo = i;
				}
			}
		}
		// Stays -1 when no slot qualifies, so nothing changes.
		if (increasePoint > 0)
        {
			eventSkillPatternSkillIdList[patternNo] = _actionSkillID;
			skillEventBonusPoint += increasePoint;
		}
	}

	/// <summary>
	/// Applies the skill's bonus rate as a percentage and rounds up. Example: Point 7 with rate 115
	/// gives 805 / 100f = 8.05, which becomes 9. Point 30 with rate 100 stays 30.
	/// </summary>
	private int _calcSkillPoint(int actionSkillId, EventSkillPatternData data)
	{
		int point = data.Point;
		int bonus = _getBonusRate(actionSkillId);
		// point * bonus is integer math before the float division.
		return (int)System.Math.Ceiling(point * bonus / 100f);
	}

	/// <summary>
	/// Mirrors _getBonusRate but returns the setting value of the entry with the highest rate above
	/// 100, or 0 when no entry beats 100. A rate equal to the current max does not replace it, so
	/// on a tie the earlier entry wins.
	/// </summary>
	private int _getBonusType(int actionSkillId)
    {
		int max = 100;
		int type = 0;
		if (this.eventSettingInfoData != null && actionSkillId > 0)
        {
			actionSkillMasterData actionMaster = masterDataManager.Instance.getActionSkillMasterData(actionSkillId);
			List<EventSettingInfoData.SettingData> listData = this.eventSettingInfoData.SettingDataList;
			for(int i=0; i < listData.Count; i++)
            {
				// The bonus kind comes from the settings object, not from each entry, so every
				// entry is compared against the same skill property.
				switch((EventSettingInfoData.BonusType)eventSettingInfoData.Type)
                {
					case EventSettingInfoData.BonusType.属性:
						if (listData[i].value == actionMaster.SkillAttribute)
						{
							if (listData[i].rate > max)
							{
								max = System.Math.Max(max, listData[i].rate);
								type = listData[i].value;
							}
						}
						break;
					case EventSettingInfoData.BonusType.攻撃形状:
						if (listData[i].value == actionMaster.Type)
						{
							if (listData[i].rate > max)
							{
								max = System.Math.Max(max, listData[i].rate);
								type = listData[i].value;
							}
						}
						break;
				}
			}
        }
		return type;
	}

	/// <summary>
	/// Returns the highest matching rate, with 100 as the floor. Rates below 100 never lower it,
	/// and a missing settings object or skill id of 0 or less gives 100, meaning no bonus.
	/// </summary>
	private int _getBonusRate(int actionSkillId)
    {
		int max = 100;
		if (this.eventSettingInfoData != null && actionSkillId > 0)
		{
			actionSkillMasterData actionMaster = masterDataManager.Instance.getActionSkillMasterData(actionSkillId);
			List<EventSettingInfoData.SettingData> listData = this.eventSettingInfoData.SettingDataList;
			for (int i = 0; i < listData.Count; i++)
			{
				switch ((EventSettingInfoData.BonusType)eventSettingInfoData.Type)
				{
					// Attribute bonus: an entry applies when its value equals the skill's
					// SkillAttribute.
					case EventSettingInfoData.BonusType.属性:
						if (listData[i].value == actionMaster.SkillAttribute)
						{
							max = System.Math.Max(max, listData[i].rate);
						}
						break;
					// Attack-shape bonus: an entry applies when its value equals the skill
					// master's Type. Any other bonus kind leaves the rate at 100.
					case EventSettingInfoData.BonusType.攻撃形状:
						if (listData[i].value == actionMaster.Type)
						{
							max = System.Math.Max(max, listData[i].rate);
						}
						break;
				}
			}
		}
		return max;
	}
	/// <summary>
	/// Spawns the floating point popup over the unit. _skillIndex is not used here.
	/// </summary>
	void getSkillEventPoint(int _unit, int _skillIndex, int _point)
	{
		// ポイント表示演出オブジェクト生成
		string path = "Quest/Parts/SkillEventObject";
		GameObject rhsObj = Instantiate(Resources.Load(path) as GameObject) as GameObject;
		if (rhsObj != null)
		{
			int eventId = masterDataManager.Instance.battleData.battleEventInfo.EventId;
			// シーン上に配置
			rhsObj.transform.parent = BattlePlayer.unitData[_unit].obj.transform;
			// Attached to the unit object and placed 80 units above its origin at unit scale, so
			// the popup follows the unit.
			rhsObj.transform.localPosition = new Vector3(0, 80, 0);
			rhsObj.transform.localScale = new Vector3(1, 1, 1);

			// 変化を表示
			rhsObj.transform.FindChild("Object").gameObject.transform.FindChild("Point").gameObject.GetComponent<UILabel>().text = _point.ToString();

			// The item icon is set only for a positive event id, so the popup shows only the
			// number otherwise.
			if (eventId > 0)
			{
				UITexture texture = rhsObj.transform.FindChild("Object").gameObject.transform.FindChild("EventItem").gameObject.GetComponent<UITexture>();
				TreasureEventInfo.SetEventMissionItemTexture(eventId, texture);
			}
			// 表示
			rhsObj.SetActive(true);
			rhsObj.GetComponent<Animation>().Play();
			// Destroyed 4 seconds after spawning, whatever state the animation is in.
			GameObject.Destroy(rhsObj, 4f);
		}
	}

	// ===== フロアステータススコアイベント用変数 =====
	public int ScoreEventUnitTotalHp{get{return scoreEventUnitTotalHp;}}
	/// <summary>
	/// Sum of unitMaxHp over every party unit, taken at the start of the battle; exposed through
	/// ScoreEventUnitTotalHp.
	/// </summary>
	private int							scoreEventUnitTotalHp;		// スコアイベント時の自軍総HP

	// スコアイベント関連：バトルキャラHPデータを記録する処理
	void initScoreEventData()
	{
		// クリアして追加し直し
		scoreEventDataList.Clear();
		
		// 自軍総HPを記録しておく
		scoreEventUnitTotalHp = 0;
		// Every unit is counted whatever its current HP, so the total is the full party maximum.
		for (int i = 0; i < battlePlayer.unitData.Length; i++)
		{
			scoreEventUnitTotalHp += battlePlayer.unitData[i].unitMaxHp;
		}
		// ソロタワースコアパラメータ自軍HP総和設定
		if (masterDataManager.Instance.worldQuestData.soloTowerScoreData != null)
        {
			// Copied into the solo tower score data only when that data exists.
			masterDataManager.Instance.worldQuestData.soloTowerScoreData.PartyHPSUM = scoreEventUnitTotalHp;
		}
	}

	// ===== 各フロアクリア時に保存したスコアを、ソロタワーのスコアデータへ反映する関数 =====
	void loadScoreEventSaveData()
	{
		// Replays every stored floor into the solo tower data. Index i becomes floor i + 1, so
		// entry 0 is floor 1.
		for (int i = 0; i < scoreEventDataList.Count; i++)
		{
			// ソロタワースコアデータがある場合
			SoloTowerScoreData soloTowerScoreData = masterDataManager.Instance.worldQuestData.soloTowerScoreData;
			// DeadCount is written again on each pass; the value is the same every time.
			if (soloTowerScoreData != null)
			{
				// 死亡回数記録
				soloTowerScoreData.DeadCount = DeadCount;
				// ソロタワーのスコアデータを設定する
				int floor = i + 1;
				soloTowerScoreData.UpdateScore(scoreEventDataList[i], floor);
			}
		}
	}
	// 現在のフロアのスコアをソロタワーのスコアデータへ反映
	void updateScoreEventData()
	{
		// ソロタワースコアデータがない場合
		if (masterDataManager.Instance.worldQuestData.soloTowerScoreData == null)
		{
			// The caller in scoreEventMain only reaches this with at least one entry, which the
			// nowFloor - 1 index needs.
			return;
		}

		// 現在の階
		int nowFloor = scoreEventDataList.Count;

		// ソロタワーのスコアデータを設定する
		masterDataManager.Instance.worldQuestData.soloTowerScoreData.UpdateScore(scoreEventDataList[nowFloor - 1], nowFloor);
		// ソロタワーのスコアデータに死亡回数設定
		masterDataManager.Instance.worldQuestData.soloTowerScoreData.DeadCount = DeadCount;
	}

	// ===== フロアステータススコアイベント処理 ======
	// スコアイベント関連：フロアスコアデータの初期化を行う処理
	void initFloorScoreEventData()
	{
		// 追加
		SCORE_EVENT_DATA data = new SCORE_EVENT_DATA();
		// Every counter starts at zero, and this new last entry becomes the target of all the
		// add/set helpers.
		data.overKillPoint = 0;
		data.overKillEnemyHp = 0;
		data.turnNum = 0;
		data.damagePoint = 0;
		data.comboNum = 0;
		data.pieceMoveCount = 0;
		data.pieceOperationTime = 0;

		// Appending rather than replacing keeps earlier floors for loadScoreEventSaveData.
		scoreEventDataList.Add(data);
	}

	// スコアイベント関連：オーバーキルボーナスの更新を行う処理
	void setScoreEventDataOverKillPoint(int _point, int _enemyHp)
	{
		// 最終要素取得
		int now = scoreEventDataList.Count - 1;
		// With no floor entry yet, the update is dropped. The same guard appears in each helper
		// below.
		if (now < 0)
		{
			return;
		}
		SCORE_EVENT_DATA data = scoreEventDataList[now];
		// Overkill values overwrite the previous ones, unlike the other counters, which
		// accumulate.
		data.overKillPoint = _point;
		data.overKillEnemyHp = _enemyHp;
		// The entry is read into a local, changed, and stored back by index so that the change
		// reaches the list.
		scoreEventDataList[now] = data;
	}

	// スコアイベント関連：ターン経過数の記録を行う処理
	void addScoreEventDataTurnNum()
	{
		// 最終要素取得
		int now = scoreEventDataList.Count - 1;
		if (now < 0)
		{
			return;
		}
		SCORE_EVENT_DATA data = scoreEventDataList[now];
		// One call adds exactly one turn to the current floor.
		data.turnNum++;
		scoreEventDataList[now] = data;
	}

	// スコアイベント関連：ダメージポイントの記録を行う処理
	void addScoreEventDataDamagePoint(int _point)
	{
		// 最終要素取得
		int now = scoreEventDataList.Count - 1;
		if (now < 0)
		{
			return;
		}
		SCORE_EVENT_DATA data = scoreEventDataList[now];
		data.damagePoint += _point;
		scoreEventDataList[now] = data;
	}

	// スコアイベント関連：コンボ数の記録を行う処理
	void addScoreEventDataComboNum(int _point)
	{
		// 最終要素取得
		int now = scoreEventDataList.Count - 1;
		if (now < 0)
		{
			return;
		}
		SCORE_EVENT_DATA data = scoreEventDataList[now];
		data.comboNum += _point;
		scoreEventDataList[now] = data;
	}

	// スコアイベント関連：ピースを動かした回数の記録を行う処理
	void addScoreEventDataPieceMoveCount(int _count)
	{
		// 最終要素取得
		int now = scoreEventDataList.Count - 1;
		if (now < 0)
		{
			return;
		}
		SCORE_EVENT_DATA data = scoreEventDataList[now];
		data.pieceMoveCount += _count;
		scoreEventDataList[now] = data;
	}

	// スコアイベント関連：ピースを動かした時間の記録を行う処理
	void addScoreEventDataPieceOperationTime(float _time)
	{
		// 時間がマイナスの場合
		if(_time < 0)
		{
			// Negative durations are ignored, so the operation time never goes down.
			return;
		}

		// 最終要素取得
		int now = scoreEventDataList.Count - 1;
		if (now < 0)
		{
			return;
		}
		SCORE_EVENT_DATA data = scoreEventDataList[now];
		data.pieceOperationTime += _time;
		scoreEventDataList[now] = data;
	}

	// スコアイベント関連：スコア表示を行う処理
	bool scoreEventMain()
	{
		// Advances the score-result sequence one state per call and returns true only from END.
		// Each END appends a new floor entry.
		bool ret = false;
		switch (m_seqScoreEventResult)
		{
			// スコアイベントの初期化フロー
			case _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_INIT:
				// もしステータス表示がない場合（最初の表示）
				if (scoreEventDataList.Count <= 0)
				{
					// バトル終了時にデータの検索を行わないといけないため
					setScoreEventInfoConnect();
					// First call of the battle, with no floor entries yet: fetches the activity
					// log and jumps to END, which creates the floor 1 entry.
					m_seqScoreEventResult = _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_END;
				}
				else
				{
					// キャラ隠し
					dispOutPieceConditionEffectAll(true);
					// Hides the unit condition effects so that the result popup is not covered.
					// The close callback shows them again.
					m_seqScoreEventResult = _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_SCORE_INIT;
				}
				break;
			case _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_SCORE_INIT:
				// データが入っている場合
				if (scoreEventDataList.Count > 0)
				{
					// list内の最後のスコアデータを設定する
					updateScoreEventData();
					// The popup close callback starts the next log fetch and moves to END. Until
					// then the SCORE state does nothing, which holds the battle.
					UIManager.ShowModal("PopupSoloTowerResult", null, (Dictionary<string, object> result) =>
					{
						// キャラ表示
						dispInPieceConditionEffectAll(true);
						// 次のスコアイベント情報を取得しに行く
						setScoreEventInfoConnect();
						m_seqScoreEventResult = _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_END;
					}, false);

					// スコア表示処理に進む
					m_seqScoreEventResult = _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_SCORE;
				}
				else {
					// データが入っていない場合はバトルへ移行
					m_seqScoreEventResult = _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_END;
				}
				break;
			// スコアイベント関連：ボーナス表示中処理
			case _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_SCORE:
				// Waiting state; only the popup callback leaves it.
				break;
			// スコアイベント関連：表示終了
			case _SEQ_SCORE_EVENT_RESULT._SEQ_SCORE_EVENT_RESULT_END:
				// 次のフロア用のスコアデータを追加
				initFloorScoreEventData();
				// The new entry is added on each pass through END, so the caller should stop
				// calling once true comes back.
				ret = true;
				break;
		}
		return ret;
	}

	// スコアイベント情報を取りに行く
	void setScoreEventInfoConnect()
	{
		// Both flags are cleared before the request, so a message from an earlier floor cannot be
		// shown for this one.
		m_scoreEventFloorChangeFlag = false;
		m_scoreEventConnectLogFlag = false;
		APIAccessParameter param = new APIAccessParameter();
		param.m_nActivityLogCategory = 1;
		param.m_nActivityLogType = 12;

		// Success and error handlers are named by string and looked up on this object.
		APIAgent.Instance.Access(
			APIAccessId.ID.WORLD_ACTIVITY_LOG,
			this, "scoreEventInfoSuccess", "scoreEventInfoError",
			param,
			false
		);
	}

	// スコアイベント情報を取れた後の行動
	void scoreEventInfoSuccess()
	{
		if (masterDataManager.Instance.worldQuestData.activityLogMessage != string.Empty)
		{
			// Arms the banner; scoreEventInfoManager shows it once the floor-change flag is also
			// set.
			m_scoreEventConnectLogFlag = true;
		}
	}

	// スコアイベント情報取得失敗時の行動
	void scoreEventInfoError()
	{

	}

	// スコアイベント情報を表示していく
	void setScoreEventInfo(string _infoStr)
	{
		// アクティビティメッセージ
		activityLogObj.SetActive(true);

		GameObject mesWarp = activityLogObj.transform.FindChild("wrap").gameObject;
		GameObject mesBg = activityLogObj.transform.FindChild("infoBg").gameObject;

		// 初期化
		Util.SetLocalY(mesBg.transform, -100f);
		// Start layout: the background sits 100 units low and the message strip 800 units to the
		// right, ready to slide in.
		Util.SetLocalX(mesWarp.transform, 800f);

		// Both labels are hidden so that only the one chosen below shows.
		activityLogObj.transform.FindChild("wrap/longMessage").gameObject.SetActive(false);
		activityLogObj.transform.FindChild("wrap/message").gameObject.SetActive(false);

		// メッセージログの設定と初期化
		UILabel mesLabel;

		// 文字数が多い場合
		bool longMessage = _infoStr.Length > _PUZZLE_MAX;
		// The label is chosen by character count against _PUZZLE_MAX; the long label starts at x
		// -300.
		if (longMessage)
		{
			mesLabel = activityLogObj.transform.FindChild("wrap/longMessage").GetComponent<UILabel>();
			Util.SetLocalX(mesLabel.transform, -300f);
			activityLogObj.transform.FindChild("wrap/longMessage").gameObject.SetActive(true);
		}
		else
		{
			mesLabel = activityLogObj.transform.FindChild("wrap/message").GetComponent<UILabel>();
			activityLogObj.transform.FindChild("wrap/message").gameObject.SetActive(true);
		}

		// メッセージ設定
		mesLabel.text = _infoStr;

		// バナー出現
		iTween.MoveTo(mesBg, iTween.Hash("y", 0f, "islocal", true,
			"time", attackBreathInterval, "easetype", iTween.EaseType.linear));

		// メッセージ移動開始
		float time = 1f;
		// Timeline: the background slides up over attackBreathInterval, and after 1 second the
		// strip slides in over TIME_EFFECT_PARTICLE_REACH (R below).
		float move_time = TIME_EFFECT_PARTICLE_REACH;

		iTween.MoveTo(mesWarp, iTween.Hash("x", 0f, "islocal", true,
			"time", move_time, "delay", time, "easetype", iTween.EaseType.linear));

		// 文字数が多い場合
		var longMesWidth = mesLabel.width - 600f;
		// Only a long label wider than 600 scrolls. Example: width 900 leaves 300 to scroll, done
		// in 300 / 150 = 2 seconds, starting at R + 2.7.
		if (longMessage && longMesWidth > 0)
		{
			time = move_time + time + 1.7f;
			move_time = longMesWidth / 150f;

			iTween.MoveTo(mesLabel.gameObject, iTween.Hash("x", -300f - longMesWidth, "islocal", true,
				"time", move_time, "delay", time, "easetype", iTween.EaseType.linear));

			// The strip exit starts 2.5 seconds after the scroll ends. With the example, that is R
			// + 7.2 seconds after the call.
			time = move_time + time + 2.5f;
			move_time = TIME_EFFECT_PARTICLE_REACH;

			iTween.MoveTo(mesWarp, iTween.Hash("x", -800f, "islocal", true,
				"time", move_time, "delay", time, "easetype", iTween.EaseType.linear, "oncomplete", "finishScoreEventInfo"));
		}
		else
		{
			// 一定時間移動
			time = move_time + time + 3f;
			// Short message: it rests for 3 seconds, so the exit starts at R + 4 and ends at 2R +
			// 4.
			iTween.MoveTo(mesWarp, iTween.Hash("x", -800f, "islocal", true,
				"time", move_time, "delay", time, "easetype", iTween.EaseType.linear, "oncomplete", "finishScoreEventInfo"));
		}

		// バナー退場開始
		time = move_time + time + 0.4f;
		iTween.MoveTo(mesBg, iTween.Hash("y", -300d, "islocal", true,
					 "time", attackBreathInterval, "delay", time, "easetype", iTween.EaseType.linear));
	}

	// アクティビティメッセージ表示終了
	void finishScoreEventInfo(string _param)
	{
		activityLogObj.SetActive(false);
		// Puts the long label back at -300 so that the next long message scrolls from the same
		// place.
		Util.SetLocalX(activityLogObj.transform.FindChild("wrap/longMessage"), -300f);
	}

	// スコアイベント情報表示管理
	void scoreEventInfoManager()
	{
		// 階層移動済みで表示データがある場合
		if (m_scoreEventFloorChangeFlag && m_scoreEventConnectLogFlag)
		{
			// アクティビティログが取れている場合
			if (masterDataManager.Instance.worldQuestData.activityLogMessage != string.Empty)
			{
				// Shown at most once per fetch, because both flags are cleared right after,
				// whether or not the message was empty.
				setScoreEventInfo(masterDataManager.Instance.worldQuestData.activityLogMessage);
			}
			// フラグリセット
			m_scoreEventFloorChangeFlag = false;
			m_scoreEventConnectLogFlag = false;
		}
	}

	// ===== フィールドギミック関連処理 =====
	public masterDataManager.WEATHER StageWeather { get { return m_stageWeather; } }

	// フィールドギミック演出処理
	bool fieldEffectMain()
	{
		// Weather intro sequence, one state per call, returning true only in END. It ends at once
		// when there is no weather.
		bool ret = false;
		switch (m_seqFieldEffect)
		{
			case _SEQ_FIELD_EFFECT.INIT:
				if (m_stageWeather == masterDataManager.WEATHER.NONE)
					m_seqFieldEffect = _SEQ_FIELD_EFFECT.END;
				else
					m_seqFieldEffect = _SEQ_FIELD_EFFECT.EFFECT_INIT;
				break;
			case _SEQ_FIELD_EFFECT.EFFECT_INIT:
				{
					// A null name means there is no effect for this weather id, so the effect is
					// skipped and only the icon and tutorial steps run.
					string path = getFieldEffectFileName((int)m_stageWeather);
					if (path == null)
					{
						m_seqFieldEffect = _SEQ_FIELD_EFFECT.EFFECT_END;
					}
					else
					{
						m_seqFieldEffect = _SEQ_FIELD_EFFECT.EFFECT_LOAD;
						// The state is set to EFFECT_LOAD before the request, and EFFECT_LOAD does
						// nothing, so only the load callback moves the sequence on.
						AssetManager.LoadGameObjectAsync(
							"Quest/effect/" + path,
							path,
							typeof(GameObject),
							(obj) =>
							{
								if (obj != null)
								{
									try
									{
										// 天候ギミックエフェクト
										m_weatherEffectObject = (GameObject)UnityEngine.Object.Instantiate(obj);
										m_weatherEffectObject.transform.parent = unitSkillEffectParent.transform;
										// The effect is centered on the center panel's world
										// position.
										Util.SetX(m_weatherEffectObject.transform, centerPanel.transform.position.x);
										Util.SetY(m_weatherEffectObject.transform, centerPanel.transform.position.y);
										m_weatherEffectObject.SetActive(true);
										// Stop and Clear before Play make the particles start from
										// empty.
										m_weatherEffectObject.particleSystem.Stop();
										m_weatherEffectObject.particleSystem.Clear();
										m_weatherEffectObject.particleSystem.Play();

										// 天候ギミック切り替え音
										playSeFieldEffect((int)m_stageWeather);

										// パズル部分を暗くする
										skillEffectBgObject.SetActive(true);
										m_seqFieldEffect = _SEQ_FIELD_EFFECT.EFFECT;
									}
									catch
									{
										// On any exception the sequence goes to EFFECT_END and
										// destroys a half-set-up object, so the battle does not
										// stall in loading.
										m_seqFieldEffect = _SEQ_FIELD_EFFECT.EFFECT_END;
										if (m_weatherEffectObject != null)
										{
											UnityEngine.Object.Destroy(m_weatherEffectObject);
											m_weatherEffectObject = null;
										}
									}
								}
								else
								{
									// A failed load skips straight to the icon step as well.
									m_seqFieldEffect = _SEQ_FIELD_EFFECT.EFFECT_END;
								}
							},
							true, null, null, false, true, null
						);
					}
				}
				break;
			case _SEQ_FIELD_EFFECT.EFFECT_LOAD:
				break;
			case _SEQ_FIELD_EFFECT.EFFECT:
				// Polled every call; the effect ends when its particle system stops playing, then
				// the object is destroyed and the puzzle area is no longer dimmed.
				if (!m_weatherEffectObject.particleSystem.isPlaying)
				{
					if (m_weatherEffectObject != null)
					{
						UnityEngine.Object.Destroy(m_weatherEffectObject);
						m_weatherEffectObject = null;
					}

					// パズル部分を暗くするを戻す
					skillEffectBgObject.SetActive(false);
					m_seqFieldEffect = _SEQ_FIELD_EFFECT.EFFECT_END;
				}
				break;
			case _SEQ_FIELD_EFFECT.EFFECT_END:
				// 演出開始時点に切り替えると色々おかしい部分が出てしまうので切り替えて終了
				setWeatherIcon();
				if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_NORMAL)
				{
					// チュートリアル表示を行ったかどうかのチェック
					bool isCheck = ClientDataMgr.CheckClientFlag( ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_WEATHER);
					// Only normal game mode can show the weather tutorial, and only until the
					// client flag is saved.
					if( false == isCheck )
					{
						// 未チェックの場合はチュートリアル表示
						m_seqFieldEffect = _SEQ_FIELD_EFFECT.TIPS_INIT;
					}
					else
					{
						m_seqFieldEffect = _SEQ_FIELD_EFFECT.END;
					}
				}
				else
				{
					m_seqFieldEffect = _SEQ_FIELD_EFFECT.END;
				}
				break;
			case _SEQ_FIELD_EFFECT.TIPS_INIT:
				// キャラ隠し
				dispOutPieceConditionEffectAll(true);
				// パズル部分を暗くする
				skillEffectBgObject.SetActive(true);
				{
					// チュートリアル表示
					UIBase uiInstance = UIManager.ShowCommonWindow( "TabHolderMiddleInImage_PuzzleGimmick",null,( param ) =>
					{
						// キャラ表示
						dispInPieceConditionEffectAll(true);
						// パズル部分を暗くするを戻す
						skillEffectBgObject.SetActive(false);
						// チュートリアルが表示されたのでフラグ設定
						ClientDataMgr.SetClientFlag( ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_WEATHER, true );
						// クライアントデータを保存する
						ClientDataMgr.SaveAll();
						// The flag is saved before the sequence ends, so the tutorial is not shown
						// again.
						m_seqFieldEffect = _SEQ_FIELD_EFFECT.END;
					});
					WindowPuzzleGimmick weatherTutorialWindow = uiInstance.GetComponent<WindowPuzzleGimmick>();
					weatherTutorialWindow.setInfo( "tutorial_weather", "TUTORIAL_WEATHER", false );
				}
				// Set after the window opens; TIPS then waits for the close callback.
				m_seqFieldEffect = _SEQ_FIELD_EFFECT.TIPS;
				break;
			case _SEQ_FIELD_EFFECT.TIPS:
				break;
			case _SEQ_FIELD_EFFECT.END:
				ret = true;
				break;
		}
		return ret;
	}

	/// <summary>
	/// Id 0, negative ids and ids past the table give null. Example: a table of length 6 accepts
	/// ids 1 to 5.
	/// </summary>
	private string getFieldEffectFileName(int _id)
	{
		if (_id <= 0 || _id > fieldEffectFileName.Length - 1)
		{
			return null;
		}
		return fieldEffectFileName[_id];
	}

	/// <summary>
	/// Same bounds as the file-name lookup, with _SOUND_SE_NONE meaning no sound.
	/// </summary>
	private GameSoundManager._SOUND_SE getFieldEffectSeId(int _id)
	{
		if (_id <= 0 || _id > fieldEffectSeId.Length - 1)
		{
			return GameSoundManager._SOUND_SE._SOUND_SE_NONE;
		}
		return fieldEffectSeId[_id];
	}

	private void playSeFieldEffect(int _id)
	{
		GameSoundManager._SOUND_SE se = getFieldEffectSeId(_id);
		if (se != GameSoundManager._SOUND_SE._SOUND_SE_NONE)
		{
			GameSoundManager.Instance.playSE(se, false, false, 3);
		}
	}

	/// <summary>
	/// Returns 1.1 for the attribute the weather favours and 0.9 for the one it weakens. Any other
	/// attribute, and any weather not listed, gives 0.
	/// </summary>
	float checkWeatherAttributeCoefficient( monsterMasterData.MONSTER_ATTRIBUTE _attribute )
	{
		float ret = 0f;
		// Fire favours red and weakens green.
		if( m_stageWeather == masterDataManager.WEATHER.FIRE )
		{
			if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED )
			{
				// プラスレート
				ret = 1.1f;
			}
			else if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN )
			{
				// マイナスレート
				ret = 0.9f;
			}
		}
		else if( m_stageWeather == masterDataManager.WEATHER.WATER )
		{
			// Water favours blue and weakens red.
			if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE )
			{
				// プラスレート
				ret = 1.1f;
			}
			else if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED )
			{
				// マイナスレート
				ret = 0.9f;
			}
		}
		else if( m_stageWeather == masterDataManager.WEATHER.TREE )
		{
			// Tree favours green and weakens blue.
			if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN )
			{
				// プラスレート
				ret = 1.1f;
			}
			else if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE )
			{
				// マイナスレート
				ret = 0.9f;
			}
		}
		else if( m_stageWeather == masterDataManager.WEATHER.LIGHT )
		{
			// Light favours yellow and weakens purple.
			if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW )
			{
				// プラスレート
				ret = 1.1f;
			}
			else if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE )
			{
				// マイナスレート
				ret = 0.9f;
			}
		}
		else if( m_stageWeather == masterDataManager.WEATHER.DARK )
		{
			// Dark favours purple and weakens yellow.
			if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE )
			{
				// プラスレート
				ret = 1.1f;
			}
			else if( _attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW )
			{
				// マイナスレート
				ret = 0.9f;
			}
		}
		return ret;
	}

	/// <summary>
	/// Writes the weather coefficient into every unit, dead or alive.
	/// </summary>
	void updateWeatherPlayerParam( ref battlePlayerData _battlePlayer )
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			_battlePlayer.unitData[i].weatherCoefficient = checkWeatherAttributeCoefficient( _battlePlayer.unitData[i].attribute );
		}
	}

	void updateWeatherEnemyParam()
	{
		for( int i = 0 ; i < enemyList.Count() ; i++ )
		{
			enemyList[i].weatherCoefficient = checkWeatherAttributeCoefficient( enemyList[i].attribute );
		}
	}

	/// <summary>
	/// All adjustments are zeroed first, so a change of weather leaves nothing from the previous
	/// one.
	/// </summary>
	void updateWeatherPieceLot()
	{
		for( int i = 0; i < weatherPieceAppearLot.Length; i++ )
		{
			weatherPieceAppearLot[i] = 0;
		}
		if( m_stageWeather == masterDataManager.WEATHER.FIRE )
		{
			// Each weather raises one slot by 3 and lowers another by 3, so the adjustments sum to
			// 0.
			weatherPieceAppearLot[  0] = 3;
			weatherPieceAppearLot[  2] = -3;
		}
		else if( m_stageWeather == masterDataManager.WEATHER.WATER )
		{
			weatherPieceAppearLot[  1] = 3;
			weatherPieceAppearLot[  0] = -3;
		}
		else if( m_stageWeather == masterDataManager.WEATHER.TREE )
		{
			weatherPieceAppearLot[  2] = 3;
			weatherPieceAppearLot[  1] = -3;
		}
		else if( m_stageWeather == masterDataManager.WEATHER.LIGHT )
		{
			weatherPieceAppearLot[  3] = 3;
			weatherPieceAppearLot[  4] = -3;
		}
		else if( m_stageWeather == masterDataManager.WEATHER.DARK )
		{
			weatherPieceAppearLot[  4] = 3;
			weatherPieceAppearLot[  3] = -3;
		}
	}

	void updateWeatherParam()
	{
		// The player side is passed by ref so that writes into it reach the field. In PVP the
		// opposing player's units get coefficients; otherwise enemyList does.
		updateWeatherPlayerParam( ref turnBattlePlayer );
		// PVPなら相手プレイヤーにも適用
		if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{
			updateWeatherPlayerParam( ref turnBattleEnemyPlayer );
		}
		else
		{
			updateWeatherEnemyParam();
		}

		// Piece adjustments are rebuilt for every weather; the icon is hidden only when there is
		// no weather.
		updateWeatherPieceLot();
		// 天候がない場合はアイコンを消す
		clearWeatherIcon();
	}

	// 天候ギミック判定
	// 設定してあれば true を返す
	bool setWeatherPoisonDamage()
	{
		// Only poison weather deals damage here; the return value tells the caller whether this
		// effect ran.
		if( m_stageWeather != masterDataManager.WEATHER.POISON )
		{
			return false;
		}
		// The player's party is always hit. The opposing party is hit only in PVP, and enemyList
		// is not touched.
		setWeatherPlayerPoisonDamage( ref turnBattlePlayer );
		if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{
			setWeatherPlayerPoisonDamage( ref turnBattleEnemyPlayer );
		}
		// 悪臭の音
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BAD_POISON, false, false, 3);
		// ドスッっと言う音
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_ENEMY_NOMAL, false, false, 3);
		return true;
	}

	// ダメージ設定
	void setWeatherPlayerPoisonDamage( ref battlePlayerData _battlePlayer )
	{
		int loop;
		int setDamage;
		// Dead units are skipped, and each living unit takes damage computed from its own maximum
		// HP and m_weatherPoisonDamageRatio.
		for( loop = 0; loop < _battlePlayer.unitData.Length; loop++ )
		{
			// 死んでたらスルー
			if( _battlePlayer.unitData[loop].checkDead() )
			{
				continue;
			}
			// ダメージ計算
			setDamage = getSkillParam( _battlePlayer.unitData[loop].unitMaxHp, m_weatherPoisonDamageRatio );		// 最大HP基準
			// ダメージセット
			setUnitPoisonDamageUnit( ref _battlePlayer, loop, setDamage );
			// ダメージエフェクトの設定
			loadEffectDataParticle(piecePoisonEnemyEffectPrefab, _battlePlayer.unitData[loop].getWorldPos().x, _battlePlayer.unitData[loop].getWorldPos().y, 1f, false);
		}
		// 死亡判定
		setAbilityUnitDead( ref _battlePlayer,  -1,  -1 );
	}

	void setWeatherIcon()
	{
		if( m_stageWeather == masterDataManager.WEATHER.NONE )
		{
			return;
		}
		// 表示予定の属性アイコンのスプライト設定
		string spriteName = masterDataManager.Instance.getWeatherIconSpriteName( m_stageWeather );
		// With no sprite name for this weather, the icon is hidden rather than showing an old
		// sprite.
		if( spriteName != null )
		{
			weatherTypeIconSprite.spriteName = spriteName;
			weatherTypeIconObject.SetActive( true );
		}
		else
		{
			weatherTypeIconObject.SetActive( false );
		}

	}

	void clearWeatherIcon()
	{
		// Only hides the icon; it never turns the icon on, which only setWeatherIcon does.
		if( m_stageWeather == masterDataManager.WEATHER.NONE )
		{
			weatherTypeIconObject.SetActive( false );
		}
	}

	// ===== ギミック関連処理 =====
	public int GimmickTurnLimitCount { get { return m_gimmickTurnLimitCount; } }

	/// <summary>
	/// Exposes m_stageSaveStartBossHp read-only to other classes.
	/// </summary>
	public int StageSaveStartBossHp { get { return m_stageSaveStartBossHp; } }

}
