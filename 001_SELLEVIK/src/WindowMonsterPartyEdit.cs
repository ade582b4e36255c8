using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party editor: the slots of one party ("CurrentEditParty") above the list of the player's
/// monsters (DrumRollViewMonster) to fill them from. In the multiple edit mode the taps toggle
/// monsters in and out of the slots; in the other modes a tap puts the monster in the first free
/// slot and closes the editor. A change is saved at once when "SaveImmediately" is set. The
/// artifact tab shows the party's artifact slots instead of the monster list.
/// </summary>
public class WindowMonsterPartyEdit : UIWindow
{
	/// <summary>
	/// What the editor edits ("EditMonsterMode"): one slot at a time, the party's artifacts, or
	/// several slots at once (as quests do).
	/// </summary>
	public enum EDIT_MODE
	{
		SINGLE = 0,
		ARTIFACT = 1,
		MULTIPLE = 5,
	}

	/// <summary>
	/// The tab shown first ("tabType").
	/// </summary>
	public enum TAB_TYPE
	{
		MONSTER,
		ARTIFACT,
	}

	[SerializeField]
	private DrumRollViewMonster m_monsterList;
	[SerializeField]
	private UITexture[] m_slotTextures = new UITexture[4];
	[SerializeField]
	private GameObject m_monsterTab;
	[SerializeField]
	private GameObject m_artifactTab;

	private int m_partyNumber;
	private bool m_saveImmediately;
	private bool m_isChanged;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_partyNumber = UIUtil.GetData<int>(data, "CurrentEditParty", 0);
		m_saveImmediately = UIUtil.GetData<bool>(data, "SaveImmediately", false);
		m_isChanged = false;
		SwitchTab(UIUtil.GetData<TAB_TYPE>(data, "tabType", TAB_TYPE.MONSTER));

		m_monsterList.PartyNumber = m_partyNumber;
		m_monsterList.EditMode = UIUtil.GetData<int>(data, "EditMonsterMode", (int)EDIT_MODE.SINGLE);
		m_monsterList.ParentWindow = this;
		MonsterManager.monsterIconOnTouch = (UIMonsterData monster) => m_monsterList.UpdateSelectList(monster);
		m_monsterList.Setup();
		m_monsterList.Begin();
	}

	public void SwitchTab(TAB_TYPE tab)
	{
		m_monsterTab.SetActive(tab == TAB_TYPE.MONSTER);
		m_artifactTab.SetActive(tab == TAB_TYPE.ARTIFACT);
	}

	public void OnTapMonsterTab()
	{
		SwitchTab(TAB_TYPE.MONSTER);
	}

	public void OnTapArtifactTab()
	{
		SwitchTab(TAB_TYPE.ARTIFACT);
	}

	/// <summary>
	/// In the artifact tab: puts the player's artifact in the first empty slot of the party's
	/// artifact deck, or takes it off when the deck holds it; the decks are saved at once when the
	/// editor saves at once.
	/// </summary>
	public void OnTapArtifact(int userArtifactId)
	{
		EditableUserArtifactDeckData deck = Singleton<ArtifactManager>.Instance.GetEditableUserArtifactDeck(m_partyNumber);
		int slot = Array.IndexOf(deck.UserArtifactIds, userArtifactId);
		if (slot >= 0)
		{
			deck.EditSlot(slot);
		}
		else
		{
			slot = Array.IndexOf(deck.UserArtifactIds, 0);
			if (slot < 0)
			{
				return;
			}
			deck.EditSlot(slot, Singleton<ArtifactManager>.Instance.GetUserArtifactData(userArtifactId));
		}
		m_isChanged = true;
		if (m_saveImmediately)
		{
			APIAgent.Instance.Access(APIAccessId.ID.ARTIFACT_DECK_EDIT, this, null, null, null);
		}
	}

	/// <summary>
	/// Shows the selected monsters in the party's slots; with animate a changed slot pops.
	/// </summary>
	public void UpdateSelectedIcons(bool animate)
	{
		object[] selected = m_monsterList.SelectedData;
		for (int i = 0; i < m_slotTextures.Length; i++)
		{
			UIMonsterData member = i < selected.Length ? selected[i] as UIMonsterData : null;
			bool has = member != null && member.data != null;
			m_slotTextures[i].gameObject.SetActive(has);
			if (!has)
			{
				continue;
			}
			MonsterManager.SetMonsterIconTexture(member.data.MonsterId, m_slotTextures[i]);
			if (animate)
			{
				m_slotTextures[i].transform.localScale = Vector3.one * 1.2f;
				iTween.ScaleTo(m_slotTextures[i].gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f));
			}
		}
	}

	/// <summary>
	/// Puts the monster selected in the slot into the party, and saves the party when the editor
	/// saves at once.
	/// </summary>
	public void UpdateParty(int partyNumber, int slot)
	{
		List<UIMonsterData> members = Singleton<MonsterManager>.Instance.monsterPartyList[partyNumber].monsterData;
		while (members.Count <= slot)
		{
			members.Add(null);
		}
		members[slot] = m_monsterList.SelectedData[slot] as UIMonsterData;
		m_isChanged = true;
		if (m_saveImmediately)
		{
			SaveParty();
		}
	}

	/// <summary>
	/// Closing after a multiple edit takes the selection into the party first.
	/// </summary>
	public override void Hide()
	{
		if (m_monsterList.EditMode == (int)EDIT_MODE.MULTIPLE && m_monsterList.IsPartyDataGetDirty())
		{
			List<UIMonsterData> members = Singleton<MonsterManager>.Instance.monsterPartyList[m_partyNumber].monsterData;
			object[] selected = m_monsterList.SelectedData;
			for (int i = 0; i < selected.Length && i < members.Count; i++)
			{
				members[i] = selected[i] as UIMonsterData;
			}
			m_isChanged = true;
			if (m_saveImmediately)
			{
				SaveParty();
			}
		}
		AddToReturnData("PartyNumber", m_partyNumber);
		AddToReturnData("IsChanged", m_isChanged);
		base.Hide();
	}

	private void SaveParty()
	{
		MonsterManager.GetPartySaveCallback();
	}
}
