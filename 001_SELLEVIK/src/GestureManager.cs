using UnityEngine;

/// <summary>
/// Touch gestures (taps, swipes, flicks) over the UI; made by the screens that use them.
/// </summary>
public class GestureManager : MonoBehaviour
{
	private static GestureManager s_instance = null;

	public static GestureManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("SINGLETON::GestureManager").AddComponent<GestureManager>();
			}
			return s_instance;
		}
	}

	public static bool Exists
	{
		get
		{
			return s_instance != null;
		}
	}

	/// <summary>
	/// Drops the gesture settings of the screen being left.
	/// </summary>
	public void Reset()
	{
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}
