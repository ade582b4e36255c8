using System;
using UnityEngine;

/// <summary>
/// The result panel of a shop purchase or exchange ("ShopResult"): what was got (crystals, mana
/// or topaz), how many, and how many the player has now; its done button calls the action
/// registered for it.
/// </summary>
public class ShopResult : UIBase
{
	public enum RESULTTYPE
	{
		CRYSTAL,
		MANA,
		TOPAZ,
	}

	/// <summary>
	/// One line of a result: the kind, how many were got and how many the player has now.
	/// </summary>
	public class ResultNum
	{
		public RESULTTYPE Type { get; private set; }
		public int GetNum { get; private set; }
		public int TotalNum { get; private set; }

		public ResultNum(RESULTTYPE type, int getNum, int totalNum)
		{
			Type = type;
			GetNum = getNum;
			TotalNum = totalNum;
		}
	}

	private static readonly string[] s_iconNames = { "icon_crystal", "icon_mana", "icon_topaz" };

	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UISprite m_icon;
	[SerializeField]
	private UILabel m_getLabel;
	[SerializeField]
	private UILabel m_totalLabel;

	private Action m_doneAction;

	/// <summary>
	/// The window the panel is shown in.
	/// </summary>
	public UIWindow Parent
	{
		get { return transform.parent != null ? transform.parent.GetComponentInParent<UIWindow>() : null; }
	}

	/// <summary>
	/// Lifts every widget of the panel by depth.
	/// </summary>
	public void OffsetDepth(int depth)
	{
		foreach (UIWidget w in gameObject.GetComponentsInChildren<UIWidget>(true))
		{
			w.depth += depth;
		}
	}

	public void RegisterDoneAction(Action action)
	{
		m_doneAction = action;
	}

	public void SetTitle(string title)
	{
		m_titleLabel.text = title;
	}

	/// <summary>
	/// Shows what was got and the player's total, then calls onShown.
	/// </summary>
	public void ShowResult(RESULTTYPE type, int getNum, int totalNum, Action onShown)
	{
		gameObject.SetActive(true);
		m_icon.spriteName = s_iconNames[(int)type];
		m_getLabel.text = UIUtil.Format("{0:n0}", getNum);
		m_totalLabel.text = UIUtil.Format("{0:n0}", totalNum);
		if (onShown != null)
		{
			onShown();
		}
	}

	public void OnTapDone()
	{
		if (m_doneAction != null)
		{
			m_doneAction();
		}
	}
}
