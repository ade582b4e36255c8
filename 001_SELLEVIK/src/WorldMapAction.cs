/// <summary>
/// An action of the world map (a mana well, a tower gate, the divine palace ...) as the map data
/// defines it: its id and tag, where on the paths it unlocks, its value and how often it can be used.
/// </summary>
public class WorldMapAction
{
	/// <param name="data">id, tag, required path, required progress, max count, wait time, value</param>
	public WorldMapAction(string[] data)
	{
		ID = int.Parse(data[0]);
		Tag = data[1];
		RequiredPath = int.Parse(data[2]);
		RequiredProgress = int.Parse(data[3]);
		MaxCount = int.Parse(data[4]);
		WaitTime = int.Parse(data[5]);
		Value = data.Length > 6 ? data[6] : string.Empty;
	}

	public int ID { get; private set; }
	/// <summary>
	/// The name the screens look the action up by ("Action:Mana_Well").
	/// </summary>
	public string Tag { get; private set; }
	/// <summary>
	/// The path and progress at which the action opens.
	/// </summary>
	public int RequiredPath { get; private set; }
	public int RequiredProgress { get; private set; }
	/// <summary>
	/// How many times it can be used (0: no limit).
	/// </summary>
	public int MaxCount { get; private set; }
	/// <summary>
	/// Seconds to wait between two uses.
	/// </summary>
	public int WaitTime { get; private set; }
	/// <summary>
	/// The action's own setting, e.g. its event position ids separated by ';'.
	/// </summary>
	public string Value { get; private set; }
}
