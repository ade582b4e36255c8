/*
 * Shows a popup of the items a secret gacha merchant offers, read from
 * masterDataManager.Instance.secretGachaMerchantInfo, with attribute texts, pick-up monster images
 * and attribute-tinted panels. A purchase starts in OnPurchase, which opens the crystal shop
 * confirmation. Its yes action calls CallPurchaseAPI, and the API answers through PurchaseOK,
 * which moves to the gacha machine screen, or PurchaseFail, which retries and at last shows an
 * error modal. The isLock flag is shared by every button handler and by Hide, so while a
 * confirmation, request or list modal is pending no other button acts and the popup cannot close.
 * OnFinal clears the merchant info when the popup ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupGachaMerchant : UIWindow
{
	[SerializeField]
	GameObject[] m_itemObjects;

	[SerializeField]
	GameObject[] m_monsterImages;

	[SerializeField]
	UILabel m_attributeChangeText1;

	[SerializeField]
	UILabel m_attributeChangeText2;

	[SerializeField]
	UILabel m_attributeChangeText3_1;

	[SerializeField]
	UILabel m_attributeChangeText3_2;

	[SerializeField]
	UISprite[] m_monsterAttributePanel;

	/// <summary>
	/// Item chosen in OnPurchase; CallPurchaseAPI and PurchaseOK read it, and it is set back to
	/// null when the purchase finishes or finally fails.
	/// </summary>
	SecretGachaMerchantItem m_currentItem;

	/// <summary>
	/// True from a button press until its confirmation, request or modal ends; Hide does nothing
	/// while it is set.
	/// </summary>
	bool isLock;
	Header m_header;
	/// <summary>
	/// Counts failed purchase requests; PurchaseFail retries while the count before the increment
	/// is at most 2.
	/// </summary>
	int m_retryCount = 0;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data"></param>
	/// <param name="cb"></param>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);
		// isLock is cleared before the early Hide calls below, because the overridden Hide does
		// nothing while it is set.
		isLock = false;

		WindowIndicator windowIndicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if(windowIndicator != null ) {
			// The header blur is turned off here and turned back on in OnFinal.
			m_header = windowIndicator.header;
			m_header.ToggleBlur(false);
		}
		
		// With no merchant info or an empty item list there is nothing to show, so the popup
		// closes at once.
		if (masterDataManager.Instance.secretGachaMerchantInfo == null) {
			Hide ();
			return;
		}
		List<SecretGachaMerchantItem> list = masterDataManager.Instance.secretGachaMerchantInfo.ItemList;
		if (list.Count <= 0) {
			Hide ();
			return;
		}

		//テキスト設定
		for (int i = 0; i < m_itemObjects.Length; i++) {
			m_itemObjects[i].SetActive (false);
		}
		for (int i = 0; i < m_monsterImages.Length; i++) {
			m_monsterImages[i].SetActive (false);
		}

		// 属性変化テキスト
		string nextAttribute = getAttributeText(masterDataManager.Instance.secretGachaMerchantInfo.MerchantShopAttribute);
		string weakAttribute = getWeakAttributeText(masterDataManager.Instance.secretGachaMerchantInfo.MerchantShopAttribute);

		string attributeTextFormat = UIManager.LocalizeKey("MERCH_CHOICE_3");
		m_attributeChangeText1.text = string.Format(attributeTextFormat, weakAttribute, nextAttribute);

		attributeTextFormat = UIManager.LocalizeKey("MERCH_CHOICE_5");
		m_attributeChangeText2.text = string.Format(attributeTextFormat, nextAttribute);

		attributeTextFormat = UIManager.LocalizeKey("MERCH_CHOICE_6");
		// One formatted text is shared by both labels.
		attributeTextFormat = string.Format(attributeTextFormat, nextAttribute);
		m_attributeChangeText3_1.text = attributeTextFormat;
		m_attributeChangeText3_2.text = attributeTextFormat;

		// Items beyond the length of an array are not shown in it. An item with no pick-up
		// monsters keeps its image slot hidden, and only the first pick-up monster is drawn.
		for (int i = 0; i < list.Count; i++) {
			if(m_itemObjects.Length > i)
			{
				m_itemObjects[i].SetActive(true);
			}
			if(m_monsterImages.Length > i && list[i].pickUpMonsterId.Count > 0)
			{
				MonsterManager.SetMonsterTexture(list[i].pickUpMonsterId[0],m_monsterImages[i].GetComponent<UITexture>(),null,true);
				m_monsterImages[i].SetActive(true);
			}
			if(m_monsterAttributePanel.Length > i)
			{
				// Every panel gets the same color, taken from the shop attribute and not from the
				// item.
				m_monsterAttributePanel[i].color = getAttributeColor(masterDataManager.Instance.secretGachaMerchantInfo.MerchantShopAttribute);
			}
		}
	}
	
	public override void OnFinal ()
	{
		Debug.Log ("Removing shop");
		// Dropping the merchant info here means a later Initialize finds it null and hides
		// straight away.
		masterDataManager.Instance.secretGachaMerchantInfo = null;
		
		if (m_header != null) {
			m_header.ToggleBlur(true);
		}
		
		base.OnFinal ();
	}
	
	/// <summary>
	/// 閉じるボタン押下時のイベント
	/// </summary>
	public void OnClick_Close()
	{
		if ( isLock ) return;

		Hide();
	}

	/// <summary>
	/// 購入ボタン押下時のイベント
	/// </summary>
	/// <param name="buttonNumber"></param>
	public void OnPurchase( int buttonNumber )
	{
		// The lock is taken before the index check. It is released by the no action or by an
		// out-of-range button; on the yes path it stays held until PurchaseOK or PurchaseFail.
		if ( isLock ) return;
		isLock = true;

		List<SecretGachaMerchantItem> list = masterDataManager.Instance.secretGachaMerchantInfo.ItemList;
		if ( buttonNumber >= 0 && buttonNumber < list.Count ) {
			m_currentItem = list[ buttonNumber ];
			System.Action yesAction = new System.Action( () => { CallPurchaseAPI(); });
			System.Action noAction  = new System.Action( () => { isLock = false; });
			Dictionary<string, object> quickParam = new Dictionary<string, object>();
			quickParam.Add("GachaDescription", m_currentItem.BuyDescription);
			quickParam.Add("ReserveItemId", m_currentItem.ItemId);
			quickParam.Add("GachaThemeId", m_currentItem.ThemeId);
			// The cost, both callbacks and the item details go to the crystal shop confirmation of
			// type GACHA_MERCHANT; the purchase request is sent only from its yes action.
			ShopManager.OpenCrystalShop (m_currentItem.ItemCost, yesAction, noAction, null, PopupQuickBuy.QUICKTYPE.GACHA_MERCHANT, quickParam);
		} else {
			isLock = false;
		}
	}

	/// <summary>
	/// ガチャボタン押下時の処理
	/// </summary>
	public void CallPurchaseAPI()
	{
		// This is also the retry path of PurchaseFail, so it reuses m_currentItem as OnPurchase
		// set it.
		masterDataManager.Instance.clearSecretCrystalInfo ();
		masterDataManager.Instance.clearSecretCrystalCampaignInfo ();

		APIAccessParameter param = new APIAccessParameter ();
		param.m_nGachaId = m_currentItem.ThemeId;
		param.m_nGachaPlayNum = m_currentItem.ItemCount;
		//購入時にセーブデータに保存
		LocalQuestMgr.Add_OtherSaveData ("GachaThemeId", m_currentItem.ThemeId);
		LocalQuestMgr.Add_OtherSaveData ("GachaResult", "Resume", true );
		LocalQuestMgr.Save_OhterFileData ();
		// When the GACHA_REPLAY request finishes, the API agent calls PurchaseOK or PurchaseFail
		// on this object by name.
		APIAgent.Instance.Access( APIAccessId.ID.GACHA_REPLAY, this, "PurchaseOK", "PurchaseFail", param, false);
	}

	public void PurchaseOK()
	{
		// The lock is released first so that later Hide calls are not blocked.
		isLock = false;
		if( m_currentItem == null ) return;

		Dictionary<string, object> gachaParam = new Dictionary<string, object>();
		// The default index of the rare gacha category is used, and the item's count becomes the
		// number of plays.
		gachaParam.Add( "GachaIndex", masterDataManager.Instance.gachaData.GetDefaultIndex( GachaData.GachaCategory.Rare, true ) );
		gachaParam.Add( "playNum", m_currentItem.ItemCount );
		gachaParam.Add( "merchant", true );
		// The rarity range is passed only when both bounds are positive; otherwise neither key is
		// added.
		if(m_currentItem.MinRare > 0 && m_currentItem.MaxRare > 0)
		{
			gachaParam.Add( "MinRare", m_currentItem.MinRare );
			gachaParam.Add( "MaxRare", m_currentItem.MaxRare );
		}
		gachaParam.Add( "CallBy", "GACHAMERCHANT" );

		UIManager.ChangeScreen( "ScreenGachaMachine", gachaParam );

		m_currentItem = null;
	}

	public void PurchaseFail()
	{
		// The post-increment compares the old count, so failures at counts 0, 1 and 2 retry. The
		// request is sent up to four times, and the fourth failure shows the error modal.
		if (m_retryCount++ <= 2)
		{
			CallPurchaseAPI ();
		}
		else
		{
			// The lock is cleared before the modal so that the Hide in its close callback closes
			// the popup.
			isLock = false;
			m_currentItem = null;

			Dictionary<string, object> errorParam = new Dictionary<string, object>();
			errorParam.Add("Title",   UIManager.LocalizeTitleKey("GACHA_MERCH_FAIL_MSG"));
			errorParam.Add("Message", UIManager.LocalizeKey("GACHA_MERCH_FAIL_MSG"));

			UIManager.ShowModal("ModalMessage", errorParam, new System.Action<Dictionary<string, object>>((param2) => { Hide(); }));
		
		}

	}

	public override void Hide()
	{
		// Every close path goes through this check, so the popup stays open while isLock is set.
		if( isLock == false ) base.Hide();
	}

	/// <summary>
	/// 一覧ボタン押下時のイベント
	/// </summary>
	/// <param name="buttonNumber"></param>
	public void OnGachaList( int buttonNumber )
	{
		// The lock stays held until the PopupGachaList modal returns through its callback.
		if ( isLock ) return;
		isLock = true;
		
		List<SecretGachaMerchantItem> list = masterDataManager.Instance.secretGachaMerchantInfo.ItemList;
		if ( buttonNumber >= 0 && buttonNumber < list.Count ) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			// The list modal opens at the item's category with gacha index 0.
			param.Add("selectLevel", list[buttonNumber].CategoryId);
			param.Add("gachaIndex", 0);
			
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false,3);
			
			UIManager.ShowModal( "PopupGachaList", param, new System.Action<Dictionary<string, object>>(( x )=> { isLock = false; }) );
		} else {
			isLock = false;
		}
	}

	/// <summary>
	/// 属性名取得
	/// </summary>
	/// <returns>The attribute text.</returns>
	/// <param name="_attribute">Attribute.</param>
	private string getAttributeText( int _attribute )
	{
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_1");
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_2");
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_3");
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_4");
		}
		if ( _attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE ) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_5");
		}
		return string.Empty;
	}

	/// <summary>
	/// Maps the shop attribute to another attribute's name key, judged by the keys getAttributeText
	/// uses: red gives the green key, blue gives red, green gives blue, yellow gives purple and
	/// purple gives yellow. Any other value gives an empty string.
	/// </summary>
	private string getWeakAttributeText( int _attribute )
	{
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_3");
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_1");
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_2");
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_5");
		}
		if ( _attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE ) 
		{
			return UIManager.LocalizeKey ("MERCH_ATTR_4");
		}
		return string.Empty;
	}

	/// <summary>
	/// 属性の色取得
	/// </summary>
	/// <returns>The attribute color.</returns>
	/// <param name="_attribute">Attribute.</param>
	private Color getAttributeColor( int _attribute )
	{
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED) 
		{
			return Util.convertColor( 255f, 0f, 0f, 209f);
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE) 
		{
			return Util.convertColor( 0f, 140f, 255f, 209f);
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN) 
		{
			return Util.convertColor( 30f, 165f, 30f, 209f);
		}
		if (_attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW) 
		{
			return Util.convertColor( 255f, 200f, 0f, 209f);
		}
		if ( _attribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE ) 
		{
			return Util.convertColor( 125f, 0f, 255f, 209f);
		}
		// Values outside the five attributes get the same color as red.
		return Util.convertColor( 255f, 0f, 0f, 209f);
	}
}
