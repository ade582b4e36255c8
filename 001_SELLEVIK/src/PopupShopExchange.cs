/*
 * Shows a mana purchase popup in one of three modes, chosen in Initialize from keys in its data: a
 * tutorial mana reward, a quick mode that shows the result at once, or a confirm step that buys
 * mana with crystals. In confirm mode, the opener's APICB callback makes the request and receives
 * Success and Fail actions to call back. WaitAPI blocks repeat taps and closing while a request or
 * the tutorial result is pending. The result widget is loaded on first need, and its done action
 * closes the popup.
 */
using System;
using System.Collections.Generic ;
using UnityEngine ;
using UnityEngine.UI ;

public class PopupShopExchange : UIWindow
{
	[SerializeField] private List<UILabel> Details = null;
	[SerializeField] private GameObject ConfirmUI = null;
	private ShopResult Result = null;
	[SerializeField] private GameObject m_ShopResultContainer = null;
	[SerializeField] private UISprite ManaSprite = null;
	[SerializeField] private UILabel ResultTitle = null;
 
	private int ManaAmount = 0;
	private int CrystalAmount = 0;
	private Action<Dictionary<string, object>> APICallBack = null;
	private bool IsDummy = false;
	private bool WaitAPI = false;
	private Header m_header = null;

private System.Action TutorialCallBack = null ;

	private string m_shopResultTitle = string.Empty;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// The mode is chosen by which key is present, and the tutorial key wins over QuickMode.
		// Both of those modes return before the header blur is changed, so OnFinal leaves the blur
		// alone in them.
		if(data.ContainsKey("TutorialCallBack"))
		{//	チュートリアルのマナ交換完了
			TutorialCallBack = (System.Action)data["TutorialCallBack"];
			m_shopResultTitle = UIUtil.GetData<string>(data, "ShopResultTitle", string.Empty);

			TutorialManaGetMode();
			return ;
		}
		else if(data.ContainsKey("QuickMode"))
		{
			ManaAmount = (int)data["Mana"];
			ManaQuickBuyMode();
			return;
		}
		
		// Confirm mode needs Crystal, Mana, IsDummy and APICB; if a key is absent, the dictionary
		// indexer throws.
		CrystalAmount = (int)data["Crystal"];
		ManaAmount = (int)data["Mana"];
		Details[0].text = CrystalAmount.ToString();
		// "n0" groups digits by the current culture with no decimals; for example, 1234567 shows
		// as 1,234,567 in English.
		Details[1].text = string.Format("{0:n0}",ManaAmount);
		// The thresholds are inclusive: 30000 gives mana_small, 50000 gives mana_middle, and
		// 100001 gives mana_large.
		if(ManaAmount <= 30000){
			ManaSprite.spriteName = "mana_small";
		}else if(ManaAmount <= 100000){
			ManaSprite.spriteName = "mana_middle";
		}else{
			ManaSprite.spriteName = "mana_large";
		}
		IsDummy = (bool)data["IsDummy"];
		APICallBack = (Action<Dictionary<string, object>>)data["APICB"];

		WindowIndicator window = UIManager.GetWindow("WindowIndicator") as WindowIndicator ;
		if( window != null )
		{
			m_header = window.header ;
			m_header.ToggleBlur(false);
		}
	}

	private void LoadShopResult()
	{
		if (Result == null)
		{
			// Runs once per popup; later calls reuse Result.
			GameObject shopResult = UIManager.LoadCommonWidget("ShopResult", null).gameObject;
			Result = shopResult.GetComponent<ShopResult>();
			NGUITools.AddChildWithoutInstantiate(m_ShopResultContainer, shopResult);
			Result.OffsetDepth(10);
			Result.RegisterDoneAction(Hide);

			// The title is only overridden when one was passed, which happens only in tutorial
			// mode.
			if(! m_shopResultTitle.Equals(string.Empty))
			{
				Result.SetTitle(m_shopResultTitle);
			}
		}
	}

	public override void OnFinal()
	{
		if( m_header != null )
		{
			m_header.ToggleBlur(true) ;
		}
		base.OnFinal();
	}

	public void Confirm()
	{
		if (WaitAPI)
		{
			return ;
		}
		
		var data = new Dictionary<string, object>();
		
		data.Add("IsDummy", IsDummy);
		data.Add("IsCrystal", false); 
		
		Action success = SuccessCB;
		data.Add("Success", success);
		
		Action fail = FailCB;
		data.Add("Fail", fail);
		
		// Set before calling out, so a second tap or Hide is ignored until SuccessCB or FailCB
		// clears it.
		WaitAPI = true;
		APICallBack(data);
	}

	private void SuccessCB()
	{
		ConfirmUI.SetActive(false);
		WaitAPI = false;
		LoadShopResult();
		Result.ShowResult(ShopResult.RESULTTYPE.MANA, ManaAmount, masterDataManager.Instance.userDataInfo.Gamemoney, EnableClose);
	}

	void EnableClose()
	{
		CloseOnOutsideTouch = true;
	}

	private void FailCB()
	{
		// Cleared before Hide, because Hide returns early while WaitAPI is true.
		WaitAPI = false;
		Hide();
	}

	public override void Hide(){
		if (WaitAPI)
		{
			return ;
		}
		
		GameSoundManager.Instance.stopLoopSe();
		// The tutorial callback runs only once the WaitAPI guard has passed and the popup is
		// really closing.
		if(TutorialCallBack != null) {
			TutorialCallBack();
		}
		base.Hide();
	}

	private void TutorialManaGetMode()
	{
		string titleMessage = string.Empty;
		ConfirmUI.SetActive(false);

		if (m_data.ContainsKey("ManaTitleMessage"))
		{
			titleMessage = (string)m_data["ManaTitleMessage"];
		}
		else
		{
			titleMessage = UIManager.LocalizeKey("MANYAN_MANA_GET");
		}

		ResultTitle.text = titleMessage;

		TutorialManager.Instance.IsTutorialMana = false;
		// Held true until the result's finish callback clears it, so the popup cannot close before
		// the reward has been shown.
		WaitAPI = true;

		int getMana = 0;
		if (m_data.ContainsKey("ManaGetNum"))
		{
			getMana = (int)m_data["ManaGetNum"];
		}
		else
		{
			// Without ManaGetNum, the amount comes from the "money" constant in master data.
			getMana = MasterDataAssets.GetConstantNumber("money").Value;
		}

		LoadShopResult();
		Result.ShowResult(ShopResult.RESULTTYPE.MANA, getMana, masterDataManager.Instance.userDataInfo.Gamemoney, ()=>{ WaitAPI = false; });
	}

	private void ManaQuickBuyMode()
	{
		ConfirmUI.SetActive(false);
		LoadShopResult();
		Result.ShowResult(ShopResult.RESULTTYPE.MANA, ManaAmount, masterDataManager.Instance.userDataInfo.Gamemoney, EnableClose);
	}
}
