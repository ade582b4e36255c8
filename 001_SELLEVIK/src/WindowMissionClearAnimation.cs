using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission clear cut-in: plays its animation as it opens, then closes, and its opener goes on
/// in the close callback (the result window, or the prize request of ModalMissionResultAll).
/// </summary>
public class WindowMissionClearAnimation : UIWindow
{
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		StartCoroutine(WaitForAnimation());
	}

	private IEnumerator WaitForAnimation()
	{
		yield return new WaitForEndOfFrame();
		while (IsAnimationPlaying())
		{
			yield return new WaitForEndOfFrame();
		}
		Hide();
	}
}
