using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's effects that its other parts call: one-shot particles from prefabs, the pooled
/// particles (EFFECT_INS_DATA), the units' attack and charge particles, the damage labels, the
/// combo display and delayed sounds.
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// The label shown over an enemy for a hit or a heal (a UILabel on the object or a child).
	/// </summary>
	[SerializeField]
	private GameObject damageLabelPrefab;
	/// <summary>
	/// The combo count shown where the matched pieces gathered (a UILabel on the object or a child).
	/// </summary>
	[SerializeField]
	private GameObject comboLabelPrefab;
	/// <summary>
	/// The particle a unit's attack flies from the unit to its target with.
	/// </summary>
	[SerializeField]
	private GameObject unitAttackParticlePrefab;
	[SerializeField]
	private GameObject enemyAttackParticlePrefab;

	#region プレハブのパーティクル
	/// <summary>
	/// Shows a prefab's particle at a position (world, or local under the effect root with
	/// _local) and removes it after _time seconds.
	/// </summary>
	private GameObject loadEffectDataParticle( GameObject _prefab, float _x, float _y, float _time, bool _local = false ) {
		if( _prefab == null ) {
			return null;
		}
		GameObject obj = (GameObject)Instantiate( _prefab );
		if( puzzleDeleteEffectRoot != null ) {
			obj.transform.parent = puzzleDeleteEffectRoot.transform;
		}
		if( _local ) {
			Util.SetLocalX( obj.transform, _x );
			Util.SetLocalY( obj.transform, _y );
		} else {
			Util.SetX( obj.transform, _x );
			Util.SetY( obj.transform, _y );
		}
		obj.SetActive( true );
		ParticleSystem particle = obj.GetComponent<ParticleSystem>();
		if( particle != null ) {
			particle.Stop();
			particle.Clear();
			particle.Play();
		}
		Destroy( obj, _time );
		return obj;
	}

	/// <summary>
	/// As loadEffectDataParticle, tinted with the attribute's colour.
	/// </summary>
	private void loadEffectDataParticleColor( GameObject _prefab, float _x, float _y, float _time, monsterMasterData.MONSTER_ATTRIBUTE _attribute ) {
		GameObject obj = loadEffectDataParticle( _prefab, _x, _y, _time, false );
		setParticleColor( obj, getMonsterAttributeEggType( _attribute ) );
	}

	/// <summary>
	/// As loadEffectDataParticleColor, for an attribute given by its number.
	/// </summary>
	private void loadEffectDataParticleColorAttribute( GameObject _prefab, float _x, float _y, float _time, int _attribute ) {
		loadEffectDataParticleColor( _prefab, _x, _y, _time, (monsterMasterData.MONSTER_ATTRIBUTE)_attribute );
	}

	/// <summary>
	/// As loadEffectDataParticle, showing only the children named in _onNames.
	/// </summary>
	private void loadEffectDataParticleOffObject( GameObject _prefab, float _x, float _y, float _time, bool _local, List<string> _onNames ) {
		GameObject obj = loadEffectDataParticle( _prefab, _x, _y, _time, _local );
		if( obj == null ) {
			return;
		}
		foreach( Transform child in obj.transform ) {
			child.gameObject.SetActive( _onNames != null && _onNames.Contains( child.name ) );
		}
	}

	private void setParticleColor( GameObject _obj, gb2Puzzle._PZL_TYPE _type ) {
		if( _obj == null || _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE ) {
			return;
		}
		Color color = GameBattle2Constant.instance.getAttributeColor( _type, 255f );
		foreach( ParticleSystem particle in _obj.GetComponentsInChildren<ParticleSystem>( true ) ) {
			particle.startColor = color;
		}
	}

	/// <summary>
	/// Turns the emission of every particle in the object on or off; the object stays, so the
	/// particles already out fade as they live.
	/// </summary>
	private void changeEnableEmission( GameObject _obj, bool _enable ) {
		if( _obj == null ) {
			return;
		}
		foreach( ParticleSystem particle in _obj.GetComponentsInChildren<ParticleSystem>( true ) ) {
			particle.enableEmission = _enable;
		}
	}

	private IEnumerator setActiveDelay( float _time, GameObject _obj, bool _active ) {
		yield return new WaitForSeconds( _time );
		if( _obj != null ) {
			_obj.SetActive( _active );
		}
	}

	private IEnumerator delayPlaySE( float _time, int _se ) {
		yield return new WaitForSeconds( _time );
		GameSoundManager.Instance.playSE( (GameSoundManager._SOUND_SE)_se, false, false, 3 );
	}
	#endregion

	#region プールのパーティクル
	/// <summary>
	/// A slot of the pool whose particle is free, or -1.
	/// </summary>
	private int getEffectDataParticleIndex( EFFECT_INS_DATA[] _data ) {
		for( int i = 0; i < _data.Length; i++ ) {
			if( _data[ i ].effectState == _EFFECT_STATE._EFFECT_STATE_NONE ) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Plays a free particle of the pool at the world position for _time seconds.
	/// </summary>
	private int setEffectDataParticle( EFFECT_INS_DATA[] _data, float _x, float _y, float _time ) {
		int index = getEffectDataParticleIndex( _data );
		if( index == -1 ) {
			return -1;
		}
		_data[ index ].effectState = _EFFECT_STATE._EFFECT_STATE_ACTIVE;
		GameObject obj = _data[ index ].effectObj;
		if( obj != null ) {
			iTween.Stop( obj );
			Util.SetX( obj.transform, _x );
			Util.SetY( obj.transform, _y );
			obj.SetActive( true );
			ParticleSystem particle = obj.GetComponent<ParticleSystem>();
			if( particle != null ) {
				particle.Stop();
				particle.Clear();
				particle.Play();
			}
		}
		StartCoroutine( deleteEffectDataParticle( _time, _data, index ) );
		return index;
	}

	/// <summary>
	/// As setEffectDataParticle, tinted with the piece type's colour.
	/// </summary>
	private void setEffectDataParticleColor( EFFECT_INS_DATA[] _data, float _x, float _y, float _time, gb2Puzzle._PZL_TYPE _type ) {
		int index = setEffectDataParticle( _data, _x, _y, _time );
		if( index != -1 ) {
			setParticleColor( _data[ index ].effectObj, _type );
		}
	}

	/// <summary>
	/// After _time seconds the slot's particle is hidden and the slot free again.
	/// </summary>
	private IEnumerator deleteEffectDataParticle( float _time, EFFECT_INS_DATA[] _data, int _index ) {
		yield return new WaitForSeconds( _time );
		if( _data[ _index ].effectObj != null ) {
			iTween.Stop( _data[ _index ].effectObj );
			_data[ _index ].effectObj.SetActive( false );
		}
		_data[ _index ].effectState = _EFFECT_STATE._EFFECT_STATE_NONE;
	}

	/// <summary>
	/// A matched piece's energy ball flies to the unit it charges, after _time seconds.
	/// </summary>
	private IEnumerator setAttackChargeEffect( float _time, EFFECT_INS_DATA[] _data, float _x, float _y, int _unit, gb2Puzzle._PZL_TYPE _type ) {
		yield return new WaitForSeconds( _time );
		int index = getEffectDataParticleIndex( _data );
		if( index != -1 ) {
			_data[ index ].effectState = _EFFECT_STATE._EFFECT_STATE_ACTIVE;
			GameObject obj = _data[ index ].effectObj;
			if( obj != null ) {
				Util.SetX( obj.transform, _x );
				Util.SetY( obj.transform, _y );
				setParticleColor( obj, _type );
				obj.SetActive( true );
				Vector3 target = BattlePlayer.unitData[ _unit ].getWorldPosThumTex();
				iTween.MoveTo( obj, iTween.Hash( "x", target.x, "y", target.y, "time", TIME_EFFECT_PARTICLE_REACH, "easetype", iTween.EaseType.easeInQuad ) );
			}
			StartCoroutine( deleteEffectDataParticle( TIME_EFFECT_PARTICLE_REACH + 0.3f, _data, index ) );
		}
	}
	#endregion

	#region 攻撃のパーティクル
	/// <summary>
	/// After _time seconds the unit's attack flies to each target: a particle of the attack's
	/// attribute (and one of the sub attribute), the attack sound, and the slash for a slash attack.
	/// </summary>
	private IEnumerator setUnitAttackParticle( float _time, int _unit, monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_ATTRIBUTE _subAttribute, List<int> _enemyList, gb2PlayerUnit._ATTACK_ANIME_TYPE _animeType, bool _se, GameSoundManager._SOUND_SE _seId ) {
		yield return new WaitForSeconds( _time );
		if( BattlePlayer == null || _unit < 0 || _unit >= BattlePlayer.unitData.Length ) {
			yield break;
		}
		Vector3 start = BattlePlayer.unitData[ _unit ].getWorldPosThumTex();
		for( int i = 0; i < _enemyList.Count; i++ ) {
			int enemy = _enemyList[ i ];
			if( enemy == -1 ) {
				continue;
			}
			Vector3 target;
			if( checkTargetEnemyPlayer() ) {
				if( enemy >= BattleEnemyPlayer.unitData.Length ) {
					continue;
				}
				target = BattleEnemyPlayer.unitData[ enemy ].getWorldPos();
			} else {
				if( enemy >= enemyList.Count ) {
					continue;
				}
				target = enemyList[ enemy ].getWorldPos();
			}
			if( _attribute != monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE ) {
				flyParticle( unitAttackParticlePrefab, start, target, getMonsterAttributeEggType( _attribute ) );
			}
			if( _subAttribute != monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE ) {
				flyParticle( unitAttackParticlePrefab, start, target, getMonsterAttributeEggType( _subAttribute ) );
			}
			if( _animeType == gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_SLASH && m_weaponSlashEffectPrefab != null ) {
				loadEffectDataParticle( m_weaponSlashEffectPrefab, target.x, target.y, 1.0f, false );
			}
		}
		if( _se ) {
			GameSoundManager.Instance.playSE( _seId, false, false, 3 );
		}
	}

	/// <summary>
	/// After _time seconds an enemy's attack flies to the unit it hits.
	/// </summary>
	private IEnumerator setEnemyAttackParticle( float _time, int _enemy, int _unit, int _damage, bool _skill, bool _se, bool _critical, bool _counter ) {
		yield return new WaitForSeconds( _time );
		if( _enemy < 0 || _enemy >= enemyList.Count || BattlePlayer == null || _unit < 0 || _unit >= BattlePlayer.unitData.Length ) {
			yield break;
		}
		Vector3 start = enemyList[ _enemy ].getWorldPos();
		Vector3 target = BattlePlayer.unitData[ _unit ].getWorldPos();
		flyParticle( enemyAttackParticlePrefab, start, target, getMonsterAttributeEggType( enemyList[ _enemy ].attribute ) );
		if( _critical ) {
			setEffectDataParticle( criticalEffectData, target.x, target.y, 1.0f );
		}
		if( _se ) {
			GameSoundManager.Instance.playSE( _skill ? GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_ENEMY_NOMAL : GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ATTACK, false, false, 3 );
		}
	}

	private void flyParticle( GameObject _prefab, Vector3 _start, Vector3 _target, gb2Puzzle._PZL_TYPE _type ) {
		GameObject obj = loadEffectDataParticle( _prefab, _start.x, _start.y, TIME_EFFECT_PARTICLE_REACH + 0.5f, false );
		if( obj == null ) {
			return;
		}
		setParticleColor( obj, _type );
		iTween.MoveTo( obj, iTween.Hash( "x", _target.x, "y", _target.y, "time", TIME_EFFECT_PARTICLE_REACH, "easetype", iTween.EaseType.linear ) );
	}

	/// <summary>
	/// The unit's lasting attack effect (a continuous attack's) stops emitting at this hit.
	/// </summary>
	private IEnumerator setContinuousParticleOff( float _time, int _unit ) {
		yield return new WaitForSeconds( _time );
		if( BattlePlayer == null || _unit < 0 || _unit >= BattlePlayer.unitData.Length ) {
			yield break;
		}
		for( int i = 0; i < BattlePlayer.unitData[ _unit ].unitAtkSkillEffectList.Count; i++ ) {
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitAtkSkillEffectList[ i ], false );
		}
	}

	/// <summary>
	/// The last hit of a continuous attack: its finishing sound.
	/// </summary>
	private IEnumerator setLastAttackParticle( float _time, int _unit, GameSoundManager._SOUND_SE _seId ) {
		yield return new WaitForSeconds( _time );
		if( _seId != GameSoundManager._SOUND_SE._SOUND_SE_NONE ) {
			GameSoundManager.Instance.playSE( _seId, false, false, 3 );
		}
	}

	/// <summary>
	/// The hit sound of the unit's skill attack.
	/// </summary>
	private void setAttackHitSe( int _unit ) {
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_ENEMY_NOMAL, false, false, 3 );
	}
	#endregion

	#region スキル発動待ちの表示
	private IEnumerator setUnitSkillEffect( float _time, int _unit ) {
		yield return new WaitForSeconds( _time );
		showUnitSkillEffect( BattlePlayer.unitData[ _unit ].unitSkillEffect, _unit );
	}

	private IEnumerator setUnitSkillEffectLarge( float _time, int _unit ) {
		yield return new WaitForSeconds( _time );
		showUnitSkillEffect( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge, _unit );
	}

	private IEnumerator setUnitSkillEffectLarge2( float _time, int _unit ) {
		yield return new WaitForSeconds( _time );
		showUnitSkillEffect( BattlePlayer.unitData[ _unit ].unitSkillEffectLarge2, _unit );
	}

	private void showUnitSkillEffect( GameObject _effect, int _unit ) {
		if( _effect == null ) {
			return;
		}
		Util.SetX( _effect.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().x );
		Util.SetY( _effect.transform, BattlePlayer.unitData[ _unit ].getWorldPosThumTex().y );
		_effect.SetActive( true );
		changeEnableEmission( _effect, true );
	}
	#endregion

	#region ラベル
	/// <summary>
	/// Shows a damage number at a local position of the UI panel for the value's life time.
	/// </summary>
	private void setSingleDamageLabel( float _x, float _y, int _damage, GameBattle2Constant._ATK_EVALUATION _evaluation, _DMG_VIEW_TYPE _viewType ) {
		GameObject obj = showValueLabel( damageLabelPrefab, _x, _y, _damage.ToString() );
		if( obj == null ) {
			return;
		}
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if( label != null ) {
			label.color = ( _evaluation == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD ) ? Color.yellow : Color.white;
		}
		if( _viewType == _DMG_VIEW_TYPE._CONTINUOUS ) {
			obj.transform.localScale = new Vector3( 0.8f, 0.8f, 1f );
		}
	}

	private void setSingleRecoverLabel( float _x, float _y, int _recover ) {
		GameObject obj = showValueLabel( damageLabelPrefab, _x, _y, _recover.ToString() );
		if( obj == null ) {
			return;
		}
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if( label != null ) {
			label.color = Color.green;
		}
	}

	private GameObject showValueLabel( GameObject _prefab, float _x, float _y, string _text ) {
		if( _prefab == null ) {
			return null;
		}
		GameObject obj = (GameObject)Instantiate( _prefab );
		if( uiObjectPanel != null ) {
			obj.transform.parent = uiObjectPanel.transform;
		}
		Util.SetLocalX( obj.transform, _x );
		Util.SetLocalY( obj.transform, _y );
		obj.transform.localScale = new Vector3( 1f, 1f, 1f );
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if( label != null ) {
			label.text = _text;
		}
		obj.SetActive( true );
		Destroy( obj, TIME_EFFECT_VALUE_LIFE );
		return obj;
	}

	/// <summary>
	/// After _time seconds the turn's combo count shows where the matched pieces gathered,
	/// with the number of skill pieces matched.
	/// </summary>
	private IEnumerator setComboAnimation( float _time, float _x, float _y, int _combo, int _skillMatch ) {
		yield return new WaitForSeconds( _time );
		if( _combo <= 0 || comboLabelPrefab == null ) {
			yield break;
		}
		GameObject obj = (GameObject)Instantiate( comboLabelPrefab );
		if( puzzleDeleteEffectRoot != null ) {
			obj.transform.parent = puzzleDeleteEffectRoot.transform;
		}
		Util.SetX( obj.transform, _x );
		Util.SetY( obj.transform, _y );
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if( label != null ) {
			label.text = ( _skillMatch > 0 ) ? string.Format( "{0} Combo ({1})", _combo, _skillMatch ) : string.Format( "{0} Combo", _combo );
		}
		obj.SetActive( true );
		Destroy( obj, TIME_EFFECT_VALUE_LIFE );
	}
	#endregion
}
