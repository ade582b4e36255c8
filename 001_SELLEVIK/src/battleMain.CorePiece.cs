using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

//===================================================================================
public partial class battleMain : MonoBehaviour {
//バトル

	private void setInstantDescriptionBox(_TUTORIAL_PIECE_CONDITION _condition) {
		// NONE leaves the box exactly as it was, including any hide timer that is still running.
		if (_condition == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_NONE) {
			return;
		}

		// Children are found by name. Renaming GimmickIcon or GimmickDescription in the prefab
		// makes Find return null, and this line then throws.
		UITexture iconTexture = this.gimmickDescriptionBoxObject.transform.Find("GimmickIcon").GetComponent<UITexture>();
		Texture explanationTexture = AssetManager.GetGimmickIconSmall(this.getTutorialPieceConditionTextureName(_condition, _TUTORIAL_PIECE_STEP._INSTANT));
		// If the icon lookup fails, the previous texture stays on the box.
		if (null != explanationTexture) {
			iconTexture.mainTexture = explanationTexture;
		}

		UILabel explanationText = this.gimmickDescriptionBoxObject.transform.Find("GimmickDescription").GetComponent<UILabel>();
		explanationText.text = UIManager.LocalizeKey(this.getTutorialPieceConditionTextKey(_condition, _TUTORIAL_PIECE_STEP._INSTANT), string.Empty);

		this.gimmickDescriptionBoxObject.SetActive(true);

		// Stopping by name before starting restarts the 3 second timer, so a new description gets
		// the full time. StopCoroutine(string) only stops coroutines that were started by name,
		// which is why StartCoroutine also takes the string.
		this.StopCoroutine("HideGimmickDescriptionBox");
		this.StartCoroutine("HideGimmickDescriptionBox");
	}

	private IEnumerator HideGimmickDescriptionBox() {
		float _delayTime = 3f;

		// wait until delayTime passed
		yield return new WaitForSeconds(_delayTime);

		// The object may have been destroyed during the wait. Unity's null test also catches a
		// destroyed object.
		if (null != this.gimmickDescriptionBoxObject) {
			this.gimmickDescriptionBoxObject.SetActive(false);
		}
	}

	//===================================================================================
	//盤面コンディション判定
	void	getPieceConditionNum() {
		// Counts are rebuilt from zero on every call. Index 0 is never counted here, and indices 1
		// to 9 are, so m_pieceConditionNum needs at least 10 entries.
		int nn;
		//初期化
		for( int ii = 0; ii < m_pieceConditionNum.Length; ii++ ) {
			m_pieceConditionNum[ ii ] = 0;
		}
		//加算
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				nn = pzlMas[ yy ][ xx ].pzl;
				if( nn == -1 ) {
					continue;
				}
				//爆弾
				if( pzl[ nn ].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX ) {
					m_pieceConditionNum[ 1 ]++;
				}
				//バリア
				if( pzl[ nn ].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER ) {
					m_pieceConditionNum[ 2 ]++;
				}
				//リジェネ
				if( pzl[ nn ].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL ) {
					m_pieceConditionNum[ 3 ]++;
				}
				//毒
				if( pzl[ nn ].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON ) {
					m_pieceConditionNum[ 4 ]++;
				}
				//魅了
				if( pzl[ nn ].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING ) {
					m_pieceConditionNum[ 5 ]++;
				}
				//麻痺
				if( pzl[ nn ].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS ) {
					m_pieceConditionNum[ 6 ]++;
				}
				//サイレンス
				if( pzl[ nn ].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE ) {
					m_pieceConditionNum[ 7 ]++;
				}
				//カラーシール
				if( pzl[ nn ].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED ) {
					m_pieceConditionNum[ 8 ]++;
				}
				//カラー変更
				if( pzl[ nn ].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE ) {
					m_pieceConditionNum[ 9 ]++;
				}
			}
		}
	}
	/// <summary>
	/// Counts the pieces on the board whose type checkEnemyCore accepts. Empty cells are skipped.
	/// </summary>
	int		getCorePieceNum() {
		int			pieceNum = 0;
		int			nn;

		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				nn = pzlMas[ yy ][ xx ].pzl;
				if( nn == -1 ) {
					continue;
				}
				if( checkEnemyCore( pzl[ nn ].type, true ) == true ) {
					pieceNum++;
				}
			}
		}

		return pieceNum;
	}

    private bool checkUnitRecoverSkill(int _unit)
    {
        // Slots with id 0 or below, or with no master data, hold no skill and are skipped. The id
        // test comes first.
        for (int skillIndex = 0; skillIndex < BattlePlayer.unitData[_unit].skillData.actionSkillList.Count; skillIndex++)
        {
            if (BattlePlayer.unitData[_unit].skillData.actionSkillList[skillIndex].actionSkillId <= 0)
            {
                continue;
            }
            if (BattlePlayer.unitData[_unit].skillData.actionSkillList[skillIndex].actionSkillData == null)
            {
                continue;
            }
            if (BattlePlayer.unitData[_unit].skillData.actionSkillList[skillIndex].actionSkillData.Type == (int)masterDataManager.SKILL_TYPE.RECOVER)
            {
                return(true);
            }
        }
        return(false);
    }

    private bool checkUnitAttackAllSkill(int _unit)
    {
        for (int skillIndex = 0; skillIndex < BattlePlayer.unitData[_unit].skillData.actionSkillList.Count; skillIndex++)
        {
            if (BattlePlayer.unitData[_unit].skillData.actionSkillList[skillIndex].actionSkillId <= 0)
            {
                continue;
            }
            if (BattlePlayer.unitData[_unit].skillData.actionSkillList[skillIndex].actionSkillData == null)
            {
                continue;
            }
            // Only DIRECT skills whose Target_type is 5 make this return true.
            if (BattlePlayer.unitData[_unit].skillData.actionSkillList[skillIndex].actionSkillData.Type == (int)masterDataManager.SKILL_TYPE.DIRECT)
            {
                if (BattlePlayer.unitData[_unit].skillData.actionSkillList[skillIndex].actionSkillData.Target_type == 5)
                {
                    return(true);
                }
            }
        }
        return(false);
    }

    /// <summary>
    /// Picks up to actionNum distinct enemy indices. rangeType 4 draws only from enemies whose
    /// worldEnemyId matches, and self may be among them. rangeType 1 always puts self first and
    /// spends one action on it. rangeType 2 leaves self out unless no other enemy is left. Any
    /// other rangeType draws from every enemy, self included. Example: 4 enemies, self 0, rangeType
    /// 1, actionNum 2 gives [0, one of 1 to 3].
    /// </summary>
    List<int>    setEnemyTargetEnemyList(int _enemy)
    {
        int     tmp;
        int     actionNum = enemyList[ _enemy ].getActionNum();
        int     rangeType = enemyList[ _enemy ].getActionRangeType();
        int     targetWorldEnemyId = enemyList[ _enemy ].getActionTargetEnemyId();
        List<int>       targetList = new List<int>();
        List<int>       setEnemyList = new List<int>();

        targetList.Clear();
        setEnemyList.Clear();
		for( int ii = 0; ii < enemyList.Count; ii++ ) {
			if( rangeType == 4 ) {	// 特定敵
				if( enemyList[ ii ].worldEnemyId == targetWorldEnemyId ) {
					targetList.Add( ii );
				}
                continue;
            }
			if( ii == _enemy ) {	//自身
				if( rangeType == 1 ) {	//自身の必ず攻撃
					setEnemyList.Add( ii );
					// This can bring actionNum to 0 or below, and then the random draw below adds
					// nothing.
					actionNum--;
                    continue;
                }
				if( rangeType == 2 ) {	//自身のみ
                    continue;
                }
            }
            targetList.Add( ii );
		}
		if( ( targetList.Count <= 0 ) && ( rangeType == 2 ) ) {	//target０なら自身のみ攻撃
			targetList.Add( _enemy );
		}
		// The list can come back shorter than actionNum when the pool runs out.
		for( int ii = 0; ii < actionNum; ii++ ) {
			if( targetList.Count <= 0 ) {
				break;
			}
			tmp = random( 0, targetList.Count() );
            setEnemyList.Add( targetList[ tmp ] );
			// Removing the drawn index keeps any enemy from being chosen twice.
			targetList.RemoveAt( tmp );
		}
		return setEnemyList;
	}

	/// <summary>
	/// Stops at the first cell checkEnemyTargetPiece accepts, with core false and the last argument
	/// true.
	/// </summary>
	bool		checkEnemyPieceTarget( int _targetAttribute ) {
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				if( checkEnemyTargetPiece( yy, xx, false, _targetAttribute, true ) == true ) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Rebuilt from empty on every call. It holds piece indices from pzlMas, not cell coordinates.
	/// _targetPlayerCore only flips the last argument passed to checkEnemyTargetPiece.
	/// </summary>
	void	setEnemyPieceTargetList( int _enemy, int _targetRange, bool _core, int _targetAttribute, bool _targetPlayerCore ) {
		enemyPieceTargetList.Clear();
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				if( _targetPlayerCore == true ) {
					if( checkEnemyTargetPiece( yy, xx, _core, _targetAttribute, false ) == false ) {
						continue;
					}
				}
				else {
					if( checkEnemyTargetPiece( yy, xx, _core, _targetAttribute, true ) == false ) {
						continue;
					}
				}
				// Range 3 keeps only the cells that checkEnemyPieceAttackBoard marks for this
				// enemy. Every other range keeps all accepted cells.
				if( _targetRange == 3 ) {	//敵の通常攻撃パネル
					if( checkEnemyPieceAttackBoard( _enemy, yy, xx ) == true ) {
						enemyPieceTargetList.Add( pzlMas[ yy ][ xx ].pzl );
					}
				}
				else {
					enemyPieceTargetList.Add( pzlMas[ yy ][ xx ].pzl );
				}
			}
		}
    }

	/// <summary>
	/// True when, starting from (_x, _y), at least three usable pieces (present, not broken space,
	/// not an enemy core) run in a straight line in any one direction. The counts of different
	/// directions are never added together.
	/// </summary>
	bool		checkSetCorePiece( int _x, int _y ) {
		for( int yy = -1; yy < 2; yy++ ) {
			for( int xx = -1; xx < 2; xx++ ) {
				if( ( yy == 0 )  && ( xx == 0 ) ) {
					continue;
				}
	            //left
		        checkSetCorePieceNum = 0;
				// Each walker only adds to checkSetCorePieceNum, so it is zeroed before every
				// direction.
				checkSetCorePieceLeft( _x, _y );
                if( checkSetCorePieceNum >= 3 ) {
                    return true;
                }
	            //right
				checkSetCorePieceNum = 0;
				checkSetCorePieceRight( _x, _y );
                if( checkSetCorePieceNum >= 3 ) {
                    return true;
                }
	            //up
				checkSetCorePieceNum = 0;
				checkSetCorePieceUp( _x, _y );
                if( checkSetCorePieceNum >= 3 ) {
                    return true;
                }
	            //down
				checkSetCorePieceNum = 0;
				checkSetCorePieceDown( _x, _y );
                if( checkSetCorePieceNum >= 3 ) {
                    return true;
                }
            }
        }
        return false;
    }

	/// <summary>
	/// Walks left from (_x, _y) and counts usable neighbours until one fails. The start cell must
	/// hold a piece but is not counted or type-checked. Example: start at x 3 with usable pieces at
	/// 2 and 1 and a core at 0 gives 2. Here the board limits are written as 6 columns by 5 rows.
	/// </summary>
	void	checkSetCorePieceLeft( int _x, int _y ) {
		int			pieceIndex = 0;

		if( _x < 0 ) {
			return;
		}
		if( _y < 0 ) {
			return;
		}
		if( _x >= 6 ) {
			return;
		}
		if( _y >= 5 ) {
			return;
		}
		if( pzlMas[ _x ][ _y ].pzl == -1 ) {
			return;
		}
		//check left
		if( _x - 1 >= 0 ) {
			pieceIndex = pzlMas[ _x - 1 ][ _y ].pzl;
            if( ( pieceIndex != -1 ) && ( checkBrokenSpace( pieceIndex ) == false ) && ( checkEnemyCore( pzl[ pieceIndex ].type, true ) == false ) ) {
				checkSetCorePieceNum++;
				checkSetCorePieceLeft( _x - 1, _y );
			}
        }
    }

	void	checkSetCorePieceRight( int _x, int _y ) {
		int			pieceIndex = 0;

		if( _x < 0 ) {
			return;
		}
		if( _y < 0 ) {
			return;
		}
		if( _x >= 6 ) {
			return;
		}
		if( _y >= 5 ) {
			return;
		}
		if( pzlMas[ _x ][ _y ].pzl == -1 ) {
			return;
		}
		//check right
		if( _x + 1 < 6 ) {
			pieceIndex = pzlMas[ _x + 1 ][ _y ].pzl;
            if( ( pieceIndex != -1 ) && ( checkBrokenSpace( pieceIndex ) == false ) && ( checkEnemyCore( pzl[ pieceIndex ].type, true ) == false ) ) {
				checkSetCorePieceNum++;
				checkSetCorePieceRight( _x + 1, _y );
			}
		}
	}

	/// <summary>
	/// "Up" means a lower row index (_y - 1). The recursion goes at most 4 cells deep.
	/// </summary>
	void	checkSetCorePieceUp( int _x, int _y ) {
		int			pieceIndex = 0;

		if( _x < 0 ) {
			return;
		}
		if( _y < 0 ) {
			return;
		}
		if( _x >= 6 ) {
			return;
		}
		if( _y >= 5 ) {
			return;
		}
		if( pzlMas[ _x ][ _y ].pzl == -1 ) {
			return;
		}
		//check up
		if( _y - 1 >= 0 ) {
			pieceIndex = pzlMas[ _x ][ _y - 1 ].pzl;
            if( ( pieceIndex != -1 ) && ( checkBrokenSpace( pieceIndex ) == false ) && ( checkEnemyCore( pzl[ pieceIndex ].type, true ) == false ) ) {
				checkSetCorePieceNum++;
				checkSetCorePieceUp( _x, _y - 1 );
			}
		}
	}

	void	checkSetCorePieceDown( int _x, int _y ) {
		int			pieceIndex = 0;

		if( _x < 0 ) {
			return;
		}
		if( _y < 0 ) {
			return;
		}
		if( _x >= 6 ) {
			return;
		}
		if( _y >= 5 ) {
			return;
		}
		if( pzlMas[ _x ][ _y ].pzl == -1 ) {
			return;
		}
		//check down
		if( _y + 1 < 5 ) {
			pieceIndex = pzlMas[ _x ][ _y + 1 ].pzl;
            if( ( pieceIndex != -1 ) && ( checkBrokenSpace( pieceIndex ) == false ) && ( checkEnemyCore( pzl[ pieceIndex ].type, true ) == false ) ) {
				checkSetCorePieceNum++;
				checkSetCorePieceDown( _x, _y + 1 );
			}
		}
	}

	/// <summary>
	/// True while the board does not yet match the enemy's attack pattern: a pattern cell that is
	/// not SP_BROKEN, or an SP_BROKEN cell outside the pattern. Empty cells are ignored.
	/// </summary>
	bool	checkEnemySkillChangeFloorBoard( int _enemy ) {
		int			nn;

		//check current condition
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				nn = pzlMas[ yy ][ xx ].pzl;
				if( nn == -1 ) {
					continue;
				}
				if( checkEnemyPieceAttackBoard( _enemy, yy, xx ) == true ) {
					if( pzl[ nn ].type != gb2Puzzle._PZL_TYPE._PZL_TYPE_SP_BROKEN ) {
						return true;
					}
				}
				else {
					if( pzl[ nn ].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_SP_BROKEN ) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike the piece check above, this compares every cell's gimmickType, empty cells included.
	/// </summary>
	bool	checkEnemySkillChangeFloorBoardPieceBg( int _enemy ) {
		int			nn;

		//check current condition
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				nn = getEnemyChangeBoardPieceBgType( _enemy, yy, xx );
				if( pzlMas[ yy ][ xx ].gimmickType != nn ) {
					return true;
				}
			}
		}
		return false;
	}

	//スキル効果　小数点取り方調整し直し20161017
	int		getSkillParam( int _baseParam, int _addPercent ) {
		int			value = 0;

		value = (int)( (float)_baseParam * (float)_addPercent / 100.0f );
		return value;
	}
	int		getSkillParamForFloat( float _baseParam, float _addPercent ) {
		int			value = 0;

		// Multiplying by 100 and then dividing by 100 leaves _addPercent as a plain factor: 200
		// and 1.5 give 300.
		value = (int)( _baseParam * ( _addPercent * 100.0f ) / 100.0f );
		return value;
	}

	private void nomalEnemyAppearance()
    {
        for (int cnt = 0; cnt < enemyList.Count(); cnt++)
        {
            enemyList[cnt].enemyThumTex.SetActive(true);
            if (enemyList[cnt].viewBossFlag == true)
            {
                // Cleared first, so only a boss that takes the rust path keeps a material to
                // restore. startMaterial is left alone for non-boss enemies.
                enemyList[cnt].startMaterial = null;
                if (masterDataManager.Instance.BossAppearEffectType == (int)masterDataManager.BOSS_APPEAR_EFFECT_TYPE.RUST_GLOW)
                {
                    enemyList[cnt].startMaterial = enemyList[cnt].enemyThumTex.GetComponent<UITexture>().material;
                    // Instantiate gives this enemy its own copy, so changes to it do not reach the
                    // shared enemyBossRustMaterial asset.
                    enemyList[cnt].enemyThumTex.GetComponent<UITexture>().material = Instantiate(enemyBossRustMaterial) as Material;
                    enemyList[cnt].setAnime(gb2Enemy._ENEMY_ANIME_TYPE._ENEMY_ANIME_TYPE_APPEAR_BOSS);
                }
                else
                {
                    enemyList[cnt].setAnime(gb2Enemy._ENEMY_ANIME_TYPE._ENEMY_ANIME_TYPE_APPEAR);
                }
            }
            else
            {
                enemyList[cnt].setAnime(gb2Enemy._ENEMY_ANIME_TYPE._ENEMY_ANIME_TYPE_APPEAR);
            }
            enemyList[cnt].state = gb2Enemy._ENEMY_STATE._ENEMY_STATE_APPEARANCE;
        }
    }

	//--------------------
	//行動定義
	//--------------------
	bool	checkSkillArrangementDirection( int _unit, int _skillIndex, int _x, int _y, gb2Puzzle._PZL_TYPE _targetType, bool _checkUsed ) {
		// Tests the skill shape as stored, anchored at (_x, _y). Columns grow rightward from _x,
		// and rows go toward lower indices from _y. Every shape cell, 0 or 1, must lie on the
		// board. Each 1 cell needs a piece of _targetType, and with _checkUsed that cell must not
		// already be in checkPieceSkillUsed. checkPieceTarget is cleared first and then marked, so
		// after a false it can still hold part of a failed try.
		int			px, py;

		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				checkPieceTarget[ yy ][ xx ] = false;
			}
		}
		for( int yy = 0; yy < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX; yy++ ) {
			px = _x + yy;
			// 5 and 4 are the last column index and the last row index.
			if( ( px < 0 ) || ( 5 < px ) ) {
				return false;
			}
			for( int xx = 0; xx < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY; xx++ ) {
				py = _y - xx;
				if( ( py < 0 ) || ( 4 < py ) ) {
					return false;
				}
				if( _checkUsed == true ) {
					if( checkPieceSkillUsed[ px ][ py ] == true ) {
						if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ yy ][ xx ] == 1 ) {
							return false;
						}
					}
				}
				if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ yy ][ xx ] == 1 ) {
					if( pzlMas[ px ][ py ].pzl == -1 ) {
						return false;
					}
					if( pzl[ pzlMas[ px ][ py ].pzl ].type != _targetType ) {
						return false;
					}
					checkPieceTarget[ px ][ py ] = true;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// The shape turned left 90 degrees. The footprint is CommandY columns by CommandX rows, and
	/// board cell (_x+yy, _y-xx) reads Info[xx][CommandY-1-yy]. Example: for a 2×3 shape, column 0
	/// of the footprint reads Info[*][2].
	/// </summary>
	bool	checkSkillArrangementDirectionLeft( int _unit, int _skillIndex, int _x, int _y, gb2Puzzle._PZL_TYPE _targetType, bool _checkUsed ) {
		int			px, py;

		//左に90度回転
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				checkPieceTarget[ yy ][ xx ] = false;
			}
		}
		for( int yy = 0; yy < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY; yy++ ) {
			px = _x + yy;
			if( ( px < 0 ) || ( 5 < px ) ) {
				return false;
			}
			for( int xx = 0; xx < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX; xx++ ) {
				py = _y - xx;
				if( ( py < 0 ) || ( 4 < py ) ) {
					return false;
				}
				if( _checkUsed == true ) {
					if( checkPieceSkillUsed[ px ][ py ] == true ) {
						if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ xx ][ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY - 1 - yy ] == 1 ) {
							return false;
						}
					}
				}
				if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ xx ][ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY - 1 - yy ] == 1 ) {
					if( pzlMas[ px ][ py ].pzl == -1 ) {
						return false;
					}
					if( pzl[ pzlMas[ px ][ py ].pzl ].type != _targetType ) {
						return false;
					}
					checkPieceTarget[ px ][ py ] = true;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Turned 180 degrees: the same footprint as the plain shape, read from
	/// Info[CommandX-1-yy][CommandY-1-xx].
	/// </summary>
	bool	checkSkillArrangementDirectionAbove( int _unit, int _skillIndex, int _x, int _y, gb2Puzzle._PZL_TYPE _targetType, bool _checkUsed ) {
		int			px, py;

		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				checkPieceTarget[ yy ][ xx ] = false;
			}
		}
		//上向きに180度回転
		for( int yy = 0; yy < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX; yy++ ) {
			px = _x + yy;
			if( ( px < 0 ) || ( 5 < px ) ) {
				return false;
			}
			for( int xx = 0; xx < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY; xx++ ) {
				py = _y - xx;
				if( ( py < 0 ) || ( 4 < py ) ) {
					return false;
				}
				if( _checkUsed == true ) {
					if( checkPieceSkillUsed[ px ][ py ] == true ) {
						if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX - 1 - yy ][ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY - 1 - xx ] == 1 ) {
							return false;
						}
					}
				}
				if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX - 1 - yy ][ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY - 1 - xx ] == 1 ) {
					if( pzlMas[ px ][ py ].pzl == -1 ) {
						return false;
					}
					if( pzl[ pzlMas[ px ][ py ].pzl ].type != _targetType ) {
						return false;
					}
					checkPieceTarget[ px ][ py ] = true;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Turned right 90 degrees. The footprint is CommandY columns by CommandX rows, and it reads
	/// Info[CommandX-1-xx][yy].
	/// </summary>
	bool	checkSkillArrangementDirectionLower( int _unit, int _skillIndex, int _x, int _y, gb2Puzzle._PZL_TYPE _targetType, bool _checkUsed ) {
		int			px, py;

		//右に90度回転
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				checkPieceTarget[ yy ][ xx ] = false;
			}
		}
		for( int yy = 0; yy < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandY; yy++ ) {
			px = _x + yy;
			if( ( px < 0 ) || ( 5 < px ) ) {
				return false;
			}
			for( int xx = 0; xx < BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX; xx++ ) {
				py = _y - xx;
				if( ( py < 0 ) || ( 4 < py ) ) {
					return false;
				}
				if( _checkUsed == true ) {
					if( checkPieceSkillUsed[ px ][ py ] == true ) {
						if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX - 1 - xx ][ yy ] == 1 ) {
							return false;
						}
					}
				}
				if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandInfo[ BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillCommandX - 1 - xx ][ yy ] == 1 ) {
					if( pzlMas[ px ][ py ].pzl == -1 ) {
						return false;
					}
					if( pzl[ pzlMas[ px ][ py ].pzl ].type != _targetType ) {
						return false;
					}
					checkPieceTarget[ px ][ py ] = true;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Tries the four orientations in a fixed order, and the first that fits wins. Each try clears
	/// checkPieceTarget before marking, so after a true it holds exactly the winning orientation's
	/// cells, which callers read next. The guards run before SkillAttribute is read, so an empty
	/// slot never reaches getSkillTargetType.
	/// </summary>
	bool	checkSkillArrangement( int _unit, int _skillIndex, int _x, int _y ) {
		gb2Puzzle._PZL_TYPE		type = gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;

		if( _skillIndex < 0 ) {
			return false;
		}
		if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillId <= 0 ) {
			return false;
		}
		if( BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillData == null ) {
			return false;
		}
		type = getSkillTargetType( (masterDataManager.SKILL_TARGET_ATTRIBUTE)BattlePlayer.unitData[ _unit ].skillData.actionSkillList[ _skillIndex ].actionSkillData.SkillAttribute );
		if( checkSkillArrangementDirection( _unit, _skillIndex, _x, _y, type, false ) == true ) {
			return true;
		}
		if( checkSkillArrangementDirectionLeft( _unit, _skillIndex, _x, _y, type, false ) == true ) {
			return true;
		}
		if( checkSkillArrangementDirectionAbove( _unit, _skillIndex, _x, _y, type, false ) == true ) {
			return true;
		}
		if( checkSkillArrangementDirectionLower( _unit, _skillIndex, _x, _y, type, false ) == true ) {
			return true;
		}
		return false;
	}

	//盤面配置チェック
	bool	checkSkillArrangementPanel( int _unit, int _skillIndex ) {
		for( int yy = 0; yy < FIELD_HEIGHT; yy++ ) {
			for( int xx = 0; xx < FIELD_WIDTH; xx++ ) {
				if( checkSkillArrangement( _unit, _skillIndex, xx, yy ) == true ) {
					BattlePlayer.unitData[ _unit ].skillData.actionSkillSelect = _skillIndex;
					setUnitSkillMatchEffect( _unit );
					BattlePlayer.unitData[ _unit ].actionSkillTriggeringPossible = true;
					BattlePlayer.unitData[ _unit ].actionSkillTargetX = xx;
					BattlePlayer.unitData[ _unit ].actionSkillTargetY = yy;
					return true;
				}
			}
        }

        return false;
    }

	void	setUnitSkillMatchEffect( int _unit ) {
		// Drops the unit's previous piece list first, so the list holds only this placement.
		clearUnitSkillMatchEffect( _unit, false );
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				if( checkPieceTarget[ yy ][ xx ] == false ) {
					continue;
				}
				if( pzlMas[ yy ][ xx ].pzl == -1 ) {
					continue;
				}
				//エフェクト
				checkPieceSkillEffect[ yy ][ xx ] = true;

				//ユニットスキルで使用するパネルIndex
				BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList.Add( pzlMas[ yy ][ xx ].pzl );
			}
		}
		if( BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect != null ) {
            // Stop(true) also stops child systems, and Clear removes live particles, so nothing
            // from the old placement stays visible when the effect moves to the unit.
            BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.transform.GetComponent<ParticleSystem>().Stop(true);
            BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.transform.GetComponent<ParticleSystem>().Clear();
            Util.SetX( BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.transform, BattlePlayer.unitData[ _unit ].getWorldPos().x );
			Util.SetY( BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.transform, BattlePlayer.unitData[ _unit ].getWorldPos().y );
			changeEnableEmission( BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect, true );
			BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.SetActive( true );
		}
	}

	/// <summary>
	/// Re-marks the recorded pieces wherever they now sit on the board. A piece searchPuzzleMas
	/// cannot find (-1) is skipped.
	/// </summary>
	void	keepUnitSkillMatchEffect( int _unit ) {
		SELECT_MAS_INDEX	select;
		for( int bb = 0; bb < BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList.Count; bb++ ) {
			select = searchPuzzleMas( BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList[ bb ] );
			if( ( select.indexX != -1 ) && ( select.indexY != -1 ) ) {
				checkPieceSkillEffect[ select.indexX ][ select.indexY ] = true;
			}
		}
	}

	void	clearUnitSkillMatchEffect( int _unit, bool _effectDelete ) {
		// The backup is emptied on every call and refilled only when _effectDelete is true, so
		// after a false call it is empty.
		BattlePlayer.unitData[ _unit ].actionSkillPieceBackUpIndexList.Clear();

		if( _effectDelete == true ) {
			for( int bb = 0; bb < BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList.Count; bb++ ) {
				pzl[ BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList[ bb ] ].changeSkillMatch( false );
				// Each index is copied into the backup before the list is cleared below.
				BattlePlayer.unitData[ _unit ].actionSkillPieceBackUpIndexList.Add( BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList[ bb ] );
			}
		}
		BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList.Clear();
		if( BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect != null ) {
            BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.transform.GetComponent<ParticleSystem>().Stop(true);
            BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.transform.GetComponent<ParticleSystem>().Clear();
            BattlePlayer.unitData[ _unit ].unitSkillForeseeEffect.SetActive( false );
		}
	}

	/// <summary>
	/// Rebuilds every highlight from scratch. Dead or disabled units, and skills that are limited
	/// or sealed, mark no cells, so their pieces lose their highlight. Their recorded piece lists
	/// are left as they are.
	/// </summary>
	void	checkUnitSkillArrangementPanel() {
		int			index;

		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				checkPieceSkillEffect[ yy ][ xx ] = false;
			}
		}
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( BattlePlayer.unitData[ i ].checkDead() == true ) {
				continue;
			}
			if( BattlePlayer.unitData[ i ].checkActionImpossible() == true ) {
				continue;
			}
			// Slots are tried in order, and the first skill that finds a placement or passes the
			// colour-change check ends this unit's loop.
			for( int j = 0; j < BattlePlayer.unitData[ i ].skillData.actionSkillList.Count; j++ ) {
				if( BattlePlayer.unitData[ i ].skillData.actionSkillList[ j ].actionSkillLimit == true ) {
					continue;
				}
                if (checkAvailableSkill(ref turnBattlePlayer, i, j) == false)
                {
                    continue;
                }
				if( BattlePlayer.unitData[ i ].skillData.checkSkillSealed() == true ) {
					continue;
				}
                if (checkAbilitySkillSealedForWeather(ref turnBattlePlayer, i) == true)
                {
                    continue;
                }
				//カラー変更技判定
				if( BattlePlayer.unitData[ i ].skillData.checkSkillTypeChangeColor( j, true ) == true ) {
					clearUnitSkillMatchEffect( i, false );
					BattlePlayer.unitData[ i ].actionSkillTriggeringPossible = false;
					//副発動技ならスキップ
					if( BattlePlayer.unitData[ i ].skillData.actionSubSkillTrigger == true ) {
						continue;
					}
					if( checkActionSkillColorChangeForm( i, j ) == true ) {
						BattlePlayer.unitData[ i ].skillData.actionSkillSelect = j;
						break;
					}
				}
				else {
					//配置変更技判定
					if( BattlePlayer.unitData[ i ].actionSkillTriggeringPossible == true ) {
						//予測効果を再判定し、現状維持を分ける
						if( checkSkillArrangement( i, j, BattlePlayer.unitData[ i ].actionSkillTargetX, BattlePlayer.unitData[ i ].actionSkillTargetY ) == true ) {
							//技が変更されたら位置情報は一度破棄する
							if( BattlePlayer.unitData[ i ].skillData.actionSkillSelect != j ) {
								BattlePlayer.unitData[ i ].actionSkillTriggeringPossible = false;
								clearUnitSkillMatchEffect( i, false );
								if( checkSkillArrangementPanel( i, j ) == true ) {
									break;
								}
							}
							else {
								//配置位置判定（指定場所と違う場合はクリアして再判定）
								if( checkSkillArrangementChange( i ) == true ) {
									setUnitSkillMatchEffect( i );
								}
								else {
									keepUnitSkillMatchEffect( i );
								}
							}
							// Both branches end the scan for this unit, even when no new placement
							// was set.
							break;
						}
						else {
							BattlePlayer.unitData[ i ].actionSkillTriggeringPossible = false;
							clearUnitSkillMatchEffect( i, false );
							if( checkSkillArrangementPanel( i, j ) == true ) {
								break;
							}
						}
					}
					else {
						if( checkSkillArrangementPanel( i, j ) == true ) {
							break;
						}
					}
				}
			}
		}
		// Applies the rebuilt map to every piece on the board, turning highlights on and off
		// alike.
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				index = pzlMas[ yy ][ xx ].pzl;
				if( index == -1 ) {
					continue;
				}
				if( checkPieceSkillEffect[ yy ][ xx ] == true ) {
					pzl[ index ].changeSkillMatch( true );
				}
				else {
					pzl[ index ].changeSkillMatch( false );
				}
			}
		}
	}

	/// <summary>
	/// Only checks one direction: cells marked in checkPieceTarget that the list does not hold do
	/// not count. An empty list gives false.
	/// </summary>
	bool	checkSkillArrangementChange( int _unit ) {
		for( int i = 0; i < BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList.Count; i++ ) {
			if( checkTargetSkillArrangement( BattlePlayer.unitData[ _unit ].actionSkillPieceIndexList[ i ] ) == false ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when _setIndex is the piece on some cell currently marked in checkPieceTarget.
	/// </summary>
	bool	checkTargetSkillArrangement( int _setIndex ) {
		for( int yy = 0; yy < FIELD_WIDTH; yy++ ) {
			for( int xx = 0; xx < FIELD_HEIGHT; xx++ ) {
				if( checkPieceTarget[ yy ][ xx ] == false ) {
					continue;
				}
				if( pzlMas[ yy ][ xx ].pzl == -1 ) {
					continue;
				}
				if( _setIndex == pzlMas[ yy ][ xx ].pzl ) {
					return true;
				}
			}
		}
		return false;
	}
}
