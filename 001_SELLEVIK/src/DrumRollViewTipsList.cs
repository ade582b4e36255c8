/*
 * Fills a drum-roll list with the tips of type TuToWorld from master data assets. Rows get only
 * the Data list through PassingParameter, which is set before the base Start and RebuildDrumRow
 * run.
 */
using System.Collections.Generic;
using UnityEngine;


public class DrumRollViewTipsList : DrumRollView
{
	[SerializeField]
	private UIPanel panel;

	public int level { get; set; }

	public UIPanel Panel 
	{
		get { return panel; }
	}

	protected override void Start()
	{
		PassingParameter = new Dictionary<string, object> ();
		PassingParameter.Add("Data", Data);
		LoadData = LoadTipsData;
		base.Start ();
		RebuildDrumRow ();
	}

	private void LoadTipsData()
	{
		List<TipsTable.TipsData> list = MasterDataAssets.GetTipsList (TipsTable.TipUIType.TuToWorld);
		for (int i = 0; i < list.Count; i++) 
		{			                          
			Data.Add (list [i]);
		}
	}
}
