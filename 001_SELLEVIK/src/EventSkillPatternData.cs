/// <summary>
/// One skill pattern of a skill event: the puzzle shape (as an action skill's puzzle param, width
/// and height) that scores the event's points when a skill of that shape is used.
/// </summary>
public class EventSkillPatternData
{
	public int Point { get; private set; }			// 獲得ポイント
	public string PuzzleParam { get; private set; }	// パズルの形
	public int Width { get; private set; }
	public int Height { get; private set; }

	/// <summary>
	/// One element of the "eventSkillPointInfo" array.
	/// </summary>
	public EventSkillPatternData(JSONObject json)
	{
		Point = json.GetInt("point", 0);
		PuzzleParam = json.GetString("puzzleParam", string.Empty);
		Width = json.GetInt("width", 0);
		Height = json.GetInt("height", 0);
	}
}
