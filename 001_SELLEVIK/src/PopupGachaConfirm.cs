/*
 * Shows a confirmation popup for a gacha draw. When the player confirms, it either sends them to
 * the crystal shop or calls the gacha play API. Initialize reads the window's data dictionary and
 * picks the gacha entry from master data by index. It then fills titles, icons and price labels by
 * ticket, crystal or mana pricing and play count, decides whether to advertise a gold or silver
 * card banner, and computes m_playCost. OnRunGacha uses that cost and the flags Initialize set,
 * and the API callbacks open the gacha machine screen or reload data and close. isOnButton is a
 * re-entry guard shared by the button handlers and Hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class PopupGachaConfirm : UIWindow
{
	#region Exported editor variables
	
	[SerializeField]
	private UILabel manaTitle;
	[SerializeField]
	private UILabel manaText;
	[SerializeField]
	private UILabel m_Subtitle;
	[SerializeField]
	private List<UILabel> m_manaList;
	[SerializeField]
	private List<UILabel> confirmTextList;
	[SerializeField]
	private List<UISprite> priceTypeIconList;
	[SerializeField]
	private List<UILabel> aubeNameList;
	[SerializeField]
	private List<UITexture> m_TicketIconTextureList;
	[SerializeField]
	private List<UILabel> m_cardBonusTextList;
	[SerializeField]
	private GameObject		m_goldCardBanner;
	[SerializeField]
	private GameObject		m_goldCardBannerBuyCrystal;
	[SerializeField]
	private List<GameObject>		m_buyCrystalDisableList;
	[SerializeField]
	private GameObject		m_wrapNormal;
	[SerializeField]
	private GameObject		m_wrapLong;

	#endregion

	#region Member variables

	/// <summary>
	/// Set from the caller's "isShortCrystal" entry. When true, the confirm button opens the
	/// crystal shop instead of playing, and the labels show shortage texts.
	/// </summary>
	private bool       isBuyCrystal   = false;
	private int        gachaIndex     = 0;
	/// <summary>
	/// Blocks double taps. Hide also returns early while this is true, so every internal path
	/// clears it before calling Hide.
	/// </summary>
	private bool       isOnButton     = false;
	/// <summary>
	/// Taken from WindowIndicator in Initialize. OnFinal uses it without a null check, so
	/// Initialize must have run first.
	/// </summary>
	private Header     m_header       = null;
	/// <summary>
	/// Total cost fixed at the end of Initialize, for example Price 250 × 10 plays = 2500.
	/// OnRunGacha sends it to the API and to the header, and gachaPlaySuccess uses it.
	/// </summary>
	private int      	m_playCost	   = 0;
	/// <summary>
	/// Stays 1 unless the caller supplies "playNum".
	/// </summary>
	private int			m_gachaPlayNum	= 1;
	private GachaList	m_gachaList		= new GachaList();
	/// <summary>
	/// Set by the mere presence of the "secondGacha" or "cmGacha" key, whatever its value.
	/// OnRunGacha turns them into bind type 1 or 2.
	/// </summary>
	private bool		secondGacha			= false;
	private bool		cmGacha			= false;
	private const string GOLD_CARD_PRODUCT_ID	= "414_elementalstory_purchase_2";
	private const string SILVER_CARD_PRODUCT_ID = "414_elementalstory_purchase_3";
	/// <summary>
	/// Set only in Initialize. The gold check needs more than one play and the silver check at most
	/// one, so at most one of these becomes true. The true one picks the banner texture and the
	/// product ID.
	/// </summary>
	private bool		m_advertiseGoldCard	= false;
	private bool		m_advertiseSilverCard	= false;
	private bool      m_waitingSchedule = false;

	#endregion


	#region Properties

	/// <summary>
	/// Write-only. It does nothing when no header was found.
	/// </summary>
	private bool IsHeaderLock { set { if (m_header == null) return; m_header.LockUpdate = value; } }

	#endregion


	#region Public method

	// Initialize.
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// Get data.
		gachaIndex = (int)data["s_GachaId"];
		isBuyCrystal = UIUtil.GetData<bool>( data, "isShortCrystal", false );
		GachaData gacha = masterDataManager.Instance.gachaData;

		m_gachaList = gacha.gachaLists[gachaIndex];

		WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		m_header = indicator.header;

		// Blur is turned off while the popup is open, and OnFinal turns it back on.
		m_header.ToggleBlur(false);
		secondGacha = false;
		if (m_data.ContainsKey("secondGacha"))
		{
			secondGacha = true;
		}
		
		cmGacha = false;
		if (m_data.ContainsKey("cmGacha"))
		{
			cmGacha = true;
		}
		
		// A non-empty "archiveTitle" takes priority over the gacha's GachaConfirmLabel. If both
		// are empty, the subtitle is hidden.
		string subTitleString = string.Empty;

			string title = UIUtil.GetData<string>( data, "archiveTitle", string.Empty );
			if( title.Length > 0 )
			{
				subTitleString = title;
			}
			else
			{
				if(m_gachaList.GachaConfirmLabel.Length > 0)
				{
					subTitleString = m_gachaList.GachaConfirmLabel;
				}
			}


		if(!subTitleString.Equals(string.Empty))
		{
			m_Subtitle.text = subTitleString;
			UIUtil.SetActive(m_Subtitle, true);
		}
		else
		{
			UIUtil.SetActive(m_Subtitle, false);
		}
		
		bool isGoldCard = UIUtil.GetData<bool>( data, "goldCard", false );
		bool isSilverCard = UIUtil.GetData<bool>( data, "silverCard", false );
		
		if(m_data.ContainsKey("playNum"))
		{
			m_gachaPlayNum = (int)m_data[ "playNum" ];
		}
		
		// Ticket gachas hide the price sprites and show an item texture, passing PriceType to
		// SetItemTexture. PriceType 1 gets the crystal sprite and name, and any other type gets
		// the mana sprite and name.
		if(gacha.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Ticket)
		{
			foreach( UILabel label in aubeNameList )
			{
				if( label != null )
				{
					label.text = UIManager.LocalizeKey("SHOP_CRYSTALTITLE3");
				}
			}
			
			foreach( UISprite sprite in priceTypeIconList )
			{
				if( sprite != null )
				{
					sprite.gameObject.SetActive(false);
				}
			}
			
			foreach(UITexture texture in m_TicketIconTextureList)
			{
				if(texture != null)
				{
					texture.gameObject.SetActive(true);
					AssetManager.SetItemTexture(gacha.gachaLists[gachaIndex].PriceType, texture);
				}
			}
		}
		else if(gacha.gachaLists[gachaIndex].PriceType == 1)
		{
			foreach( UISprite sprite in priceTypeIconList )
			{
				if( sprite != null )
				{
					sprite.spriteName = "Header_clystal";
				}
			}
			
			foreach( UILabel label in aubeNameList )
			{
				if( label != null )
				{
					label.text = UIManager.LocalizeKey("SHOP_CRYSTALTITLE2");
				}
			}
		}
		else
		{
			foreach( UISprite sprite in priceTypeIconList )
			{
				if( sprite != null )
				{
					sprite.spriteName = "Header_aube";
				}
			}
			
			foreach( UILabel label in aubeNameList )
			{
				if( label != null )
				{
					label.text = UIManager.LocalizeKey("GACHA_POPUPMESSAGE_CONSUME_MANA");
				}
			}
		}

		// Set mana.
		if( manaTitle != null )
		{
			if(isBuyCrystal)
			{
				manaTitle.text = UIManager.LocalizeKey("ERROR_CRYSTAL");
			}
			else if(gacha.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Ticket)
			{
				manaTitle.text = UIManager.LocalizeKey("GACHA_POPUPTITLE_TICKET");
			}
			else if(gacha.gachaLists[gachaIndex].PriceType == 1)
			{
				manaTitle.text = UIManager.LocalizeKey("GACHA_POPUPTITLE_CRYSTAL");
			}
			else
			{
				string commonText = UIManager.LocalizeKey("GACHA_POPUPTITLE1", "{0}マナ召喚をしますか？");
				manaTitle.text = string.Format(commonText, m_gachaList.Price.ToString("N0"));
			}
		}
		
		if( manaText != null )
		{
			// The format arguments are minimum rarity, maximum rarity and play count.
			string commonText = UIManager.LocalizeKey("GACHA_POPUPMESSAGE");
			manaText.text = string.Format(commonText, m_gachaList.MinRare, m_gachaList.MaxRare, m_gachaPlayNum);
			if (gacha.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Rare)
			{
				if (m_gachaList.Free > 0 && m_gachaList.Price == 0)
				{
					//フリー数が1以上あり現価格が0の時フリー数を使って引くガチャ
					//（VCガチャや限定で0マナガチャの時）
					manaText.text = manaText.text + "\n" + UIManager.LocalizeKey("GACHA_POPUPMESSAGE_FORCING_FREE");
				}
			}
		}
		
		// For several plays the format receives {0} = play count and {1} = price per draw, not the
		// total. For one play it receives only {0} = price.
		if( confirmTextList.Count > 0 )
		{
			string commonText = string.Empty;

			if(m_gachaPlayNum > 1)
			{
				if(isBuyCrystal)
				{
					commonText = UIManager.LocalizeKey( "QUEST_ITEM_EMPTY_GOTO_SHOP" );
				}
				else if(m_gachaList.GachaType == GachaData.GachaCategory.Ticket)
				{
					commonText = UIManager.LocalizeKey("GACHA_10REN_POPUPTITLE_TICKET");
				}
				else if (gacha.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Rare
					&& m_gachaList.Free > 0 && m_gachaList.Price == 0)
				{
					//フリー数が1以上あり現価格が0の時フリー数を使って引くガチャ
					//（VCガチャや限定で0マナガチャの時）
					commonText = UIManager.LocalizeKey("GACHA_10REN_POPUPTITLE_FORCING_FREE");
				}
				else if(m_gachaList.PriceType == 1)
				{
					commonText = UIManager.LocalizeKey("GACHA_10REN_POPUPTITLE_CRYSTAL");
				}
				else
				{
					commonText = UIManager.LocalizeKey("GACHA_10REN_POPUPTITLE2", "{0}回{1}マナ召喚をしますか？");
				}

				foreach(UILabel label in confirmTextList)
				{
					if(label != null)
					{
						UIUtil.SetText(label, string.Format(commonText, m_gachaPlayNum, m_gachaList.Price.ToString("N0")));
					}
				}
			}
			else
			{
				if(isBuyCrystal)
				{
					commonText = UIManager.LocalizeKey( "QUEST_ITEM_EMPTY_GOTO_SHOP" );
				}
				else if(m_gachaList.GachaType == GachaData.GachaCategory.Ticket)
				{
					commonText = UIManager.LocalizeKey("GACHA_POPUPTITLE_TICKET");
				}
				else
				{
					// m_data["isFree"] is read only when the theme equals GACHA_THEMA_ID_FREE,
					// because && short-circuits. The cast then needs the key to be present.
					if (m_gachaList.GachaThemeId == GachaData.GACHA_THEMA_ID_FREE
						&& ((bool)m_data["isFree"] == true || m_gachaList.Price == 0))
					{
						commonText = UIManager.LocalizeKey("GACHA_FREE_MESSAGE", "無料で3000マナ召喚をしますか？");
					}
					else if (gacha.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Rare
						&& m_gachaList.Free > 0 && m_gachaList.Price == 0)
					{
						//フリー数が1以上あり現価格が0の時フリー数を使って引くガチャ
						//（VCガチャや限定で0マナガチャの時）
						commonText = UIManager.LocalizeKey("GACHA_POPUPTITLE_FORCING_FREE");
					}
					else if(m_gachaList.PriceType == 1)
					{
						commonText = UIManager.LocalizeKey("GACHA_POPUPTITLE_CRYSTAL");
					}
					else
					{
						commonText = UIManager.LocalizeKey("GACHA_POPUPTITLE2", "{0}マナ召喚をしますか？");
					}
				}
				
				foreach(UILabel label in confirmTextList)
				{
					if(label != null)
					{
						UIUtil.SetText(label, string.Format(commonText, m_gachaList.Price.ToString("N0")));
					}
				}
			}
		}
	
		
        
		// DisableCardBonusText
		foreach(UILabel label in m_cardBonusTextList)
		{
			if (label != null)
        	{
        		UIUtil.SetActive(label,false);
        	}
        }
        
		if(isGoldCard)
		{
			foreach(UILabel label in m_cardBonusTextList)
			{
				if (label != null)
	        	{
	        		UIUtil.SetActive(label,true);
	        		UIUtil.SetText(label,UIManager.LocalizeKey("PREMIUM_CARD_OK"));
	        	}
	        }
		}
		// ゴールドバナー表示チェック.
		else if(gacha.gachaLists[gachaIndex].PriceType == 1 &&
		   gacha.gachaLists[gachaIndex].GachaType != GachaData.GachaCategory.Ticket &&
		   m_gachaPlayNum > 1 &&
		   masterDataManager.Instance.gachaData.GoldCardPopup == true &&
		   gacha.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_GOLD_CARD))
		{
			m_advertiseGoldCard = true;
		}

		// シルバーも見るよ
		if(isSilverCard)
		{
			foreach(UILabel label in m_cardBonusTextList)
			{
				if (label != null)
	        	{
	        		UIUtil.SetActive(label,true);
	        		UIUtil.SetText(label,UIManager.LocalizeKey("SILVER_CARD_OK"));
	        	}
	        }
		}
		// シルバーバナー表示チェック.
		else if(gacha.gachaLists[gachaIndex].PriceType == 1 &&
		   gacha.gachaLists[gachaIndex].GachaType != GachaData.GachaCategory.Ticket &&
		   m_gachaPlayNum <= 1 &&
		   masterDataManager.Instance.gachaData.SilverCardPopup == true &&
		   gacha.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_SILVER_CARD))
		{
			m_advertiseSilverCard = true;
		}

		// Banner.
		if(m_advertiseGoldCard || m_advertiseSilverCard)
		{
			if(gacha.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_ADVERTISE_GACHA_CARD))
			{
				if(isBuyCrystal)
				{
					UIUtil.SetActive(m_wrapNormal, true);
					UIUtil.SetActive(m_wrapLong, false);
					UIUtil.SetActive(m_goldCardBannerBuyCrystal, true);
					UITexture TicketIconTexture = m_goldCardBannerBuyCrystal.GetComponent<UITexture>();
					
					if( TicketIconTexture != null )
					{
						if(m_advertiseGoldCard)
						{
							TicketIconTexture.mainTexture = AssetManager.GetShopBannerTexture(masterDataManager.Instance.gachaData.GoldCardBanner);
						}
						else if(m_advertiseSilverCard)
						{
							TicketIconTexture.mainTexture = AssetManager.GetShopBannerTexture(masterDataManager.Instance.gachaData.SilverCardBanner);
						}
					}
					
					UIUtil.SetActive(m_goldCardBanner, false);

					foreach(var list in m_buyCrystalDisableList)
					{
						if(list != null)
						{
							UIUtil.SetActive(list, false);
						}
					}
				}
				else
				{
					UIUtil.SetActive(m_wrapNormal, false);
					UIUtil.SetActive(m_wrapLong, true);
					
					UIUtil.SetActive(m_goldCardBanner, true);
					UITexture TicketIconTexture = m_goldCardBanner.GetComponent<UITexture>();
					if( TicketIconTexture != null )
					{
						if(m_advertiseGoldCard)
						{
							TicketIconTexture.mainTexture = AssetManager.GetShopBannerTexture(masterDataManager.Instance.gachaData.GoldCardBanner);
						}
						else if(m_advertiseSilverCard)
						{
							TicketIconTexture.mainTexture = AssetManager.GetShopBannerTexture(masterDataManager.Instance.gachaData.SilverCardBanner);
						}
					}
					
					UIUtil.SetActive(m_goldCardBannerBuyCrystal, false);
				}
			}
			else
			{
				UIUtil.SetActive(m_goldCardBanner, false);
				UIUtil.SetActive(m_goldCardBannerBuyCrystal, false);
				UIUtil.SetActive(m_wrapNormal, true);
				UIUtil.SetActive(m_wrapLong, false);
			}
		}
		else
		{
			UIUtil.SetActive(m_goldCardBanner, false);
			UIUtil.SetActive(m_goldCardBannerBuyCrystal, false);
			UIUtil.SetActive(m_wrapNormal, true);
			UIUtil.SetActive(m_wrapLong, false);
		}

		
		string gachaPrice = string.Empty;

		// The cost is zero for a non-ticket gacha with Price ≤ 0, for theme 1 marked free, or with
		// a silver card. Otherwise it is Price × plays. Zero is shown as plain "0", and other
		// values are shown with "N0" grouping.
		if( (m_gachaList.GachaType != GachaData.GachaCategory.Ticket && m_gachaList.Price <= 0)
		   || (m_gachaList.GachaThemeId == 1 &&(bool)m_data["isFree"]))
		{
			this.m_playCost = 0;
			gachaPrice = this.m_playCost.ToString();
		}
		else if(isSilverCard)
		{
			this.m_playCost = 0;
			gachaPrice = this.m_playCost.ToString();
		}
		else
		{
			this.m_playCost = m_gachaList.Price * m_gachaPlayNum;			
			gachaPrice 		= this.m_playCost.ToString("N0");
		}
		
		foreach(UILabel label in m_manaList)
		{
			if(label != null)
			{
				UIUtil.SetText(label, gachaPrice);
				
				// Archive gachas restart any TweenScale or TweenColor on each price label from the
				// beginning.
				if(m_gachaList.IsSetting(GachaList.GachaSettings.IS_ARCHIVE) == true)
				{
					TweenScale em = label.gameObject.GetComponent<TweenScale>();
					if(em != null)
					{
						em.ResetToBeginning();
						em.Play();
					}
					
					TweenColor ec = label.gameObject.GetComponent<TweenColor>();
					if(ec != null)
					{
						ec.ResetToBeginning();
						ec.Play();
					}
				}
			}
		}

		// スタートダッシュで、値段が変更となる場合の演出
		if(m_gachaList.OriginalPrice > 0 && m_gachaList.OriginalPrice != m_gachaList.Price)
		{
			StartCoroutine(SetChangePriceAnim());
		}
	}


	/// <summary>
	/// Raises the final event.
	/// </summary>
	public override void OnFinal()
	{
		// Restores the blur that Initialize turned off before the base class finishes closing.
		m_header.ToggleBlur(true);

		base.OnFinal();
	}


	/// <summary>
	/// Raises the push gold card banner event.
	/// </summary>
	public void OnPushGoldCardBanner()
	{
		// Same guard as OnRunGacha. It stays set until the purchase modal's callback clears it.
		if(isOnButton == true) return;
		isOnButton = true;

		// The product ID follows the flag Initialize set. With neither flag set it stays empty and
		// the lookup below fails.
		string productId = "";

		if(m_advertiseGoldCard)
		{
			productId = GOLD_CARD_PRODUCT_ID;
		}
		else if(m_advertiseSilverCard)
		{
			productId = SILVER_CARD_PRODUCT_ID;
		}

		ShopStarPieceUserData sp = masterDataManager.Instance.shopData.GetProduct(productId);
		if( sp == null )
		{
			Debug.LogError("Purchase data is not found. ProductID = " + productId);
			return;
		}

		// Show purchase confirmation popup.
		Dictionary<string, object> data  = new Dictionary<string, object>();
		data["purchaseItem"]      = sp;
		data["buttonLockTime"]    = 1f;
		// The callback runs when the purchase modal closes. It then checks whether the card's
		// bonus item is now active for this gacha's theme ID.
		UIManager.ShowModal( "PopupSummonCardConfirm", data, delegate( Dictionary<string, object> cb ) 
		{
			int nGachaId = masterDataManager.Instance.gachaData.gachaLists[gachaIndex].GachaThemeId;

			UserBonusItem bonusItem = null;
			if(m_advertiseGoldCard)
			{
				bonusItem = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.GOLD_CARD);
			}
			else if(m_advertiseSilverCard)
			{
				bonusItem = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.SILVER_CARD);
			}

			// Once active, the matching global popup flag is turned off so the banner is not
			// offered again, and the gacha top screen refreshes its bonus display.
			if (bonusItem != null && bonusItem.isActiveGacha(nGachaId))
			{
				if(m_advertiseGoldCard)
				{
					masterDataManager.Instance.gachaData.GoldCardPopup = false;
				}
				else if(m_advertiseSilverCard)
				{
					masterDataManager.Instance.gachaData.SilverCardPopup = false;
				}
				
				ScreenGachaTop screenGachaTop = (ScreenGachaTop)UIManager.CurrentScreen();
				if (screenGachaTop != null)
				{
					screenGachaTop.SetUpBonusItem();
				}

				// In shortage mode the popup simply closes. Otherwise gold shows PREMIUM_CARD_OK
				// and switches back to the normal layout, while silver closes the popup at the
				// first non-null label.
				if(isBuyCrystal)
				{
					isOnButton = false;
					Hide();
					return;
				}
				else
				{
					// ガチャカードボーナス日数を入手したらガチャボタンを表示する
				
					foreach(UILabel label in m_cardBonusTextList)
					{
						if (label != null)
			        	{
			        		UIUtil.SetActive(label,true);
			        		if(m_advertiseGoldCard)
							{
								UIUtil.SetText(label,UIManager.LocalizeKey("PREMIUM_CARD_OK"));
							}
							else if(m_advertiseSilverCard)
							{
								isOnButton = false;
								Hide();
								return;
							}
						}
			        }

					UIUtil.SetActive(m_goldCardBanner, false);
					UIUtil.SetActive(m_wrapNormal, true);
					UIUtil.SetActive(m_wrapLong, false);
				}
			}

			// Reached when the card did not become active, or after the gold layout switch. It
			// re-enables the buttons.
			isOnButton = false;
		}, false );
	}


	/// <summary>
	/// Raises the push screen event.
	/// </summary>
	public void OnRunGacha()
	{
		if (isOnButton == true) return;
		isOnButton = true;

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);

		// The needed amount m_playCost is passed to the shop. ShopCB serves as both shop callbacks
		// and closes this popup.
		if( isBuyCrystal )
		{
			// Decide shop data.
			int crystalVal = m_playCost;
			ShopManager.OpenShop( PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP, false, ShopCB, ShopCB, null, false, true, ShopManager.FromWhrere.NONE, crystalVal );
		}
		else
		{
			// Execute gacha.
			GachaData gacha = masterDataManager.Instance.gachaData;
			var apiData = new APIAccessParameter();
			// The API gets the theme ID, while gachaIndex stays the local list index.
			apiData.m_nGachaId = gacha.gachaLists[gachaIndex].GachaThemeId;
			apiData.m_cost = this.m_playCost;
			if(m_data.ContainsKey("playNum"))
			{
				apiData.m_nGachaPlayNum = (int)m_data[ "playNum" ];
			}
			else
			{
				apiData.m_nGachaPlayNum	= 1;
			}

			apiData.m_bFree = false;
			apiData.m_naCampaignList = gacha.gachaLists[gachaIndex].campaignIds;
			// The 3000-mana theme flagged free is sent as the free theme with one play and m_bFree
			// set, whatever playNum said.
			if (apiData.m_nGachaId == GachaData.GACHA_THEMA_ID_3000MANA && (bool)m_data["isFree"])
			{
				apiData.m_nGachaId = GachaData.GACHA_THEMA_ID_FREE;
				apiData.m_nGachaPlayNum = 1;
				apiData.m_bFree = true;
			}

			// secondGacha takes precedence over cmGacha. Neither flag gives bind type 0.
			if(secondGacha == true)
			{
				apiData.m_nBindType = 1;
			}
			else if(cmGacha == true)
			{
				apiData.m_nBindType = 2;
			}
			else
			{
				apiData.m_nBindType = 0;
			}

			if(m_gachaList.IsSetting(GachaList.GachaSettings.IS_STEPUP_GACHA) == true)
			{
				apiData.m_parameterDictionary = new Dictionary<string, object>();
				apiData.m_parameterDictionary.Add("isStepupGacha", true);
			}
			
			// The header balance is lowered before the server answers: PriceType 1 lowers crystals
			// and PriceType 2 lowers mana. Other price types and tickets leave it unchanged.
			if(this.m_playCost > 0
				&& m_gachaList.GachaType != GachaData.GachaCategory.Ticket)
			{
				if(m_gachaList.PriceType == 1)
				{
					m_header.UpdateCrystal( -this.m_playCost );
				}
				else if(m_gachaList.PriceType == 2)
				{
					m_header.UpdateMana( -this.m_playCost );
				}
			}

			// 抽選開始ファイル保存
			LocalQuestMgr.Add_OtherSaveData("GachaThemeId", gachaIndex);
			LocalQuestMgr.Add_OtherSaveData("GachaResult", "Resume", true);
			LocalQuestMgr.Save_OhterFileData();

			// The success and error handlers are named by string, so renaming gachaPlaySuccess or
			// gachaPlayError also needs these strings changed.
			APIAgent.Instance.Access(APIAccessId.ID.GACHA_PLAY, this, "gachaPlaySuccess", "gachaPlayError", apiData);
		}
	}

	private void ShopCB()
	{
		isOnButton = false;
		Hide();
	}

	/// <summary>
	/// Targets only the first active mana label.
	/// </summary>
	private IEnumerator SetChangePriceAnim()
	{
		float _waitTime = 0.4f;
		// Both prices are totals for all plays, matching what Initialize displayed.
		int originalPrice = m_gachaList.OriginalPrice * m_gachaPlayNum;

		UILabel targetLabel = null;
		foreach(UILabel label in m_manaList)
		{
			if(label != null && label.gameObject.activeInHierarchy)
			{
				targetLabel = label;
				break;
			}
		}

		int currentPrice = m_gachaList.Price * m_gachaPlayNum;
		if(targetLabel != null)
		{
			// Shows the old total unformatted before the animation starts.
			targetLabel.text = originalPrice.ToString();
		}

		bool waitscale = true;
		// Scales the label from 1 to 2 over 0.4 s. After the wait, the loop polls each frame until
		// oncomplete clears waitscale.
		iTween.ValueTo(gameObject, iTween.Hash(
			"time", _waitTime,
			"from", 1f,
			"to", 2f,
			"easetype", iTween.EaseType.easeOutBack,
			"onupdate", (Action<float>)((value) => {
				if(targetLabel != null)
				{
					targetLabel.gameObject.transform.localScale = new Vector3(value, value, 1f);
				}
			}),
			"oncomplete", (Action<float>)((value) => {
				waitscale = false;
			})));

		yield return new WaitForSeconds(_waitTime);
		while(waitscale)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Counts the number down from the old total to the new one while the scale falls from 2 to
		// 1. For example, with 3000 → 1500 the value 2250 gives 1 + 750/1500 = 1.5.
		iTween.ValueTo(gameObject, iTween.Hash(
			"time", 0.4f,
			"from", originalPrice,
			"to", currentPrice,
			"onupdate", (Action<float>)((value) => {
				if(targetLabel != null)
				{
					targetLabel.text = ((int)value).ToString("n0");

					float scaleValue = 1f + (float)(value - currentPrice) / (float)(originalPrice - currentPrice);
					targetLabel.gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, 1f);
				}
			}),
			"oncomplete", (Action<float>)((value) => {
				// The final price is tinted green once the count finishes.
				targetLabel.color = new Color(0.58f,0.9f,0f,1);
			})));
	}
	
	#endregion

	
	#region API Callback

	private void gachaPlaySuccess()
	{
		// Only mana spending is reported to StageResultManager, so tickets and crystals are
		// skipped.
		if(m_gachaList.GachaType != GachaData.GachaCategory.Ticket &&
			m_gachaList.PriceType != 1)
		{
			Singleton<StageResultManager>.Instance.AddPreMana( -m_playCost );
		}
		
		// Builds the arguments for ScreenGachaMachine. CmGacha is added only while the tutorial
		// still wants the balloon after the tap is recorded.
		Dictionary<string, object> data = new Dictionary<string, object>();
		if(secondGacha == true)
		{
			DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.SecondGacha);
			TutorialManager.NeedSecondGachaPlay = false;
			data.Add("SecondGacha", true);
		}
		
		if(cmGacha == true)
		{
			// バルーン表示が初回以外消えてしまう為、タップをセット
			
			TutorialManager.Instance.SetDoneGacha20Balloon();
			if(TutorialManager.Instance.IsShowGacha20Balloon)
			{
				data.Add("CmGacha", true);
			}
		}
		
		data.Add("GachaIndex", gachaIndex);
		int nPlayNum = 1;
		if( m_data.ContainsKey( "playNum" ) )
		{
			nPlayNum = (int)m_data[ "playNum" ];
		}
		data.Add("playNum", nPlayNum);
		data.Add("CallBy", "GACHACONFIRM");
		data.Add("GachaList", m_gachaList);
		// "screenForceChange" is optional and defaults to false.
		bool screenForceChange = false;
		if( m_data.ContainsKey( "screenForceChange" ) )
		{
			screenForceChange = (bool)m_data[ "screenForceChange" ];
		}
		// This is the price per draw, not m_playCost.
		data.Add("Price", m_gachaList.Price);
		UIManager.ChangeScreen("ScreenGachaMachine", data, null, screenForceChange);
	}

	private void gachaPlayError()
	{
		// Unlocks the header on every error path.
		IsHeaderLock = false;
		
		// When reload is requested, the saved resume data is removed and the information list is
		// fetched again. Its callbacks close the popup.
		if( masterDataManager.Instance.gachaData.isDataReload == true)
		{
			// 失敗したらキャッシュを削除し
			LocalQuestMgr.DeleteOtherDataFile();
			LocalQuestMgr.DeleteFileByName("GachaResult");
			// ガチャ景品リストの取り直し、ガチャリストの取り直し
			UIManager.ShowOverlay("SpinnerBottomLeft");
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST, this, "ReloadSuccess", "ReloadError" ); 
		}
		else
		{
			// Without reload, the guard is cleared so that Hide is not ignored.
			isOnButton = false;
			Hide();
		}
	}

	public override void Hide()
	{
		// Sets the guard itself, so a second Hide or later button taps do nothing. During the
		// tutorial it steps the tutorial sequence back before closing.
		if (isOnButton == true) return;
		isOnButton = true;
		if( masterDataManager.Instance.tutorialData.IsTutorial )
		{
			TutorialManager.Instance.BackSequence();
		}
		
		base.Hide();
	}

	/// <summary>
	/// Runs the caller-supplied "ErrorCB" action from m_data, which must be present, and then
	/// closes.
	/// </summary>
	private void ReloadSuccess()
	{
		UIManager.CloseOverlay("SpinnerBottomLeft");
		
		((Action)m_data["ErrorCB"]).Invoke();
		
		isOnButton = false;
		Hide();
	}
	/// <summary>
	/// Closes the popup without calling ErrorCB.
	/// </summary>
	private void ReloadError()
	{
		UIManager.CloseOverlay("SpinnerBottomLeft");
		isOnButton = false;
		Hide();
	}
	#endregion
}
