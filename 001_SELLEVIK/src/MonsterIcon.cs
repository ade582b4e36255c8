using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icon of one monster in the monster lists and parties: its picture, attribute, level and souls,
/// drawn as its data's IconState says (blank, picture only, list entry, party member, selected or
/// not), greyed out when the data is disabled, with the killer mark and seasonal effect a quest
/// asks for.
/// </summary>
public class MonsterIcon : DRVColumn
{
	/// <summary>
	/// Marks a quest puts on a party member's icon.
	/// </summary>
	public struct MonsterIconSetting
	{
		public bool ShowKillerIcon;
		public bool ShowSeasonalExEffect;
	}

	/// <summary>
	/// Height of an icon, which is also the distance between icon rows.
	/// </summary>
	private const int IconHeight = 120;

	[SerializeField]
	private UITexture m_MonsterTexture;
	[SerializeField]
	private UISprite m_Attribute;
	[SerializeField]
	private UISprite m_SubAttribute;
	[SerializeField]
	private UILabel m_LevelLabel;
	[SerializeField]
	private UILabel m_SoulLabel;
	[SerializeField]
	private GameObject m_SelectedMark;
	[SerializeField]
	private GameObject m_KillerIcon;
	[SerializeField]
	private GameObject m_SeasonalExEffect;

	/// <summary>
	/// The data the icon shows.
	/// </summary>
	public UIMonsterData uimd = new UIMonsterData();

	public static int GetHeight()
	{
		return IconHeight;
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		if (data != null && data.ContainsKey("UIMonsterData"))
		{
			UpdateData((UIMonsterData)data["UIMonsterData"], UIUtil.GetData<bool>(data, "IsSeasonal", false));
		}
	}

	/// <summary>
	/// Shows the data; with isSeasonal the monster's seasonal form is shown where it has one.
	/// </summary>
	public void UpdateData(UIMonsterData data, bool isSeasonal)
	{
		uimd = data;
		userMonsterData monster = data.data;
		if (isSeasonal && monster != null && monster.SeasonalMonsterData != null)
		{
			monster = monster.SeasonalMonsterData;
		}

		bool blank = data.IconState == UIMonsterData.ICON_STATE.BLANK || monster == null || monster.MonsterId == 0;
		bool withStatus = !blank && data.IconState != UIMonsterData.ICON_STATE.SIMPLE;

		m_MonsterTexture.gameObject.SetActive(!blank);
		m_Attribute.gameObject.SetActive(!blank);
		m_SubAttribute.gameObject.SetActive(!blank);
		m_LevelLabel.gameObject.SetActive(withStatus);
		m_SoulLabel.gameObject.SetActive(withStatus);
		m_SelectedMark.SetActive(data.IconState == UIMonsterData.ICON_STATE.PARTY_SELECT_SELECTED);

		if (!blank)
		{
			MonsterManager.SetMonsterIconTexture(monster.MonsterId, m_MonsterTexture);
			monsterMasterData master = monster.MonsterMaster;
			if (master != null)
			{
				MonsterManager.SetAttributeSprite(master.Attribute, m_Attribute, master.AttributeSub, m_SubAttribute);
			}
			m_LevelLabel.text = "Lv." + monster.Level;
			m_SoulLabel.text = monster.Souls.ToString();
			m_MonsterTexture.color = data.IsDisable ? Color.grey : Color.white;
		}
	}

	/// <summary>
	/// Puts the quest's marks on the icon; the default setting takes them off.
	/// </summary>
	public void SetMonsterEffect(MonsterIconSetting setting)
	{
		m_KillerIcon.SetActive(setting.ShowKillerIcon);
		m_SeasonalExEffect.SetActive(setting.ShowSeasonalExEffect);
	}
}
