using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The "new" marks the player has already seen (the ids of contents whose NEW! badge is gone),
/// kept on the device beside the client data; the title loads them (LoadAll) with the version
/// data.
/// </summary>
public class NewDataMgr
{
	private static string s_strFileName = "new_data.dat";
	private static HashSet<string> s_oSeen = new HashSet<string>();

	private static string FilePath()
	{
		return NpDirectoryController.CreateAndGetApplicationSupport() + "/" + s_strFileName;
	}

	/// <summary>
	/// Reads the saved marks; a missing file leaves none seen.
	/// </summary>
	public static bool LoadAll()
	{
		s_oSeen.Clear();
		string path = FilePath();
		if (!File.Exists(path))
		{
			return false;
		}
		foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
		{
			if (line.Length > 0)
			{
				s_oSeen.Add(line);
			}
		}
		return true;
	}
}
