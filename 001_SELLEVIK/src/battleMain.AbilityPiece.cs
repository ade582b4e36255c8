/*
 * Handles abilities that act on puzzle pieces and on unit HP in battle. For piece abilities, one
 * of several candidate lists is chosen by attribute or status and a random entry is drawn and
 * removed from it, so repeated calls never pick the same index from the same list twice; the drawn
 * piece is then recoloured, cleaned or erased. For HP abilities, drain and turn-end heals are
 * totalled per unit and then applied, with an optional share passed to allies. The two stepped
 * methods at the end are called once per frame and return true only once their sequence field has
 * reached END.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class battleMain : MonoBehaviour {

	//ピース変化能力上の変更先ピースを取得する
	private int getReplacePieceIndex( monsterMasterData.MONSTER_ATTRIBUTE _attrBefore ) {
		// Returns -1 when the attribute matches no branch or its list is empty. Only the matching
		// list loses the drawn index, so a piece drawn by colour can still be drawn later from
		// allPieceList.
		int _returnIndex = -1;
		int _rand;

		if ( _attrBefore == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED ) {
			if ( firePieceList.Count > 0 ) {
				_rand = random( 0, firePieceList.Count );
				_returnIndex = firePieceList[_rand];
				firePieceList.RemoveAt( _rand );
			}
		}
		else if ( _attrBefore == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE ) {
			if ( waterPieceList.Count > 0 ) {
				_rand = random( 0, waterPieceList.Count );
				_returnIndex = waterPieceList[_rand];
				waterPieceList.RemoveAt( _rand );
			}
		}
		else if ( _attrBefore == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN ) {
			if ( thunderPieceList.Count > 0 ) {
				_rand = random( 0, thunderPieceList.Count );
				_returnIndex = thunderPieceList[_rand];
				thunderPieceList.RemoveAt( _rand );
			}
		}
		else if ( _attrBefore == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW ) {
			if ( lightPieceList.Count > 0 ) {
				_rand = random( 0, lightPieceList.Count );
				_returnIndex = lightPieceList[_rand];
				lightPieceList.RemoveAt( _rand );
			}
		}
		else if ( _attrBefore == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE ) {
			if ( darkPieceList.Count > 0 ) {
				_rand = random( 0, darkPieceList.Count );
				_returnIndex = darkPieceList[_rand];
				darkPieceList.RemoveAt( _rand );
			}
		}
		else if ( _attrBefore == default( monsterMasterData.MONSTER_ATTRIBUTE ) ) {
			if ( allPieceList.Count > 0 ) {
				_rand = random( 0, allPieceList.Count );
				_returnIndex = allPieceList[_rand];
				allPieceList.RemoveAt( _rand );
			}
		}


		return _returnIndex;
	}

	//ピース変化
	private bool replacePiece( int attrBefore,  int attrAfter, bool _changeAnimeState = true ) {
		int _pieceIndex;
		gb2Puzzle._PZL_TYPE _attrAfter;

		// The target attribute arrives as an int and is mapped to a piece type before any piece is
		// chosen.
		_attrAfter = getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)attrAfter );

		_pieceIndex = getReplacePieceIndex( (monsterMasterData.MONSTER_ATTRIBUTE)attrBefore );
		// On false nothing on the board has changed; the only side effect is that the candidate
		// list was empty.
		if ( _pieceIndex != -1 ) {
			skillChangePuzzle( _pieceIndex, _attrAfter, _changeAnimeState );
			return true;
		}
		return false;
	}

	//ピース削除
	private bool erasePiece( int _targetAttribute ) {
		bool _result = false;
		int _pieceIndex = getReplacePieceIndex( (monsterMasterData.MONSTER_ATTRIBUTE)_targetAttribute );
		if ( _pieceIndex != -1 ) {
			// The piece object is removed and the burst effect is spawned at the piece's world
			// position, which is read before it is flagged as deleted.
			deletePieceObject( _pieceIndex );
			loadEffectDataParticle( coreBreakRegularEffectParticlePrefab, pzl[_pieceIndex].getWorldPos().x, pzl[_pieceIndex].getWorldPos().y, 2.0f, false );
			pzl[_pieceIndex].setDelete( true );

			//マスを空きにする
			battleMain.SELECT_MAS_INDEX	_pieceMasIndex	= searchPuzzleMas( _pieceIndex );
			// searchPuzzleMas gives -1 indices when the piece sits in no cell; the grid is cleared
			// only when both indices were found.
			if ( ( _pieceMasIndex.indexX != -1 )&&( _pieceMasIndex.indexY != -1 ) ) {
				pzlMas[_pieceMasIndex.indexX][_pieceMasIndex.indexY].pzl = -1;
			}

			_result = true;
		}
		return _result;
	}

	//対象ステータスの、対象ピースをリストから取得して、リストから削除
	private int getReplaceTargetStatusPieceIndex( int _conditionType ) {
		int _returnIndex = -1;
		int _rand;

		if ( _conditionType == (int)buffMasterData.BUFF_TYPE.CONDITION_POISON ) {
			if ( poisonPieceList.Count > 0 ) {
				_rand = random( 0, poisonPieceList.Count );
				_returnIndex = poisonPieceList[_rand];
				poisonPieceList.RemoveAt( _rand );
			}
		}
		else if ( _conditionType == (int)buffMasterData.BUFF_TYPE.CONDITION_BRAINWASHING ) {
			if ( brainwashingPieceList.Count > 0 ) {
				_rand = random( 0, brainwashingPieceList.Count );
				_returnIndex = brainwashingPieceList[_rand];
				brainwashingPieceList.RemoveAt( _rand );
			}
		}
		else if ( _conditionType == (int)buffMasterData.BUFF_TYPE.CONDITION_PARALYSIS ) {
			if ( paralysisPieceList.Count > 0 ) {
				_rand = random( 0, paralysisPieceList.Count );
				_returnIndex = paralysisPieceList[_rand];
				paralysisPieceList.RemoveAt( _rand );
			}
		}
		else if ( _conditionType == (int)buffMasterData.BUFF_TYPE.CONDITION_BADSTATUS_ALL ) {
			if ( badStatusAllPieceList.Count > 0 ) {
				_rand = random( 0, badStatusAllPieceList.Count );
				_returnIndex = badStatusAllPieceList[_rand];
				badStatusAllPieceList.RemoveAt( _rand );
			}
		}
		// The chosen piece is also dropped from every attribute list, so getReplacePieceIndex
		// cannot pick it again in the same pass.
		if ( _returnIndex != -1 ) {
			removeAttributePieceIndex( _returnIndex );
		}

		return _returnIndex;
	}

	//状態異常解除+ピースの対象属性への変更
	private bool refreshReplacePiece( int _conditionType,  int _attrAfter, bool _changeAnimeState = true ) {
		int _pieceIndex;
		gb2Puzzle._PZL_TYPE _attrAfterType;
		_attrAfterType = getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_attrAfter );


		_pieceIndex = getReplaceTargetStatusPieceIndex( _conditionType );
		if ( _pieceIndex != -1 ) {
			// The order is needed: the old object is removed and the debuff is cleared before
			// skillChangePuzzle rebuilds the piece, and only then is the refresh effect placed at
			// its position.
			deletePieceObject( _pieceIndex );
			pzl[_pieceIndex].statusRefresh();//デバフ特殊効果をなくす
			skillChangePuzzle( _pieceIndex, _attrAfterType, _changeAnimeState );
			loadEffectDataParticle( pieceRefreshEffectParticlePrefab, pzl[_pieceIndex].getWorldPos().x, pzl[_pieceIndex].getWorldPos().y, 1.0f, false );
			return true;
		}
		return false;
	}

	//各属性リストからピースをなくす
	private void removeAttributePieceIndex( int _pieceIndex ) {
		firePieceList.Remove( _pieceIndex );
		waterPieceList.Remove( _pieceIndex );
		thunderPieceList.Remove( _pieceIndex );
		lightPieceList.Remove( _pieceIndex );
		darkPieceList.Remove( _pieceIndex );
		allPieceList.Remove( _pieceIndex );
	}

	
	//能力技吸収
	private bool abilityAttackDrain( ref battlePlayerData _battlePlayer,  int _unit, int _damage ) {
		bool _result = false;

		// A dead unit drains nothing, even if it has the ability.
		if ( _battlePlayer.unitData[_unit].checkDead() ) {
			return _result;
		}

		if ( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_HP_DRAIN ) ) {
			int _recoverValue = _battlePlayer.unitData[_unit].skillData.getAbilityHpDrain();
			// The drain comes from the damage dealt and the ability value; an animation level
			// above 1 selects the large heal effect.
			int _recover = getSkillParam( _damage, _recoverValue );
			bool _recoverEffectLarge = false;
			int _hpDrainLevel = _battlePlayer.unitData[_unit].skillData.getAbilityHpDrainAnimationLevel();
			if ( _hpDrainLevel > 1 ) {
				_recoverEffectLarge = true;
			}

			//ブースト
			float _boost = getAbilityRecoverBoostAll( ref _battlePlayer, _unit );
			// Integer truncation after the boost, e.g. 150 at a 1.5 boost becomes 225, and 151
			// becomes 226.
			_recover = (int)( _recover * _boost );
			

			//分配
			_recover = abilityDivideRecover( ref _battlePlayer, _unit, _recover, _recoverEffectLarge );


			// The result is true only if some HP is left for the draining unit after the ally
			// share.
			if ( _recover > 0 ) {
				unitRecover( ref _battlePlayer, _unit, _recover, _recoverEffectLarge, false );
				_result = true;
			}

		}

		return _result;
	}

	/// <summary>
	/// Sums every turn-end heal into each unit's abilityRecoverValue, then applies the totals in
	/// one pass, so several sources stacking on one unit give a single recovery call. Returns true
	/// if any living unit healed.
	/// </summary>
	private bool abilityTurnEndRecover( ref battlePlayerData _battlePlayer ) {
		bool _result = false;
		bool _effectLarge = false;
		int _recover,_recoverLevel,_totalPieceNum;

		// The accumulators are cleared first because they are stored on the units and would
		// otherwise carry over from the last turn.
		for ( int i=0; i<_battlePlayer.unitData.Length; i++ ) {
			_battlePlayer.unitData[i].skillData.abilityRecoverValue = 0;
			_battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge = false;
		}


		for ( int i=0; i<_battlePlayer.unitData.Length; i++ ) {
			if ( _battlePlayer.unitData[i].checkDead() ) {
				// A dead unit with this ability still heals every living ally each turn.
				if ( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_REGENERATE_ALL ) ) {
					_recover = _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_REGENERATE_ALL );
					if ( _recover > 0 ) {
						_recoverLevel = _battlePlayer.unitData[i].skillData.getAbilityAnimationLevel( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_REGENERATE_ALL );
						for ( int j=0; j<_battlePlayer.unitData.Length; j++ ) {
							if ( _battlePlayer.unitData[j].checkDead() ) {
								continue;
							}
							if ( _recoverLevel > 1 ) {
								_effectLarge = true;
								_battlePlayer.unitData[j].skillData.abilityRecoverEffectLarge = false;
							}
							_battlePlayer.unitData[j].skillData.abilityRecoverValue += _recover;
						}
					}
				}
			}
			else {
				if ( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AUTO_RECOVER ) ) {
					_recover = _battlePlayer.unitData[i].skillData.getAbilityAutoRecover();
					if ( _recover > 0 ) {
						_recoverLevel = _battlePlayer.unitData[i].skillData.getAbilityAutoRecoverAnimationLevel();
						if ( _recoverLevel > 1 ) {
							_effectLarge = true;
							// Only the self-heal marks the unit's own flag as large; _effectLarge
							// tracks whether any source was large so that the sound can be chosen.
							_battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge = true;
						}
						_battlePlayer.unitData[i].skillData.abilityRecoverValue += _recover;
					}
				}
				for ( int j=0; j<_battlePlayer.unitData[i].skillData.abilityList.Count; j++ ) {
					if ( _battlePlayer.unitData[i].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ATTRIBUTE_REGENERATE_ALL ) ) {
						// The heal scales with the board, e.g. an effect value of 20 with 6 pieces
						// of that attribute gives 120 to each living unit.
						_totalPieceNum = getTargetPieceAttributeNum( _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute );
						_recover = _battlePlayer.unitData[i].skillData.getAbilityEffectValue( j ) * _totalPieceNum;
						if ( _recover > 0 ) {
							_recoverLevel = _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.AnimationLevel;
							for ( int k=0; k<_battlePlayer.unitData.Length; k++ ) {
								if ( _battlePlayer.unitData[k].checkDead() ) {
									continue;
								}
								if ( _recoverLevel > 1 ) {
									_effectLarge = true;
									_battlePlayer.unitData[k].skillData.abilityRecoverEffectLarge = false;
								}
								_battlePlayer.unitData[k].skillData.abilityRecoverValue += _recover;
							}
						}
					}
				}
				if ( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AUTO_RECOVER_ALL ) ) {
					_recover = _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AUTO_RECOVER_ALL );
					if ( _recover > 0 ) {
						_recoverLevel = _battlePlayer.unitData[i].skillData.getAbilityAnimationLevel( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_AUTO_RECOVER_ALL );
						for ( int j=0; j<_battlePlayer.unitData.Length; j++ ) {
							if ( _battlePlayer.unitData[j].checkDead() ) {
								continue;
							}
							if ( _recoverLevel > 1 ) {
								_effectLarge = true;
								_battlePlayer.unitData[j].skillData.abilityRecoverEffectLarge = false;
							}
							_battlePlayer.unitData[j].skillData.abilityRecoverValue += _recover;
						}
					}
				}
			}

		}

		// Dead units are skipped, so heal totalled for a unit that is now dead is not applied.
		for ( int i=0; i<_battlePlayer.unitData.Length; i++ ) {
			if ( _battlePlayer.unitData[i].checkDead() ) {
				continue;
			}
			if ( _battlePlayer.unitData[i].skillData.abilityRecoverValue > 0 ) {
				unitActionSkillRatioRecover( ref _battlePlayer, i, _battlePlayer.unitData[i].skillData.abilityRecoverValue, _battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge );
				_result = true;
			}
		}

		// One sound plays for the whole team, large if any contributing source had an animation
		// level above 1.
		if ( _result ) {
			if ( _effectLarge ) {
				GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE, false, false, 3 );
			}
			else {
				GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3 );
			}
		}
		

		return _result;
	}

	/// <summary>
	/// Takes _divideValue percent of the heal and gives that full amount to each other slot in
	/// unitData; the returned rest is what the unit keeps. E.g. 1000 at 30 gives 300 to each other
	/// unit and returns 700.
	/// </summary>
	private int abilityDivideRecover( ref battlePlayerData _battlePlayer, int _unit, int _recover, bool _effectLarge ) {
		int _recoverRest = _recover;
		int _divideValue = 0;
		int _divide;

		if ( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_DIVIDE ) ) {
			_divideValue = _battlePlayer.unitData[_unit].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_DIVIDE );//味方回復分配
		}
		if ( _divideValue > 0 ) {
			// Float math truncated to int, so small heals can round the share to 0, and then
			// nobody else is healed.
			_divide = (int)( (float)_recover * (float)_divideValue / 100.0f );
			_recoverRest -= _divide;
			// Clamped so the caller never gets a negative heal when the percentage exceeds 100.
			if ( _recoverRest <= 0 ) {
				_recoverRest = 0;
			}
			if ( _divide > 0 ) {
				for ( int i=0; i<_battlePlayer.unitData.Length; i++ ) {
					if ( i == _unit ) {
						continue;
					}
					unitRecover( ref _battlePlayer, i, _divide, _effectLarge, false );
				}
			}
		}

		return _recoverRest;
	}
	#region 開始前,ターン開始能力

	//開始前,ターン開始能力
	private bool playerFirstAbilityMain( ref battlePlayerData _battlePlayer ) {
		bool _ret = false;
		switch( mSeqPlayerFirstAbility ) {
		case _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_INIT:
			mSeqPlayerFirstAbility = _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_PIECE_CHANGE_INIT;
			break;
		case _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_PIECE_CHANGE_INIT:
			// If no piece change happens it skips straight to END, with no waiting stage.
			if ( firstChangePiece( ref _battlePlayer ) ) {
				mSeqPlayerFirstAbility = _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_PIECE_CHANGE;
			}
			else {
				mSeqPlayerFirstAbility = _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_END;
			}
			break;
		case _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_PIECE_CHANGE:
			// Waits until every piece is back in the LIVE state, so the battle does not start
			// while pieces are still changing.
			if ( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) ) {
				mSeqPlayerFirstAbility = _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_END;
			}
			break;
		// The field stays at END, and every later call returns true, until it is set back to INIT.
		case _SEQ_PLAYER_FIRST_ABILITY._SEQ_PLAYER_FIRST_ABILITY_END:
			_ret = true;
			break;
		}

		return _ret;
	}
	//開始時の味方ターン開始能力処理
	private bool playerAbilityTurnStartMain() {
		bool _result = false;

		switch ( mSeqPlayerAbilityTurnStart ) {
		case _SEQ_PLAYER_ABILITY_TURN_START._SEQ_PLAYER_ABILITY_TURN_START_INIT:
			if ( setAbilityTurnStart( ref turnBattlePlayer ) ) {
				m_fPlayerAbilityTurnStartWait = 1.0f;
				mSeqPlayerAbilityTurnStart = _SEQ_PLAYER_ABILITY_TURN_START._SEQ_PLAYER_ABILITY_TURN_START_EFFECT;
			}
			else {
				mSeqPlayerAbilityTurnStart = _SEQ_PLAYER_ABILITY_TURN_START._SEQ_PLAYER_ABILITY_TURN_START_END;
			}
			break;
		case _SEQ_PLAYER_ABILITY_TURN_START._SEQ_PLAYER_ABILITY_TURN_START_EFFECT:
			// The timer is checked before it is reduced, so END comes one frame after the wait
			// drops to zero or below, and END returns true one frame after that.
			if ( m_fPlayerAbilityTurnStartWait <= 0.0f ) {
				mSeqPlayerAbilityTurnStart = _SEQ_PLAYER_ABILITY_TURN_START._SEQ_PLAYER_ABILITY_TURN_START_END;
			}
			m_fPlayerAbilityTurnStartWait -= Time.deltaTime;
			break;
		case _SEQ_PLAYER_ABILITY_TURN_START._SEQ_PLAYER_ABILITY_TURN_START_END:
			_result = true;
			break;
		}

		return _result;
	}

	#endregion 開始前ターン開始能力
}
