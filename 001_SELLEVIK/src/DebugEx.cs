using UnityEngine;

/// <summary>
/// Log lines in colour (rich text) for the development console, and assertions.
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

	/// <summary>
	/// Logs the message as an error when the condition does not hold.
	/// </summary>
	public static void Assert(bool condition, string message)
	{
		if (!condition)
		{
			Debug.LogError("Assertion failed: " + message);
		}
	}
}
