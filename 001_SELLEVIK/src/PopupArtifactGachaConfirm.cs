/*
 * Shows a confirmation popup for an artifact gacha draw, filled from the Initialize dictionary:
 * title, description, cost, price type, texture name, and the OK and cancel callbacks. Initialize
 * also takes the header from the indicator window and turns its blur off, and Hide turns the blur
 * back on. OnTapOk checks the balance through ShopManager. When the player is short, it shows a
 * no-money popup and stays open. Otherwise it locks the popup, subtracts the cost from the header
 * display, runs the OK callback and hides. OnTapNg locks the popup, runs the cancel callback and
 * hides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PopupArtifactGachaConfirm : UIWindow
{
	const string spriteNameCrystal      = "Header_clystal";
	const string spriteNameMana         = "Header_aube";

	[HeaderAttribute("ラベル")]
	[SerializeField] UILabel    titleText;                              //ガチャ名
	[SerializeField] UILabel    descriptionText;                        //ガチャの説明
	[SerializeField] UILabel    needMoneyText;                          //ガチャを引くのに必要なおひねり数
	[SerializeField] UILabel    needMoneyTitleText;                     //ガチャを引くのに必要なお金の種類テキスト
	[SerializeField] UILabel    playText;                               // 無償か有償か

	[SerializeField] 
	[HeaderAttribute("スプライト")]
	UISprite                    priceTypeSprite;                        //ガチャを引くのに必要なお金の種類のスプライト

	[SerializeField] UITexture m_texture;

    public static string KEY_TEX_NEME = "texName";

	private Header m_header;
	/// <summary>
	/// Price type read from data. The value 1 picks the crystal sprite, texts and header update,
	/// and 2 picks the mana ones. It is also cast to GachaData.GachaPrice for the balance check.
	/// </summary>
	private int m_priceType;
	private int m_needMoney;
	/// <summary>
	/// Set by the first OK or cancel that gets past the balance check, so a second tap cannot run a
	/// callback twice.
	/// </summary>
	private bool m_isLock;
	private System.Action  m_okCb;
	private System.Action  m_ngCb;


	
    /// <summary>
    /// Write-only switch for the header's LockUpdate flag; it does nothing when no header was
    /// found.
    /// </summary>
    private bool IsHeaderLock {
		set {
			if (m_header == null) { return; }
			m_header.LockUpdate = value;
		}
	}


	public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);

		m_isLock = false;

		WindowIndicator w = UIManager.GetWindow( "WindowIndicator" ) as WindowIndicator;
        if(w != null)
		{
			m_header = w.header;
            m_header.ToggleBlur(false);
		}
		
		string  title           = UIUtil.GetData<string>(data, "title", string.Empty);
		string  desc            = UIUtil.GetData<string>(data, "description", string.Empty);
		m_priceType             = UIUtil.GetData<int>(data, "priceType", 0);
		m_needMoney             = UIUtil.GetData<int>(data, "needMoney", 0);
		m_okCb                  = UIUtil.GetData<System.Action>(data, "okCb", null);
		m_ngCb                  = UIUtil.GetData<System.Action>(data, "ngCb", null);
		string  texName         = UIUtil.GetData<string>(data, "texName", string.Empty);

		if (m_texture != null)
		{
			m_texture.mainTexture = AssetManager.GetArtifactGachaTexture( texName );
		}
		
		UIUtil.SetText( titleText,      title );
		UIUtil.SetText( descriptionText, desc );
		// The cost is shown with group separators, for example 12000 as 12,000 in cultures that
		// group with commas.
		UIUtil.SetText( needMoneyText,   UIUtil.Format("{0:n0}", m_needMoney ) );

		
		//ガチャポップアップと文言を同じにしておく
		switch(m_priceType){

		case 1:
			
			priceTypeSprite.spriteName 	= spriteNameCrystal;
			needMoneyTitleText.text    	= string.Format(UIManager.LocalizeKey("CONFIRM_NEED_ITEM"), UIManager.LocalizeKey("SHOP_CRYSTAL"));
			if(playText != null)
			{
				playText.text = string.Format(UIManager.LocalizeKey("ARTIFACT_GACHA_CONFIRM_PLAY_MSG"), UIManager.LocalizeKey("SHOP_CRYSTAL"));
			}

			break;

		case 2:
			
			priceTypeSprite.spriteName 	= spriteNameMana;
			needMoneyTitleText.text    	= string.Format(UIManager.LocalizeKey("CONFIRM_NEED_ITEM"),    UIManager.LocalizeKey("SHOP_MANA"));
			if(playText != null)
			{
				playText.text = string.Format(UIManager.LocalizeKey("ARTIFACT_GACHA_CONFIRM_PLAY_MSG"), UIManager.LocalizeKey("SHOP_MANA"));
			}

			break;
		}

	}

	public override void OnFinal()
	{
		base.OnFinal();
	}

    // シーンをHideさせる前処理
    public override void Hide()
    {
        if (m_header != null)
        {
            m_header.ToggleBlur(true);
        }

        base.Hide();
    }

	// ガチャに進む
	public void OnTapOk()
	{
		if (m_isLock)
			return;



		GachaData.GachaPrice payment = (GachaData.GachaPrice)m_priceType;

		// When the player is short, the popup stays open and unlocked so they can retry after
		// buying. The title and message stay empty for a price type that matches neither case.
		if(ShopManager.HasMoney(payment, m_needMoney) == false)
		{
			
			// お金が足りない場合はメッセージを表示して、
			// OKならショップへ誘導する
			string message = string.Empty;
			string title   = string.Empty;
			switch(payment)
			{
				case GachaData.GachaPrice.Crystal:
					title   = UIManager.LocalizeKey("ERROR_CRYSTAL");
					message = UIManager.LocalizeKey("QUEST_ITEM_EMPTY_GOTO_SHOP");
					break;
				case GachaData.GachaPrice.Mana:
					title = UIManager.LocalizeKey("REQUIRE_MANA_TITLE");
					message = UIManager.LocalizeKey("QUEST_ITEM_EMPTY_GOTO_SHOP");
					break;
			}
			
			ShopManager.ShowNoMoneyPop((GachaData.GachaPrice)m_priceType, m_needMoney, title, message);
			
			return;
		}
		
		// The lock is set before the callback runs, so a tap during the callback cannot draw
		// again.
		m_isLock = true;

		// ヘッダーのマナやクリスタ数を更新しておく
		UpdateHeader();

		if (m_okCb != null) {
			m_okCb();
		} else {
			Debug.LogError("not set callback!");
		}
		
		this.Hide();
	}
	
	// キャンセル
	public void OnTapNg(){
		if (m_isLock)
			return;
		
		m_isLock = true;
		
		if (m_ngCb != null)
			m_ngCb();
				
		this.Hide();
	}
	
	/// <summary>
	/// Only adjusts the header display, by the negated cost; for example, a crystal cost of 300
	/// becomes UpdateCrystal(-300). Any other price type just logs an error.
	/// </summary>
	private void UpdateHeader()
	{
		if (m_header == null) { return; }
		switch( m_priceType )
		{
        case 1:
			m_header.UpdateCrystal( m_needMoney * -1 );
			break;
			
		case 2:
			m_header.UpdateMana( m_needMoney * -1 );
			break;
		default:
			Debug.LogError("UpdateHeader not found priceType");
			break;
		}			
	}	
}
