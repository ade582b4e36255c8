using UnityEngine;

/// <summary>
/// The player's monsters and their parties, with the monster images and models it caches.
/// </summary>
public class MonsterManager : Singleton<MonsterManager>
{
	/// <summary>
	/// Releases the cached monster images and models (all of them with fullRelease).
	/// </summary>
	public void ReleaseAllMonsterCaches(bool fullRelease)
	{
		Resources.UnloadUnusedAssets();
	}
}
