/*
 * Shows an ability's name and icon from the AbilityData passed in, and on tap opens
 * PopupAbilityHint with that same AbilityData under the same key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WidgetAbilityButton : UICommonWidget
{
	[SerializeField] UILabel		L_ABILITY_NAME;
	[SerializeField] UITexture		TX_ABILITY_ICON;

	DungeonFloorData.AbilityData m_abilityData;

	public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);

		if (data != null && data.ContainsKey("AbilityData"))
		{
			m_abilityData = (DungeonFloorData.AbilityData)data["AbilityData"];

			L_ABILITY_NAME.text			= m_abilityData.name;

			MonsterManager.SetAbilityIconTexture(m_abilityData.iconId, TX_ABILITY_ICON);
		}
	}

	public void OnTap()
	{
		Dictionary<string, object> wkDic = new Dictionary<string, object>();
		// Passed under "AbilityData", the key PopupAbilityHint reads. If Initialize got no data,
		// the value stored here is null.
		wkDic.Add("AbilityData", m_abilityData);

		UIManager.ShowModal("PopupAbilityHint", wkDic, null);
	}
}
