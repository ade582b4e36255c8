/*
 * Builds one row of monster icons for a plain list with no party selection. CreateColumn loads an
 * icon for the user monster at the given index. SetDataByIndex refreshes a reused icon: it sets
 * list state, swaps comMonsterIcon links through the static TempMonsterIconDict, and rebinds
 * press, click and release handlers on MonsterManager when the shown monster changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRowMonsterList : DRVRow
{
	List<UIMonsterData> UserMonsterDataList = null;

	/// <summary>
	/// Separate from the dictionary in DRVRowMonster and shared by every row of this type. Keys are
	/// icon ids as computed in SetDataByIndex.
	/// </summary>
	public static Dictionary<int, MonsterIcon> TempMonsterIconDict = new Dictionary<int, MonsterIcon>();

	private bool IsArenaSeasonal
	{
		get
		{
			// Read from PassingParameter, and false when the key is absent.
			return UIUtil.GetData<bool>(PassingParameter, "IsArenaSeasonal", false);
		}
	}

	protected override void CreateColumn(int index)
	{
		if (UserMonsterDataList == null)
		{
			UserMonsterDataList = (List<UIMonsterData>)PassingParameter["Data"];
		}
		
		GameObject go = null;

		UIMonsterData data = GetUIMonsterDataFromListIndex(index);

		int iMonsterId = data.data.UserMonsterId;

		// Icons start with no disabling and no arena flag. SetDataByIndex applies the arena flag
		// on its first refresh.
		go = MonsterManager.LoadMonsterIconPrefab(iMonsterId, false, false);

		UIUtil.RecursiveLayerChange(go.transform, UIManager.LayerNoBlur);
		NGUITools.AddChildWithoutInstantiate(gameObject, go);
		m_Childs.Add(go);
	}

	protected override void UpdateColumns()
	{
		// The "UpdateMonsterData" key must be present. When it is true, the stored list is cleared
		// and then replaced by the current "Data".
		if ((bool)PassingParameter["UpdateMonsterData"])
		{
			UserMonsterDataList.Clear();
			UserMonsterDataList = (List<UIMonsterData>)PassingParameter["Data"];
		}

		if (m_Childs == null || m_Childs.Count <= 0) { return; }
		for (int i=0; i<m_Childs.Count; ++i)
		{
			if (i >= Column) { return; }
			DRVColumn drvcol = m_Childs[i].GetComponent<MonsterIcon>();
			SetDataByIndex(m_IndexToData+i, drvcol);
		}
	}

	protected override void SetDataByIndex( int index, DRVColumn drvcol, bool IsInit=false )
	{
		List<UIMonsterData> DSList;

		DSList = UserMonsterDataList;

		if (DSList != null)
		{
			UIMonsterData data = DSList[index];
			MonsterIcon iconScript = (MonsterIcon)drvcol;
			UIMonsterData iconUimd = iconScript.uimd;

			int UserMonsterId_NewData = data.data.UserMonsterId;
			int iconUid = 0;
			// The icon's id uses 10000 plus the material id for material icons and the user
			// monster id otherwise. For example, material 5 gives 10005. The result is compared
			// with the new entry's user monster id.
			if (iconUimd.monsterMaterialId > 0)
			{
				iconUid = 10000 + iconUimd.monsterMaterialId;
			}
			else
			{
				iconUid = iconUimd.data.UserMonsterId;
			}
			bool bDiffData = UserMonsterId_NewData != iconUid;

			// In list mode nothing is disabled, and every icon uses the MONSTER_LIST state.
			data.IsDisable = false;
			data.IconState = UIMonsterData.ICON_STATE.MONSTER_LIST;
			if (TempMonsterIconDict.ContainsKey(UserMonsterId_NewData))
			{
				// モンスター(UserMonsterId_NewData)が再描画に登場したので僞モンスター化を解く
				iconScript.UpdateData(data, IsArenaSeasonal);
				iconScript.uimd.comMonsterIcon = TempMonsterIconDict[UserMonsterId_NewData];
				TempMonsterIconDict.Remove(UserMonsterId_NewData);
			}
			else
			{
				// 僞装状態だった場合に僞装元にモンスターアイコンのポインターを挿入する
				if (bDiffData)
				{
					// モンスター(iconUid)が再描画に登場しなかったので僞モンスター化する
					if (TempMonsterIconDict.ContainsKey(iconUid))
						TempMonsterIconDict[iconUid] = data.comMonsterIcon;
					else
						TempMonsterIconDict.Add(iconUid, data.comMonsterIcon);
				}
				iconScript.UpdateData(data, IsArenaSeasonal);
				iconScript.uimd.comMonsterIcon = iconScript;
			}
			// Triggers are rebuilt only when the shown monster changes. Press and click pass this
			// entry's data to the handler; release passes no argument.
			if (bDiffData)
			{
				UIEventTrigger[] tl = iconScript.gameObject.GetComponents<UIEventTrigger>();
				for (var i = tl.Length - 1; i >= 0; --i)
				{
					if(tl[i] != null) {
						Destroy(tl[i]);
					}
				}

				UIEventTrigger et = iconScript.gameObject.AddComponent<UIEventTrigger>();
				EventDelegate ActivePostOnPress = new EventDelegate();
				ActivePostOnPress.Set (Singleton<MonsterManager>.Instance, "_MonsterIconOnPress");
				ActivePostOnPress.parameters[0] = new EventDelegate.Parameter(data);
				et.onPress.Add(ActivePostOnPress);
				
				EventDelegate PosActivePostOnPress = new EventDelegate();
				PosActivePostOnPress.Set (Singleton<MonsterManager>.Instance, "_MonsterIconOnClick");
				PosActivePostOnPress.parameters[0] = new EventDelegate.Parameter(data);
				et.onClick.Add(PosActivePostOnPress);
				
				EventDelegate pressOut = new EventDelegate();
				pressOut.Set (Singleton<MonsterManager>.Instance, "_MonsterIconOnRelease");
				et.onRelease.Add(pressOut);
			}
		}
	}

	UIMonsterData GetUIMonsterDataFromListIndex(int ListIndex)
	{
		return UserMonsterDataList[ListIndex];
	}
}
