/*
 * Fills one row of a weapon list from the row data and opens a weapon dialog when the row is
 * tapped. Initialize and OnUpdateData both pass their data to SetUp, which stores the weapon and
 * the optional monster that wants to equip it. SetUp builds the weapon icon widget the first time
 * and reuses it after that. OnTap reads the fields that SetUp stored and chooses between the
 * equip-confirm modal and the weapon information modal.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器リストパーツ
/// </summary>
public class ListPartWeapon : DRVColumn
{
	[SerializeField]
	private UILabel m_wpnName;						//武器名(rarityでの文字色の差も含めて)
	[SerializeField]
	private UILabel m_description;					//Skillの説明文(SkillMasterから武器Skillを探し、Descriptionを取得)
	[SerializeField]
	private GameObject m_rootWidgetWeaponIcon;		//Widgetはこの上で動的に生成される
	[SerializeField]
	private GameObject m_equipable;					//装備済みの武器であること
	[SerializeField]
	private GameObject m_monsterIconTop;			//装備させているモンスターのアイコン(装備していない時は何も表示しない)
	[SerializeField]
	private UITexture m_monsterIconTexture;			//装備させているモンスターのアイコン


	private UserWeaponData m_userWeaponData;
	private userMonsterData m_wishEquipMonster;
	private WidgetWeaponIcon m_widgetWeaponIcon;	//Widget(WidgetWeaponIcon)での処理を持つ必要がある場合に代入する



	/// <summary>
	/// The row data goes to the base class first, and then SetUp fills the row from it.
	/// </summary>
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		SetUp(data);
	}

	/// <summary>
	/// Recycled rows come through here. SetUp overwrites every displayed field, so no value from
	/// the previous weapon is left on screen.
	/// </summary>
	protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData(data, cb);

		SetUp(data);
	}

	#region SetUp
	private void SetUp(Dictionary<string, object> data)
	{
		// With null data the row keeps what it showed before.
		if (data == null)
		{
			return;
		}

		m_userWeaponData = UIUtil.GetData<UserWeaponData>(data, "userWeaponData", null);
		m_wishEquipMonster = UIUtil.GetData<userMonsterData>(data, "WishEquipMonster", null);

		// If the weapon entry is missing, an error is logged and the earlier display is left
		// unchanged.
		if (m_userWeaponData == null)
		{
			UnityEngine.Debug.LogError("userWeaponData is null");
			return;
		}

		var dic = new Dictionary<string, object>();
		dic.Add("UserWeaponData", m_userWeaponData);
		// The view value depends on two things. It is 103 only when the weapon is not equipable
		// and a monster wants to equip it, and 39 in every other case.
		if (!m_userWeaponData.Equipable && m_wishEquipMonster != null)
		{
			dic.Add("viewBf", 103);
		}
		else
		{
			dic.Add("viewBf", 39);
		}

		// The icon widget is loaded once under the root and reused through UpdateData after that,
		// so updates do not stack extra icons. If the load returns null, the next SetUp tries
		// again.
		if (m_widgetWeaponIcon == null)
		{
			var widget = UIManager.LoadCommonWidget("WidgetWeaponIcon", dic, m_rootWidgetWeaponIcon.transform);
			if (widget != null)
			{
				m_widgetWeaponIcon = (WidgetWeaponIcon)widget;
			}
		}
		else
		{
			m_widgetWeaponIcon.UpdateData(dic);
		}

		m_wpnName.text = m_userWeaponData.GrowthMaster.WpnName;
		m_description.text = m_userWeaponData.SkillMaster.Description;

		m_equipable.SetActive(m_userWeaponData.Equipable);

		// The monster icon is hidden first so a reused row does not keep the previous monster. It
		// is shown again only when the weapon has a positive owner id and that monster is found.
		m_monsterIconTop.SetActive(false);
		if (m_userWeaponData.UserMonsterId > 0)
		{
			var monsterData = MonsterManager.GetMonsterDataByUniqueID(m_userWeaponData.UserMonsterId);
			if (monsterData != null)
			{
				m_monsterIconTop.SetActive(true);
				MonsterManager.SetMonsterIconTexture(monsterData.data.MonsterId, m_monsterIconTexture);
			}
		}
	}
	#endregion

	#region UI Events
	public override void OnTap()
	{
		// The equip confirm opens only when all three hold: a monster wants the weapon, the weapon
		// has no owner (id 0), and its equip status is anything except IMPOSSIBLE. Otherwise the
		// information modal opens.
		if (m_wishEquipMonster != null && m_userWeaponData.UserMonsterId == 0 && Singleton<WeaponManager>.Instance.IsEquipableSomeday(m_userWeaponData, m_wishEquipMonster) != WeaponManager.EQUIPABLE_STAT.IMPOSSIBLE)
		{
			var data = new Dictionary<string, object>()
			{
				{"userMonsterData",m_wishEquipMonster},
				{"EquipWeaponId",m_userWeaponData.WeaponId},
			};

			UIManager.ShowModal("ModalWeaponEquipConfirm", data);
		}
		else
		{
			var data = new Dictionary<string, object>()
			{
				{"userWeaponData",m_userWeaponData},
				{"WishEquipMonster", m_wishEquipMonster }
			};

			UIManager.ShowModal("ModalWeaponInformation", data);
		}
	}

	#endregion


	#region CONDITIONAL DEBUG LOG FUNCTION
	/// <summary>
	/// Calls to this method are removed at compile time unless DEBUG_LIST_PART_WEAPON is defined.
	/// </summary>
	[Conditional("DEBUG_LIST_PART_WEAPON")]
	private void _DebugLog( object message )
	{
		UnityEngine.Debug.Log( "<color=#e6add8ff>[PartWpn] " + message + "</color>" );
	}
	#endregion

}
