using System.Collections.Generic;

/// <summary>
/// The scrolling list of an ordeal mission's bosses: one WidgetMissionOrdeal a boss of the mission.
/// </summary>
public class DrumRollViewMissionOrdeal : DrumRollView
{
	/// <summary>
	/// The mission whose bosses are listed (set before the list starts).
	/// </summary>
	public MissionListData missionData;

	protected override void Start()
	{
		PassingParameter = new Dictionary<string, object>();
		PassingParameter.Add("Data", Data);
		LoadData = LoadOrdealData;
		base.Start();
		RebuildDrumRow();
	}

	private void LoadOrdealData()
	{
		if (missionData == null)
		{
			return;
		}
		foreach (MissionDecentData decent in missionData.missionDecentList)
		{
			Data.Add(decent);
		}
	}

	public UIPanel GetUIPanel()
	{
		return ScrollView.GetComponent<UIPanel>();
	}
}
