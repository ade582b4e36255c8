using UnityEngine;

/// <summary>
/// The battle's frame rate and the frame counts of its piece moves: the puzzle runs at the high
/// rate while pieces are moved, at the medium rate otherwise; the frame counts follow the rate,
/// so a move takes the same time at either.
/// </summary>
public class battleFpsController
{
	public enum CHANGE_FPS
	{
		CHANGE_FPS_HIGH = 0,	// 60fps
		CHANGE_FPS_MEDIUM,		// 30fps
	};

	// Frame counts at 30fps
	private const int DROP_FRAME = 6;
	private const int MULTI_MOVE_FRAME = 6;
	private const int AUTO_MOVE_FRAME = 12;
	private const int AUTO_QUICK_MOVE_FRAME = 4;
	private const int TUTORIAL_AUTO_MOVE_FRAME = 15;
	private const int TUTORIAL_PIECE_MOVE_FRAME = 30;
	private const int TUTORIAL_PIECE_MOVE_START_FRAME = 10;
	private const int TUTORIAL_PIECE_MOVE_END_FRAME = 10;
	private const int TUTORIAL_PIECE_MOVE_CURSOR_FRAME = 15;

	private CHANGE_FPS m_fps = CHANGE_FPS.CHANGE_FPS_MEDIUM;

	public int m_puzzleDropFrame;
	public int m_puzzleMultiMoveFrame;
	public int m_puzzleAutoMoveFrame;
	public int m_puzzleAutoQuickMoveFrame;
	public int m_puzzleTutorialAutoMoveBaseFrame;
	public int m_puzzleTutorialAutoMoveFrame;
	public int m_puzzleTutorialPieceMoveFrame;
	public int m_puzzleTutorialPieceMoveStartFrame;
	public int m_puzzleTutorialPieceMoveEndFrame;
	public int m_puzzleTutorialPieceMoveCursorFrame;

	public battleFpsController()
	{
		setFrames();
	}

	/// <summary>
	/// The rate now: setting it sets the engine's frame rate and the frame counts.
	/// </summary>
	public CHANGE_FPS m_changeFps
	{
		get { return m_fps; }
		set
		{
			m_fps = value;
			Application.targetFrameRate = m_fps == CHANGE_FPS.CHANGE_FPS_HIGH ? 60 : 30;
			setFrames();
		}
	}

	private void setFrames()
	{
		int rate = m_fps == CHANGE_FPS.CHANGE_FPS_HIGH ? 2 : 1;
		m_puzzleDropFrame = DROP_FRAME * rate;
		m_puzzleMultiMoveFrame = MULTI_MOVE_FRAME * rate;
		m_puzzleAutoMoveFrame = AUTO_MOVE_FRAME * rate;
		m_puzzleAutoQuickMoveFrame = AUTO_QUICK_MOVE_FRAME * rate;
		m_puzzleTutorialAutoMoveBaseFrame = TUTORIAL_AUTO_MOVE_FRAME * rate;
		m_puzzleTutorialAutoMoveFrame = m_puzzleTutorialAutoMoveBaseFrame;
		m_puzzleTutorialPieceMoveFrame = TUTORIAL_PIECE_MOVE_FRAME * rate;
		m_puzzleTutorialPieceMoveStartFrame = TUTORIAL_PIECE_MOVE_START_FRAME * rate;
		m_puzzleTutorialPieceMoveEndFrame = TUTORIAL_PIECE_MOVE_END_FRAME * rate;
		m_puzzleTutorialPieceMoveCursorFrame = TUTORIAL_PIECE_MOVE_CURSOR_FRAME * rate;
	}
}
