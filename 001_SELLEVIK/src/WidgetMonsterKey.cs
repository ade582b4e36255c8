/*
 * Shows a monster icon for an optional "monsterId" entry; with no data, no key, an id of 0 or
 * less, or no texture assigned, the icon is left unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WidgetMonsterKey : UICommonWidget
{

	[SerializeField] UITexture m_textureIcon;	

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		int monsterId = 0;
		if (data != null && data.ContainsKey ("monsterId")) {
			monsterId = (int)data["monsterId"];
		}

		if (m_textureIcon != null && monsterId > 0) {
			MonsterManager.SetMonsterIconTexture (monsterId, m_textureIcon);
		}
	}
}
