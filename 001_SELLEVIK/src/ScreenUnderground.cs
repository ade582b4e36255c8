using System;
using System.Collections.Generic;

/// <summary>
/// The underground world's screen, where the battles of its stages ("stageData") come back to:
/// it shows the underground's window (ModalUnderground) for the stage's world.
/// </summary>
public class ScreenUnderground : UIScreen
{
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Dictionary<string, object> modalData = new Dictionary<string, object>();
		modalData["stageData"] = UIUtil.GetData<WorldStageMasterData>(data, "stageData", null);
		UIManager.ShowModal("ModalUnderground", modalData);
	}
}
