// Stands in for the SmartBeat crash-report SDK: a plain stand-in, every call goes nowhere.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static void addExtraData(string key, string value)
		{
		}

		public static void IgnoreInvalidObj(bool ignore)
		{
		}

		public static void ForceTimeStamp(bool force)
		{
		}
	}
}
