/*
 * Drives a menu window of miscellaneous entries. Initialize removes each button whose feature the
 * master data turns off, then lays out the grid again. Each public handler then opens a modal,
 * changes screen or opens an external page. GoAccount, GoHelp, OnTrade and OnAchievement share the
 * isLock flag, so a repeated tap is ignored until the modal's close callback or the support-URL
 * API callback clears it. Initialize also resets that flag and sets the scroll panel's depth from
 * its parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OtherScreenController : UIWindow
{
    [SerializeField] private GameObject FriendInviteNode;
    [SerializeField] private GameObject CommunityBtn;
    [SerializeField] private GameObject LobiPlayBtn;
    [SerializeField] private GameObject CampaignCodeBtn;
    [SerializeField] private GameObject AchievementBtn;
    [SerializeField] private GameObject CreditBtn;
    [SerializeField] private GameObject TicketBtn;
	[SerializeField] private GameObject GuildOptionBtn;
    [SerializeField] private GameObject m_brotherButton;
    [SerializeField] private GameObject m_brotherBadge;
    [SerializeField] private GameObject m_brotherBadge_NormalCP;
    [SerializeField] private GameObject m_brotherBadge_CrystalCP;
    [SerializeField] private GameObject m_brotherBadge_BonusCP;
    [SerializeField] private UILabel m_brotherBadgeLbl;
    [SerializeField] private UIGrid MenuGrid;
    [SerializeField] private UIPanel m_scrollPanel;
    /// <summary>
    /// Set by the guarded handlers before they open a modal or start an API call, and cleared in
    /// the close callback or in SupportSuccess/SupportError. While it is true those handlers return
    /// at once.
    /// </summary>
    bool isLock = false;
    int m_brotherBadgeCount = -1;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
		// Becomes true once any button is destroyed, so the grid is laid out again only when its
		// children changed.
		bool needReposition = false;
		if (!masterDataManager.Instance.isFriendInviteAvailable())
		{
			needReposition = true;
			NGUITools.Destroy(FriendInviteNode);
		}
		if (!masterDataManager.Instance.useCampaignCodeFlg)
		{
			needReposition = true;
			NGUITools.Destroy(CampaignCodeBtn);
		}
        // One flag controls both the community button and the play button.
        if (!masterDataManager.Instance.lobiUseFlg)
        {
            needReposition = true;
            NGUITools.Destroy(CommunityBtn);
            NGUITools.Destroy(LobiPlayBtn);
        }
		if (!masterDataManager.Instance.useCreditFlg)
		{
			needReposition = true;
			NGUITools.Destroy(CreditBtn);
		}
		if (!masterDataManager.Instance.useAchievementFlg)
		{
			needReposition = true;
			NGUITools.Destroy(AchievementBtn);
		}
		if (!masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI))
		{
			needReposition = true;
			NGUITools.Destroy(GuildOptionBtn);
		}
		if (needReposition)
		{
			// Sets repositionNow as well as calling Reposition, so a layout pass also runs on the
			// grid's next update, after the destroyed buttons are gone.
			MenuGrid.repositionNow = true;
			MenuGrid.Reposition();
		}

		// Each initialization starts unlocked, whatever a previous guarded action left set.
		isLock = false;

        // Gives the scroll panel a depth one step from its parent's panel, through the base
        // window's helper.
        SetPanelDepthByParent(m_scrollPanel, 1);
    }

    //------------------------------------------------------
    // Debug Only
    protected void Start()
    {
        // Removes any scene object named ListPartDebug when the window starts. Find returns null
        // when none exists, and then nothing happens.
        GameObject objDebug = GameObject.Find("ListPartDebug");
        if(objDebug != null) {
            UnityEngine.Object.Destroy(objDebug);
        }
    }

    //------------------------------------------------------
    public void GoUserInfo()
    {
        UIManager.ShowModal("PopupUserProfile");
    }

	public void GoOptions()
	{
        Dictionary<string, object> dict = new Dictionary<string, object>();
		// The options modal and the energy modal both receive IgnoreBgmFade set to true. The other
		// modals get no such entry.
		dict.Add("IgnoreBgmFade", true);
		UIManager.ShowModal("PopupOptions", dict);
	}

    public void GoEnergy()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("IgnoreBgmFade", true);
        UIManager.ShowModal("PopupEnergy", dict);
    }

	public void GoPushOptions()
	{
		UIManager.ShowModal("PopupOptionsPush");
	}
	
	public void GoGuildOptions()
	{
		UIManager.ShowModal("PopupOptionsGuild");
    }

    public void GoHistory()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        UIManager.ShowModal("PopupHistoryListView", dict);
		Debug.Log("GO HISTORY");
    }

    public void GoTransfer()
    {
        UIManager.ShowModal("PopupTransferPlatformSelect");
        Debug.Log("GO TRANSFER");
    }

    public void GoMonster()
    {
        // Changes the whole screen instead of opening a modal over this one.
        UIManager.ChangeScreen("ScreenMonsterAlbumList");
        Debug.Log("GO MONSTER");
    }

    /**
     * クレジットを後で削除できるようにcreditは設定しない方針
     */
    public void GoCredit()
    {
        UIManager.ShowModal("PopupCredit");
        Debug.Log("LOAD CREDIT POPUP");
    }

    /**
      * キャンペーンコード入力画面に遷移
      */
    public void CampaignCodeSent()
    {
        // With a campaign site URL set, the URL is passed through UIUtil.ReplaceUserCodeString,
        // stored back into master data and opened outside the app. Otherwise the in-game code
        // popup is shown.
        if (!String.IsNullOrEmpty(masterDataManager.Instance.campaignSiteUrl))
        {
                // WebVIew の発行
                masterDataManager.Instance.campaignSiteUrl = UIUtil.ReplaceUserCodeString(masterDataManager.Instance.campaignSiteUrl);
                Application.OpenURL(masterDataManager.Instance.campaignSiteUrl);
        }
        else
        {
            UIManager.ShowModal("PupupCampaignCode");
            Debug.Log("LOAD CAMPAIGN CODE POPUP");
        }
    }

    public void GoPolicy()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // GoPolicy and GoRule1 to GoRule3 share one web-policy modal. They differ only in the URL
        // taken from APIAgent and the localized title key.
        dict["url"] = APIAgent.Instance.GetUrlForSupportAgreement();
        dict["title"] = UIManager.LocalizeKey("OTHERS_AGREEMENT1");
        UIManager.ShowModal("PopupOptionsWebPolicy", dict);
        Debug.Log("LOAD POLICY POPUP");
    }

    public void GoRule1()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["url"] = APIAgent.Instance.GetUrlForSupportPayment();
        dict["title"] = UIManager.LocalizeKey("OTHERS_AGREEMENT2");
        UIManager.ShowModal("PopupOptionsWebPolicy", dict);
        Debug.Log("LOAD Rule 1");
    }

    public void GoRule2()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["url"] = APIAgent.Instance.GetUrlForSupportSpecificTrade();
        dict["title"] = UIManager.LocalizeKey("OTHERS_AGREEMENT3");
        UIManager.ShowModal("PopupOptionsWebPolicy", dict);
        Debug.Log("LOAD Rule 2");
    }

    public void GoRule3()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["url"] = APIAgent.Instance.GetUrlForSupportPrivacyPolicy();
        dict["title"] = UIManager.LocalizeKey("PRIVACY_POLICY");
        UIManager.ShowModal("PopupOptionsWebPolicy", dict);
        Debug.Log("LOAD Rule 3");
    }

    public void GoWebsite()
    {
        // 公式ページ
        string sURL = "http://www.game-site.example/";
        Application.OpenURL(sURL);
    }

    public void GoAccount()
    {
		// Same guard as GoHelp, OnTrade and OnAchievement: a tap while any guarded action is
		// pending does nothing.
		if (isLock)
		{
			return ;
		}
		isLock = true;
        // The lock is released only from this close callback, so the other guarded buttons stay
        // inert until the sites modal closes.
        UIManager.ShowModal("PopupOptionsSites",null,
			(Dictionary<string, object> dict) =>{
				isLock = false;
			});
    }

    public void GoHelp()
    {
		if (isLock)
		{
			return ;
		}
		isLock = true;
		// Requests the support URL. APIAgent is given this object and the names SupportSuccess and
		// SupportError as its callbacks, and both of them clear the lock.
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL, this, "SupportSuccess", "SupportError");
	}

	void SupportSuccess ()
	{
		// Opens the support URL held in master data's userTemporary, then unlocks.
		Application.OpenURL(masterDataManager.Instance.userTemporary.m_oStrCompassSupoortUrl);
		isLock = false;
	}

	void SupportError()
	{
		isLock = false;
	}

    public void GoTipsList()
    {
        UIManager.ShowModal("PopupTipsList");
        Debug.Log("LOAD TIPSLIST POPUP");
    }

    public void GoFriendInvite()
    {
		// Checks availability again at tap time, although Initialize already destroys the invite
		// node when the feature is unavailable.
		if (masterDataManager.Instance.isFriendInviteAvailable()) {
			UIManager.ShowModal("PopupInvite");
		}
    }

    public void GoLobiCommunity()
    {
        CommunityBridge.OfficialCommunityHandler();
    }

    public void GoLobiPlay()
    {
        RecWrapper.Instance.PresentLobiPlay();
    }

    public void OnTrade()
    {
		if (isLock)
		{
			return ;
		}
		isLock = true;
        UIManager.ShowModal("ModalPrizeExchangeList", null, 
			(Dictionary<string, object> dict) =>{
				isLock = false;
			});
    }

    public void OnAchievement()
    {
		if (isLock)
		{
			return ;
		}
		isLock = true;
		UIManager.ShowModal("PopupAchievementAndroid", null, 
			(Dictionary<string, object> dict) =>{
				isLock = false;
			});
    }

    public void GoBack()
    {
        // Hands back navigation to the base window's OnBack.
        OnBack();
    }

    public void GoDebugMenu()
    {
    }
}
