/*
 * Builds and runs one row of the shop list, for a crystal, mana or legal-notice item chosen by the
 * "ShopType" value handed to Initialize. Initialize stores the row's data and calls MakeListPart,
 * which picks the icon and fills in the amount, bonus and price labels. A tap goes to AccessShop:
 * crystal rows open a confirm popup, and mana rows go through MakePurchase, which checks the
 * crystal balance first. APICallBack then sends the server request, and the result comes back to
 * handlers that this class names as strings. DataAgent.Instance.HaltPurchase is set while a
 * request is in flight and cleared by the success, fail and cancel handlers, so a second purchase
 * cannot start in between.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ListPartShop : ListPartShopCommon {

	private const int smallAmount	= 2;
	private const int mediumAmount	= 4;

	private const int largeAmount	= 6;
	
	/// <summary>
	/// Whole shop catalogue shared by every row; ListItemIndex selects this row's entry, and entry
	/// 0 is the reference price for the bonus figures.
	/// </summary>
	private ShopData ShopDataForListPart;
	
	/// <summary>
	/// Mana entry for this row, filled by DisplayManaPart; it stays null for crystal and legal
	/// rows, which is why MakeListPart checks it before reading NewFlg.
	/// </summary>
	public ShopGameMoneyUserData UsingManaData;
	
	private int ListItemIndex;
	private PopupShop.SHOP_ITEM_TYPE Type;
	
	/// <summary>
	/// Header icon positions in the order crystal, then mana; left null when no "WindowIndicator"
	/// window is open.
	/// </summary>
	private List<UnityEngine.Vector3> PosList;
	private PopupShop m_shop;
	
	[SerializeField] private GameObject NewSprite;

	[SerializeField] private GameObject ManaButton;
	[SerializeField] private GameObject CrystalButton;
	[SerializeField] private GameObject LegalButton;

	[SerializeField] private List<GameObject> ManaDisplayObjects;

	[SerializeField] private List<GameObject> CrystalDisplayObjects;

	[SerializeField] private List<UILabel> ManaLabels;

	[SerializeField] private List<UILabel> CrystalLabels;

	[SerializeField] private List<GameObject> ManaEffects;

	[SerializeField] private List<GameObject> CrystalEffects;
	
	[SerializeField] private UISprite manaSprite;
	[SerializeField] private UISprite crystalSprite;

	[SerializeField]
	private GameObject m_limitedObject;

	[SerializeField] private UILabel m_limitedTime;

	[SerializeField]
	[HeaderAttribute("Topaz")]
	private GameObject m_TopazContainObj;

	[SerializeField] private UITexture m_TopazTex;
	[SerializeField] private UILabel m_TopazNameLabel;
	[SerializeField] private UILabel m_TopazNumLabel;
	
	private AssetData m_TopazAssetData;

	/// <summary>
	/// Price and reward saved by DisplayManaPart so that MakePurchase and the quick-buy callbacks
	/// can use them later.
	/// </summary>
	private int CrystalCost;
	private int ManaGet;
	
	/// <summary>
	/// Taken from the parameter dictionary in the mana branch of APICallBack and called by the
	/// success, fail and cancel handlers; each call site except ManaSuccess checks for null first.
	/// </summary>
	private Action SuccessCB;
	private Action FailCB;
	
	private string ProductId = string.Empty;

	[SerializeField] private float Duration = 1.5f;

	#region Public Member Functions
	/// <summary>
	/// Expects the keys "ShopType" (an int), "ShopData", "ItemIndex" and "ShopReference" in data.
	/// PurchaseData is assigned only for crystal rows, so the crystal-only paths below depend on
	/// this type check.
	/// </summary>
	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		Type	= (PopupShop.SHOP_ITEM_TYPE)((int)data["ShopType"]);
		ShopDataForListPart = data["ShopData"] as ShopData;
		ListItemIndex = (int)data["ItemIndex"];

		if( Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL )
			PurchaseData = ShopDataForListPart.ShopPurchaseItemList[ListItemIndex];

		m_shop = (PopupShop)data["ShopReference"];

		// All three buttons start hidden so that MakeListPart shows exactly the one that fits the
		// row type.
		CrystalButton.SetActive(false);
		ManaButton.SetActive(false);
		LegalButton.SetActive(false);

		GetIconPos();
		MakeListPart();
		StopAllEffects();
	}
	#endregion

	private void GetIconPos()
	{
		WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if(indicator == null){return ;}

		UnityEngine.Vector3 crystalPos	= indicator.header.GetIconPos("Crystal");
		UnityEngine.Vector3 manaPos		= indicator.header.GetIconPos("Mana");

		PosList = new List<UnityEngine.Vector3>();
		PosList.Add(crystalPos);
		PosList.Add(manaPos);
	}

	/// <summary>
	/// DisplayDetail runs first to reset the bonus objects and set the icon; the type branch then
	/// switches on this row's button and its "new" marker.
	/// </summary>
	private void MakeListPart()
	{
		DisplayDetail();
		
		UIUtil.SetActive(NewSprite, false);
			
		if( Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL ){
			DisplayCrystalPart();
			UIUtil.SetActive(NewSprite, IsNewItem);
		}
		else if( Type == PopupShop.SHOP_ITEM_TYPE.LEGAL ){
			ManaButton.SetActive(false);
			CrystalButton.SetActive(false);
			LegalButton.SetActive(true);
		}
		else{
			DisplayManaPart();
			if(UsingManaData != null){
				UIUtil.SetActive(NewSprite, UsingManaData.NewFlg);
			}
		}
	}

	#region SetDatas
	/// <summary>
	/// Bonus is the mana beyond what the first entry's rate would give for this price. Example: the
	/// first entry gives 100 mana for 10 crystals, so the rate is 10 per crystal; a 50-crystal
	/// entry giving 600 is estimated at 500, so the leftover is 100 and the bonus shows "100". The
	/// rate uses integer division, so 105 mana for 10 crystals still counts as 10 per crystal.
	/// </summary>
	private void DisplayManaPart()
	{
		ManaButton.SetActive( true );
		CrystalButton.SetActive(false);
		UsingManaData = ShopDataForListPart.shopGameMoneyUserDataArray[ListItemIndex];
		
		int currentPrice = ShopDataForListPart.shopGameMoneyUserDataArray[ListItemIndex].Price;
		int currentManaGet = ShopDataForListPart.shopGameMoneyUserDataArray[ListItemIndex].GameMoneyNum;
		
		int smallPrice = ShopDataForListPart.shopGameMoneyUserDataArray[0].Price;
		int smallManaGet = ShopDataForListPart.shopGameMoneyUserDataArray[0].GameMoneyNum;
		
		int smallManaCount = smallManaGet / smallPrice;
		float f_estimatedBuyCountPriceForSmallManaNum = (float)smallManaCount * (float)currentPrice;
		float f_leftover = (float)currentManaGet - f_estimatedBuyCountPriceForSmallManaNum;

		ManaLabels[0].text = String.Format( "{0:n0}", currentManaGet);
		// The bonus object appears only when the leftover is more than 1.
		ManaDisplayObjects[1].SetActive( f_leftover > 1f );

		string		format	= UIManager.LocalizeKey("MANA_BONUS", "{0}");
		ManaLabels[1].text = String.Format( format, String.Format( "{0:n0}", (int)Mathf.Abs(Mathf.Ceil(f_leftover)) ) );
		ManaLabels[2].text = String.Format( "{0:n0}", currentPrice);

		// --- Set for next action ---
		CrystalCost = currentPrice;
		ManaGet = currentManaGet;
	}
	
	/// <summary>
	/// Crystal bonus compares this entry with the first entry's price per crystal. Example: the
	/// first entry costs 120 for 5 crystals, so one crystal is worth 24; this entry costs 600,
	/// which is 25 crystals at that rate, and if it gives 30 the leftover is 5.
	/// </summary>
	private void DisplayCrystalPart()
	{
		CrystalButton.SetActive( true );
		ManaButton.SetActive(false);
		
		//-- Time Limited --
		if (PurchaseData.IsTimeLimited == true) {
			m_limitedObject.SetActive(true);
			
			CrystalButton.GetComponent<Collider>().enabled = false;
			
			Transform partsBg = CrystalButton.transform.FindChild("PartsBg");
			if( partsBg != null )partsBg.gameObject.SetActive(false);
		
			StartCoroutine( UpdateCountdown( PurchaseData ) );
		}
		
		// --- Get Crystal Num ---
		int currentCryNum	= PurchaseData.ItemNum;
		int smallCryNum		= ShopDataForListPart.ShopPurchaseItemList[0].ItemNum;

		CrystalLabels[0].text = String.Format( "{0:n0}", currentCryNum);
		// Labels 0 and 3 both show the count; SetUpTopaz decides which of the two is visible.
		CrystalLabels[3].text = String.Format( "{0:n0}", currentCryNum);

		// --- Get Crystal Cost ---
		string currentInputPrice = UIUtil.GetNumberFromString(PurchaseData.Price);
		float  currentCryPrice = GetPrice( currentInputPrice, 1 );

		string smallInputPrice = UIUtil.GetNumberFromString(ShopDataForListPart.ShopPurchaseItemList[0].Price);
		float  smallCryPrice = GetPrice( smallInputPrice, smallCryNum);

		float f_estimatedBuyCountPriceForSmallManaNum =  (currentCryPrice / smallCryPrice);
		float f_leftover = (float)currentCryNum - f_estimatedBuyCountPriceForSmallManaNum;

		// --- Topaz ---
		AssetData topazData = PurchaseData.GetAssetItemData(AssetData.CATEGORY.ITEM, 50);
		SetUpTopaz(topazData);

		CrystalDisplayObjects[1].SetActive(f_leftover  > 1f );
		
		string bonusCryNum = UIManager.LocalizeKey("CRYSTAL_BONUS", "{0}個");
		CrystalLabels[1].text = String.Format( bonusCryNum, Mathf.Round(f_leftover).ToString() );
				
		CrystalLabels[2].text = PurchaseData.Price;
	}
	
	
	/// <summary>
	/// When topaz display is off, the topaz block is hidden and label 3 takes the place of label 0.
	/// A null asset hides only the block. Otherwise the asset is stored in m_TopazAssetData, which
	/// later decides the success path and the result popup.
	/// </summary>
	void SetUpTopaz(AssetData _assetData)
	{
		//確認フェイズなどで、トパーズ情報を出さないときは早期リターン
		if (!masterDataManager.Instance.IsUseTopaz){
			UIUtil.SetActive(m_TopazContainObj,false);
			
			UIUtil.SetActive(this.CrystalLabels[0].gameObject,false);
			UIUtil.SetActive(this.CrystalLabels[3].gameObject,true);
			return;
		}
		
		if (_assetData == null){
			UIUtil.SetActive(m_TopazContainObj,false);
			return;
		}
		
		m_TopazAssetData = _assetData;
		
		UIUtil.SetActive(m_TopazContainObj,true);
		m_TopazNameLabel.text = AssetData.GetAssetName((int)_assetData.AssetCategoryId, _assetData.AssetValue);
		m_TopazNumLabel.text = _assetData.AssetNum.ToString();
		AssetManager.SetItemTexture(_assetData.AssetValue, m_TopazTex);
	}
	
	private void DisplayLegalPart()
	{
		CrystalButton.SetActive(false);
		ManaButton.SetActive(false);	
		LegalButton.SetActive(true);
	}
	
	/// <summary>
	/// Reads data.RemainingSeconds again on each pass, so a change made elsewhere shows within one
	/// second. Example: 125 becomes "02:05". A negative value shows "00:00", disables the buy
	/// colliders, dims "BuyBtn" to half alpha and ends the coroutine.
	/// </summary>
	private IEnumerator UpdateCountdown( ShopStarPieceUserData data )
	{
		while( true ){
			int seconds = data.RemainingSeconds;
			
			if( seconds >= 0 ){
				int minutes = seconds / 60;
				seconds %= 60;
				
				m_limitedTime.text = UIUtil.Format("{0:D2}:{1:D2}", minutes, seconds);
				
				yield return new WaitForSeconds( 1.0f );
			}
			else{
				m_limitedTime.text = "00:00";
				
				if( Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL ){
					CrystalButton.GetComponent<Collider>().enabled = false;
					
					this.m_limitedObject.GetComponent<Collider>().enabled = false;
					
					Transform btn = CrystalButton.transform.FindChild("BuyBtn");
					
					if( btn != null ){
						UISprite btnSprite = btn.GetComponent<UISprite>();
						
						btnSprite.color = new Color(
							1.0f,
							1.0f,
							1.0f,
							0.5f);
					}
				}
				else{
					Transform btn = ManaButton.transform.FindChild("BuyBtn");
					
					this.ManaButton.GetComponent<Collider>().enabled = false;
					
					this.m_limitedObject.GetComponent<Collider>().enabled = false;
					
					if( btn != null ){
						UISprite btnSprite = btn.GetComponent<UISprite>();
						
						btnSprite.color = new Color(
							1.0f,
							1.0f,
							1.0f,
							0.5f);
					}
				}
				
				yield break;
			}
		}
	}

	/// <summary>
	/// If TryParse fails it sets price to 0, so the result is then 0. The parsed value is divided
	/// by Amount to give a unit price, and a float divided by zero gives infinity or NaN rather
	/// than an exception.
	/// </summary>
	public static float GetPrice(string PriceInString, int Amount = 1)
	{
		float price = 1.0f;
		float.TryParse( PriceInString, out price );
		price /= Amount;
		
		return price;
	}

	/// <summary>
	/// Icon size follows ListItemIndex in bands: 0–1 small, 2–3 medium, 4 and above large. Both
	/// bonus objects are hidden here, and the Display*Part methods switch the right one back on.
	/// </summary>
	private void DisplayDetail()
	{
		CrystalDisplayObjects[1].SetActive(false);
		ManaDisplayObjects[1].SetActive(false);
		
		if( Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL ){
			if( ListItemIndex < 2 )
				crystalSprite.spriteName = "Shop_crystal_001";
			else if( ListItemIndex < 4 )
				crystalSprite.spriteName = "Shop_crystal_002";
			else 
				crystalSprite.spriteName = "Shop_crystal_003";
		}
		else{
			if( ListItemIndex < 2 )
				manaSprite.spriteName = "mana_small";
			else if( ListItemIndex < 4 )
				manaSprite.spriteName = "mana_middle";
			else 
				manaSprite.spriteName = "mana_large";
		}

		CrystalDisplayObjects[0].SetActive(false);
		ManaDisplayObjects[0].SetActive(false);
	}
	#endregion
	#region Payment
	/// <summary>
	/// Crystal rows only open "PopupBuyConfirm" with their purchase data and the shop. Every other
	/// type, legal included, goes straight to MakePurchase.
	/// </summary>
	public void AccessShop()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
		
		if( Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL ){
			
			Dictionary<string, object> transportData = new Dictionary<string, object>();

			transportData.Add("ShopStarPieceUserData", PurchaseData );
			transportData.Add("ShopReference", m_shop );
			
			UIManager.ShowModal("PopupBuyConfirm", transportData );
		}
		else{
			MakePurchase( false );
		}
	}
	
	
	/// <summary>
	/// Returns at once while HaltPurchase is set. For mana rows, too few crystals opens a quick-buy
	/// popup asking for the shortfall: a price of 50 with a balance of 30 sends NeedCrystal 20.
	/// That popup's SuccessCB runs the exchange through APICallBack and then opens
	/// "PopupShopExchange" in QuickMode.
	/// </summary>
	private void MakePurchase( bool IsDummy )
	{
		if( DataAgent.Instance.HaltPurchase ){
			return;
		}
		
		int getMoney = 0;
		string priceString = String.Empty;
			
		if( Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL ){
			priceString = PurchaseData.Price;
			getMoney = PurchaseData.ItemNum;
		}
		
		string popupTag = (Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL) ? "PopupShopConfirm" : "PopupShopExchange";
		
		
		if( Type == PopupShop.SHOP_ITEM_TYPE.MANA ){
			int needCrystal = ShopDataForListPart.shopGameMoneyUserDataArray[ListItemIndex].Price;
			if(needCrystal > DataAgent.Instance.Crystal){
				Action get = delegate()
				{
					Dictionary<string, object>	apiParam	= new Dictionary<string, object>();
					apiParam.Add("IsCrystal", false);
					Action success	= delegate()
					{
						Dictionary<string, object>	exchangeData	= new Dictionary<string, object>();
						
						exchangeData.Add("QuickMode", true);
						exchangeData.Add("Mana", ManaGet);
						UIManager.ShowModal("PopupShopExchange", exchangeData);
						
					};
					Action fail	= delegate()
					{
						ManaFail();
					};
					
					apiParam.Add("Success", success);
					apiParam.Add("Fail", fail);
					
					APICallBack(apiParam);
				};
				
				Dictionary<string, object>	d	= new Dictionary<string, object>();
				d.Add("NeedCrystal", needCrystal - DataAgent.Instance.Crystal);
				d.Add("AccquireMana", ManaGet);
				d.Add("QuickType", PopupQuickBuy.QUICKTYPE.MANA);
				d.Add("SuccessCB", get);
				
				UIManager.ShowModal("PopupQuickBuy", d);
				
				// Stops here so the normal exchange popup is not also shown while the quick-buy
				// flow is open.
				return;
			}
		}
		
		// Price and GetNow stay empty and 0 for mana rows, because only the crystal branch above
		// fills them.
		Dictionary<string, object> data = new Dictionary<string, object>();
		
		string priceNum = UIUtil.GetNumberFromString(priceString);
		
		data.Add("Price", priceNum);
		data.Add("GetNow", getMoney);
		if( Type == PopupShop.SHOP_ITEM_TYPE.MANA ){
			data.Add("Crystal", CrystalCost);
			data.Add("Mana", ManaGet);
		}
		data.Add("IsDummy", IsDummy);
		// Mana rows pass APICallBack to "PopupShopExchange" as "APICB", so that popup starts the
		// request; crystal rows call it directly.
		data.Add("APICB", new Action<Dictionary<string,object>>(APICallBack));
		
		if( Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL ){
			data.Add("IsCrystal", true);
			APICallBack(data);
		}
		else{
			UIManager.ShowModal(popupTag, data);
		}
	}
	
	/// <summary>
	/// Sets HaltPurchase before any request is sent. The last two arguments of
	/// APIAgent.Instance.Access are handler names given as strings that match methods of this
	/// class, such as "ManaSuccess", so renaming those methods breaks the callbacks.
	/// </summary>
	private void APICallBack(Dictionary<string, object> Param)
	{
		DataAgent.Instance.HaltPurchase = true;
		
		string apiTag = (Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL) ? "Crystal" : "Mana";

		
		APIAccessParameter param = new APIAccessParameter();

		
		if( (bool)Param["IsCrystal"] ){
			APIAccessParameter cancelparam = new APIAccessParameter();
			cancelparam.m_reserveItemId = 0;
			cancelparam.m_reserveStatus = 3;
			
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_RESERVE_ITEM, this, "SetAccessPurchase", "CrystalCancel", cancelparam, false);
		}
		else{
			
			// The exchange is identified by this row's ShopAssetId; Success and Fail are read from
			// Param, so callers on this path must provide both.
			param.m_nShopAssetIdForExchange = ShopDataForListPart.shopGameMoneyUserDataArray[ListItemIndex].ShopAssetId;
			// --- Call API ---
			APIAgent.Instance.Access(APIAccessId.ID.SHOP_EXCHANGE, this, apiTag + "Success", apiTag + "Fail", param, false);
		
			// --- Set For Next action ---
			SuccessCB = (Action)Param["Success"];
			FailCB = (Action)Param["Fail"];
		}
	}
	
	/// <summary>
	/// Hands the store purchase to PurchaseManager with the same string-named success, fail and
	/// cancel handlers used for API calls.
	/// </summary>
	private void SetAccessPurchase()
	{
		string apiTag = (Type == PopupShop.SHOP_ITEM_TYPE.CRYSTAL) ? "Crystal" : "Mana";

		Singleton<PurchaseManager>.Instance.Purchase( ProductId, this, apiTag + "Success", apiTag + "Fail", "CrystalCancel");	
	}
	
	/// <summary>
	/// When topaz display is on and this item grants topaz, user item data is fetched first so that
	/// the result popup can show current totals; otherwise the result is shown at once.
	/// </summary>
	private void CrystalSuccess()
	{
		
		if( masterDataManager.Instance.IsUseTopaz
		    && m_TopazAssetData != null
		    && m_TopazAssetData.AssetNum != 0 ){

			APIAgent.Instance.Access(APIAccessId.ID.GET_USER_ITEM_DATA,
			                         this, "_ItemSuccess", "_ItemFial", null, false);
		}
		else{
			_ItemSuccess();
		}
		
	
	}
	
	private void _ItemFial()
	{
		CrystalSuccess();
	}
	
	/// <summary>
	/// Setting RemainingSeconds to -1 makes a running countdown take its expired branch on its next
	/// pass. RefreshItems then rebuilds the shop rows.
	/// </summary>
	private void _ItemSuccess()
	{

		//-- Curren Purchase Count --
		PurchaseData.PurchseCount++;
		
		// --- @PurchaseDone ---
		ShopManager.SetDisplayInviteDialog( false );
		
		// --- Time Limited Item
		if (this.PurchaseData != null){
			this.PurchaseData.RemainingSeconds = -1;
			if( m_shop != null ){
				this.m_shop.RefreshItems();
			}
		}
		
		// have to close shop in during batlle.
		if (m_shop.IsBattle){
			PopupShop.AllDone	= true;
			m_shop.Hide();
		}
		
		// --- Open MessageBox ---
		int getCrystal = PurchaseData.ItemNum;
	
		Dictionary<string, object> transportData = new Dictionary<string, object>();
		
		// With no topaz granted, only the crystal count is sent. Otherwise both results are sent,
		// each with the amount gained and the user's current total.
		if( m_TopazAssetData == null || m_TopazAssetData.AssetNum == 0){
			transportData.Add("CrystalResult", getCrystal);
		}
		else{
			Debug.Log("crystal = " + masterDataManager.Instance.userDataInfo.StarPiece + "  topaz = " + masterDataManager.Instance.userDataInfo.GetItemCount(50));
			ShopResult.ResultNum crystalData = new ShopResult.ResultNum(ShopResult.RESULTTYPE.CRYSTAL, getCrystal, masterDataManager.Instance.userDataInfo.StarPiece);
			ShopResult.ResultNum topazData = new ShopResult.ResultNum(ShopResult.RESULTTYPE.TOPAZ, m_TopazAssetData.AssetNum, masterDataManager.Instance.userDataInfo.GetItemCount(50));
			transportData.Add("CrystalTopazResult", true);
			transportData.Add("crystalData", crystalData);
			transportData.Add("topazData", topazData);
		}
		
		
		UIManager.ShowModal("PopupShopConfirm", transportData );
		
		// --- Refresh Crystal Num ---
		if (SuccessCB != null){
			SuccessCB();
		}
		
		// Cleared last, after the popup and SuccessCB, so no new purchase can start while this
		// result is being handled.
		DataAgent.Instance.HaltPurchase = false;
	}
	
	private void ManaSuccess()
	{
		DataAgent.Instance.HaltPurchase = false;
		
		ShopManager.SetDisplayInviteDialog( false );
		
		// --- Refresh Mana Num ---
		SuccessCB();
	}
	
	private int GetEffectID()
	{
		int effectID = 0;
		if( ListItemIndex >= 4 )
			effectID = 2;
		else if( ListItemIndex >= 2 )
			effectID = 1;
		
		return effectID;
	}

	private void CrystalCancel()
	{
		DataAgent.Instance.HaltPurchase = false;
		
		if (FailCB != null){
			FailCB();
		}
		
	}
	
	private void CrystalFail()
	{
		DataAgent.Instance.HaltPurchase = false;
		
		ShopManager.SetDisplayInviteDialog( false );
		if (FailCB != null){
			FailCB();
		}
	}
	
	private void ManaFail()
	{
		DataAgent.Instance.HaltPurchase = false;
		
		ShopManager.SetDisplayInviteDialog( false );
		if (FailCB != null){
			FailCB();
		}
	}
	#endregion
	#region Effects
	/// <summary>
	/// Plays the particles and tweens the effect to targetPosition. When the tween ends, iTween
	/// calls StopEffect on this gameObject, which turns emission off and returns the effect to
	/// local zero for its next use.
	/// </summary>
	private void DisplayEffect( UnityEngine.GameObject effectObject, UnityEngine.Vector3 targetPosition )
	{
		PlayEffect( effectObject );
		
		iTween.MoveTo( effectObject, iTween.Hash("time", Duration,
							"position", targetPosition,
							"easetype", iTween.EaseType.easeOutCirc,
							"oncomplete", "StopEffect",
							"oncompletetarget", gameObject,
							"oncompleteparams", effectObject));

	}
	
	private void PlayEffect( GameObject targetObject )
	{
		if( targetObject == null )
			return;
		
		SetEmissions(targetObject, true);
	}
	
	/// <summary>
	/// Called from Initialize so that no particles from a reused row keep playing.
	/// </summary>
	public void StopAllEffects()
	{
		foreach( GameObject g in ManaEffects )
			StopEffect(g);
		foreach( GameObject g in CrystalEffects )
			StopEffect(g);
	}
	
	private void StopEffect( GameObject targetObject )
	{
		if( targetObject == null )
			return;
		
		SetEmissions(targetObject, false);
		targetObject.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Toggles emission on the object and all its ParticleSystem children; an object without any is
	/// left as it is.
	/// </summary>
	private void SetEmissions( GameObject targetObject, bool value )
	{
		ParticleSystem[] targets = targetObject.GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem tar in targets)
			tar.enableEmission = value;
	}
	#endregion

	/// <summary>
	/// Opens the web policy popup with the payment support page URL and a localized title.
	/// </summary>
	public void OnTapShikin()
	{
		Debug.Log("aaaa");
		Dictionary<string, object>	data	= new Dictionary<string, object>();
		data["url"]		= APIAgent.Instance.GetUrlForSupportPayment();
		data["title"]	= UIManager.LocalizeKey("OTHERS_AGREEMENT2");
		
		UIManager.ShowModal("PopupOptionsWebPolicy", data );
	}
	
	/// <summary>
	/// Same popup as OnTapShikin, but with the specific-trade support page URL and its title.
	/// </summary>
	public void OnTapTokusyou()
	{
		Debug.Log("bbbb");
		Dictionary<string, object>	data	= new Dictionary<string, object>();
		data["url"]		= APIAgent.Instance.GetUrlForSupportSpecificTrade();
		data["title"]	= UIManager.LocalizeKey("OTHERS_AGREEMENT3");

		UIManager.ShowModal("PopupOptionsWebPolicy", data );
	}
	
	/// <summary>
	/// Scroll offset that brings the visible bonus object into view. It is 0 when neither bonus
	/// object is active, and the crystal one is checked first. Example: a height of 200 and a
	/// margin of 10 give 110; a local y of -40 adds 40 to make 150; half of a 60-high sprite then
	/// leaves 120.
	/// </summary>
	public override int GetScrollOffset( int margin )
	{
		
		int targetPosition = 0;

		if( CrystalDisplayObjects[1].activeSelf ){
			targetPosition += GetComponent<UIWidget>().height / 2 + margin;
			targetPosition -= (int)CrystalDisplayObjects[1].transform.localPosition.y;
			targetPosition -= CrystalDisplayObjects[1].GetComponent<UISprite>().height / 2;
		}
		else if( ManaDisplayObjects[1].activeSelf ){
			targetPosition += GetComponent<UIWidget>().height / 2 + margin;
			targetPosition -= (int)ManaDisplayObjects[1].transform.localPosition.y;
			targetPosition -= ManaDisplayObjects[1].GetComponent<UISprite>().height / 2;
		}
		
		return targetPosition;
	}
}
