/*
 * Shows a history dialog that first requests record info from the server and, once that succeeds,
 * switches to one of five panels: summon, gift and ability card lists, or crystal and mana
 * balances. Initialize sets the title and hides the currency view, then the API call reports back
 * through funcOK or funcFAIL. SwitchHistoryPanel serves both that callback and the tab buttons: it
 * toggles the views, stores the current panel, and then either fills the HistoryScrollView list or
 * writes paid and free counts into labels found by scene name. A failed request hides the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 召喚・プレゼント・アビリティカードの履歴とクリスタル/マナ所持数を表示するダイアログ
/// </summary>
public class HistoryDialogManager : UIWindow
{
    /// <summary>
    /// Current panel; SetCrystalData reads it to choose between crystal and mana values, so it has
    /// to be assigned before that call, as SwitchHistoryPanel does.
    /// </summary>
    private Panel m_panel;
    [SerializeField]
    private GameObject m_crystalView;
    [SerializeField]
    private GameObject m_gachaView;
    [SerializeField]
    private GameObject m_header;
    [SerializeField]
    private GameObject m_notHistoryTxt;
    public bool HistoryDataOk;
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private GameObject m_texture;
    [SerializeField]
    private UILabel m_notice;
    public bool CrystalDataOk = true;
    /// <summary>
    /// Kept after Initialize because it is both the title prefix and the argument of the currency
    /// notice format string.
    /// </summary>
    private string m_title = string.Empty;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // A missing "title" key gives an empty prefix, so the label shows only the localized
        // history title.
        m_title = UIUtil.GetData<string>(data, "title", string.Empty);
        string historyTitle = UIManager.LocalizeKey("HISTORY_TITLE", null);
        m_titleLabel.text = m_title + historyTitle;
        if (m_crystalView != null)
        {
            m_crystalView.SetActive(false);
        }
        // The two strings match the names of funcOK and funcFAIL below, which are the success and
        // failure handlers; renaming either method means changing these strings.
        APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_RECORD_INFO, this, "funcOK", "funcFAIL", null, false);
    }

    /// <summary>
    /// 履歴情報取得成功時
    /// </summary>
    public void funcOK()
    {
        NativeDebug.Log("Buy history data download ok");
        HistoryDataOk = true;
        NativeDebug.Log("STAR/CRYSTAL data ok");
        CrystalDataOk = true;
        // The optional "panel" entry is unboxed straight to int, so it has to be stored as a boxed
        // int; for example 2 opens the CRYSTAL panel. Without data or the key, the summon list is
        // shown.
        if (m_data == null)
        {
            SwitchHistoryPanel(Panel.SUMMON);
        }
        else if (m_data.ContainsKey("panel"))
        {
            SwitchHistoryPanel((Panel)(int)m_data["panel"]);
        }
        else
        {
            SwitchHistoryPanel(Panel.SUMMON);
        }
    }

    /// <summary>
    /// 履歴情報取得失敗時
    /// </summary>
    public void funcFAIL()
    {
        Debug.Log("ERROR gacha history");
        HistoryDataOk = false;
        NativeDebug.Log("ERROR crystal data");
        CrystalDataOk = false;
        Hide();
    }

    public void SwitchHistoryPanel(Panel showPanel)
    {
        m_panel = showPanel;
        // CRYSTAL and MANA share the crystal view; the three list panels share the gacha view and
        // its header.
        bool isCurrencyPanel = m_panel == Panel.CRYSTAL || m_panel == Panel.MANA;
        if (isCurrencyPanel)
        {
            m_crystalView.SetActive(true);
            m_gachaView.SetActive(false);
            m_header.SetActive(false);
        }
        else
        {
            m_crystalView.SetActive(false);
            m_gachaView.SetActive(true);
            m_header.SetActive(true);
        }
        // This hides the empty-history text first, so LoadListItems can show it again for an empty
        // source; swapping the two calls would hide it every time.
        SwitchTabButtons(showPanel);
        if (!isCurrencyPanel)
        {
            LoadListItems(m_panel);
            // The scroll panels are looked up by scene object name after the list is filled.
            SetPanelDepthByParent(GameObject.Find("HistoryScrollPanel").GetComponent<UIPanel>(), 5);
            SetPanelDepthByParent(GameObject.Find("HistoryScrollBase").GetComponent<UIPanel>(), 1);
        }
        else
        {
            SetCrystalData();
        }
    }

    private void SwitchTabButtons(Panel showData)
    {
        if (m_notHistoryTxt != null)
        {
            m_notHistoryTxt.SetActive(false);
        }
    }

    /// <summary>
    /// Only the three list panels load anything here; for any other value the scroll view is left
    /// as it was.
    /// </summary>
    public void LoadListItems(Panel panel)
    {
        HistoryScrollView scrollView = m_gachaView.GetComponent<HistoryScrollView>();
        if (panel == Panel.SUMMON)
        {
            GachaHistoryListItem[] gachaItems = masterDataManager.Instance.gachaData.gachaHistoryListItemsForRare;
            Debug.Log("DATA SIZE " + gachaItems.Length);
            scrollView.LoadListItems(gachaItems);
            if (gachaItems.Length == 0 && m_notHistoryTxt != null)
            {
                m_notHistoryTxt.SetActive(true);
            }
        }
        else if (panel == Panel.GIFT)
        {
            PresentListItem[] presentItems = masterDataManager.Instance.userPresent.presentListItems;
            Debug.Log("DATA SIZE " + presentItems.Length);
            scrollView.LoadListItems(presentItems);
            if (presentItems.Length == 0 && m_notHistoryTxt != null)
            {
                m_notHistoryTxt.SetActive(true);
            }
        }
        else if (panel == Panel.ARTIFACT)
        {
            // The artifact history is requested twice, once to fill the list and once to count it
            // for the empty check.
            scrollView.LoadListItems(Singleton<ArtifactManager>.Instance.GetArtifactGachaHistoryDatas());
            if (Singleton<ArtifactManager>.Instance.GetArtifactGachaHistoryDatas().Count == 0 && m_notHistoryTxt != null)
            {
                m_notHistoryTxt.SetActive(true);
            }
        }
    }

    /// <summary>
    /// クリスタル/マナの有償・無償所持数を表示
    /// </summary>
    private void SetCrystalData()
    {
        PurchaseAssetInfo assetInfo = masterDataManager.Instance.userEtcData.PurchaseAssetInfo;
        // Crystal values are the default and are replaced only for MANA.
        int paidCount = assetInfo.Crystal;
        int freeCount = assetInfo.CrystalFree;
        if (m_panel == Panel.MANA)
        {
            paidCount = assetInfo.Mana;
            freeCount = assetInfo.ManaFree;
        }
        // Any panel other than CRYSTAL gets the mana sprite.
        if (m_panel == Panel.CRYSTAL)
        {
            UIUtil.UISprite_SetSprite(m_texture, "Shop_crystal_003");
        }
        else
        {
            UIUtil.UISprite_SetSprite(m_texture, "mana_large");
        }
        // Total is paid plus free with thousands grouping; for example 1200 paid and 34 free gives
        // "1,234", with "x 1,200" and "x 34" on the two lines below.
        GameObject.Find("CrystalText_2").GetComponent<UILabel>().text = string.Format("{0:#,##0}", paidCount + freeCount);
        GameObject.Find("T_ContentsPay").GetComponent<UILabel>().text = "x " + string.Format("{0:#,##0}", paidCount);
        GameObject.Find("T_ContentsFree").GetComponent<UILabel>().text = "x " + string.Format("{0:#,##0}", freeCount);
        // The localized notice text is used as a format string with the dialog title as its {0}.
        UIUtil.SetText(m_notice, string.Format(UIManager.LocalizeKey("HISTORY_CRYSTALATTENTION", string.Empty), m_title));
    }

    public void ButtonSummon()
    {
        SwitchHistoryPanel(Panel.SUMMON);
    }

    public void ButtonGift()
    {
        SwitchHistoryPanel(Panel.GIFT);
    }

    public void ButtonCrystal()
    {
        SwitchHistoryPanel(Panel.CRYSTAL);
    }

    public void ButtonMana()
    {
        SwitchHistoryPanel(Panel.MANA);
    }

    public void ButtonmArtifact()
    {
        SwitchHistoryPanel(Panel.ARTIFACT);
    }

    public void ButtonClose()
    {
        base.Hide();
    }

    /// <summary>
    /// The "panel" data value is cast to this enum, so these numbers have to stay stable.
    /// </summary>
    public enum Panel : int
    {
        SUMMON = 0,
        GIFT = 1,
        CRYSTAL = 2,
        ARTIFACT = 3,
        MANA = 4,
    }
}
