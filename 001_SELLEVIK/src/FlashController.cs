using System;
using UnityEngine;

/// <summary>
/// The story's flash effect: CallBackOnFlash runs at the flash's peak (the image is swapped under
/// it), CallBackFlashEnd when it has faded. The clip's animation events call the methods below;
/// once the object's animation is no longer playing, the callbacks still set are called in order,
/// as the clip's end passes them all.
/// </summary>
public class FlashController : MonoBehaviour
{
	public Action CallBackOnFlash;

	public Action CallBackFlashEnd;

	/// <summary>
	/// Animation event: calls CallBackOnFlash once.
	/// </summary>
	public void OnFlash()
	{
		Action callback = this.CallBackOnFlash;
		this.CallBackOnFlash = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Animation event: calls CallBackFlashEnd once.
	/// </summary>
	public void FlashEnd()
	{
		Action callback = this.CallBackFlashEnd;
		this.CallBackFlashEnd = null;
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
		this.OnFlash();
		this.FlashEnd();
	}
}
