/*
 * Builds one row of icons for entries that each wrap a seed or a berry. When both are set, the
 * seed takes priority. CreateColumn creates the matching prefab. SetDataByIndex reuses the
 * SeedIcon and rebuilds it only when the kind or id shown differs from the entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRowSeedList : DRVRow
{
	List<object>	data;

	protected override void CreateColumn(int index)
	{
		data = (List<object>)PassingParameter["Data"];
		SeedBerryWrapper sbw = (SeedBerryWrapper)data[index];
		GameObject go = null;

		// The seed is checked first, so a wrapper holding both a seed and a berry shows the seed.
		if (sbw.seed != null)
		{
			go = sbw.seed.CreatePrefab();
		}
		else if (sbw.berry != null)
		{
			go = sbw.berry.CreatePrefab();
		}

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
			DRVColumn drvcol = m_Childs[i].GetComponent<SeedIcon>();
			SetDataByIndex(m_IndexToData+i, drvcol);
		}
	}

	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit=false)
	{
		SeedBerryWrapper sbw = (SeedBerryWrapper)data[index];
		SeedIcon m_StoneIcon = (SeedIcon)drvcol;

		bool IsRebuild = false;
		// Touch is turned back on at every refresh, even when nothing is rebuilt.
		m_StoneIcon.setTouchEnabled(true);

		// A rebuild happens when the icon is empty, when it switches between berry and seed, or
		// when the kind stays the same but the id differs. Example: an icon showing berry 3 with
		// an entry for berry 7 is rebuilt.
		if (m_StoneIcon.SeedMasterData == null && m_StoneIcon.BerryMasterData == null)
		{
			IsRebuild = true;
		}
		else if (m_StoneIcon.uBerryData != null && sbw.berry == null)
		{
			IsRebuild = true;
		}
		else if (m_StoneIcon.SeedData != null && sbw.seed == null)
		{
			IsRebuild = true;
		}
		else if (m_StoneIcon.uBerryData != null 
			&& sbw.berry != null
			&& m_StoneIcon.uBerryData.BerryID != sbw.berry.BerryID)
		{
			IsRebuild = true;
		}
		else if (m_StoneIcon.SeedData != null
			&& sbw.seed != null
			&& m_StoneIcon.SeedData.SeedID != sbw.seed.SeedID)
		{
			IsRebuild = true;
		}

		if (IsRebuild)
		{
			Dictionary<string, object> siParam = new Dictionary<string, object>();
			// Only one key is passed, and the seed again takes priority over the berry.
			if (sbw.seed != null)
			{
				siParam.Add( "SeedData", sbw.seed );
			}
			else if (sbw.berry != null)
			{
				siParam.Add("userBerryData", sbw.berry);
			}
			m_StoneIcon.UpdateData( siParam, null );
		}
	}
}
