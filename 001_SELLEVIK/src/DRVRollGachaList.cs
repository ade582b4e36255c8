/*
 * Builds and refreshes rows of gacha monster entries: CreateColumn spawns a ListPartGachamonster
 * widget for one index and parents it here, and SetDataByIndex pushes the item at an index into a
 * recycled WidgetGachaList.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRollGachaList : DRVRow
{	
	List<object> data;
	
	protected override void CreateColumn(int index)
	{
		// The list is kept in a field only here, so SetDataByIndex needs a CreateColumn call first
		// or data is still null.
		data = (List<object>)PassingParameter["Data"];
		
		Dictionary<string, object> spawnGachaData = new Dictionary<string, object>();
		spawnGachaData.Add("GachaMonster", (GachaMonster)data[index]);
		
		UIBase uiBase = UIManager.LoadCommonWidget("ListPartGachamonster", spawnGachaData);
		
		NGUITools.AddChildWithoutInstantiate(this.gameObject, uiBase.gameObject);
		
		m_Childs.Add(uiBase.gameObject);
	}
	
	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		Dictionary<string, object> dataGachaItem = new Dictionary<string, object>();
		dataGachaItem.Add("GachaMonster", (GachaMonster)data[index]);
		
		((WidgetGachaList)drvcol).UpdateData(dataGachaItem, null);
	}
}
