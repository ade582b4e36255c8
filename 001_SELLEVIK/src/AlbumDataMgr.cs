/*
 * Keeps monster album flags in a static in-memory list, one AlbumItemFlag per monster master id,
 * and turns them into album entries. SetMonsterFlag creates an entry on first use and sets bits on
 * later calls. CheckMonsterFlag reads those bits, and CreateMonsterAlbumDataList maps each entry
 * to a GET or DISCOVERY status.
 */
using System.Collections.Generic;

public class AlbumDataMgr
{
	/// <summary>
	/// Shared by all callers and searched linearly. An id appears at most once, because
	/// SetMonsterFlag reuses an existing entry.
	/// </summary>
	static List<AlbumItemFlag> s_oListMonsterFlag = new List<AlbumItemFlag>();


	// フラグ定義
	public enum MONSTER_FLAG : int
	{
		DISCOVERY = 0,		// 発見した
		DEFEAT = 1,		// 倒した
		GET = 2,		// 入手済み
	};

	/// <summary>
	/// 保存
	/// </summary>
	public static bool SaveAll()
	{
		return true;
	}

	/// <summary>
	/// 読み込み
	/// </summary>
	public static bool LoadAll()
	{
		return true;
	}
	/// <summary>
	/// すべてのデータをリセットする
	/// </summary>
	public static void ResetAll()
	{
		s_oListMonsterFlag.Clear();
	}
	/// <summary>
	/// すべてのデータをクリアする
	/// </summary>
	public static void ClearAll()
	{
		ResetAll();
	}

	// モンスターのフラグ情報
	public static bool SetMonsterFlag(int monsterMasterId, MONSTER_FLAG flag)
	{
		foreach (AlbumItemFlag item in s_oListMonsterFlag)
		{
			// 既に同じidがあるなら
			if (item.TargetId == monsterMasterId)
			{
				// Returns item.SetFlag's result, which is always false. A call for a known id
				// therefore returns false, while a new id returns true below.
				return item.SetFlag((int)flag);
			}
		}
		// ここまで来たら、新規作成
		AlbumItemFlag flagNew = new AlbumItemFlag();
		flagNew.TargetId = monsterMasterId;
		flagNew.SetFlag((int)flag);

		s_oListMonsterFlag.Add(flagNew);

		return true;
	}

	public static bool CheckMonsterFlag(int monsterMasterId, MONSTER_FLAG flag)
	{
		foreach (AlbumItemFlag item in s_oListMonsterFlag)
		{
			// 既に同じidがあるなら
			if (item.TargetId == monsterMasterId)
			{
				return item.CheckFlag((int)flag);
			}
		}
		// An id that was never flagged reports false for every flag.
		return false;
	}

	//----------------------------------------------------------------------
	public static List<monsterAlbumData> CreateMonsterAlbumDataList()
	{
		List<monsterAlbumData> oListMonsterAlbumData = new List<monsterAlbumData>();

		// Entries without master data are skipped, so the result can be shorter than the flag
		// list.
		foreach (AlbumItemFlag item in s_oListMonsterFlag)
		{
			monsterMasterData oMonsterMasterData = masterDataManager.Instance.getMonsterMasterData(item.TargetId);
			if (oMonsterMasterData != null)
			{
				monsterAlbumData oMonsterAlbumData = new monsterAlbumData();
				oMonsterAlbumData.MonsterId = item.TargetId;

				// GET以外以外見つけただけ状態である
				if (item.CheckFlag((int)MONSTER_FLAG.GET))
				{
					oMonsterAlbumData.Status = monsterAlbumData.STATUS.GET;
				}
				else
				{
					oMonsterAlbumData.Status = monsterAlbumData.STATUS.DISCOVERY;
				}

				oListMonsterAlbumData.Add(oMonsterAlbumData);
			}
		}
		return oListMonsterAlbumData;
	}
}
