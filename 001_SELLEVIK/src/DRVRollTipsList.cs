/*
 * Fills rows of tips: CreateColumn caches the "Data" list, builds a ListTips widget from the
 * TipsTable.TipsData at the index, moves it to the no-blur layer and parents it here, and
 * SetDataByIndex sends the item at an index to a recycled WidgetTipsList.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRollTipsList : DRVRow
{	
	List<object> data;

	protected override void CreateColumn(int index)
	{
		data = (List<object>)PassingParameter["Data"];

		Dictionary<string, object> spawnTipsData = new Dictionary<string, object>();
		spawnTipsData.Add("TipsData", (TipsTable.TipsData)data[index]);
		
		UIBase uiBase = UIManager.LoadCommonWidget("ListTips", spawnTipsData);
		UIUtil.RecursiveLayerChange(uiBase.transform, UIManager.LayerNoBlur);
		
		NGUITools.AddChildWithoutInstantiate(this.gameObject, uiBase.gameObject);

		m_Childs.Add(uiBase.gameObject);
	}
	
	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		Dictionary<string, object> dataTips = new Dictionary<string, object>();
		dataTips.Add("TipsData", (TipsTable.TipsData)data[index]);
		
		((WidgetTipsList)drvcol).UpdateData(dataTips, null);
	}
}
