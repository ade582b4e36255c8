/*
 * Builds one row of monster icons for party editing. CreateColumn reads the party number, mode,
 * first-time flag, monster list and shared selection array from PassingParameter, then loads an
 * icon for the given index. On the first pass it puts monsters already in the edited party into
 * the selection at their party position. SetDataByIndex refreshes a reused icon: it sets the
 * selected and disabled state from the selection, swaps comMonsterIcon links through the static
 * TempMonsterIconDict, and rebinds press, click and release handlers on MonsterManager when the
 * shown monster changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DRVRowMonster : DRVRow
{
	/// <summary>
	/// Party slots shared with the caller through PassingParameter. Each entry is a UIMonsterData
	/// or null. An EditMode of -1 turns off both pre-selection and disabling.
	/// </summary>
	object[]	SelectedList;
	int			EditMode;
	bool		IsFirstTime;

	List<UIMonsterData> UserMonsterDataList = null;
	
	/// <summary>
	/// Shared by every row of this type and keyed by user monster id. When an icon is reused for
	/// another monster, the incoming data's comMonsterIcon is stored under the previous monster's
	/// id. When that id is shown again, the link is restored and the entry removed.
	/// </summary>
	public static Dictionary<int, MonsterIcon> TempMonsterIconDict = new Dictionary<int, MonsterIcon>();

	/// <summary>
	/// True only when the current screen is named ScreenArena or ScreenChampionship; false when
	/// there is no screen.
	/// </summary>
	private bool IsArenaSeasonal
	{
		get
		{
			UIBase screen = UIManager.CurrentScreen ();
			if (screen == null)
				return false;

			string screenName = screen.Name;
			if (screenName != "ScreenArena" && screenName != "ScreenChampionship")
				return false;

			return true;
		}
	}

	protected override void CreateColumn(int index)
	{
		int PartyNumber = (int)PassingParameter["PartyNumber"];
		EditMode = (int)PassingParameter["Mode"];
		IsFirstTime	= (bool)PassingParameter["FirstTime"];
		
		if (UserMonsterDataList == null)
		{
			UserMonsterDataList = (List<UIMonsterData>)PassingParameter["Data"];
		}

		if (SelectedList != null)
		{
			SelectedList = new object[4];
		}
		// The row keeps the caller's array itself, so slots filled by AddToSelectedList are
		// visible to the caller.
		SelectedList = (object[])PassingParameter["SelectedList"];
		
		UIMonsterData data = GetUIMonsterDataFromListIndex(index);

		int iMonsterId = data.data.UserMonsterId;

		GameObject go = null;
		// At creation, the disabled state comes from membership in the saved party, not from the
		// selection.
		go = MonsterManager.LoadMonsterIconPrefab(iMonsterId, WillDisableSelection(data, true), IsArenaSeasonal);

		UIUtil.RecursiveLayerChange(go.transform, UIManager.LayerNoBlur);
		// Runs only in edit mode on the first pass. A monster saved in party slot 2, for example,
		// is written to SelectedList[2].
		if ((EditMode != -1) && IsInsideEditParty(iMonsterId, PartyNumber) && IsFirstTime)
		{
			int Pos = IndexInParty(iMonsterId, PartyNumber);
			AddToSelectedList(data, Pos);
		}
		NGUITools.AddChildWithoutInstantiate(gameObject, go);
		m_Childs.Add(go);
	}

	void AddToSelectedList(UIMonsterData data, int Index)
	{
		SelectedList[Index] = data;
	}

	public void UpdateSelectedList(object[] selectedList)
	{
		SelectedList = selectedList;
	}

	protected override void UpdateColumns()
	{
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
		List<UIMonsterData> DSList = UserMonsterDataList;

		if (DSList != null)
		{
			UIMonsterData data = DSList[index];
			MonsterIcon iconScript = (MonsterIcon)drvcol;
			UIMonsterData iconUimd = iconScript.uimd;

			// Missing data counts as id 0, so two empty entries compare as equal and the triggers
			// are not rebuilt.
			int UserMonsterId_NewData = data.data != null ? data.data.UserMonsterId : 0;
			int UserMonsterId_LastData = iconUimd.data != null ? iconUimd.data.UserMonsterId : 0;
			bool bDiffData = UserMonsterId_NewData != UserMonsterId_LastData;

			bool IsDisable = WillDisableSelection(data, false);

			// Outside edit mode nothing is disabled. Inside it, monsters already in the selection
			// are disabled.
			data.IsDisable = EditMode != -1 ? IsDisable : false;

			if (IsInsideSelectedList(data, SelectedList))
			{
				data.IconState = UIMonsterData.ICON_STATE.PARTY_SELECT_SELECTED;
			}
			else
			{
				data.IconState = UIMonsterData.ICON_STATE.PARTY_SELECT_NOT_SELECTED;
			}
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
					// モンスター(UserMonsterId_LastData)が再描画に登場しなかったので僞モンスター化する
					if (TempMonsterIconDict.ContainsKey(UserMonsterId_LastData))
						TempMonsterIconDict[UserMonsterId_LastData] = data.comMonsterIcon;
					else
						TempMonsterIconDict.Add(UserMonsterId_LastData, data.comMonsterIcon);
				}
				iconScript.UpdateData(data, IsArenaSeasonal);
				iconScript.uimd.comMonsterIcon = iconScript;
			}
			// Triggers are rebuilt only when the monster changes. Destroy takes effect at the end
			// of the frame, so the old triggers still exist alongside the new one until then.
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
				// Press and click pass this entry's data to the handler; release passes no
				// argument.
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
		List<UIMonsterData> DSList = UserMonsterDataList;

		return DSList[ListIndex];
	}

	bool IsInsideEditParty(int UserMonsterID, int PartyNumber)
	{
		List<UIMonsterParty> monsterPartyList = Singleton<MonsterManager>.Instance.monsterPartyList;

		// monsterPartyList must hold an entry at PartyNumber, or indexing throws.
		List<UIMonsterData> party = monsterPartyList[PartyNumber].monsterData;
		if (party == null)
		{
			return false;
		}
		foreach (UIMonsterData Item in party)
		{
			if (Item != null && UserMonsterID == Item.data.UserMonsterId)
			{
				return true;
			}
		}
		return false;
	}
	
	int IndexInParty(int UserMonsterID, int PartyNumber)
	{
		List<UIMonsterParty> monsterPartyList = Singleton<MonsterManager>.Instance.monsterPartyList;

		List<UIMonsterData> party = monsterPartyList[PartyNumber].monsterData;
		for (int n = 0; n < party.Count; ++n)
		{
			if (party[n] != null && UserMonsterID == party[n].data.UserMonsterId)
			{
				return n;
			}
		}
		// Returns 0 when the monster is not found. CreateColumn calls this only after
		// IsInsideEditParty has confirmed membership.
		return 0;
	}

	bool IsInsideSelectedList(object Item, object[] SelectedList)
	{
		UIMonsterData data = (UIMonsterData)Item;

		// Null slots are skipped and monsters are matched by user monster id. Only whether any
		// match exists affects the result.
		int InstanceCount = 0;
		foreach (object SelData in SelectedList)
		{
			if (SelData != null)
			{
				UIMonsterData selData = (UIMonsterData)SelData;
 
				if (data.data.UserMonsterId == selData.data.UserMonsterId)
				{
					++InstanceCount;
				}
			}
		}
		if (InstanceCount > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A monster is disabled when already chosen: at creation this means it is in the saved party,
	/// and afterwards it means it is in the current selection.
	/// </summary>
	bool WillDisableSelection(UIMonsterData uimd, bool IsInit)
	{
		int PartyNumber = (int)PassingParameter["PartyNumber"];
		bool IsDisable = false;
		bool Evaluate = false;

		if (IsInit)
		{
			Evaluate = IsInsideEditParty(uimd.data.UserMonsterId, PartyNumber);
		}
		else
		{
			Evaluate = IsInsideSelectedList(uimd, SelectedList);
		}
		IsDisable = Evaluate;

		return IsDisable;

	}

}
