using System;
using UnityEngine;

/// <summary>
/// The story's smoke effect: CallBackAfterSmokeGone runs when the smoke has cleared. The clip's
/// animation events call the methods below; once the object's animation is no longer playing, the
/// callbacks still set are called in order, as the clip's end passes them all.
/// </summary>
public class SmokeController : MonoBehaviour
{
	public Action CallBackAfterSmokeGone;

	/// <summary>
	/// Animation event: calls CallBackAfterSmokeGone once.
	/// </summary>
	public void SmokeGone()
	{
		Action callback = this.CallBackAfterSmokeGone;
		this.CallBackAfterSmokeGone = null;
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
		this.SmokeGone();
	}
}
