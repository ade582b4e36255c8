/*
 * Shows monster icons in drum-roll rows, reading the List of UIMonsterData under "Data".
 * CreateColumn loads an icon for the entry at an index and parents it to the row. SetDataByIndex
 * refills a reused column with another entry and binds the icon's press, click and release
 * handlers on MonsterManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row of DrumRollViewEventMonster: album icons of monsters ("Data" is a List of UIMonsterData),
/// whose taps go to MonsterManager's icon handlers.
/// </summary>
public class DRVRowEventMonster : DRVRow
{
	protected override void CreateColumn(int index)
	{
		List<UIMonsterData> data = (List<UIMonsterData>)PassingParameter["Data"];
		GameObject go = MonsterManager.LoadMonsterIconPrefab(data[index]);
		UIUtil.RecursiveLayerChange(go.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(gameObject, go);
		m_Childs.Add(go);
	}

	protected override void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false)
	{
		List<UIMonsterData> data = (List<UIMonsterData>)PassingParameter["Data"];
		MonsterIcon icon = (MonsterIcon)drvcol;
		icon.UpdateData(data[index], false);

		// Columns are refilled as the rows scroll, so triggers from an earlier fill are destroyed
		// first; otherwise a tap could also reach handlers bound to the entry shown before.
		foreach (UIEventTrigger old in icon.gameObject.GetComponents<UIEventTrigger>())
		{
			Destroy(old);
		}
		UIEventTrigger et = icon.gameObject.AddComponent<UIEventTrigger>();
		EventDelegate onPress = new EventDelegate();
		onPress.Set(Singleton<MonsterManager>.Instance, "_MonsterIconOnPress");
		onPress.parameters[0] = new EventDelegate.Parameter(data[index]);
		et.onPress.Add(onPress);
		EventDelegate onClick = new EventDelegate();
		onClick.Set(Singleton<MonsterManager>.Instance, "_MonsterIconOnClick");
		onClick.parameters[0] = new EventDelegate.Parameter(data[index]);
		et.onClick.Add(onClick);
		EventDelegate onRelease = new EventDelegate();
		onRelease.Set(Singleton<MonsterManager>.Instance, "_MonsterIconOnRelease");
		et.onRelease.Add(onRelease);
	}
}
