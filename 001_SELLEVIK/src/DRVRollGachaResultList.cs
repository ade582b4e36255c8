/*
 * Builds and refreshes rows of gacha result entries in the same way as the plain gacha list, but
 * each ListPartGachamonster widget also gets the result flag, the ball-display flag and the
 * texture and hide callbacks from PassingParameter. When balls are shown, the entry at
 * animationIndex is emptied and then revealed, and entries after it stay empty, so the animation
 * decides which entries are visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRollGachaResultList : DRVRow
{	
	List<object> data;
	
	protected override void CreateColumn(int index)
	{
		data = (List<object>)PassingParameter["Data"];
		
		Dictionary<string, object> spawnGachaData = new Dictionary<string, object>();
		spawnGachaData.Add("GachaMonster", (GachaMonster)data[index]);
		spawnGachaData.Add("gachaResult", true);
		spawnGachaData.Add("ShowGachaBall", (bool)PassingParameter["ShowGachaBall"]);
		spawnGachaData.Add("SetGachaBallTexture", (System.Action<GachaBallType, UITexture, ModalGachaResultList.BallType>)PassingParameter["SetGachaBallTexture"]);
		spawnGachaData.Add("ModalHide", (System.Action)PassingParameter["ModalHide"]);
		
		
		UIBase uiBase = UIManager.LoadCommonWidget("ListPartGachamonster", spawnGachaData);
		
		NGUITools.AddChildWithoutInstantiate(this.gameObject, uiBase.gameObject);
		
		m_Childs.Add(uiBase.gameObject);
		
		// Example: with animationIndex 2, indices 0 and 1 show normally, index 2 is emptied then
		// revealed, and index 3 onward stays empty.
		if ((bool)PassingParameter["ShowGachaBall"])
		{
			int animationIndex = (int)PassingParameter["animationIndex"];
			
			if (index == animationIndex)
			{
				((WidgetGachaList)uiBase).ShowEmpty();
				((WidgetGachaList)uiBase).RevealGacha();
			}
			else if(index > animationIndex)
			{
				((WidgetGachaList)uiBase).ShowEmpty();
			}
		}
	}
	
	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		Dictionary<string, object> dataGachaItem = new Dictionary<string, object>();
		dataGachaItem.Add("GachaMonster", (GachaMonster)data[index]);
		dataGachaItem.Add("gachaResult", true);
		dataGachaItem.Add("ShowGachaBall", (bool)PassingParameter["ShowGachaBall"]);
		dataGachaItem.Add("SetGachaBallTexture", (System.Action<GachaBallType, UITexture, ModalGachaResultList.BallType>)PassingParameter["SetGachaBallTexture"]);
		dataGachaItem.Add("ModalHide", (System.Action)PassingParameter["ModalHide"]);
		
		((WidgetGachaList)drvcol).UpdateData(dataGachaItem, null);
		
		// The reveal rule is repeated for recycled columns, so a reused widget gets the same empty
		// or revealed state as a newly created one.
		if ((bool)PassingParameter["ShowGachaBall"])
		{
			int animationIndex = (int)PassingParameter["animationIndex"];
			
			if (index == animationIndex)
			{
				((WidgetGachaList)drvcol).ShowEmpty();
				((WidgetGachaList)drvcol).RevealGacha();
			}
			else if(index > animationIndex)
			{
				((WidgetGachaList)drvcol).ShowEmpty();
			}
		}
	}
}
