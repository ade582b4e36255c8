/*
 * Turns a JSON array of per-round prize settings into a lookup from round type to rank key to drop
 * items, and answers which items a rank earns. Rows under each prizeList key are converted by
 * _getDropItemList.
 */
using System.Collections.Generic;
using System.Diagnostics;

public class ChampionshipDropInfo
{
	Dictionary<PvPInfomation.RoundType, Dictionary<int, List<DropItem>>> m_DropDict = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ChampionshipDropInfo(JSONObject json)
	{
		if(json == null) return;

		m_DropDict = new Dictionary<PvPInfomation.RoundType, Dictionary<int, List<DropItem>>>();

		for(int i = 0; i < json.Count; ++i) {
			// Jsonのデータを計算しやすいデータに変換する
			JSONObject j = json.list[i];
			JSONObject set = j.GetJSONObject("setting");
			PvPInfomation.RoundType type = (PvPInfomation.RoundType)set.GetInt("roundType");

			JSONObject prize = j.GetJSONObject("prizeList");
			Dictionary<int, List<DropItem>> typeDrop = new Dictionary<int, List<DropItem>>();
			// Entries without a prizeList are skipped, so their round type gets no key and
			// GetDropItemList returns an empty list for it.
			if(prize == null || prize.keys == null) continue;
			
			for(int k = 0; k < prize.keys.Count; k++) {
				string key = prize.keys[k];
				typeDrop.Add(int.Parse(key), _getDropItemList(prize.GetIntArray2D(key)));
			}
			// A repeated round type, or a non-numeric prize key above, makes this constructor
			// throw.
			m_DropDict.Add(type, typeDrop);
		}
	}

	/// <summary>
	/// Rows are read by position: 0 prize category, 1 prize ID, 2 asset category code, 3 icon ID, 4
	/// count, 5 material state or monster rarity input.
	/// </summary>
	private List<DropItem> _getDropItemList(int[][] _rankArray)
	{
		List<DropItem> retList = new List<DropItem>();

		for(int i = 0; i < _rankArray.Length; ++i) {
			int[] data = _rankArray[i];
			if(data == null) continue;

			DropItem drop = new DropItem();

			switch (data[2])
			{
				case 12:
					drop.Type = DropItem.DROPTYPE.MATERIAL;
					drop.SetMaterialState(data[5], data[3]);
					// Material rows whose state comes out USED are dropped from the result.
					if(drop.State == DropItem.ITEM_STATE.USED) continue;
					break;

				case 1:
					drop.Type = DropItem.DROPTYPE.MONSTER;
					drop.SetMonsterRarity(data[5]);
					break;
				case 2:
					drop.Type = DropItem.DROPTYPE.CRYSTAL;
					break;

				case 13:
					drop.Type = DropItem.DROPTYPE.MATERIAL_CHUNK;
					break;

				case 14:
					drop.Type = DropItem.DROPTYPE.SOUL_SEED;
					break;

				case 7:
					drop.Type = DropItem.DROPTYPE.CHUNK;
					break;

				case 11:
					drop.Type = DropItem.DROPTYPE.ITEM;
					break;

				case 22:
					drop.Type = DropItem.DROPTYPE.TITLE;
					break;

				default:
					drop.Type = DropItem.ConvertAssetCategoryToDropType(data[2]);
					break;
			}
			drop.IconID = data[3];
			drop.prizeCategory = data[0];
			drop.prizeId = data[1];
			drop.Num = data[4];

			retList.Add(drop);
		}
		return retList;
	}


	/// <summary>
	/// 報酬取得
	/// </summary>
	public List<DropItem> GetDropItemList(PvPInfomation.RoundType _roundType, int _nowRank = 1)
	{
		// Returns the list under the smallest rank key not below _nowRank: with keys 1, 3 and 10
		// and _nowRank 4, only 10 qualifies. The stored list itself is returned, or a new empty
		// list when nothing matches.
		List<DropItem> retList = new List<DropItem>();
		int maxRank = int.MaxValue;
		if(m_DropDict != null && m_DropDict.ContainsKey(_roundType))
		{
			foreach(int rank in m_DropDict[_roundType].Keys)
			{
				if(rank >= _nowRank && rank <= maxRank) {
					maxRank = rank;
					retList = m_DropDict[_roundType][rank];
				}
			}
		}
		return retList;
	}

	/// <summary>デバック用の出力</summary>
	[Conditional("DEBUG_CHAMPSHIP_DROP_INFO")]
	void _DebugLog(object message)
	{
		UnityEngine.Debug.Log("<color=teal>" + message + "</color>");
	}
}
