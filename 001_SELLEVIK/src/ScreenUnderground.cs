using System;
using System.Collections.Generic;

/// <summary>
/// The underground world's screen, where the battles of its stages ("stageData") come back to:
/// it reads the underground again (UNDERGROUND_INFO: the battle moved its layers on) and shows
/// the underground's window (ModalUnderground) for the stage's world.
/// </summary>
public class ScreenUnderground : UIScreen
{
	private Dictionary<string, object> m_modalData = new Dictionary<string, object>();

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_modalData["stageData"] = UIUtil.GetData<WorldStageMasterData>(data, "stageData", null);
		APIAgent.Instance.Access(APIAccessId.ID.UNDERGROUND_INFO, this, "ShowUnderground", "ShowUnderground");
	}

	private void ShowUnderground()
	{
		UIManager.ShowModal("ModalUnderground", m_modalData);
	}
}
