/*
 * Lists one entry per information item, storing only the indices 0 to n-1 as Data. Start copies
 * the callback into PassingParameter as "CheckOpen", so SetCallback must run before Start for rows
 * to receive it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class DrumRollViewNews :  DrumRollView
{
	[SerializeField]
	private UIPanel panel;

	public UIPanel Panel 
	{
		get { return panel; }
	}

	private Action callback;
	public void SetCallback(Action cb)
	{
		callback = cb;
	}

	protected override void Start()
	{
		PassingParameter = new Dictionary<string, object> ();
		PassingParameter.Add("Data", Data);
		PassingParameter.Add("CheckOpen", callback);
		LoadData = LoadNewsData;
		base.Start ();
		RebuildDrumRow ();
	}

	private void LoadNewsData()
	{
		int limit = masterDataManager.Instance.userEtcData.informationListItems.Length;
		for (int i = 0; i < limit; i++ ) 
		{			
			Data.Add (i);
		}
	}


}
