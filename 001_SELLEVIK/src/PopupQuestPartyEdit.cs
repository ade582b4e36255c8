using UnityEngine;
using System;
using System.Collections.Generic;

//=============================================================================
/// <summary>
/// クエストの事前のパーティ編成
/// </summary>
public class PopupQuestPartyEdit : WindowMonsterPartyEdit
{
	[SerializeField]
	private UIPanel ScrollViewPanel;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// Save to call before initialize because generating parent will be later then current depth setting
		SetPanelDepthByParent(ScrollViewPanel, 1);
		base.Initialize(data, cb);
	}
}
