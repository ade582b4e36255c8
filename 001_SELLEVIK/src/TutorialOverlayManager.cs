using UnityEngine;

/// <summary>
/// The tutorial overlay (the "TutorialOverlay" overlay's component): a message board at the top,
/// middle or bottom of the screen, the illustrated boards (common, small, battle) with their
/// tutorial images, and the pointing finger. A tap on the overlay calls OnTap.
/// </summary>
public class TutorialOverlayManager : MonoBehaviour
{
	public delegate void CallBackOnTap();

	// メッセージボードの位置
	public const int Top = 0;
	public const int Middle = 1;
	public const int Bot = 2;

	// 指カーソルの向き
	public enum _CURSOR_DIR
	{
		UP_LEFT,
		UP_RIGHT,
		DOWN_LEFT,
		DOWN_RIGHT,
		LEFT_UP,
		RIGHT_UP,
	}

	// バトルチュートリアルの説明ボード
	public enum BATTLE_PATTERN
	{
		PATTERN_16 = 16,
		PATTERN_17,
		PATTERN_18,
		PATTERN_19,
		PATTERN_20,
	}

	[SerializeField]
	private GameObject m_boardTop;

	[SerializeField]
	private GameObject m_boardMiddle;

	[SerializeField]
	private GameObject m_boardBot;

	[SerializeField]
	private GameObject m_commonBoard;

	[SerializeField]
	private GameObject m_commonBoardSmall;

	[SerializeField]
	private GameObject m_battleBoard;

	[SerializeField]
	private GameObject m_background;

	[SerializeField]
	private GameObject m_cursor;

	/// <summary>
	/// Called when the player taps the overlay.
	/// </summary>
	public CallBackOnTap OnTap;

	/// <summary>
	/// Set by the island boards once their gacha button has been tapped (one request an overlay).
	/// </summary>
	public bool GachaTappedOnTutorial { get; set; }

	/// <summary>
	/// The message board at the position (Top, Middle, Bot).
	/// </summary>
	public GameObject GetBoard(int position)
	{
		switch (position)
		{
		case Top: return m_boardTop;
		case Bot: return m_boardBot;
		default: return m_boardMiddle;
		}
	}

	/// <summary>
	/// Shows the message on the board at the position; with useBg the screen behind is darkened.
	/// </summary>
	public void ShowMessage(string message, int position, bool useBg = false)
	{
		GameObject board = GetBoard(position);
		SetLabels(board, message);
		UIUtil.SetActive(board, true);
		UIUtil.SetActive(m_background, useBg);
	}

	/// <summary>
	/// Shows the illustrated board: title, tutorial image and message; with useBg the screen
	/// behind is darkened, with useAnimation it fades in.
	/// </summary>
	public void ShowCommonBoard(string title, string imageName, string message, bool useBg = true, bool useAnimation = true)
	{
		SetLabels(m_commonBoard, title, message);
		SetImage(m_commonBoard, imageName);
		Show(m_commonBoard, useBg, useAnimation);
	}

	/// <summary>
	/// Shows the small illustrated board of the world map's islands: its image and text, and which
	/// of its buttons (multiplayer, invite, friend search, back, Twitter) are shown.
	/// </summary>
	public void ShowCommonBoardSmall(string imageName, string message, bool useBg, bool useMulti, bool useFriendSearch, bool useClose, bool useBack, bool useAnimation)
	{
		SetLabels(m_commonBoardSmall, message);
		SetImage(m_commonBoardSmall, imageName);
		SetButton(m_commonBoardSmall, "Btn_Multi", useMulti);
		SetButton(m_commonBoardSmall, "Btn_Friend", useFriendSearch);
		SetButton(m_commonBoardSmall, "Btn_Close", useClose);
		SetButton(m_commonBoardSmall, "Btn_Back", useBack);
		Show(m_commonBoardSmall, useBg, useAnimation);
	}

	/// <summary>
	/// Shows the battle tutorial's board of that pattern (its image "tutorial_battle_NN" and its
	/// message "TUTORIAL_BATTLE_NN").
	/// </summary>
	public void ShowCommonBoardForBattle(BATTLE_PATTERN pattern)
	{
		string key = "TUTORIAL_BATTLE_" + ((int)pattern).ToString("D2");
		SetLabels(m_battleBoard, UIManager.LocalizeTitleKey(key), UIManager.LocalizeKey(key));
		SetImage(m_battleBoard, "tutorial_battle_" + ((int)pattern).ToString("D2"));
		Show(m_battleBoard, true, true);
	}

	/// <summary>
	/// Hides the boards; immediate hides them without their fade.
	/// </summary>
	public void HideBoard(bool immediate = true)
	{
		foreach (GameObject board in new GameObject[] { m_boardTop, m_boardMiddle, m_boardBot, m_commonBoard, m_commonBoardSmall, m_battleBoard })
		{
			if (board == null || !board.activeSelf)
			{
				continue;
			}
			if (immediate)
			{
				board.SetActive(false);
			}
			else
			{
				GameObject fading = board;
				Util.ToAlpha(fading, 1.0f, 0.0f, FadeSeconds, 0.0f, true, () => fading.SetActive(false));
			}
		}
		UIUtil.SetActive(m_background, false);
	}

	/// <summary>
	/// Points the finger at the position (the overlay's local space) from the direction.
	/// </summary>
	public void ShowCursor(Vector3 position, _CURSOR_DIR direction)
	{
		if (m_cursor == null)
		{
			return;
		}
		m_cursor.transform.localPosition = position;
		m_cursor.transform.localEulerAngles = new Vector3(0.0f, 0.0f, s_cursorAngles[(int)direction]);
		m_cursor.SetActive(true);
	}

	public void ShowCursor(Vector3 position, int direction)
	{
		ShowCursor(position, (_CURSOR_DIR)direction);
	}

	private static readonly float[] s_cursorAngles = { 45.0f, -45.0f, 135.0f, -135.0f, 90.0f, -90.0f };

	public void HideCursors()
	{
		UIUtil.SetActive(m_cursor, false);
	}

	public bool IsAnyCursorActive()
	{
		return m_cursor != null && m_cursor.activeSelf;
	}

	public bool IsAnyBoardsActive()
	{
		foreach (GameObject board in new GameObject[] { m_boardTop, m_boardMiddle, m_boardBot, m_commonBoard, m_commonBoardSmall, m_battleBoard })
		{
			if (board != null && board.activeSelf)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A tap on the overlay (NGUI's click on its collider).
	/// </summary>
	void OnClick()
	{
		if (OnTap != null)
		{
			OnTap();
		}
	}

	private const float FadeSeconds = 0.2f;

	private void Show(GameObject board, bool useBg, bool useAnimation)
	{
		if (!UIUtil.SetActive(board, true))
		{
			return;
		}
		UIUtil.SetActive(m_background, useBg);
		if (useAnimation)
		{
			Util.ToAlpha(board, 0.0f, 1.0f, FadeSeconds, 0.0f, true, null);
		}
	}

	// The board's labels take the texts in order (title, then message).
	private static void SetLabels(GameObject board, params string[] texts)
	{
		if (board == null)
		{
			return;
		}
		UILabel[] labels = board.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < labels.Length && i < texts.Length; i++)
		{
			labels[i].text = texts[i];
		}
	}

	private static void SetImage(GameObject board, string imageName)
	{
		UITexture texture = board != null ? board.GetComponentInChildren<UITexture>(true) : null;
		if (texture != null)
		{
			AssetManager.Tutorial.SetTexture(texture, imageName);
		}
	}

	private static void SetButton(GameObject board, string name, bool show)
	{
		Transform button = board != null ? board.transform.FindChild(name) : null;
		if (button != null)
		{
			button.gameObject.SetActive(show);
		}
	}
}
