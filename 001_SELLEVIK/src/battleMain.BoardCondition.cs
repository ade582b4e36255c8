/*
 * Manages temporary states on puzzle pieces and board squares during battle: freeze and whirlwind
 * pieces that turn into an attribute's egg colour on their owner's turn, darkness placed on random
 * pieces, and heal floors whose points heal living units. Per-turn work runs through three state
 * machines that return true only after reaching END, so callers poll them every frame; none of
 * these methods sets their sequence fields back to INIT. Heal points go from setHealBoard into
 * per-square entries, then setDeletePieceHealBoardPoint adds them to the owning player's total,
 * and healPlayerUnitForHealBoard spends and clears that total. Championship timing lookups close
 * out the class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	/// <summary>
	/// Puts a piece into the freeze state. An index of -1 means no piece and is ignored. The
	/// optional _effect flag only controls the one-shot freeze burst; the lasting freezing particle
	/// is attached whenever its prefab exists.
	/// </summary>
	private void setPieceFreezeCondition(int _piece, int _attribute, int _userId, bool _effect)
	{
		if (_piece == -1)
		{
			return;
		}
		// Any earlier freeze or whirlwind object is destroyed first, so a piece never carries two
		// condition effects.
		if (this.pzl[_piece].conditionEffectObj != null)
		{
			UnityEngine.Object.Destroy(this.pzl[_piece].conditionEffectObj);
			this.pzl[_piece].conditionEffectObj = null;
		}
		if (_effect && this.pieceFreezeEffectPrefab != null)
		{
			this.loadEffectDataParticle(this.pieceFreezeEffectPrefab, this.pzl[_piece].getWorldPos().x, this.pzl[_piece].getWorldPos().y, 2f, false);
		}
		if (this.pieceFreezingEffectPrefab != null)
		{
			this.pzl[_piece].conditionEffectObj = (UnityEngine.Object.Instantiate(this.pieceFreezingEffectPrefab) as GameObject);
            this.pzl[_piece].conditionEffectObj.transform.parent = this.puzzleDeleteEffectRoot.transform;
			Util.SetX(this.pzl[_piece].conditionEffectObj.transform, this.pzl[_piece].getWorldPos().x);
			Util.SetY(this.pzl[_piece].conditionEffectObj.transform, this.pzl[_piece].getWorldPos().y);
			this.pzl[_piece].conditionBasePositionY = this.pzl[_piece].conditionEffectObj.transform.position.y;
			this.pzl[_piece].conditionEffectObj.SetActive(true);
			// Stop, Clear, then Play restarts the new instance from an empty particle state,
			// whatever the prefab's own start settings.
			this.pzl[_piece].conditionEffectObj.particleSystem.Stop();
			this.pzl[_piece].conditionEffectObj.particleSystem.Clear();
			this.pzl[_piece].conditionEffectObj.particleSystem.Play();
		}
		this.pzl[_piece].conditionType = gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_FREEZE;
		// transFreezeCondition compares this user id with the turn's user and reads the attribute
		// to choose the colour the piece turns into.
		this.pzl[_piece].m_freezeUserId = _userId;
		this.pzl[_piece].m_freezeAttribute = _attribute;
		this.pzl[_piece].changeDefaultSprite();
	}

	/// <summary>
	/// On INIT, runs the freeze and whirlwind conversions for this player. If anything converted,
	/// it waits about one second in TRANS so the effects can play; otherwise it goes straight to
	/// END. It returns true only from END, so the caller gets true one call after END is reached.
	/// </summary>
	private bool playerPieceFreezeTransMain(ref battlePlayerData _battlePlayer)
	{
		bool result = false;
		switch (this.m_seqPlayerPieceFreezeTrans)
		{
		case battleMain._SEQ_PLAYER_PIECE_FREEZE_TRANS.INIT:
			// Both the freeze pass and the whirlwind pass always run on this call.
			if (this.transFreezeCondition(_battlePlayer.playerUserId) | this.transWhirlWindCondition(_battlePlayer.playerUserId))
			{
				this.m_playerPieceFreezeTransWait = 1f;
				this.m_seqPlayerPieceFreezeTrans = battleMain._SEQ_PLAYER_PIECE_FREEZE_TRANS.TRANS;
			}
			else
			{
				this.m_seqPlayerPieceFreezeTrans = battleMain._SEQ_PLAYER_PIECE_FREEZE_TRANS.END;
			}
			break;
		case battleMain._SEQ_PLAYER_PIECE_FREEZE_TRANS.TRANS:
			// The check comes before the subtraction, so the state switches on the first call
			// after the wait has dropped to zero or below. The decrement still runs on that call.
			if (this.m_playerPieceFreezeTransWait <= 0f)
			{
				this.m_seqPlayerPieceFreezeTrans = battleMain._SEQ_PLAYER_PIECE_FREEZE_TRANS.END;
			}
			this.m_playerPieceFreezeTransWait -= Time.deltaTime;
			break;
		case battleMain._SEQ_PLAYER_PIECE_FREEZE_TRANS.END:
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Scans every square for frozen pieces owned by _turnUserId, skipping empty squares, broken
	/// spaces and enemy cores. Each match plays the end effect if its prefab exists, loses its
	/// piece object, is refreshed and recoloured to the egg type of its stored attribute. Returns
	/// true if at least one piece converted.
	/// </summary>
	private bool transFreezeCondition(int _turnUserId)
	{
		bool result = false;
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece != -1)
				{
					if (!this.checkBrokenSpace(piece))
					{
						if (!this.checkEnemyCore(this.pzl[piece].type, true))
						{
							if (this.pzl[piece].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_FREEZE)
							{
								if (this.pzl[piece].m_freezeUserId == _turnUserId)
								{
									// The stored attribute is cast back to the monster attribute
									// enum to choose the new piece type.
									gb2Puzzle._PZL_TYPE pieceType = this.getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)this.pzl[piece].m_freezeAttribute);
									if (this.pieceFreezeEndEffectPrefab != null)
									{
										this.loadEffectDataParticle(this.pieceFreezeEndEffectPrefab, this.pzl[piece].getWorldPos().x, this.pzl[piece].getWorldPos().y, 2f, false);
									}
									this.deletePieceObject(piece);
									this.pzl[piece].statusRefresh();
									this.changePuzzleColor(piece, pieceType, false);
									result = true;
								}
							}
						}
					}
				}
			}
			// This check sits inside the column loop, and result stays true once set. The sound is
			// therefore requested after the column with the first conversion and after every later
			// column, for example four times on a six-column board if that column is index 2.
			if (result)
			{
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
			}
		}
		return result;
	}

	/// <summary>
	/// Same scan as transFreezeCondition but for whirlwind pieces. It always plays the
	/// colour-change effect data instead of an optional prefab. It shares m_freezeUserId and
	/// m_freezeAttribute, which setPieceWhirlWindCondition fills.
	/// </summary>
	private bool transWhirlWindCondition(int _turnUserId)
	{
		bool result = false;
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece != -1)
				{
					if (!this.checkBrokenSpace(piece))
					{
						if (!this.checkEnemyCore(this.pzl[piece].type, true))
						{
							if (this.pzl[piece].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_WHIRLWIND)
							{
								if (this.pzl[piece].m_freezeUserId == _turnUserId)
								{
									gb2Puzzle._PZL_TYPE pieceType = this.getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)this.pzl[piece].m_freezeAttribute);
									this.setEffectDataParticle(this.pieceChangeColorEffectData, this.pzl[piece].getWorldPos().x, this.pzl[piece].getWorldPos().y, 2f);
									this.deletePieceObject(piece);
									this.pzl[piece].statusRefresh();
									this.changePuzzleColor(piece, pieceType, false);
									result = true;
								}
							}
						}
					}
				}
			}
			if (result)
			{
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3);
			}
		}
		return result;
	}

	/// <summary>
	/// Applies the darkness stock one player has built up. With no stock it clears
	/// m_weaponDarknessPieceUsed, refreshes the floor background and ends. Otherwise it loads and
	/// plays a full-screen effect, waits for it to finish, then darkens pieces. If loading fails or
	/// throws, the effect is skipped but the darkness is still applied.
	/// </summary>
	private bool playerPieceDarknessMain(ref battlePlayerData _battlePlayer)
	{
		bool result = false;
		switch (this.m_seqPlayerPieceDarkness)
		{
		case battleMain._SEQ_PLAYER_PIECE_DARKNESS.INIT:

			if (_battlePlayer.getStockPieceDarkness() > 0)
			{
				this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.EFFECT_LOAD_INIT;
			}
			else
			{
				this.m_weaponDarknessPieceUsed = false;
				this.updatePuzzleFloorBgDarkness();
				this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.END;
			}
			break;

		case battleMain._SEQ_PLAYER_PIECE_DARKNESS.EFFECT_LOAD_INIT:

			// The state moves to EFFECT_LOAD before the async request. No case handles
			// EFFECT_LOAD, so later calls return false until the load callback sets the next
			// state.
			this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.EFFECT_LOAD;

			// The key serves both as the last part of the asset path and as the asset name.
			string effectKey = "Weapon_Dark002";

			AssetManager.LoadGameObjectAsync("Quest/effect/" + effectKey, effectKey, typeof(GameObject), delegate(UnityEngine.Object obj)
			{
				if (obj != null)
				{
					try
					{
						this.m_pieceDarknessEffectObject = (UnityEngine.Object.Instantiate(obj) as GameObject);
						this.m_pieceDarknessEffectObject.transform.parent = this.unitSkillEffectParent.transform;
						Util.SetX(this.m_pieceDarknessEffectObject.transform, this.centerPanel.transform.position.x);
						Util.SetY(this.m_pieceDarknessEffectObject.transform, this.centerPanel.transform.position.y);
						this.m_pieceDarknessEffectObject.SetActive(true);
						this.m_pieceDarknessEffectObject.particleSystem.Stop();
						this.m_pieceDarknessEffectObject.particleSystem.Clear();
						this.m_pieceDarknessEffectObject.particleSystem.Play();
					
						GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_DARK_02, false, false, 3);
						this.skillEffectBgObject.SetActive(true);
				
						this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.EFFECT;
					}
					catch
					{
						// If anything inside the try throws, a partly set-up effect object is
						// destroyed and play moves straight to applying the darkness.
						this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.CHANGE_DARKNESS;
						if (this.m_pieceDarknessEffectObject != null)
						{
							UnityEngine.Object.Destroy(this.m_pieceDarknessEffectObject);
							this.m_pieceDarknessEffectObject = null;
						}
					}
				}
				else
				{
					this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.CHANGE_DARKNESS;
				}
			}, true, null, null, false, true, null);
			break;

		case battleMain._SEQ_PLAYER_PIECE_DARKNESS.EFFECT:

			// Waits until the particle system stops playing. The object is destroyed two seconds
			// later rather than at once.
			if (this.m_pieceDarknessEffectObject != null)
			{
				if (!this.m_pieceDarknessEffectObject.particleSystem.isPlaying)
				{
					this.skillEffectBgObject.SetActive(false);
					UnityEngine.Object.Destroy(this.m_pieceDarknessEffectObject, 2f);
					this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.CHANGE_DARKNESS;
				}
			}
			else
			{
				this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.CHANGE_DARKNESS;
			}
			break;

		case battleMain._SEQ_PLAYER_PIECE_DARKNESS.CHANGE_DARKNESS:
	 
			// The stock is read before it is cleared; clearing first would darken zero pieces.
			this.setPieceDarkness(_battlePlayer.getStockPieceDarkness());
			_battlePlayer.clearStockPieceDarkness();
			this.updatePuzzleFloorBgDarkness();
			this.m_seqPlayerPieceDarkness = battleMain._SEQ_PLAYER_PIECE_DARKNESS.END;
			break;

		case battleMain._SEQ_PLAYER_PIECE_DARKNESS.END:
			result = true;
			break;

		}

		return result;
	}

	/// <summary>
	/// Collects every occupied square that is not a broken space or enemy core, then picks _num
	/// distinct pieces at random. Each pick is removed from the list so no piece is chosen twice.
	/// If _num is larger than the number of candidates, every candidate is darkened; for example,
	/// _num 5 with 3 candidates darkens all 3.
	/// </summary>
	private void setPieceDarkness(int _num)
	{
		List<int> candidates = new List<int>();
		candidates.Clear();
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece != -1)
				{
					if (!this.checkBrokenSpace(piece))
					{
						if (!this.checkEnemyCore(this.pzl[piece].type, true))
						{
							candidates.Add(piece);
						}
					}
				}
			}
		}
		for (int k = 0; k < _num; k++)
		{
			if (candidates.Count <= 0)
			{
				break;
			}
			int index = this.random(0, candidates.Count);
			int chosenPiece = candidates[index];
			if (chosenPiece != -1)
			{
				this.pzl[chosenPiece].setDarkness();
				candidates.RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// Calls refreshDarkness on every occupied square. Unlike setPieceDarkness, it does not skip
	/// broken spaces or enemy cores.
	/// </summary>
	private void refreshPieceDarkness()
	{
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				int piece = this.pzlMas[i][j].pzl;
				if (piece != -1)
				{
					this.pzl[piece].refreshDarkness();
				}
			}
		}
	}

	/// <summary>
	/// On INIT, heals from the collected heal-floor points. If any unit was healed, it waits half a
	/// second before END; otherwise it ends at once. It returns true only from END.
	/// </summary>
	private bool playerHealBoardRecoverMain(ref battlePlayerData _battlePlayer)
	{
		bool result = false;
		switch (this.m_seqPlayerHealBoardRecover)
		{
		case battleMain._SEQ_PLAYER_HEAL_BOARD_RECOVER.INIT:
			if (this.healPlayerUnitForHealBoard())
			{
				this.m_playerHealBoardRecoverWait = 0.5f;
				this.m_seqPlayerHealBoardRecover = battleMain._SEQ_PLAYER_HEAL_BOARD_RECOVER.WAIT;
			}
			else
			{
				this.m_seqPlayerHealBoardRecover = battleMain._SEQ_PLAYER_HEAL_BOARD_RECOVER.END;
			}
			break;
		case battleMain._SEQ_PLAYER_HEAL_BOARD_RECOVER.WAIT:
			if (this.m_playerHealBoardRecoverWait <= 0f)
			{
				this.m_seqPlayerHealBoardRecover = battleMain._SEQ_PLAYER_HEAL_BOARD_RECOVER.END;
			}
			this.m_playerHealBoardRecoverWait -= Time.deltaTime;
			break;
		case battleMain._SEQ_PLAYER_HEAL_BOARD_RECOVER.END:
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Adds a heal entry to square (_x, _y); a coordinate of -1 is ignored. If the same user
	/// already owns the floor, the entry is stacked and the visual is kept. If another user owns
	/// it, all old entries are dropped and ownership moves to the new user. An empty square becomes
	/// a heal floor. The floor object is rebuilt only when ownership changes or the floor is new.
	/// </summary>
	private void setHealBoard(int _x, int _y, int _healTurn, int _healPoint, int _healUserId, bool _player)
	{
		bool rebuildVisual = false;
		if (_x == -1 || _y == -1)
		{
			return;
		}
		if (this.pzlMas[_x][_y].heal)
		{
			if (this.pzlMas[_x][_y].healUserId == _healUserId)
			{
				battleMain.PuzzleMasParam entry = new battleMain.PuzzleMasParam();
				entry.point = _healPoint;

                entry.turn = _healTurn;

				this.pzlMas[_x][_y].healParam.Add(entry);
			}
			else
			{
				this.pzlMas[_x][_y].healParam.Clear();
				battleMain.PuzzleMasParam entry = new battleMain.PuzzleMasParam();
				entry.point = _healPoint;
                entry.turn = _healTurn;
				this.pzlMas[_x][_y].healParam.Add(entry);
				this.pzlMas[_x][_y].healUserId = _healUserId;
				rebuildVisual = true;
			}
		}
		else
		{
			battleMain.PuzzleMasParam entry = new battleMain.PuzzleMasParam();
			entry.point = _healPoint;

			entry.turn = _healTurn;
			this.pzlMas[_x][_y].healParam.Add(entry);
			this.pzlMas[_x][_y].healUserId = _healUserId;
			this.pzlMas[_x][_y].heal = true;
			rebuildVisual = true;
		}
		if (rebuildVisual)
		{
			if (this.pzlMas[_x][_y].healObj != null)
			{
				UnityEngine.Object.Destroy(this.pzlMas[_x][_y].healObj);
				this.pzlMas[_x][_y].healObj = null;
			}
			// Both prefabs must exist, even though only one is used. Without them the square keeps
			// its heal data but shows no object.
			if (this.pieceHealFloorPrefab != null && this.pieceHealFloorEnemyPrefab != null)
			{
				if (_player)
				{
					this.pzlMas[_x][_y].healObj = (UnityEngine.Object.Instantiate(this.pieceHealFloorPrefab) as GameObject);
				}
				else
				{
					this.pzlMas[_x][_y].healObj = (UnityEngine.Object.Instantiate(this.pieceHealFloorEnemyPrefab) as GameObject);
				}
				// The floor object is parented to the square's background at its local origin and
				// scale 1, so it moves with the square.
				this.pzlMas[_x][_y].healObj.transform.parent = this.pzlMas[_x][_y].bgObj.transform;
				this.pzlMas[_x][_y].healObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				this.pzlMas[_x][_y].healObj.transform.localScale = new Vector3(1f, 1f, 1f);
				this.pzlMas[_x][_y].healObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Runs when a piece on this square is cleared. Stacked entries are not added together: only
	/// the largest point counts, so entries of 30 and 50 give 50. Because the maximum starts at
	/// zero, entries of zero or below add nothing. The points go to the player who owns the floor;
	/// the enemy player can collect only in PvP.
	/// </summary>
	private void setDeletePieceHealBoardPoint(int _x, int _y)
	{
		int maxPoint = 0;
		if (_x == -1 || _y == -1)
		{
			return;
		}
		if (!this.pzlMas[_x][_y].heal)
		{
			return;
		}
		for (int i = 0; i < this.pzlMas[_x][_y].healParam.Count; i++)
		{
			if (this.pzlMas[_x][_y].healParam[i].point > maxPoint)
			{
				maxPoint = this.pzlMas[_x][_y].healParam[i].point;
			}
		}
		if (this.BattlePlayer.playerUserId == this.pzlMas[_x][_y].healUserId)
		{
			this.BattlePlayer.addHealBoardPoint(maxPoint);
		}
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP && this.BattleEnemyPlayer.playerUserId == this.pzlMas[_x][_y].healUserId)
		{
			this.BattleEnemyPlayer.addHealBoardPoint(maxPoint);
		}
		if (this.pieceHealFloorEffectPrefab != null)
		{
			this.loadEffectDataParticle(this.pieceHealFloorEffectPrefab, this.pzlMas[_x][_y].bgObj.transform.position.x, this.pzlMas[_x][_y].bgObj.transform.position.y, 1.5f, false);
		}
	}

	/// <summary>
	/// Every living unit gets the full collected amount, not a share; 50 points with three living
	/// units means three recover calls of 50 each. Each side's total is cleared even if no unit
	/// could be healed, so points never carry over. Returns true if any unit was healed.
	/// </summary>
	private bool healPlayerUnitForHealBoard()
	{
		bool result = false;
		int healBoardPoint = 0;
		healBoardPoint = this.BattlePlayer.getHealBoardPoint();

		if (healBoardPoint > 0)
		{
			for (int i = 0; i < this.BattlePlayer.unitData.Length; i++)
			{
				if (!this.BattlePlayer.unitData[i].checkDead())
				{
					// Living units are checked on BattlePlayer, but the recover call is passed
					// turnBattlePlayer.
					this.unitActionSkillRecover(ref this.turnBattlePlayer, i, healBoardPoint, true, false);
					result = true;
				}
			}
		}
		this.BattlePlayer.clearHealBoardPoint();
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
		{
			healBoardPoint = this.BattleEnemyPlayer.getHealBoardPoint();
			if (healBoardPoint > 0)
			{
				for (int j = 0; j < this.BattleEnemyPlayer.unitData.Length; j++)
				{
					if (!this.BattleEnemyPlayer.unitData[j].checkDead())
					{
						this.unitActionSkillRecover(ref this.turnBattleEnemyPlayer, j, healBoardPoint, true, false);
						result = true;
					}
				}
			}
			this.BattleEnemyPlayer.clearHealBoardPoint();
		}
		if (result)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE, false, false, 3);
		}
		return result;
	}

	/// <summary>
	/// Counts down the _turnUserId player's heal entries on every square and removes floors that
	/// have no entries left. deleteHealBoard also runs on squares that never had a floor, where it
	/// only resets their fields.
	/// </summary>
	private void reduceTurnHealBoard(int _turnUserId)
	{
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				this.reduceTurnHealBoardParamList(i, j, _turnUserId);
                if (this.pzlMas[i][j].healParam.Count <= 0)
				{
					this.deleteHealBoard(i, j);
				}
			}
		}
	}

	private void reduceTurnHealBoardParamList(int _x, int _y, int _turnUserId)
	{
		if (!this.pzlMas[_x][_y].heal)
		{
			return;
		}
        // Walking the list backwards lets RemoveAt drop an entry without skipping the next one.
        for (int i = this.pzlMas[_x][_y].healParam.Count - 1; i >= 0; i--)
		{
			// Only the floor owner's turn uses up entries. On other players' turns the loop
			// changes nothing.
			if (this.pzlMas[_x][_y].healUserId == _turnUserId)
			{
				// The entry is read, changed and written back. If PuzzleMasParam is a struct, the
				// list indexer returns a copy, so changing it in place would be lost. An entry
				// with turn 1 reaches 0 here and is removed.
				battleMain.PuzzleMasParam value = this.pzlMas[_x][_y].healParam[i];
				value.turn--;
                this.pzlMas[_x][_y].healParam[i] = value;
				if (this.pzlMas[_x][_y].healParam[i].turn <= 0)
				{
					this.pzlMas[_x][_y].healParam.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// Discards collected heal points without healing, for the enemy player only in PvP.
	/// </summary>
	private void clearPlayerHealBoardPoint()
	{
		this.BattlePlayer.clearHealBoardPoint();
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
		{
			this.BattleEnemyPlayer.clearHealBoardPoint();
		}
	}

	/// <summary>
	/// Puts the square back to having no heal floor: entries, owner id and flag are cleared and the
	/// visual is destroyed.
	/// </summary>
	private void deleteHealBoard(int _x, int _y)
	{
        this.pzlMas[_x][_y].healParam.Clear();
		this.pzlMas[_x][_y].healUserId = 0;
		this.pzlMas[_x][_y].heal = false;
		if (this.pzlMas[_x][_y].healObj != null)
		{
			UnityEngine.Object.Destroy(this.pzlMas[_x][_y].healObj);
			this.pzlMas[_x][_y].healObj = null;
		}
	}

	/// <summary>
	/// Only shows or hides existing floor objects. The heal data is not touched.
	/// </summary>
	private void changeDispHealBoard(bool _active)
	{
		for (int i = 0; i < FIELD_WIDTH; i++)
		{
			for (int j = 0; j < FIELD_HEIGHT; j++)
			{
				if (this.pzlMas[i][j].heal)
				{
					if (!(this.pzlMas[i][j].healObj == null))
					{
						this.pzlMas[i][j].healObj.SetActive(_active);
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the heal-floor effect over each living unit of every side whose weapon heal flag is
	/// set, then clears that flag so the effect plays once. If the prefab is missing, it returns
	/// before clearing any flags.
	/// </summary>
	private void healBoardUnitEffect()
	{
		bool playedAny = false;
		if (this.pieceHealFloorEffectPrefab == null)
		{
			return;
		}
		if (this.BattlePlayer.m_weaponHealEffectFlag)
		{
			for (int i = 0; i < this.BattlePlayer.unitData.Length; i++)
			{
				if (!this.BattlePlayer.unitData[i].checkDead())
				{
					this.loadEffectDataParticle(this.pieceHealFloorEffectPrefab, this.BattlePlayer.unitData[i].getWorldPos().x, this.BattlePlayer.unitData[i].getWorldPos().y, 1.5f, false);
				}
			}
			this.BattlePlayer.m_weaponHealEffectFlag = false;
			playedAny = true;
		}
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP && this.BattleEnemyPlayer.m_weaponHealEffectFlag)
		{
			for (int j = 0; j < this.BattleEnemyPlayer.unitData.Length; j++)
			{
				if (!this.BattleEnemyPlayer.unitData[j].checkDead())
				{
					this.loadEffectDataParticle(this.pieceHealFloorEffectPrefab, this.BattleEnemyPlayer.unitData[j].getWorldPos().x, this.BattleEnemyPlayer.unitData[j].getWorldPos().y, 1.5f, false);
				}
			}
			this.BattleEnemyPlayer.m_weaponHealEffectFlag = false;
			playedAny = true;
		}
		if (playedAny)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEAPON_PIECE_FLOOR_HEAL_ACTIVE_EFFECT, false, false, 3);
		}
	}

	/// <summary>
	/// Credits a cleared piece to each living unit that can act. Matching the main attribute or
	/// ability sub-attribute counts as attack and weapon slash progress; matching the sub-attribute
	/// counts as sub-attack. One piece can add to both counts, and units that match nothing get
	/// anotherAttackPzl. Returns true if any unit matched.
	/// </summary>
	private bool setPlayerUnitPieceCharge(ref battlePlayerData _battlePlayer, int _pieceIndex, float _effectPosX, float _effectPosY)
	{
		bool result = false;
		for (int i = 0; i < _battlePlayer.unitData.Length; i++)
		{
			if (!_battlePlayer.unitData[i].checkDead())
			{
				if (!_battlePlayer.unitData[i].checkActionImpossible())
				{
					if (this.equalAttribute(this.pzl[_pieceIndex].type, _battlePlayer.unitData[i].attribute) || this.equalAttribute(this.pzl[_pieceIndex].type, _battlePlayer.unitData[i].subAttribute) || this.equalAttribute(this.pzl[_pieceIndex].type, _battlePlayer.unitData[i].skillData.abilitySubAttribute))
					{
						if (this.equalAttribute(this.pzl[_pieceIndex].type, _battlePlayer.unitData[i].attribute) || this.equalAttribute(this.pzl[_pieceIndex].type, _battlePlayer.unitData[i].skillData.abilitySubAttribute))
						{
							_battlePlayer.unitData[i].attackPzl++;
							_battlePlayer.unitData[i].totalAttackPiece++;
							_battlePlayer.unitData[i].equipWeaponData.addWeaponSlashPiece(1);
						}
						if (this.equalAttribute(this.pzl[_pieceIndex].type, _battlePlayer.unitData[i].subAttribute))
						{
							_battlePlayer.unitData[i].subAttackPzl++;
							_battlePlayer.unitData[i].totalSubAttackPiece++;
						}
						// The skill count update is passed turnBattlePlayer rather than the
						// _battlePlayer argument.
						this.updateSkillAddPieceNum(ref this.turnBattlePlayer, i);
						if (this.pieceChargeEffectNum > 0)
						{
							// The size of the energy ball follows the match size: up to 4 is
							// small, 5 or 6 is medium, 7 or more is large.
							if (_battlePlayer.pzlMatch <= 4)
							{
								base.StartCoroutine(this.setAttackChargeEffect(0.2f, this.energyBallSmallEffectData, _effectPosX, _effectPosY, i, this.pzl[_pieceIndex].type));
							}
							else if (_battlePlayer.pzlMatch <= 6)
							{
								base.StartCoroutine(this.setAttackChargeEffect(0.2f, this.energyBallMediumEffectData, _effectPosX, _effectPosY, i, this.pzl[_pieceIndex].type));
							}
							else
							{
								base.StartCoroutine(this.setAttackChargeEffect(0.2f, this.energyBallLargeEffectData, _effectPosX, _effectPosY, i, this.pzl[_pieceIndex].type));
							}
						}
						result = true;
					}
					else
					{
						_battlePlayer.unitData[i].anotherAttackPzl++;
					}
				}
			}
		}
		// The effect budget goes down once per call, whether or not an effect started, so effects
		// stop after pieceChargeEffectNum calls.
		this.pieceChargeEffectNum--;
		return result;
	}

	/// <summary>
	/// Sets up the whirlwind state the same way as setPieceFreezeCondition, with a few differences.
	/// It plays no burst, picks the player or enemy look from _player, needs both prefabs to attach
	/// any effect, and also stores _point as conditionPoint.
	/// </summary>
	private void setPieceWhirlWindCondition(int _piece, int _point, int _attribute, int _userId, bool _player)
	{
		if (_piece == -1)
		{
			return;
		}
		if (this.pzl[_piece].conditionEffectObj != null)
		{
			UnityEngine.Object.Destroy(this.pzl[_piece].conditionEffectObj);
			this.pzl[_piece].conditionEffectObj = null;
		}
		if (this.pieceWhirlWindEffectPrefab != null && this.pieceWhirlWindEnemyEffectPrefab != null)
		{
			if (_player)
			{
				this.pzl[_piece].conditionEffectObj = (UnityEngine.Object.Instantiate(this.pieceWhirlWindEffectPrefab) as GameObject);
			}
			else
			{
				this.pzl[_piece].conditionEffectObj = (UnityEngine.Object.Instantiate(this.pieceWhirlWindEnemyEffectPrefab) as GameObject);
			}
            this.pzl[_piece].conditionEffectObj.transform.parent = this.puzzleDeleteEffectRoot.transform;
			Util.SetX(this.pzl[_piece].conditionEffectObj.transform, this.pzl[_piece].getWorldPos().x);
			Util.SetY(this.pzl[_piece].conditionEffectObj.transform, this.pzl[_piece].getWorldPos().y);
			this.pzl[_piece].conditionBasePositionY = this.pzl[_piece].conditionEffectObj.transform.position.y;
			this.pzl[_piece].conditionEffectObj.SetActive(true);
			this.pzl[_piece].conditionEffectObj.particleSystem.Stop();
			this.pzl[_piece].conditionEffectObj.particleSystem.Clear();
			this.pzl[_piece].conditionEffectObj.particleSystem.Play();
		}
		this.pzl[_piece].conditionType = gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_WHIRLWIND;
		this.pzl[_piece].conditionPoint = _point;
		this.pzl[_piece].m_freezeUserId = _userId;
		this.pzl[_piece].m_freezeAttribute = _attribute;
		this.pzl[_piece].changeDefaultSprite();
	}

	/// <summary>
	/// Looked up again from the championship data manager on every access. It can be null, which
	/// the time properties below handle.
	/// </summary>
	protected ChampionshipScheduleInfo ScheduleInfo
	{
		get
		{
			return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(APIAccessForChampionship.ManagementKey.SCHEDULE, null);
		}
	}

	private ChampionshipMatchStatus MatchStatus
	{

		get
		{
            return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipMatchStatus>(APIAccessForChampionship.ManagementKey.MATCH_STATUS, null);
		}
	}

	/// <summary>
	/// Seconds left in the current match, or 0 when there is no schedule. The getter performs the
	/// schedule lookup twice.
	/// </summary>
	private double CloseTime
	{
		get
		{
			if (this.ScheduleInfo == null)
			{
				return 0.0;
			}
			return this.ScheduleInfo.NowMatchRemainSec;
		}
	}

	/// <summary>
	/// Seconds left until the current match's cutoff, or 0 when there is no schedule.
	/// </summary>
	private double CutOffTime
	{
		get
		{
			if (this.ScheduleInfo == null)
			{
				return 0.0;
			}
			return this.ScheduleInfo.NowMatchCutoffRemainSec;
		}
	}
}
