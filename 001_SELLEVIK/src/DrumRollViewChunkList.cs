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
		foreach (var chunks in masterDataManager.Instance.userMonster.monsterChunkDataList.Values)
		{
			foreach (var chunk in chunks)
			{
				if (chunk.num > 0)
				{
					Data.Add(chunk);
				}
			}
		}
		PassingParameter.Add("Data", Data);
	}
}
