/*
 * Capture sub screen: on initialization it shows the decoration matching the user's league level
 * and today's round type, and loads the capture widget once under CapturePosition.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChampionshipSubScreenCapture : ChampionshipSubScreenBase
{
	[SerializeField] private List<GameObject> DecorationListRookie = null;
	[SerializeField] private List<GameObject> DecorationListVeteran = null;
	[SerializeField] private GameObject CapturePosition = null;

	private List<GameObject> DecorationList {
		get {
			// Each read deactivates all decorations of the other league level before returning
			// this level's list; any other level gives null and touches nothing.
			switch (masterDataManager.Instance.userDataInfo.LeagueLevelType) {
				case PvPInfomation.LeagueLevelType.ROOKIE:
					for (int i = 0; i < DecorationListVeteran.Count; ++i) UIUtil.SetActive(DecorationListVeteran[i], false);					
					return DecorationListRookie;
				case PvPInfomation.LeagueLevelType.VETERAN:
					for (int i = 0; i < DecorationListRookie.Count; ++i) UIUtil.SetActive(DecorationListRookie[i], false);
					return DecorationListVeteran;
							
				default:
					return null; }}}
			
	public override ScreenChampionship.SubScreen SubScreen { get { return ScreenChampionship.SubScreen.CAPTURE; } }

	private WidgetChampionshipCapture m_widget = null;

	protected override void InitializeSubScreen(Dictionary<string, object> param)
	{
		Setup();
	}

	private void Setup()
	{
		SetupDecoration();
		SetupCaptureWidget();
	}

	private void SetupDecoration()
	{
		if (DecorationList == null) return;
		if (TodaySchedule == null) return;
		for (int i = 0; i < DecorationList.Count; i++)
		{
			if (DecorationList[i] == null) continue;
			// Only the element whose index equals RoundType's numeric value stays active; if that
			// value is 1, element 1 is shown and the rest hidden.
			DecorationList[i].SetActive(i == (int)TodaySchedule.RoundType);
		}
	}

	private void SetupCaptureWidget()
	{
		if (m_widget == null)
		{
			var param = new Dictionary<string, object>();
			// This sub screen never calls InitializeFinish itself; it hands it to the widget under
			// this key, so the base class's activation step runs only if the widget invokes it.
			param.Add("InitializeFinish", new System.Action(InitializeFinish));
			m_widget = (WidgetChampionshipCapture)UIManager.LoadCommonWidget(
				"UIPrefabs/WidgetChampionshipCapture", param, CapturePosition.transform, true);
		}
	}

	public override void EnterAnimationEnd()
	{
		base.EnterAnimationEnd();
	}

	public override void LeaveAnimationEnd()
	{
		base.LeaveAnimationEnd();
	}
}
