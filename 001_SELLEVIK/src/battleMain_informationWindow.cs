/*
 * Manages per-unit continuing-damage particle effects, poison ticks, skill availability and
 * charge-turn visuals for a battle. Most methods branch on checkTargetEnemyPlayer() between a
 * two-party player-versus-player mode and a mode against enemyList. For continuing damage the
 * expected order is: a load method instantiates each unit's effect hidden,
 * setActionSkillMeteorEffect shows and restarts it with its sound,
 * checkActionSkillMeteorEffectFinish is polled until no effect is still playing, and
 * releaseActionSkillMeteorEffect destroys them. All four steps share the object stored in each
 * unit's skillData.continueDamageMeteorObj (or the enemy's own field), and
 * actionSkillMeteorLoadNum counts asynchronous loads still in flight. Poison damage, dance points,
 * guard points and the cover target are found by scanning a party's unitData in array order.
 */
using UnityEngine;
using System;

public partial class battleMain : MonoBehaviour {

	// プレイヤー側のアクションスキル隕石
	private void loadActionSkillMeteorEffectPvpPlayer(int _unit) {

		// Dead units and units with no queued continuing damage get no effect. Only the first
		// continueDamage entry decides which effect file, colour and sound are used.
		if(turnBattlePlayer.unitData[ _unit ].checkDead()) {
			return;
		}

		if(turnBattlePlayer.unitData[ _unit ].skillData.continueDamage.Count <= 0) {
			return;
		}

		// Any effect left from an earlier load is destroyed first, so a unit holds at most one
		// instance even if this is called again before release.
		if(turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj != null) {
			UnityEngine.Object.Destroy(turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj);
			turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj = null;
		}

		string effName = GameBattle2Constant.instance.getSkillFileName(turnBattlePlayer.unitData[ _unit ].skillData.continueDamage[ 0 ].animationId);

		// A null file name for the animation id means no load is requested and the counter is not
		// touched.
		if(effName != null) {

			// Raised before the request and lowered inside the callback, so the count stays above
			// zero while any requested load has not yet called back. The callback lowers it even
			// when the asset comes back null.
			++actionSkillMeteorLoadNum;

			AssetManager.LoadGameObjectAsync("Quest/effect/" + effName, effName, typeof(GameObject),
				(o)=>{

					--actionSkillMeteorLoadNum;

					if(o != null) {

						// The instance is placed at the unit's world x and y under the shared
						// effect parent and tinted by the continuing damage's attribute. It is
						// left inactive until setActionSkillMeteorEffect shows it.
						try {

							turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj = (GameObject) UnityEngine.Object.Instantiate(o);
							turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.transform.parent = unitSkillEffectParent.transform;
							Util.SetX(turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.transform, turnBattlePlayer.unitData[ _unit ].getWorldPos().x);
							Util.SetY(turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.transform, turnBattlePlayer.unitData[ _unit ].getWorldPos().y);

							if(turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleColorChange>() != null) {
								turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleColorChange>().changeColor((monsterMasterData.MONSTER_ATTRIBUTE) turnBattlePlayer.unitData[ _unit ].skillData.continueDamage[ 0 ].attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
							}

							// Mirrored only for units whose playerFlag is false; units with the
							// flag set keep the asset's own orientation.
							if(!turnBattlePlayer.unitData[ _unit ].playerFlag && turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleReverse>() != null) {
								turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleReverse>().Reverse();
							}

							turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.SetActive(false);

						} catch {
							// If any step above throws, the partly built instance is destroyed and
							// the field cleared, so later steps see no effect for this unit
							// instead of a half-configured one.
							if(turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj != null) {
								UnityEngine.Object.Destroy(turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj);
								turnBattlePlayer.unitData[ _unit ].skillData.continueDamageMeteorObj = null;
							}
						}

					}

				},
				true, null, null, false, true, null
			);
		}

	}

	// 敵側のアクションスキル隕石
	private void loadActionSkillMeteorEffectPvpEnemy(int _unit) {

		// Same steps as the player-side loader, reading turnBattleEnemyPlayer instead of
		// turnBattlePlayer.
		if(turnBattleEnemyPlayer.unitData[ _unit ].checkDead()) {
			return;
		}

		if(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamage.Count <= 0) {
			return;
		}

		if(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj != null) {
			UnityEngine.Object.Destroy(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj);
			turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj = null;
		}

		string effName = GameBattle2Constant.instance.getSkillFileName(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamage[ 0 ].animationId);

		if(effName != null) {

			// Shares actionSkillMeteorLoadNum with the player-side loader, so the count covers
			// pending loads from both parties.
			++actionSkillMeteorLoadNum;

			AssetManager.LoadGameObjectAsync("Quest/effect/" + effName, effName, typeof(GameObject),
				(o)=>{

					--actionSkillMeteorLoadNum;

					if(o != null) {

						try {

							turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj = (GameObject) UnityEngine.Object.Instantiate(o);
							turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.transform.parent = unitSkillEffectParent.transform;
							Util.SetX(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.transform, turnBattleEnemyPlayer.unitData[ _unit ].getWorldPos().x);
							Util.SetY(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.transform, turnBattleEnemyPlayer.unitData[ _unit ].getWorldPos().y);

							if(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleColorChange>() != null) {
								turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleColorChange>().changeColor((monsterMasterData.MONSTER_ATTRIBUTE) turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamage[ 0 ].attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
							}

							if(!turnBattleEnemyPlayer.unitData[ _unit ].playerFlag && turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleReverse>() != null) {
								turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.GetComponent<ParticleReverse>().Reverse();
							}

							turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj.SetActive(false);

						} catch {
							if(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj != null) {
								UnityEngine.Object.Destroy(turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj);
								turnBattleEnemyPlayer.unitData[ _unit ].skillData.continueDamageMeteorObj = null;
							}
						}

					}

				},
				true, null, null, false, true, null
			);
		}

	}

	private void setActionSkillMeteorEffect() {

		// In PvP both parties' effects are started, from battlePlayer and then battleEnemyPlayer;
		// otherwise only enemyList entries are started.
		if(checkTargetEnemyPlayer()) {

			setActionSkillMeteorEffectPvpPlayer(ref battlePlayer);
			setActionSkillMeteorEffectPvpPlayer(ref battleEnemyPlayer);

		} else {

			setActionSkillMeteorEffectEnemy();

		}

	}

	private void setActionSkillMeteorEffectEnemy() {

		// Enemies are not checked for death here; any enemy with queued continuing damage and a
		// loaded effect is played.
		for( int i=0; i<enemyList.Count; i++ ) {

			if(enemyList[ i ].continueDamage.Count <= 0) {
				continue;
			}

			if(enemyList[ i ].continueDamageMeteorObj == null) {
				continue;
			}

			// Stop, then Clear, then Play restarts the effect from an empty state, so particles
			// left from a previous run do not carry over.
			enemyList[ i ].continueDamageMeteorObj.SetActive(true);
			enemyList[ i ].continueDamageMeteorObj.particleSystem.Stop();
			enemyList[ i ].continueDamageMeteorObj.particleSystem.Clear();
			enemyList[ i ].continueDamageMeteorObj.particleSystem.Play();

			// The sound is chosen by the same animation id as the effect; _SOUND_SE_NONE means
			// nothing is played for this enemy.
			GameSoundManager._SOUND_SE _se = GameBattle2Constant.instance.getSkillSeId(enemyList[ i ].continueDamage[ 0 ].animationId);
			if(_se != GameSoundManager._SOUND_SE._SOUND_SE_NONE) {
				GameSoundManager.Instance.playSE(_se, false, false, 3 );
			}

		}

	}

	private void setActionSkillMeteorEffectPvpPlayer(ref battlePlayerData	_battlePlayer) {

		// Units are skipped when dead, when they have no continuing damage, or when their effect
		// was never loaded, for example after a null file name or a failed load.
		for(int i = 0; i < _battlePlayer.unitData.Length; i++) {

			if(_battlePlayer.unitData[ i ].checkDead()) {
				continue;
			}

			if(_battlePlayer.unitData[ i ].skillData.continueDamage.Count <= 0) {
				continue;
			}

			if(_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj == null) {
				continue;
			}

			_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj.SetActive(true);
			_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj.particleSystem.Stop();
			_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj.particleSystem.Clear();
			_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj.particleSystem.Play();

			GameSoundManager._SOUND_SE _se = GameBattle2Constant.instance.getSkillSeId(_battlePlayer.unitData[ i ].skillData.continueDamage[ 0 ].animationId);
			if(_se != GameSoundManager._SOUND_SE._SOUND_SE_NONE) {
				GameSoundManager.Instance.playSE(_se, false, false, 3 );
			}

		}

	}

	// アクションスキル隕石エフェクト再生終了チェック
	private bool checkActionSkillMeteorEffectFinish() {

		// Returns false as soon as one effect is still playing, so it can be polled repeatedly. It
		// returns true once every loaded effect has stopped, or when none exist at all.
		if(checkTargetEnemyPlayer()) {

			if(!checkActionSkillMeteorEffectFinishPvpPlayer(ref battlePlayer)) {
				return false;
			}

			if(!checkActionSkillMeteorEffectFinishPvpPlayer(ref battleEnemyPlayer)) {
				return false;
			}

		} else {

			for(int i=0; i<enemyList.Count; i++) {

				if(enemyList[ i ].continueDamage.Count <= 0) {
					continue;
				}

				if(enemyList[ i ].continueDamageMeteorObj == null) {
					continue;
				}

				if(enemyList[ i ].continueDamageMeteorObj.particleSystem.isPlaying) {
					return false;
				}

			}

		}

		return true;

	}

	// アクションスキル隕石エフェクト再生終了チェック
	private bool checkActionSkillMeteorEffectFinishPvpPlayer(ref battlePlayerData	_battlePlayer) {

		// Unlike the start method, dead units are not skipped here, so an effect still playing on
		// a unit that died meanwhile keeps this returning false.
		for(int i = 0; i < _battlePlayer.unitData.Length; i++) {

			if(_battlePlayer.unitData[ i ].skillData.continueDamage.Count <= 0) {
				continue;
			}

			if(_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj == null) {
				continue;
			}

			if(_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj.particleSystem.isPlaying) {
				return false;
			}

		}

		return true;

	}

	// アクションスキル隕石エフェクトを削除する
	private void releaseActionSkillMeteorEffect() {

		// Effects are destroyed whether or not the unit is dead or still has continuing damage, so
		// no instance outlives this call.
		if(checkTargetEnemyPlayer()) {

			releaseActionSkillMeteorEffectPvpPlayer(ref battlePlayer);
			releaseActionSkillMeteorEffectPvpPlayer(ref battleEnemyPlayer);

		} else {

			for( int i=0; i < enemyList.Count; i++ ) {

				if(enemyList[ i ].continueDamageMeteorObj != null) {
					UnityEngine.Object.Destroy( enemyList[ i ].continueDamageMeteorObj );
					enemyList[ i ].continueDamageMeteorObj = null;
				}

			}

		}

	}

	private void releaseActionSkillMeteorEffectPvpPlayer(ref battlePlayerData	_battlePlayer) {

		for(int i = 0; i < _battlePlayer.unitData.Length; i++) {

			// Unity defers the actual destruction to the end of the frame, but clearing the field
			// at once lets every null check here treat the slot as empty immediately.
			if(_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj != null) {
				UnityEngine.Object.Destroy(_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj);
				_battlePlayer.unitData[ i ].skillData.continueDamageMeteorObj = null;
			}

		}

	}

	private bool checkActionSkillSpecial(int _unit, int _type , int _value) {

		// Reads the unit from BattlePlayer. Type 0 always passes, type 1 passes when the unit's HP
		// percentage is at or below _value, and any other type fails. The percentage is truncated:
		// 37 HP of 120 gives 3700/120 = 30.83, cast to 30, so a _value of 30 passes and 29 does
		// not.
		if(_type == 0) {
			return true;
		} else if(_type == 1) {
			int hp_per = (int) ((BattlePlayer.unitData[ _unit ].unitHp * 100f) / BattlePlayer.unitData[ _unit ].unitMaxHp);
			if(hp_per <= _value) {
				return true;
			}
		}

		return false;
	}

	// 使用可能なアクションスキルかチェック
	private bool checkAvailableSkill(ref battlePlayerData	_battlePlayer, int _unit , int _skill) {

		// 濁流
		// 鼓舞
		// かばう
		// ポイズンフィールド
		// 漆黒の波動
		// わざわざスキルターンを待つ必要のないスキル
		if(_battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 35 ||
		   _battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 86 ||
		   _battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 108 ||
		   _battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 131 ||
		   _battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 164 ||
		   _battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 178 ||
		   _battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 219
		) {

			// For the listed types the skill is usable only when at least one party member, the
			// user included, is dead. For type 131 that dead member must also pass
			// checkLearningAbilityType with the skill's Target_type; otherwise it is skipped and
			// the scan goes on. With no qualifying dead member the result is false.
			for(int i = 0; i < _battlePlayer.unitData.Length; i++) {
				if(_battlePlayer.unitData[ i ].checkDead()) {
					if(_battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 131) {
						if(!_battlePlayer.unitData[ i ].skillData.checkLearningAbilityType(_battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Target_type)) {
							continue;
						}
					}
					return true;
				}
			}
			return false;

		} else {

			// Outside PvP, type 222 is never usable. Every other type then depends on
			// checkAvailableForSkillSpecialType for this skill index.
			if(!checkTargetEnemyPlayer()) {
				if(_battlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skill ].actionSkillData.Type == 222) {
					return false;
				}
			}

			if(!_battlePlayer.unitData[ _unit ].skillData.checkAvailableForSkillSpecialType(_skill)) {
				return false;
			}

		}

		return true;

	}

	private bool checkPoisonState() {

		// True when any unit, in either party for PvP, currently has a non-empty poison state. In
		// PvP the player side is checked first.
		if(checkTargetEnemyPlayer()) {

			// プレイヤー側
			if(checkPoisonStatePvpPlayer(ref battlePlayer)) {
				return true;
			}

			// 敵側
			if(checkPoisonStatePvpPlayer(ref battleEnemyPlayer)) {
				return true;
			}

		} else {

			// Enemy death is not checked here; any enemy with a non-empty poisonState counts.
			for(int i=0; i<enemyList.Count; i++) {

				if(enemyList[ i ].poisonState.Count <= 0) {
					continue;
				}

				return true;

			}

		}

		return false;

	}

	private bool checkPoisonStatePvpPlayer(ref battlePlayerData	_battlePlayer) {

		for(int c = 0; c < _battlePlayer.unitData.Length; c++) {

			// 攻撃ユニットが死亡しているか
			if(_battlePlayer.unitData[ c ].checkDead()) {
				continue;
			}

			if(_battlePlayer.unitData[ c ].skillData.poisonState.Count <= 0) {
				continue;
			}

			return true;

		}

		return false;

	}

	private void setPoisonStateDamageHit() {

		// In PvP the per-party damage goes through setUnitPoisonStateDamage on turnBattlePlayer
		// first, then turnBattleEnemyPlayer.
		if(checkTargetEnemyPlayer()) {

			// プレイヤー側
			setUnitPoisonStateDamage(ref turnBattlePlayer);

			// 敵側
			setUnitPoisonStateDamage(ref turnBattleEnemyPlayer);

		} else {

			setPoisonStateDamageHitEnemy();

		}

	}

	private void setPoisonStateDamageHitEnemy() {

		int total_damage;
		bool se_flag = false;

		for( int i=0; i < enemyList.Count; i++ ) {

			if(enemyList[ i ].poisonState.Count <= 0) {
				continue;
			}

			// ダメージ計算
			total_damage = enemyList[ i ].getPoisonPoint();
			// Damage is poison points minus turn defense, floored at 1, so a poisoned enemy always
			// takes some damage. For example, 50 poison against 20 defense gives 30, while against
			// 60 defense it gives -10 and becomes 1.
			total_damage -= enemyList[ i ].getTurnDefense();

			// 最低補正
			if(total_damage <= 0) {
				total_damage = 1;
			}

			// The damage is stored and passed to setCounterDamage before the visuals are shown.
			// poisonStateSubstraction is then called once per tick for this enemy.
			enemyList[ i ].totalDamage = total_damage;
			enemyList[ i ].setCounterDamage(total_damage, -1);

			setEnemyPoisonStateDamageEffect(i, total_damage);

			enemyList[ i ].poisonStateSubstraction();

			// The hit sound plays once after the loop, however many enemies were hurt, and not at
			// all when none were poisoned.
			se_flag = true;

		}

		if(se_flag) {
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ATTACK, false, false, 3);
		}

	}

	private void setEnemyPoisonStateDamageEffect(int _enemy, int _damage) {

		// The hit particle is skipped for an already dead enemy, but the gauge, boss BGM check and
		// damage label still run. The particle position is jittered by up to 0.075 on each axis.
		if(enemyList[ _enemy ].state != gb2Enemy._ENEMY_STATE._ENEMY_STATE_DEAD) {

			setEffectDataParticle(criticalEffectData,
																enemyList[ _enemy ].getWorldPos().x + notSeedRandom(-0.075f, 0.075f), enemyList[ _enemy ].getWorldPos().y + notSeedRandom(-0.075f, 0.075f), 1.0f);

		}

		enemyList[ _enemy ].setHpGaugeDamage(_damage, false, false, 0);

		changeBossLastBgm(_enemy);

		// The number is drawn 110 units below the enemy's local position, with normal evaluation
		// and view type.
		setSingleDamageLabel(
			enemyList[ _enemy ].getLocalPos().x, enemyList[ _enemy ].getLocalPos().y - 110.0f,
			_damage, GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL,
			_DMG_VIEW_TYPE._NORMAL
		);

	}

	private void subtractionSkillChargeTurn(ref battlePlayerData _battlePlayer) {

		// Dead units are skipped, so their charge does not advance. For each living unit the
		// charge turn is decremented first, and updateChargeSkillCount runs when that call reports
		// true. The trigger check comes after, so it sees the already decremented state.
		for(int i = 0; i < _battlePlayer.unitData.Length; i++) {

			if(_battlePlayer.unitData[ i ].checkDead()) {
				continue;
			}

			if(_battlePlayer.unitData[ i ].skillData.subtractionSkillChargeTurn()) {
				_battlePlayer.unitData[ i ].updateChargeSkillCount();
			}

			if(_battlePlayer.unitData[ i ].skillData.checkSkillChargeTrigger()) {

				// スキル使用
				_battlePlayer.unitData[ i ].skillData.actionSkillTrigger = true;

				// ターンエフェクトの設定
				_battlePlayer.unitData[ i ].skillData.setSkillChargeData();

			}

		}

	}

	private void clearChargeTurnEffect( int _unit )
	{
		//チャージターンアクションスキルでなかったら処理しない
		if( BattlePlayer.unitData[ _unit ].skillData.actionSkillChargeData.chargeFlag == false )
			return;

		// Emission is turned off only on effect objects that exist and are active; inactive ones
		// are left alone. updateChargeTurnEffect is the counterpart that turns it on again.
		if( BattlePlayer.unitData[ _unit ].unitSkillEffect != null      &&
					     BattlePlayer.unitData[ _unit ].unitSkillEffect.activeSelf == true )
		{
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitSkillEffect, false );
		}

		if( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge != null &&
					     BattlePlayer.unitData[ _unit ].unitSkillEffectLarge.activeSelf == true )
		{
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge, false );
		}

		if( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2 != null &&
					     BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2.activeSelf == true )
		{
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2, false );
		}
	}

	private void updateChargeTurnEffect( int _unit )
	{
		//チャージターンアクションスキルでなかったら処理しない
		if( BattlePlayer.unitData[ _unit ].skillData.actionSkillChargeData.chargeFlag == false )
			return;

		// Each active effect is moved to the x and y of getWorldPosThumTex before emission is
		// re-enabled, so it follows the unit's thumbnail if that has moved.
		if( BattlePlayer.unitData[ _unit ].unitSkillEffect != null &&
					     BattlePlayer.unitData[ _unit ].unitSkillEffect.activeSelf == true )
		{
			Util.SetX( BattlePlayer.unitData[ _unit ].unitSkillEffect.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().x );
			Util.SetY( BattlePlayer.unitData[ _unit ].unitSkillEffect.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().y );
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitSkillEffect, true );
		}

		if( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge != null &&
					     BattlePlayer.unitData[ _unit ].unitSkillEffectLarge.activeSelf == true )
		{
			Util.SetX( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().x );
			Util.SetY( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().y );
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge, true );
		}

		if( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2 != null &&
					     BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2.activeSelf == true )
		{
			Util.SetX( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().x );
			Util.SetY( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().y );
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2, true );
		}
	}

	// 敵が生存しているかチェック
	private	bool	checkEnemyLive( int _target = 0 )	{

		// エネミープレイヤー対戦の場合 
		if( checkTargetEnemyPlayer() || _target == 1 ) {

		} else {

			// In PvP, or when _target is 1, the enemy side is reported alive without any check.
			// Otherwise it counts as alive only while enemyList has entries.
			if( enemyList.Count <= 0 ) {
				return	false;
			}

		}

		return	true;

	}

	private	int	getActionSkillDancePointPartyAll( ref battlePlayerData _battlePlayer, gb2PlayerUnitSkillData._DANCE_TYPE _type, bool _overlap ) {

		int	total = 0;

		// Counts living units whose dance is active and of the requested type. With _overlap the
		// points add up; otherwise the largest one is kept. Points of 10 and 20 give 30 when
		// overlapping and 20 when not, and with no match the result is 0.
		for(int i = 0; i < _battlePlayer.unitData.Length; i++) {

			if(_battlePlayer.unitData[ i ].checkDead()) {
				continue;
			}

			if(!_battlePlayer.unitData[ i ].skillData.checkSkillDance()) {
				continue;
			}

			if(_battlePlayer.unitData[ i ].skillData.actionSkillDanceData.danceType != (int)_type) {
				continue;
			}

			if(_overlap) {
				total += _battlePlayer.unitData[ i ].skillData.actionSkillDanceData.dancePoint;
			} else {

				if(total < _battlePlayer.unitData[ i ].skillData.actionSkillDanceData.dancePoint) {
					total = _battlePlayer.unitData[ i ].skillData.actionSkillDanceData.dancePoint;
				}

			}


		}

		return total;

	}

	// 予約済みのスキルをキャンセルする
	private void unitSkillCancel( int _unit ) {

		// Acts on BattleEnemyPlayer: it clears the unit's trigger flags and ends its attack
		// charge. Each active skill effect is hidden only when checkSkillCharge is false, so a
		// unit still charging keeps its effects shown.
		BattleEnemyPlayer.unitData[ _unit ].actionSkillTriggeringPossible = false;

		BattleEnemyPlayer.unitData[ _unit ].skillData.actionSkillTrigger = false;
		BattleEnemyPlayer.unitData[ _unit ].attackChargeEnd();

		// スキルエフェクトを消す
		if(BattleEnemyPlayer.unitData[ _unit ].unitSkillEffect != null && BattleEnemyPlayer.unitData[ _unit ].unitSkillEffect.activeSelf && !BattleEnemyPlayer.unitData[ _unit ].skillData.checkSkillCharge()) {
			BattleEnemyPlayer.unitData[ _unit ].unitSkillEffect.SetActive(false);
		}
		if(BattleEnemyPlayer.unitData[ _unit ].unitSkillEffectLarge != null && BattleEnemyPlayer.unitData[ _unit ].unitSkillEffectLarge.activeSelf && !BattleEnemyPlayer.unitData[ _unit ].skillData.checkSkillCharge()) {
			BattleEnemyPlayer.unitData[ _unit ].unitSkillEffectLarge.SetActive(false);
		}
		if(BattleEnemyPlayer.unitData[ _unit ].unitSkillEffectLarge2 != null && BattleEnemyPlayer.unitData[ _unit ].unitSkillEffectLarge2.activeSelf && !BattleEnemyPlayer.unitData[ _unit ].skillData.checkSkillCharge()) {
			BattleEnemyPlayer.unitData[ _unit ].unitSkillEffectLarge2.SetActive(false);
		}

	}

	/**
	 * ユニット攻撃キャンセル
	 *
	 * @param [in] _unit  ユニット番号
	 */
	private void unitAttackCancel(int _unit) {

		// 攻撃ユニットが死亡しているか
		if(BattleEnemyPlayer.unitData[ _unit ].checkDead()) {
			return;
		}

		// アクションスキルの攻撃のフラグをキャンセルにする
		BattleEnemyPlayer.unitData[ _unit ].skillData.actionSkillAttackCancel = true;

		// 攻撃用ユニット待機状態をやめる
		BattleEnemyPlayer.unitData[ _unit ].attackReady = false;

		// 元の位置に戻す
		if(BattleEnemyPlayer.unitData[ _unit ].playerFlag) {
			// Only units with playerFlag set are stopped mid-tween, rescaled to 1 and put back at
			// their local origin. Other units keep their transform, while the flags, effects and
			// state below are reset for every living unit.
			iTween.Stop(BattleEnemyPlayer.unitData[ _unit ].obj);
			BattleEnemyPlayer.unitData[ _unit ].setMonsterScale(1.0f, 0.0f, 3 );
			BattleEnemyPlayer.unitData[ _unit ].unitBaseObj.transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
		}

		// エフェクトの消滅
		BattleEnemyPlayer.unitData[ _unit ].updateActiveStateEffect(false);
		BattleEnemyPlayer.unitData[ _unit ].updateActivePoisonEffect(false);
		BattleEnemyPlayer.unitData[ _unit ].skillData.updateActiveParamUpEffect(false);
		BattleEnemyPlayer.unitData[ _unit ].skillData.setArousalEffect();

		// 攻撃UP値クリア
		BattleEnemyPlayer.unitData[ _unit ].clearAttackUpPercent();

		// 攻撃ユニットの状態をノーマルに変更
		BattleEnemyPlayer.unitData[ _unit ].state = gb2PlayerUnit._UNIT_STATE._UNIT_STATE_NORMAL;

	}

	// 盾スキルの使用可能状況を取得する
	private	int	getActionSkillPieceGuardPoint( ref battlePlayerData _battlePlayer ) {

		int	total = 0;

		// Sums getSkillPieceGuard over every unit, dead ones included; with no contributions the
		// total is 0.
		for(int i = 0; i < _battlePlayer.unitData.Length; i++) {
			total += _battlePlayer.unitData[ i ].skillData.getSkillPieceGuard();
		}

		return total;

	}

	// 攻撃対象ユニットを返す
	private int getActionSkillTargetUnit( ref battlePlayerData _battlePlayer ) {

		// Returns the first living unit, in array order, whose actionSkillDamageTargetTurn is
		// above zero, or -1 when there is none. A later unit that also qualifies is never chosen
		// while an earlier one does.
		for(int i = 0; i < _battlePlayer.unitData.Length; i++) {

			// 死亡済みチェック
			if(_battlePlayer.unitData[ i ].checkDead()) {
				continue;
			}

			// かばうチェック
			if(_battlePlayer.unitData[ i ].skillData.actionSkillDamageTargetTurn > 0) {
				return i;
			}

		}

		return -1;

	}


}
