/*
 * Builds a plain scrolling list of mission widgets, one "ListPartMission" per mission in master
 * data, parented under the grid.
 */
using System.Collections.Generic;
using UnityEngine;


public class ListViewMission : MonoBehaviour
{
	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIPanel panel;

	public Dictionary<string, object> CbParam { get; set; }

	public UIPanel GetUIPanel()
	{
		return panel;
	}

	/// <summary>
	/// CbParam must already hold MissionCount and WorldMap. Each call appends a new set of widgets
	/// to the grid without removing existing children.
	/// </summary>
	public void Load(ModalMission modalWindow)
	{		
		GameObject gridObj = grid.gameObject;

		MissionData md = masterDataManager.Instance.missionData;

		foreach (MissionListData mld in md.missionList) 
		{		
			Dictionary<string, object> parm = new Dictionary<string, object> ();
			parm.Add("CategoryId", mld.missionCategoryId);
			parm.Add("ModalMission", modalWindow);
			parm.Add("MissionCount", CbParam["MissionCount"]);
			parm.Add("WorldMap", CbParam["WorldMap"]);

			UIBase widget = UIManager.LoadCommonWidget("ListPartMission", parm, null, true);
			UIUtil.RecursiveLayerChange(widget.transform, UIManager.LayerNoBlur);
			NGUITools.AddChildWithoutInstantiate(gridObj, widget.gameObject);
		}

		// The grid is repositioned after all children are added so it lays them out, and then the
		// scroll view is reset to its start.
		grid.Reposition ();
		scrollView.ResetPosition ();
	}	
}
