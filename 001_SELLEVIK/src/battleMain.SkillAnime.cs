/*
 * Runs one skill's on-screen presentation as a per-frame state machine. unitSkillEffectAnim is
 * called repeatedly with an index into battleSkillDataList; each call advances that entry's
 * m_seq_anime by at most one step and returns true once the END state's timer has run out. The
 * route goes from init, through an optional cut-in or counter-sealed cut-in, to either a loaded
 * skill effect or a directly spawned add-on effect, and then to END. The helper checks read the
 * acting unit's selected action skill and its AnimationId to choose the steps, the asset file, the
 * sound, the continuous-attack waits and the attack effect type. Each unit's
 * unitAtkSkillEffectList, m_effectType and the actionSkillContinue fields are shared state, so
 * getActionSkillAttackEffectType reflects whichever effect was most recently started here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==============================================================================
// クエスト戦闘メイン
//==============================================================================
public partial class battleMain : MonoBehaviour
{
	//----------------------------------------------------------------------
	//ユニットのSKILLを演出
	//----------------------------------------------------------------------
	private bool unitSkillEffectAnim(int _index, bool _changeColor)
	{
		// bEnd only becomes true in the END state, so every other state returns false and the
		// caller keeps calling each frame.
		bool	bEnd = false;
		// Reads the acting unit, the target index and the target side once per call; the async
		// load callback below captures these locals.
		int unit = battleSkillDataList[_index].m_unit;
		int enemy = battleSkillDataList[_index].m_enemy;
		int target = battleSkillDataList[_index].m_targetPlayer;
		// actSkill is the unit's selected action skill and indexes actionSkillList in every
		// helper; a negative value makes those helpers bail out early.
		int actSkill = BattlePlayer.unitData[unit].skillData.actionSkillSelect;

		// Defaults to the single target index; it is rebuilt on every call but only used by
		// EFFECT_INIT and its load callback.
		List<int> skillEffectTargetList = new List<int>();
		skillEffectTargetList.Add(enemy);

		switch(battleSkillDataList[_index].m_seq_anime){
			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_INIT:			//スキルアニメ初期化
				m_effectType	= _EFFECT_TYPE._NONE;
				// A pending counter-sealed unit forces the cut-in path whatever the skill is, and
				// that path ends with the sealed cut-in instead of a skill effect.
				if(actionSkillCounterSealedUnitIndex != -1){
					battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_CUTIN_INIT;
				}
				else {
					// Cut-in is preferred over the plain effect; when neither check passes the
					// sequence jumps straight to END with no visuals.
					if(checkSkillCutInAnime(unit, BattlePlayer.unitData[unit].skillData.actionSkillSelect, _changeColor)){
						battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_CUTIN_INIT;
					}
					else if(checkSkillAnime(unit, BattlePlayer.unitData[unit].skillData.actionSkillSelect, _changeColor)){
						battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_EFFECT_INIT;
					}
					else{
						battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
					}
				}
			break;

			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_CUTIN_INIT:		//スキル演出初期化
				// Passing actionSkillCounterSealedUnitIndex != -1 as the last argument tells the
				// cut-in whether it is being shown ahead of a sealing counter.
				setPlayerCutinInfo(BattlePlayer.unitData[unit].playerFlag, battleSkillDataList[_index].m_cutinType, BattlePlayer.unitData[unit].textureMonsterId, battleSkillDataList[_index].m_cutinSkillId
											, (int)BattlePlayer.unitData[unit].attribute, battleSkillDataList[_index].m_cutinSkillNameText, actionSkillCounterSealedUnitIndex != -1);				//SKILL 演出

				// Resetting m_seqPlayerCutin to INIT is what makes playerCutinMain start the new
				// cut-in rather than continue a previous one.
				m_seqPlayerCutin = _SEQ_PLAYER_CUTIN.INIT;
				battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_CUTIN;
			break;

			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_CUTIN:			//スキル演出
				// playerCutinMain is polled once per call and returns true only when the cut-in
				// has finished, so this state repeats until then.
				if(playerCutinMain()){

					if(actionSkillCounterSealedUnitIndex != -1){
						// With a counter seal pending, no skill effect plays; the next step shows
						// the enemy unit's sealing cut-in.
						battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_SEALED_CUTIN_INIT;
					}
					else {
						//アニメも同時に表示するためつくりかえ
						if(checkSkillAnime(unit, BattlePlayer.unitData[unit].skillData.actionSkillSelect, _changeColor)){
							battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_EFFECT_INIT;
						}
						else{
							battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
						}
					}
				}
			break;

			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_SEALED_CUTIN_INIT:		//スキル演出初期化
				// Stays empty when no ability on the sealing enemy unit carries the counter-sealed
				// effect, and the cut-in is then shown with an empty name.
				string sealedSkillName =string.Empty;
				// Scans the sealing enemy unit's abilities in order and takes the name of the
				// first one with the counter-sealed effect.
				for (int i =0; i < BattleEnemyPlayer.unitData[actionSkillCounterSealedUnitIndex].skillData.abilityList.Count; i++){
					if(BattleEnemyPlayer.unitData[actionSkillCounterSealedUnitIndex].skillData.checkAbilitySingle(i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COUNTER_SEALED)){
						sealedSkillName =BattleEnemyPlayer.unitData[actionSkillCounterSealedUnitIndex].skillData.abilityList[i].autoSkillData.Name;
						break;
					}
				}

				// Cut-in type and skill id are passed as 0 and the sealed flag as false, so this
				// cut-in shows the enemy unit's own texture, attribute and the found ability name.
				setPlayerCutinInfo(BattleEnemyPlayer.unitData[actionSkillCounterSealedUnitIndex].playerFlag, 0, BattleEnemyPlayer.unitData[actionSkillCounterSealedUnitIndex].textureMonsterId, 0
											, (int)BattleEnemyPlayer.unitData[actionSkillCounterSealedUnitIndex].attribute, sealedSkillName, false);				//SKILL 演出

				m_seqPlayerCutin = _SEQ_PLAYER_CUTIN.INIT;
				battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_SEALED_CUTIN;
			break;

			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_SEALED_CUTIN:			//スキル演出
				if(playerCutinMain()){
					// After the sealed cut-in finishes, the sequence ends without playing the
					// skill effect.
					battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
				}
			break;
			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_EFFECT_INIT:		//スキルエフェクト初期化
				// Destroys and empties the unit's previous effects first; the load callback relies
				// on the list being empty, because it adds one effect per target and then indexes
				// the list with the same loop counter.
				clearUnitAtkSkillEffect(unit);

				// For a multi-target skill with targets recorded, the effect is spawned once per
				// entry of the unit's enemySkillTargetList; the list is referenced, not copied,
				// and the callback reads it when the load completes.
				if(BattlePlayer.unitData[unit].skillData.checkSkillTypeMultiTarget(actSkill) && BattlePlayer.unitData[unit].skillData.enemySkillTargetList.Count > 0){
					skillEffectTargetList =BattlePlayer.unitData[unit].skillData.enemySkillTargetList;
				}

				string fileName =getSkillAnimeFileName(unit, actSkill);
				Debug.Log("skillfileName=" + fileName);
				// No file name, a continuous-attack animation id, or the skill's skip flag all
				// bypass loading; only the optional add-on prefab may be shown, and the sequence
				// then goes to END.
				if(fileName == null ||
					checkActionSkillContinueAttack(unit, actSkill) ||
					BattlePlayer.unitData[unit].skillData.checkSkillEffectAnimeSkip(actSkill)){
					//エフェクトの読み込みに失敗もしくはエフェクトが必要ない場合
					//追加演出があったら実行
					if(actionSkillContinueAttackEffect !=null && actionSkillContinueAttackEffect.GetComponent<BattleEffectAddPrefab>() !=null){
						// The add-on prefab comes from the BattleEffectAddPrefab component on
						// actionSkillContinueAttackEffect; without a prefab nothing is spawned.
						GameObject objPre =actionSkillContinueAttackEffect.GetComponent<BattleEffectAddPrefab>().GetPrefab;
						if(objPre !=null){
							try {
								actionSkillContinueAddEffect = (GameObject)GameObject.Instantiate(objPre);
								actionSkillContinueAddEffect.transform.parent = unitSkillEffectParent.transform;

								if(actionSkillContinueAddEffect.GetComponent<BattleEffectPosition>() !=null){
									// The Y of the acting unit and of the target feed the
									// PLAYER_CENTER and ENEMY_CENTER position types below.
									float playerPosY =BattlePlayer.unitData[unit].getWorldPos().y;
									float enemyPosY;
									// A target value of 1 means the target index refers to
									// BattlePlayer's own units; otherwise it refers to
									// BattleEnemyPlayer when checkTargetEnemyPlayer holds, else to
									// enemyList.
									if(target ==1){
										enemyPosY =BattlePlayer.unitData[enemy].getWorldPos().y;
									}
									else if(checkTargetEnemyPlayer()){
										enemyPosY =BattleEnemyPlayer.unitData[enemy].getWorldPos().y;
									}
									else{
										enemyPosY =enemyList[enemy].getWorldPos().y;
									}
									BattleEffectPosition effPos =actionSkillContinueAddEffect.GetComponent<BattleEffectPosition>();
									Vector2 tmpPos =Vector2.zero;

									// The position type picks a base point: CENTER uses the panel
									// centre, PLAYER_CENTER uses the panel X with the unit's Y,
									// and ENEMY_CENTER uses the panel X with the target's Y; any
									// other type starts from (0,0). AdjustPos is then added, e.g.
									// ENEMY_CENTER with panel X 0, target Y 1.2 and AdjustPos
									// (0.1, -0.2) gives (0.1, 1.0).
									if(effPos.PositionType ==BattleEffectPosition.POSITION_TYPE._CENTER){
										tmpPos	= new Vector2(centerPanel.transform.position.x, centerPanel.transform.position.y);
									}
									else if(effPos.PositionType ==BattleEffectPosition.POSITION_TYPE._PLAYER_CENTER){
										tmpPos	= new Vector2(centerPanel.transform.position.x, playerPosY);
									}
									else if(effPos.PositionType ==BattleEffectPosition.POSITION_TYPE._ENEMY_CENTER){
										tmpPos	= new Vector2(centerPanel.transform.position.x, enemyPosY);
									}
									Util.SetX(actionSkillContinueAddEffect.transform, tmpPos.x + effPos.AdjustPos.x);
									Util.SetY(actionSkillContinueAddEffect.transform, tmpPos.y + effPos.AdjustPos.y);
								}

								// When the opponent is a player side and the acting unit is not
								// the player's own, the effect is flipped if it has a
								// ParticleReverse component.
								if(checkTargetEnemyPlayer() && !BattlePlayer.unitData[unit].playerFlag){
									//敵が上にいるときはエフェクト逆さま
									if(actionSkillContinueAddEffect.GetComponent<ParticleReverse>() !=null){
										actionSkillContinueAddEffect.GetComponent<ParticleReverse>().Reverse();
									}
								}
								actionSkillContinueAddEffect.SetActive(true);

								// Stop, Clear and Play restart the particle system from an empty
								// state, so the burst always begins fresh.
								actionSkillContinueAddEffect.particleSystem.Stop();
								actionSkillContinueAddEffect.particleSystem.Clear();
								actionSkillContinueAddEffect.particleSystem.Play();
								// Makes END wait about 0.3 seconds, since m_fTime is lowered by
								// deltaTime on every call, this one included, before END may
								// finish.
								battleSkillDataList[_index].m_fTime = 0.3f;

							}catch{
								// Any failure while setting up the add-on destroys the half-built
								// instance; the sequence still proceeds to END.
								if(actionSkillContinueAddEffect !=null){
									GameObject.Destroy(actionSkillContinueAddEffect);
									actionSkillContinueAddEffect =null;
								}
							}
						}
					}
					battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
				}
				else{	//エフェクトの読み込みに成功->エフェクト再生
					// The state is set to LOAD before the request is made. No case handles LOAD,
					// so until the callback changes the state, each call only lowers m_fTime and
					// returns false.
					battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_EFFECT_LOAD;
					//ロードフラグ設定ついでにＳＴ．ＬｏａｄＧａｍｅＯｂｊｅｃｔＡｓｙｎｃを呼ぶ
					AssetManager.LoadGameObjectAsync("Quest/effect/" + fileName, fileName, typeof(GameObject), delegate(UnityEngine.Object obj) {
						if (obj != null){
							try {
								for (int ii = 0; ii < skillEffectTargetList.Count; ii++){
									int enemyIndex =skillEffectTargetList[ii];
									// Adding and then indexing with ii only lines up because the
									// list was cleared in EFFECT_INIT before the request.
									BattlePlayer.unitData[unit].unitAtkSkillEffectList.Add((GameObject)GameObject.Instantiate(obj));
									BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform.parent = unitSkillEffectParent.transform;
									float playerPosY =BattlePlayer.unitData[unit].getWorldPos().y;
									float enemyPosX;
									float enemyPosY;
									// The same side lookup as the add-on path, but X and Y are
									// taken per target index so each copy can sit on its own
									// target.
									if(target ==1){		//味方
										enemyPosX =BattlePlayer.unitData[enemyIndex].getWorldPos().x;
										enemyPosY =BattlePlayer.unitData[enemyIndex].getWorldPos().y;
									}
									else if(checkTargetEnemyPlayer()){
										enemyPosX =BattleEnemyPlayer.unitData[enemyIndex].getWorldPos().x;
										enemyPosY =BattleEnemyPlayer.unitData[enemyIndex].getWorldPos().y;
									}
									else{
										enemyPosX =enemyList[enemyIndex].getWorldPos().x;
										enemyPosY =enemyList[enemyIndex].getWorldPos().y;
									}

									// Placement follows a priority chain: a BattleEffectPosition
									// component first, then party skills at the unit's Y, then
									// animation id 166 at the panel centre, then target types 4,
									// 23 or playerSkillEnemyAddDepth on the target's X and Y, then
									// random or all-target skills at the panel Y, and otherwise
									// the target's Y with the prefab's own X.
									if(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<BattleEffectPosition>() !=null){
										BattleEffectPosition effPos =BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<BattleEffectPosition>();
										Vector2 tmpPos =Vector2.zero;

										if(effPos.PositionType ==BattleEffectPosition.POSITION_TYPE._CENTER){
											tmpPos	= new Vector2(centerPanel.transform.position.x, centerPanel.transform.position.y);
										}
										else if(effPos.PositionType ==BattleEffectPosition.POSITION_TYPE._PLAYER_CENTER){
											tmpPos	= new Vector2(centerPanel.transform.position.x, playerPosY);
										}
										else if(effPos.PositionType ==BattleEffectPosition.POSITION_TYPE._ENEMY_CENTER){
											tmpPos	= new Vector2(centerPanel.transform.position.x, enemyPosY);
										}
										Util.SetX(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, tmpPos.x + effPos.AdjustPos.x);
										Util.SetY(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, tmpPos.y + effPos.AdjustPos.y);
									}
									else if(checkSkillEffectParty(unit, actSkill)){
										// Only Y is set here, so the X the instance has after
										// being parented is kept.
										Util.SetY(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, playerPosY);
									}
									else if(BattlePlayer.unitData[unit].skillData.actionSkillList[actSkill].actionSkillData.AnimationId ==166){
										Util.SetX(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, centerPanel.transform.position.x);
										Util.SetY(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, centerPanel.transform.position.y);
									}
									else if(BattlePlayer.unitData[unit].skillData.actionSkillList[actSkill].actionSkillData.Target_type ==4 ||
										BattlePlayer.unitData[unit].skillData.actionSkillList[actSkill].actionSkillData.Target_type ==23 ||
										BattlePlayer.unitData[unit].skillData.actionSkillList[actSkill].actionSkillData.Target_type ==playerSkillEnemyAddDepth){

										Util.SetX(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, enemyPosX);
										Util.SetY(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, enemyPosY);
									}
									else if(BattlePlayer.unitData[unit].skillData.checkSkillTypeRandomTarget(actSkill) ||
										BattlePlayer.unitData[unit].skillData.checkSkillTypeAllTarget(actSkill)){
										// Random and all-target skills use a single vertical
										// position at the panel centre instead of a target's.
										Util.SetY(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, centerPanel.transform.position.y);
									}
									else{
										Util.SetY(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].transform, enemyPosY);
									}
									//エフェクトの色定
									changeColorSkillEffect(unit, actSkill, ii);

									//エフェクトを届く時間（表示が途切れるバグ防止）
									if(BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<ParticleHidingByLevel>() !=null){
										if (BattlePlayer.unitData[unit].skillData.actionSkillContinueNum >0){
											BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<ParticleHidingByLevel>().Hide(BattlePlayer.unitData[unit].skillData.actionSkillContinueNum);
										}
										else {
											BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<ParticleHidingByLevel>().Hide(0);
										}
									}
									//敵が上にいるときはエフェクト逆さま
									if(checkTargetEnemyPlayer() && !BattlePlayer.unitData[unit].playerFlag && BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<ParticleReverse>() !=null){
										BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<ParticleReverse>().Reverse();
									}

									//くす玉の判定
									BattleEffectAnim effAnim =BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].GetComponent<BattleEffectAnim>();
									// An effect with BattleEffectAnim is played as an animation.
									// It marks m_effectType as ANIMATION and sets
									// unitEffectOffFlag, and it goes straight to END without
									// waiting, since its playback is not polled here.
									if(effAnim !=null){
										m_effectType	= _EFFECT_TYPE._ANIMATION;
										BattlePlayer.unitData[unit].unitEffectOffFlag = true;
										BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].SetActive(true);
										effAnim.PlayAnim();
										playSkillAnimeSe(unit, actSkill);
										// Both this state and the one in the else branch are
										// written once per target, so with several targets the
										// last target's prefab type decides the next state and
										// m_effectType.
										battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
									}
									else{
										m_effectType	= _EFFECT_TYPE._NONE;
										//エフェクト幅と高さは１が基本。プレファブで変えて調整する
										BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].SetActive(true);

										BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].particleSystem.Stop();
										BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].particleSystem.Clear();
										BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii].particleSystem.Play();
										playSkillAnimeSe(unit, actSkill);
										// Particle effects move to the EFFECT state, which waits
										// until IsPlayingUnitAtkSkillEffect reports that all
										// playback has finished.
										battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_EFFECT;
									}

								}
							}
							catch{
								// An exception for any target ends the sequence and destroys every
								// copy created so far, including those for earlier targets.
								battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
								clearUnitAtkSkillEffect(unit);
							}
						}
						else{
							Debug.Log ("skill AssetManager.St_LoadGameObjectAsync1_NULL");
							// A null load result ends the sequence with no effect shown.
							battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
						}
						// Logged after both the success and the null branch.
						Debug.Log ("skill AssetManager.St_LoadGameObjectAsync2");
						return;
					}, true, null, null, false, true, null);
				}
			break;

			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_SKILL_EFFECT:			//スキルエフェクト
				// Polled each call until the unit's effects stop; the finished objects are then
				// destroyed with a 3 second delay while their list entries stay until the next
				// clearUnitAtkSkillEffect.
				if(!BattlePlayer.unitData[unit].IsPlayingUnitAtkSkillEffect()){
					for(int ii = 0; ii < BattlePlayer.unitData[unit].unitAtkSkillEffectList.Count; ii++){
						if (BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii] != null){
							UnityEngine.Object.Destroy (BattlePlayer.unitData[unit].unitAtkSkillEffectList[ii], 3.0f);
						}
					}
					battleSkillDataList[_index].m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END;
				}
			break;

			case battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_END:					//スキル演出終了
				// END finishes only once m_fTime has dropped to zero or below; a positive value,
				// such as the 0.3 set for add-on effects, holds it for that long.
				if(battleSkillDataList[_index].m_fTime <= 0.0f){
					bEnd = true;
				}
			break;
		}

		// Runs on every call whatever the state, so time spent in the cut-in, load and effect
		// states also counts against m_fTime.
		battleSkillDataList[_index].m_fTime -=Time.deltaTime;
		return bEnd;
	}

	//----------------------------------------------------------------------
	//ユニットのスキルエフェクトを消す
	//----------------------------------------------------------------------
	private void clearUnitAtkSkillEffect(int _unit)
	{
		// Destroys each live effect immediately, nulls the slot, then empties the list; an empty
		// list does nothing.
		for(int ii = 0; ii < BattlePlayer.unitData[_unit].unitAtkSkillEffectList.Count; ii++){
			if(BattlePlayer.unitData[_unit].unitAtkSkillEffectList[ii] !=null){
				UnityEngine.Object.Destroy(BattlePlayer.unitData[_unit].unitAtkSkillEffectList[ii]);
				BattlePlayer.unitData[_unit].unitAtkSkillEffectList[ii] =null;
			}
		}
		// Leaving the list empty is required by the load callback, which indexes new entries from
		// 0.
		BattlePlayer.unitData[_unit].unitAtkSkillEffectList.Clear();
	}

	//----------------------------------------------------------------------
	//ユニットのスキルエフェクトの色変更
	//----------------------------------------------------------------------
	private void changeColorSkillEffect(int _unit, int _skillIndex, int _effectIndex)
	{
		// Only effects with a ParticleColorChange component are recoloured, using the skill's
		// target attribute and sub-attribute cast to MONSTER_ATTRIBUTE.
		if(BattlePlayer.unitData[_unit].unitAtkSkillEffectList[_effectIndex].GetComponent<ParticleColorChange>()!=null){
			int tagAttr =BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData.Target_attribute;
			int tagSubAttr =BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData.SubTargetAttribute;
			BattlePlayer.unitData[_unit].unitAtkSkillEffectList[_effectIndex].GetComponent<ParticleColorChange>().changeColor((monsterMasterData.MONSTER_ATTRIBUTE)tagAttr, (monsterMasterData.MONSTER_ATTRIBUTE)tagSubAttr);
		}
	}

	//----------------------------------------------------------------------
	//ユニットSKILL終了か？
	//----------------------------------------------------------------------
	private bool checkUnitSKillEnd()
	{
		// True only when every entry is in SEQ_SKILL_DELEETE; an empty list also returns true.
		for(int ii = 0; ii < battleSkillDataList.Count; ii++){
			if(battleSkillDataList[ii].m_seq != battleSkillData.SEQ_SKILL.SEQ_SKILL_DELEETE){
				return false;
			}
		}
		return true;
	}

	//----------------------------------------------------------------------
	//スキル演出チェック
	//----------------------------------------------------------------------
	private bool checkSkillCutInAnime(int _unit, int _index, bool _changeColor)
	{
		// The index, id and data guards here recur in every helper below: a negative index, a
		// non-positive skill id or missing skill data all give the default result.
		if(_index < 0){
			return false;
		}

		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return false;
		}

		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData == null){
			return false;
		}
		//色変えスキルは魔法陣が出現するので演出はスキャップ
		if(_changeColor){
			if(BattlePlayer.unitData[_unit].skillData.checkSkillTypeChangeColor(_index, true)){
				return false;
			}
		}
		else{
			if(BattlePlayer.unitData[_unit].skillData.checkSkillTypeChangeColor(_index, false)){
				return false;
			}
		}
		return true;
	}

	//----------------------------------------------------------------------
	//スキルアニメチェック
	//----------------------------------------------------------------------
	private bool checkSkillAnime(int _unit, int _index, bool _changeColor)
	{
		if(_index < 0){
			return false;
		}

		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return false;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData == null){
			return false;
		}
		//色変えスキルは魔法陣が出現するので演出はスキャップ
		if(_changeColor && BattlePlayer.unitData[_unit].skillData.checkSkillTypeChangeColorSkillMix(_index)){
			return false;
		}
		//チャージ開始スキル
		if(BattlePlayer.unitData[_unit].skillData.checkSkillCharge()){
			return false;
		}
		// checkSkillAllTargetAnime gets turnBattlePlayer by reference and can veto the effect
		// before the AnimationId test.
		if(!checkSkillAllTargetAnime(ref turnBattlePlayer, _unit, _index)){
			return false;
		}

		// A positive AnimationId is the last requirement, since it selects both the effect file
		// and the sound.
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId > 0){
			return true;
		}

		return false;
	}

	//----------------------------------------------------------------------
	//ユニットのスキルアニメファイル名取得
	//----------------------------------------------------------------------
	private string getSkillAnimeFileName(int _unit, int _index)
	{
		string retName = null;
		if(_index < 0){
			return null;
		}

		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return null;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData==null){
			return null;
		}

		// The file name comes from GameBattle2Constant's table keyed by AnimationId; a null result
		// leads EFFECT_INIT to skip loading.
		retName = GameBattle2Constant.instance.getSkillFileName(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId);
		return retName;
	}

	//----------------------------------------------------------------------
	//スキル音を鳴らす
	//----------------------------------------------------------------------
	private void playSkillAnimeSe(int _unit, int _index)
	{
		if(_index < 0){
			return;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData==null){
			return;
		}

		GameSoundManager._SOUND_SE		seSkill;
		// The sound is looked up by AnimationId; _SOUND_SE_NONE means the animation has no sound
		// and nothing plays.
		seSkill =GameBattle2Constant.instance.getSkillSeId(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId);

		if(seSkill != GameSoundManager._SOUND_SE._SOUND_SE_NONE){
			GameSoundManager.Instance.playSE(seSkill, false, false, 3);
		}
	}

	//----------------------------------------------------------------------
	//ユニットのスキルアニメSE取得
	//----------------------------------------------------------------------
	private GameSoundManager._SOUND_SE getSkillAnimeSeId(int _unit, int _index)
	{
		// Returns _SOUND_SE_NONE for the same guard cases as the other helpers, otherwise the
		// table entry for the skill's AnimationId.
		GameSoundManager._SOUND_SE		retId =GameSoundManager._SOUND_SE._SOUND_SE_NONE;

		if(_index < 0){
			return retId;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return retId;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData==null){
			return retId;
		}

		retId =GameBattle2Constant.instance.getSkillSeId(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId);

		return retId;
	}

	//----------------------------------------------------------------------
	//アクションスキルに連続ダメージアニメーションがあるかチェック
	//----------------------------------------------------------------------
	private bool checkActionSkillContinueAttack(int _unit, int _index)
	{
		if(_index < 0){
			return false;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return false;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData==null){
			return false;
		}

		// The listed animation ids mark skills whose hits are shown by the continuous-attack flow,
		// so EFFECT_INIT does not load a separate skill effect for them.
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==172 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==200 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==201 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==202 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==203 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==204 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==205 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==226 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==230 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==231 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==232 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==241 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==242 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==243 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==264 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==278 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==279 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==357 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==414 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==472){

			return true;
		}

		return false;
	}

	//----------------------------------------------------------------------
	//アクションスキルに連続ダメージアニメーションのウェイト設定
	//----------------------------------------------------------------------
	private void setActionSkillContinueAttackWait(int _unit, int _index)
	{
		//初期化
		actionSkillContinueAttackWait =0.3f;
		// Defaults are 0.3, 0.15, 0.05 and false; they are written before the guards, so a skill
		// that fails a guard still resets them.
		actionSkillContinueAttackEndWait =0.15f;
		actionSkillContinueAttackHitDamageWait =0.05f;
		actionSkillContinueAttackUnitStart =false;
		if(_index < 0){
			return;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData==null){
			return;
		}

		// At most one override block matches, since each tests distinct ids. For example, id 226
		// gives 0.4, attackBreathInterval and 0.5, while id 172, although a continuous-attack id,
		// keeps the defaults.
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==200){
			actionSkillContinueAttackWait =0.5f;
			actionSkillContinueAttackEndWait =TIME_EFFECT_PARTICLE_REACH;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==201 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==202 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==203 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==226 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==241 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==242 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==243){

			actionSkillContinueAttackWait =0.4f;
			actionSkillContinueAttackEndWait =attackBreathInterval;
			actionSkillContinueAttackHitDamageWait =0.5f;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==204){
			actionSkillContinueAttackWait =0.5f;
			actionSkillContinueAttackEndWait =TIME_EFFECT_PARTICLE_REACH;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==205){
			actionSkillContinueAttackWait =0.5f;
			actionSkillContinueAttackEndWait =TIME_EFFECT_PARTICLE_REACH;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==264){
			actionSkillContinueAttackWait =0.5f;
			actionSkillContinueAttackEndWait =TIME_EFFECT_PARTICLE_REACH;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==278 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==279 ||
			BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==357){
			// These three ids keep the default wait values but take their hit-damage wait from
			// TIME_EFFECT_PARTICLE_REACH and set actionSkillContinueAttackUnitStart.
			actionSkillContinueAttackWait =0.3f;
			actionSkillContinueAttackEndWait =0.15f;
			actionSkillContinueAttackHitDamageWait =TIME_EFFECT_PARTICLE_REACH;
			actionSkillContinueAttackUnitStart =true;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==414){
			actionSkillContinueAttackWait =0.4f;
			actionSkillContinueAttackEndWait =TIME_EFFECT_VALUE_LIFE;
			actionSkillContinueAttackHitDamageWait =0.5f;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==472){
			actionSkillContinueAttackWait =0.5f;
			actionSkillContinueAttackEndWait =0.3f;
			actionSkillContinueAttackHitDamageWait =0.3f;
		}
	}

	//----------------------------------------------------------------------
	//アクションスキルに攻撃エフェクトタイプを取得
	//----------------------------------------------------------------------
	private gb2PlayerUnit._ATTACK_ANIME_TYPE getActionSkillAttackEffectType(int _unit, int _index)
	{
		// SLASH is the result for the guard cases and for any skill not matched below.
		gb2PlayerUnit._ATTACK_ANIME_TYPE retType =gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_SLASH;
		if(_index < 0){
			return retType;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillId <= 0){
			return retType;
		}
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData==null){
			return retType;
		}

		// Id 172 is checked first because it is also a continuous-attack id, so it yields CARD
		// rather than LOAD_EFFECT.
		if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_index].actionSkillData.AnimationId ==172){
			retType =gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_CARD;
		}
		else if(checkActionSkillContinueAttack(_unit, _index)){
			retType =gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_LOAD_EFFECT;
		}
		else if(m_effectType == _EFFECT_TYPE._ANIMATION){		//くす玉など
			retType =gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_ANIMATION;
		}

		return retType;
	}
}
