/*
 * A selectable party icon tile owned by PopupPartyIconEdit. Initialize raises child widget depths
 * by the parent's depth, reads "IconId" and "Selected", destroys the tile when no icon id was
 * given, and otherwise draws the icon and the on/off state. Tapping a tile that is not selected
 * switches it on and reports to the popup; taps on a selected tile are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartPartyIconEdit : UICommonWidget
{
	private const string ON_SpriteName = "Button_Square_Alt";
	private const string OFF_SpriteName = "Button_Square_Normal";

	[SerializeField]
	GameObject m_checkObj = null;

	[SerializeField]
	UISprite m_onoffSpr = null;

	[SerializeField]
	UITexture m_iconTex = null;

	[SerializeField]
	UISprite m_iconSpr = null;

	[SerializeField]
	UILabel m_iconLabel = null;

	int m_listIndex = -1;
	int m_iconId = 0;
	PopupPartyIconEdit m_caller = null;
	bool m_isSelected = false;

	public int ListIndex
	{
		get
		{
			return m_listIndex;
		}
		set
		{
			m_listIndex = value;
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// Adds the parent widget's depth to every child widget, inactive ones included, e.g.
		// parent depth 10 and child depth 2 gives 12; running it twice would add the depth again.
		OffsetDepth();

		m_iconId = UIUtil.GetData<int>(data, "IconId", -1);
		m_isSelected = UIUtil.GetData<bool>(data, "Selected", false);

		// A missing "IconId" defaults to -1, so the tile is destroyed before m_caller is read.
		if (m_iconId < 0)
		{
			Destroy(gameObject);
			return;
		}

		m_caller = UIUtil.GetData<PopupPartyIconEdit>(data, "PopupPartyIconEdit", null);

		SetIconTex();
		SetOnOff(m_isSelected);
	}

	void OffsetDepth()
	{
		if (transform.parent != null)
		{
			UIWidget[] parts = gameObject.GetComponentsInChildren<UIWidget>(true);
			UIWidget parent = transform.parent.GetComponent<UIWidget>();
			if (parent != null && parts != null && parts.Length > 0)
			{
				foreach (UIWidget w in parts)
				{
					w.depth += parent.depth;
				}
			}
		}
	}

	public void SetIconTex()
	{

		// m_caller must be set, because its frame atlas is read here.
		MonsterManager.SetPartyGroupIcon(m_iconId,
			m_iconTex,
			m_iconSpr,
			m_iconLabel,
			m_caller.GetMonsterIconFrameAtlas());
	}

	public void SetOnOff(bool isOn)
	{
		// Sprite, check mark and m_isSelected change together, so they stay in step.
		m_onoffSpr.spriteName = isOn ? ON_SpriteName : OFF_SpriteName;
		m_checkObj.SetActive(isOn);
		m_isSelected = isOn;;
	}

	public void OnDetailTap()
	{
		if (m_isSelected)
		{
			return;
		}

		SetOnOff(!m_isSelected);

		// The tile is already switched on at this point, but the popup is only told while READY;
		// in any other state an error is logged instead.
		if (m_caller.CurrentState == UIBase.UIState.READY)
		{
			m_caller.OnPartTouch(m_iconId, m_isSelected);
		}
		else
		{
			Debug.LogError("irregular " + m_caller.CurrentState);
		}
	}
}
