using System;
using UnityEngine;

/// <summary>
/// The story's thunder around a monster's aura: CallBackAfterThunder runs when it has struck. The
/// clip's animation events call the methods below; once the object's animation is no longer
/// playing, the callbacks still set are called in order, as the clip's end passes them all.
/// </summary>
public class ThunderController : MonoBehaviour
{
	public Action CallBackAfterThunder;

	/// <summary>
	/// Animation event: calls CallBackAfterThunder once.
	/// </summary>
	public void ThunderEnd()
	{
		Action callback = this.CallBackAfterThunder;
		this.CallBackAfterThunder = null;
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
		this.ThunderEnd();
	}
}
