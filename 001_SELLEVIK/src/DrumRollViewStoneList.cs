/*
 * Shows the player's stones with a count above 0 in a scrolling list. Setup builds parameters,
 * installs the loader, runs the base start-up and resorts the wrap content, while Start does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrumRollViewStoneList : DrumRollView
{
	public bool isSetup { get; set; }

	[SerializeField]
	protected UIWrapContent DRVWrap;

	public void Setup() {
		PassingParameter = new Dictionary<string, object>();
		LoadData = LoadSeedData;

		base.Start();
		isSetup = true;

		DRVWrap.SortBasedOnScrollMovement();
	}


    protected override void Start()
    {
		//Nothing
    }


    void LoadSeedData()
    {
        foreach (userStoneData element in masterDataManager.Instance.userMonster.stoneDataList)
        {
			if (element.StoneCount > 0)
	            Data.Add(element);
        }
		PassingParameter.Add("Data", Data);

    }
}
