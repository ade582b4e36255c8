/*
 * Builds one row of material icons from the userMaterialData entries in PassingParameter's "Data"
 * list. CreateColumn creates each icon from its material entry, while UpdateColumns refills the
 * existing MaterialIcon children with the entries they now map to.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRowMaterialList : DRVRow
{
	List<object>	data;
	
	protected override void CreateColumn(int index)
	{
		// Stored here so SetDataByIndex indexes the same list the columns were created from.
		data = (List<object>)PassingParameter["Data"];

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("ParentWindow", (UIWindow)PassingParameter["ParentWindow"]);

		userMaterialData MaterialData = (userMaterialData)data[index];
		GameObject go = MaterialData.CreatePrefab( param );
		UIUtil.RecursiveLayerChange(go.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(gameObject, go);
		m_Childs.Add( go );
	}
	
	protected override void UpdateColumns()
	{
		// Only existing children are refreshed, and at most Column of them. A child at position i
		// shows entry m_IndexToData + i; for example, a start of 8 with four children shows
		// entries 8 to 11.
		if (m_Childs == null || m_Childs.Count <= 0) { return; }
		for (int i=0; i<m_Childs.Count; ++i)
		{
			if (i >= Column) { return; }
			DRVColumn drvcol = m_Childs[i].GetComponent<MaterialIcon>();
			SetDataByIndex(m_IndexToData+i, drvcol);
		}
	}
	
	protected override void SetDataByIndex( int index, DRVColumn drvcol, bool IsInit=false )
	{
		// The icon always receives new parameters, whether or not the material changed.
		userMaterialData MaterialData = (userMaterialData)data[index];
		MaterialIcon m_MaterialIcon = (MaterialIcon)drvcol;

		Dictionary<string, object> umParam = new Dictionary<string, object>();
		umParam.Add("MaterialData", MaterialData );
		umParam.Add("ParentWindow", (UIWindow)PassingParameter["ParentWindow"]);
		m_MaterialIcon.UpdateData( umParam, null );
		
	}
}
