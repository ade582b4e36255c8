using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One party on the party screen (ScreenMonsterParty): the pictures of its members, its number,
/// and an aura behind its leader while it is the party in the centre. A tap opens the party
/// editor for it, while callbacks are allowed (not during a swipe).
/// </summary>
public class WidgetMonsterParty : UIBase
{
	[SerializeField]
	private UITexture[] m_monsterTextures = new UITexture[4];
	[SerializeField]
	private UILabel m_partyLabel;
	[SerializeField]
	private GameObject m_centerAura;

	public ScreenMonsterParty ParentScreen;
	public int PartyNumber;
	public bool IsCenter;
	public bool AllowCallback = true;

	/// <summary>
	/// Shows the party as it is saved.
	/// </summary>
	public void BuildParty()
	{
		UpdateParty(null);
		SetPartyLabel();
	}

	/// <summary>
	/// Shows the members again: all of them, or those whose slot "DirtyFlags" marks; "IsCenter"
	/// says whether this is the party in the centre.
	/// </summary>
	public void UpdateParty(Dictionary<string, object> data)
	{
		IsCenter = UIUtil.GetData<bool>(data, "IsCenter", IsCenter);
		bool[] dirtyFlags = UIUtil.GetData<bool[]>(data, "DirtyFlags", null);
		List<UIMonsterData> members = null;
		List<UIMonsterParty> parties = Singleton<MonsterManager>.Instance.monsterPartyList;
		if (parties != null && PartyNumber >= 0 && PartyNumber < parties.Count && parties[PartyNumber] != null)
		{
			members = parties[PartyNumber].monsterData;
		}
		for (int i = 0; i < m_monsterTextures.Length; i++)
		{
			if (dirtyFlags != null && i < dirtyFlags.Length && !dirtyFlags[i])
			{
				continue;
			}
			UIMonsterData member = (members != null && i < members.Count) ? members[i] : null;
			bool has = member != null && member.data != null && member.data.MonsterId > 0;
			m_monsterTextures[i].gameObject.SetActive(has);
			if (has)
			{
				MonsterManager.SetMonsterTexture(member.data.MonsterId, m_monsterTextures[i]);
			}
		}
		if (IsCenter)
		{
			SetCenterAura();
		}
		else
		{
			ResetAura();
		}
	}

	public void SetPartyLabel()
	{
		m_partyLabel.text = (PartyNumber + 1).ToString();
	}

	/// <summary>
	/// Makes this the party in the centre and puts the aura behind its leader (the slot the
	/// party screen keeps as the party's centre).
	/// </summary>
	public void SetCenterAura()
	{
		IsCenter = true;
		int leader = ParentScreen != null ? ParentScreen.PartyCenterIndexs[PartyNumber] : 0;
		m_centerAura.transform.localPosition = m_monsterTextures[leader].transform.localPosition;
		m_centerAura.SetActive(true);
	}

	public void ResetAura()
	{
		m_centerAura.SetActive(false);
	}

	public void ResetCenter()
	{
		IsCenter = false;
	}

	/// <summary>
	/// Lets go of the members' pictures.
	/// </summary>
	public void RemoveTextures()
	{
		foreach (UITexture texture in m_monsterTextures)
		{
			texture.mainTexture = null;
		}
	}

	/// <summary>
	/// Opens the party editor for this party, and shows the party again once it closes.
	/// </summary>
	public void OnTapParty()
	{
		if (!AllowCallback)
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("CurrentEditParty", PartyNumber);
		data.Add("EditMonsterMode", 0);
		data.Add("SaveImmediately", true);
		UIManager.ShowModal("WindowMonsterPartyEdit", data, (Dictionary<string, object> ret) =>
		{
			UpdateParty(null);
		});
	}
}
