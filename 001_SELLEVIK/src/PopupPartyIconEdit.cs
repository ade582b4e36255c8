using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks a party's group icon: a part (ListPartPartyIconEdit) each icon of data["IconIdList"],
/// data["SelectedIconId"] marked; the icon tapped last is the choice, returned as "IconId" when
/// the window is closed with OK.
/// </summary>
public class PopupPartyIconEdit : UIWindow
{
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private UIAtlas m_monsterIconFrameAtlas;

	private Dictionary<int, ListPartPartyIconEdit> m_parts = new Dictionary<int, ListPartPartyIconEdit>();
	private int m_selectedIconId;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		int[] iconIds = UIUtil.GetData<int[]>(data, "IconIdList", new int[0]);
		m_selectedIconId = UIUtil.GetData<int>(data, "SelectedIconId", -1);
		Transform parent = (m_grid != null) ? m_grid.transform : base.transform;
		foreach (int iconId in iconIds)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("IconId", iconId);
			param.Add("Selected", iconId == m_selectedIconId);
			param.Add("PopupPartyIconEdit", this);
			ListPartPartyIconEdit part = UIManager.LoadCommonWidget("ListPartPartyIconEdit", param, parent) as ListPartPartyIconEdit;
			if (part != null)
			{
				m_parts[iconId] = part;
			}
		}
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}

	/// <summary>
	/// The atlas of the monster icons' frames the icons are drawn with.
	/// </summary>
	public UIAtlas GetMonsterIconFrameAtlas()
	{
		return m_monsterIconFrameAtlas;
	}

	/// <summary>
	/// An icon was chosen: the others are unchecked.
	/// </summary>
	public void OnPartTouch(int iconId, bool isSelected)
	{
		if (!isSelected)
		{
			return;
		}
		m_selectedIconId = iconId;
		foreach (KeyValuePair<int, ListPartPartyIconEdit> part in m_parts)
		{
			if (part.Value != null && part.Key != iconId)
			{
				part.Value.SetOnOff(false);
			}
		}
	}

	public void OnTapOK()
	{
		AddToReturnData("IconId", m_selectedIconId);
		base.Hide();
	}
}
