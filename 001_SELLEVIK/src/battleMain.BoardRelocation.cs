/*
 * Refreshes the puzzle board between battles and supplies per-cell, per-unit and tutorial helpers
 * for battleMain. Each board cell in pzlMas holds an index into pzl, with -1 for an empty cell,
 * and every board loop here skips -1 before touching pzl. boardRelocationMain is called repeatedly
 * and moves mSeqBoardRelocation from INIT through the piece rebuild (rock replacement or
 * setBoardRelocation) and a wait until all pieces are live, then returns true.
 * checkTutorialPieceCondition picks at most one unseen hint into m_tutorialPieceCondition, and two
 * lookup methods turn a condition and step into a text key and a texture name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class battleMain : MonoBehaviour {

        /**
         * @brief	@~Japanese ピースの背景更新
         * 			@~English Piece background update
         */
        private void checkPieceBg(int _x,int _y)
    {
		// Sets the cell background's visibility from the piece now in that cell: hidden (alpha 0)
		// for a broken space or an enemy core, shown (alpha 1) for any other piece.
		int piece = this.pzlMas [_x][_y].pzl;
		// An empty cell returns before either alpha write, so its background keeps whatever alpha
		// it already had.
		if (piece == -1)
		{
			return;
		} else if (checkBrokenSpace(piece) || checkEnemyCore(pzl[piece].type, true))
		{
                //押せない後処理//eid=968298
                this.pzlMas[_x][_y].bgObjSprite.alpha = 0;

                return;
		} else 
		{
                //押せる後処理//eid=968298
                this.pzlMas[_x][_y].bgObjSprite.alpha = 1;
        }

        return;
    }

    /**
     * @brief	@~Japanese ピース正面画像指定設定
     * 			@~English Piece front image designation setting
     */
    private void pieceSpriteFrontChange()
    {
        int piece;
        // Visits every board cell and resets the sprite of each occupied one; empty cells are
        // skipped because -1 is not a valid index into pzl.
        for (int x = 0; x < BattleDefine.puzzleNumberX; x++)
        {
            for (int y = 0; y < BattleDefine.puzzleNumberY; y++)
            {
                piece = this.pzlMas[x][y].pzl;
                if (piece != -1)
                {
                    pzl[piece].changeDefaultSprite();
                }                
            }
        }
    }

    /**
     * @brief	@~Japanese ピースの移動終了
     * 			@~English Piece move end
     */
    private void pieceMoveEnd()
    {
        int piece;
        // Finishes the floor move on every piece still on the board, in column-by-column order.
        for (int x = 0; x < BattleDefine.puzzleNumberX; x++)
        {
            for (int y = 0; y < BattleDefine.puzzleNumberY; y++)
            {
                piece = this.pzlMas[x][y].pzl;
                if (piece != -1)
                {
                    pzl[piece].floorMoveEnd();
                }
            }
        }

    }


    /**
     * @brief	@~Japanese ピースの移動の切り替え
     * 			@~English piece move switch
     */
    private void pieceChangeMove(bool _move)
    {
        int piece;
        for (int x = 0; x < BattleDefine.puzzleNumberX; x++)
        {
            for (int y = 0; y < BattleDefine.puzzleNumberY; y++)
            {
                piece = this.pzlMas[x][y].pzl;
                if (piece != -1)
                {
                    // The same flag picks, for every occupied cell, between starting the
                    // floor-move state (true) and ending it (false).
                    if (_move == true)
                    {
                        pzl[piece].changeFloorMove();
                    }
                    else
                    {
                        pzl[piece].changeFloorMoveEnd();
                    }
                }
            }
        }

    }


    /**
     * @brief	@~Japanese ボード再配置のメイン処理（再配置完了時にtrueを返す）
     * 			@~English Board Rearrange Main Processing Return true if it is completed
     */
    private bool boardRelocationMain()
    {
        // Called repeatedly; each call runs at most one step and returns true only once the
        // sequence has reached END.
        bool ret = false;

        switch (mSeqBoardRelocation)
        {
            case _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_INIT:
                // INIT only advances the step, so the rebuild starts on the following call.
                mSeqBoardRelocation = _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_PIECE_BLOCK_INIT;
                break;

            case _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_PIECE_BLOCK_INIT:

                //stage再戦岩追加//eid=986774
                if (checkStageAgainRockReplace() == true)
                {
                    //岩写真指定
                    setStageAgainBoardRockReplace();


                } else
                {
                    //通常再戦

                    //階置き新コア対応//eid940882
                    setBoardRelocation();
                }
                mSeqBoardRelocation = _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_PIECE_BLOCK;
                break;

            case _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_PIECE_BLOCK:
                // Stays in this step across as many calls as needed until allCheckPzlState reports
                // every piece LIVE; only then is updateEnemyCore run, once, and END entered.
                if (allCheckPzlState(gb2Puzzle._PZL_STATE._PZL_STATE_LIVE))
                {
                    //敵コア更新//eid940882
                    updateEnemyCore();
                    mSeqBoardRelocation = _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_END;
                }
                break;

            case _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_END:
                // This method never leaves END, so every later call keeps returning true.
                ret = true;
                break;

            default:
                // Any other step value makes the call return false without changing the step.
                break;

        }
        return ret;
    }



    /**
     * @brief	@~Japanese 盤面再配置更新
     * 			@~English Board Relocation Update
     */
    private void setBoardRelocation()
    {
        int piece;
        gb2Puzzle._PZL_TYPE	color;
        // Scans columns outer and rows inner; cells marked broken in the floor data for
        // this.stageNo lose their piece and heal board, and cells holding a broken, core or
        // drop-max piece get a fresh normal colour, while other pieces keep their type.
        for (int x = 0; x < BattleDefine.puzzleNumberX; x++)
        {
            for (int y = 0; y < BattleDefine.puzzleNumberY; y++)
            {
                piece = this.pzlMas[x][y].pzl;
                if (piece != -1)
                {
                    // Tested before the type list, so a cell marked broken becomes broken even if
                    // it currently holds a core piece.
                    if (checkFloorBrokenBoard(this.stageNo, x, y) == true)
                    {
                        deletePieceObject(piece);
                        pzl[piece].setSpBroken();
                        deleteHealBoard(x, y);
                    } else if ((pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_SP_BROKEN) ||		//ボード欠損はノーマルピースに再配置
					           (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX) ||
					           (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER) ||
					           (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL) ||
					           (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE) ||
					           (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED) ||
					           (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE) ||
					           (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK) ||
                               (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK) ||
                               (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER) ||
                               (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL) ||
                               (pzl[piece].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED)) //階置き道中に落ちてくるピースに敵コアは出さないように

                    {
                        // Neighbours are read at their current types, so colours assigned earlier
                        // in this same scan (the left and upper neighbours) already count when
                        // this cell's colour is chosen.
                        color = getNotAdjacentColor(x,y);
                        pzl[piece].setRefresh(color);
                    }
                }
            }
        }
    }

    /**
     * 隣接していない色を返す
     */
    private gb2Puzzle._PZL_TYPE	getNotAdjacentColor(int _x, int _y)
    {
        // RED is what the method returns when no candidate colour survives the neighbour check.
        gb2Puzzle._PZL_TYPE ret = gb2Puzzle._PZL_TYPE._PZL_TYPE_RED;
        int index;

        List<gb2Puzzle._PZL_TYPE> notAdjacentColorList = new List<gb2Puzzle._PZL_TYPE>();

        // The candidates are the piece types with values 0 through 4, each kept only if no
        // orthogonal neighbour has it; e.g. neighbours of types 0, 2, 2 and 4 leave {1, 3}, and
        // one of those is picked at random.
        for(int t = 0; t < 5;t++)
        {
            if (checkAdjacentColor(_x,_y,(gb2Puzzle._PZL_TYPE)t) == false)
            {
                notAdjacentColorList.Add((gb2Puzzle._PZL_TYPE)t);
            }
        }


        if ( notAdjacentColorList.Count > 0)
        {
              index = random(0,notAdjacentColorList.Count);   
            ret = notAdjacentColorList[index];
        }

        return ret;
    }

	/**
     * 隣接している色を判定
     */
    private bool checkAdjacentColor(int _x, int _y,gb2Puzzle._PZL_TYPE _color)
    {
        //右隣接
        if (_x + 1 < 6)
        {
			// Checks right, left, below and above in that order and returns true on the first
			// neighbour whose piece type equals _color; empty neighbours (-1) and positions
			// outside the board are passed over.
			if (pzlMas [_x + 1] [_y].pzl != -1) {
				if (pzl [pzlMas [_x + 1] [_y].pzl].type == _color) {
					return true;
				}
			}
        }

        //左隣接
        if (_x - 1 >= 0)
        {
			if (pzlMas [_x - 1] [_y].pzl != -1) {
				if (pzl [pzlMas [_x - 1] [_y].pzl].type == _color) {
					return true;
				}
			}
        }

        //下隣接
		if (_y + 1 < BattleDefine.puzzleNumberY)
        {
			if (pzlMas [_x] [_y + 1].pzl != -1) {
				if (pzl [pzlMas [_x] [_y + 1].pzl].type == _color) {
					return true;
				}
			}
        }

        //上隣接
        if (_y - 1 >= 0)
        {
			if (pzlMas [_x] [_y - 1].pzl != -1) {
				if (pzl [pzlMas [_x] [_y - 1].pzl].type == _color) {
					return true;
				}
			}
        }

        return false;
    }

    /**
     * 指定された盤面が破壊かどうか判定
     */
    private bool checkFloorBrokenBoard(int _floor, int _x, int _y)
    {
        // The form array is row-major: index = x + y * puzzleNumberX, so with a width of 6, cell
        // (2, 1) reads entry 8.
        int index = _x + (_y * BattleDefine.puzzleNumberX);
		// Cells beyond the end of the floor's form array are treated as not broken rather than
		// read out of range.
		if (masterDataManager.Instance.battleData.battleFloorLists [_floor].Puzzle_board_form_Array.Count<int>() <= index)
		{
			return false;
		}

		//道中ベースパネル数値追加//EID940146
		if ((masterDataManager.Instance.battleData.battleFloorLists [_floor].Puzzle_board_form_Array [index] == 1) ) 
		{
			// A cell for which checkArtifactRockReduceBoardIndex returns true is kept even though
			// the floor data marks it broken.
			if (checkArtifactRockReduceBoardIndex (index)) {
				return false;
			}


			return true;

		}
        return false;
    }

   /**
     * @brief	@~Japanese スキルターゲット対象ユニットかどうか（_targetType:3は未対応）
     * 			@~English Whether it is the target unit of skill target (_ targetType: 3 is not supported) 
     */
    private bool checkSkillTargetUnit(int _unit, int _targetType, int _targetAttribute, int _targetTribe)
    {
        // Index -1 means no unit and never matches.
        if (_unit == -1)
        {
            return false;
        }

        // Type 2 matches on attribute, type 3 on tribe, type 22 passes _targetTribe on as a gender
        // value to checkGender, and type 5 matches any unit; every other target type returns
        // false.
        if (_targetType == 2)
        {
			if ((int)BattlePlayer.unitData [_unit].attribute == _targetAttribute) {
				return true;
			}
        }
		else if (_targetType == 3)//範囲に種族　学習スキル以外
        {
			if ((int)BattlePlayer.unitData [_unit].getMonsterTribe() == _targetTribe) {
				return true;
			}
        }
		else if( _targetType == 22) //性別指定
		{
				//rev24773//2016/04/07
				if( BattlePlayer.unitData[_unit].skillData.checkGender((monsterMasterData.MONSTER_GENDER)_targetTribe,BattlePlayer.unitData[_unit].gender))
				{
					return true;
				}
			
		}
		
		//eid=931741
		else if (_targetType == 5)
		{

			return true;
		}
		
		
		
        return false;
    }


    /**
     * @brief	@~Japanese 検索ピース情報から位置情報を返す
     * 			@~English Returns position information from search piece information
     */
    private SELECT_MAS_INDEX searchPuzzleMas(int _searchIndex)
    {
        // Returns (-1, -1) when the index is not on the board.
        SELECT_MAS_INDEX ret;
        ret.indexX = -1;
        ret.indexY = -1;

        for (int x = 0; x < BattleDefine.puzzleNumberX; x++)
        {
            for (int y = 0; y < BattleDefine.puzzleNumberY; y++)
            {
                if (this.pzlMas[x][y].pzl == _searchIndex)
                {
                    ret.indexX = x;
                    ret.indexY = y;
                    // This break leaves only the inner loop, so the scan goes on through later
                    // columns; if the same index sat in several cells, the match in the highest
                    // column would be the one returned.
                    break;
                }
            }
        }

        return ret;

    }

    /**
     * @brief	@~Japanese Hpが最低のユニットのインデックスを返す
     * 			@~English Returns the index of the lowest hp unit
     */
    private int getLowHpUnitIndex()
	{
		// Starts at 0, so 0 is returned when every unit is dead.
		int ret = 0;

		const float ratioMin	= 1.0f;
		float ratio				= ratioMin;
		float targetRatio		= ratioMin;
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ )
		{
			if( BattlePlayer.unitData[i].checkDead() )
			{
				continue;
			}

			// HP ratio is capped at 1.0, so overhealed units count as full.
			ratio = (float)BattlePlayer.unitData[i].unitHp / (float)BattlePlayer.unitData[i].unitMaxHp;
			if( ratio >= ratioMin )
			{
				ratio = ratioMin;
			}

			// The >= comparison lets later units win ties; e.g. unit 1 at 50/100 and unit 2 at
			// 30/60 both give 0.5, and unit 2 is returned; with all living units at full HP the
			// last living one is returned.
			if( targetRatio >= ratio )
			{
				ret = i;
				targetRatio = ratio;
			}
		}

		return ret;
	}

    /**
     * @brief	@~Japanese 戦死ユニットのインデックスをランダムで返す
     * 			@~English Returns the index of the fallen unit at random
     */
    private int getDeadUnitIndex()
    {
		int index;
        // Returns -1 when no unit is dead; otherwise one dead unit is picked at random from the
        // list.
        int ret = -1;
        List<int> deadList = new List<int>();
        deadList.Clear();

        for (int i = 0; i < BattlePlayer.unitData.Length; i++)
        {
            if (BattlePlayer.unitData[i].checkDead())
            {
                deadList.Add(i);
            }
        }

        if (deadList.Count > 0)
        {
            index = random(0,deadList.Count);   
            ret = deadList[index];
        }
        return ret;
    }

    /**
     * @brief	@~Japanese 指定の学習能力が有る戦死ユニットのインデックスをランダムで返す
     * 			@~English Returns the index of the deceased unit with the specified learning ability at random
     */
    private int getDeadLearningAbilityUnitIndex(int _abilityType)
    {
        int index;
        int ret = -1;
        List<int> deadList = new List<int>();
        deadList.Clear();

        for (int i = 0; i < BattlePlayer.unitData.Length; i++)
        {
            if (BattlePlayer.unitData[i].checkDead())
            {
				// Dead units without the requested learning ability type are left out of the
				// random pick, so -1 also comes back when no dead unit has it.
				if (BattlePlayer.unitData[i].skillData.checkLearningAbilityType(_abilityType ) == false)
                {
                    continue;
                }
                deadList.Add(i);
            }
        }

        if (deadList.Count > 0)
        {
            index = random(0, deadList.Count);
            ret = deadList[index];
        }
        return ret;

    }



    /**
     * @brief	@~Japanese ターゲットピースを指定の属性に変更するメソッド
     * 			@~English A method to change the target piece to the designated attribute
     */
	private bool changePuzzleColor(int _index, gb2Puzzle._PZL_TYPE _changeAttribute,bool _changeAnimeState = true)
    {
        // Each guard returns false with the piece untouched: no index, a broken space, an enemy
        // core, or a piece ruled out by checkNotTargetPieceCondition.
        if ( _index == -1 )
        {
            return false;
        }

        if ( checkBrokenSpace( _index ) == true )
		{
			return false;
		}

        if( checkEnemyCore( pzl[_index].type,true ) )
		{
			return  false;
		}
		
		if( checkNotTargetPieceCondition( _index ) )
		{
			return false;
		}

		// With the default true the change goes through the animated path; false applies the new
		// colour without that animation.
		if (_changeAnimeState)
		{
			pzl[_index].setColorChangeAnime(_changeAttribute);
		}
		else
		{
			pzl[_index].setColorChange( _changeAttribute );

		}

        return true;
    }

    /**
     * @brief	@~Japanese ユニットの攻撃力計算時のPZ一致とコンボ数の影響度を変更する
     *　　　　　@~English Change the effect of PZ match and combo number when calculating the attack power of the unit
     */

	 private int getUnitAttackCalc(int _attack, float _totalPiece )
     {
		int ret = 0;


		// The PVP and normal branches scale by piece count and by BattlePlayer.pzlMatch in
		// different ways; the result is truncated to int and clamped at 0.
		if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{

			float rate;
			// Up to 3 pieces the rate is pieces/3; above 3 it is 1 plus the extra thirds weighted
			// by m_pvpPieceCoefficient percent, e.g. 6 pieces at coefficient 50 gives 1 + 1 * 0.5
			// = 1.5, and both sides give 1.0 at exactly 3.
			if( _totalPiece > 3.0f )
			{
				rate = 1.0f + (_totalPiece - 3.0f) / 3.0f * ( m_pvpPieceCoefficient / 100.0f );
			}
			else
			{
				rate = _totalPiece / 3.0f;
			}
			
			// rate2 sets how much pzlMatch weighs: the factor 1 - rate2 + rate2 * pzlMatch is 1.0
			// at pzlMatch 1; e.g. coefficient 20 with pzlMatch 3 gives 0.8 + 0.6 = 1.4, so attack
			// 1000 with rate 1.5 becomes 2100.
			float rate2 =  m_pvpComboCoefficient / 100.0f;


			ret = (int)(  _attack * rate * (1.0f - rate2 + rate2 * BattlePlayer.pzlMatch)   );
		
		}
		else
		{

			// Normal play scales linearly by pieces/3 and adds 8% per pzlMatch step over a 0.92
			// base, e.g. 1000 attack, 6 pieces, pzlMatch 3 gives 1000 * 2 * 1.16 = 2320.
			ret = (int)( _attack * ( _totalPiece / 3.0f ) *( 0.92f + 0.08f * BattlePlayer.pzlMatch ) );
		
		}


        if (ret < 0) { ret = 0; }
        Debug.Log("#### retAtk = " + ret);
        return ret;
    }

    /**
     * @brief	@~Japanese ユニットのサブ攻撃力計算時のPZ一致とコンボ数の影響度を変更する
     * 			 @~English Change the effect of PZ match and combo number when calculating the sub attack power of the unit
     */
    private int getUnitSubAttackCalc(int _attack, float _totalPiece)
    {
        int ret = 0;

	
		if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
		{

		
			// In PVP sub attack has no base of 1: the whole piece ratio is weighted by the
			// coefficient, and the final result is divided by 3.
			float rate = _totalPiece / 3.0f *( m_pvpPieceCoefficient / 100.0f );

			float rate2 = m_pvpComboCoefficient / 100.0f;


			ret = (int)(  _attack * rate *  (1.0f - rate2 + rate2 * BattlePlayer.pzlMatch)  / 3.0f);
		
		}
		else
		{

			// Same formula as the main normal-play attack divided by 3, e.g. 1000 attack, 6
			// pieces, pzlMatch 3 gives 2320 / 3 = 773.33, truncated to 773.
			ret = (int)( _attack *( _totalPiece / 3.0f ) * (0.92f + 0.08f * BattlePlayer.pzlMatch)  /3.0f );
		
		}


        if (ret < 0) { ret = 0; }
        Debug.Log("#### retSubAtk = " + ret);
        return ret;
    }

    /** 
     * チュートリアル用フィールド効果がある場合、そのフィールド効果を判定する//eid=812427
     */
    private void checkTutorialPieceCondition()
    {
        bool storyAndro0002 = true;

        // Reset first, so the result is NONE unless one of the checks below fires.
        m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_NONE;

		//説明：現在のパーティ編成のフィールド効果をチェックし、フィールド効果がある場合種類によってチュートリアル用説明をだす
		getPieceConditionNum ();

		//コアアタックのチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_ATTACK);
		// Conditions are tried in a fixed order, with counts read from m_pieceConditionNum after
		// getPieceConditionNum runs: attack [1], barrier [2], heal [3], silence [7], poison [4],
		// brainwashing [5], paralysis [6], colour sealed [8], colour change [9]. The first one not
		// yet flagged and with a count above 0 wins, its flag is set and saved so it is not chosen
		// again, and the method returns; e.g. with barrier and poison both present, barrier is
		// picked now and poison on a later call.
		if (!storyAndro0002 && m_pieceConditionNum [1] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_ATTACK, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_ATTACK;
			return;
		}

		//コアバリアのチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_BARRIER);
		if (!storyAndro0002 && m_pieceConditionNum [2] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_BARRIER, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_BARRIER;
			return;
		}

		//コアヒールのチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_HEAL);
		if (!storyAndro0002 && m_pieceConditionNum [3] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_HEAL, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_HEAL;
			return;
		}

		//コアサイレンスのチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_SILENCE);
		if (!storyAndro0002 && m_pieceConditionNum [7] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_CORE_SILENCE, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_SILENCE;
			return;
		}

		//毒のチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_PIECE_POISON);
		if (!storyAndro0002 && m_pieceConditionNum [4] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_PIECE_POISON, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_POISON;
			return;
		}

		//洗脳のチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_PIECE_BRAINWASHING);
		if (!storyAndro0002 && m_pieceConditionNum [5] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_PIECE_BRAINWASHING, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_BRAINWASHING;
			return;
		}

		//麻痺のチェック//eid981474
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_PIECE_PARALYSIS);
		if (!storyAndro0002 && m_pieceConditionNum [6] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_PIECE_PARALYSIS, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_PARALYSIS;
			return;
		}

		//コアカラーシールドのチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.UTORIAL_BATTLE_CORE_COLOR_SEALED);
		if (!storyAndro0002 && m_pieceConditionNum [8] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.UTORIAL_BATTLE_CORE_COLOR_SEALED, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_SEALED;
			return;
		}

		//コアカラーチェンジのチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.UTORIAL_BATTLE_CORE_COLOR_CHANGE);
		if (!storyAndro0002 && m_pieceConditionNum [9] > 0) 
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.UTORIAL_BATTLE_CORE_COLOR_CHANGE, true);
			ClientDataMgr.SaveAll();
			m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_CHANGE;
			return;
		}

		//ギミックヘルプのチェック
		storyAndro0002 = ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_GIMMICK_HELP);
		// Reached only if no specific hint fired; this generic hint is picked once when any entry
		// of the array, index 0 included, is above 0.
		if (!storyAndro0002) 
		{
			bool bGimmickHelp = false;
			for (int i = 0; i < m_pieceConditionNum.Length; i++) 
			{
				if (m_pieceConditionNum [i] > 0) 
				{
					bGimmickHelp = true;
					break;
				}
			}

			if (bGimmickHelp) 
			{
				ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_BATTLE_GIMMICK_HELP, true);
				ClientDataMgr.SaveAll();
				m_tutorialPieceCondition = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_GIMMICK_HELP;
				return;
			}

		}

    }

	/** 
	 * フィールド効果tutorialのキー値
	 */
	private string getTutorialPieceConditionTextKey(_TUTORIAL_PIECE_CONDITION _type,_TUTORIAL_PIECE_STEP _step)
	{
		// Returns null for NONE, for any other unlisted type, and when a listed type gets a step
		// other than HINT_1, HINT_2 or INSTANT; GIMMICK_HELP and EXTRA_DEBUFF ignore the step.
		if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_ATTACK) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_CORE_ATTACK1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_CORE_ATTACK2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_ATTACK";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_BARRIER) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_CORE_BARRIER1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_CORE_BARRIER2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_BARRIER";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_HEAL) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_CORE_HEAL1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_CORE_HEAL2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_HEAL";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_SILENCE) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_CORE_SILENCE1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_CORE_SILENCE2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_SILENCE";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_POISON) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_PIECE_POISON1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_PIECE_POISON2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_POISON";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_PARALYSIS) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_PIECE_PARALYZE1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_PIECE_PARALYZE2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_PARALYSIS";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_BRAINWASHING) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_PIECE_MIND1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_PIECE_MIND2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_BRAINWASHING";

			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_SEALED) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_CORE_ANTIPIECE1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_CORE_ANTIPIECE2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_COLOR_SEALED";

			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_CHANGE) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "TUTORIAL_CORE_CHANGE1";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "TUTORIAL_CORE_CHANGE2";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "BATTLE_CORE_EXPLAIN_COLOR_CHANGE";

			}
		}
		else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_GIMMICK_HELP) {
			return "TUTORIAL_GIMMICK_HELP";

		}
		//追加効果説明//EID=940042
		else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_EXTRA_DEBUFF) {
			return "BATTLE_EXTRA_DEBUFF";
		}
		return null;
	}
	/** 
	 * フィールド効果tutorialのテクスチャーの名前//eid=812427
	 */
	private string getTutorialPieceConditionTextureName(_TUTORIAL_PIECE_CONDITION _type,_TUTORIAL_PIECE_STEP _step)
	{
		// Mirrors the text key lookup with the same null cases; several core types share the same
		// HINT_2 image.
		if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_ATTACK) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "core_attack_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "core_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_001";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_BARRIER) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "core_barrier_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "core_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_002";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_HEAL) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "core_heal_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "core_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_003";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_SILENCE) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "silence_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "silence_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_005";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_POISON) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "poison_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "poison_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_007";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_PARALYSIS) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "paralyze_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "paralyze_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_009";
			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_BRAINWASHING) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "mind_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "mind_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_008";

			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_SEALED) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "core_antipiece_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "core_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_004";

			}
		} else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_CHANGE) {
			if (_step == _TUTORIAL_PIECE_STEP._HINT_1) {
				return "core_change_01";
			} else if (_step == _TUTORIAL_PIECE_STEP._HINT_2) {
				return "core_02";
			} else if (_step == _TUTORIAL_PIECE_STEP._INSTANT) {
				return "gimmick_icon_small_006";

			}
		}
		else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_GIMMICK_HELP) {
			return "Gimmick_hint";
		}
		//追加効果説明//EID=940042
		else if (_type == _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_EXTRA_DEBUFF) {
			return "gimmick_icon_small_011";
		}
		return null;
	}

	/** 
	 * ギミック発動時の説明ボックス表示
	 */
	private void setGimmickDescriptionBox()
	{
		battleMain._TUTORIAL_PIECE_CONDITION _type = battleMain._TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_NONE;
		// The index must lie within pzl and not be -1; otherwise the box is requested with NONE.
		if( pzl.Length > coreAttackIndex && coreAttackIndex != -1 )
		{
			// The checks run in sequence and a later match overwrites an earlier one, so a poison,
			// brainwashing or paralysis condition wins over the core type tested before it, and
			// colour sealed or colour change, tested last, wins over both.
			if( pzl[coreAttackIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_ATTACK;
			}

			if( pzl[coreAttackIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_BARRIER;
			}

			if( pzl[coreAttackIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_HEAL;
			}

			if( pzl[coreAttackIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_SILENCE;
			}
			if( pzl[coreAttackIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_POISON;
			}
			if( pzl[coreAttackIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_BRAINWASHING;
			}
			if( pzl[coreAttackIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_PARALYSIS;
			}
			if( pzl[coreAttackIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_SEALED;
			}
			if( pzl[coreAttackIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE ) {
				_type = _TUTORIAL_PIECE_CONDITION._TUTORIAL_PIECE_CONDITION_CORE_COLOR_CHANGE;
			}
		}
		setInstantDescriptionBox( _type );
	}
}
