using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Look-ups in the game's loaded data tables (each table loaded by DataAssetManager under its
/// class name); a look-up in a table that is not loaded finds nothing.
/// </summary>
public partial class MasterDataAssets : MonoBehaviour
{
	/// <summary>
	/// The message whose search key is the given label, from the loaded MessageTable; null when
	/// the table is not loaded or holds no such message.
	/// </summary>
	public static MessageTable.MessageData GetMessageRecord(string uniqueLabel)
	{
		MessageTable table = DataAssetManager.Instance.GetTable("MessageTable") as MessageTable;
		if (table == null || uniqueLabel == null)
		{
			return null;
		}
		foreach (MessageTable.MessageData data in table.GetAllData)
		{
			if (data.SearchKey == uniqueLabel)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// The loaded table of that type, or null.
	/// </summary>
	private static T Table<T>() where T : ScriptableObject
	{
		return DataAssetManager.Instance.GetTable(typeof(T).Name) as T;
	}

	private static TData[] Rows<TTable, TData>(Func<TTable, TData[]> rows) where TTable : ScriptableObject
	{
		TTable table = Table<TTable>();
		return table == null ? new TData[0] : rows(table);
	}

	public static ItemTable.ItemData GetItemData(int itemId)
	{
		return Array.Find(Rows<ItemTable, ItemTable.ItemData>(t => t.GetAllData), d => d.ItemId == itemId);
	}

	/// <summary>
	/// The constant whose name is the label.
	/// </summary>
	public static ConstantNumberTable.ConstantNumberData GetConstantNumber(string uniqueLabel)
	{
		return Array.Find(Rows<ConstantNumberTable, ConstantNumberTable.ConstantNumberData>(t => t.GetAllData), d => d.Name == uniqueLabel);
	}

	public static AbilityTable.AbilityData GetAbilityRecord(int abilityId)
	{
		return Array.Find(Rows<AbilityTable, AbilityTable.AbilityData>(t => t.GetAllData), d => d.AbilityId == abilityId);
	}

	/// <summary>
	/// The first ability of the search group.
	/// </summary>
	public static AbilityTable.AbilityData GetAbilityRecordBySearchGrpId(int searchGroupId)
	{
		return Array.Find(Rows<AbilityTable, AbilityTable.AbilityData>(t => t.GetAllData), d => d.SearchGroup1 == searchGroupId || d.SearchGroup2 == searchGroupId);
	}

	/// <summary>
	/// The growth steps of a soul ability group, lowest growth point first.
	/// </summary>
	public static List<AbilityGrowthTable.AbilityGrowthData> GetAllAbilityGrowthRecordByGroupId(int groupId)
	{
		return Rows<AbilityGrowthTable, AbilityGrowthTable.AbilityGrowthData>(t => t.GetAllData)
			.Where(d => d.AbilityGroupId == groupId).OrderBy(d => d.GrowthPoint).ToList();
	}

	public static AbilityGrowthTable.AbilityGrowthData[] GetAllAbilityGrowthRecordByGroupIdArray(int groupId)
	{
		return GetAllAbilityGrowthRecordByGroupId(groupId).ToArray();
	}

	/// <summary>
	/// The first growth step of a soul ability group.
	/// </summary>
	public static AbilityGrowthTable.AbilityGrowthData GetSoulAbilityData(int groupId)
	{
		return GetAllAbilityGrowthRecordByGroupId(groupId).FirstOrDefault();
	}

	/// <summary>
	/// The growth step of the group a monster reaches next from its souls (null at the last).
	/// </summary>
	public static AbilityGrowthTable.AbilityGrowthData GetNextAbilityGrowthRecord(int groupId, int souls)
	{
		return GetAllAbilityGrowthRecordByGroupId(groupId).FirstOrDefault(d => d.GrowthPoint > souls);
	}

	/// <summary>
	/// The ability a monster of the soul ability group holds with that many souls (the highest
	/// step its souls reach; null below the first).
	/// </summary>
	public static AbilityTable.AbilityData GetSoulAbilityRecord(int groupId, int souls)
	{
		AbilityGrowthTable.AbilityGrowthData step = GetAllAbilityGrowthRecordByGroupId(groupId).LastOrDefault(d => d.GrowthPoint <= souls);
		return step == null ? null : GetAbilityRecord(step.AbilityId);
	}

	public static MaterialTable.MaterialData GetEvolutionMaterialRecord(int materialId)
	{
		return Array.Find(Rows<MaterialTable, MaterialTable.MaterialData>(t => t.GetAllData), d => d.MaterialId == materialId);
	}

	public static MonsterChunkTable.MonsterChunkData GetMonsterChunkRecord(int chunkId)
	{
		return Array.Find(Rows<MonsterChunkTable, MonsterChunkTable.MonsterChunkData>(t => t.GetAllData), d => d.MonsterChunkId == chunkId);
	}

	/// <summary>
	/// The pieces a monster is collected from, in their order.
	/// </summary>
	public static MonsterChunkTable.MonsterChunkData[] GetMonsterChunkCollectionDataArray(int monsterId)
	{
		return Rows<MonsterChunkTable, MonsterChunkTable.MonsterChunkData>(t => t.GetAllData)
			.Where(d => d.MonsterId == monsterId).OrderBy(d => d.SortId).ToArray();
	}

	/// <summary>
	/// How many pieces the monster is collected from.
	/// </summary>
	public static int getMonsterChunkCount(int monsterId)
	{
		return GetMonsterChunkCollectionDataArray(monsterId).Length;
	}

	public static MonsterActionSkillTable.MonsterActionSkillData GetMonsterActionSkillRecord(int skillId)
	{
		return Array.Find(Rows<MonsterActionSkillTable, MonsterActionSkillTable.MonsterActionSkillData>(t => t.GetAllData), d => d.MonsterActionSkillId == skillId);
	}

	/// <summary>
	/// The skills of the ids given, in that order (ids with no skill left out).
	/// </summary>
	public static List<MonsterActionSkillTable.MonsterActionSkillData> GetMonsterActionSkillRecords(params int[] skillIds)
	{
		List<MonsterActionSkillTable.MonsterActionSkillData> skills = new List<MonsterActionSkillTable.MonsterActionSkillData>();
		foreach (int id in skillIds)
		{
			MonsterActionSkillTable.MonsterActionSkillData skill = GetMonsterActionSkillRecord(id);
			if (skill != null)
			{
				skills.Add(skill);
			}
		}
		return skills;
	}

	/// <summary>
	/// An evolution stone.
	/// </summary>
	public static MonsterEvolutionPieceTable.MonsterEvolutionPieceData GetMonsterStone(int stoneId)
	{
		return Array.Find(Rows<MonsterEvolutionPieceTable, MonsterEvolutionPieceTable.MonsterEvolutionPieceData>(t => t.GetAllData), d => d.MonsterEvolutionPieceId == stoneId);
	}

	/// <summary>
	/// The stones of an evolution piece group (a material's EvolutionPieceGroupId).
	/// </summary>
	public static MonsterEvolutionPieceGroupTable.MonsterEvolutionPieceGroupData[] GetStoneGroupForMaterialArray(int groupId)
	{
		return Array.FindAll(Rows<MonsterEvolutionPieceGroupTable, MonsterEvolutionPieceGroupTable.MonsterEvolutionPieceGroupData>(t => t.GetAllData), d => d.GroupId == groupId);
	}

	/// <summary>
	/// The mana well's settings at that grade.
	/// </summary>
	public static FountainTable.FountainData GetFountainData(int grade)
	{
		return Array.Find(Rows<FountainTable, FountainTable.FountainData>(t => t.GetAllData), d => d.Grade == grade);
	}

	public static FrameTable.FrameData GetFrameById(int frameId)
	{
		return Array.Find(Rows<FrameTable, FrameTable.FrameData>(t => t.GetAllData), d => d.FrameId == frameId);
	}

	public static FrameTable.FrameData[] GetAllFrames()
	{
		return Rows<FrameTable, FrameTable.FrameData>(t => t.GetAllData);
	}

	public static FrameConditionTable.FrameConditionData GetFrameConditionById(int conditionId)
	{
		return Array.Find(Rows<FrameConditionTable, FrameConditionTable.FrameConditionData>(t => t.GetAllData), d => d.FrameConditionId == conditionId);
	}

	/// <summary>
	/// The conditions for reaching the frame, in their order.
	/// </summary>
	public static FrameConditionTable.FrameConditionData[] GetAllFrameConditionByFrame(int frameId)
	{
		return Rows<FrameConditionTable, FrameConditionTable.FrameConditionData>(t => t.GetAllData)
			.Where(d => d.FrameId == frameId).OrderBy(d => d.SortId).ToArray();
	}

	/// <summary>
	/// The abilities of a brother type (its group).
	/// </summary>
	public static BrotherAbilityTable.BrotherAbilityData[] GetBrotherAbilityArray(int brotherType)
	{
		return Array.FindAll(Rows<BrotherAbilityTable, BrotherAbilityTable.BrotherAbilityData>(t => t.GetAllData), d => d.BrotherAbilityGroupId == brotherType);
	}

	/// <summary>
	/// The mappings of a brother type for that number of brothers and of guests.
	/// </summary>
	public static BrotherAbilityMappingTable.BrotherAbilityMappingData[] GetBrotherMappingDataArray(int brotherType, int brotherNum, int guestsNum)
	{
		return Array.FindAll(Rows<BrotherAbilityMappingTable, BrotherAbilityMappingTable.BrotherAbilityMappingData>(t => t.GetAllData),
			d => d.BrotherAbilityGroupId == brotherType && d.BrotherNum == brotherNum && d.GuestsNum == guestsNum);
	}

	/// <summary>
	/// The banner of a managed entry (its ManageId).
	/// </summary>
	public static BannerTable.BannerData GetBannerDataByGeneralMngId(int manageId)
	{
		return Array.Find(Rows<BannerTable, BannerTable.BannerData>(t => t.GetAllData), d => d.ManageId == manageId);
	}

	public static BannerTable.BannerData GetBannerDataByType(int type)
	{
		return Array.Find(Rows<BannerTable, BannerTable.BannerData>(t => t.GetAllData), d => d.Type == type);
	}

	public static WorldAreaTable.WorldAreaData GetWorldArea(int areaId)
	{
		return Array.Find(Rows<WorldAreaTable, WorldAreaTable.WorldAreaData>(t => t.GetAllData), d => d.WorldAreaId == areaId);
	}

	public static List<WorldAdviceResultTable.WorldAdviceResultData> GetWorldAdviceResultALL()
	{
		return Rows<WorldAdviceResultTable, WorldAdviceResultTable.WorldAdviceResultData>(t => t.GetAllData).ToList();
	}

	public static WorldAdviceResultTable.WorldAdviceResultData[] GetWorldAdviceResultALLArray()
	{
		return Rows<WorldAdviceResultTable, WorldAdviceResultTable.WorldAdviceResultData>(t => t.GetAllData);
	}

	public static WorldAdviceResultTable.WorldAdviceResultData GetWorldAdviceResultData(int adviceId)
	{
		return Array.Find(Rows<WorldAdviceResultTable, WorldAdviceResultTable.WorldAdviceResultData>(t => t.GetAllData), d => d.WorldAdviceResultId == adviceId);
	}

	public static ArtifactTable.ArtifactData GetArtifact(int artifactId)
	{
		return Array.Find(Rows<ArtifactTable, ArtifactTable.ArtifactData>(t => t.GetAllData), d => d.ArtifactId == artifactId);
	}
}
