/*
 * Shows the player's berries and seeds in a scrolling list, each wrapped in a SeedBerryWrapper.
 * Setup does the whole start-up: it builds parameters, installs the loader, runs the base start-up
 * and resorts the wrap content.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrumRollViewSeedList : DrumRollView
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


    /// <summary>
    /// Left empty so Unity's start call does not start the view.
    /// </summary>
    protected override void Start()
    {
		//Nothing
    }


    /// <summary>
    /// Adds berries first, then seeds, and skips any with a count of 0 or less. Dictionary.Add
    /// throws if "Data" already exists, so this expects the fresh dictionary that Setup creates.
    /// </summary>
    void LoadSeedData()
    {
        List<userBerryData> BerryList = masterDataManager.Instance.userMonster.GetBerryDataList();
        foreach (userBerryData element in BerryList)
        {
            if (element.BerryCount > 0)
                Data.Add(new SeedBerryWrapper(null,element));
        }
        List<userSeedData> SeedList = masterDataManager.Instance.userMonster.GetSeedDataList();
        foreach (userSeedData element in SeedList)
        {
			if (element.SeedCount > 0)
	            Data.Add(new SeedBerryWrapper(element,null));
        }
		PassingParameter.Add("Data", Data);

    }


}

/// <summary>
/// Exactly one of seed and berry is set; the null one tells which kind the entry is.
/// </summary>
public class SeedBerryWrapper
{
	public userSeedData seed;
	public userBerryData berry;

	public SeedBerryWrapper(userSeedData s, userBerryData b) {
		seed = s;
		berry = b;
	}
}
