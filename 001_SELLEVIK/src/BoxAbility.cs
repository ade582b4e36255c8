using UnityEngine;

/// <summary>
/// One row of a monster's ability list (evolution, soul, awakening, rebirth, extra ability): the
/// row object with the ability's name, description and icon, and a cover over an ability the
/// monster has not got yet.
/// </summary>
public class BoxAbility
{
	public GameObject box;

	private UILabel m_nameLabel;
	private UILabel m_descriptionLabel;
	private UITexture m_icon;
	private GameObject m_cover;

	public BoxAbility(GameObject box) : this(box, "L_AblityName", "L_AblityDescription", "Icon_Ablity", "cover")
	{
	}

	/// <summary>
	/// The row's parts are the children of these names.
	/// </summary>
	public BoxAbility(GameObject box, string nameLabel, string descriptionLabel, string icon, string cover)
	{
		this.box = box;
		m_nameLabel = Find<UILabel>(nameLabel);
		m_descriptionLabel = Find<UILabel>(descriptionLabel);
		m_icon = Find<UITexture>(icon);
		Transform coverTransform = box.transform.FindChild(cover);
		m_cover = coverTransform != null ? coverTransform.gameObject : null;
	}

	public void SetActive(bool active)
	{
		box.SetActive(active);
	}

	/// <summary>
	/// Puts the cover over the ability, or takes it off.
	/// </summary>
	public void SetCover(bool covered)
	{
		UIUtil.SetActive(m_cover, covered);
	}

	/// <summary>
	/// The monster's own ability; without one (abilityId not above 0), the ability of the monster
	/// it evolves into, covered.
	/// </summary>
	public void SetEvolAbility(int abilityId, int evolutionAfterId)
	{
		if (abilityId > 0)
		{
			SetAbility(abilityId, false);
			return;
		}
		monsterMasterData after = masterDataManager.Instance.getMonsterMasterData(evolutionAfterId);
		SetAbility(after != null ? after.AbilityId : 0, true);
	}

	/// <summary>
	/// The soul ability the monster has at this many souls; covered when it has none yet.
	/// </summary>
	public void SetSoulAbility(monsterMasterData mmd, int souls)
	{
		AbilityTable.AbilityData ability = masterDataManager.Instance.getSoulAbilityMasterData(mmd.SoulAbilityGroupId, souls);
		SetAbility(ability != null ? ability.AbilityId : 0, ability == null);
	}

	public void SetSoulAbility(int monsterId, int souls)
	{
		SetSoulAbility(masterDataManager.Instance.getMonsterMasterData(monsterId), souls);
	}

	/// <summary>
	/// The awakening (hidden) ability; covered until unlocked.
	/// </summary>
	public void SetArousalAbility(int monsterId, int abilityId, bool unlocked = false)
	{
		SetAbility(abilityId, !unlocked);
	}

	public void SetArousalAbility(int abilityId, userMonsterData monster)
	{
		SetAbility(abilityId, !MonsterManager.IsAbilityUnlocked(monster, abilityId));
	}

	/// <summary>
	/// The ability the monster's last evolution gets by rebirth.
	/// </summary>
	public void SetRebirthAbility(monsterMasterData mmd)
	{
		monsterMasterData last = masterDataManager.Instance.getMonsterMasterData(mmd.LastEvolutionMonsterId);
		SetAbility(last != null ? last.RebirthAbilityId : mmd.RebirthAbilityId, false);
	}

	/// <summary>
	/// The extra ability of the monster; covered until the monster has it (exAbilityId above 0).
	/// </summary>
	public void SetExAbility(monsterMasterData mmd, int exAbilityId)
	{
		SetAbility(mmd.ExAbilityId, exAbilityId <= 0);
	}

	private void SetAbility(int abilityId, bool covered)
	{
		AbilityTable.AbilityData ability = abilityId > 0 ? MasterDataAssets.GetAbilityRecord(abilityId) : null;
		UIUtil.SetText(m_nameLabel, ability != null ? ability.Name : "-");
		UIUtil.SetText(m_descriptionLabel, ability != null ? ability.Description : string.Empty);
		if (m_icon != null)
		{
			m_icon.gameObject.SetActive(ability != null);
			if (ability != null)
			{
				MonsterManager.SetAbilityIconTexture(ability.AbilityId, m_icon);
			}
		}
		UIUtil.SetActive(m_cover, covered);
	}

	private T Find<T>(string name) where T : Component
	{
		Transform t = box.transform.FindChild(name);
		return t != null ? t.GetComponent<T>() : null;
	}
}
