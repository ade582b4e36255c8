/*
 * Shows the life-refill popup, which offers recovery by crystals or by one potion. Initialize
 * reads callbacks and flags from the data, picks which banner to show, fills the counts and
 * buttons through InitDisplay, and shows a tutorial hint the first time life runs out. Both refill
 * buttons share m_buttonLock. A press sets it, and it is cleared by Success or Fail after the
 * server call, or by the close callback of the shop or exchange modal opened when the player lacks
 * the item. Success switches the popup to its recovered layout; GoToQuest, OpenFriendInvite and
 * the close taps then run the caller's callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupRefillStamina : UIWindow {
	[SerializeField]
	private UILabel LabelStatus;
	[SerializeField]
	private UILabel LabelCurrentStamina;

	[SerializeField]
	private GameObject Question;
	[SerializeField]
	private UILabel QuestionLabel;

	[SerializeField]
	private GameObject Heart;
	[SerializeField]
	private GameObject Broken;

	[SerializeField]
	private GameObject RefillButtonDeactive;

	[SerializeField]
	private GameObject BannerForMultiplay; // マルチ用フレンドインバナー

	[SerializeField]
	private UITexture Banner;

	[SerializeField]
	private GameObject		CloseButton;	// 閉じるボタン

	[SerializeField] private UIWidget m_BG_Widget;
	[SerializeField] private UIWidget m_BG_TexWidget;

	[HeaderAttribute("For Crystal")]
	[SerializeField] private GameObject		m_CrystalContainer;
	[SerializeField] private UILabel		m_NowCrystalNumLabel;
	[SerializeField] private UILabel		m_NeedCrystalNumLabel;
	[SerializeField] private UILabel		m_CrystalRecoveryLabel;
	[SerializeField] private UIButton		m_CrystalRevoeryButton; 
	[SerializeField] private GameObject		m_CrystalWarningObj;

	[HeaderAttribute("For Life Potion")]
	[SerializeField] private GameObject		m_PotionContainer;
	[SerializeField] private UILabel		m_NowPotionNumLabel;
	[SerializeField] private UILabel		m_NeedPotionNumLabel;
	[SerializeField] private UILabel		m_PotionRecoveryLabel;
	[SerializeField] private UITexture		m_PotionTexture;
	[SerializeField] private UITexture		m_PotionTextureNeed;
	[SerializeField] private UIButton		m_PotionRecoveryButton;
	[SerializeField] private GameObject		m_PotionWarningObj;

	public enum LIFE_RECOVERY_TYPE
	{
		CRYSTAL = 1,
		POTION,
	}

	private System.Action SuccessCB;
	private System.Action MoveToMultiCB;
	private System.Action CancelCB;

	private bool IsMulti;
	private bool IsGuestSingle;

	/// <summary>
	/// When true, GoToQuest also closes the popup after running SuccessCB; it is set from the HIDE
	/// key.
	/// </summary>
	private bool HideAfterSuccessCallback;
	private float m_maxstamina;
	/// <summary>
	/// Blocks a second refill press while a server call, the shop or the exchange modal is pending.
	/// </summary>
	private bool m_buttonLock;
	private BANNER_TYPE m_bannerType;
	/// <summary>
	/// Free-pass purchase id used by the championship banner; zero or less makes a banner tap do
	/// nothing.
	/// </summary>
	private int m_recommendFreePassId;

	// 回復に必要なクリスタル数
	private int m_crystal = 5;

	// header
	private Header m_header;

	// 招待を示すか
	private bool m_showInvite = true;

	public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb) {
		
		base.Initialize(data, cb);

		// The header is taken from the indicator window so its blur can be turned off here and
		// back on in OnFinal.
		WindowIndicator win = UIManager.GetWindow("WindowIndicator") as WindowIndicator;

		HideAfterSuccessCallback = false;

		m_bannerType = BANNER_TYPE.FRIEND;

		if (win != null) 
		{
			m_header = win.header;
			m_header.ToggleBlur(false);
		}

		ConstantNumberTable.ConstantNumberData data_cnd = MasterDataAssets.GetConstantNumber("STAMINA_REFILL_COST");
		// Falls back to the default of 5 when the STAMINA_REFILL_COST constant is missing.
		m_crystal = data_cnd != null ? data_cnd.Value : m_crystal;

		// All keys are optional. The banner checks run in order and later ones override earlier
		// ones, so IsChampionship decides the banner whenever it is present.
		if (data != null)
		{
			if (data.ContainsKey("SuccessCB"))
			{
				SuccessCB = (Action)data["SuccessCB"];
			}

			if (data.ContainsKey("CancelCB"))
			{
				CancelCB = (Action)data["CancelCB"];
			}
			
			if (data.ContainsKey("MoveToMulti"))
			{
				MoveToMultiCB = (Action)data["MoveToMulti"];
			}

			if (data.ContainsKey("HIDE"))
			{
				HideAfterSuccessCallback = (bool)data["HIDE"];
			}
			
			if (data.ContainsKey("ShowInvite"))
			{
				m_showInvite = (bool)data["ShowInvite"];
			}

			if (data.ContainsKey("recommendFreePassId"))
			{
				m_recommendFreePassId = (int)data["recommendFreePassId"];
			}
			
			if (data.ContainsKey("IsMulti"))
			{
				IsMulti = (bool)data["IsMulti"];
			}
			
			if (data.ContainsKey("IsGuestSingle"))
			{
				IsGuestSingle = (bool)data["IsGuestSingle"];
				// A guest single player gets a visible close button, and the friend banner is
				// turned off.
				UIUtil.SetActive(this.CloseButton, true);

				// マルチ用のバナーを行わない
				if (BannerForMultiplay != null)
				{
					m_bannerType = BANNER_TYPE.NONE;
				}
			}

			if (data.ContainsKey("hideBanner") && BannerForMultiplay != null)
			{
				m_bannerType = BANNER_TYPE.NONE;
			}

			// チャンピオンシップのフリーパスを表示させる
			if (data.ContainsKey("IsChampionship"))
			{
				ShopStarPieceUserData shopChargeData = masterDataManager.Instance.shopData.GetProductByCategory(AssetData.CATEGORY.ARENA_FREE_PASS);
				if (shopChargeData != null)
				{
					m_bannerType = BANNER_TYPE.CHAMPIONSHIP;
				}
				else
				{
					m_bannerType = BANNER_TYPE.NONE;
				}
			}
		}

		// Must run before InitDisplay, which reads m_bannerType to load the championship banner
		// texture.
		SetActiveBanner(m_bannerType);
		
		InitDisplay();

		if (IsMulti) {
			// In multiplayer the lobby is given Hide so it can close this popup.
			MultiplayerSystem.Lobby.RegisterRefillStaminaClose(this.Hide);
		}

		// The flag is saved before the hint starts, so the hint is shown only once for this client
		// data.
		if (!ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_LIFE_EMPTY_FIRSTIME))
		{
			ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.TUTORIAL_LIFE_EMPTY_FIRSTIME, true);
			ClientDataMgr.SaveAll();
			StartCoroutine(ShowRefillHint());
		}
	}
	
	private IEnumerator ShowRefillHint()
	{
		//順序によって広告表示時にhintが隠れてしまうので急ぎの回避
		yield return new WaitForSeconds(0.25f);

		// The overlay's tap handler only hides the board.
		TutorialOverlayManager TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		TOM.HideCursors();
		TOM.HideBoard(true);
		string Title = UIManager.LocalizeTitleKey("TUTORIAL_LIFE_EMPTY","ライフ不足");
		string Message = UIManager.LocalizeKey("TUTORIAL_LIFE_EMPTY","ライフがたりません!");
		TOM.ShowCommonBoard(Title,"tutorial_life_empty",Message);
		TOM.OnTap = () =>
		{
			TOM.HideBoard(true);
		};
	}
	public override void OnFinal()
	{
		// Undoes the blur that Initialize turned off.
		if (m_header != null)
		{
			m_header.ToggleBlur(true);
		}
		base.OnFinal();
	}

	// 表示内容を初期化
	void InitDisplay()
	{
		// Runs on open and again after the shop or exchange modal closes, so the counts and button
		// states reflect any purchase made there.
		UIUtil.SetActive(RefillButtonDeactive, false);

		// クリスタル所持数
		m_NowCrystalNumLabel.text = UIUtil.Format("{0:n0}", masterDataManager.Instance.userDataInfo.StarPiece);
		// ポーション所持数
		m_NowPotionNumLabel.text = UIUtil.Format("{0:n0}", masterDataManager.Instance.userDataInfo.GetItemCount(MasterDataTable.ITEM_ID.POTION));

		// クリスタル回復時に必要なクリスタル数
		m_NeedCrystalNumLabel.text = UIUtil.Format("{0:n0}", m_crystal);

		// ポーションを置いた時に必要なクリスタル数
		m_NeedPotionNumLabel.text = UIUtil.Format("{0:n0}", 1);

		// クリスタル足りない場合とそうでない場合で分岐
		if (!IsEnoughItem(LIFE_RECOVERY_TYPE.CRYSTAL))
		{
			// With too few crystals the button becomes a shop button with the normal sprite and a
			// warning; for example, a cost of 5 with 4 crystals held lands here.
			m_CrystalRecoveryLabel.text = UIManager.LocalizeKey("QUICKBUY_BTN_SHOP");
			m_CrystalRevoeryButton.normalSprite = ATLAS_BUTTON.GetButtonName(ATLAS_BUTTON.BUTTON_TYPE.NORMAL);
			UIUtil.SetActive(m_CrystalWarningObj, true);
		}
		else
		{
			m_CrystalRecoveryLabel.text = UIManager.LocalizeKey("RECOVERY_BY_CRYSTAL", "クリスタル\nで回復する");
			m_CrystalRevoeryButton.normalSprite = ATLAS_BUTTON.GetButtonName(ATLAS_BUTTON.BUTTON_TYPE.BLUE);
			UIUtil.SetActive(m_CrystalWarningObj, false);
		}

		// ポーション足りない場合とそうでない場合で分岐
		if (!IsEnoughItem(LIFE_RECOVERY_TYPE.POTION))
		{
			// Without a potion the button leads to the exchange list instead of a refill.
			m_PotionRecoveryLabel.text = UIManager.LocalizeKey("GO_TO_TRADE");
			m_PotionRecoveryButton.normalSprite = ATLAS_BUTTON.GetButtonName(ATLAS_BUTTON.BUTTON_TYPE.NORMAL);
			UIUtil.SetActive(m_PotionWarningObj, true);
		}
		else
		{
			m_PotionRecoveryLabel.text = UIManager.LocalizeKey("RECOVERY_BY_POTION", "ポーション\nで回復する");
			m_PotionRecoveryButton.normalSprite = ATLAS_BUTTON.GetButtonName(ATLAS_BUTTON.BUTTON_TYPE.GREEN);
			UIUtil.SetActive(m_PotionWarningObj, false);
		}

		// ポーションのテクスチャ入れる
		if (m_PotionTexture != null)
		{
			AssetManager.SetItemTexture(MasterDataTable.ITEM_ID.POTION, m_PotionTexture);
		}
		if (m_PotionTextureNeed != null)
		{
			AssetManager.SetItemTexture(MasterDataTable.ITEM_ID.POTION, m_PotionTextureNeed);
		}

		// If the texture is missing, the banner keeps its current texture.
		if (m_bannerType == BANNER_TYPE.CHAMPIONSHIP)
		{
			Texture tex = AssetManager.GachaBg.GetTexture("Bnr_freepass_001");
			if (tex != null)
			{
				Banner.mainTexture = tex;
			}
		}
	}

	/// <summary>
	/// Shows at most one of the two banners and records the type, so InitDisplay and OnTapBanner
	/// see the choice.
	/// </summary>
	private void SetActiveBanner(BANNER_TYPE _type)
	{
		if (_type == BANNER_TYPE.NONE)
		{
			BannerForMultiplay.SetActive(false);
			Banner.gameObject.SetActive(false);
		}
		else if (_type == BANNER_TYPE.FRIEND)
		{
			BannerForMultiplay.SetActive(true);
			Banner.gameObject.SetActive(false);
		}
		else if (_type == BANNER_TYPE.CHAMPIONSHIP)
		{
			BannerForMultiplay.SetActive(false);
			Banner.gameObject.SetActive(true);
		}

		m_bannerType = _type;
	}

	public void RefillStamina()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
		
		// The OK sound plays even when the lock makes the press do nothing.
		if (m_buttonLock)
		{
			return;
		}

		m_buttonLock = true;

		// With too few crystals the crystal shop opens instead of a server call, with m_crystal
		// passed as the amount needed. Closing the shop either way unlocks the button and
		// refreshes the display.
		if (!IsEnoughItem(LIFE_RECOVERY_TYPE.CRYSTAL))
		{
			Dictionary<string, object> purchaseParamDic = new Dictionary<string, object>();
			var CCB = new Action(() => 
			{
				m_buttonLock = false;
				InitDisplay();
			});
			ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP,IsGuestSingle,CCB,CCB,null,false,IsGuestSingle,ShopManager.FromWhrere.NONE,m_crystal);
			return;
		}
		
		Debug.Log ("Before Life:"+DataAgent.Instance.Life);
		Debug.Log ("Crystal Before:"+DataAgent.Instance.Crystal);

		// Type 1 matches LIFE_RECOVERY_TYPE.CRYSTAL and item id 0 names no item; the strings name
		// this class's Success and Fail methods.
		APIAccessParameter parameter = new APIAccessParameter();
		var dic = new Dictionary<string,object>();
		dic.Add("type", 1);
		dic.Add("itemId", 0);
		parameter.m_parameterDictionary = dic;
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_RECOVER_STAMINA_ALL, this, "Success", "Fail", parameter);
	}

	// ポーションでのライフ回復
	public void RefillStaminaByPotion()
	{
		if (m_buttonLock)
		{
			return;
		}

		m_buttonLock = true;

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);

		// アイテム所持していない場合
		if (!IsEnoughItem(LIFE_RECOVERY_TYPE.POTION))
		{
			// Without a potion the exchange list opens; its close callback unlocks the button and
			// refreshes the display.
			Dictionary<string,object> data = new Dictionary<string, object>();
			UIManager.ShowModal("ModalPrizeExchangeList",
				data,
				(Dictionary<string,object> x) =>
				{
					m_buttonLock = false;
					InitDisplay();
				});
		}
		else // アイテムに足りている場合
		{
			// Type 2 matches LIFE_RECOVERY_TYPE.POTION, and the item id names the potion.
			APIAccessParameter parameter = new APIAccessParameter();
			var dic = new Dictionary<string,object>();
			dic.Add("type", 2);
			dic.Add("itemId", MasterDataTable.ITEM_ID.POTION);
			parameter.m_parameterDictionary = dic;
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_RECOVER_STAMINA_ALL, this, "Success", "Fail", parameter);
		}
	}

	/// <summary>
	/// ライフ回復に必要なアイテムを持つか
	/// </summary>
	private bool IsEnoughItem(LIFE_RECOVERY_TYPE _type)
	{
		// Any other type returns false.
		bool bEnough = false;
		switch (_type)
		{
		case LIFE_RECOVERY_TYPE.CRYSTAL:
			bEnough = (masterDataManager.Instance.userDataInfo.StarPiece >= m_crystal);
			break;
		case LIFE_RECOVERY_TYPE.POTION:
			bEnough = (masterDataManager.Instance.userDataInfo.GetItemCount(MasterDataTable.ITEM_ID.POTION) >= 1);
			break;
		default:
			break;
		}

		return bEnough;
	}

	/// <summary>
	/// Switches to the recovered state. It hides both recovery containers, shows the whole heart,
	/// shrinks and moves the background, refreshes the counts, and turns off the banner and the
	/// invite prompt so a later close tap hides the popup at once.
	/// </summary>
	private void Success()
	{
		m_buttonLock = false;
		
		RefillButtonDeactive.SetActive(true);
		
		Broken.SetActive(false);
		Heart.SetActive(true);
		UIUtil.SetActive(m_CrystalContainer, false);
		UIUtil.SetActive(m_PotionContainer, false);

		SetUIForAfterConsumeLife();

		// 表示内容を更新
		m_NowCrystalNumLabel.text = UIUtil.Format("{0:n0}", masterDataManager.Instance.userDataInfo.StarPiece);
		m_NowPotionNumLabel.text = UIUtil.Format("{0:n0}", masterDataManager.Instance.userDataInfo.GetItemCount(MasterDataTable.ITEM_ID.POTION));

		UIUtil.SetActive(m_PotionWarningObj, false);
		UIUtil.SetActive(m_CrystalWarningObj, false);
		
		UIUtil.SetActive(LabelStatus.gameObject, false);

		QuestionLabel.text = UIManager.LocalizeKey("LIFE_MAX", "ライフが回復しました。");

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER);

		SetActiveBanner(BANNER_TYPE.NONE);
		m_showInvite = false;
	}
	
	/// <summary>
	/// A failed call only unlocks the buttons and leaves the display as it was.
	/// </summary>
	private void Fail()
	{
		m_buttonLock = false;
	}

	/// <summary>
	/// 回復後の座標・サイズ調整
	/// </summary>
	void SetUIForAfterConsumeLife()
	{
		// Heights are set outright but positions are shifted from their current values, so each
		// call moves the backgrounds up another 110 units.
		m_BG_Widget.height = 500;
		m_BG_TexWidget.height = 440;
		Vector3 pos = m_BG_Widget.transform.localPosition;
		pos.y += 110f;
		m_BG_Widget.transform.localPosition = pos;

		pos = m_BG_TexWidget.transform.localPosition;
		pos.y += 110f;
		m_BG_TexWidget.transform.localPosition = pos;

		RefillButtonDeactive.transform.localPosition = Vector3.zero;
	}

	IEnumerator WaitAndGoToQuest()
	{
		yield return new WaitForSeconds(3);
		GoToQuest();
	}
	
	IEnumerator WaitAndClose()
	{
		yield return new WaitForSeconds(0.5f);
		Hide();
	}

	/// <summary>
	/// MoveToMultiCB is cleared after it runs, so it runs at most once; the Hide before it runs
	/// CancelCB first.
	/// </summary>
	public void OpenFriendInvite()
	{
		if(MoveToMultiCB != null)
		{
			Hide();
			MoveToMultiCB();
			MoveToMultiCB = null;
		}
	}
	
	/// <summary>
	/// Every call runs CancelCB, including calls from OpenFriendInvite, the lobby and the close
	/// taps; CancelCB is not cleared after running.
	/// </summary>
	public override void Hide()
	{
		if (CancelCB != null)
		{
			CancelCB();
		}
		base.Hide();
	}
	
	//バックキー
	public override void OnBack()
	{
	}
	
	/// <summary>
	/// SuccessCB is cleared after it runs, so it runs at most once. The close calls base.Hide, so
	/// CancelCB does not run on this path, and any exception from the base call is swallowed.
	/// </summary>
	public void GoToQuest()
	{
		if(SuccessCB != null)
		{
			SuccessCB();
			SuccessCB = null;
		}

		// マルチプレイならば画面を閉じる
		if (IsGuestSingle || HideAfterSuccessCallback)
		{
			try {
				base.Hide(); 
			}
			catch{}
		}
	}

	// 画面タップ
	public void OnTapClose()
	{
		// The invite modal appears only while m_showInvite and both master-data checks hold; when
		// it closes, IsShowInvite is cleared and this popup hides.
		if (m_showInvite && masterDataManager.Instance.isFriendInviteAvailable() && masterDataManager.Instance.IsShowInvite)
		{
			UIManager.ShowModal("PopupInvite", null, (Dictionary<string,object> dict) => {
				masterDataManager.Instance.IsShowInvite = false;
				Hide();
			});
		}
		else
		{
			Hide();
		}
	}

	public void OnTapBanner()
	{
		// Only the championship banner responds to taps.
		if (m_bannerType == BANNER_TYPE.NONE || m_bannerType == BANNER_TYPE.FRIEND)
		{
			return;
		}

		// チャンピオンシップ
		else if (m_bannerType == BANNER_TYPE.CHAMPIONSHIP)
		{
			if (m_recommendFreePassId <= 0)
			{
				return;
			}

			// Opens the crystal shop on the free pass and searches by the recommended purchase id.
			int itemId = MasterDataTable.ITEM_ID.FREE_PASS;
			Dictionary<string, object> shopData = new Dictionary<string, object>();
			shopData.Add( "ShopPurchaseId", m_recommendFreePassId );
			shopData.Add( "IsShopPurchaseIdSearch", true );
			
			ShopManager.OpenCrystalShop(itemId, shopData:shopData, quickType:PopupQuickBuy.QUICKTYPE.CARD_BUY);
		}
	}

	/// <summary>
	/// バナー種別
	/// </summary>
	private enum BANNER_TYPE
	{
		NONE,
		FRIEND,
		CHAMPIONSHIP,
	}


}
