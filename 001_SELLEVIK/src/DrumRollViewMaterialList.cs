using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of the materials the player holds, with zero-count materials left out; built on Setup.
/// </summary>
public class DrumRollViewMaterialList : DrumRollView
{
	public bool isSetup { get; set; }

	[SerializeField]
	protected UIWrapContent DRVWrap;

	public void Setup()
	{
		PassingParameter = new Dictionary<string, object>();
		// The rows hand their icons the window the list is in.
		PassingParameter.Add("ParentWindow", GetComponentInParent<UIWindow>());
		LoadData = LoadMaterialData;

		base.Start();
		isSetup = true;

		DRVWrap.SortBasedOnScrollMovement();
	}

	/// <summary>
	/// Kept empty so that loading happens only when Setup is called.
	/// </summary>
	protected override void Start()
	{
	}

	void LoadMaterialData()
	{
		foreach (userMaterialData element in masterDataManager.Instance.userMonster.materialDataList)
		{
			if (element.MaterialNum > 0)
			{
				Data.Add(element);
			}
		}
		PassingParameter.Add("Data", Data);
	}
}
