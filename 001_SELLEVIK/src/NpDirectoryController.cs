using System.IO;
using UnityEngine;

/// <summary>
/// The application's own folders on the device.
/// </summary>
public class NpDirectoryController
{
	/// <summary>
	/// The application support folder (the engine's persistent data path), made if missing.
	/// </summary>
	public static string CreateAndGetApplicationSupport()
	{
		string path = Application.persistentDataPath;
		if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		return path;
	}
}
