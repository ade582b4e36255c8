/*
 * Startup screen that shows the shared footer window when initialized and can hand over to the
 * world map screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ScreenLaunch : UIScreen
{
	public ScreenLaunch(){}
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		UIManager.ShowCommonWindow("WindowFooterEXAMPLE", null);
	}
	IEnumerator _Next()
	{
		// WaitForSeconds uses scaled time, so a zero time scale stalls this delay.
		yield return new WaitForSeconds(1.5f);
		NextScreen();
	}
	public void NextScreen()
	{
		UIManager.ChangeScreen("ScreenWorldMap");
	}
}
