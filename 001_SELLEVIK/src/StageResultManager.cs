using System.Collections.Generic;

/// <summary>
/// What the result screens count up from: the player's experience and mana as they were shown
/// before (taken from the user data when first asked for, then moved on by what the screens add
/// as they show it), and the monsters as they were before a result changed them.
/// </summary>
public class StageResultManager : Singleton<StageResultManager>
{
	private bool m_isPreTaken;
	private int m_preExp;
	private int m_preMana;
	private Dictionary<int, userMonsterData> m_preMonsters = new Dictionary<int, userMonsterData>();

	private void TakePre()
	{
		if (m_isPreTaken)
		{
			return;
		}
		m_isPreTaken = true;
		m_preExp = masterDataManager.Instance.userDataInfo.Exp;
		m_preMana = masterDataManager.Instance.userDataInfo.Gamemoney;
	}

	public int getPreExp()
	{
		TakePre();
		return m_preExp;
	}

	public int getPreLevel()
	{
		return CalcUser.CalcLevel(getPreExp());
	}

	/// <summary>
	/// The experience at which the level shown began, and at which the next one begins.
	/// </summary>
	public int getPreLevelExp()
	{
		return CalcUser.CalcExp(getPreLevel());
	}

	public int getPreNextLevelExp()
	{
		return CalcUser.CalcExp(getPreLevel() + 1);
	}

	public void AddPreExp(int exp)
	{
		TakePre();
		m_preExp += exp;
	}

	public int getPreMana()
	{
		TakePre();
		return m_preMana;
	}

	public void AddPreMana(int mana)
	{
		TakePre();
		m_preMana += mana;
	}

	/// <summary>
	/// Keeps the monster as it was before the result (by its monster id).
	/// </summary>
	public void addUserMonsterData(userMonsterData data)
	{
		m_preMonsters[data.MonsterId] = new userMonsterData(data);
	}

	/// <summary>
	/// Whether the pieces of the result (chunkList) made the monster's set of pieces whole: all
	/// its pieces are held now, and were not all held without them.
	/// </summary>
	public bool CompleteMonsterChunk(int monsterId, List<ResultItem> chunkList)
	{
		Dictionary<int, int> gained = new Dictionary<int, int>();
		foreach (ResultItem chunk in chunkList)
		{
			if (masterDataManager.Instance.monsterChunkIdToMonsterId(chunk.AssetId) != monsterId)
			{
				continue;
			}
			int num;
			gained.TryGetValue(chunk.AssetId, out num);
			gained[chunk.AssetId] = num + chunk.Num;
		}

		List<UserMonster.ChunkData> held;
		if (!masterDataManager.Instance.userMonster.monsterChunkDataList.TryGetValue(monsterId, out held))
		{
			return false;
		}
		int need = MasterDataAssets.getMonsterChunkCount(monsterId);
		int heldNow = 0;
		int heldBefore = 0;
		foreach (UserMonster.ChunkData data in held)
		{
			int num;
			gained.TryGetValue(data.chunkId, out num);
			if (data.num > 0)
			{
				heldNow++;
			}
			if (data.num - num > 0)
			{
				heldBefore++;
			}
		}
		return heldNow >= need && heldBefore < need;
	}
}
