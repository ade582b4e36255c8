/*
 * Shows the grade challenge widget for the frame given as "FrameId" (1 if absent), and replaces
 * itself with PopupGradeList when its list button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGradeChallenge : UIWindow 
{

	[SerializeField]
	private Transform m_widgetLocator;

	private int m_frameId = 1;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string,object>> cb)
	{
		base.Initialize (data, cb);

		m_frameId = UIUtil.GetData<int> (data, "FrameId", 1);


		Dictionary<string, object> widgetParam = new Dictionary<string, object>();
		widgetParam.Add("FrameId", m_frameId);

		UIManager.LoadCommonWidget("WidgetGradeChallenge", widgetParam, m_widgetLocator);
	}

	public void OnClick_OpenGradeList()
	{


		UIManager.ShowModal("PopupGradeList");
		Hide ();
	}





}
