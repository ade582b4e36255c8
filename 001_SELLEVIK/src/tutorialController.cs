using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial battles: which one is being played (from the tutorial's step), their fixed
/// boards and the one move the player is shown, the guiding hand and balloons, and what the
/// battle lets the player do at each step.
/// </summary>
public static class tutorialController
{
	/// <summary>
	/// The move a tutorial step asks for: the piece to pick up and the cell to put it on.
	/// </summary>
	public struct SELECT_PIECE
	{
		public int selectPieceX;
		public int selectPieceY;
		public int targetPieceX;
		public int targetPieceY;

		public SELECT_PIECE(int _selectX, int _selectY, int _targetX, int _targetY)
		{
			selectPieceX = _selectX;
			selectPieceY = _selectY;
			targetPieceX = _targetX;
			targetPieceY = _targetY;
		}
	}

	private const gb2Puzzle._PZL_TYPE R = gb2Puzzle._PZL_TYPE._PZL_TYPE_RED;
	private const gb2Puzzle._PZL_TYPE B = gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE;
	private const gb2Puzzle._PZL_TYPE G = gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN;
	private const gb2Puzzle._PZL_TYPE Y = gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW;
	private const gb2Puzzle._PZL_TYPE P = gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE;

	/// <summary>
	/// The first tutorial's board [x][y] (6 x 5): moving the green at (1, 2) onto the red at
	/// (0, 2) lines up three reds; no line stands before.
	/// </summary>
	private static readonly gb2Puzzle._PZL_TYPE[][] tutorialBoard = new gb2Puzzle._PZL_TYPE[][]
	{
		new gb2Puzzle._PZL_TYPE[] { B, Y, R, P, G },
		new gb2Puzzle._PZL_TYPE[] { Y, P, G, B, Y },
		new gb2Puzzle._PZL_TYPE[] { P, G, R, Y, B },
		new gb2Puzzle._PZL_TYPE[] { G, B, R, P, Y },
		new gb2Puzzle._PZL_TYPE[] { B, Y, B, G, P },
		new gb2Puzzle._PZL_TYPE[] { Y, P, Y, B, G },
	};

	/// <summary>
	/// The second tutorial's board: moving the blue at (3, 3) onto the yellow at (3, 2) lines up
	/// three blues down column 3.
	/// </summary>
	private static readonly gb2Puzzle._PZL_TYPE[][] tutorial2Board = new gb2Puzzle._PZL_TYPE[][]
	{
		new gb2Puzzle._PZL_TYPE[] { R, G, Y, P, R },
		new gb2Puzzle._PZL_TYPE[] { G, Y, P, R, G },
		new gb2Puzzle._PZL_TYPE[] { Y, P, R, G, Y },
		new gb2Puzzle._PZL_TYPE[] { B, B, Y, B, P },
		new gb2Puzzle._PZL_TYPE[] { P, R, G, Y, R },
		new gb2Puzzle._PZL_TYPE[] { R, G, P, R, G },
	};

	private static readonly SELECT_PIECE tutorialMove = new SELECT_PIECE(1, 2, 0, 2);
	private static readonly SELECT_PIECE tutorial2Move = new SELECT_PIECE(3, 3, 3, 2);

	// 現在のチュートリアル
	public static bool tutorial3Flag;
	public static bool tutorial4Flag;
	public static bool tutorial5Flag;
	public static bool tutoriarArena;

	// ステップ
	public static bool tutorialAutoFlag;
	public static bool tutorialAutoOffFlag;
	public static bool pieceSelectLimitFlag;
	public static bool pieceCoverGrowFlag;
	public static bool tutorialForceSelectFlag;
	public static int tutorialForceSelectSkillUnitIndex;
	public static bool enemyEndure;
	public static bool enemyDamageCut;
	public static bool skillUse;
	public static bool unitTapInfoFlag;
	public static bool unitTapInfoEndFlag;
	public static bool unitTapInfoCloseFlag;
	public static List<SELECT_PIECE> selectPieceList = new List<SELECT_PIECE>();

	private static bool s_unitTapInfoStartFlag;
	private static float s_unitTapInfoStartTime;
	private static GameObject[] s_ballons = new GameObject[4];
	private static GameObject s_cursor;
	private static GameObject s_pieceCursor;
	private static GameObject s_pieceCursor2;

	/// <summary>
	/// The first tutorial battle: the tutorial's puzzle steps.
	/// </summary>
	public static bool tutorialFlag
	{
		get
		{
			if (!TutorialManager.Instance.IsTutorial)
			{
				return false;
			}
			TutorialManager._SEQ_TUTORIAL seq = TutorialManager.Instance.Sequence;
			return seq >= TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_1_1 && seq <= TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_END;
		}
	}

	/// <summary>
	/// The second tutorial battle.
	/// </summary>
	public static bool tutorial2Flag
	{
		get { return TutorialManager.Instance.IsTutorial && TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_S2_1_1; }
	}

	/// <summary>
	/// The transfer-skill tutorial's quest.
	/// </summary>
	public static bool tutorialTransFlag
	{
		get { return TutorialManager.Instance.NeedTransSkillTutorial() && GameManager.instance.SelectDungeonId == masterDataManager.Instance.transSkillTutorialStageId; }
	}

	/// <summary>
	/// The unit info is opened in the tutorial: from now unitInfoTime counts.
	/// </summary>
	public static bool unitTapInfoStartFlag
	{
		get { return s_unitTapInfoStartFlag; }
		set
		{
			if (value && !s_unitTapInfoStartFlag)
			{
				s_unitTapInfoStartTime = Time.time;
			}
			s_unitTapInfoStartFlag = value;
		}
	}

	/// <summary>
	/// How long the unit info has been open (seconds).
	/// </summary>
	public static float unitInfoTime
	{
		get { return s_unitTapInfoStartFlag ? Time.time - s_unitTapInfoStartTime : 0f; }
	}

	/*==============================================================================*/
	/*  boards                                                                      */
	/*==============================================================================*/
	/// <summary>
	/// The colour of the cell of the first tutorial's board at the turn (the opening board only;
	/// NONE: a random piece).
	/// </summary>
	public static gb2Puzzle._PZL_TYPE getTutorialPieceColor(int _x, int _y, int _turn)
	{
		return getBoardColor(tutorialBoard, _x, _y, _turn);
	}

	public static gb2Puzzle._PZL_TYPE getTutorial2PieceColor(int _x, int _y, int _turn)
	{
		return getBoardColor(tutorial2Board, _x, _y, _turn);
	}

	/// <summary>
	/// The transfer-skill tutorial opens on the first tutorial's board.
	/// </summary>
	public static gb2Puzzle._PZL_TYPE getTutorialTransPieceColor(int _x, int _y, int _turn)
	{
		return getBoardColor(tutorialBoard, _x, _y, _turn);
	}

	private static gb2Puzzle._PZL_TYPE getBoardColor(gb2Puzzle._PZL_TYPE[][] _board, int _x, int _y, int _turn)
	{
		if (_turn != 0 || _x < 0 || _x >= _board.Length || _y < 0 || _y >= _board[_x].Length)
		{
			return gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
		}
		return _board[_x][_y];
	}

	/// <summary>
	/// The move the first tutorial asks for.
	/// </summary>
	public static void setSelectPieceList1()
	{
		selectPieceList.Clear();
		selectPieceList.Add(tutorial2Flag ? tutorial2Move : tutorialMove);
		tutorialForceSelectFlag = true;
	}

	/// <summary>
	/// The move the transfer-skill tutorial asks for.
	/// </summary>
	public static void setTransSelectPieceList()
	{
		selectPieceList.Clear();
		selectPieceList.Add(tutorialMove);
		tutorialForceSelectFlag = true;
	}

	/// <summary>
	/// While a move is asked for, only its piece may be picked up.
	/// </summary>
	public static bool checkTutorialSelectPiece(int _x, int _y)
	{
		if (!pieceSelectLimitFlag || selectPieceList.Count == 0)
		{
			return true;
		}
		return selectPieceList[0].selectPieceX == _x && selectPieceList[0].selectPieceY == _y;
	}

	/// <summary>
	/// While a move is asked for, the piece may be put only on its cell.
	/// </summary>
	public static bool checkTutorialDropPiece(int _x, int _y)
	{
		if (!pieceSelectLimitFlag || selectPieceList.Count == 0)
		{
			return true;
		}
		return selectPieceList[0].targetPieceX == _x && selectPieceList[0].targetPieceY == _y;
	}

	/*==============================================================================*/
	/*  guide                                                                       */
	/*==============================================================================*/
	public static GameObject tutorialBallon1Obj
	{
		get { return getBallon(0); }
	}

	public static GameObject tutorialBallon2Obj
	{
		get { return getBallon(1); }
	}

	public static GameObject tutorialBallon3Obj
	{
		get { return getBallon(2); }
	}

	public static GameObject tutorialBallon4Obj
	{
		get { return getBallon(3); }
	}

	private static GameObject getBallon(int _index)
	{
		if (s_ballons[_index] == null)
		{
			s_ballons[_index] = loadObject("Quest/tutorial/TutorialBallon" + (_index + 1));
		}
		return s_ballons[_index];
	}

	private static GameObject loadObject(string _path)
	{
		GameObject prefab = Resources.Load(_path) as GameObject;
		GameObject obj = prefab != null ? Object.Instantiate(prefab) : new GameObject(_path);
		obj.SetActive(false);
		return obj;
	}

	/// <summary>
	/// The hand moves from (_x1, _y1) to (_x2, _y2) turned by _angle: it waits _startFrame
	/// frames, moves for _moveFrame, waits _endFrame and starts again until it is ended.
	/// </summary>
	public static void setTutorialCursorAnime(float _x1, float _y1, float _x2, float _y2, float _angle, int _moveFrame, int _startFrame, int _endFrame, bool _pingPong)
	{
		if (s_cursor == null)
		{
			s_cursor = loadObject("Quest/tutorial/TutorialCursor");
		}
		startCursor(s_cursor, _x1, _y1, _x2, _y2, _angle, _moveFrame, _startFrame + _endFrame, _pingPong);
	}

	/// <summary>
	/// The arrow over the target cell bobs between the two points.
	/// </summary>
	public static void setTutorialPieceCursorAnime(float _x1, float _y1, float _x2, float _y2, float _angle, int _frame)
	{
		if (s_pieceCursor == null)
		{
			s_pieceCursor = loadObject("Quest/tutorial/TutorialPieceCursor");
		}
		startCursor(s_pieceCursor, _x1, _y1, _x2, _y2, _angle, _frame, 0, true);
	}

	/// <summary>
	/// The arrow over the piece to pick up bobs between the two points.
	/// </summary>
	public static void setTutorialPieceCursor2Anime(float _x1, float _y1, float _x2, float _y2, float _angle, int _frame)
	{
		if (s_pieceCursor2 == null)
		{
			s_pieceCursor2 = loadObject("Quest/tutorial/TutorialPieceCursor");
		}
		startCursor(s_pieceCursor2, _x1, _y1, _x2, _y2, _angle, _frame, 0, true);
	}

	/// <summary>
	/// The cursor runs from the first point to the second over _moveFrame frames (after
	/// _waitFrame), then again: back and forth with _pingPong, else from the first point anew.
	/// </summary>
	private static void startCursor(GameObject _obj, float _x1, float _y1, float _x2, float _y2, float _angle, int _moveFrame, int _waitFrame, bool _pingPong)
	{
		iTween.Stop(_obj);
		_obj.transform.localPosition = new Vector3(_x1, _y1, 0f);
		_obj.transform.localRotation = Quaternion.Euler(0f, 0f, _angle);
		_obj.SetActive(true);
		bool toSecond = true;
		System.Action run = null;
		run = () =>
		{
			if (!_obj.activeSelf)
			{
				return;
			}
			if (!toSecond && !_pingPong)
			{
				_obj.transform.localPosition = new Vector3(_x1, _y1, 0f);
				toSecond = true;
			}
			float x = toSecond ? _x2 : _x1;
			float y = toSecond ? _y2 : _y1;
			toSecond = !toSecond;
			iTween.MoveTo(_obj, iTween.Hash("x", x, "y", y, "islocal", true, "time", _moveFrame / 30.0f, "delay", _waitFrame / 30.0f,
				"easetype", iTween.EaseType.easeInOutQuad, "oncomplete", run));
		};
		run();
	}

	public static void endTutorialCursorAnime()
	{
		stopCursor(s_cursor);
	}

	public static void endTutorialPieceCursorAnime()
	{
		stopCursor(s_pieceCursor);
		stopCursor(s_pieceCursor2);
	}

	private static void stopCursor(GameObject _obj)
	{
		if (_obj == null)
		{
			return;
		}
		iTween.Stop(_obj);
		_obj.SetActive(false);
	}

	/*==============================================================================*/
	/*  end                                                                         */
	/*==============================================================================*/
	/// <summary>
	/// At the end of a tutorial battle the tutorial goes on (true: the scene change is done): after
	/// the first to the world map's arrow on the second quest (sent), after the second to the tutorial's summon (the
	/// battle asks the gacha list, then opens the gacha screen); otherwise false and the battle
	/// changes scene itself.
	/// </summary>
	public static bool SceneLoadForTutorial(battleMain _battle)
	{
		bool tutorial = tutorialFlag || tutorial2Flag;
		endTutorialCursorAnime();
		endTutorialPieceCursorAnime();
		selectPieceList.Clear();
		pieceSelectLimitFlag = false;
		tutorialForceSelectFlag = false;
		enemyEndure = false;
		enemyDamageCut = false;
		skillUse = false;
		unitTapInfoFlag = false;
		unitTapInfoStartFlag = false;
		unitTapInfoEndFlag = false;
		unitTapInfoCloseFlag = false;
		if (!tutorial)
		{
			return false;
		}
		if (tutorial2Flag)
		{
			APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_LIST, _battle, "gachaSuccess", "gachaError");
			return true;
		}
		TutorialManager.Instance.Sequence = TutorialManager._SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_SECOND_QUEST;
		TutorialManager.Instance.UpdateTutorialStep((int)TutorialManager.Instance.Sequence, true);
		UIManager.ChangeScreen("ScreenWorldMap");
		return true;
	}
}
