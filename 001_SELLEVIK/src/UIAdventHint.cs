using UnityEngine;

/// <summary>
/// The base of the boss hint windows: shows the boss's puzzle board as rocks on a grid.
/// </summary>
public class UIAdventHint : UIWindow
{
	// The puzzle board is 6 cells wide.
	private const int BOARD_COLUMNS = 6;

	[SerializeField]
	protected float m_rockCellSize = 40f;

	/// <summary>
	/// Puts a copy of the template on every cell of the board ("_" separated cells, 0: empty) that
	/// holds a rock.
	/// </summary>
	protected void SetRockFormation(GameObject template, string board)
	{
		if (template == null || string.IsNullOrEmpty(board))
		{
			return;
		}
		string[] cells = board.Split('_');
		for (int i = 0; i < cells.Length; i++)
		{
			int value;
			if (!int.TryParse(cells[i], out value) || value == 0)
			{
				continue;
			}
			GameObject rock = NGUITools.AddChild(template.transform.parent.gameObject, template);
			rock.name = "Rock" + i;
			rock.transform.localPosition = template.transform.localPosition + new Vector3((i % BOARD_COLUMNS) * m_rockCellSize, -(i / BOARD_COLUMNS) * m_rockCellSize, 0f);
			rock.SetActive(true);
		}
	}
}
