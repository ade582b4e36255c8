/*
 * Shows a card reward popup. Initialize reads an optional callback, a message, a card category and
 * a bonus item from the data dictionary, then picks the ribbon label and sprite from the category.
 * When a bonus item is present, the ribbon is hidden and the item's name and shop-atlas sprite are
 * shown instead. The stored callback runs once, when the window is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalCardGet : UIWindow {
	[SerializeField] UILabel m_itemName;

	[SerializeField] UILabel LabelSubMessage; //説明

	[SerializeField] UILabel LabelRibbon;  // ゴールド or シルバー

	[SerializeField] UISprite SpriteRibbon; // ゴールド or シルバー

	[SerializeField] UISprite m_cardSprite;

	private Action CallBack;

	private UserBonusItem m_bonusItem;

	string m_message = string.Empty;
	/// <summary>
	/// Used when "CardCategory" is absent; the switch below maps 2 to the gold ribbon.
	/// </summary>
	int m_cardCategory = 2;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);
		if(data != null)
		{
			if(data.ContainsKey("CallBack"))
			{
				this.CallBack = (Action)data["CallBack"];
			}
			
			if(data.ContainsKey("Message"))
			{
				this.m_message = (string)data["Message"];
			}

			if(data.ContainsKey("CardCategory"))
			{
				this.m_cardCategory = (int)data["CardCategory"];
			}

			m_bonusItem = UIUtil.GetData<UserBonusItem>(data, "bonusItem");

		}

		if(LabelSubMessage) {
			LabelSubMessage.text = m_message;
		}

		// Categories 1 and 2 give the gold ribbon; 3 and any other value, including 0 or
		// negatives, give silver.
		switch(m_cardCategory){
		case 1://ゴールド
			LabelRibbon.text = UIManager.LocalizeKey("CARD_GOLD");
			SpriteRibbon.spriteName = "gold_ribbon";
			break;
		case 2://ゴールド
			LabelRibbon.text = UIManager.LocalizeKey("CARD_GOLD");
			SpriteRibbon.spriteName = "gold_ribbon";
			break;
		case 3://シルバー
			LabelRibbon.text = UIManager.LocalizeKey("CARD_SILVER");
			SpriteRibbon.spriteName = "silver_ribbon";
			break;
		default://シルバー
			LabelRibbon.text = UIManager.LocalizeKey("CARD_SILVER");
			SpriteRibbon.spriteName = "silver_ribbon";
			break;
		}

		if(m_bonusItem != null)
		{
			UIUtil.SetActive(SpriteRibbon, false);

			UIUtil.SetText(m_itemName, m_bonusItem.Name);

			// The atlas is assigned before the sprite name so that the name is looked up in the
			// shop atlas.
			m_cardSprite.atlas = Resources.Load<UIAtlas>("Atlas/ATLAS_Shop2");
			
			m_cardSprite.spriteName = m_bonusItem.SpriteName;
		}

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_LIGHT_MOVE, false, false, 3);
	}

	public override void OnBack() {
		// 端末の戻るボタン対策
	}

	public override void Hide() {
		// Clearing the field after the call means repeated Hide calls invoke the callback only
		// once.
		if(this.CallBack != null) {
			this.CallBack();
			this.CallBack = null;
		}

		base.Hide();
	}
}
