/*
 * Outside multiplayer, finds a party unit whose base category matches the battle's extra-episode
 * category, pairs it with the first enemy whose AI accepts that category, and shows a cut-in of
 * the two. extraEpisodeMain moves m_seqExtraSpisode one step per call through INIT, CUTIN_INIT,
 * CUTIN, CUTIN_END and END, and returns true only once END is reached. The unit and enemy indices
 * found in INIT choose the textures and text in CUTIN_INIT. The background depth saved there is
 * restored in CUTIN_END. checkExtraBossBattle separately scans master data for a floor whose enemy
 * AI targets the category of a unit in the party.
 */
using UnityEngine;
using System;

public partial class battleMain : MonoBehaviour {

	/// <summary>
	/// Each call performs at most one state's work, so the cut-in spans several calls; the result
	/// stays false until the sequence sits at END.
	/// </summary>
	private bool extraEpisodeMain() {
		bool	bRet = false;

		switch( m_seqExtraSpisode ) {
			case _SEQ_EXTRA_EPISODE.INIT:
			{
				int ret = -1;
				// Both indices start at -1 so that multiplayer, which skips the search, or a
				// search with no match falls through to END.
				m_extraSpisodeEnemyIndex = -1;
				m_extraSpisodeUnitIndex = -1;

				if(GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI) {
					// 先にモンスター番号を手に入れる場合
					for( int ii=0 ; ii<BattlePlayer.unitData.Length ; ii++) {
						// The loop stops at the first matching unit for which some enemy answers;
						// e.g. if units 1 and 3 match and only enemy 2 answers, unit 1 and enemy 2
						// are used.
						if(BattlePlayer.unitData[ii].monsterBaseCategoryID == masterDataManager.Instance.battleData.battleInfo.ExtraEpisodeMonsterCategoryId) {
							ret = getExtraEpisodeEnemyIndex(BattlePlayer.unitData[ii].monsterBaseCategoryID);
							if(ret != -1) {
								m_extraSpisodeEnemyIndex = ret;
								m_extraSpisodeUnitIndex = ii;
								m_playExtraEpisodeMonsterCategoryId = BattlePlayer.unitData[ii].monsterBaseCategoryID;
								break;
							}
						}
					}
				}

				if( m_extraSpisodeEnemyIndex != -1 && m_extraSpisodeUnitIndex != -1 ) {
					m_seqExtraSpisode = _SEQ_EXTRA_EPISODE.CUTIN_INIT;
				} else {
					m_seqExtraSpisode = _SEQ_EXTRA_EPISODE.END;
				}
				break;
			}
			case _SEQ_EXTRA_EPISODE.CUTIN_INIT:
			{
				enemyCutinObject = (GameObject)Instantiate(Resources.Load("Quest/skillCutin/FateEpisodeCutIn") as GameObject);
				enemyCutinObject.transform.parent = this.centerPanel.transform;

				// After parenting, the local position and scale are reset so the cut-in sits at
				// the panel's origin at unit scale.
				Util.SetLocalX(enemyCutinObject.transform, 0);
				Util.SetLocalY(enemyCutinObject.transform, 0);
				enemyCutinObject.transform.localScale = new Vector3(1,1,1);

				// マイモンスターの表示
				enemyCutinPlayerMonsterObject = enemyCutinObject.transform.FindChild("MyMosterCutIn").gameObject;
				MonsterManager.SetMonsterTexture(BattlePlayer.unitData[m_extraSpisodeUnitIndex].monsterID, enemyCutinPlayerMonsterObject.GetComponent<UITexture>(), null, true);

				// エネミーの表示
				enemyCutinEnemyMonsterObject = enemyCutinObject.transform.FindChild("EnemyMosterCutIn").gameObject;
				MonsterManager.SetMonsterTexture(enemyList[m_extraSpisodeEnemyIndex].monsterId, enemyCutinEnemyMonsterObject.GetComponent<UITexture>(), null, true);

				// 表示文字列の設定
				GameObject cutIn = enemyCutinObject.transform.FindChild("FateEpisodeCutIn").gameObject;
				if(cutIn != null)
				{
					GameObject cutInMainText = cutIn.transform.FindChild("CutInMainText").gameObject;
					// All three labels receive the same text from the chosen enemy.
					cutInMainText.GetComponent<UILabel>().text = enemyList[m_extraSpisodeEnemyIndex].getExtraEpisodeText(); 

					GameObject cutInMainText1 = cutIn.transform.FindChild("CutInMainText1").gameObject;
					cutInMainText1.GetComponent<UILabel>().text = enemyList[m_extraSpisodeEnemyIndex].getExtraEpisodeText();

					GameObject cutInMainText2 = cutIn.transform.FindChild("CutInMainText2").gameObject;
					cutInMainText2.GetComponent<UILabel>().text = enemyList[m_extraSpisodeEnemyIndex].getExtraEpisodeText();
					
				}

				GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_CUTIN, false, false, 3 );
				// The cut-in sound plays at once, and the coroutine plays a second effect two
				// seconds later.
				StartCoroutine( delayPlaySE(2.0f, 592) );

				// 画面を暗く
				m_baseBlackBgDepth = skillEffectBgObject.GetComponent<UISprite>().depth;
				skillEffectBgObject.GetComponent<UISprite>().depth = m_baseBlackBgDepth + pieceAppearLotBase;

				skillEffectBgObject.SetActive(true);
				dispOutPieceConditionEffectAll(true);

				enemyCutinObject.SetActive(true);
				m_seqExtraSpisode = _SEQ_EXTRA_EPISODE.CUTIN;
				break;
			}
			case _SEQ_EXTRA_EPISODE.CUTIN:
			{
				if( enemyCutinObject != null ) {
					// The state advances once the Animation component stops playing, or
					// immediately if the object is already gone.
					if( ! enemyCutinObject.GetComponent<Animation>().isPlaying ) {
						m_seqExtraSpisode = _SEQ_EXTRA_EPISODE.CUTIN_END;
					}
				} else {
					m_seqExtraSpisode = _SEQ_EXTRA_EPISODE.CUTIN_END;
				}
				break;
			}
			case _SEQ_EXTRA_EPISODE.CUTIN_END:
			{
				if( enemyCutinObject != null ) {
					enemyCutinObject.SetActive(false);

					if( enemyCutinEnemyMonsterObject != null ) {
						// Both textures have their texture and material references dropped before
						// the cut-in object is destroyed.
						enemyCutinEnemyMonsterObject.GetComponent<UITexture>().mainTexture = null;
						enemyCutinEnemyMonsterObject.GetComponent<UITexture>().material = null;
					}

					if( enemyCutinPlayerMonsterObject != null ) {
						enemyCutinPlayerMonsterObject.GetComponent<UITexture>().mainTexture = null;
						enemyCutinPlayerMonsterObject.GetComponent<UITexture>().material = null;
					}								
					Destroy(enemyCutinObject);
					enemyCutinObject = null;
				}

				// This undoes the dispOutPieceConditionEffectAll call made in CUTIN_INIT.
				dispInPieceConditionEffectAll(true);

				skillEffectBgObject.SetActive(false);

				// 画面を明るく
				skillEffectBgObject.GetComponent<UISprite>().depth = m_baseBlackBgDepth;

				m_seqExtraSpisode = _SEQ_EXTRA_EPISODE.END;
				break;
			}
			case _SEQ_EXTRA_EPISODE.END:
			{
				// END is terminal, and nothing here resets the sequence.
				bRet = true;
				break;
			}
		}
		return(bRet);
	}

	/// <summary>
	/// エクストラエピソードのボス参照番号を返す
	/// </summary>
	/// <returns>エクストラエピソードのボス位置</returns>
	private int getExtraEpisodeEnemyIndex(int _monsterCategoryId) {
		// Returns the first enemy whose checkExtraEpisodeAI accepts the category, or -1 when none
		// does or the list is empty.
		for( int ii=0 ; ii<this.enemyList.Count ; ii++ ) {
			if( this.enemyList[ii].checkExtraEpisodeAI(_monsterCategoryId)) {
				return(ii);
			}
		}

		return(-1);
	}

	/// <summary>
	/// エクストラエピソードのボス戦か
	/// </summary>
	/// <returns><c>true</c> if is extra episode boss; otherwise, <c>false</c>.</returns>
	private bool checkExtraBossBattle(int _stage) {
		// Multiplayer is never treated as an extra boss battle, which matches INIT skipping its
		// search in that mode.
		if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ) {
			return(false);
		}

		if( masterDataManager.Instance.battleData.battleEnemyLists == null ) {
			return(false);
		}

		for( int ii=0 ; ii<masterDataManager.Instance.battleData.battleEnemyLists.Length ; ii++ ) {
			// _stage counts from zero while Floor counts from one, so stage 0 is compared with
			// Floor 1.
			if( masterDataManager.Instance.battleData.battleEnemyLists[ii].Floor == ( _stage + 1 ) ) {
				if(masterDataManager.Instance.battleData.battleEnemyLists[ii].MonsterType != 1) {
					for( int jj=0 ; jj<masterDataManager.Instance.battleData.battleEnemyLists[ii].AiData.Patterns.Length ; jj++ ) {
						// A pattern counts only when its type is 54, its target is the battle's
						// extra-episode category, and some party unit has that base category.
						if( masterDataManager.Instance.battleData.battleEnemyLists[ii].AiData.Patterns[jj].Type == 54) {
							if( masterDataManager.Instance.battleData.battleEnemyLists[ii].AiData.Patterns[jj].TargetMonsterId != masterDataManager.Instance.battleData.battleInfo.ExtraEpisodeMonsterCategoryId) {
								continue;
							}

							for( int kk=0 ; kk<BattlePlayer.unitData.Length ; kk++ ) {
								if( masterDataManager.Instance.battleData.battleEnemyLists[ii].AiData.Patterns[jj].TargetMonsterId == BattlePlayer.unitData[kk].monsterBaseCategoryID ) {
									return(true);
								}
							}
						}
					}
				}
			}
		}

		return(false);
	}

	/// <summary>
	/// These are read-only views of the stored core level caps.
	/// </summary>
	public int	CoreLvParamMaxHp {
		get {
			return coreLvParamMaxHp;
		}
	}
	public int CoreLvParamMaxAtk {
		get {
			return coreLvParamMaxAtk;
		}
	}
}
