/*
 * Fills rows of news entries: each item in the shared "Data" list is an int index, passed with the
 * CheckOpen callback to a ListPartNews widget that is moved to the no-blur layer and parented
 * here, while SetDataByIndex sends the same pair to a recycled WidgetNews.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRollNews : DRVRow
{	
	List<object> data;

	protected override void CreateColumn(int index)
	{
		data = (List<object>)PassingParameter["Data"];

		Dictionary<string, object> spawnData = new Dictionary<string, object>();
		spawnData.Add("index", (int)data[index]);
		spawnData.Add("CheckOpen", (System.Action)PassingParameter["CheckOpen"]);

		UIBase uiBase = UIManager.LoadCommonWidget("ListPartNews", spawnData);
		UIUtil.RecursiveLayerChange(uiBase.transform, UIManager.LayerNoBlur);

		NGUITools.AddChildWithoutInstantiate(this.gameObject, uiBase.gameObject);

		m_Childs.Add(uiBase.gameObject);
	}
	
	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		Dictionary<string, object> dataTips = new Dictionary<string, object>();
		dataTips.Add("index", (int)data[index]);
		dataTips.Add("CheckOpen", (System.Action)PassingParameter["CheckOpen"]);

		((WidgetNews)drvcol).UpdateData(dataTips, null);
	}
}
