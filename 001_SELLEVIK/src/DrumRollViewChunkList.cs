using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of the monster pieces the player holds, monster by monster, with zero-count pieces left
/// out; built on Setup.
/// </summary>
public class DrumRollViewChunkList : DrumRollView
{
	public bool isSetup { get; set; }

	[SerializeField]
	protected UIWrapContent DRVWrap;

	public void Setup()
	{
		PassingParameter = new Dictionary<string, object>();
		// The rows hand their icons the window the list is in.
		PassingParameter.Add("ParentWindow", GetComponentInParent<UIWindow>());
		LoadData = LoadChunkData;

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

	void LoadChunkData()
	{
		// One entry a monster, its id (the icon counts its pieces), where any of its pieces is held.
		foreach (var chunks in masterDataManager.Instance.userMonster.monsterChunkDataList)
		{
			foreach (var chunk in chunks.Value)
			{
				if (chunk.num > 0)
				{
					Data.Add(chunks.Key);
					break;
				}
			}
		}
		PassingParameter.Add("Data", Data);
	}
}
