/*
 * Displays one ability card summon entry: banner, title, price or free marker, a crystal or mana
 * button, and an optional countdown. Initialize and OnUpdateData both pass the data dictionary to
 * SetUp, which reads the entry and its callbacks, computes the price, and picks a layout from
 * topViewType. While a countdown is needed, Update refreshes the remaining time about once a
 * second, and once it reaches zero it calls the list re-request callback. The buy and appear-list
 * taps only forward to callbacks supplied by the owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アビリティカード召喚のリスト項目
/// </summary>
public class ListPartArtifactGachaItem : UICommonWidget
{
    [Header("SIZE M")]
    [SerializeField]
    private GameObject Wrap_M;
    [SerializeField]
    private UITexture Item_M_Banner;
    [SerializeField]
    private UILabel Item_M_TitleText;
    [SerializeField]
    private UILabel Item_M_Price;
    [SerializeField]
    private UILabel Item_M_RemaindTime;
    [SerializeField]
    private ParticleSystem Item_M_particle;
    [Header("Free Object")]
    [SerializeField]
    private GameObject m_freeRibon;
    [SerializeField]
    private GameObject m_freeLabel;

    /// <summary>
    /// When this is null, SetUp stops before any layout and Update does nothing.
    /// </summary>
    private ArtifactGachaData m_afGachaData;
    private Action m_gachaPlayCallBack;
    private Action m_appearListCallBack;
    private Action m_requestListApiCallBack;
    private int m_topViewType;
    private int m_playCount;
    private int m_price;
    private int m_endUnixTime;
    private bool m_isCheckUpdate;
    private bool m_isNeedCountDown;
    /// <summary>
    /// m_delta starts equal to m_interval, so the first eligible Update refreshes the timer at once
    /// instead of after a second.
    /// </summary>
    private float m_interval = 1f;
    private float m_delta = 1f;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetUp(data);
    }

    protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.OnUpdateData(data, cb);
        SetUp(data);
    }

    public override void OnFinal()
    {
        base.OnFinal();
    }

    public override void Hide()
    {
        base.Hide();
    }

    private void SetUp(Dictionary<string, object> data)
    {
        m_afGachaData = UIUtil.GetData<ArtifactGachaData>(data, "afGachaData", null);
        m_gachaPlayCallBack = UIUtil.GetData<Action>(data, "gachaPlayCallBack", null);
        m_appearListCallBack = UIUtil.GetData<Action>(data, "appearListCallBack", null);
        m_requestListApiCallBack = UIUtil.GetData<Action>(data, "requestListApiCallBack", null);
        // The default of 1 selects the S layout, which only logs an error, so callers have to pass
        // 2 or 3 for visible content.
        m_topViewType = UIUtil.GetData<int>(data, "topViewType", 1);
        m_isCheckUpdate = UIUtil.GetData<bool>(data, "isCheckUpdate", true);
        if (m_afGachaData == null)
        {
            Debug.LogError(" m_afGachaData is null ");
            return;
        }
        // Evaluated once per SetUp; Update and SetUpCommon rely on this cached flag.
        m_isNeedCountDown = m_afGachaData.IsNeedCountDown();
        // Counts has to have at least one entry. The price is the first count times the unit
        // price; for example a count of 10 at 300 gives 3000, and any FreeCount above 0 makes it
        // 0, which shows the free marker.
        m_playCount = m_afGachaData.Counts[0];
        m_price = m_playCount * m_afGachaData.Price;
        if (m_afGachaData.FreeCount > 0)
        {
            m_price = 0;
        }
        switch (m_topViewType)
        {
            case 1:
                SetUp_S();
                break;
            case 2:
                SetUp_M();
                break;
            case 3:
                SetUp_L();
                break;
            default:
                Debug.LogError("TopViewType が不正です");
                break;
        }
    }

    private void SetUp_S()
    {
        Debug.LogError("Sサイズ非対応");
    }

    private void SetUp_M()
    {
        // Only the M layout activates Wrap_M; the L layout writes to the same M fields without
        // activating it.
        Wrap_M.SetActive(true);
        Singleton<BannerManager>.Instance.StartDownloadBannerEx(1, m_afGachaData.ThemeId, m_afGachaData.Version, OnBannerDownloaded);
        // The M layout passes the title through ReplaceLine again, which the L layout does not.
        Item_M_TitleText.text = UIUtil.ReplaceLine(GetTitleText());
        SetUpCommon();
    }

    private void SetUp_L()
    {
        Singleton<BannerManager>.Instance.StartDownloadBannerEx(1, m_afGachaData.ThemeId, m_afGachaData.Version, OnBannerDownloaded);
        Item_M_TitleText.text = GetTitleText();
        SetUpCommon();
    }

    /// <summary>
    /// バナーのダウンロード完了時
    /// </summary>
    private void OnBannerDownloaded(string filepath)
    {
        // Runs when the banner download finishes; if the texture fails to load or the banner field
        // is unset, the banner is left as it was.
        Texture texture = AssetManager.LoadTexture(filepath, 1, 1, TextureFormat.RGBA4444, false, false);
        if (texture != null && Item_M_Banner != null)
        {
            Item_M_Banner.mainTexture = texture;
        }
    }

    /// <summary>
    /// 価格・ボタン・残り時間・エフェクトの表示
    /// </summary>
    private void SetUpCommon()
    {
        // A price of 0 shows the free ribbon and label; the price label appears only for a
        // positive price.
        UIUtil.SetActive(m_freeRibon, m_price == 0);
        UIUtil.SetActive(m_freeLabel, m_price == 0);
        UIUtil.SetActive(Item_M_Price, m_price > 0);
        if (m_price > 0)
        {
            Item_M_Price.text = UIUtil.Format("{0:n0}", new object[] { m_price });
        }
        // Buttons are searched under Wrap_M for both M and L layouts.
        SetActive_Button(Wrap_M);
        if (m_isNeedCountDown)
        {
            Item_M_RemaindTime.gameObject.SetActive(true);
            // The remaining time is filled in right away so it is not blank until the next Update
            // tick.
            UpdateTimers();
        }
        else
        {
            Item_M_RemaindTime.gameObject.SetActive(false);
        }
        if (Item_M_particle != null)
        {
            Item_M_particle.gameObject.SetActive(true);
            Item_M_particle.Play();
        }
    }

    /// <summary>
    /// 価格種別に合わせてクリスタル/マナのボタンを切り替える
    /// </summary>
    private void SetActive_Button(GameObject wrap)
    {
        Transform crystalButton = wrap.transform.FindChild("top/btn_crystal");
        Transform manaButton = wrap.transform.FindChild("top/btn_mana");
        bool showCrystal = false;
        bool showMana = false;
        // PriceType 1 shows the crystal button and 2 shows the mana button; any other value hides
        // both.
        switch (m_afGachaData.PriceType)
        {
            case 1:
                showCrystal = true;
                break;
            case 2:
                showMana = true;
                break;
            default:
                break;
        }
        if (crystalButton != null)
        {
            crystalButton.gameObject.SetActive(showCrystal);
        }
        if (manaButton != null)
        {
            manaButton.gameObject.SetActive(showMana);
        }
    }

    private string GetTitleText()
    {
        string title = string.Empty;
        // The crystal title comes from a localized key and the mana title from the entry name; an
        // unknown PriceType returns an empty title.
        switch (m_afGachaData.PriceType)
        {
            case 1:
                title = UIManager.LocalizeKey("ARTIFACT_GACHA_ITEM_TITLE_CRYSTAL", string.Empty);
                break;
            case 2:
                title = UIUtil.ReplaceLine(m_afGachaData.Name);
                break;
            default:
                Debug.LogError("PriceType が不正です");
                break;
        }
        return title;
    }

    private void UpdateTimers()
    {
        Item_M_RemaindTime.text = UIUtil.GetTimeStringDigital(m_afGachaData.GetRemainingSecUntilEnd());
    }

    public void OnTapBuyButton()
    {
        if (m_gachaPlayCallBack != null)
        {
            m_gachaPlayCallBack();
        }
    }

    public void OnTapAppearListButton()
    {
        if (m_appearListCallBack != null)
        {
            m_appearListCallBack();
        }
    }

    private void Update()
    {
        if (!m_isCheckUpdate)
        {
            return;
        }
        if (m_afGachaData == null)
        {
            return;
        }
        if (!m_isNeedCountDown)
        {
            return;
        }
        // Frame time accumulates until one interval, one second, has passed; the accumulator then
        // resets to zero, dropping any excess.
        m_delta += Time.deltaTime;
        if (m_delta >= m_interval)
        {
            m_delta = 0f;
            UpdateTimers();
            CheckListUpdate();
        }
    }

    /// <summary>
    /// 期限切れになったらリストの再取得を依頼する
    /// </summary>
    private void CheckListUpdate()
    {
        // Once time has run out, this fires on every one-second tick, not just once, until the
        // owner replaces the data or turns off the countdown.
        if (m_isNeedCountDown && m_afGachaData.GetRemainingSecUntilEnd() <= 0 && m_requestListApiCallBack != null)
        {
            m_requestListApiCallBack();
        }
    }
}
