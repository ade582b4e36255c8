using System;

/// <summary>
/// Reads a value through a chain of members that may be missing: null when the value, or any
/// member on the way, is null.
/// </summary>
public static class ValueChecker
{
	public static R Check<T, R>(T value, Func<T, R> getter) where R : class
	{
		if (value == null || (value is UnityEngine.Object && (value as UnityEngine.Object) == null))
		{
			return null;
		}
		try
		{
			return getter(value);
		}
		catch (NullReferenceException)
		{
			return null;
		}
	}
}
