/*
 * Applies a battle player's artifacts at battle start and plays the cut-in that shows them.
 * setArtifactEffectStart walks the artifact list once. It adds stat bonuses to units, adds to or
 * subtracts from piece and core-breaker lot values, and keeps the highest value for the max-style
 * effects. For the local player it also queues one particle entry per boosted unit in
 * artifactParticleInfoList. artifactCutinMain is a step machine over m_seqArtifactCutin: it builds
 * the cut-in, plays one effect per artifact using those queued entries, shows the resulting HP/ATK
 * numbers, then plays the end animation and destroys the cut-in object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public partial class battleMain : MonoBehaviour
{
	// ==========================================

	/*! @brief 敵の属性数取得 */
	private int getEnemyMonsterAttributeNum()
	{
		// Counts distinct enemy attributes by adding each attribute value to attrList only once;
		// for example attributes 1, 1, 3 give 2, and no enemies give 0.
		int			attr;
		List<int>	attrList	= new List<int>();

		// Against an enemy player only living units count; in the other branch every entry of
		// enemyList counts, with no dead check.
		if( checkTargetEnemyPlayer() )
		{
			for( int i = 0; i < turnBattleEnemyPlayer.unitData.Length; ++i )
			{
				// 死亡しているユニットは除外
				if( turnBattleEnemyPlayer.unitData[ i ].checkDead() )
				{
					continue;
				}

				attr	= ( int )turnBattleEnemyPlayer.unitData[ i ].attribute;

				if( !attrList.Contains( attr ) )
				{
					attrList.Add( attr );
				}
			}
		}
		else
		{
			for( int i = 0; i < enemyList.Count; ++i )
			{
				attr	= ( int )enemyList[ i ].attribute;

				if( !attrList.Contains( attr ) )
				{
					attrList.Add( attr );
				}
			}
		}

		return attrList.Count;
	}

	/*! @brief 遺物効果適用 */
	private void setArtifactEffectStart( ref battlePlayerData _battlePlayer )
	{
		// The flag, level and max-style fields are reset before the loop, so the comparisons below
		// start fresh. The lot arrays, core-breaker points and time extension are only added to or
		// subtracted from here, so they build on whatever they held before this call.
		_battlePlayer.artifactData.artifactSameComboFirstId				= 0;
		_battlePlayer.artifactData.artifactSameComboFirstInvocation		= false;
		// Starting at -1 lets the first type-8 artifact win the level comparison even at level 0.
		_battlePlayer.artifactData.artifactSameComboFirstLv				= -1;
		_battlePlayer.artifactData.artifactAbilityWeakInvalid			= false;
		_battlePlayer.artifactData.artifactAbilityWeakResistPoint		= 0;
		_battlePlayer.artifactData.artifactWeakAttributeResistPoint		= 0;
		_battlePlayer.artifactData.artifactRockReduceNum				= 0;

		// The cut-in index and queued particles belong to the local player only, so they are reset
		// only for that side.
		if( _battlePlayer.playerFlag )
		{
			m_artifactEffectAnimIdx	= 0;
			artifactParticleInfoList.Clear();
		}

		// Computed once and compared against each type-2 artifact's option value.
		int	attrNum	= getPartyAttributeNum( ref _battlePlayer );

		// Each type check below is a separate if, so every type that checkArtifactType reports for
		// index i is applied, in this order.
		for( int i = 0; i < _battlePlayer.artifactData.getArtifactCount(); ++i )
		{
			// PvP以外は対戦用遺物は適用しない
			if( !checkTargetEnemyPlayer() && _battlePlayer.artifactData.checkArtifactArena( i ) )
			{
				continue;		
			}

			// パーティーのステータス上昇
			if( _battlePlayer.artifactData.checkArtifactType( i, 1 ) )
			{
				setArtifactUnitStatusUp( ref _battlePlayer, i );
			}
			// 指定属性のパーティーのステータス上昇
			if( _battlePlayer.artifactData.checkArtifactType( i, 2 ) )
			{
				int	tempAttr	= _battlePlayer.artifactData.getArtifactOptionValue( i );

				// The bonus applies only when the party's attribute count equals the option value
				// exactly; with an option of 2, a party counted at 3 gets nothing.
				if( attrNum == tempAttr )
				{
					setArtifactUnitStatusUp( ref _battlePlayer, i );
				}
			}
			// ドロップ生成率変更
			if( _battlePlayer.artifactData.checkArtifactType( i, 3 ) )
			{
				// Guard-lot slots 0 to 2 take the values read with keys 6, 7 and 8; values from
				// several artifacts add up.
				_battlePlayer.abilityPieceGuardLot[ 0 ]	+= _battlePlayer.artifactData.getAbilityPieceGuardValue( i, 6 );			
				_battlePlayer.abilityPieceGuardLot[ 1 ]	+= _battlePlayer.artifactData.getAbilityPieceGuardValue( i, 7 );			
				_battlePlayer.abilityPieceGuardLot[ 2 ]	+= _battlePlayer.artifactData.getAbilityPieceGuardValue( i, 8 );			
			}
			// コアブレイク値上昇
			if( _battlePlayer.artifactData.checkArtifactType( i, 4 ) )
			{
				// Each of the seven core-breaker slots is fed from its own key, and artifacts
				// stack additively.
				_battlePlayer.abilityCoreBreakerPoint[ 0 ]	+= _battlePlayer.artifactData.getArtifactCoreBreakerValue(  i, 3 );
				_battlePlayer.abilityCoreBreakerPoint[ 1 ]	+= _battlePlayer.artifactData.getArtifactCoreBreakerValue(  i, 4 );
				_battlePlayer.abilityCoreBreakerPoint[ 2 ]	+= _battlePlayer.artifactData.getArtifactCoreBreakerValue(  i, 5 );
				_battlePlayer.abilityCoreBreakerPoint[ 3 ]	+= _battlePlayer.artifactData.getArtifactCoreBreakerValue(  i, 11 );
				_battlePlayer.abilityCoreBreakerPoint[ 4 ]	+= _battlePlayer.artifactData.getArtifactCoreBreakerValue(  i, 13 );
				_battlePlayer.abilityCoreBreakerPoint[ 5 ]	+= _battlePlayer.artifactData.getArtifactCoreBreakerValue(  i, 14 );
				_battlePlayer.abilityCoreBreakerPoint[ 6 ]	+= _battlePlayer.artifactData.getArtifactCoreBreakerValue(  i, 15 );
			}
			// 弱点属性半減
			if( _battlePlayer.artifactData.checkArtifactType( i, 5 ) )
			{
				// Only the highest value among type-5 artifacts is kept, not the sum: values 20
				// and 30 leave 30.
				if( _battlePlayer.artifactData.artifactWeakAttributeResistPoint < _battlePlayer.artifactData.getArtifactEffectValue( i ) )
				{
					_battlePlayer.artifactData.artifactWeakAttributeResistPoint = _battlePlayer.artifactData.getArtifactEffectValue( i );
				}
			}
			// 最初のコンボ強化
			if( _battlePlayer.artifactData.checkArtifactType( i, 8 ) )
			{
				_battlePlayer.artifactData.artifactSameComboFirstInvocation	= true;

				// Uses <= so a later artifact with the same level replaces the earlier one: two
				// level-3 artifacts leave the second one's id.
				if( _battlePlayer.artifactData.artifactSameComboFirstLv <= _battlePlayer.artifactData.getArtifactLv( i ) )
				{
					_battlePlayer.artifactData.artifactSameComboFirstLv	= _battlePlayer.artifactData.getArtifactLv( i );
					_battlePlayer.artifactData.artifactSameComboFirstId	= _battlePlayer.artifactData.getArtifactId( i );
				}
			}
			// ジュエルピース減少
			if( _battlePlayer.artifactData.checkArtifactType( i, 15 ) )
			{
				// As with type 5, the highest value wins rather than a sum.
				if( _battlePlayer.artifactData.artifactRockReduceNum < _battlePlayer.artifactData.getArtifactEffectValue( i ) )
				{
					_battlePlayer.artifactData.artifactRockReduceNum = _battlePlayer.artifactData.getArtifactEffectValue( i );
				}
			}
			// ピースコール発生率上昇
			if( _battlePlayer.artifactData.checkArtifactType( i, 16 ) )
			{
				// Call lots 0 to 4 add the values read with keys 1 to 5 respectively.
				_battlePlayer.abilityCallLot[ 0 ] += _battlePlayer.artifactData.getArtifactPieceCallValue( i, 1 );
				_battlePlayer.abilityCallLot[ 1 ] += _battlePlayer.artifactData.getArtifactPieceCallValue( i, 2 );
				_battlePlayer.abilityCallLot[ 2 ] += _battlePlayer.artifactData.getArtifactPieceCallValue( i, 3 );
				_battlePlayer.abilityCallLot[ 3 ] += _battlePlayer.artifactData.getArtifactPieceCallValue( i, 4 );
				_battlePlayer.abilityCallLot[ 4 ] += _battlePlayer.artifactData.getArtifactPieceCallValue( i, 5 );
			}
			// 通常ピース生成率減少
			if( _battlePlayer.artifactData.checkArtifactType( i, 17 ) )
			{
				// The same effect value is taken from each of lots 0 to 2; with value 10, lots of
				// 50, 40 and 30 become 40, 30 and 20.
				_battlePlayer.abilityCallLot[ 0 ] -= _battlePlayer.artifactData.getArtifactEffectValue( i );
				_battlePlayer.abilityCallLot[ 1 ] -= _battlePlayer.artifactData.getArtifactEffectValue( i );
				_battlePlayer.abilityCallLot[ 2 ] -= _battlePlayer.artifactData.getArtifactEffectValue( i );
			}
			// 特殊ピース生成率減少
			if( _battlePlayer.artifactData.checkArtifactType( i, 18 ) )
			{
				// Same as type 17, but for lots 3 and 4.
				_battlePlayer.abilityCallLot[ 3 ] -= _battlePlayer.artifactData.getArtifactEffectValue( i );
				_battlePlayer.abilityCallLot[ 4 ] -= _battlePlayer.artifactData.getArtifactEffectValue( i );
			}
			// 制限時間延長
			if( _battlePlayer.artifactData.checkArtifactType( i, 19 ) )
			{
				// The effect value is divided by 1000 before it is added, so 1500 adds 1.5.
				_battlePlayer.abilityTimeExtensionValue += _battlePlayer.artifactData.getArtifactEffectValue( i ) / 1000f;
			}
			// 受けたスキル効果の反映
			if( _battlePlayer.artifactData.checkArtifactType( i, 20 ) )
			{
				// Any type-20 artifact sets the flag, while the resist point keeps the highest
				// value seen.
				_battlePlayer.artifactData.artifactAbilityWeakInvalid	= true;

				if( _battlePlayer.artifactData.artifactAbilityWeakResistPoint < _battlePlayer.artifactData.getArtifactEffectValue( i ) )
				{
					_battlePlayer.artifactData.artifactAbilityWeakResistPoint	= _battlePlayer.artifactData.getArtifactEffectValue( i );
				}
			}
		}
	}
	/*! @brief ユニット対象ステータスアップ設定 */
	private void setArtifactUnitStatusUp( ref battlePlayerData _battlePlayer, int _index )
	{
		// Adds artifact _index's bonus to each unit that checkArtifactTarget accepts by attribute
		// and tribe. Condition types 1, 2 and 12 are tested as an else-if chain, so one artifact
		// grants HP, ATK, or both, but only one branch runs. Bonuses from several artifacts
		// accumulate through +=.
		for( int i = 0; i < _battlePlayer.unitData.Length; ++i )
		{
			// 対象外属性かどうかを判定
			if( !_battlePlayer.artifactData.checkArtifactTarget( _index,
				( int )_battlePlayer.unitData[ i ].attribute,
				( int )_battlePlayer.unitData[ i ].getAbilityMonsterTribe() ) )
			{
				continue;		
			}

			// 体力
			if( _battlePlayer.artifactData.checkArtifactConditionType(
					_index,
					1 ) )
			{
				_battlePlayer.unitData[i].skillData.artifactHpUp += _battlePlayer.artifactData.getArtifactEffectValue( _index );

				// Particle entries are queued only for the local player's units, one per unit and
				// artifact that granted a bonus.
				if( _battlePlayer.playerFlag )
				{
					addDataArtifactParticleInfo( _index, i );
				}
			}
			// 攻撃
			else
			if( _battlePlayer.artifactData.checkArtifactConditionType(
					_index,
					2 ) )
			{
				_battlePlayer.unitData[i].skillData.artifactAtkUp += _battlePlayer.artifactData.getArtifactEffectValue( _index );

				if( _battlePlayer.playerFlag )
				{
					addDataArtifactParticleInfo( _index, i );
				}
			}
			// 体力＆攻撃
			else
			if( _battlePlayer.artifactData.checkArtifactConditionType(
					_index,
					12 ) )
			{
				_battlePlayer.unitData[i].skillData.artifactHpUp += _battlePlayer.artifactData.getArtifactEffectValue( _index );
				_battlePlayer.unitData[i].skillData.artifactAtkUp += _battlePlayer.artifactData.getArtifactEffectValue( _index );

				if( _battlePlayer.playerFlag )
				{
					addDataArtifactParticleInfo( _index, i );
				}
			}

			// Refreshes max HP from getHp after the bonus; units rejected by the target check
			// above never reach this line.
			_battlePlayer.unitData[i].unitMaxHp	= _battlePlayer.unitData[i].getHp();	// MAXHP更新
		}
	}

	/*! @brief 遺物エフェクト */
	private bool artifactCutinMain()
	{
		// Returns false while the cut-in is running and true once END has run. Each call runs one
		// case of m_seqArtifactCutin, so it has to be called repeatedly, and Time.deltaTime counts
		// down the waits between calls.
		bool	retError	= false;

		switch( m_seqArtifactCutin )
		{
		// 初期化
		case _SEQ_ARTIFACT_CUTIN.INIT:
			{
				// In PvP the cut-in plays if either side has artifacts; elsewhere only the
				// player's artifacts matter.
				if( checkGameModePvp() )
				{
					if( battlePlayer.artifactData.getArtifactCount() > 0
					||	battleEnemyPlayer.artifactData.getArtifactCount() > 0 )
					{
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_MAIN_ANIME_INIT;
					}
					else
					{
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.END;
					}
				}
				else
				{
					// In multiplayer, ArtifactStartEffect is called whether or not the player has
					// artifacts.
					if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI )
					{
						MultiplayerSystem.Game.ArtifactStartEffect();
					}

					if( battlePlayer.artifactData.getArtifactCount() > 0 )
					{
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_MAIN_ANIME_INIT;
					}
					else
					{
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.END;
					}
				}
			}
			break;
		// メインアニメーション
		case _SEQ_ARTIFACT_CUTIN.PLAY_MAIN_ANIME_INIT:
			{
				// アニメーションのオブジェクトを作成
				setArtifactCutin();

				// With player artifacts, the 0.8 s wait is the timer for moving on. The 0.3 s wait
				// is used in PvP when only the opponent has artifacts, and there it only delays
				// when a tap may skip.
				if( battlePlayer.artifactData.getArtifactCount() > 0 )
				{
					m_artifactCutinWait	= 0.8f;
				}
				else
				{
					m_artifactCutinWait	= 0.3f;
				}

				// 次の処理
				m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_MAIN_ANIME;
			}
			break;
		case _SEQ_ARTIFACT_CUTIN.PLAY_MAIN_ANIME:
			{
				if( battlePlayer.artifactData.getArtifactCount() > 0 )
				{
					if( m_artifactCutinWait <= 0.0f )
					{
						// 次の処理
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_ANIME_INIT;
					}

					// The tap check runs after the timer check, so a tap in the same frame
					// overrides the move to the effect step and goes straight to the end
					// animation.
					if( touchStart.x != -1000f && touchStart.y != -1000f )
					{
						artifactCutinObject.GetComponent<ActiveArtifactAnimation>().SkipTo( 1.0f );

						// 次の処理
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT;
					}
				}
				else
				{
					// With no player artifacts, the step advances once the start animation
					// finishes. Because the player's count is zero, PLAY_EFFECT_ANIME_INIT then
					// moves straight on to the end animation.
					if( !artifactCutinObject.GetComponent<Animation>().isPlaying )
					{
						// 次の処理
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_ANIME_INIT;
					}

					if( m_artifactCutinWait <= 0f && touchStart.x != -1000f && touchStart.y != -1000f )
					{
						artifactCutinObject.GetComponent<ActiveArtifactAnimation>().SkipTo( 1.0f );

						// 次の処理
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT;
					}
				}

				// 時間減算
				m_artifactCutinWait -= Time.deltaTime;
			}
			break;
		// エフェクト表示
		case _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_ANIME_INIT:
			{
				// Guards the per-artifact loop: once every artifact's effect has played, or there
				// is none, go to the end animation; the break leaves the switch.
				if( m_artifactEffectAnimIdx >= battlePlayer.artifactData.getArtifactCount() )
				{
					// 次の処理
					m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT;
					break;
				}

				// 待機時間を初期化
				m_artifactCutinWait	= TIME_EFFECT_PARTICLE_REACH;

				// エフェクト表示
				setArtifactEffectAnim();

				// 次の処理
				m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_ANIME;
			}
			break;
		case _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_ANIME:
			{
				// After TIME_EFFECT_PARTICLE_REACH seconds the next artifact's effect starts, and
				// after the last one the number display follows. With two artifacts, index 0
				// plays, then 1, then the index becomes 2 and the value step begins.
				if( m_artifactCutinWait <= 0.0f )
				{
					++m_artifactEffectAnimIdx;

					if( m_artifactEffectAnimIdx >= battlePlayer.artifactData.getArtifactCount() )
					{
						// 次の処理
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_VALUE_ANIME_INIT;
					}
					else
					{
						// 次の処理
						m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_ANIME_INIT;
					}
				}

				if( touchStart.x != -1000f && touchStart.y != -1000f )
				{
					artifactCutinObject.GetComponent<ActiveArtifactAnimation>().SkipTo( 1.0f );

					// 次の処理
					m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT;
				}

				// 時間減算
				m_artifactCutinWait -= Time.deltaTime;
			}
			break;
		// オブジェクトの表示アニメーション
		case _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_VALUE_ANIME_INIT:
			{
				setArtifactEffectValueObject();

				// m_artifactEffectCnt is set by setArtifactEffectValueObject just above; zero
				// means no unit got a bonus, so the number step is skipped.
				if( m_artifactEffectCnt == 0 )
				{
					m_artifactCutinWait	= 0.0f;

					// 次の処理
					m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT;
				}
				else
				{
					m_artifactCutinWait	= TIME_EFFECT_VALUE_LIFE;

					// 次の処理
					m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_VALUE_ANIME;
				}
			}
			break;
		case _SEQ_ARTIFACT_CUTIN.PLAY_EFFECT_VALUE_ANIME:
			{
				if( m_artifactCutinWait <= 0.0f )
				{
					// 次の処理
					m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT;
				}

				if( touchStart.x != -1000f && touchStart.y != -1000f )
				{
					artifactCutinObject.GetComponent<ActiveArtifactAnimation>().SkipTo( 1.0f );

					// 次の処理
					m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT;
				}

				// 時間減算
				m_artifactCutinWait -= Time.deltaTime;
			}
			break;
		// 終了
		case _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME_INIT:
			{
				setArtifactCutinEnd();

				// 次の処理
				m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME;
			}
			break;
		case _SEQ_ARTIFACT_CUTIN.PLAY_END_ANIME:
			{
				// Waits for the end clip to finish, then undoes the depth raise that
				// setArtifactCutin gave the opponent's units in PvP.
				if( !artifactCutinObject.GetComponent<Animation>().isPlaying )
				{
					if( checkGameModePvp() )
					{
						for( int i = 0; i < battleEnemyPlayer.unitData.Length; ++i )
						{
							battleEnemyPlayer.unitData[ i ].clearMonasterDepth();
						}
					}

					// 次の処理
					m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.END;
				}
			}
			break;
		case _SEQ_ARTIFACT_CUTIN.END:
			{
				// END remains the state, so later calls run endArtifactCutin again; it then skips
				// the destroy because the object is null and only clears the particle list.
				endArtifactCutin();

				retError	= true;
			}
			break;
		}

		return retError;
	}
	/*! @brief アニメーションのオブジェクトを作成 */
	private void setArtifactCutin()
	{
		// Fills one cut-in slot per artifact with the name, localized level text, short
		// description and icon, then activates it. Artifacts beyond the slots in Artifacts or
		// EnemyArtifacts are not shown.
		ActiveArtifactAnimation activeArtifactAnimation	= artifactCutinObject.GetComponent<ActiveArtifactAnimation>();

		// プレイヤー
		for( int i = 0; i < battlePlayer.artifactData.getArtifactCount(); ++i )
		{
			// Indices past the last slot are skipped instead of indexed.
			if( activeArtifactAnimation.Artifacts.Length <= i )
				continue;

			UnityEngine.GameObject nameObj			= activeArtifactAnimation.Artifacts[ i ].transform.FindChild( "Text1" ).gameObject;
			UnityEngine.GameObject levelObj			= activeArtifactAnimation.Artifacts[ i ].transform.FindChild( "Text2" ).gameObject;
			UnityEngine.GameObject descriptionObj	= activeArtifactAnimation.Artifacts[ i ].transform.FindChild( "Text3" ).gameObject;

			nameObj.GetComponent<UILabel>().text = battlePlayer.artifactData.getArtifactName( i );
			// The level text uses the localized format, with "Lv {0}" as the fallback.
			levelObj.GetComponent<UILabel>().text = string.Format( UIManager.LocalizeKey("ARTIFACT_BATTLE_CUTIN_LV", "Lv {0}"), battlePlayer.artifactData.getArtifactLv( i ) );
			descriptionObj.GetComponent<UILabel>().text	= battlePlayer.artifactData.getArtifactSimpleDescription( i );

			// Image
			AssetManager.SetArtifactIconTexture( battlePlayer.artifactData.getArtifactId( i ), activeArtifactAnimation.Artifacts[ i ].GetComponent<UITexture>() );

			activeArtifactAnimation.Artifacts[ i ].SetActive( true );
		}

		if( checkGameModePvp() )
		{
			// 相手
			for( int i = 0; i < battleEnemyPlayer.artifactData.getArtifactCount(); ++i )
			{
				if( activeArtifactAnimation.EnemyArtifacts.Length <= i )
					continue;

				UnityEngine.GameObject nameObj			= activeArtifactAnimation.EnemyArtifacts[ i ].transform.FindChild( "Text1" ).gameObject;
				UnityEngine.GameObject levelObj			= activeArtifactAnimation.EnemyArtifacts[ i ].transform.FindChild( "Text2" ).gameObject;
				UnityEngine.GameObject descriptionObj	= activeArtifactAnimation.EnemyArtifacts[ i ].transform.FindChild( "Text3" ).gameObject;

				nameObj.GetComponent<UILabel>().text = battleEnemyPlayer.artifactData.getArtifactName( i );
				levelObj.GetComponent<UILabel>().text = string.Format( UIManager.LocalizeKey("ARTIFACT_BATTLE_CUTIN_LV", "Lv {0}"), battleEnemyPlayer.artifactData.getArtifactLv( i ) );
				descriptionObj.GetComponent<UILabel>().text	= battleEnemyPlayer.artifactData.getArtifactSimpleDescription( i );

				// Image
				AssetManager.SetArtifactIconTexture( battleEnemyPlayer.artifactData.getArtifactId( i ), activeArtifactAnimation.EnemyArtifacts[ i ].GetComponent<UITexture>() );

				activeArtifactAnimation.EnemyArtifacts[ i ].SetActive( true );
			}

			// 敵の深度変更
			for( int i = 0; i < battleEnemyPlayer.unitData.Length; ++i )
			{
				// Raises each opponent unit's depth by _PUZZLE_MAX for the arena cut-in;
				// PLAY_END_ANIME resets it with clearMonasterDepth.
				battleEnemyPlayer.unitData[ i ].addMonsterDepth( _PUZZLE_MAX );
			}

			activeArtifactAnimation.ActivateArenaArtifacts( battlePlayer.artifactData.getArtifactCount(), battleEnemyPlayer.artifactData.getArtifactCount() );

			// 表示
			artifactCutinObject.SetActive( true );
			// Stop comes before Play so the start clip restarts from its beginning.
			artifactCutinObject.GetComponent<Animation>().Stop();
			artifactCutinObject.GetComponent<Animation>().Play( "Arena_Artifact_Activate_Start" );
		}
		else
		{
			activeArtifactAnimation.ActivateArtifacts( battlePlayer.artifactData.getArtifactCount() );

			// 表示
			artifactCutinObject.SetActive( true );
			artifactCutinObject.GetComponent<Animation>().Stop();
			artifactCutinObject.GetComponent<Animation>().Play( "Artifact_Activate_Start" );
		}

		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BROTHER_ABILITY_CUTIN, false, false, 3 );
	}
	/*! @brief パーティクル設定 */
	private void addDataArtifactParticleInfo( int _artifactIndex, int _monsterIndex )
	{
		// Queues a particle from artifact slot _artifactIndex to unit _monsterIndex. Nothing is
		// queued if the cut-in object does not exist yet when this runs, or if the artifact has no
		// slot; such artifacts then play without particles.
		if( artifactCutinObject == null )	return;

		ActiveArtifactAnimation activeArtifactAnimation	= artifactCutinObject.GetComponent<ActiveArtifactAnimation>();

		if( _artifactIndex < activeArtifactAnimation.Artifacts.Length )
		{
			battleMain.ARTIFACT_PARTICLE_INFO	info;

			info				= new ARTIFACT_PARTICLE_INFO();
			info.artifactIdx	= _artifactIndex;
			info.unitIdx		= _monsterIndex;

			artifactParticleInfoList.Add( info );
		}
	}
	/*! @brief 遺物エフェクト再生 */
	private void setArtifactEffectAnim()
	{
		// Plays the effect of artifact m_artifactEffectAnimIdx and starts one delayed particle
		// coroutine for each queued entry with that artifact index.
		if( artifactCutinObject == null )	return;

		ActiveArtifactAnimation activeArtifactAnimation	= artifactCutinObject.GetComponent<ActiveArtifactAnimation>();

		// エフェクト
		activeArtifactAnimation.StartArtifactEffectAnimation( m_artifactEffectAnimIdx );

		// SE
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PIECE_BREAK, false, false, 3 );

		foreach( ARTIFACT_PARTICLE_INFO info in artifactParticleInfoList )
		{
			if( info.artifactIdx == m_artifactEffectAnimIdx )
			{
				StartCoroutine( createParticleGoToTarget( TIME_EFFECT_PARTICLE_DELAY, info ) );
			}
		}
	}
	/*! @brief 遺物エフェクトパーティクル生成 */
	private IEnumerator createParticleGoToTarget( float _delay, ARTIFACT_PARTICLE_INFO _info )
	{
		// Bounds are checked again after the delay, before any slot or unit is indexed.
		yield return new WaitForSeconds( _delay );

		ActiveArtifactAnimation activeArtifactAnimation	= artifactCutinObject.GetComponent<ActiveArtifactAnimation>();

		if( _info.artifactIdx >= activeArtifactAnimation.Artifacts.Length
		||	_info.unitIdx >= battlePlayer.unitData.Length )
		{
			yield break;
		}

		Transform	startTf		= activeArtifactAnimation.Artifacts[ _info.artifactIdx ].transform;
		Transform	targetTf	= battlePlayer.unitData[ _info.unitIdx ].obj.transform;
		// The effect is parented to uiObjectPanel and placed at the slot's local position. It then
		// moves in local space to the unit's local position over TIME_EFFECT_PARTICLE_REACH, the
		// same time the step machine waits per artifact.
		GameObject	effect		= ( GameObject )Instantiate( artifactCutinEffectObject );

		effect.transform.parent	= uiObjectPanel.transform;
		Util.SetLocalX( effect.transform, startTf.localPosition.x );
		Util.SetLocalY( effect.transform, startTf.localPosition.y );
		Util.SetLocalZ( effect.transform, 0f );
		effect.transform.localScale	= new Vector3( 1f, 1f, 1f );

		iTween.MoveTo( effect.gameObject, iTween.Hash( "name", "artifactParticleMove",
			"x", targetTf.localPosition.x,
			"y", targetTf.localPosition.y,
			"oncomplete", ( System.Action<float> )( ( value ) =>
			{
				// On arrival, emission stops and the object is destroyed 3 s later, giving already
				// emitted particles time to fade; the unit then plays its own artifact hit
				// animation.
				changeEnableEmission( effect, false );
				Destroy( effect, 3.0f );

				battlePlayer.unitData[ _info.unitIdx ].setArtifactCutInEffectAnim();
			} ),
			"islocal", true,
			"time", TIME_EFFECT_PARTICLE_REACH,
			"delay", 0.0f,
			"easetype", iTween.EaseType.linear
		));

		effect.SetActive( true );
		// Stop and Clear come before Play so the particle system starts empty.
		effect.particleSystem.Stop();
		effect.particleSystem.Clear();
		effect.particleSystem.Play();
	}
	/*! @brief 遺物エフェクト数値表示 */
	private void setArtifactEffectValueObject()
	{
		// Counts units with a positive HP or ATK bonus and starts a number popup for each after
		// TIME_EFFECT_PARTICLE_REACH. The step machine uses this count to decide whether the
		// number step runs.
		m_artifactEffectCnt	= 0;

		for( int i = 0; i < battlePlayer.unitData.Length; ++i )
		{
			if( battlePlayer.unitData[ i ].skillData.artifactHpUp > 0
			||	battlePlayer.unitData[ i ].skillData.artifactAtkUp > 0 )
			{
				StartCoroutine( createArtifactEffectValueParticle( TIME_EFFECT_PARTICLE_REACH,
					i,
					battlePlayer.unitData[ i ].skillData.artifactHpUp,
					battlePlayer.unitData[ i ].skillData.artifactAtkUp ) );

				++m_artifactEffectCnt;
			}
		}
	}
	/*! @brief 遺物エフェクト数値パーティクル生成 */
	private IEnumerator createArtifactEffectValueParticle( float _delay, int _unitIdx, int _hpValue, int _atkValue )
	{
		yield return new WaitForSeconds( _delay );

		Vector2	startPos				= battlePlayer.unitData[ _unitIdx ].obj.transform.localPosition;
		GameObject	valueObj				= ( GameObject )Instantiate( artifactCutinEffectValueObject );
		GameObject	wrap1_ValueObj			= valueObj.transform.FindChild( "Move/Object1" ).gameObject;
		GameObject	wrap2_ValueObj			= valueObj.transform.FindChild( "Move/Object2" ).gameObject;
		GameObject	wrap1_ValueLabel		= wrap1_ValueObj.transform.FindChild( "NumLabel" ).gameObject;
		GameObject	wrap1_ValueCategoryLabel	= wrap1_ValueObj.transform.FindChild( "StatusLabel" ).gameObject;
		GameObject	wrap2_ValueLabel		= wrap2_ValueObj.transform.FindChild( "NumLabel" ).gameObject;
		GameObject	wrap2_ValueCategoryLabel	= wrap2_ValueObj.transform.FindChild( "StatusLabel" ).gameObject;

		// Row 1 shows HP when it is positive and ATK otherwise; row 2 shows ATK only when both are
		// positive. Example: HP 0 and ATK 50 put "+ 50" with the ATK label in row 1.
		if( _hpValue > 0 )
		{
			wrap1_ValueLabel.GetComponent<UILabel>().text	= "+ " + _hpValue;
wrap1_ValueCategoryLabel.GetComponent<UILabel>().text	= UIManager.LocalizeKey("STATUS_HP2", " ");

			if( _atkValue > 0 )
			{
				wrap2_ValueLabel.GetComponent<UILabel>().text	= "+ " + _atkValue;
wrap2_ValueCategoryLabel.GetComponent<UILabel>().text	= UIManager.LocalizeKey("STATUS_ATK2", " ");
			}
		}
		else
		if( _atkValue > 0 )
		{
			wrap1_ValueLabel.GetComponent<UILabel>().text	= "+ " + _atkValue;
wrap1_ValueCategoryLabel.GetComponent<UILabel>().text	= UIManager.LocalizeKey("STATUS_ATK2", " ");
		}

		// With a single bonus, row 2 is hidden and row 1 moves to local Y 0 so the one value is
		// centred.
		if( _hpValue == 0 || _atkValue == 0 )
		{
			wrap2_ValueObj.SetActive( false );
			Util.SetLocalY( wrap1_ValueObj.transform, 0f );
		}

		valueObj.transform.parent	= uiObjectPanel.transform;
		Util.SetLocalX( valueObj.transform, startPos.x );
		Util.SetLocalY( valueObj.transform, startPos.y );
		Util.SetLocalZ( valueObj.transform, 0f );
		valueObj.transform.localScale	= new Vector3( 1f, 1f, 1f );

		valueObj.SetActive( true );

		// SE
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_CHAMPIONSHIP_WIN_SHINE, false, false, 3 );

		// TIME_EFFECT_VALUE_LIFE is also the wait of PLAY_EFFECT_VALUE_ANIME, so with the extra
		// second the popup outlives that step.
		Destroy( valueObj, TIME_EFFECT_VALUE_LIFE /* アニメーションの最後が override していて、それまで見せたいので*/
			+ 1f/*オーバーライド時間*/ );
	}
	/*! @brief 終了アニメーション */
	private void setArtifactCutinEnd()
	{
		// Plays the arena or normal end clip from a stopped state; PLAY_END_ANIME waits for this
		// clip to finish.
		artifactCutinObject.GetComponent<Animation>().Stop();

		if( checkGameModePvp() )
		{
			artifactCutinObject.GetComponent<Animation>().Play( "Arena_Artifact_Activate_End" );
		}
		else
		{
			artifactCutinObject.GetComponent<Animation>().Play( "Artifact_Activate_End" );
		}
	}
	/*! @brief 終了アニメーション */
	private void endArtifactCutin()
	{
		// Hides the cut-in, lets ActiveArtifactAnimation end its animation, then destroys the
		// object and nulls the field. The particle list is cleared even when the object is already
		// gone.
		if( artifactCutinObject != null )
		{
			artifactCutinObject.SetActive( false );

			artifactCutinObject.GetComponent<ActiveArtifactAnimation>().EndArtifactAnime();

			Destroy( artifactCutinObject );
			artifactCutinObject = null;
		}

		artifactParticleInfoList.Clear();
	}
}
