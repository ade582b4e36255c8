/*
 * Renders one present or information entry in the event list and routes its taps. Initialize reads
 * a PresentInfoItem from the data, and SetupPresent picks one of three states from its flags
 * (valid, visible and not received; valid and visible but received; anything else), then fills the
 * banner or icon texture, texts, remaining time and invite counts. OnClick_OpenPresent dispatches
 * on the item type while it is not received, and OnClick_OpenInformation opens the matching news
 * entry. Both return while the parent list's IsLock is set; ClaimPresent sets it and locks the
 * indicator header, and ClaimSuccess or ClaimFail clear it. SetParent has to run before any tap,
 * as the handlers read m_parent.IsLock directly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ListPartPresentInfo : ListPartEventBase {

    [SerializeField]
    private GameObject m_AvailableObject = null;
    [SerializeField]
    private GameObject m_NotAvailableObject = null;
    [SerializeField]
    private Collider m_collider = null;

    [SerializeField]
    private UITexture m_bannerTexture = null;
    [SerializeField]
    private UITexture m_iconTexture = null;
    [SerializeField]
    private UISprite m_bgSprite = null;
    [SerializeField]
    private UILabel m_message = null;
    [SerializeField]
    private UILabel m_title = null;
    [SerializeField]
    private UILabel m_subMessage = null;
    [SerializeField]
    private GameObject m_seeMore = null;
    [SerializeField]
    private UILabel m_timeLeft = null;
    [SerializeField]
    private GameObject m_inviteObject = null;
    [SerializeField]
    private UILabel m_inviteRemainCountLabel = null;
    [SerializeField]
    private UILabel m_inviteRewardNumLabel = null;

    private PresentInfoItem m_presentInfo = null;
    /// <summary>
    /// Assigned only through SetParent; the tap handlers and the claim callbacks read and write its
    /// IsLock flag.
    /// </summary>
    private PopupEventList m_parent = null;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);

        // 念のためチェック
        m_presentInfo = UIUtil.GetData<PresentInfoItem>(data, "PresentInfoItem", null);
        // 有効データがはいってないと無視する
        if (m_presentInfo != null) {
            // Without an item, the widget keeps the state its prefab was built with.
            SetupPresent();
        }
    }

    public void SetParent(PopupEventList p) {
        m_parent = p;
    }

    /// UIセットアップ
    private void SetupPresent() {
        // Set only in the claimable branch; it keeps the see-more marker hidden for claimable
        // items.
        bool isClaimable = false;
        //Check if this is a present
        if (m_presentInfo.IsValid() &&
            (m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.VISIBLE) > 0 &&
            (m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.NOT_RECEIVED) > 0
        ) {
            if (m_AvailableObject != null) {
                m_AvailableObject.SetActive(true);
            }
            if (m_NotAvailableObject != null) {
                m_NotAvailableObject.SetActive(false);
            }
            isClaimable = true;
            if (m_title != null) {
                m_title.text = UIManager.LocalizeKey("PRESENTBOX_BTN_GET");
            }
            if (m_bgSprite != null) {
                m_bgSprite.spriteName = "Button_Square_Emphasize";
            }
            m_collider.enabled = true;
            UIUtil.SetActive(m_inviteObject, false);
        } else if (m_presentInfo.IsValid() &&
            (m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.VISIBLE) > 0
        ) {
            if (m_AvailableObject != null) {
                m_AvailableObject.SetActive(false);
            }
            if (m_NotAvailableObject != null) {
                m_NotAvailableObject.SetActive(true);
            }
            m_collider.enabled = false;
            if (m_title != null) {
                m_title.text = UIManager.LocalizeKey("PRESENTBOX_BTN_GET_AFTER");
            }
            if (m_bgSprite != null) {
                m_bgSprite.spriteName = "Button_Square_Black";
            }
            // A received item stays tappable only if its InformationId appears in the user's
            // information list, the same list OnClick_OpenInformation searches.
            for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++) {
                if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_presentInfo.InformationId) {
                    m_collider.enabled = true;
                }
            }
            UIUtil.SetActive(m_inviteObject, false);
        } else {
            if (m_AvailableObject != null) {
                m_AvailableObject.SetActive(false);
            }
            if (m_NotAvailableObject != null) {
                m_NotAvailableObject.SetActive(false);
            }
            // Items that fail the validity or visibility checks stay tappable while not received;
            // otherwise the same information-list lookup decides.
            if ((m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.NOT_RECEIVED) > 0) {
                m_collider.enabled = true;
            } else {
                m_collider.enabled = false;
                for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++) {
                    if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_presentInfo.InformationId) {
                        m_collider.enabled = true;
                    }
                }
            }
            UIUtil.SetActive(m_inviteObject, false);
        }

        // The banner is applied at once if its download already finished; otherwise a coroutine
        // waits for it.
        if (m_presentInfo.HasBanner() && !string.IsNullOrEmpty(m_presentInfo.BannerPath)) {
            if (m_presentInfo.BannerDownloadFinished) {
                SetTexture(AssetManager.LoadTexture(m_presentInfo.BannerPath, 1, 1, TextureFormat.RGBA4444, false, false));
            } else {
                StartCoroutine(WaitForDownload());
            }
        }

        // Without banner text, the message shows the remaining time instead.
        if (m_presentInfo.BannerText != null) {
            m_message.text = UIUtil.ReplaceLine(m_presentInfo.BannerText);
        } else {
            m_message.text = UIUtil.Format(UIManager.LocalizeKey("PRESENTBOX_TIME_LEFT"),
                                                UIUtil.GetTimeStringShort(m_presentInfo.GetRemainingTime(), false));
        }

        // A banner title overrides the button label chosen in the state branches above.
        if (m_title != null && m_presentInfo.BannerTitle != null) {
            m_title.text = UIUtil.ReplaceLine(m_presentInfo.BannerTitle);
        }
        if (m_subMessage != null && m_presentInfo.BannerSubText != null) {
            m_subMessage.text = UIUtil.ReplaceLine(m_presentInfo.BannerSubText);
        }
        if (m_seeMore != null) {
            m_seeMore.SetActive(false);
            // The see-more marker follows the information-list match, but never appears for a
            // claimable item.
            if (!isClaimable) {
                for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++) {
                    if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_presentInfo.InformationId) {
                        m_seeMore.SetActive(true);
                        break;
                    }
                }
            }
        }
        if (m_timeLeft != null) {
            if ((m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.REMOVE) > 0) {
                // The label's parent object is toggled, so the whole time-left group appears only
                // for items flagged REMOVE.
                m_timeLeft.transform.parent.gameObject.SetActive(true);
                m_timeLeft.text = UIUtil.Format(UIManager.LocalizeKey("PVP_TIME_LEFT_TO_CLOSE"), UIUtil.GetTimeStringShort(m_presentInfo.GetRemainingTime(), false));
            } else {
                m_timeLeft.transform.parent.gameObject.SetActive(false);
            }
        }
        if (m_inviteObject != null) {
            // Each state branch above hid the invite object, so only the INVITE_CAMPAIGN flag can
            // show it again here.
            if ((m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.INVITE_CAMPAIGN) > 0) {
                UIUtil.SetActive(m_inviteObject, true);
                UIUtil.SetText(m_inviteRemainCountLabel, m_presentInfo.InviteRemainCount.ToString());
                UIUtil.SetText(m_inviteRewardNumLabel, m_presentInfo.InviteRewardNum.ToString());
            } else {
                UIUtil.SetActive(m_inviteObject, false);
            }
        }
    }
    
    private void SetTexture(Texture t) {
        // The BANNER flag decides which of the two textures receives the image; the other is
        // hidden.
        if ((m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.BANNER) > 0) {
            m_bannerTexture.mainTexture = t;
            m_iconTexture.gameObject.SetActive(false);
            m_bannerTexture.gameObject.SetActive(true);
        } else {
            m_iconTexture.mainTexture = t;
            m_bannerTexture.gameObject.SetActive(false);
            m_iconTexture.gameObject.SetActive(true);
        }
    }

    // Goddamn hysterical loader 
    private IEnumerator WaitForDownload() {
        // Polls at each frame end for about ten seconds of accumulated frame time; on timeout it
        // stops without setting any texture.
        float timeout = 10f;
        while (!m_presentInfo.BannerDownloadFinished) {
            timeout -= Time.deltaTime;
            if (timeout < 0f) {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        SetTexture(AssetManager.LoadTexture(m_presentInfo.BannerPath, 1, 1, TextureFormat.RGBA4444, false, false));
    }

    /// ボタン：開く
    public void OnClick_OpenPresent() {
        if (m_presentInfo == null || !m_presentInfo.IsValid()) {
            return;
        }

        // 回線ロック中は処理をしない
        if (m_parent.IsLock) {
            return;
        }

        // Not-received items dispatch on their type, and types not listed do nothing; received
        // ones open the browser for BROWSER and the information popup for every other type.
        if ((m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.NOT_RECEIVED) > 0) {
            //Go to specified screen?
            switch (m_presentInfo.Type) {
                case PresentInfoItem.PresentInfoType.ITEM_GET:
                    ClaimPresent();
                    break;
                case PresentInfoItem.PresentInfoType.GACHA:
                    MoveToGacha();
                    break;
                case PresentInfoItem.PresentInfoType.WORLD_MAP:
                    MoveToWorldMapPosition();
                    break;
                case PresentInfoItem.PresentInfoType.MONSTER_MANAGE:
                    MoveToMonsterManager();
                    break;
                case PresentInfoItem.PresentInfoType.RETWEET:
                    OpenRetweetCampaign();
                    break;
                case PresentInfoItem.PresentInfoType.BROWSER:
                    OpenBrowser();
                    break;
                case PresentInfoItem.PresentInfoType.INVITE:
                    OpenInviteCampaign();
                    break;
                case PresentInfoItem.PresentInfoType.SHOP:
                    OpenShop();
                    break;
                case PresentInfoItem.PresentInfoType.COMEBACK:
                    OpenInviteComebackCampaign();
                    break;
            }
        } else {
            switch (m_presentInfo.Type) {
                case PresentInfoItem.PresentInfoType.BROWSER:
                    OpenBrowser();
                    break;
                default:
                    OnClick_OpenInformation();
                    break;
            }
        }
    }
    /// <summary>
    /// Opens the news popup for this item's information entry, or sends feed-linked items back
    /// through OnClick_OpenPresent.
    /// </summary>
    public void OnClick_OpenInformation() {
        if (m_presentInfo == null || !m_presentInfo.IsValid()) {
            return;
        }

        // 回線ロック中は処理をしない
        if (m_parent.IsLock) {
            return;
        }

        // For entries linked to the feed, the information click is sent back through the present
        // action. A received one goes there only for browser entries; others open their information here.
        if ((m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.BANNER_LINKAGE_FEED_INFO) > 0 &&
            ((m_presentInfo.Flags & PresentInfoItem.PresentInfoItemFlags.NOT_RECEIVED) > 0 ||
             m_presentInfo.Type == PresentInfoItem.PresentInfoType.BROWSER)) {
            // This does not loop: OnClick_OpenPresent only calls back here for received
            // non-browser items, and those take the else branch.
            OnClick_OpenPresent();
        } else {
            for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++) {
                if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_presentInfo.InformationId) {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    // The popup receives the position in informationListItems, not the
                    // InformationId.
                    data.Add("index", i);

                    UIManager.ShowModal("PopupNewsInfo", data);
                    break;
                }
            }
        }
    }

    private void OpenShop() {
        if (m_presentInfo == null || !m_presentInfo.IsValid()) {
            return;
        }

        // 回線ロック中は処理をしない
        if (m_parent.IsLock) {
            return;
        }

        // A URL opens that shop target; with no URL the recommended list opens.
        if (!string.IsNullOrEmpty(m_presentInfo.Url)) {
            ShopManager.OpenShop(m_presentInfo.Url);
        } else {
            ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.RECOMMEND);
        }
    }
    private void MoveToGacha() {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // The item's Value is passed as the gacha index.
        data["GachaIndex"] = m_presentInfo.Value;
        data["InfomaationId"] = m_presentInfo.InformationId;
        UIManager.ChangeScreen("ScreenGachaTop", data, null);
    }
    private void MoveToWorldMapPosition() {
        if (m_parent != null) {
            m_parent.Hide();
        }
        // The camera moves only when the world map screen is current and its map is loaded;
        // elsewhere the tap just hides the parent popup. Value is passed to GetAdventMapObject,
        // and nothing happens if no object matches.
        if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap) && WorldMapDataManager.Instance.IsWorldMapLoaded()) {
            GameObject obj = WorldMapDataManager.Instance.WorldMapObj;
            WorldMap map = obj.GetComponent<WorldMap>();
            MapObject o = map.GetAdventMapObject(m_presentInfo.Value);
            if (o != null) {
                map.MoveCameraToObject(o, map.DefaultZoomToPercent(), () => { }, 1.0f);
            }
        }
    }
    private void MoveToMonsterManager() {
        UIManager.ChangeScreen("ScreenMonsterManage", null, null);
    }
    private void OpenBrowser() {
        if (!string.IsNullOrEmpty(m_presentInfo.Url)) {
            Application.OpenURL(m_presentInfo.Url);
        }
    }
    private void OpenRetweetCampaign() {
        if (m_presentInfo == null || !m_presentInfo.IsValid()) {
            return;
        }

        PresentCampaign presentCampaign = masterDataManager.Instance.presentCampaign;
        // The campaign modal opens only if the campaign holds at least one present, and the parent
        // popup is hidden first.
        if (presentCampaign != null && presentCampaign.GetPresentCount() > 0) {
            if (m_parent != null) {
                m_parent.Hide();
            }
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("campaignId", m_presentInfo.Value);
            UIManager.ShowModal("ModalPresentCampaign", data);
        }
    }
    /// <summary>
    /// Setting the parent's IsLock makes every tap handler reading that parent return until
    /// ClaimSuccess or ClaimFail runs.
    /// </summary>
    private void ClaimPresent() {
        // 通信ロック
        m_parent.IsLock = true;
        APIAccessParameter p = PresentInfoList.GetParametersForPresent(m_presentInfo);

        // インジケータをロックには聞かせない
        WindowIndicator w = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
        if (w != null) {
            w.header.LockUpdate = true;
        }

        // The result comes back through the method names passed as strings, ClaimSuccess or
        // ClaimFail on this object.
        APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_PRESENT_INFO_ITEM_RECEIVE, this, "ClaimSuccess", "ClaimFail",
                                p, false);
    }
    private void ClaimSuccess() {
        // IsLock clears first; the header lock is released on the two early returns, but on the
        // path that shows received presents this method does not release it.
        m_parent.IsLock = false;

        // インジケータロック解除
        WindowIndicator w = UIManager.GetWindow("WindowIndicator") as WindowIndicator;

        // お知らせ情報がそもそも取れていない場合は無視
        if (masterDataManager.Instance.presentInfoList == null) {
            if (w != null) {
                w.header.LockUpdate = false;
            }
            return;
        }

        // 受領したものが無い場合は無視
        if (masterDataManager.Instance.presentInfoList.GetReceivedPresentCount() <= 0) {
            if (w != null) {
                w.header.LockUpdate = false;
            }
            return;
        }

        // The parent rebuilds its present list only after ShowReceivedPresents calls back.
        masterDataManager.Instance.presentInfoList.ShowReceivedPresents(
                                                    () => {
                                                        // 成功したら再描画要求
                                                        m_parent.RebuildPresentList();
                                                    }
                                                );
    }
    private void ClaimFail() {
        // A failed claim only releases both locks; the item's display is left as it was.
        m_parent.IsLock = false;

        // インジケータロック解除
        WindowIndicator w = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
        if (w != null) {
            w.header.LockUpdate = false;
        }
    }
    private void OpenInviteCampaign() {

        if (masterDataManager.Instance.isFriendInviteAvailable() && masterDataManager.Instance.isFriendInviteAvailable()) {
            UIManager.ShowModal("PopupInvite", null, null);
        }
    }
    private void OpenInviteComebackCampaign() {

        if (masterDataManager.Instance.isFriendInviteAvailable() && masterDataManager.Instance.isFriendInviteAvailable()) {
            // Opens the same invite popup as OpenInviteCampaign, but with the campaign transition
            // type and comebackInvite set.
            Dictionary<string, object> data = new Dictionary<string, object>{
                {"type", InviteUtil.TransitionParam.CAMPAIGN},
                {"comebackInvite", true},
            };
            UIManager.ShowModal("PopupInvite", data);
        }
    }
}
