using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_EDITOR
#endif
//--------------------------------------------------------------
// バトル画面
//--------------------------------------------------------------
public partial class battleMain : MonoBehaviour
{
	//--------------------------------------------------------------
	// ボス前ストーリーインフォ初期化
	//--------------------------------------------------------------
	private void loadStageAgainInfo() {
		m_stageAgainFirstFloor = false;
		m_stageAgainRockReplace = false;
		m_stageAgainRockReplaceInfoList.Clear();
		m_enemyStageAgainInfoList.Clear();
		m_deadEnemyStageAgainInfoList.Clear();
		if (masterDataManager.Instance.battleData.battleInfo.StageSave != 1) {
			return;
		}
		if (!masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveFlag) {
			return;
		}
		if (masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveId != GameManager.instance.SelectDungeonId) {
			return;
		}
		// フロア前状態ではないとき現在の階から
		if (masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveWave != -1) {
			stageNo = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveWave - 1;
			m_stageAgainFirstFloor = true;
		}
		if (stageNo >= masterDataManager.Instance.battleData.battleInfo.FloorMax) {
			stageNo = masterDataManager.Instance.battleData.battleInfo.FloorMax - 1;
		}
		// ドロップ
		dropMana = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveMana;
		manaNum = dropMana;
		manaNumLabel.text = string.Format("{0:n0}", manaNum);
		dropMonsterExp = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveExp;
		expNum = dropMonsterExp;
		expNumLabel.text = string.Format("{0:n0}", dropMonsterExp);
		// 岩ポイント
		if (masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveRockFlag) {
			// 再計算なしの場合（ロード後再表示なしの場合）は保存情報から設定する。
			for (int i = 0; i < masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveRockInfoList.Count; i++) {
				Vector2 pointInfo = new Vector2();
				pointInfo.x = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveRockInfoList[i].x;
				pointInfo.y = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveRockInfoList[i].y;
				m_stageAgainRockReplaceInfoList.Add(pointInfo);
			}
			m_stageAgainRockReplace = true;
		}
		// 敵
		for (int i = 0; i < masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveEnemyInfoList.Count; i++) {
			BattleStageSaveEnemyItem enemyInfo = new BattleStageSaveEnemyItem();
			enemyInfo.WorldEnemyId = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveEnemyInfoList[i].WorldEnemyId;
			enemyInfo.Hp = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveEnemyInfoList[i].Hp;
			enemyInfo.PositionId = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveEnemyInfoList[i].PositionId;
			enemyInfo.Revive = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveEnemyInfoList[i].Revive;
			enemyInfo.Call = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveEnemyInfoList[i].Call;
			m_enemyStageAgainInfoList.Add(enemyInfo);
		}
		// 倒れている敵
		for (int i = 0 ; i < masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveDeadEnemyInfoList.Count ; i++) {
			BattleStageSaveDeadEnemyItem deadEnemyInfo = new BattleStageSaveDeadEnemyItem();
			deadEnemyInfo.WorldEnemyId = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveDeadEnemyInfoList[i].WorldEnemyId;
			deadEnemyInfo.PositionId = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveDeadEnemyInfoList[i].PositionId;
			m_deadEnemyStageAgainInfoList.Add(deadEnemyInfo);
		}
	}

	//--------------------------------------------------------------
	// ボス前ストーリーインフォ保存系の状態を渡す
	//--------------------------------------------------------------
	private bool checkStageAgainRockReplace() {
		if (masterDataManager.Instance.battleData.battleInfo.StageSave != 1) {
			return false;
		}
		if (m_stageAgainRockReplace) {
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------
	// ボス前ストーリーインフォ保存時には一部のパネルは表示されないのでそれを渡す
	//--------------------------------------------------------------
	private bool checkStageAgainRockPoint(int _x,int _y) {
		for (int i = 0; i < m_stageAgainRockReplaceInfoList.Count; i++) {
			if (m_stageAgainRockReplaceInfoList[i].x == _x) {
				if (m_stageAgainRockReplaceInfoList[i].y == _y) {
					return true;
				}
			}
		}
		return false;
	}

	//--------------------------------------------------------------
	// ボス前ストーリーインフォ保存系の状態をクリア
	//--------------------------------------------------------------
	private void clearStageAgainRockInfo() {
		m_stageAgainRockReplace = false;
		m_stageAgainRockReplaceInfoList.Clear();
	}

	//--------------------------------------------------------------
	// ボス岩置き換え対象のパネルを消しておく
	//--------------------------------------------------------------
	private void setStageAgainBoardRockReplace() {
		for (int x = 0; x < FIELD_WIDTH; x++) {
			for (int y = 0; y < FIELD_HEIGHT; y++) {
				int pi = pzlMas[x][y].pzl;
				if (pi == -1) {
					continue;
				}
				if (checkStageAgainRockPoint(x,y)) {
					deletePieceObject(pi);
					pzl[pi].setSpBroken();
				}
			}
		}
		clearStageAgainRockInfo();
	}

	//--------------------------------------------------------------
	// ボス岩置き換えの場所をフェードインするように
	//--------------------------------------------------------------
	private void setStageAgainBoardRockReplacePieceBgFadeIn()
	{
		for (int x = 0; x < FIELD_WIDTH; x++) 
		{
			for (int y = 0; y < FIELD_HEIGHT; y++) 
			{
				if (checkStageAgainRockPoint(x,y)) 
				{
					pzlMas[x][y].bgObjSprite.alpha = 0.0f;
					pzlMas[x][y].bgObjFadeValue = 0.0f;
					pzlMas[x][y].bgObjFadeCount = 0;
				}
				else 
				{
					pzlMas[x][y].bgObjSprite.alpha = 0.0f;
					pzlMas[x][y].bgObjFadeValue = 0.3f;
					pzlMas[x][y].bgObjFadeCount = 5;
				}
			}
		}
	}
	
	//--------------------------------------------------------------
	// アーティファクトによる岩の入れ替え減少
	//--------------------------------------------------------------
	private void setArtifactRockReduceStageAgainReplaceList() {
		if (masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveArtifactRockReduceNum > 0) {
			// すでにアーティファクトの減少が適用されてあればなにもしない
			return;
		}
		int rockReduce = getArtifactRockReduceNum();
		int randIndex;
		for (int i = 0; i < rockReduce; i++) {
			if (m_stageAgainRockReplaceInfoList.Count <= 0) {
				break;
			}
			randIndex = random(0,m_stageAgainRockReplaceInfoList.Count);
			m_stageAgainRockReplaceInfoList.RemoveAt(randIndex);
		}
	}

	//--------------------------------------------------------------
	// 暗転仕様時の敵設定
	//--------------------------------------------------------------
	private bool setStageAgainEnemy() {
		bool existenceBoss = false;
		for (int i = 0; i < m_enemyStageAgainInfoList.Count; i++) {
			int bi = getEnemyListsIndex(m_enemyStageAgainInfoList[i].WorldEnemyId);
			if (bi != -1) {
				BattleEnemyList enemyItem = masterDataManager.Instance.battleData.battleEnemyLists[bi];
				Vector2 position = getEnemyPosition(m_enemyStageAgainInfoList[i].PositionId,floorEnemyMax,bossFloor);
				int ei = setEnemy(bi,m_enemyStageAgainInfoList[i].PositionId,position.x,position.y,1.0f,1.0f,enemyItem,floorEnemyMax);
				enemyList[ei].hp = m_enemyStageAgainInfoList[i].Hp;
				if (enemyList[ei].hp > enemyList[ei].maxHp) {
					enemyList[ei].hp = enemyList[ei].maxHp;
				}
				if(enemyList[ei].bossFlag) {
					m_stageSaveStartBossHp = enemyList[ei].hp;
				}
				if (m_enemyStageAgainInfoList[i].Revive == 1) {
					enemyList[ei].reviveFlag = true;
				} else {
					enemyList[ei].reviveFlag = false;
				}
				if (m_enemyStageAgainInfoList[i].Call == 1) {
					enemyList[ei].callFlag = true;
				} else {
					enemyList[ei].callFlag = false;
				}
				enemyList[ei].setAgainState();
				existenceBoss = true;
			}
		}
		m_enemyStageAgainInfoList.Clear();
		return existenceBoss;
	}

	//--------------------------------------------------------------
	// 倒れている敵のリスト
	//--------------------------------------------------------------
	private void setStageAgainDeadEnemyList() {
		if (m_deadEnemyStageAgainInfoList.Count <= 0) {
			return;
		}
		deadEnemyList.Clear();
		for (int i = 0; i < m_deadEnemyStageAgainInfoList.Count; i++) {
			int worldEnemyId = m_deadEnemyStageAgainInfoList[i].WorldEnemyId;
			DEAD_ENEMY item = new DEAD_ENEMY();
			int bi = getEnemyListsIndex(worldEnemyId);
			if (bi != -1) {
				item.dataIndex = bi;
				item.positionId = m_deadEnemyStageAgainInfoList[i].PositionId;
				item.localX = 0.0f;
				item.localY = 0.0f;
				deadEnemyList.Add(item);
			}
		}
		m_deadEnemyStageAgainInfoList.Clear();
	}

	//--------------------------------------------------------------
	// 暗転時ボス系の情報があったら送信用に情報を残す
	//--------------------------------------------------------------
	private bool checkBossHpSend() {
		m_stageSaveBossHpInfo = false;
		m_stageSaveBossHp = 0;
		if (stageNo < masterDataManager.Instance.battleData.battleInfo.FloorMax - 1) {
			return false;
		}
		for (int i = 0; i < enemyList.Count; i++) {
			if (enemyList[i].bossFlag) {
				m_stageSaveBossHp = enemyList[i].hp;
				m_stageSaveBossHpInfo = true;
				m_stageSaveBossMonsterId = enemyList[i].monsterId;
				if (m_stageSaveStartBossHp == 0) {
					m_stageSaveStartBossHp = enemyList[i].maxHp;
				}
				return true;
			}
		}
		// クリア時もボスの体力は正しく渡す
		for (int i = 0; i < masterDataManager.Instance.battleData.battleEnemyLists.Length; i++) {
			if (masterDataManager.Instance.battleData.battleEnemyLists[i].Floor == stageNo + 1 &&
			    masterDataManager.Instance.battleData.battleEnemyLists[i].MonsterType != 1 && //ミッションによるモンスターは除外
			    masterDataManager.Instance.battleData.battleEnemyLists[i].Boss) {
				m_stageSaveBossHp = 0;
				m_stageSaveBossMonsterId = masterDataManager.Instance.battleData.battleEnemyLists[i].MonsterId;
				if (m_stageSaveStartBossHp == 0) {
					m_stageSaveStartBossHp = masterDataManager.Instance.battleData.battleEnemyLists[i].Hp;
				}
				return true;
			}
		}
		return false;
	}
	//--------------------------------------------------------------
	// 暗転時ダメージ表示
	//--------------------------------------------------------------
	private bool stageSaveResultInfoMain() {
		bool ret = false;
		switch (m_seqStageSaveResultInfo) {
		case _SEQ_STAGE_SAVE_RESULT_INFO.INIT:
			// ゲームオーバー表示も消す
			if (gameOverObject != null) {
				gameOverObject.SetActive(false);
			}
			for (int i = 0; i < enemyList.Count; i++)
			{
				enemyList[i].addDepth(51);
			}
			m_dispFadeSprite = skillEffectBgObject.GetComponent<UISprite>();
			m_dispFadeSprite.alpha = 0.0f;
			m_dispFadeSprite.depth = 50;
			skillEffectBgObject.SetActive(true);
			m_seqStageSaveResultInfo = _SEQ_STAGE_SAVE_RESULT_INFO.FADE;
			break;
		case _SEQ_STAGE_SAVE_RESULT_INFO.FADE:
			m_dispFadeSprite.alpha += 0.05f;
			if (m_dispFadeSprite.alpha > 0.8f) {
				m_dispFadeSprite.alpha = 0.8f;
				m_seqStageSaveResultInfo = _SEQ_STAGE_SAVE_RESULT_INFO.INFO_INIT;
			}
			break;
		case _SEQ_STAGE_SAVE_RESULT_INFO.INFO_INIT:
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("bossInfo", m_stageSaveBossHpInfo);
			param.Add("bossHp", m_stageSaveBossHp);
			param.Add("bossMaxHp", m_stageSaveStartBossHp);
			param.Add("bossMonsterId", m_stageSaveBossMonsterId);
			param.Add("UseBlur", false);
			UIManager.ShowModal("PopupUndergroundResult", param, delegate(Dictionary<string, object> dic) {
				m_seqStageSaveResultInfo = _SEQ_STAGE_SAVE_RESULT_INFO.END;
			}, false);
			m_seqStageSaveResultInfo = _SEQ_STAGE_SAVE_RESULT_INFO.INFO;
			break;
		case _SEQ_STAGE_SAVE_RESULT_INFO.END:
			ret = true;
			break;
		}
		return ret;
	}
	//--------------------------------------------------------------
	// 暗転中にじり貧になっているので、敵が居ないのは、ボスクリア
	//--------------------------------------------------------------
	private bool checkGameOverNoEnemyStageClear() {
		if (checkTargetEnemyPlayer()) {
			return false;
		}
		if (masterDataManager.Instance.battleData.battleInfo.StageSave != 1) {
			return false;
		}
		if (0 < enemyList.Count) {
			return false;
		}
		if (stageNo + 1 < masterDataManager.Instance.battleData.battleInfo.FloorMax) {
			return false;
		}
		return true;
	}
	//--------------------------------------------------------------
	// 暗転中に負けか勝つかが不明なとき、ボス敵が出現したら
	// 潜入ボスアニメは、勝ったときに表示させる。
	//--------------------------------------------------------------
	private bool checkUnderGroundBossAppearEffectForLoadEnemyBoss() {
		bool ret = true;
		for (int i = 0; i < m_enemyStageAgainInfoList.Count; i++) {
			int bi = getEnemyListsIndex(m_enemyStageAgainInfoList[i].WorldEnemyId);
			if (bi != -1) {
				BattleEnemyList enemyItem = masterDataManager.Instance.battleData.battleEnemyLists[bi];
				if (enemyItem.Boss) {
					// ボスいる
					return true;
				} else {
					ret = false;
				}
			}
		}
		return ret;
	}
}
