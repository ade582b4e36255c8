/*
 * Drum-roll view listing the monsters of one gacha level: Start shares Data through
 * PassingParameter, installs LoadMonsterData as the loader, runs the base start and rebuilds the
 * rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrumRollViewGachaList : DrumRollView
{
	[SerializeField] private UIPanel panel;
	
	public int level { get; set; }
	
	public UIPanel Panel { get { return panel; } }
	
	protected override void Start ()
	{
		PassingParameter = new Dictionary<string, object>();
		PassingParameter.Add("Data", Data);
		LoadData = LoadMonsterData;
		
		base.Start ();
		
		RebuildDrumRow();
	}
	
	void LoadMonsterData()
	{
		GachaData gachaData = masterDataManager.Instance.gachaData;
		List<GachaMonster> dataBuff = gachaData.gachaMonsterList[level];
		List<monsterMasterData> monsterData = new List<monsterMasterData>();
		
		foreach(GachaMonster monster in dataBuff)
		{
			monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(monster.monsterId);
			// The ribbon flag is written onto the master record as 1 or 0, so the sort below can
			// compare it as a number.
			monsterMasterData.ribbonFlg = monster.ribbonFlg?1:0;
			monsterData.Add(monsterMasterData);
		}	

		// Ribboned entries come first, then higher Rare, then ascending MonsterCollectionId; for
		// example, a ribboned rarity 3 sorts ahead of an unribboned rarity 5.
		monsterData.Sort((x, y) =>
		{
			if (x.ribbonFlg != y.ribbonFlg)
				return (y.ribbonFlg - x.ribbonFlg);
				
			if (x.Rare != y.Rare)
				return (y.Rare - x.Rare);
		
			return (x.MonsterCollectionId - y.MonsterCollectionId);
		}
		);
		
		// Maps the sorted master records back to their GachaMonster entries, taking the first
		// entry whose id matches.
		foreach(monsterMasterData monster in monsterData)
		{
			foreach(GachaMonster data in dataBuff)
			{
				if(monster.MonsterId == data.monsterId)
				{
					Data.Add(data);
					break;
				}
			}
		}
	}
}
