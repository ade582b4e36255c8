using System;
using UnityEngine;

/// <summary>
/// A story character's death animation: CallBackDeadAnime runs when it has played. The clip's
/// animation events call the methods below; once the object's animation is no longer playing, the
/// callbacks still set are called in order, as the clip's end passes them all.
/// </summary>
public class CharaDeadController : MonoBehaviour
{
	public Action CallBackDeadAnime;

	/// <summary>
	/// Animation event: calls CallBackDeadAnime once.
	/// </summary>
	public void DeadAnimeEnd()
	{
		Action callback = this.CallBackDeadAnime;
		this.CallBackDeadAnime = null;
		if (callback != null)
		{
			callback();
		}
	}

	private void LateUpdate()
	{
		Animation anim = base.GetComponent<Animation>();
		if (anim != null && anim.isPlaying)
		{
			return;
		}
		this.DeadAnimeEnd();
	}
}
