using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monster management screen: the list of the player's monsters (ModalMonsterList) over the
/// screen; given a monster ("userMonsterData"), it goes on to that monster's enhancement
/// (ScreenMonsterCamp), whose Back returns here.
/// </summary>
public class ScreenMonsterManage : UIScreen
{
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		GestureManager.Instance.IsOtherUI = false;

		WindowIndicator indicator = UIManager.ShowCommonWindow("WindowIndicator", null, null) as WindowIndicator;
		UIManager.ShowCommonWindow("BackgroundWindow", null, null);
		indicator.footer.SwitchFooterTab(true);
		indicator.footer.SwitchBackButton(true);
		indicator.header.SwitchMembers(false);

		userMonsterData monster = UIUtil.GetData<userMonsterData>(data, "userMonsterData", null);
		if (monster != null)
		{
			UpgradeMonster(monster, UIUtil.GetData<bool>(data, "OpenSoulUpgrade", false));
			return;
		}
		UIManager.ShowModal("ModalMonsterList", null, null, false);
	}

	/// <summary>
	/// Goes to the enhancement of the monster; openSoulUpgrade asks it to open on the soul
	/// upgrade.
	/// </summary>
	public void UpgradeMonster(userMonsterData monster, bool openSoulUpgrade)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("userMonsterData", monster);
		data.Add("OpenSoulUpgrade", openSoulUpgrade);
		if (UIUtil.GetData<bool>(m_data, "IsGacha", false))
		{
			data.Add("IsGacha", true);
		}
		UIManager.ChangeScreen("ScreenMonsterCamp", data);
	}

	/// <summary>
	/// A weapon was put on or taken off: the monster list shows the monsters again (opened again,
	/// as the screen opens it, where the equip's confirmation closed it).
	/// </summary>
	public void NoticeEquipWeaponChange()
	{
		ModalMonsterList list = UIManager.GetWindowLike("ModalMonsterList") as ModalMonsterList;
		if (list != null)
		{
			list.UpdateMonsterDataList();
			return;
		}
		UIManager.ShowModal("ModalMonsterList", null, null, false);
	}

	/// <summary>
	/// Closes the windows opened over the monster list.
	/// </summary>
	public void ClosePopups()
	{
		UIBase top = UIManager.GetTopModal();
		while (top != null && !(top is ModalMonsterList))
		{
			top.HideImmediately();
			UIBase next = UIManager.GetTopModal();
			if (next == top)
			{
				break;
			}
			top = next;
		}
	}
}
