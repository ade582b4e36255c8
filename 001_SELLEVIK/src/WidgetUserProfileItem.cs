/*
 * Shows one bonus-item card in a profile popup and routes its buttons to the shop or to a detail
 * modal. Initialize reads the item type (defaulting to ELEMENTAL_CARD), an optional bonus item and
 * the parent popup from data, and resets the display. It then picks one of three layouts: the VIP
 * elemental card built from the user's VIP data when no bonus item is given, an arena free pass
 * built from the user's free pass data, or a generic bonus item. OnPurchase and OnTapOpenDetail
 * act on the fields stored by Initialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class WidgetUserProfileItem : WidgetAccordionObject
{
	[Header( "Item Objects" )]
	[SerializeField]
	private UILabel m_itemTitle;
	[SerializeField]
	private UILabel m_itemDiscription;
	[SerializeField]
	private UISprite m_itemSprite;
	[SerializeField]
	private GameObject m_detailBtn;
	[SerializeField]
	private GameObject m_elementalTextBox;
	[SerializeField]
	private GameObject m_textBox;

	[SerializeField, Header( "ElementalCard Objects" )]
	private UILabel m_cardMonsterExp;
	[SerializeField]
	private UILabel m_cardRibbonText;
	[SerializeField]
	private UISprite m_cardRibbonSprite;
	[SerializeField]
	private UILabel m_cardExpireDate;
	[SerializeField]
	private UILabel m_cardButtonText;
	[SerializeField]
	private UISprite m_buyBtnSprite;

	/// <summary>
	/// Read from "ItemType". Only ELEMENTAL_CARD is treated specially, both when choosing the
	/// layout and when picking the shop key in OnPurchase.
	/// </summary>
	UserBonusItem.BONUS_TYPE m_shopItemType;
	/// <summary>
	/// May be null; OnPurchase hides it only when it is set.
	/// </summary>
	PopupUserProfile		m_parentPopup;
	/// <summary>
	/// When null and the type is ELEMENTAL_CARD, the elemental card layout is used. Otherwise its
	/// BonusType decides between the free pass layout and the generic layout.
	/// </summary>
	UserBonusItem			m_bonusItem;

	// Use this for initialization
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

		m_shopItemType	= UIUtil.GetData<UserBonusItem.BONUS_TYPE>( data, "ItemType", UserBonusItem.BONUS_TYPE.ELEMENTAL_CARD );
		m_bonusItem		= UIUtil.GetData<UserBonusItem>( data, "bonusItem" );
		m_parentPopup	= UIUtil.GetData<PopupUserProfile>( data, "Parent" );

		// 表示初期化
		UIUtil.SetActive( m_elementalTextBox, false );
		// Together with the line above, these resets give each layout the same starting point:
		// both text boxes hidden, the expiry label visible with the JUST_FOR_YOU02 caption, and an
		// opaque white sprite.
		UIUtil.SetActive( m_textBox, false );
		UIUtil.SetActive( m_cardExpireDate, true );
		m_itemSprite.color	= Color.white;
		UIUtil.SetText( m_cardExpireDate, UIManager.LocalizeKey( "JUST_FOR_YOU02" ) );

		// ハードコーディングだけど、仕方なし...
		if ( m_bonusItem == null && m_shopItemType == UserBonusItem.BONUS_TYPE.ELEMENTAL_CARD )
		{
			// Both special layouts hide the detail button and disable the sprite's UIPlayTween
			// component.
			UIUtil.SetActive( m_detailBtn, false );
			m_itemSprite.GetComponent<UIPlayTween>().enabled	= false;

			// カードセットアップ
			SetupCard();
		}
		else if	( m_bonusItem != null && m_bonusItem.BonusType == UserBonusItem.BONUS_TYPE.REAGUE_FREE_PASS )
		{
			// アリーナフリーパスセットアップ
			UIUtil.SetActive( m_detailBtn, false );
			m_itemSprite.GetComponent<UIPlayTween>().enabled	= false;
			UIUtil.SetActive( m_textBox, true );
			SetupArenaFreePass();
		}
		else
		{
			// The generic layout also covers a null bonus item whose type is not ELEMENTAL_CARD;
			// in that case only the reset state and the text box are shown.
			UIUtil.SetActive( m_detailBtn, true );
			UIUtil.SetActive( m_textBox, true );

			if ( m_bonusItem != null )
			{
				UIUtil.SetText( m_itemTitle, m_bonusItem.Name );
				UIUtil.SetText( m_itemDiscription, m_bonusItem.Discription );
				m_itemSprite.spriteName = m_bonusItem.SpriteName;

				// For a live item, the caption becomes the PROFILE_CARD_EXPIRE text with its
				// expiration string, and the buy button is greyed out together with its label.
				if ( m_bonusItem.IsAlive == true )
				{				
					string limit = string.Format( UIManager.LocalizeKey( "PROFILE_CARD_EXPIRE" ), m_bonusItem.ExpirationDateString );
					UIUtil.SetText( m_cardExpireDate, limit );
					UIUtil.SetDisableButtonWithLabel( m_buyBtnSprite.gameObject, true, true, 0.6f );
				}

			}
		}

	}

	/// <summary>
	/// エレメンタルカードWidgetをセットアップ
	/// </summary>
	private void SetupCard()
	{

		UIUtil.SetActive( m_elementalTextBox, true );
		UIUtil.SetActive( m_cardRibbonSprite, true );
		// Switches the sprite to the shop atlas loaded from Resources before naming the sprite, so
		// that "card_icon" is resolved in that atlas.
		m_itemSprite.atlas		= Resources.Load<UIAtlas>( "Atlas/ATLAS_Shop" );
		m_itemSprite.spriteName = "card_icon";

		//VIP会員証
		VipCardData vipData = masterDataManager.Instance.userDataInfo.Vip.GetCard( masterDataManager.Instance.userDataInfo.Vip.TicketType );
		// With TicketType 0, the expiry label keeps the reset caption, and the button later reads
		// CARD_BUY instead of CARD_EXTEND.
		if ( masterDataManager.Instance.userDataInfo.Vip.TicketType != 0 )
		{
			//有効期限
			string expirationDate	= masterDataManager.Instance.userDataInfo.Vip.ExpirationDate.ToString( "yyyy/MM/dd HH:mm" );
			m_cardExpireDate.text	= string.Format( UIManager.LocalizeKey( "PROFILE_CARD_EXPIRE" ), expirationDate );
		}

		if ( vipData != null )
		{
			//エレメンタルカードボーナス
			m_cardMonsterExp.text = string.Format( UIManager.LocalizeKey( "CARD_PERCENT" ), vipData.Exp );
		}

		m_cardRibbonText.enabled	= true;
		m_cardRibbonSprite.enabled	= true;

		// With no VipCardData, the ribbon stays enabled with whatever text and sprite it already
		// has. Type 0 hides the ribbon and dims the card to half alpha; type 3 gets the silver
		// ribbon, and every other value gets the gold one.
		if ( vipData != null )
		{
			//エレメンタルカード
			switch( masterDataManager.Instance.userDataInfo.Vip.TicketType )
			{
				case 0:
					m_cardRibbonText.enabled	= false;
					m_cardRibbonSprite.enabled	= false;
					m_cardRibbonText.text		= UIManager.LocalizeKey( "CARD_GOLD" );					//現在は、ゴールドにする
					m_cardRibbonSprite.spriteName = "gold_ribbon";
					m_itemSprite.color			= new Color( 1, 1, 1, 0.5f );
					break;
				case 1:
					m_cardRibbonText.text		= UIManager.LocalizeKey( "CARD_GOLD" );
					m_cardRibbonSprite.spriteName = "gold_ribbon";
					break;
				case 2:
					m_cardRibbonText.text		= UIManager.LocalizeKey( "CARD_GOLD" );
					m_cardRibbonSprite.spriteName = "gold_ribbon";
					break;
				case 3:
					m_cardRibbonText.text		= UIManager.LocalizeKey( "CARD_SILVER" );
					m_cardRibbonSprite.spriteName = "silver_ribbon";
					break;
				default:
					m_cardRibbonText.text		= UIManager.LocalizeKey( "CARD_GOLD" );
					m_cardRibbonSprite.spriteName = "gold_ribbon";
					break;		
			}
		}

		if ( masterDataManager.Instance.userDataInfo.Vip.TicketType == 0 )
		{
			m_cardButtonText.text	= UIManager.LocalizeKey( "CARD_BUY" );
		}
		else
		{
			m_cardButtonText.text	= UIManager.LocalizeKey( "CARD_EXTEND" );
		}
	}
	/// <summary>
	/// アリーナフリーパスセットアップ
	/// </summary>
	private void SetupArenaFreePass()
	{		
		UIUtil.SetText( m_itemTitle, m_bonusItem.Name );
		UIUtil.SetText( m_itemDiscription, m_bonusItem.Discription );
		m_itemSprite.spriteName = m_bonusItem.SpriteName;

		ArenaFreePass curArenaFreePassData = null;
		UserArenaFreePassData userArenaFreePassData = masterDataManager.Instance.userDataInfo.UserArenaFreePass;
		// GetCard is called with the user's current pass id. A null result leaves the ribbon
		// enabled with its previous text and sprite.
		curArenaFreePassData = userArenaFreePassData.GetCard( userArenaFreePassData.ArenaFreePassId );
		
		if ( userArenaFreePassData.IsValid == true )
		{	
			// 有効期限
			string expirationDate = masterDataManager.Instance.userDataInfo.UserArenaFreePass.ExpirationDate.ToString( "yyyy/MM/dd HH:mm" );
			m_cardExpireDate.text = UIUtil.Format( UIManager.LocalizeKey( "PROFILE_CARD_EXPIRE" ), expirationDate );
		}
		
		m_cardRibbonText.enabled	= true;
		m_cardRibbonSprite.enabled	= true;
		m_itemSprite.color			= Color.white;
		m_cardButtonText.text		= UIManager.LocalizeKey( "CARD_BUY" );
		
		if ( curArenaFreePassData != null )
		{
			// RibbonColor values outside 0 to 4 match no case and also keep the previous ribbon.
			switch ( curArenaFreePassData.RibbonColor )
			{
			case 0://リボン色（なし）
				m_cardRibbonText.enabled   = false;
				m_cardRibbonSprite.enabled = false;
				break;
			case 1://リボン色（虹）
				m_cardRibbonText.text         = UIManager.LocalizeKey( "ARENA_FREE_PASS_RAINBOW" );
				m_cardRibbonSprite.spriteName = "rainbow_ribbon";
				break;
			case 2://リボン色（金）
				m_cardRibbonText.text         = UIManager.LocalizeKey( "ARENA_FREE_PASS_GOLD" );
				m_cardRibbonSprite.spriteName = "gold_ribbon";
				break;
			case 3://リボン色（銀）
				m_cardRibbonText.text         = UIManager.LocalizeKey( "ARENA_FREE_PASS_SILVER" );
				m_cardRibbonSprite.spriteName = "silver_ribbon";
				break;
			case 4://リボン色（赤）
				m_cardRibbonText.text         = UIManager.LocalizeKey( "ARENA_FREE_PASS_RED" );
				m_cardRibbonSprite.spriteName = "Event_Title_001";
				break;
			}
		}
		
		//メンテナンス対応
		if ( userArenaFreePassData.IsCanBuyArenaFreePassStatus == false )
		{
			UIUtil.SetDisableButtonWithLabel( m_buyBtnSprite.gameObject, true, true, 0.6f );
		}
	}


	/// <summary>
	/// Builds the shop selection key: the ELEMENTAL_CARD category name for card items, replaced by
	/// the bonus item's ProductId whenever a bonus item exists. It then opens the shop and closes
	/// the parent popup.
	/// </summary>
	public void OnPurchase()
	{
		string	selectedItem	= string.Empty;
		if ( m_shopItemType == UserBonusItem.BONUS_TYPE.ELEMENTAL_CARD )
		{
			selectedItem = AssetData.CATEGORY.ELEMENTAL_CARD.ToString();
		}

		if ( m_bonusItem != null )
		{
			selectedItem = m_bonusItem.ProductId;
		}

		ShopManager.OpenShop( selectedItem, null, null, null );

		if ( m_parentPopup != null )
		{
			m_parentPopup.Hide();
		}
	}

	public void OnTapOpenDetail()
	{
		// Free passes and the plain elemental card open no detail. Other items pass the matching
		// userEtcData entry, looked up by m_bonusItem.BonusItem, to PopupSummonCardHint under the
		// "item" key.
		if ( m_bonusItem != null && m_bonusItem.BonusType != UserBonusItem.BONUS_TYPE.REAGUE_FREE_PASS )
		{
		Dictionary<string, object> param = new Dictionary<string, object>()
		{
			{ "item", masterDataManager.Instance.userEtcData.GetBonusItem( m_bonusItem.BonusItem ) },
		};

		UIManager.ShowModal( "PopupSummonCardHint", param );
		}
	}
}
