/*
 * Fills the ability hint popup from the AbilityData passed in, with the name, the hint text, the
 * description looked up by icon id, and the icon. It also shows the monsters linked to the
 * ability, one icon widget per slot. WidgetAbilityButton opens this popup with the same dictionary
 * key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupAbilityHint : UIWindow
{
	DungeonFloorData.AbilityData m_abilityData;

	[SerializeField] UILabel		L_ABILITY_NAME;
	[SerializeField] UILabel		L_ABILITY_DESCRIPTION;
	[SerializeField] UILabel		L_HINT_DESCRIPTION;
	[SerializeField] UITexture		TX_ABILITY_ICON;
	[SerializeField] GameObject[]	GO_MONSTER_LIST;

	public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);

		if (data != null && data.ContainsKey("AbilityData"))
		{
			m_abilityData = (DungeonFloorData.AbilityData)data["AbilityData"];

			L_ABILITY_NAME.text			= m_abilityData.name;
			L_HINT_DESCRIPTION.text		= m_abilityData.description;

			// Prepare ability description
			AbilityTable.AbilityData abilityRecord = MasterDataAssets.GetAbilityRecord( m_abilityData.iconId );
			// The master-data description is looked up by iconId, so iconId doubles as the ability
			// record key.
			L_ABILITY_DESCRIPTION.text		= abilityRecord.Description;

			MonsterManager.SetAbilityIconTexture(m_abilityData.iconId, TX_ABILITY_ICON);

			// Every slot is hidden first, so slots without a monster stay hidden.
			foreach(GameObject go in GO_MONSTER_LIST)
			{
				go.SetActive(false);
			}

			for(int i = 0; i < m_abilityData.monsterIds.Length; i++)
			{
				// MAX4体前提
				if(i > GO_MONSTER_LIST.Length - 1) continue;

				// An id with no master data leaves its slot hidden and does not shift later
				// monsters into it.
				monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData (m_abilityData.monsterIds[i]);
				if(monsterData != null)
				{
					// A new icon widget is loaded into the slot each time Initialize runs.
					UIBase icon = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, GO_MONSTER_LIST[i].transform, true);
					GO_MONSTER_LIST[i].SetActive(true);

					bool isGet      = MonsterManager.IsAbilityGetAtUnlocked(m_abilityData.iconId, monsterData);
					bool isCenter   = (monsterData.ExAbilityId != 0 && monsterData.ExAbilityId == m_abilityData.iconId);
					
					icon.transform.GetComponent<MonsterIconLight>().SetMonster(monsterData.MonsterId, false, isGet, false);
				}
			}
		}
	}
}
