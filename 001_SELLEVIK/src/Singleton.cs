using UnityEngine;

/// <summary>
/// Base of the game's managers: one component of type T, found in the scene or created on first
/// use on a GameObject of its own that is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance = null;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject go = new GameObject("SINGLETON::" + typeof(T).Name);
					instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// True when an instance is there, without creating one.
	/// </summary>
	public static bool Exists
	{
		get
		{
			return instance != null;
		}
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
