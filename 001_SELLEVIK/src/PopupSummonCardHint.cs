/*
 * Shows the details of the bonus item passed under "item": its name, description and sprite, plus
 * a gold or silver caution text. Any other bonus type gets an empty caution. If the item is
 * missing, the labels are left as they were.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupSummonCardHint : UIWindow
{
	[SerializeField]
	private UILabel m_title;

	[SerializeField]
	private UILabel m_discription;

	[SerializeField]
	private UILabel m_longDiscription;

	[SerializeField]
	private UISprite m_sprite;

	private UserBonusItem m_bonusItem;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// Null when the key is absent, and in that case nothing below is set.
		this.m_bonusItem = UIUtil.GetData<UserBonusItem>(data, "item", null);
		if (this.m_bonusItem != null)
		{
			UIUtil.SetText(this.m_title, this.m_bonusItem.Name);
			UIUtil.SetText(this.m_discription, this.m_bonusItem.Discription);
			if (this.m_sprite != null)
			{
				this.m_sprite.spriteName = this.m_bonusItem.SpriteName;
			}
			if (this.m_bonusItem.BonusItem == UserBonusItem.BONUS_ITEM.GOLD_CARD)
			{
				UIUtil.SetText(this.m_longDiscription, UIManager.LocalizeKey("SUMMON_CARD_CAUTION_GOLD", string.Empty));
			}
			else if (this.m_bonusItem.BonusItem == UserBonusItem.BONUS_ITEM.SILVER_CARD)
			{
				UIUtil.SetText(this.m_longDiscription, UIManager.LocalizeKey("SUMMON_CARD_CAUTION_SILVER", string.Empty));
			}
			else
			{
				UIUtil.SetText(this.m_longDiscription, string.Empty);
			}
		}
	}

	public override void OnFinal()
	{
		base.OnFinal();
	}

	public override void Hide()
	{
		base.Hide();
	}
}
