/*
 * Builds one row of a recycled list of item chunk icons. Each column gets the parent window and
 * the int at its index in the "Data" list taken from PassingParameter. CreateColumn loads a new
 * icon widget; SetDataByIndex reuses an existing one by pushing the same two parameters into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRowChunkList : DRVRow
{
	WidgetItemChunkIcon icon;
	List<object>	data = new List<object>();

	protected override void CreateColumn(int index)
	{
		// The list is read again on each column creation, and SetDataByIndex later indexes this
		// stored copy. Its entries must be boxed ints.
		data = (List<object>)PassingParameter["Data"];

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("ParentWindow", (UIWindow)PassingParameter["ParentWindow"]);
		param.Add("monsterId", (int)data[index]);
		
		// The field keeps only the most recently created icon.
		icon = UIManager.LoadCommonWidget("WidgetItemIcon", param, null, true) as WidgetItemChunkIcon;
		
		GameObject go = icon.gameObject;
		UIUtil.RecursiveLayerChange(go.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(gameObject, go);
		m_Childs.Add(go);
	}

	protected override void UpdateColumns()
	{
		base.UpdateColumns();
	}

	/// <summary>
	/// Pushes new parameters into every reused column, with no check for whether the shown id has
	/// changed.
	/// </summary>
	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		Dictionary<string, object> muParam = new Dictionary<string, object>();
		muParam.Add("ParentWindow", (UIWindow)PassingParameter["ParentWindow"]);
		muParam.Add("monsterId", (int)data[index]);
		(drvcol as WidgetItemChunkIcon).UpdateData(muParam, null);
	}
}
