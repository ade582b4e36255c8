// Stands in for the network SDK's NpSingleton: the one instance of a plug-in class, made on first use.
public static class NpSingleton<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}
