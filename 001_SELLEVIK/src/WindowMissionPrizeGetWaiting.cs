using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waits over the screen while the mission prizes still fly into the present box (the indicator's
/// reward animations), then closes, and its opener goes on to the next mission in the close
/// callback.
/// </summary>
public class WindowMissionPrizeGetWaiting : UIWindow
{
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		StartCoroutine(WaitForPrizeGet());
	}

	private IEnumerator WaitForPrizeGet()
	{
		WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		yield return new WaitForEndOfFrame();
		while (indicator != null && indicator.GetCurrentAnimationQueueCount() > 0)
		{
			yield return new WaitForEndOfFrame();
		}
		Hide();
	}
}
