using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The look-ups of MasterDataAssets in the monster, title, tips, stage and soul tables, and the
/// filling of masterDataManager's master lists from the loaded tables.
/// </summary>
public partial class MasterDataAssets
{
	/// <summary>
	/// Reads the tables again (from the master data bundle, once downloaded) and fills
	/// masterDataManager's master lists (monsters with their evolution order, stages, areas,
	/// evolutions) and the weapon and artifact masters from them.
	/// </summary>
	public static void LoadAllMasterDataFromAssets()
	{
		DataAssetManager.Instance.LoadAllTables_Sync();
		masterDataManager master = masterDataManager.Instance;

		Dictionary<int, List<monsterMasterData>> evolveMap = new Dictionary<int, List<monsterMasterData>>();
		IEnumerable<MonsterTable.MonsterData> monsters = Rows<MonsterTable, MonsterTable.MonsterData>(t => t.GetAllData)
			.OrderBy(d => d.MonsterCategoryId).ThenBy(d => d.EvolutionStep);
		master.monsterMasterDataList.Clear();
		foreach (MonsterTable.MonsterData row in monsters)
		{
			master.monsterMasterDataList[row.MonsterId] = monsterMasterData.makeInstance(row, evolveMap);
		}
		foreach (monsterMasterData monster in master.monsterMasterDataList.Values)
		{
			monster.SetNextEvolveMonster(evolveMap);
		}

		master.clearWorldStageMasterList();
		foreach (WorldStageTable.WorldStageData row in Rows<WorldStageTable, WorldStageTable.WorldStageData>(t => t.GetAllData))
		{
			master.addWorldStageMasterList(new WorldStageMasterData(row));
		}

		master.clearWorldAreaMasterList();
		foreach (WorldAreaTable.WorldAreaData row in Rows<WorldAreaTable, WorldAreaTable.WorldAreaData>(t => t.GetAllData))
		{
			master.addWorldAreaMasterList(WorldAreaMasterData.makeInstance(row));
		}

		master.clearEvolutionMasterList();
		foreach (MonsterEvolutionTable.MonsterEvolutionData row in Rows<MonsterEvolutionTable, MonsterEvolutionTable.MonsterEvolutionData>(t => t.GetAllData))
		{
			master.addEvolutionMasterList(evolutionMasterData.makeInstance(row));
		}

		WeaponManager weapons = Singleton<WeaponManager>.Instance;
		weapons.SetWeaponMaster(Rows<WeaponTable, WeaponTable.WeaponData>(t => t.GetAllData).Select(WeaponMasterCache.makeInstance).ToArray());
		weapons.SetWeaponGrowthMaster(Rows<WeaponGrowthTable, WeaponGrowthTable.WeaponGrowthData>(t => t.GetAllData).Select(WeaponGrowthMasterCache.makeInstance).ToArray());
		weapons.SetWeaponSkillMaster(Rows<WeaponActionSkillTable, WeaponActionSkillTable.WeaponActionSkillData>(t => t.GetAllData).Select(WeaponActionSkillMasterCache.makeInstance).ToArray());
		Singleton<ArtifactManager>.Instance.SetArtifactMaster(Rows<ArtifactTable, ArtifactTable.ArtifactData>(t => t.GetAllData).Select(ArtifactMasterCache.makeInstance).ToArray());
	}

	public static MonsterTable.MonsterData GetMonsterRecord(int monsterId)
	{
		return Array.Find(Rows<MonsterTable, MonsterTable.MonsterData>(t => t.GetAllData), d => d.MonsterId == monsterId);
	}

	/// <summary>
	/// The monsters of a category, in order of evolution step.
	/// </summary>
	public static List<MonsterTable.MonsterData> GetMonsterRecordsByCategory(int categoryId)
	{
		return Rows<MonsterTable, MonsterTable.MonsterData>(t => t.GetAllData)
			.Where(d => d.MonsterCategoryId == categoryId).OrderBy(d => d.EvolutionStep).ToList();
	}

	public static MonsterTable.MonsterData[] GetMonsterRecordsByCategoryArray(int categoryId)
	{
		return GetMonsterRecordsByCategory(categoryId).ToArray();
	}

	public static MonsterTable.MonsterData GetMonsterRecordWithCategoryAndEvolutionStep(int categoryId, int evolutionStep)
	{
		return Array.Find(Rows<MonsterTable, MonsterTable.MonsterData>(t => t.GetAllData), d => d.MonsterCategoryId == categoryId && d.EvolutionStep == evolutionStep);
	}

	/// <summary>
	/// The monster the evolution material stands for.
	/// </summary>
	public static MonsterTable.MonsterData GetMonsterRecordWithMaterial(int materialId)
	{
		return Array.Find(Rows<MonsterTable, MonsterTable.MonsterData>(t => t.GetAllData), d => d.MaterialId == materialId);
	}

	/// <summary>
	/// The monster the stage lets be reborn.
	/// </summary>
	public static MonsterTable.MonsterData GetRebirthMonsterFromStageId(int stageId)
	{
		return Array.Find(Rows<MonsterTable, MonsterTable.MonsterData>(t => t.GetAllData), d => d.RebirthStageId > 0 && d.RebirthStageId == stageId);
	}

	/// <summary>
	/// The rebirths of a monster category (its BaseMonsterCategoryId), in their order.
	/// </summary>
	public static List<MonsterRebirthRelationTable.MonsterRebirthRelationData> GetMonsterRebirthDataList(int categoryId)
	{
		return Rows<MonsterRebirthRelationTable, MonsterRebirthRelationTable.MonsterRebirthRelationData>(t => t.GetAllData)
			.Where(d => d.BaseMonsterCategoryId == categoryId).OrderBy(d => d.Idx).ToList();
	}

	public static MonsterRebirthRelationTable.MonsterRebirthRelationData[] GetMonsterRebirthDataListArray(int categoryId)
	{
		return GetMonsterRebirthDataList(categoryId).ToArray();
	}

	/// <summary>
	/// The rebirths that need a monster of the category.
	/// </summary>
	public static List<MonsterRebirthRelationTable.MonsterRebirthRelationData> GetMonsterRebirthDataListByNeedMonster(int categoryId)
	{
		return Rows<MonsterRebirthRelationTable, MonsterRebirthRelationTable.MonsterRebirthRelationData>(t => t.GetAllData)
			.Where(d => d.NeedMonsterCategoryId == categoryId).ToList();
	}

	public static TitleTable.TitleData GetTitleById(int titleId)
	{
		return Array.Find(Rows<TitleTable, TitleTable.TitleData>(t => t.GetAllData), d => d.TitleId == titleId);
	}

	public static TipsTable.TipsData GetTipsData(int tipsId)
	{
		return Array.Find(Rows<TipsTable, TipsTable.TipsData>(t => t.GetAllData), d => d.TipsId == tipsId);
	}

	/// <summary>
	/// The tips of a category by priority: for the area's stages when areaId is given, for the
	/// stage (or any stage) when stageId is; hidden tips only for a beginner.
	/// </summary>
	public static List<TipsTable.TipsData> GetTipsList(int categoryId, int areaId = 0, int stageId = 0, bool isGreenHorn = false)
	{
		return Rows<TipsTable, TipsTable.TipsData>(t => t.GetAllData)
			.Where(d => d.CategoryId == categoryId
				&& (isGreenHorn || d.Hidden == 0)
				&& (stageId <= 0 || d.WorldStageId == 0 || d.WorldStageId == stageId)
				&& (areaId <= 0 || IsStageInArea(d.WorldStageId, areaId)))
			.OrderBy(d => d.Priority).ToList();
	}

	public static List<TipsTable.TipsData> GetTipsList(TipsTable.TipUIType type)
	{
		return GetTipsList((int)type);
	}

	public static TipsTable.TipsData[] GetTipsListArray(int categoryId, int areaId, int stageId, bool isGreenHorn)
	{
		return GetTipsList(categoryId, areaId, stageId, isGreenHorn).ToArray();
	}

	/// <summary>
	/// The first tip of the category for a stage of the area.
	/// </summary>
	public static TipsTable.TipsData GetTipsStageData(int categoryId, int areaId)
	{
		return GetTipsList(categoryId, areaId).FirstOrDefault(d => d.WorldStageId > 0);
	}

	private static bool IsStageInArea(int stageId, int areaId)
	{
		WorldStageTable.WorldStageData stage = GetWorldStageMasterByDungeonID(stageId);
		return stage != null && stage.WorldAreaId == areaId;
	}

	public static WorldStageTable.WorldStageData GetWorldStageMasterByDungeonID(int stageId)
	{
		return Array.Find(Rows<WorldStageTable, WorldStageTable.WorldStageData>(t => t.GetAllData), d => d.WorldStageId == stageId);
	}

	/// <summary>
	/// The stage of the boss of that stage type and difficulty.
	/// </summary>
	public static WorldStageTable.WorldStageData GetStageIdFromBossIdAndTypeAndDifficulty(int bossMonsterId, int type, int difficulty)
	{
		return Array.Find(Rows<WorldStageTable, WorldStageTable.WorldStageData>(t => t.GetAllData),
			d => d.BossMonsterId == bossMonsterId && d.Type == type && d.Difficulty == difficulty);
	}

	/// <summary>
	/// The challenges (extra goals) of a stage.
	/// </summary>
	public static WorldChallengeTable.WorldChallengeData GetStageChallengeData(int stageId)
	{
		return Array.Find(Rows<WorldChallengeTable, WorldChallengeTable.WorldChallengeData>(t => t.GetAllData), d => d.WorldStageId == stageId);
	}

	/// <summary>
	/// The items the stages of the area drop.
	/// </summary>
	public static WorldStageChunkTable.WorldStageChunkData[] GetWorldStageChunkItemArray(int areaId)
	{
		return Array.FindAll(Rows<WorldStageChunkTable, WorldStageChunkTable.WorldStageChunkData>(t => t.GetAllData), d => IsStageInArea(d.WorldStageId, areaId));
	}

	/// <summary>
	/// The items of that asset category the stages of the area drop.
	/// </summary>
	public static WorldStageChunkTable.WorldStageChunkData[] GetWorldStageChunkItemByCategoryArray(int areaId, int category)
	{
		return Array.FindAll(GetWorldStageChunkItemArray(areaId), d => d.AssetCategory == category);
	}

	/// <summary>
	/// The items the stage drops (of the area, when one is given).
	/// </summary>
	public static WorldStageChunkTable.WorldStageChunkData[] GetWorldStageChunkReverseLookupArray(int stageId, int areaId)
	{
		return Array.FindAll(Rows<WorldStageChunkTable, WorldStageChunkTable.WorldStageChunkData>(t => t.GetAllData),
			d => d.WorldStageId == stageId && (areaId <= 0 || IsStageInArea(d.WorldStageId, areaId)));
	}

	/// <summary>
	/// A soul seed (soul piece).
	/// </summary>
	public static MonsterSoulPieceTable.MonsterSoulPieceData GetMonsterSeed(int seedId)
	{
		return Array.Find(Rows<MonsterSoulPieceTable, MonsterSoulPieceTable.MonsterSoulPieceData>(t => t.GetAllData), d => d.MonsterSoulPieceId == seedId);
	}

	/// <summary>
	/// The seeds a monster's soul piece group asks at each soul level: the rows of the group by
	/// their soul level.
	/// </summary>
	public static DictionaryTable GetSeedGroupTable(int groupId)
	{
		DictionaryTable table = new DictionaryTable();
		foreach (MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData row in SeedGroup(groupId))
		{
			table[row.Souls.ToString()] = row;
		}
		return table;
	}

	/// <summary>
	/// The seeds the group asks at that soul level.
	/// </summary>
	public static MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData[] GetSeedGroupForMonsterArray(int groupId, int souls)
	{
		return SeedGroup(groupId).Where(d => d.Souls == souls).ToArray();
	}

	private static IEnumerable<MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData> SeedGroup(int groupId)
	{
		return Rows<MonsterSoulPieceGroupTable, MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData>(t => t.GetAllData).Where(d => d.GroupId == groupId);
	}

	/// <summary>
	/// A soul berry.
	/// </summary>
	public static MonsterSoulBerryTable.MonsterSoulBerryData GetMonsterBerry(int berryId)
	{
		return Array.Find(Rows<MonsterSoulBerryTable, MonsterSoulBerryTable.MonsterSoulBerryData>(t => t.GetAllData), d => d.MonsterSoulBerryId == berryId);
	}

	/// <summary>
	/// The berries of a monster's soul berry group.
	/// </summary>
	public static MonsterSoulBerryGroupTable.MonsterSoulBerryGroupData[] GetBerryGroupArray(int groupId)
	{
		return Array.FindAll(Rows<MonsterSoulBerryGroupTable, MonsterSoulBerryGroupTable.MonsterSoulBerryGroupData>(t => t.GetAllData), d => d.GroupId == groupId);
	}

	/// <summary>
	/// Loads the monster list's filter (genre) table when it is not loaded yet.
	/// </summary>
	public static void LoadMonsterGrepMaster()
	{
		if (Table<GenreGrepTable>() == null)
		{
			DataAssetManager.Instance.StartCoroutine(DataAssetManager.Instance.LoadTable_Async("GenreGrepTable"));
		}
	}
}
