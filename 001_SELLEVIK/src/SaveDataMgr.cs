/// <summary>
/// Separators of the game's saved data strings: objects in a list, and values within one object.
/// </summary>
public class SaveDataMgr
{
	public static string s_cSepObj = "\n";
	public static string s_cSepVal = ",";
}
