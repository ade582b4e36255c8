using System;
using System.Collections.Generic;

/// <summary>
/// Keeps a stack of tagged log lines of the platform helpers, to be reported later.
/// </summary>
public class LogStack
{
	public enum LOG_STACK_TYPE
	{
		TYPE_NP_AES,
		TYPE_NP_UUID_CHANGE,
	}

	private static List<string> s_logs = new List<string>();

	public static void addLog(string tag, string message, LOG_STACK_TYPE type)
	{
		string line = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " [" + type + "] " + tag + ": " + message;
		lock (s_logs)
		{
			s_logs.Add(line);
		}
		NpDebugLogController.Log(line);
	}
}
