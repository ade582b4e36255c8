/*
 * Fills the rows of the ordeal mission list from PassingParameter["Data"]. CreateColumn builds a
 * WidgetMissionOrdeal for the boss at an index, and SetDataByIndex gives an existing column the
 * boss at its new index.
 */
using System.Collections.Generic;

/// <summary>
/// A row of the ordeal mission list: its column shows one boss of the mission.
/// </summary>
public class DrumRollViewMissionOrdealRow : DRVRow
{
	protected override void CreateColumn(int index)
	{
		// The cast holds because DrumRollViewMissionOrdeal passes its Data list of
		// MissionDecentData entries under "Data".
		List<object> data = (List<object>)PassingParameter["Data"];
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("MissionDecentData", data[index]);
		UIBase widget = UIManager.LoadCommonWidget("WidgetMissionOrdeal", param, null, true);
		UIUtil.RecursiveLayerChange(widget.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(gameObject, widget.gameObject);
		m_Childs.Add(widget.gameObject);
	}

	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		List<object> data = (List<object>)PassingParameter["Data"];
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("MissionDecentData", data[index]);
		drvcol.UpdateData(param, null);
	}
}
