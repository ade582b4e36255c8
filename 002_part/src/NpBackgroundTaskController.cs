/*
 * Both native-call entry points have empty bodies, so calling them does nothing.
 */
using UnityEngine;

public class NpBackgroundTaskController
{
	public static void callNative_requestStartBackgroundTask(string gameObjectName = null, string functionName = null)
	{
	}

	public static void callNative_endBackgroundTask()
	{
	}
}
