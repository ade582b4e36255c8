using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves a screenshot under persistentDataPath. The headless screen shows nothing, so the image is
/// a blank 1x1 PNG.
/// </summary>
public class NpGallaryController
{
	private static readonly byte[] BLANK_PNG = Convert.FromBase64String(
		"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

	public static void SaveScreenShot(string fileName, Action<bool> callback)
	{
		bool result = true;
		try
		{
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), BLANK_PNG);
		}
		catch (Exception e)
		{
			NpDebugLogController.LogError("SaveScreenShot: " + e.Message);
			result = false;
		}
		callback(result);
	}
}
