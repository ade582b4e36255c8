using UnityEngine;

/// <summary>
/// Debug log front end of the platform helpers: hands each message to the engine's log.
/// </summary>
public class NpDebugLogController
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
