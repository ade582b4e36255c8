/*
 * These battleMain members run the swap ("trans") tutorial steps as small state machines. Each
 * ...Main method moves its own sequence field forward on each call and returns true only when that
 * field is already at END. The description steps call closeUintSkillInfo, show the tutorial
 * overlay board for one pattern and switch off puzzleDeleteEffectRoot. They then wait until the
 * overlay's OnTap callback turns the root back on and moves the sequence on.
 * setTutorialTransSelectInfo sets up the guided swap (cursors, piece covers, skill panel), and
 * tutorialTransSkillMain shows a follow-up text for five seconds.
 */
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	// =============================================
	// Private.
	// =============================================
	private bool tutorialTransStartMain()
	{
		// Stays false on every call except one made while the sequence is already at END, so a
		// caller sees true one call after OnTap or the timer sets END.
		bool endFlag = false;

		switch (m_seqTutorialTransStart)
		{
			case _SUB_SEQ_TUTORIAL_TRANS_START.INIT:
			{
				// INIT only moves to DESCRIPTION_INIT, so the overlay is built on the second call,
				// not the first.
				m_seqTutorialTransStart = _SUB_SEQ_TUTORIAL_TRANS_START.DESCRIPTION_INIT;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_START.DESCRIPTION_INIT:
			{
				// チュートリアルアイコン説明画面を抜ける.
				closeUintSkillInfo();

				var dialog = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				dialog.HideCursors();
				dialog.HideBoard(true);
				dialog.ShowCommonBoardForBattle(TutorialOverlayManager.BATTLE_PATTERN.PATTERN_16);
				// This callback runs later, when the board is tapped. It re-enables the
				// delete-effect root and sets END, and the next call then returns true.
				dialog.OnTap = () => {
					dialog.HideBoard(true);

					// ドロップ開始.
					if(puzzleDeleteEffectRoot != null)
					{
						puzzleDeleteEffectRoot.SetActive(true);
					}

					m_seqTutorialTransStart = _SUB_SEQ_TUTORIAL_TRANS_START.END;
				};

				// The delete-effect root stays off while the board is up, and it is null-checked
				// here and in the callback.
				if(puzzleDeleteEffectRoot != null)
				{
					puzzleDeleteEffectRoot.SetActive(false);
				}

				// DESCRIPTION does nothing, so this state is left only through OnTap and the setup
				// above runs once.
				m_seqTutorialTransStart = _SUB_SEQ_TUTORIAL_TRANS_START.DESCRIPTION;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_START.DESCRIPTION:
			{
				// 待機.
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_START.END:
			{
				endFlag = true;
			}
			break;
		}

		return endFlag;
	}

	/*!
	 * チュートリアルガイドの入れ替わり情報を設定する.
	 */
	private void setTutorialTransSelectInfo()
	{
		// This must run before selectPieceList[0] is read, and only that first entry drives the
		// cursors.
		tutorialController.setTransSelectPieceList();

		int basePiecePosX	   = tutorialController.selectPieceList[0].selectPieceX;
		int basePiecePosY	   = tutorialController.selectPieceList[0].selectPieceY;
		int exchangePiecePosX = tutorialController.selectPieceList[0].targetPieceX;
		int exchangePiecePosY = tutorialController.selectPieceList[0].targetPieceY;

		// pzlMas maps a board cell [x][y] to a piece number, which then indexes pzl to get the
		// piece's local position.
		int basePieceNo = pzlMas[basePiecePosX][basePiecePosY].pzl;
		int exchangePieceNo = pzlMas[exchangePiecePosX][exchangePiecePosY].pzl;

		// The main cursor moves from the base piece to the exchange piece, both points set 90
		// units below the piece, with frame timings taken from fpsController.
		tutorialController.setTutorialCursorAnime(pzl[basePieceNo].getLocalPos().x, pzl[basePieceNo].getLocalPos().y - 90.0f,
												  				pzl[exchangePieceNo].getLocalPos().x, pzl[exchangePieceNo].getLocalPos().y - 90.0f,
												  				0.0f, fpsController.m_puzzleTutorialPieceMoveFrame,
												  				fpsController.m_puzzleTutorialPieceMoveStartFrame, fpsController.m_puzzleTutorialPieceMoveEndFrame, false
												  				);

		// Cursor over the exchange piece, animated from 80 to 60 units above it; the next call
		// does the same over the base piece.
		tutorialController.setTutorialPieceCursorAnime(pzl[exchangePieceNo].getLocalPos().x, pzl[exchangePieceNo].getLocalPos().y + 80.0f,
												       			   pzl[exchangePieceNo].getLocalPos().x, pzl[exchangePieceNo].getLocalPos().y + 60.0f,
												       			   180.0f, fpsController.m_puzzleTutorialPieceMoveCursorFrame);

		tutorialController.setTutorialPieceCursor2Anime(pzl[basePieceNo].getLocalPos().x, pzl[basePieceNo].getLocalPos().y + 80.0f,
												       			    pzl[basePieceNo].getLocalPos().x, pzl[basePieceNo].getLocalPos().y + 60.0f,
												       				180.0f, fpsController.m_puzzleTutorialPieceMoveCursorFrame);

		tutorialController.pieceSelectLimitFlag = true;

		// ピースセットのカバーを設定する.
		for(int m = 0; m < tutorialPieceCoverSprite.Length; m++)
		{
			// Cell (0,0) is the fallback for any cover index of 5 or more. Indices 0–4 map to
			// (4,4),(3,3),(4,3),(5,3),(4,2), a plus shape centred on (4,3).
			int pieceSetStartPosX = 0;
			int pieceSetStartPosY = 0;

			if(m == 0)
			{
				pieceSetStartPosX = 4;
				pieceSetStartPosY = 4;
			}else
			if(m == 1)
			{
				pieceSetStartPosX = 3;
				pieceSetStartPosY = 3;
			}else
			if(m == 2)
			{
				pieceSetStartPosX = 4;
				pieceSetStartPosY = 3;
			}else
			if(m == 3)
			{
				pieceSetStartPosX = 5;
				pieceSetStartPosY = 3;
			}else
			if(m == 4)
			{
				pieceSetStartPosX = 4;
				pieceSetStartPosY = 2;
			}

			// Each cover sits on its cell's stored x/y, shifted +0.5 in x and -2.0 in y.
			tutorialPieceCoverSprite[m].transform.localPosition = new Vector3(pzlMas[pieceSetStartPosX][pieceSetStartPosY].x + 0.5f,
			                                                                  pzlMas[pieceSetStartPosX][pieceSetStartPosY].y-2.0f,
																					  0.0f);

			// Every cover gets the same green tint with alpha argument 128.
			tutorialPieceCoverSprite[m].color = Util.convertColor(0, 255, 0, 128);
		}

		// ピースセットのカバー表示.
		tutorialPieceCoverObject.SetActive(true);

		// スキルアイコン部分の情報を設定する.
		GameObject skillIconObject = tutorialSkillDescriptionObject.transform.FindChild("Skill").gameObject;

		// スキルアイコン.
		actionSkillMasterData iconActionSkillData = BattlePlayer.unitData[tutorialController.tutorialForceSelectSkillUnitIndex].skillData.getIconActionSKillData();

		// When the unit has no icon action skill, the pattern icon texture is left as it was.
		if(iconActionSkillData != null)
		{
			GameObject SkillPatternIcon = skillIconObject.transform.FindChild("SkillPatternIcon").gameObject;
			MonsterManager.SetSkillPatternIconTexture(iconActionSkillData.SkillID, SkillPatternIcon.GetComponent<UITexture>());
		}

		GameObject tutorialDescriptionDownObject = tutorialSkillDescriptionObject.transform.FindChild("Down").gameObject;
		// Only the "Down" child's x is changed, lining it up with the skill icon background of the
		// same forced-select unit used above.
		Util.SetX(tutorialDescriptionDownObject.transform, BattlePlayer.unitData[tutorialController.tutorialForceSelectSkillUnitIndex].skillIconBgObj.transform.position.x);

		GameObject tutorialDescriptionTextObject2 = tutorialSkillDescriptionObject.transform.FindChild("Text").gameObject;
		UILabel tutorialDescriptionTextletter2 = tutorialDescriptionTextObject2.GetComponent<UILabel>();
		// The "Text" label gets S04 here; tutorialTransSkillMain later hides it and shows "Text2".
		tutorialDescriptionTextletter2.text = UIManager.LocalizeKey("BATTLE_TRANSTUTO_S04");

		tutorialSkillDescriptionObject.SetActive(true);

		// This flag is raised last, after the covers and skill panel are already active.
		tutorialController.pieceCoverGrowFlag = true;
	}

	private bool tutorialTransSkillMain()
	{
		bool endFlag = false;

		switch (m_seqTutorialTransSkill)
		{
			case _SUB_SEQ_TUTORIAL_TRANS_SKILL.INIT:
			{
				// The skill icon and its effect are hidden so only the new description text stays
				// on the panel.
				GameObject skillIcon = tutorialSkillDescriptionObject.transform.FindChild("Skill").gameObject;
				skillIcon.SetActive(false);

				tutorialSkillIconEffect.SetActive(false);

				GameObject tutorialDescriptionTextObject = tutorialSkillDescriptionObject.transform.FindChild("Text").gameObject;

				GameObject tutorialDescriptionTextObject2 = tutorialSkillDescriptionObject.transform.FindChild("Text2").gameObject;
				UILabel tutorialDescriptionTextletter2 = tutorialDescriptionTextObject2.GetComponent<UILabel>();
				tutorialDescriptionTextletter2.text = UIManager.LocalizeKey("BATTLE_TRANSTUTO_S05");

				tutorialDescriptionTextObject.SetActive(false);
				tutorialDescriptionTextObject2.SetActive(true);
				tutorialSkillDescriptionObject.SetActive(true);

				// A five-second countdown measured with Time.deltaTime.
				m_tutorialTransSkillTime = 5.0f;

				m_seqTutorialTransSkill = _SUB_SEQ_TUTORIAL_TRANS_SKILL.TRANS_DESCRIPTION;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_SKILL.TRANS_DESCRIPTION:
			{
				// The check runs before the subtraction, so the panel closes on the first call
				// after the time has reached 0 or below. At 60 fps that is about 300 calls. END is
				// then reported on the following call.
				if(m_tutorialTransSkillTime <= 0.0f)
				{
					tutorialSkillDescriptionObject.SetActive(false);
					m_seqTutorialTransSkill = _SUB_SEQ_TUTORIAL_TRANS_SKILL.END;
				}

				// This still runs on the call that switches to END, and the extra subtraction has
				// no effect.
				m_tutorialTransSkillTime -= Time.deltaTime;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_SKILL.END:
			{
				endFlag = true;
			}
			break;
		}

		return endFlag;
	}

	/*!
	 * 1階　終了
	 */
	private bool tutorialTransFloor1EndMain()
	{
		// This works like tutorialTransStartMain, but shows board PATTERN_17 and uses its own
		// sequence field.
		bool endFlag = false;

		switch (m_seqTutorialTransFloor1End)
		{
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.INIT:
			{
				m_seqTutorialTransFloor1End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.DESCRIPTION_INIT;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.DESCRIPTION_INIT:
			{
				// チュートリアルアイコン説明画面を抜ける.
				closeUintSkillInfo();

				var dialog = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				dialog.HideCursors();
				dialog.HideBoard(true);
				dialog.ShowCommonBoardForBattle(TutorialOverlayManager.BATTLE_PATTERN.PATTERN_17);
				dialog.OnTap = () => {
					dialog.HideBoard(true);

					// ドロップ開始.
					if(puzzleDeleteEffectRoot != null)
					{
						puzzleDeleteEffectRoot.SetActive(true);
					}

					m_seqTutorialTransFloor1End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.END;
				};

				if(puzzleDeleteEffectRoot != null)
				{
					puzzleDeleteEffectRoot.SetActive(false);
				}

				m_seqTutorialTransFloor1End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.DESCRIPTION;
			}
			break;

			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.DESCRIPTION_INIT2:
			{
				// 待機.
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.DESCRIPTION:
			{
				// 待機.
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END.END:
			{
				endFlag = true;
			}
			break;
		}

		return endFlag;
	}

	/*!
	 * 2階　開始.
	 */
	private bool tutorialTransFloor2StartMain()
	{
		// This follows the same single-board flow with PATTERN_18, on the Floor2Start sequence.
		bool endFlag = false;

		switch (m_seqTutorialTransFloor2Start)
		{
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.INIT:
			{
				m_seqTutorialTransFloor2Start = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.DESCRIPTION_INIT;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.DESCRIPTION_INIT:
			{
				// チュートリアルアイコン説明画面を抜ける.
				closeUintSkillInfo();

				var dialog = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				dialog.HideCursors();
				dialog.HideBoard(true);
				dialog.ShowCommonBoardForBattle(TutorialOverlayManager.BATTLE_PATTERN.PATTERN_18);
				dialog.OnTap = () => {
					dialog.HideBoard(true);

					// ドロップ開始.
					if(puzzleDeleteEffectRoot != null)
					{
						puzzleDeleteEffectRoot.SetActive(true);
					}

					m_seqTutorialTransFloor2Start = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.END;
				};

				if(puzzleDeleteEffectRoot != null)
				{
					puzzleDeleteEffectRoot.SetActive(false);
				}

				m_seqTutorialTransFloor2Start = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.DESCRIPTION;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.DESCRIPTION:
			{
				// 待機.
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.END:
			{
				endFlag = true;
			}
			break;
		}

		return endFlag;
	}

	/*!
	 * 2階　終了.
	 */
	private bool tutorialTransFloor2EndMain()
	{
		// Unlike the others, this chains two boards (PATTERN_19, then PATTERN_20) before reaching
		// END.
		bool endFlag = false;

		switch (m_seqTutorialTransFloor2End)
		{
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.INIT:
			{
				m_seqTutorialTransFloor2End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.DESCRIPTION_INIT;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.DESCRIPTION_INIT:
			{
				// チュートリアルアイコン説明画面を抜ける.
				closeUintSkillInfo();

				var dialog = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				dialog.HideCursors();
				dialog.HideBoard(true);
				dialog.ShowCommonBoardForBattle(TutorialOverlayManager.BATTLE_PATTERN.PATTERN_19);
				// The first tap does not turn the delete-effect root back on. It moves to
				// DESCRIPTION_INIT2, where the next call shows the second board and replaces this
				// callback.
				dialog.OnTap = () => {
					dialog.HideBoard(true);

					m_seqTutorialTransFloor2End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.DESCRIPTION_INIT2;
				};

				if(puzzleDeleteEffectRoot != null)
				{
					puzzleDeleteEffectRoot.SetActive(false);
				}

				m_seqTutorialTransFloor2End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.DESCRIPTION;
			}
			break;

			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.DESCRIPTION:
			{
				// 待機.
			}
			break;

			// This is reached only through the first board's OnTap. It sets up the second board
			// the same way as the first.
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.DESCRIPTION_INIT2:
			{
				// チュートリアルアイコン説明画面を抜ける.
				closeUintSkillInfo();

				var dialog = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				dialog.HideCursors();
				dialog.HideBoard(true);
				dialog.ShowCommonBoardForBattle(TutorialOverlayManager.BATTLE_PATTERN.PATTERN_20);
				// Only this second callback re-enables the delete-effect root and sets END.
				dialog.OnTap = () => {
					dialog.HideBoard(true);

					// ドロップ開始.
					if(puzzleDeleteEffectRoot != null)
					{
						puzzleDeleteEffectRoot.SetActive(true);
					}

					m_seqTutorialTransFloor2End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.END;
				};

				if(puzzleDeleteEffectRoot != null)
				{
					puzzleDeleteEffectRoot.SetActive(false);
				}

				// Returning to DESCRIPTION keeps the second board from being rebuilt on every call
				// while the tutorial waits for the tap.
				m_seqTutorialTransFloor2End = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.DESCRIPTION;
			}
			break;
			case _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END.END:
			{
				endFlag = true;
			}
			break;
		}

		return endFlag;
	}
}
