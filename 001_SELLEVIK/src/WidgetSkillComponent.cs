using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster's skills and abilities, as the monster windows show them: its three action skills
/// (a lock over those it has not got) and its five abilities (evolution, soul, awakening, rebirth,
/// extra), for an owned monster ("monster:userMonsterData") or a monster of the master data
/// ("monster:monsterID"). The monster information window also plays the unlocking of a skill or
/// an ability on it (isAnimationmode while it does).
/// </summary>
public class WidgetSkillComponent : UIBase
{
	private const int SkillNum = 3;
	private const int AbilityNum = 5;

	[SerializeField]
	private UISprite[] m_skillIcons = new UISprite[SkillNum];
	[SerializeField]
	private UILabel[] m_skillLabels = new UILabel[SkillNum];
	[SerializeField]
	private GameObject[] m_skillLocks = new GameObject[SkillNum];
	[SerializeField]
	private GameObject[] m_abilityObjs = new GameObject[AbilityNum];

	/// <summary>
	/// Set while the owner plays an unlocking on the widget.
	/// </summary>
	public bool isAnimationmode;

	private BoxAbility[] m_abilities;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_abilities = new BoxAbility[AbilityNum];
		for (int i = 0; i < AbilityNum; i++)
		{
			m_abilities[i] = new BoxAbility(m_abilityObjs[i]);
		}
		ShowMonster(data);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		ShowMonster(data);
	}

	/// <summary>
	/// Shows the soul ability the monster has at this many souls.
	/// </summary>
	public void SetSoulAbility(monsterMasterData mmd, int souls, bool show)
	{
		m_abilities[1].SetSoulAbility(mmd, souls);
		m_abilities[1].SetActive(show);
	}

	/// <summary>
	/// Covers the ability in the slot until AbilityAnimation uncovers it; with keepShown it stays
	/// uncovered (the monster had it already).
	/// </summary>
	public void PrepareAbilityForActivation(int index, bool keepShown)
	{
		m_abilities[index].SetCover(!keepShown);
	}

	/// <summary>
	/// Uncovers the ability in the slot with a pop.
	/// </summary>
	public void AbilityAnimation(int index)
	{
		m_abilities[index].SetCover(false);
		Pop(m_abilityObjs[index]);
	}

	/// <summary>
	/// Puts the lock over the skill in the slot (unlock true) until UnlockSkill takes it off.
	/// </summary>
	public void setActivateSkillUnlock(int index, bool unlock)
	{
		UIUtil.SetActive(m_skillLocks[index], unlock);
	}

	/// <summary>
	/// Takes the lock off the skill in the slot with a pop, then calls onEnd.
	/// </summary>
	public void UnlockSkill(int index, Action onEnd)
	{
		UIUtil.SetActive(m_skillLocks[index], false);
		Pop(m_skillIcons[index].gameObject);
		if (onEnd != null)
		{
			onEnd();
		}
	}

	private void ShowMonster(Dictionary<string, object> data)
	{
		if (data == null)
		{
			return;
		}
		userMonsterData monster = UIUtil.GetData<userMonsterData>(data, "monster:userMonsterData", null);
		int monsterId = monster != null ? monster.MonsterId : UIUtil.GetData<int>(data, "monster:monsterID", 0);
		monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(monsterId);
		if (mmd == null)
		{
			return;
		}

		int[] skills = { mmd.ActionSkillId1, mmd.ActionSkillId2, mmd.ActionSkillId3 };
		for (int i = 0; i < SkillNum; i++)
		{
			bool has = skills[i] > 0;
			m_skillIcons[i].gameObject.SetActive(has);
			if (has)
			{
				MonsterManager.SetSkillIconTexture(skills[i], m_skillIcons[i], m_skillLabels[i]);
			}
			UIUtil.SetActive(m_skillLocks[i], false);
		}

		m_abilities[0].SetEvolAbility(mmd.AbilityId, mmd.EvolutionAfterID);
		if (monster != null)
		{
			m_abilities[1].SetSoulAbility(mmd, monster.Souls);
			m_abilities[2].SetArousalAbility(mmd.SecretAbilityId1, monster);
			m_abilities[4].SetExAbility(mmd, monster.ExAbilityId);
		}
		else
		{
			m_abilities[1].SetSoulAbility(mmd, UIUtil.GetData<int>(data, "monster:MonsterSoulNum", 0));
			m_abilities[2].SetArousalAbility(monsterId, mmd.SecretAbilityId1, false);
			m_abilities[4].SetExAbility(mmd, 0);
		}
		m_abilities[3].SetRebirthAbility(mmd);
	}

	private static void Pop(GameObject go)
	{
		go.transform.localScale = Vector3.one * 1.3f;
		iTween.ScaleTo(go, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
}
