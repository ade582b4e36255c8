/*
 * Builds one row of stone icons from the userStoneData entries in PassingParameter's "Data" list.
 * CreateColumn creates each icon from its stone. UpdateColumns refreshes the existing StoneIcon
 * children, and SetDataByIndex rebuilds one only when its stone changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRowStoneList : DRVRow
{
	List<object>	data;
	
	protected override void CreateColumn(int index)
	{
		data = (List<object>)PassingParameter["Data"];

		userStoneData StoneData = (userStoneData)data[index];
		GameObject go = StoneData.CreatePrefab();
		UIUtil.RecursiveLayerChange(go.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(gameObject, go);
		m_Childs.Add( go );
	}
	
	protected override void UpdateColumns()
	{
		if (m_Childs == null || m_Childs.Count <= 0) { return; }
		for (int i=0; i<m_Childs.Count; ++i)
		{
			if (i >= Column) { return; }
			DRVColumn drvcol = m_Childs[i].GetComponent<StoneIcon>();
			SetDataByIndex(m_IndexToData+i, drvcol);
		}
	}

	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit=false)
	{
		userStoneData StoneData = (userStoneData)data[index];
		StoneIcon m_StoneIcon = (StoneIcon)drvcol;

		bool IsRebuild = false;
		// Touch is turned back on at every refresh, even when nothing is rebuilt.
		m_StoneIcon.setTouchEnabled(true);

		// An icon with no master data yet is always filled. Otherwise it is rebuilt only when its
		// stone id differs from the entry's.
		if (m_StoneIcon.StoneMasterData == null)
		{
			IsRebuild = true;
		}
		else
			IsRebuild = StoneData.StoneID != m_StoneIcon.StoneData.StoneID;

		if (IsRebuild)
		{
			Dictionary<string, object> siParam = new Dictionary<string, object>();
			siParam.Add("StoneData", StoneData );
			m_StoneIcon.UpdateData( siParam, null );
		}
	}
}
