/*
 * Keeps one "ComponentRoot" GameObject and returns the single component of each requested type on
 * it, adding that component on first request.
 */
using System;
using UnityEngine;

public class NpComponentManager
{
	private static GameObject s_scriptRoot;

	static NpComponentManager()
	{
		if (s_scriptRoot == null)
		{
			s_scriptRoot = new GameObject("ComponentRoot");
		}
	}

	public static T GetComponent<T>() where T : Component
	{
		// A destroyed root compares equal to null under Unity's overloaded ==, so a new root is
		// created.
		if (s_scriptRoot == null)
		{
			s_scriptRoot = new GameObject("ComponentRoot");
		}
		T t = s_scriptRoot.GetComponent<T>();
		if ((UnityEngine.Object)t == null)
		{
			t = s_scriptRoot.AddComponent<T>();
		}
		return t;
	}
}
