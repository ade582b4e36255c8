/// <summary>
/// One present in the user's present history: what it gave (asset category, id and number), its
/// title and message, when it was last updated (a unix time string); RECIEVE_STATUS is a present's receipt state.
/// </summary>
public class PresentListItem
{
	public enum RECIEVE_STATUS
	{
		NONE,
		ENABLE,
		RECIEVED
	}

	public int AssetCategory { get; set; }

	public int AssetValue { get; set; }

	public int AssetNum { get; set; }

	public string Title { get; set; }

	/// <summary>
	/// The name of what it gave.
	/// </summary>
	public string AssetTitle { get; set; }

	public string Message { get; set; }

	public string UpdateTime { get; set; }
}
