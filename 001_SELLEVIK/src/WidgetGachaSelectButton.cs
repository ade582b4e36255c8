/*
 * Drives one button in the gacha selection list. Initialize reads the gacha id, the push callback
 * and optional flags from the data, and hides the archive, badge, New and price-button objects. It
 * then fills either the archive layout or, when the id exists in gachaLists, runs the badge,
 * background, ribbon, balloon, free-count, button, title and description setters in that order.
 * SetRibbon must run before SetBalloon, because SetBalloon uses the ribbon's active state to
 * decide the balloon and the standard title. Update refreshes a remaining-time label about once a
 * second until a stop condition is met, and OnPush hides the New markers and passes the gacha id
 * to the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ガチャ召喚一覧のボタンウィジェット.
/// </summary>
public class WidgetGachaSelectButton : UICommonWidget
{
    /// <summary>
    /// カウントダウン更新間隔.
    /// </summary>
    private const float UPDATE_INTERVAL = 1f;

    // 操作関連のフィールド---------------.

    /// <summary>
    /// ボタンが押された時の処理.
    /// </summary>
    private Action<int> m_pushAction;

    // 演出関連のフィールド---------------.
    //カウントダウン表示物
    [SerializeField] private GameObject m_remainingTimeObject;
    /// <summary>
    /// The remaining-time label may carry TweenColor and TweenScale components, which Update
    /// switches on when the end is near.
    /// </summary>
    [SerializeField] private UILabel m_remainingTimeLabel;

    // UI用のフィールド-------------------.
    [SerializeField] private UISprite m_BGSprite;
    /// <summary>
    /// These two sprite references can be replaced in Initialize by children found under a BG_Set
    /// object.
    /// </summary>
    [SerializeField] private UISprite m_BGFrameSprite;

    // ガチャのバッジ関連.
    [SerializeField] private GameObject m_gachaBadge;
    /// <summary>
    /// Text of the affordable-draw count, written by SetBadge and cleared whenever the badge hides.
    /// </summary>
    [SerializeField] private UILabel m_sgachaAmount;
	
	// ガチャの初めて枠.
	[SerializeField] private GameObject m_standardTitleObject;
	[SerializeField] private GameObject m_ribbonObject;
	[SerializeField] private UILabel m_ribbonLabel;

	// ガチャの吹き出し関連.
	[SerializeField] private GameObject m_balloonObject;
	[SerializeField] private List<UILabel> m_balloonLabelList;
	[SerializeField] private GameObject m_balloonNormalSet;
    [SerializeField] private GameObject m_balloonIconSet;
	[SerializeField] private UITexture m_balloonIconTexture;

	// 最後の記載.
	[SerializeField] private GameObject m_lastNumObject;
	[SerializeField] private UILabel m_lastNumLabel;

	// ガチャのナビゲートテキスト関連.
	[SerializeField] private List<UILabel> m_gachaNavigateList;
	[SerializeField] private List<UILabel> m_gachaTitleList;
	[SerializeField] private List<UILabel> m_gachaDescriptionList;
	[SerializeField] private UILabel m_gachaWeaponIconText;

	// ガチャのバナーテクスチャ.
	[SerializeField] private UITexture m_bannerTexture;

	// ボタンテクスチャ.
	[SerializeField] private UITexture m_TicketTexture;

	// ボタンタイプ設定関連.
	[SerializeField] private GameObject m_BGArchive;

	/// <summary>
	/// Initialize hides all five price buttons. SetButton then turns on one of them, chosen in this
	/// order: the weapon setting, ticket type, normal or normal-free type, PriceType 2, and
	/// otherwise crystal.
	/// </summary>
	[SerializeField] private GameObject m_weaponButton;
    [SerializeField] private GameObject m_crystalButton;
    [SerializeField] private GameObject m_30000ManaButton;
    [SerializeField] private GameObject m_3000ManaButton;
	[SerializeField] private GameObject m_ticketButton;

    //アーカイブガチャ用オブジェクト.
    [SerializeField] private GameObject m_archiveButton;
    [SerializeField] private GameObject m_archiveTitleText;
    /// <summary>
    /// m_newPopObj shows while the archive tutorial pref is 0; m_AddNewObj shows only after that
    /// and only for IsAddNew. OnPush hides both.
    /// </summary>
    [SerializeField] private GameObject m_newPopObj;            //New!ポップ
    [SerializeField] private GameObject m_AddNewObj;            //New!ポップ

    // 内部変数---------------------------.

    /// <summary>
    /// ガチャのインデックス.
    /// </summary>
    private int m_gachaId;

    /// <summary>
    /// カウントダウン用変数
    /// </summary>
    private float m_delta = 1.0f;

    /// <summary>
    /// カウントダウン更新フラグ
    /// </summary>
    private bool m_needCountDown = true;

    /// <summary>
    /// アーカイブ専用ガチャかどうか
    /// </summary>
    private bool m_isArchive;

    /// <summary>
    /// ボタン押下時の挙動.
    /// </summary>
    public void OnPush()
    {
        // The New markers are hidden before the callback runs, so the button no longer shows them
        // after a press.
        UIUtil.SetActive(this.m_AddNewObj, false);
        UIUtil.SetActive(this.m_newPopObj, false);

        if (this.m_pushAction != null)
        {
            this.m_pushAction(m_gachaId);
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        // Resets the countdown so a repeated Initialize restarts it. Starting m_delta at 1 makes
        // the first Update refresh the label at once instead of a second later.
        m_delta = 1.0f;
        m_needCountDown = true;
        // Only the key's presence matters and its value is ignored, so an "IsArchive" entry
        // holding false still selects the archive layout.
        m_isArchive = data.ContainsKey("IsArchive");    //データ自体が存在していればフラグを立てる

        // A missing "GachaIndex" gives id 0. "PushAction" has no default: it must be present and
        // be an Action<int>, because the indexer and the cast fail otherwise.
        this.m_gachaId = UIUtil.GetData<int>(data, "GachaIndex", 0);
        this.m_pushAction = (Action<int>)data["PushAction"];

		// すでに画像がセットされている場合は、二重でセットしない.
		if (masterDataManager.Instance.gachaData.gachaEventData.ContainsKey(this.m_gachaId) &&
            m_bannerTexture != null && m_bannerTexture.mainTexture == null &&
            !string.IsNullOrEmpty(masterDataManager.Instance.gachaData.gachaEventData[this.m_gachaId].bannerPath))
		{
			Texture bannerTexture = null;
			// The banner loads only when the event has a banner path and the texture is still
			// empty, so a repeated Initialize keeps the first banner; a failed load leaves
			// mainTexture null.
			bannerTexture = AssetManager.LoadTexture(masterDataManager.Instance.gachaData.gachaEventData[this.m_gachaId].bannerPath,1, 1, TextureFormat.RGBA4444);
			if(bannerTexture != null)
			{
				m_bannerTexture.mainTexture = bannerTexture;
			}
		}

        // Depending on the prefab layout, the background sprites sit under BG_Set at one of three
        // paths, and the first match wins. If none matches, the serialized references are kept.
        Transform bgSetTransform = this.transform.FindChild("BG_Set");
        if(bgSetTransform == null) {
            bgSetTransform = this.transform.FindChild("box_30000/BG_Set");
        }
        if(bgSetTransform == null) {
            bgSetTransform = this.transform.FindChild("box_Crystal/BG_Set");
        }
        if(bgSetTransform != null) {
            // The results of FindChild are dereferenced directly, so any BG_Set that is found must
            // contain both a Rock and a Rock_Frame child.
            m_BGSprite = bgSetTransform.FindChild("Rock").GetComponent<UISprite>();
            m_BGFrameSprite = bgSetTransform.FindChild("Rock_Frame").GetComponent<UISprite>();
        }

        GachaData pData = masterDataManager.Instance.gachaData;

        // Every optional object starts hidden so that state from a previous Initialize does not
        // linger; the setters below turn on only what applies.
        UIUtil.SetActive( m_AddNewObj,   false );
        UIUtil.SetActive( m_newPopObj,   false );
        UIUtil.SetActive( m_BGArchive,   false );
        UIUtil.SetActive(m_archiveTitleText, false);
        UIUtil.SetActive(m_gachaBadge,       false);
        UIUtil.SetActive(m_archiveButton,    false);

        if (m_ticketButton != null){ m_ticketButton.SetActive( false ); }
        if (m_3000ManaButton != null) { m_3000ManaButton.SetActive( false ); }
        if (m_30000ManaButton != null) { m_30000ManaButton.SetActive( false ); }
        if (m_crystalButton != null) { m_crystalButton.SetActive( false ); }
        UIUtil.SetActive(m_weaponButton, false);

        //アーカイブの場合
        if (m_isArchive && pData != null && pData.ArchiveTopInfo != null)
        {
            SetArchive(pData.ArchiveTopInfo);
        }
        //アーカイブでない
        else if (pData != null && pData.gachaLists.ContainsKey(this.m_gachaId))
        {
            // ガチャのバッジ有無を切り替え.
            SetBadge(pData);

            // Order matters below: SetRibbon runs before SetBalloon, which considers a balloon
            // only when the ribbon stayed hidden and then settles which title object shows.
            SetFrameBG(pData);

            // リボン表示の切り替え.
            SetRibbon(pData);

            // 吹き出し表示の切り替え.
            SetBalloon(pData);

            // 無料10連最後の表記.
            SetFreeSpecialLabel(pData);

            SetButton(pData);

            SetTitleText(pData);

            SetDescriptionText(pData);

            // The weapon icon caption is set on every normal button, whether or not the weapon
            // button ends up active.
            UIUtil.SetText(m_gachaWeaponIconText, UIManager.LocalizeKey("WIDGET_GACHA_SELECT_WEAPON_TEXT"));
        }
    }

    /// <summary>
    /// カウントダウン処理
    /// </summary>
    private void Update()
    {
        // The countdown stays active until the data or labels are missing, the end is negative, or
        // it reaches the disable threshold. After that, Update does nothing until Initialize
        // resets it.
        if (m_needCountDown)
        {
            GachaData pData = masterDataManager.Instance.gachaData;
            if (pData == null ||
                pData.gachaLists.ContainsKey(this.m_gachaId) == false ||
                m_remainingTimeObject == null ||
                m_remainingTimeLabel == null)
            {
                // Missing gacha data or missing timer objects hide the timer and stop further
                // checks.
                UIUtil.SetActive(m_remainingTimeObject, false);
                m_needCountDown = false;
                return;
            }

            // Frame time builds up so the label is recomputed about once per second; resetting to
            // 0 drops any time beyond the second.
            m_delta += UnityEngine.Time.deltaTime;

            if (m_delta >= 1.0f)
            {
                m_delta = 0.0f;
                // EndDateTime is stored as a numeric string and parsed on every tick; int.Parse
                // throws if it is not numeric. UIUtil.GetRemainingTime turns it into the value
                // compared against the Seconds thresholds below.
                int EndTime = UIUtil.GetRemainingTime(int.Parse(pData.gachaLists[this.m_gachaId].EndDateTime));

                // A negative result is shown once, and then the countdown freezes.
                if (EndTime < 0)
                {
                    UIUtil.SetActive(m_remainingTimeObject, true);

                    string timeStr = UIUtil.GetTimeStringDigital(EndTime);
                    UIUtil.SetText(m_remainingTimeLabel, timeStr);

                    m_needCountDown = false;
                }
                //終了時間が異常等で叩けば叩くほどマイナスが上がっていく時間だったら非表示にして止める
                else if (IsInfinityEnd(EndTime))
                {
                    // A value at or above GachaRemainingDisableSeconds hides the timer and stops
                    // the countdown; for example, with a threshold of 1000, an EndTime of 1200 is
                    // hidden while 300 keeps ticking.
                    UIUtil.SetActive(m_remainingTimeObject, false);
                    m_needCountDown = false;
                }
                else        //ギリギリセーフ
                {
                    // Normal case: show the time and keep counting.
                    UIUtil.SetActive(m_remainingTimeObject, true);

                    string timeStr = UIUtil.GetTimeStringDigital(EndTime);
                    UIUtil.SetText(m_remainingTimeLabel, timeStr);
                }

                // The blink tweens are enabled while EndTime is at or below
                // GachaRemainingBlinkSeconds. For example, with a threshold of 300, a value of 120
                // enables both and 600 disables them. This also runs on the tick that stops the
                // countdown, so the last blink state stays. A label without these components skips
                // blinking.
                TweenColor tweenColor = m_remainingTimeLabel.GetComponent<TweenColor>();
                TweenScale tweenScale = m_remainingTimeLabel.GetComponent<TweenScale>();

                //期限が迫っている場合（masterdefで管理）
                if (EndTime <= masterDataManager.Instance.gachaData.GachaRemainingBlinkSeconds)
                {
                    if (tweenColor != null)
                    {
                        tweenColor.enabled = true;
                    }
                    if (tweenScale != null)
                    {
                        tweenScale.enabled = true;
                    }
                }
                else
                {
                    if (tweenColor != null)
                    {
                        tweenColor.enabled = false;
                    }
                    if (tweenScale != null)
                    {
                        tweenScale.enabled = false;
                    }
                }
            }
        }
    }

    //カウントの終了時間が[GachaRemainingDisableSeconds]以下なら
    //異常な時間なので非表示で処理しなかったことにします
    private static bool IsInfinityEnd(int periodSec)
    {
        // The boundary counts as abnormal: a period equal to the threshold returns true.
        if (masterDataManager.Instance.gachaData.GachaRemainingDisableSeconds <= periodSec)
        {
            return true;
        }

        return false;
    }

    //アーカイブ情報をセットする
    private void SetArchive(ArchiveTopInfo _info)
    {
        // Replaces the normal frame: the title text takes the description with ReplaceLine
        // applied, the rock background sprites are hidden and the archive background is shown.
        UIUtil.SetActive(m_archiveTitleText, true);
        UIUtil.UILabel_SetText(m_archiveTitleText, UIUtil.ReplaceLine(_info.Description));

        if (m_BGSprite != null)
        {
            UIUtil.SetActive(m_BGSprite.gameObject, false);
        }

        if (m_BGFrameSprite != null)
        {
            UIUtil.SetActive(m_BGFrameSprite.gameObject, false);
        }

        UIUtil.SetActive(m_BGArchive.gameObject, true);

        if (m_bannerTexture != null && 
            m_bannerTexture.mainTexture == null  &&
            !string.IsNullOrEmpty(_info.BannerPath))
        {
            Texture bannerTexture = null;
            // The same one-time banner load as in Initialize, using the archive's own banner path.
            bannerTexture = AssetManager.LoadTexture(_info.BannerPath, 1, 1, TextureFormat.RGBA4444);

            if (bannerTexture != null)
            {
                m_bannerTexture.mainTexture = bannerTexture;
            }
        }

        //アーカイブボタン
        UIUtil.SetActive(m_archiveButton, true);

        if (m_archiveButton != null)
        {
            // The label under the archive button is found by the child name Crystal_text; if that
            // child is absent, the button keeps its existing text.
            var textTransform = m_archiveButton.transform.FindChild("Crystal_text");
            if(textTransform != null)
            {
                UIUtil.UILabel_SetText(textTransform.gameObject, UIManager.LocalizeKey("GACHA_TOP_ARCHIVE_BTN"));
            }
        }

        // While the ARCHIVE_GACHA_TUTORIAL pref reads 0, the New pop shows and the IsAddNew marker
        // is skipped, so the two markers never show together.
        if (ElestPrefs.GetInt("ARCHIVE_GACHA_TUTORIAL") == 0)
        {
            UIUtil.SetActive( m_newPopObj, true );
            return;
        }

        if(_info.IsAddNew)
        {
            UIUtil.SetActive( m_AddNewObj, true );
        }
    }

    /// <summary>
    /// 背景の枠切り替え
    /// </summary>
    /// <param name="pData">UIデータ</param>
    private void SetFrameBG(GachaData pData)
    {
        if (pData == null)
        {
            return;
        }

        if (this.m_BGSprite != null)
        {
            // Body and frame colors come from the same per-gacha enum value, through two separate
            // tables; values without a case give white.
            this.m_BGSprite.color = GetBGColor(pData.GetGachaWidgetBGColor(this.m_gachaId));
        }

        if (this.m_BGFrameSprite != null)
        {
            this.m_BGFrameSprite.color = GetBGFrameColor(pData.GetGachaWidgetBGColor(this.m_gachaId));
        }
    }

    /// <summary>
    /// リボンの表示切替.
    /// </summary>
    /// <param name="pData">UIデータ</param>
    private void SetRibbon(GachaData pData)
    {
        if (pData == null)
        {
            return;
        }

        if (this.m_ribbonObject != null && this.m_standardTitleObject != null)
        {
            // Only normal or normal-free gachas with a positive Free count and no price get the
            // free-trial ribbon, which hides the standard title; for example, Free 1 with Price 0
            // shows it, while Free 1 with Price 100 does not. Nothing here turns the ribbon off;
            // SetBalloon handles that.
            if (pData.gachaLists[this.m_gachaId].GachaType == GachaData.GachaCategory.Nomal ||
                pData.gachaLists[this.m_gachaId].GachaType == GachaData.GachaCategory.NormalFree)
            {
                if (pData.gachaLists[this.m_gachaId].Free > 0 && pData.gachaLists[this.m_gachaId].Price <= 0)
                {
                    this.m_ribbonObject.SetActive(true);
                    this.m_ribbonLabel.text = UIManager.LocalizeKey("GACHA_FREE_TRIAL");
                    this.m_standardTitleObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 無料10連最後の表示切替.
    /// </summary>
    /// <param name="pData">UIデータ</param>
    private void SetFreeSpecialLabel(GachaData pData)
    {
        if (pData == null)
        {
            return;
        }

        if (m_lastNumObject != null)
        {
            // A positive FreeSpecial shows the count through the localized text, with an inline
            // fallback; for example, 3 is formatted into it. Zero or less hides the object.
            if (pData.gachaLists[this.m_gachaId].FreeSpecial > 0)
            {
                m_lastNumObject.SetActive(true);
                if (m_lastNumLabel != null)
                {
                    m_lastNumLabel.text = UIUtil.Format(UIManager.LocalizeKey("ANNIVERSARY_FREE_GACHA_REMAINING_NUM", "残り無料10連召喚回数：{0}回"), pData.gachaLists[this.m_gachaId].FreeSpecial);
                }
            }
            else
            {
                m_lastNumObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// タイトルテキストの変更.
    /// </summary>
    /// <param name="pData">UIデータ</param>
    private void SetTitleText(GachaData pData)
    {
        if (pData == null)
        {
            return;
        }

		// 改行処理.
		string title = pData.gachaLists[this.m_gachaId].GachaTitle;
		// With any "Size_L" key, literal backslash-n sequences in the title become real line
		// breaks; otherwise they are removed, so a stored "Summon\nFes" becomes two lines or
		// "SummonFes".
		if (m_data.ContainsKey("Size_L"))
		{
			title = pData.gachaLists[this.m_gachaId].GachaTitle.Replace("\\n", "\n");
		}
		else
		{
			title = pData.gachaLists[this.m_gachaId].GachaTitle.Replace("\\n", string.Empty);
		}
        
		// Every title label gets the same text, and null entries are skipped.
		if (m_gachaTitleList != null && m_gachaTitleList.Count > 0)
		{
			foreach (UILabel label in this.m_gachaTitleList)
			{
				if (label != null)
				{
					label.text = title;
				}
			}
		}
    }

    /// <summary>
    /// 説明欄テキストの変更.
    /// </summary>
    /// <param name="pData">UIデータ</param>
    private void SetDescriptionText(GachaData pData)
    {
        if (pData == null)
        {
            return;
        }

        // 改行処理.
        string naviText = pData.gachaLists[this.m_gachaId].GachaDescription;
        // Same line-break rule as the title: it depends only on whether "Size_L" is present in the
        // data.
        if (m_data.ContainsKey("Size_L"))
        {
            naviText = pData.gachaLists[this.m_gachaId].GachaDescription.Replace("\\n", "\n");
        }
        else
        {
            naviText = pData.gachaLists[this.m_gachaId].GachaDescription.Replace("\\n", string.Empty);
        }
        SetDiscriptionLabel(naviText);
    }

    private void SetDiscriptionLabel(string _text)
    {
        // Every description label receives the same text, and null entries are skipped.
        if (m_gachaDescriptionList != null && m_gachaDescriptionList.Count > 0)
        {
            foreach (UILabel label in this.m_gachaDescriptionList)
            {
                if (label != null)
                {
                    label.text = _text;
                }
            }
        }
    }

    /// <summary>
    /// 吹き出しの表示切替.
    /// </summary>
    /// <param name="pData">UIデータ</param>
    private void SetBalloon(GachaData pData)
    {
        if (pData == null)
        {
            return;
        }

        // The balloon is reconsidered only when the ribbon stayed inactive; with the ribbon on,
        // the balloon keeps its current state and only the title resolution at the end applies.
        if (this.m_balloonObject != null && this.m_ribbonObject != null && !this.m_ribbonObject.activeSelf)
        {
            string durationText = pData.gachaLists[this.m_gachaId].fixCampaignTextTop;

            // キャンペーンの残り時間が0ならこちらも表示しない.
            bool isCampaignTimeOver = pData.gachaLists[this.m_gachaId].campaignRemainingSecond < (int) (Time.time - pData.gachaDataGetTime);

            // campaignRemainingSecond is measured from when the gacha data was fetched
            // (gachaDataGetTime, on the Time.time clock). The campaign text is dropped once more
            // seconds than that have passed; for example, 600 remaining with 700 elapsed drops it.
            string campaignText = isCampaignTimeOver ? string.Empty : pData.gachaLists[this.m_gachaId].campaignTextTop;
            string tutorialText = null;

            // Text priority, first match wins: free special counter, then duration and campaign
            // joined, duration alone, campaign alone, step-up description, and movie replay count.
            if (pData.gachaLists[m_gachaId].FreeSpecialMax > 0)
            {
                // The counter shown is max minus remaining plus one; for example, FreeSpecialMax
                // 10 with FreeSpecial 7 gives 4 of 10.
                tutorialText = UIUtil.Format(UIManager.LocalizeKey("ANNIVERSARY_FREE_GACHA_DAY_COUNT"),
                                                pData.gachaLists[this.m_gachaId].FreeSpecialMax - pData.gachaLists[this.m_gachaId].FreeSpecial + 1,
                                                pData.gachaLists[this.m_gachaId].FreeSpecialMax);
            }
            else if (durationText.Length > 0 && campaignText.Length > 0)
            {
                tutorialText = UIUtil.Format(UIManager.LocalizeKey("GACHA_SELECT_BALLOON_CONNECT"),
                                                                   durationText, campaignText);
            }
            else if (durationText.Length > 0)
            {
                tutorialText = durationText;
            }
            else if (campaignText.Length > 0)
            {
                tutorialText = campaignText;
            }
            else if (pData.gachaLists[this.m_gachaId].IsSetting(GachaList.GachaSettings.IS_STEPUP_GACHA))
            {
                tutorialText = pData.gachaLists[this.m_gachaId].GachaDescription;
            }
            else if (pData.gachaLists[this.m_gachaId].IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA))
            {
                tutorialText = UIUtil.Format(UIManager.LocalizeKey("MOVIE_GACHA_BALLON"), pData.gachaLists[this.m_gachaId].ReplayGachaCount);
            }

            // A null or empty choice hides the balloon.
            if (tutorialText != null && 0 < tutorialText.Length)
            {
                this.m_balloonObject.SetActive(true);

                foreach (UILabel label in this.m_balloonLabelList)
                {
                    if (label == null)
                    {
                        continue;
                    }

                    label.text = tutorialText;
                }
            }
            else
            {
                this.m_balloonObject.SetActive(false);
            }

            // The icon setting switches between the two balloon variants. The icon texture is
            // assigned only while it is still empty, so it loads once.
            if (pData.GetGachaWidgetBalloonIcon(this.m_gachaId) == GachaData.GachaWidgetBalloonIcon.None)
            {
                this.m_balloonNormalSet.SetActive(true);
                this.m_balloonIconSet.SetActive(false);
            }
            else
            {
                this.m_balloonIconSet.SetActive(true);
                this.m_balloonNormalSet.SetActive(false);

                if (m_balloonIconTexture.mainTexture == null)
                {
                    AssetManager.SetGeneralIcon("CMIcon_001", m_balloonIconTexture);
                }
            }
        }

        // Title resolution: if the ribbon or balloon is showing, the standard title hides;
        // otherwise it shows and the ribbon is forced off. Because && binds tighter than ||, each
        // object is null-checked before its own activeSelf.
        if (this.m_ribbonObject != null && this.m_ribbonObject.activeSelf ||
            this.m_balloonObject != null && this.m_balloonObject.activeSelf)
        {
            this.m_standardTitleObject.SetActive(false);
        }
        else
        {
            this.m_standardTitleObject.SetActive(true);
            this.m_ribbonObject.SetActive(false);
        }
    }

    /// <summary>
    /// ガチャの召喚回数に応じて、バッジ表示の有無を切り替え.
    /// </summary>
    /// <param name="pData">UIデータ</param>
    private void SetBadge(GachaData pData)
    {
        if (pData == null)
        {
            return;
        }

        // The badge shows how many draws the player can afford, capped for display at 99.
        int viewNum = 99;
        int price = pData.gachaLists[this.m_gachaId].Price;
        int gamemoney = masterDataManager.Instance.userDataInfo.Gamemoney;
        int starpiece = masterDataManager.Instance.userDataInfo.StarPiece;

        int count = gamemoney;
        int amount = 0;

        // Ticket gachas count the items whose id is stored in PriceType, however many one draw
        // costs. PriceType 1 divides StarPiece by price, and anything else divides Gamemoney by
        // price, using integer division; for example, 7500 at price 3000 gives 2.
        if (0 < price)
        {
            if (pData.gachaLists[this.m_gachaId].GachaType == GachaData.GachaCategory.Ticket)
            {
                amount = masterDataManager.Instance.userDataInfo.GetItemCount(pData.gachaLists[this.m_gachaId].PriceType);
            }
            else if (pData.gachaLists[this.m_gachaId].PriceType == 1)
            {
                amount = starpiece / price;
            }
            else
            {
                amount = count / price;
            }
        }

        // Free entries (price 0 or less), unaffordable ones and step-up gachas hide the badge and
        // clear its text.
        if (amount <= 0 || pData.gachaLists[this.m_gachaId].IsSetting(GachaList.GachaSettings.IS_STEPUP_GACHA))
        {
            m_gachaBadge.SetActive(false);
            m_sgachaAmount.text = string.Empty;
        }
        else if (viewNum < amount)
        {
            m_gachaBadge.SetActive(true);
            m_sgachaAmount.text = viewNum + "+";
        }
        else
        {
            m_gachaBadge.SetActive(true);
            m_sgachaAmount.text = amount.ToString();
        }
    }

    private void SetButton(GachaData pData)
    {
		// The list is read from masterDataManager rather than pData, so the button choice is made
		// before the null check further down.
		GachaList currentData = masterDataManager.Instance.gachaData.gachaLists[this.m_gachaId];
		if (currentData.IsSetting(GachaList.GachaSettings.IS_WEAPON_GACHA))
		{
			UIUtil.SetActive(m_weaponButton, true);
		}
        else if (currentData.GachaType == GachaData.GachaCategory.Ticket)
        {
            if (m_ticketButton != null)
            {
                m_ticketButton.SetActive(true);
            }
			// チケット画像登録.
			if (m_TicketTexture != null)
			{
				// The ticket image is looked up with PriceType, the same value used as the item id
				// for the ticket count.
				AssetManager.SetItemTexture(currentData.PriceType, m_TicketTexture);
			}
        }
        else if (currentData.GachaType == GachaData.GachaCategory.Nomal ||
                currentData.GachaType == GachaData.GachaCategory.NormalFree)
        {
            if (m_3000ManaButton != null)
            {
                m_3000ManaButton.SetActive(true);
            }
        }
        else if ( currentData.PriceType == 2 )
        {
            if (m_30000ManaButton != null)
            {
                m_30000ManaButton.SetActive(true);
            }
        }
        else
        {
            if (m_crystalButton != null)
            {
                m_crystalButton.SetActive(true);
            }
        }

        if (pData == null)
        {
            return;
        }

        // 改行処理.
        string naviText = pData.gachaLists[this.m_gachaId].GachaNavigate.Replace("\\n", "\n");

        // ガチャのナビゲートテキストの変更.
        if (this.m_gachaNavigateList != null && this.m_gachaNavigateList.Count > 0)
        {
            // The navigation text always keeps its line breaks, unlike the title and description,
            // which depend on Size_L.
            foreach (UILabel label in this.m_gachaNavigateList)
            {
                if (label != null)
                {
                    label.text = naviText;
                }
            }
        }
    }

    /// <summary>
    /// ガチャバナーの背景色取得関数.
    /// </summary>
    /// <param name="gachaViewType">GachaData.GachaWidgetBGColor</param>
    /// <returns>フレームの背景色</returns>
    private Color GetBGColor(GachaData.GachaWidgetBGColor gachaViewType)
    {
        // Values without a case, including any new enum value, return white.
        Color BGColor = Color.white;

        switch (gachaViewType)
        {
            case GachaData.GachaWidgetBGColor.Red:
                BGColor = new Color(0.67f, 0.28f, 0.28f);
                break;
            case GachaData.GachaWidgetBGColor.Blue:
                BGColor = new Color(0.27f, 0.49f, 0.71f);
                break;
            case GachaData.GachaWidgetBGColor.Green:
                BGColor = new Color(0.24f, 0.56f, 0.28f);
                break;
            case GachaData.GachaWidgetBGColor.Brown:
                BGColor = new Color(0.62f, 0.41f, 0.18f);
                break;
            case GachaData.GachaWidgetBGColor.Archive:
                BGColor = new Color(0.67f, 0.28f, 0.71f);
                break;
        }

        return BGColor;
    }

    /// <summary>
    /// Same mapping as GetBGColor with a lighter tint per color; for example, the Red frame is
    /// 0.79/0.44/0.44 against a body of 0.67/0.28/0.28.
    /// </summary>
    private Color GetBGFrameColor(GachaData.GachaWidgetBGColor gachaViewType)
    {
        Color BGColor = Color.white;

        switch (gachaViewType)
        {
            case GachaData.GachaWidgetBGColor.Red:
                BGColor = new Color(0.79f, 0.44f, 0.44f);
                break;
            case GachaData.GachaWidgetBGColor.Blue:
                BGColor = new Color(0.45f, 0.64f, 0.82f);
                break;
            case GachaData.GachaWidgetBGColor.Green:
                BGColor = new Color(0.42f, 0.70f, 0.38f);
                break;
            case GachaData.GachaWidgetBGColor.Brown:
                BGColor = new Color(0.70f, 0.51f, 0.30f);
                break;
            case GachaData.GachaWidgetBGColor.Archive:
                BGColor = new Color(0.79f, 0.44f, 0.82f);
                break;
        }

        return BGColor;
    }
}
