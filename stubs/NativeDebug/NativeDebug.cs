// Stands in for the NativeDebug plug-in (logging to the device's native log): writes to the engine's log instead.
public static class NativeDebug
{
	public static void Log(string message)
	{
		UnityEngine.Debug.Log(message);
	}
}
