/*
 * Shows a generic item-acquired popup. When "itemData" is given, its type selects the localized
 * title key and its name, description and texture fill the window. An explicit "itemTitle" entry,
 * if present, replaces the item name as the shown title.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalCommonItemGet : UIWindow {

	//タイトル
	[SerializeField]
	private UILabel LabelMainTitle;
	//獲得したアイテムの名前
	[SerializeField]
	private UILabel LabelItemTitle;
	//説明
	[SerializeField]
	private UILabel LabelSubMessage;
	//取得したアイテムの画像
	[SerializeField]
	private UITexture textureItemImg;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);
		string title   = string.Empty;

		if(data != null && data.ContainsKey("itemData"))
		{
			ItemTable.ItemData itemData   = (ItemTable.ItemData)data["itemData"];
			LabelMainTitle.text = UIManager.LocalizeKey("ITEM_M_EFFECT_TITLE_" + itemData.Type);
			title = itemData.Name;
			LabelSubMessage.text = itemData.Description;
			UserItemData.SetItemTexture(itemData.ItemId, textureItemImg);

		}
		// Checked after "itemData" so it overrides itemData.Name; with neither key the title label
		// is set to empty.
		if(data != null && data.ContainsKey("itemTitle"))
		{
			title = (string)data["itemTitle"];
		}
		LabelItemTitle.text = title;

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_LIGHT_MOVE, false, false, 3);
	}
}
