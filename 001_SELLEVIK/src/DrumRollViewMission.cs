/*
 * Fills a drum-roll list with the mission entries from master data and builds one
 * "ListPartMission" widget per row. The view puts its Data list and CbParam into PassingParameter,
 * sets LoadMissionData as the loader, then runs the base Start and RebuildDrumRow. Each row reads
 * CbParam back from PassingParameter, either to build a widget or to refresh an existing one.
 */
using System;
using System.Collections.Generic;


public class DrumRollViewMission : DrumRollView
{
	public Dictionary<string, object> CbParam { get; set; }

	protected override void Start()
	{
		PassingParameter = new Dictionary<string, object> ();
		PassingParameter.Add("Data", Data);
		PassingParameter.Add("CbParam", CbParam);
		LoadData = LoadMissionData;
		base.Start ();
		RebuildDrumRow ();
	}

	private void LoadMissionData()
	{
		MissionData md = masterDataManager.Instance.missionData;

		foreach (MissionListData mld in md.missionList) 
		{			
			Data.Add (mld);
		}
	}

	public UIPanel GetUIPanel()
	{
		return ScrollView.GetComponent<UIPanel>();
	}
}

public class DrumRollViewMissionRow : DRVRow
{
	protected override void CreateColumn(int index)
	{
		// CbParam must hold ModalMission, MissionCount and WorldMap; a missing key makes the
		// Dictionary indexer throw KeyNotFoundException.
		var cbParam = (Dictionary<string, object>)PassingParameter["CbParam"];

		Dictionary<string, object> parm = new Dictionary<string, object> ();
		parm.Add("Index", index);
		parm.Add("ModalMission", cbParam["ModalMission"]);
		parm.Add("MissionCount", cbParam["MissionCount"]);
		parm.Add("WorldMap", cbParam["WorldMap"]);

		UIBase widget = UIManager.LoadCommonWidget("ListPartMission", parm, null, true);
		UIUtil.RecursiveLayerChange(widget.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(this.gameObject, widget.gameObject);
		m_Childs.Add(widget.gameObject);
	}
	protected override void UpdateColumns()
	{
		base.UpdateColumns();
	}

	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		var cbParam = (Dictionary<string, object>)PassingParameter["CbParam"];

		Dictionary<string, object> parm = new Dictionary<string, object> ();
		parm.Add("Index", index);
		parm.Add("ModalMission", cbParam["ModalMission"]);
		parm.Add("MissionCount", cbParam["MissionCount"]);
		parm.Add("WorldMap", cbParam["WorldMap"]);

		// Converts the data index to a child slot: with m_IndexToData at 10, index 12 updates the
		// WidgetMission in m_Childs[2].
		m_Childs[index - m_IndexToData].GetComponent<WidgetMission>().UpdateData(parm, null);
	}
}
