/*
 * Confirms spending on a boost, in one of two modes chosen by whether the data holds TowerItemId.
 * Item mode shows the item cost, description and images, plus the player's current count from
 * userDataInfo. Booster mode shows a mana cost from master data and the drop multiplier.
 * OnPurchase returns UseBoost as true through the window's return data and hides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class PopupBoostConfirm : UIWindow 
{
	private const string MANA_SPRITE_NAME = "mana_small";

	[SerializeField] UILabel consumedNumLabel;
	[SerializeField] UISprite ConsumedSprite;

	[SerializeField] GameObject m_boosterWrap;
    [SerializeField] GameObject m_towerItemWrap;
    [SerializeField] UILabel    m_towerItemCost;
    [SerializeField] UILabel    m_towerItemCurrent;
    [SerializeField] UILabel    m_towerItemDescription;
    [SerializeField] UITexture  m_towerItemImageMain;
    [SerializeField] UITexture  m_towerItemImageSmall;
	[SerializeField] UILabel m_boostLabel;

	int ConsumedNum;
	int NeedNum;

	int m_currentCount;
	int m_itemCost;
	bool m_isItem;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		
		base.Initialize(data, cb);

		if (data != null && data.ContainsKey("TowerItemId")) 
		{
			// Item mode also needs TowerItemCost; both values are unboxed straight to int.
			int itemId = (int)data ["TowerItemId"];
			m_itemCost = (int)data["TowerItemCost"];
			m_isItem = true;

			m_boosterWrap.SetActive(false);
			m_towerItemWrap.SetActive(true);

			m_towerItemCost.text = m_itemCost.ToString("n0");
			var item = MasterDataAssets.GetItemData(itemId);
			m_towerItemDescription.text = item.Description;

			userData user = masterDataManager.Instance.userDataInfo;
			var itemList = user.ItemList;
			// An item the player does not hold counts as 0, which fails the cost check in
			// OnPurchase for any positive cost.
			if (itemList != null && itemList.ContainsKey(itemId))
			{
				m_currentCount = itemList[itemId];
				m_towerItemCurrent.text = itemList[itemId].ToString("n0");
			}
			else
			{
				m_currentCount = 0;
				m_towerItemCurrent.text = "0";
			}

			UserItemData.SetItemTexture(itemId, m_towerItemImageMain);
			m_towerItemImageSmall.mainTexture = m_towerItemImageMain.mainTexture;
		}
		else
		{
			m_boosterWrap.SetActive(true);
			m_towerItemWrap.SetActive(false);

			ConsumedSprite.spriteName = MANA_SPRITE_NAME;
			// Falls back to 1000 when the constant is missing; the label then shows it as 1,000.
			var data_cns = MasterDataAssets.GetConstantNumber("BOOSTER_MANA");
			if(data_cns != null) {
				ConsumedNum = data_cns.Value;
			}else{
				ConsumedNum = 1000;
			}
			
            m_boostLabel.text = string.Format(UIManager.LocalizeKey("BOOST_BUY_MESSAGE4_2"), masterDataManager.Instance.DROP_BOOSTER_MULTIPLIER );
			consumedNumLabel.text = string.Format("{0:#,##0}", ConsumedNum);
		}
	}

	public void OnPurchase()
	{
		// Only item mode is checked here; booster mode is never blocked on mana in this method.
		// The popup stays open after the error.
		if (m_isItem && m_currentCount < m_itemCost)
		{
			// エラー
			var arg = new Dictionary<string, object>();
			arg.Add("Title", UIManager.LocalizeTitleKey("TOWER_ITEM_INSUFFICIENT"));
			arg.Add("Message", UIManager.LocalizeKey("TOWER_ITEM_INSUFFICIENT"));
			UIManager.ShowModal("ModalMessage", arg);
			return;
		}

		AddToReturnData("UseBoost", true);
		Hide();
	}
}
