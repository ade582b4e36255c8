using UnityEngine;

/// <summary>
/// Log lines in colour (rich text) for the development console.
/// </summary>
public class DebugEx
{
	public static void LogRed(object message)
	{
		Debug.Log("<color=red>" + message + "</color>");
	}

	public static void LogLime(object message)
	{
		Debug.Log("<color=lime>" + message + "</color>");
	}
}
