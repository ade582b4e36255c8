using System.Collections.Generic;

/*
 * フロアーリスト
 * One floor of the battle, copied from the dungeon start data's floor.
 */
public class BattleFloorList
{
	private int[] puzzle_board_form_array = new int[0];

	public int FloorId { get; set; }
	public int FloorType { get; set; }
	public int FloorExp { get; set; }
	public int FloorProgress { get; set; }
	public string Puzzle_board_form { get; set; }
	public int[] StartMessageIds { get; set; }
	public int[] EndMessageIds { get; set; }
	public string StartName { get; set; }
	public string StartMessage { get; set; }
	public string EndName { get; set; }
	public string EndMessage { get; set; }

	/// <summary>
	/// The board form, one number a cell (set by FixData).
	/// </summary>
	public int[] Puzzle_board_form_Array
	{
		get { return puzzle_board_form_array; }
	}

	/// <summary>
	/// Call after every field is set: splits the board form into its cells.
	/// </summary>
	public void FixData()
	{
		puzzle_board_form_array = ParseBoardForm(Puzzle_board_form);
		if (StartMessageIds == null)
		{
			StartMessageIds = new int[0];
		}
		if (EndMessageIds == null)
		{
			EndMessageIds = new int[0];
		}
	}

	/// <summary>
	/// "1_0_2" becomes {1, 0, 2}; a part that is no number becomes 0, a null or empty form no cell.
	/// </summary>
	public static int[] ParseBoardForm(string _form)
	{
		if (string.IsNullOrEmpty(_form))
		{
			return new int[0];
		}
		string[] parts = _form.Split('_');
		int[] ret = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			int value;
			ret[i] = int.TryParse(parts[i], out value) ? value : 0;
		}
		return ret;
	}
}
