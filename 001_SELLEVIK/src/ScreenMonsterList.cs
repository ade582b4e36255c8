/*
 * Monster list screen. Awake registers the monster-camp callback, calls
 * SetMonsterInformationCallback with false and finds the sort button label. Initialize shows the
 * indicator and background windows, hides the footer tab and members, shows the back button and
 * writes the count of monsterDataList. OpenSortPopup relabels the sort button when PopupSort
 * closes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class ScreenMonsterList : UIScreen
{
	private UILabel comSortBtnLabel;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{	
		base.Initialize(data, cb);

		WindowIndicator window_header_footer = UIManager.ShowCommonWindow("WindowIndicator", null, null) as WindowIndicator;
		UIManager.ShowCommonWindow("BackgroundWindow", null, null);
		window_header_footer.footer.SwitchFooterTab( false );
		window_header_footer.footer.SwitchBackButton( true );
		window_header_footer.header.SwitchMembers( false );

		transform.FindChild("wrap/BG/MonsterNum/Num").GetComponent<UILabel>().text = Singleton<MonsterManager>.Instance.monsterDataList.Count.ToString();

	}

	private void Awake()
	{	
		MonsterManager.SetMonsterCampCallback(true);
		MonsterManager.SetMonsterInformationCallback(false, null);
		comSortBtnLabel = transform.FindChild("wrap/BG/SORTBtn/VALUE").GetComponent<UILabel>();
	}

	public void OpenSortPopup()
	{
		UIManager.ShowModal("PopupSort", null, (Dictionary<string, object> dict) => { comSortBtnLabel.text = MonsterManager.SortStatus[(int)MonsterManager.CurrentBehaviour]; } );
	}
}
