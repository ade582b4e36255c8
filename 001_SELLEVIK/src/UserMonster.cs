using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's monsters (by user monster id, with a copy of them as they were before the last
/// refill), parties, materials, stones, seeds, berries, monster pieces and album, as the replies
/// give them; and what the monsters can do next (evolve, be reborn).
/// </summary>
public class UserMonster
{
	// モンスター状態ビット
	public enum MSTATE_BF
	{
		AWAKE = 1 << 0,
		EXABI = 1 << 1,
	}

	// 転生条件の種類（MonsterRebirthRelationData.NeedType）
	public enum REBIRTH_REQ_TYPE
	{
		SOUL = 1,
		LEVEL = 2,
	}

	public enum REBIRTH_STATE
	{
		/// <summary>The monster cannot be reborn.</summary>
		NONE,
		/// <summary>None of its rebirth's requirements is met.</summary>
		NOT_STARTED,
		/// <summary>Some requirements are met.</summary>
		NEED_REQUIREMENTS,
		/// <summary>All requirements are met: the rebirth stage can be fought.</summary>
		CAN_BATTLE,
		/// <summary>The player has the reborn form.</summary>
		COMPLETE,
	}

	/// <summary>
	/// The pieces of one monster the player holds: which piece (its sort id) and how many.
	/// </summary>
	public class ChunkData
	{
		public int chunkId;
		public int monsterId;
		public int sortId;
		public int num;
	}

	private Dictionary<int, userMonsterData> m_monsters = new Dictionary<int, userMonsterData>();
	private Dictionary<int, userMonsterData> m_monstersBefore = new Dictionary<int, userMonsterData>();
	private Dictionary<int, userMonsterPartyData> m_parties = new Dictionary<int, userMonsterPartyData>();
	private Dictionary<int, userMonsterPartyData> m_endlessParties = new Dictionary<int, userMonsterPartyData>();

	/// <summary>
	/// The party the player goes out with by default.
	/// </summary>
	public int monsterPartyDefaultNo = 0;

	public List<userMaterialData> materialDataList = new List<userMaterialData>();
	public List<userStoneData> stoneDataList = new List<userStoneData>();
	public List<userSeedData> seedDataList = new List<userSeedData>();
	public List<userBerryData> berryDataList = new List<userBerryData>();
	public List<monsterAlbumData> monsterAlbumDataList = new List<monsterAlbumData>();

	/// <summary>
	/// The monster pieces held, by the monster they make.
	/// </summary>
	public Dictionary<int, List<ChunkData>> monsterChunkDataList = new Dictionary<int, List<ChunkData>>();

	/// <summary>
	/// True when the monster state bits hold the state.
	/// </summary>
	public static bool IsMState(int stateBf, MSTATE_BF state)
	{
		return (stateBf & (int)state) != 0;
	}

	//------------------------------------------------------------------
	// monsters
	//------------------------------------------------------------------

	/// <summary>
	/// Empties the monster list before a reply refills it; the monsters as they were are kept
	/// (GetUserMonsterCacheDataList).
	/// </summary>
	public void clearMonsterList()
	{
		m_monstersBefore = new Dictionary<int, userMonsterData>(m_monsters);
		m_monsters.Clear();
	}

	public void addMonsterData(userMonsterData data)
	{
		if (data != null)
		{
			m_monsters[data.UserMonsterId] = data;
		}
	}

	public void removeMonsterData(int userMonsterId)
	{
		m_monsters.Remove(userMonsterId);
	}

	/// <summary>
	/// The monster of that user monster id, or null.
	/// </summary>
	public userMonsterData getMonsterData(int userMonsterId)
	{
		userMonsterData data;
		return m_monsters.TryGetValue(userMonsterId, out data) ? data : null;
	}

	/// <summary>
	/// The player's monster of that master id (the first held), or null.
	/// </summary>
	public userMonsterData GetUserMonsterData(int monsterId)
	{
		foreach (userMonsterData data in m_monsters.Values)
		{
			if (data.MonsterId == monsterId)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// The player's monster of the category (its most evolved one held), or null.
	/// </summary>
	public userMonsterData getMonsterByCategory(int monsterCategoryId)
	{
		userMonsterData found = null;
		int foundStep = -1;
		foreach (userMonsterData data in m_monsters.Values)
		{
			monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(data.MonsterId);
			if (master != null && master.MonsterCategoryId == monsterCategoryId && master.EvolutionStep > foundStep)
			{
				found = data;
				foundStep = master.EvolutionStep;
			}
		}
		return found;
	}

	/// <summary>
	/// The player's monsters by user monster id.
	/// </summary>
	public Dictionary<int, userMonsterData> GetUserMonsterDataList()
	{
		return m_monsters;
	}

	/// <summary>
	/// The player's monsters as they were before the last refill (a summon's result is compared
	/// with them).
	/// </summary>
	public Dictionary<int, userMonsterData> GetUserMonsterCacheDataList()
	{
		return m_monstersBefore;
	}

	/// <summary>
	/// True when the player holds a monster of that master id with the materials and money its
	/// evolution asks.
	/// </summary>
	public bool isEvolvable(int monsterId)
	{
		if (GetUserMonsterData(monsterId) == null)
		{
			return false;
		}
		MonsterEvolutionTable table = DataAssetManager.Instance.GetTable("MonsterEvolutionTable") as MonsterEvolutionTable;
		if (table == null)
		{
			return false;
		}
		foreach (MonsterEvolutionTable.MonsterEvolutionData row in table.GetAllData)
		{
			if (row.MonsterId != monsterId)
			{
				continue;
			}
			userData user = masterDataManager.Instance.userDataInfo;
			return HasMaterials(row.MaterialId1, row.MaterialNum1) && HasMaterials(row.MaterialId2, row.MaterialNum2)
				&& HasMaterials(row.MaterialId3, row.MaterialNum3) && HasMaterials(row.MaterialId4, row.MaterialNum4)
				&& HasMaterials(row.MaterialId5, row.MaterialNum5)
				&& (user == null || user.Gamemoney >= row.NeedOrb);
		}
		return false;
	}

	private bool HasMaterials(int materialId, int num)
	{
		if (materialId <= 0 || num <= 0)
		{
			return true;
		}
		int held = 0;
		foreach (userMaterialData material in materialDataList)
		{
			if (material.MaterialId == materialId || material.MaterialCode == materialId)
			{
				held += material.MaterialNum;
			}
		}
		return held >= num;
	}

	/// <summary>
	/// Works out where the monster's rebirth stands (its rebirth relations of the master data
	/// against the monsters the player holds) and stores it on the monster.
	/// </summary>
	public void SetMonsterRebirthState(userMonsterData data)
	{
		data.RebirthCheckDirty = false;
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(data.MonsterId);
		List<MonsterRebirthRelationTable.MonsterRebirthRelationData> relations = master != null
			? MasterDataAssets.GetMonsterRebirthDataList(master.MonsterCategoryId) : null;
		// The reborn form is the next one, the form whose rebirth stage makes it.
		monsterMasterData reborn = master != null ? master.NextEvolveMonster : null;
		if (reborn == null || reborn.RebirthStageId <= 0 || relations == null || relations.Count == 0)
		{
			data.RebirthState = REBIRTH_STATE.NONE;
			return;
		}
		if (GetUserMonsterData(reborn.MonsterId) != null)
		{
			data.RebirthState = REBIRTH_STATE.COMPLETE;
			return;
		}
		int met = 0;
		foreach (MonsterRebirthRelationTable.MonsterRebirthRelationData relation in relations)
		{
			userMonsterData need = getMonsterByCategory(relation.NeedMonsterCategoryId);
			if (need == null)
			{
				continue;
			}
			int value = relation.NeedType == (int)REBIRTH_REQ_TYPE.SOUL ? need.Souls : need.Level;
			if (value >= relation.NeedValue)
			{
				met++;
			}
		}
		data.RebirthState = met == relations.Count ? REBIRTH_STATE.CAN_BATTLE : (met == 0 ? REBIRTH_STATE.NOT_STARTED : REBIRTH_STATE.NEED_REQUIREMENTS);
	}

	//------------------------------------------------------------------
	// parties
	//------------------------------------------------------------------

	public void clearMonsterPartyList()
	{
		m_parties.Clear();
	}

	public void addMonsterPartyData(userMonsterPartyData data)
	{
		m_parties[data.DeckId] = data;
	}

	/// <summary>
	/// The party of that deck number, or null.
	/// </summary>
	public userMonsterPartyData getMonsterPartyData(int deckId)
	{
		userMonsterPartyData data;
		return m_parties.TryGetValue(deckId, out data) ? data : null;
	}

	public void clearMonsterEndlessPartyList()
	{
		m_endlessParties.Clear();
	}

	public void addMonsterEndlessPartyData(userMonsterPartyData data)
	{
		m_endlessParties[data.DeckId] = data;
	}

	/// <summary>
	/// The endless (tower) party of that deck number, or null.
	/// </summary>
	public userMonsterPartyData getMonsterEndlessPartyData(int deckId)
	{
		userMonsterPartyData data;
		return m_endlessParties.TryGetValue(deckId, out data) ? data : null;
	}

	//------------------------------------------------------------------
	// materials and items
	//------------------------------------------------------------------

	/// <summary>
	/// The player's material of that code, or null.
	/// </summary>
	public userMaterialData getMaterialData(int materialCode)
	{
		foreach (userMaterialData material in materialDataList)
		{
			if (material.MaterialCode == materialCode)
			{
				return material;
			}
		}
		return null;
	}

	/// <summary>
	/// True when the player holds the material.
	/// </summary>
	public bool hasMaterial(int materialId)
	{
		foreach (userMaterialData material in materialDataList)
		{
			if (material.MaterialId == materialId && material.MaterialNum > 0)
			{
				return true;
			}
		}
		return false;
	}

	public List<userSeedData> GetSeedDataList()
	{
		return seedDataList;
	}

	public List<userBerryData> GetBerryDataList()
	{
		return berryDataList;
	}
}
