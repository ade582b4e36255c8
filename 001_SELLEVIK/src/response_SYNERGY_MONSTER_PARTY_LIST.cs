/*
 * Rebuilds MonsterManager.m_synergyMonsterDataList from the response's "synergyMonsterList". Each
 * item that has a monsterId is mapped to a list of target monsters built from its
 * "targetMonsterList". The old contents are cleared only when that field is present, so a response
 * without it leaves the list untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class response_SYNERGY_MONSTER_PARTY_LIST : responseBase
{
	public response_SYNERGY_MONSTER_PARTY_LIST(JSONObject json)
	{
		if (json != null && json.HasField("synergyMonsterList")) {
			MonsterManager.m_synergyMonsterDataList.Clear();

			JSONObject jsonSynergyMonsterList = json.GetJSONObject("synergyMonsterList");

			for (int index = 0; index < jsonSynergyMonsterList.Count; index++) {
				if (jsonSynergyMonsterList[index] != null && jsonSynergyMonsterList[index].HasField("monsterId")) {
					int monsterId = jsonSynergyMonsterList[index].GetInt("monsterId", 0);
					JSONObject jsonTargetMonsterList = jsonSynergyMonsterList[index].GetJSONObject("targetMonsterList");

					if ((jsonTargetMonsterList != null) && (jsonTargetMonsterList.Count > 0)) {
						List<SynergyMonsterData> targetMonsterList = new List<SynergyMonsterData>();

						for (int targetIndex = 0; targetIndex < jsonTargetMonsterList.Count; targetIndex++) {
							SynergyMonsterData targetMonsterData = CreateSynergyMonsterData(jsonTargetMonsterList[targetIndex]);

							if (targetMonsterData != null) {
								targetMonsterList.Add(targetMonsterData);
							}
						}

						// Drops items whose id is 0 or below, items with no targets, and repeats
						// of an id already added. The first item for an id wins.
						if (monsterId > 0 && !MonsterManager.m_synergyMonsterDataList.ContainsKey(monsterId)) {
							MonsterManager.m_synergyMonsterDataList.Add(monsterId, targetMonsterList);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null when the JSON lacks "monsterId", so such targets are skipped. Any ribbonFlg
	/// above 0 counts as set, and the open-synergy flag always starts false.
	/// </summary>
	private SynergyMonsterData CreateSynergyMonsterData(JSONObject _json)
	{
		if (_json != null && _json.HasField("monsterId")) {
			int id = _json.GetInt("monsterId", 0);
			bool isRibbonFlg = _json.GetInt("ribbonFlg", 0) > 0;
			bool isOpenSynergy = false;

			SynergyMonsterData targetMonsterData = new SynergyMonsterData(id, isRibbonFlg, isOpenSynergy);

			return targetMonsterData;
		}

		return null;
	}

}
