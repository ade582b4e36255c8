using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's board work that its other parts call: the battle's random numbers, piece types
/// and counts, selecting, swapping, matching and erasing pieces.
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// State of the battle's own random sequence. It is seeded once (multiplayer: the shared seed, else the stage's)
	/// and can be replaced by a saved one, so a resumed or shared battle draws the same numbers.
	/// </summary>
	private int m_randomState;
	private bool m_randomSeeded;
	/// <summary>
	/// Pieces of each colour (gb2Puzzle._PZL_TYPE red to purple) deleted in the current turn.
	/// </summary>
	private int[] m_deletePieceAttributeNum = new int[ 5 ];

	#region 乱数
	/// <summary>
	/// A number from _min up to, not including, _max from the battle's seeded sequence.
	/// </summary>
	private int random( int _min, int _max ) {
		if( autoSaveController.replaceSeedFlag ) {
			m_randomState = autoSaveController.replaceSeedValue;
			m_randomSeeded = true;
			autoSaveController.replaceSeedFlag = false;
		}
		if( !m_randomSeeded ) {
			m_randomState = ( battleMultiData.multiRandSeed != 0 ) ? battleMultiData.multiRandSeed : ( masterDataManager.Instance.battleData.battleInfo.RandomSeed != 0 ) ? masterDataManager.Instance.battleData.battleInfo.RandomSeed : System.Environment.TickCount;
			m_randomSeeded = true;
		}
		unchecked {
			m_randomState = m_randomState * 1103515245 + 12345;
		}
		autoSaveController.saveSeed = m_randomState;
		if( _max <= _min ) {
			return _min;
		}
		int value = ( m_randomState >> 8 ) & 0x7FFFFF;
		return _min + ( value % ( _max - _min ) );
	}

	/// <summary>
	/// A number for display only (effect jitter), outside the battle's seeded sequence.
	/// </summary>
	private float notSeedRandom( float _min, float _max ) {
		return Random.Range( _min, _max );
	}
	#endregion

	#region ピース種別
	/// <summary>
	/// Enemy cores (bomb to rock) are cores; the pieces that stand for the player's cores count
	/// only when _playerCore is set.
	/// </summary>
	private bool checkEnemyCore( gb2Puzzle._PZL_TYPE _type, bool _playerCore ) {
		switch( _type ) {
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK:
			return true;
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED:
			return _playerCore;
		}
		return false;
	}

	/// <summary>
	/// The piece colour of a monster attribute: red(1) to purple(5) become the piece types red to
	/// purple; any other attribute has no piece.
	/// </summary>
	private gb2Puzzle._PZL_TYPE getMonsterAttributeEggType( monsterMasterData.MONSTER_ATTRIBUTE _attribute ) {
		int attribute = (int)_attribute;
		if( attribute < (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED || attribute > (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE ) {
			return gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
		}
		return (gb2Puzzle._PZL_TYPE)( attribute - (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED );
	}

	/// <summary>
	/// Whether a piece of this type is of the attribute's colour.
	/// </summary>
	private bool equalAttribute( gb2Puzzle._PZL_TYPE _type, monsterMasterData.MONSTER_ATTRIBUTE _attribute ) {
		gb2Puzzle._PZL_TYPE type = getMonsterAttributeEggType( _attribute );
		if( type == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE ) {
			return false;
		}
		return _type == type;
	}

	/// <summary>
	/// Pieces of this type on the board.
	/// </summary>
	private int getPieceTypeNum( gb2Puzzle._PZL_TYPE _type ) {
		int num = 0;
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index == -1 ) {
					continue;
				}
				if( pzl[ index ].type == _type ) {
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Pieces on the board that carry this condition.
	/// </summary>
	private int getPieceConditionTypeNum( gb2Puzzle._PIECE_CONDITION _condition ) {
		int num = 0;
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index == -1 ) {
					continue;
				}
				if( pzl[ index ].conditionType == _condition ) {
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Whether every piece on the board is in this state (no piece still moving or changing).
	/// </summary>
	private bool allCheckPzlState( gb2Puzzle._PZL_STATE _state ) {
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index == -1 ) {
					continue;
				}
				if( pzl[ index ].state != _state ) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A pooled piece that no board cell holds, or -1 when every piece is on the board.
	/// </summary>
	private int searchFreePzl() {
		bool[] used = new bool[ pzl.Length ];
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index >= 0 && index < used.Length ) {
					used[ index ] = true;
				}
			}
		}
		for( int i = 0; i < pzl.Length; i++ ) {
			if( pzl[ i ] != null && !used[ i ] ) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Weighs the five colours for new pieces: the base weight, the stage's call weights, the
	/// weather's shift and the call dances of the units on the field.
	/// </summary>
	private void setCreateEggColorLot() {
		for( int i = 0; i < eggAppearLot.Length; i++ ) {
			int lot = pieceAppearLotBase + stagePieceAppearLot[ i ] + weatherPieceAppearLot[ i ] + getActionSkillCallLot( i );
			eggAppearLot[ i ] = ( lot > 0 ) ? lot : 0;
		}
	}

	/// <summary>
	/// Draws the colour of a new piece by the weights setCreateEggColorLot set.
	/// </summary>
	private gb2Puzzle._PZL_TYPE getCreateEggColor() {
		int total = 0;
		for( int i = 0; i < eggAppearLot.Length; i++ ) {
			total += eggAppearLot[ i ];
		}
		if( total <= 0 ) {
			return (gb2Puzzle._PZL_TYPE)random( 0, eggAppearLot.Length );
		}
		int lot = random( 0, total );
		for( int i = 0; i < eggAppearLot.Length; i++ ) {
			if( lot < eggAppearLot[ i ] ) {
				return (gb2Puzzle._PZL_TYPE)i;
			}
			lot -= eggAppearLot[ i ];
		}
		return (gb2Puzzle._PZL_TYPE)( eggAppearLot.Length - 1 );
	}
	#endregion

	#region ピース操作
	/// <summary>
	/// The board cell under a touch, or (-1,-1) when the touch is outside every cell.
	/// </summary>
	private SELECT_MAS_INDEX selectMas( float _x, float _y ) {
		SELECT_MAS_INDEX ret;
		ret.indexX = -1;
		ret.indexY = -1;
		if( _x == NONE_TOUCH_POSITION && _y == NONE_TOUCH_POSITION ) {
			return ret;
		}
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				// setTouchPosition keeps a cell's touch area by its corner and size.
				PUZZLE_MAS mas = pzlMas[ x ][ y ];
				if( _x >= mas.touchX && _x < mas.touchX + mas.touchWidth &&
				    _y >= mas.touchY && _y < mas.touchY + mas.touchHeight ) {
					ret.indexX = x;
					ret.indexY = y;
					return ret;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Whether the piece in this cell may not be moved: an empty cell, broken floor, a core, or a
	/// paralysed or frozen piece.
	/// </summary>
	private bool checkUnmovable( SELECT_MAS_INDEX _mas ) {
		if( !isPuzzleMasIndex( _mas.indexX, _mas.indexY ) ) {
			return true;
		}
		int index = pzlMas[ _mas.indexX ][ _mas.indexY ].pzl;
		if( index == -1 ) {
			return true;
		}
		if( checkBrokenSpace( index ) ) {
			return true;
		}
		if( checkEnemyCore( pzl[ index ].type, true ) ) {
			return true;
		}
		return checkUmMovablePieceCondition( index, BattlePlayer.abilityParalysPieceMove );
	}

	/// <summary>
	/// Swaps the dragged piece (from the first cell) with the piece in the second cell: each goes
	/// to the other's place on the board.
	/// </summary>
	private void changeDragPiece( int _fromX, int _fromY, int _toX, int _toY ) {
		if( !isPuzzleMasIndex( _fromX, _fromY ) || !isPuzzleMasIndex( _toX, _toY ) ) {
			return;
		}
		int fromPiece = pzlMas[ _fromX ][ _fromY ].pzl;
		int toPiece = pzlMas[ _toX ][ _toY ].pzl;
		pzlMas[ _fromX ][ _fromY ].pzl = toPiece;
		pzlMas[ _toX ][ _toY ].pzl = fromPiece;
		if( fromPiece != -1 ) {
			pzl[ fromPiece ].dragRelease();
			pzl[ fromPiece ].clearPieceScale( pzlMas[ _toX ][ _toY ].x, pzlMas[ _toX ][ _toY ].y );
			pzl[ fromPiece ].setDepth( _toY );
		}
		if( toPiece != -1 ) {
			pzl[ toPiece ].resetMoveTarget();
			pzl[ toPiece ].clearPieceScale( pzlMas[ _fromX ][ _fromY ].x, pzlMas[ _fromX ][ _fromY ].y );
			pzl[ toPiece ].setDepth( _fromY );
		}
		checkPieceBg( _fromX, _fromY );
		checkPieceBg( _toX, _toY );
	}

	/// <summary>
	/// Moves the piece of the first cell to the second and the piece there to the first, with
	/// the move shown (a skill or ability moving a piece).
	/// </summary>
	private void changeMovePiece( int _fromX, int _fromY, int _toX, int _toY ) {
		if( !isPuzzleMasIndex( _fromX, _fromY ) || !isPuzzleMasIndex( _toX, _toY ) ) {
			return;
		}
		int fromPiece = pzlMas[ _fromX ][ _fromY ].pzl;
		int toPiece = pzlMas[ _toX ][ _toY ].pzl;
		pzlMas[ _fromX ][ _fromY ].pzl = toPiece;
		pzlMas[ _toX ][ _toY ].pzl = fromPiece;
		if( fromPiece != -1 ) {
			pzl[ fromPiece ].setDropMove( pzlMas[ _toX ][ _toY ].x, pzlMas[ _toX ][ _toY ].y, pzlMas[ _toX ][ _toY ].scale, fpsController.m_puzzleDropFrame, gb2Puzzle._PZL_STATE._PZL_STATE_MOVE, true );
			pzl[ fromPiece ].setDepth( _toY );
		}
		if( toPiece != -1 ) {
			pzl[ toPiece ].setDropMove( pzlMas[ _fromX ][ _fromY ].x, pzlMas[ _fromX ][ _fromY ].y, pzlMas[ _fromX ][ _fromY ].scale, fpsController.m_puzzleDropFrame, gb2Puzzle._PZL_STATE._PZL_STATE_MOVE, true );
			pzl[ toPiece ].setDepth( _fromY );
		}
	}

	/// <summary>
	/// The lowest empty cell directly below this one in its column (pieces fall towards row 0),
	/// or -1 when the cell below is taken.
	/// </summary>
	private int searchDownCheck( int _x, int _y ) {
		int ret = -1;
		for( int y = _y - 1; y >= 0; y-- ) {
			if( pzlMas[ _x ][ y ].pzl != -1 ) {
				break;
			}
			ret = y;
		}
		return ret;
	}

	/// <summary>
	/// Counts, into pzlDelCountHor, the run of same-type pieces in this cell's row, marking each
	/// cell of the run in checkPzlHor.
	/// </summary>
	private void deletePzlCheckHor( int _x, int _y ) {
		if( checkPzlHor[ _x ][ _y ] ) {
			return;
		}
		int index = pzlMas[ _x ][ _y ].pzl;
		if( index == -1 ) {
			return;
		}
		checkPzlHor[ _x ][ _y ] = true;
		pzlDelCountHor++;
		if( _x - 1 >= 0 && !checkPzlHor[ _x - 1 ][ _y ] && checkDeleteType( index, pzlMas[ _x - 1 ][ _y ].pzl ) ) {
			deletePzlCheckHor( _x - 1, _y );
		}
		if( _x + 1 < FIELD_WIDTH && !checkPzlHor[ _x + 1 ][ _y ] && checkDeleteType( index, pzlMas[ _x + 1 ][ _y ].pzl ) ) {
			deletePzlCheckHor( _x + 1, _y );
		}
	}

	/// <summary>
	/// Counts, into pzlDelCountVar, the run of same-type pieces in this cell's column, marking
	/// each cell of the run in checkPzlVar.
	/// </summary>
	private void deletePzlCheckVar( int _x, int _y ) {
		if( checkPzlVar[ _x ][ _y ] ) {
			return;
		}
		int index = pzlMas[ _x ][ _y ].pzl;
		if( index == -1 ) {
			return;
		}
		checkPzlVar[ _x ][ _y ] = true;
		pzlDelCountVar++;
		if( _y - 1 >= 0 && !checkPzlVar[ _x ][ _y - 1 ] && checkDeleteType( index, pzlMas[ _x ][ _y - 1 ].pzl ) ) {
			deletePzlCheckVar( _x, _y - 1 );
		}
		if( _y + 1 < FIELD_HEIGHT && !checkPzlVar[ _x ][ _y + 1 ] && checkDeleteType( index, pzlMas[ _x ][ _y + 1 ].pzl ) ) {
			deletePzlCheckVar( _x, _y + 1 );
		}
	}

	/// <summary>
	/// Clears the match starting at this cell: the row run and the column run through it that
	/// reach three or more pieces. Each cleared piece charges the units of its colour, is counted,
	/// shows the delete effect and leaves its cell empty; enemy cores beside the match break with
	/// it. pzlDelCountDelete gets the number of cleared pieces.
	/// </summary>
	private void deletePzl( int _x, int _y ) {
		int index = pzlMas[ _x ][ _y ].pzl;
		if( index == -1 ) {
			return;
		}
		if( pzl[ index ].state != gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) {
			return;
		}
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				checkPzlHor[ x ][ y ] = false;
				checkPzlVar[ x ][ y ] = false;
			}
		}
		pzlDelCountHor = 0;
		pzlDelCountVar = 0;
		deletePzlCheckHor( _x, _y );
		deletePzlCheckVar( _x, _y );
		bool hor = pzlDelCountHor >= 3;
		bool ver = pzlDelCountVar >= 3;
		if( !hor && !ver ) {
			return;
		}

		List<SELECT_MAS_INDEX> cells = new List<SELECT_MAS_INDEX>();
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				if( ( hor && checkPzlHor[ x ][ y ] ) || ( ver && checkPzlVar[ x ][ y ] ) ) {
					SELECT_MAS_INDEX mas;
					mas.indexX = x;
					mas.indexY = y;
					cells.Add( mas );
				}
			}
		}

		addMatchCout( 1 );
		pieceGatherWorldX = 0.0f;
		pieceGatherWorldY = 0.0f;
		for( int i = 0; i < cells.Count; i++ ) {
			int piece = pzlMas[ cells[ i ].indexX ][ cells[ i ].indexY ].pzl;
			float posX = pzl[ piece ].getWorldPos().x;
			float posY = pzl[ piece ].getWorldPos().y;
			pieceGatherWorldX += posX;
			pieceGatherWorldY += posY;
			if( setPlayerUnitPieceCharge( ref turnBattlePlayer, piece, posX, posY ) ) {
				pieceUnitChargeEffectFlag = true;
			}
			if( pzl[ piece ].skillMatchEffectObj != null && pzl[ piece ].skillMatchEffectObj.activeSelf ) {
				skillMatchNum++;
			}
			deleteCountPieceAttribute( pzl[ piece ].type );
			setEffectDataParticle( deleteEffectData, posX, posY, TIME_EFFECT_VALUE_LIFE );
			deletePieceObject( piece );
			pzl[ piece ].setDelete( true );
			pzlMas[ cells[ i ].indexX ][ cells[ i ].indexY ].pzl = -1;
			pzlDelCountDelete++;
		}
		pieceGatherWorldX /= cells.Count;
		pieceGatherWorldY /= cells.Count;

		// 隣接する敵コアの破壊
		for( int i = 0; i < cells.Count; i++ ) {
			int x = cells[ i ].indexX;
			int y = cells[ i ].indexY;
			breakAdjacentCore( x - 1, y );
			breakAdjacentCore( x + 1, y );
			breakAdjacentCore( x, y - 1 );
			breakAdjacentCore( x, y + 1 );
		}
	}

	/// <summary>
	/// Breaks the enemy core in this cell (beside a cleared match), if there is one.
	/// </summary>
	private void breakAdjacentCore( int _x, int _y ) {
		if( !isPuzzleMasIndex( _x, _y ) ) {
			return;
		}
		int index = pzlMas[ _x ][ _y ].pzl;
		if( !checkDeletePuzzleAdjacentType( index ) ) {
			return;
		}
		coreBreakPieceCount++;
		allCoreBreakPieceCount++;
		addScoreBreakCoreCountPieceType( pzl[ index ].type );
		targetIndexPieceErase( index, coreBreakNormalEffectParticlePrefab, 0 );
	}

	/// <summary>
	/// Erases one piece by a skill: its condition object goes, the effect plays where it stood
	/// (tinted with the attribute's colour when one is given) and its cell is left empty.
	/// </summary>
	private void targetIndexPieceErase( int _index, GameObject _effectPrefab, int _attribute ) {
		if( _index == -1 ) {
			return;
		}
		deletePieceObject( _index );
		float posX = pzl[ _index ].getWorldPos().x;
		float posY = pzl[ _index ].getWorldPos().y;
		if( _attribute > 0 ) {
			loadEffectDataParticleColor( _effectPrefab, posX, posY, 2.0f, (monsterMasterData.MONSTER_ATTRIBUTE)_attribute );
		} else {
			loadEffectDataParticle( _effectPrefab, posX, posY, 2.0f, false );
		}
		pzl[ _index ].setDelete( true );
		SELECT_MAS_INDEX mas = searchPuzzleMas( _index );
		if( mas.indexX != -1 && mas.indexY != -1 ) {
			pzlMas[ mas.indexX ][ mas.indexY ].pzl = -1;
		}
	}

	/// <summary>
	/// Removes the object a piece's condition shows (poison, freeze ...), leaving the piece and
	/// its position as they are.
	/// </summary>
	private void deletePieceObject( int _index ) {
		if( _index == -1 ) {
			return;
		}
		if( pzl[ _index ].conditionEffectObj != null ) {
			iTween.Stop( pzl[ _index ].conditionEffectObj );
			Destroy( pzl[ _index ].conditionEffectObj );
			pzl[ _index ].conditionEffectObj = null;
		}
	}

	/// <summary>
	/// Changes a piece's colour by a skill, with the colour change shown.
	/// </summary>
	private void skillChangePuzzle( int _index, gb2Puzzle._PZL_TYPE _type, bool _changeAnimeState ) {
		if( _index == -1 ) {
			return;
		}
		if( _changeAnimeState ) {
			pzl[ _index ].setColorChangeAnime( _type );
		} else {
			pzl[ _index ].setColorChange( _type );
		}
		setEffectDataParticle( pieceChangeColorEffectData, pzl[ _index ].getWorldPos().x, pzl[ _index ].getWorldPos().y, 2.0f );
	}
	#endregion

	#region 消去ピース数
	private void clearCountPieceAttribute() {
		for( int i = 0; i < m_deletePieceAttributeNum.Length; i++ ) {
			m_deletePieceAttributeNum[ i ] = 0;
		}
	}

	private void deleteCountPieceAttribute( gb2Puzzle._PZL_TYPE _type ) {
		int type = (int)_type;
		if( type >= 0 && type < m_deletePieceAttributeNum.Length ) {
			m_deletePieceAttributeNum[ type ]++;
		}
	}

	/// <summary>
	/// Pieces deleted this turn of the colours the party's units attack with.
	/// </summary>
	private int getDeletePieceAttributeNum() {
		bool[] partyColor = new bool[ m_deletePieceAttributeNum.Length ];
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			int type = (int)getMonsterAttributeEggType( BattlePlayer.unitData[ i ].attribute );
			if( type >= 0 && type < partyColor.Length ) {
				partyColor[ type ] = true;
			}
		}
		int num = 0;
		for( int i = 0; i < m_deletePieceAttributeNum.Length; i++ ) {
			if( partyColor[ i ] ) {
				num += m_deletePieceAttributeNum[ i ];
			}
		}
		return num;
	}

	/// <summary>
	/// Pieces of the attribute's colour deleted this turn.
	/// </summary>
	private int getDeletePieceTargetAttributeNum( ref battlePlayerData _battlePlayer, int _attribute ) {
		int type = (int)getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_attribute );
		if( type < 0 || type >= m_deletePieceAttributeNum.Length ) {
			return 0;
		}
		return m_deletePieceAttributeNum[ type ];
	}

	/// <summary>
	/// Pieces of the other colours than the attribute's deleted this turn.
	/// </summary>
	private int getDeletePieceTargetAttributeOtherNum( ref battlePlayerData _battlePlayer, int _attribute ) {
		int type = (int)getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_attribute );
		int num = 0;
		for( int i = 0; i < m_deletePieceAttributeNum.Length; i++ ) {
			if( i != type ) {
				num += m_deletePieceAttributeNum[ i ];
			}
		}
		return num;
	}
	#endregion

	#region ピースの状態表示
	/// <summary>
	/// Hides the condition effects on the pieces (while a banner or cut-in covers the board).
	/// </summary>
	private void dispOutPieceConditionEffect() {
		setPieceConditionEffectActive( false );
	}

	private void dispInPieceConditionEffect() {
		setPieceConditionEffectActive( true );
	}

	/// <summary>
	/// Hides the condition effects on the pieces and the heal floors; with _unit also the party's
	/// status effects.
	/// </summary>
	private void dispOutPieceConditionEffectAll( bool _unit ) {
		setPieceConditionEffectActive( false );
		setHealBoardEffectActive( false );
		if( _unit ) {
			setUnitConditionEffectActive( false );
		}
	}

	private void dispInPieceConditionEffectAll( bool _unit ) {
		setPieceConditionEffectActive( true );
		setHealBoardEffectActive( true );
		if( _unit ) {
			setUnitConditionEffectActive( true );
		}
	}

	private void setPieceConditionEffectActive( bool _active ) {
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index == -1 ) {
					continue;
				}
				if( pzl[ index ].conditionEffectObj != null ) {
					pzl[ index ].conditionEffectObj.SetActive( _active );
				}
			}
		}
	}

	private void setHealBoardEffectActive( bool _active ) {
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				if( pzlMas[ x ][ y ].healEffectObj != null ) {
					pzlMas[ x ][ y ].healEffectObj.SetActive( _active );
				}
			}
		}
	}

	private void setUnitConditionEffectActive( bool _active ) {
		if( BattlePlayer == null || BattlePlayer.unitData == null ) {
			return;
		}
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( BattlePlayer.unitData[ i ].poisonEffectObject != null ) {
				BattlePlayer.unitData[ i ].poisonEffectObject.SetActive( _active );
			}
			if( BattlePlayer.unitData[ i ].bindEffectObject != null ) {
				BattlePlayer.unitData[ i ].bindEffectObject.SetActive( _active );
			}
		}
	}
	#endregion
}
