/*
 * Lists all frames from the master data in rows of three, one ListPartGradeList widget per row,
 * and opens PopupGradeChallenge for a chosen frame in place of itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGradeList : UIWindow {

	[SerializeField]
	private UIPanel m_scrollPanel;

	[SerializeField]
	private UIPanel m_scrollBarPanel;

	[SerializeField]
	private UITable m_table;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);

		SetPanelDepthByParent(m_scrollPanel, 1);
		SetPanelDepthByParent(m_scrollBarPanel, 2);

		int totalFrameCount = MasterDataAssets.GetAllFrames().Length;
		// Rounds up, so 7 frames give 2 + 1 = 3 rows and 6 frames give 2.
		int totalRow = ((totalFrameCount / 3)) + ((totalFrameCount % 3 == 0)?0:1);

		for(int i = 0; i < totalRow; i++)
		{
			Dictionary<string, object> widgetParam = new Dictionary<string, object>();
			widgetParam.Add("Category", i + 1);
			widgetParam.Add("ParentList", this);

			ListPartGradeList widget = UIManager.LoadCommonWidget("ListPartGradeList", widgetParam, m_table.transform) as ListPartGradeList;
			// Zero-padded names such as 00000010 sort after 00000009, which keeps the rows in
			// creation order.
			widget.name = i.ToString("D8");
		}

		m_table.Reposition();
	}

	public void OpenFrameDetails(int targetFrameId)
	{
		// Frames more than one above the user's current FrameId are ignored; at FrameId 4, frames
		// up to 5 can be opened.
		if(targetFrameId > masterDataManager.Instance.userDataInfo.FrameId + 1) 
		{
			return;
		}

		Dictionary<string, object> widgetParam = new Dictionary<string, object>();
		widgetParam.Add("FrameId", targetFrameId);

		UIManager.ShowModal("PopupGradeChallenge", widgetParam);
		Hide(); 
	}
}
