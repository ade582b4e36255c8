/*
 * Drives the bottom navigation bar. Each public handler opens a screen, popup or map object for
 * one footer button after checking the tutorial state. The other methods show, hide, disable or
 * re-anchor the buttons in Members, which are indexed by ICON_IDX. Callouts on the gacha, shop and
 * monster buttons come from three factory lists: each toggle call builds fresh balloon objects in
 * list order and sets up only the first whose IsDisplay is true, so list position is priority and
 * the catch-all last entry always qualifies. The chosen gacha balloon also supplies GachaParam,
 * which ChangeToGachaScreen hands to the gacha screen, and Update refreshes the multiplayer ribbon
 * every frame outside the tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Initialize only sets the frame background; event callouts, guild state and chat layout are
/// refreshed through the public methods below.
/// </summary>
public class Footer : UIWindow
{
	/// <summary>
	/// Positions in Members. Every lookup such as Members[(int)ICON_IDX.GUILD] depends on the
	/// inspector list being ordered to match these values. GUILD_LOCK is the element that
	/// ToggleGuild turns on when the player's level is below the guild join rank.
	/// </summary>
	public enum ICON_IDX 
    {
        MONSTER = 0,
        MULTIPLAYER = 1,
        SHOP = 2,
        GACHA = 3,
        OTHER = 4,
        ITEMBOX = 5,
        GUILD = 6,
        FRAME = 7,
        CHAT = 8,
        GUILD_LOCK = 9,
    }

    /// <summary>
    /// Footer buttons and elements in ICON_IDX order. SwitchFooterTab and TutorialHalt loop over
    /// the whole list, while SetChatUI and the other methods index it directly.
    /// </summary>
    [SerializeField] private List<GameObject> Members;
    [SerializeField] private GameObject BackButton;
    /// <summary>
    /// DisableButton on this indicator is how the back, multiplayer and guild buttons, and every
    /// member during TutorialHalt, are turned off and back on.
    /// </summary>
    [SerializeField] private WindowIndicator Parent;

	/// <summary>
	/// While this hint is active, a back press first offers the tutorial manager a chance to handle
	/// it; see OnPressBackButton.
	/// </summary>
	[SerializeField]
	private GameObject BackButtonHint;
	[SerializeField]
	private UILabel LabelForBackButtonHint;

    /// <summary>
    /// UpdateFrame sets this sprite's name from the user's frame id.
    /// </summary>
    [SerializeField]
    UISprite m_frameBG;

    #region For Monster Btn
    [Header("For Monster Btn")]
    [SerializeField]
    GameObject AwakenCampaignBanner;
    [SerializeField]
    UILabel AwakenCampaignLabel;
    #endregion

    #region For Guild Btn
    [Header("For Guild Btn")]
    [SerializeField]
	UILabel m_GuildBalloonLabel = null;
    /// <summary>
    /// New-content marker on the guild button. SetGuildNewContent and ChangeToGuildTop toggle it
    /// through the GUILD_NEWCONTENT_DISP_VER preference.
    /// </summary>
    [SerializeField]
    GameObject m_guildNewContent = null;
    [SerializeField]
    UILabel m_guildLockLabel = null;
    #endregion

    #region For Multi Btn
    [Header("For Multi Btn")]
	[SerializeField] GameObject BetaIcon;
	[SerializeField] UILabel MultiInfomation;
    #endregion

    #region For Gacha Btn
    [Header("For Gacha Btn")]
    [SerializeField]
    GameObject GachaNewIcon;
    [SerializeField]
    GameObject GachaRibbon;
    [SerializeField]
    UILabel GachaRibbonLabel;
    /// <summary>
    /// Shared by FreeGacha, ArtifactGachaNew and ArchiveGachaNew, which each write their own text
    /// into GachaFreeBannerLabel.
    /// </summary>
    [SerializeField]
    GameObject FreeGachaBallon;
    [SerializeField]
    UILabel GachaFreeBannerLabel;
    [SerializeField]
    GameObject FreeArtifactBallon;
    [SerializeField]
    GameObject FreeManaArtifactBallon;
    /// <summary>
    /// Shared by FixedBalloon, PickupBalloon, TicketCampaign and AnniversaryFreeGacha, which all
    /// write GachaPickupBannerLabel.
    /// </summary>
    [SerializeField]
    GameObject GachaPickupBanner;
    [SerializeField]
    UILabel GachaPickupBannerLabel;
    #endregion

    #region For Shop Btn
    [Header("For Shop Btn")]
    [SerializeField]
    GameObject ShopNewItemBanner;
    [SerializeField]
    UILabel ShopNewItemBannerLabel;
	#endregion

    #region For Chat
    [Header("For Chat")]
    private AnchorSetting[] m_chatViewPos = new AnchorSetting[]
    {
        new AnchorSetting(3, 117),
        new AnchorSetting(15, 129),
        new AnchorSetting(35, 149),
        new AnchorSetting(35, 149),
        new AnchorSetting(15, 129),
        new AnchorSetting(3, 117),
    };

    /// <summary>
    /// Offsets that all six of those buttons take when chat is closed. For example, the guild
    /// button goes from bottom 35, top 149 back to 2, 116.
    /// </summary>
    private AnchorSetting m_defChatPos = new AnchorSetting(2, 116);
    #endregion

    /// <summary>
    /// A pair of absolute offsets that SetChatUI writes to a UISprite's bottom and top anchors.
    /// </summary>
    public class AnchorSetting
    {
        public int bottom;
        public int top;
        public AnchorSetting(int bottom, int top)
        {
            this.bottom = bottom;
            this.top = top;
        }
    }

    /// <summary>
    /// Contract for a gacha button callout. ToogleGachaEventTab reads IsDisplay, calls SetUp on the
    /// first callout that qualifies, then stores its GachaParam.
    /// </summary>
    private interface IGachaBalloon
	{
		bool IsDisplay { get; }
        Dictionary<string, object> GachaParam { get; }

        void SetUp();
	}

	/// <summary>
	/// Holds the Footer whose widgets the subclasses toggle, and exposes gacha data views that are
	/// rebuilt on every read.
	/// </summary>
	private abstract class AbstractGachaBalloon : IGachaBalloon
	{
		abstract public bool IsDisplay { get; }
        
		/// <summary>
		/// Gacha types that the list helpers and NewIcon consider; gacha lists of any other type
		/// are ignored.
		/// </summary>
		static protected readonly List<int> GachaTypeList = new List<int>{
			(int)GachaData.GachaType.Nomal,
			(int)GachaData.GachaType.Gold,
			(int)GachaData.GachaType.Premium,
			(int)GachaData.GachaType.Free,
			(int)GachaData.GachaType.Pickup,
			(int)GachaData.GachaType.COINA,
			(int)GachaData.GachaType.COINB,
		};

		protected Footer m_Footer = null;

		/// <summary>
		/// Read fresh on each access, so it reflects whatever the master data manager holds at that
		/// moment, including null.
		/// </summary>
		protected GachaData m_GachaData {
			get{
				return masterDataManager.Instance.gachaData;
			}
		}

		/// <summary>
		/// Builds a new list on each access: gachas of the listed types, sorted by priority
		/// descending (b minus a), so priorities 3, 9 and 5 come out as 9, 5, 3.
		/// </summary>
		protected List<GachaList> m_GachaList {
			get {
				List<GachaList> result = new List<GachaList>();
				if (m_GachaData == null) {
					return result;
				}
				foreach (KeyValuePair<int, GachaList> gacha in m_GachaData.gachaLists) {
					if (GachaTypeList.Contains((int)gacha.Value.GachaType)) {
						result.Add(gacha.Value);
					}
				}
				result.Sort((a, b)=>b.priority - a.priority);
				return result;
			}
		}

        /// <summary>
        /// Event entries keyed by the same gacha index as a listed-type gacha. The list is not
        /// sorted, so it follows the dictionary's enumeration order.
        /// </summary>
        protected List<GachaEventData> m_GachaEventList {
            get {
                List<GachaEventData> result = new List<GachaEventData>();
				if (m_GachaData == null) {
					return result;
				}
                foreach (var gacha in m_GachaData.gachaLists)
                {
					if (GachaTypeList.Contains((int)gacha.Value.GachaType) && m_GachaData.gachaEventData.ContainsKey(gacha.Key)) {
						result.Add(m_GachaData.gachaEventData[gacha.Key]);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Null by default. Only NewIcon overrides it, so for any other winner ChangeToGachaScreen
        /// passes null.
        /// </summary>
        public virtual Dictionary<string, object> GachaParam { get { return null; } }

        public AbstractGachaBalloon(Footer footer)
        {
            m_Footer = footer;
        }

		/// <summary>
		/// The order matters. Every gacha callout is hidden first, then the subclass enables its
		/// own, then the ribbon is refreshed. This keeps a callout from an earlier call from
		/// staying beside the new one.
		/// </summary>
		public void SetUp()
		{
			ResetBallon();
            SetUpBalloon();
            SetUpRibbon();
        }

        abstract protected void SetUpBalloon();

        /// <summary>
        /// Hides the new icon and every balloon and banner, but not the ribbon, which SetUpRibbon
        /// sets on or off by itself.
        /// </summary>
        void ResetBallon()
        {
            UIUtil.SetActive(m_Footer.GachaNewIcon, false);
            UIUtil.SetActive(m_Footer.FreeGachaBallon, false);
            UIUtil.SetActive(m_Footer.FreeArtifactBallon, false);
            UIUtil.SetActive(m_Footer.FreeManaArtifactBallon, false);
            UIUtil.SetActive(m_Footer.GachaPickupBanner, false);
        }

        /// <summary>
        /// The ribbon text is the world footer ribbon when that is non-empty. Otherwise it is the
        /// first event in m_GachaEventList with a non-empty ribbon. With neither, the ribbon is
        /// hidden.
        /// </summary>
        void SetUpRibbon()
		{
			if (m_GachaData.WorldFooterRibbon.Length > 0) {
                m_Footer.GachaRibbon.SetActive(true);
                m_Footer.GachaRibbonLabel.text = m_GachaData.WorldFooterRibbon;
			} else {
				foreach (GachaEventData gacha in m_GachaEventList) {
					if (gacha.gachaRibbon == null || gacha.gachaRibbon.Length == 0) {
						continue;
					}
					m_Footer.GachaRibbon.SetActive(true);
					m_Footer.GachaRibbonLabel.text = gacha.gachaRibbon;
					return;
				}
				m_Footer.GachaRibbon.SetActive(false);
			}
        }
    }

    /// <summary>
    /// Highest-priority gacha callout: a fixed world footer balloon text shown in the pickup
    /// banner.
    /// </summary>
    private class FixedBalloon : AbstractGachaBalloon
	{
		public string _Text = null;

		public FixedBalloon(Footer footer) : base(footer)
		{
		}

		/// <summary>
		/// Caches only a non-empty world footer balloon. When that is empty, _Text stays null and
		/// the check repeats on the next read. Each instance is built per toggle, so the cache
		/// lasts one selection.
		/// </summary>
		public string Text
		{
			get {
				if (_Text == null) {
					if (m_GachaData.WorldFooterBalloon.Length > 0) {
						_Text = m_GachaData.WorldFooterBalloon;
					}
				}
				return _Text;
			}
		}

		public override bool IsDisplay
		{
			get {
				return Text != null && Text.Length > 0;
			}
		}

		protected override void SetUpBalloon()
		{
			// ToogleGachaEventTab calls SetUp only after IsDisplay is true, so Text is non-empty
			// here and the banner is shown at once, without waiting for a transition.
			m_Footer.GachaPickupBannerLabel.text = Text;
			if (Text.Length > 0) {
                m_Footer.GachaPickupBanner.SetActive(true);
            }
		}
	}

	/// <summary>
	/// Shows the campaign text of the highest-priority listed gacha that has one, in the pickup
	/// banner.
	/// </summary>
	private class PickupBalloon : AbstractGachaBalloon
	{
		public string _Text = null;

        public PickupBalloon(Footer footer) : base(footer)
		{
		}

		public string Text
		{
			get {
				// Walks m_GachaList in descending priority and keeps the first non-empty
				// fixCampaignTextMap. With no match, _Text stays null and IsDisplay is false.
				if (_Text == null) {
					foreach (GachaList gacha in m_GachaList) {
						if (gacha.fixCampaignTextMap != null && gacha.fixCampaignTextMap.Length > 0) {
							_Text = gacha.fixCampaignTextMap;
							break;
						}
					}
				}
				return _Text;
			}
		}

		public override bool IsDisplay
		{
			get {
				return Text != null;
			}
		}

		protected override void SetUpBalloon()
		{
			m_Footer.GachaPickupBannerLabel.text = Text;
			// ResetBallon has already hidden the banner; the coroutine turns it on once any screen
			// transition ends.
			m_Footer.StartCoroutine(m_Footer.DisplayAfterTransition(m_Footer.GachaPickupBanner));
		}
	}

	/// <summary>
	/// Flags a gacha whose linked information entry is still marked new, and carries that gacha's
	/// index into the gacha screen.
	/// </summary>
	private class NewIcon : AbstractGachaBalloon
	{
		int? NewGachaIndex = null;
		int? InformationId = null;

		/// <summary>
		/// Any missing data source leaves both fields null, so IsDisplay is false. The inner loop
		/// has no break and the outer loop keeps going, so when several gachas match, the last pair
		/// found in dictionary order wins.
		/// </summary>
		public NewIcon(Footer footer) : base(footer)
		{
			if (m_GachaData == null) {
				return;
			}
			if (m_GachaData.gachaEventData == null) {
				return;
			}
			if (masterDataManager.Instance.userEtcData == null) {
				return;
			}
			if (masterDataManager.Instance.userEtcData.informationListItems == null) {
				return;
			}
			foreach (var kvp in m_GachaData.gachaLists) {
				if (false == GachaTypeList.Contains((int)kvp.Value.GachaType) || false == m_GachaData.gachaEventData.ContainsKey(kvp.Key)) {
					continue;
				}
				int infoId = m_GachaData.gachaEventData[kvp.Key].informationId;
				foreach (var item in masterDataManager.Instance.userEtcData.informationListItems) {
					if (false == item.IsNew) {
						continue;
					}
					if (item.InformationId != infoId) {
						continue;
					}
					NewGachaIndex = kvp.Key;
					InformationId = infoId;
				}
			}
		}

        public override bool IsDisplay {
			get {
				return NewGachaIndex != null && InformationId != null;
			}
		}

		public override Dictionary<string, object> GachaParam {
			get {
				Dictionary<string, object> result = new Dictionary<string, object>();
				// ToogleGachaEventTab reads this only after IsDisplay is true, so both fields are
				// set there. The fallbacks are the default rare-category index and information id
				// 0.
				result["GachaIndex"] = NewGachaIndex ?? masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.Rare, true);
				result["InfomaationId"] = InformationId ?? 0;
				return result;
			}
		}

		protected override void SetUpBalloon()
		{
            m_Footer.StartCoroutine(m_Footer.DisplayAfterTransition(m_Footer.GachaNewIcon));
		}
	}

	/// <summary>
	/// Callout tied to the GACHA_TICKET_36 campaign and to gacha lists whose campaignIds contain
	/// 36.
	/// </summary>
	private class TicketCampaign : AbstractGachaBalloon
	{
		int m_gachaIndex = -1;

		public TicketCampaign(Footer footer) : base(footer)
		{
		}

		/// <summary>
		/// True only when the user has a campaign of that type and it reports itself valid.
		/// </summary>
		bool IsCampaign
		{
			get {
				CampaignListItem campaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.GACHA_TICKET_36);
				return campaign != null && campaign.IsValid;
			}
		}

		/// <summary>
		/// Also records state. The first gacha whose campaignIds contain 36 stores its index in
		/// m_gachaIndex and makes this return false; true means no gacha carries that id.
		/// </summary>
		bool IsTicketGet
		{
			get {
				foreach (int index in m_GachaData.gachaLists.Keys) {
					int[] campaignIds = m_GachaData.gachaLists[index].campaignIds;
					if (campaignIds == null || campaignIds.Length == 0) {
						continue;
					}
					if (Array.IndexOf(campaignIds, 36) < 0) {
						continue;
					}
					m_gachaIndex = index;
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// True when the user holds at least one of the item named by the exchange data's asset
		/// value.
		/// </summary>
		bool IsFreeExchange
		{
			get {
				int itemId = m_GachaData.m_exchangeData.m_assetValue;
				return masterDataManager.Instance.userDataInfo.GetItemCount(itemId) > 0;
			}
		}

		/// <summary>
		/// Requires the campaign. It then shows either when some gacha carries id 36, or when none
		/// does but the exchange item count is above zero. Evaluating it is what sets m_gachaIndex,
		/// so SetUp must follow IsDisplay on the same instance, as ToogleGachaEventTab does.
		/// </summary>
		public override bool IsDisplay
		{
			get {
				return IsCampaign && ( ! IsTicketGet || IsTicketGet && IsFreeExchange );
			}
		}

		/// <summary>
		/// m_gachaIndex at 0 or above means a gacha with id 36 was found, so its campaign text is
		/// used; otherwise the localized ticket text is used. An empty campaign text leaves the
		/// banner hidden.
		/// </summary>
		protected override void SetUpBalloon()
		{
			string text = string.Empty;
			if (m_gachaIndex >= 0) {
				text = m_GachaData.gachaLists[m_gachaIndex].campaignTextMap;
			} else {
				text = UIManager.LocalizeKey("GACHA_CHOSE_TICKET");
			}
			m_Footer.GachaPickupBannerLabel.text = text;
			if (text.Length > 0) {
                m_Footer.GachaPickupBanner.SetActive(true);
            }
		}
	}

	/// <summary>
	/// Needs at least one anniversary-free gacha and a default index above -1 for that category.
	/// </summary>
	private class AnniversaryFreeGacha : AbstractGachaBalloon
	{
		public AnniversaryFreeGacha(Footer footer) : base(footer)
		{
		}

		public override bool IsDisplay
		{
			get {
				return masterDataManager.Instance.gachaData.GetCountByGachaType(GachaData.GachaCategory.AnniversaryFree) > 0 &&
						masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.AnniversaryFree, true) > -1;
			}
		}

		protected override void SetUpBalloon()
		{
			int defaultIndex = masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.AnniversaryFree, true);
			string text = string.Empty;
			// The default index is checked as a key before it is used, and an empty
			// campaign text falls back to the localized free-draw text.
			if (defaultIndex >= 0 && m_GachaData.gachaLists.ContainsKey(defaultIndex)) {
				text = m_GachaData.gachaLists[defaultIndex].campaignTextMap;
			}
			if (string.IsNullOrEmpty(text)) {
				text = UIUtil.ReplaceLine(UIManager.LocalizeKey("GACHA_10_FREE"));
			}
			m_Footer.GachaPickupBannerLabel.text = text;
            if (text.Length > 0) {
                m_Footer.GachaPickupBanner.SetActive(true);
            }
		}
	}

	/// <summary>
	/// Free-trial callout on the normal gacha, shown right away in the free balloon.
	/// </summary>
	private class FreeGacha : AbstractGachaBalloon
	{
		public FreeGacha(Footer footer) : base(footer)
		{
		}

		/// <summary>
		/// Takes the default free index for NormalFree and falls back to Nomal. A negative result
		/// from both gives null, and IsDisplay then returns false.
		/// </summary>
		GachaList NormalGachaList
		{
			get {
				if (m_GachaData == null) {
					return null;
				}
				int index = m_GachaData.GetDefaultIndexFree(GachaData.GachaCategory.NormalFree);
				if (index < 0) {
					index = m_GachaData.GetDefaultIndexFree(GachaData.GachaCategory.Nomal);
					if (index < 0) {
						return null;
					}
				}
				return m_GachaData.gachaLists[index];
			}
		}

		public override bool IsDisplay
		{
			get {
                if (NormalGachaList == null)
                {
                    return false;
                }
				// Shown only when that gacha's price is zero or below.
				return NormalGachaList.Price <= 0;
			}
		}

		protected override void SetUpBalloon()
		{
			m_Footer.FreeGachaBallon.SetActive(true);
			m_Footer.GachaFreeBannerLabel.text = UIManager.LocalizeKey("GACHA_FREE_TRIAL");
		}
	}

	private class FreeArtifactGacha : AbstractGachaBalloon
	{
		public FreeArtifactGacha(Footer footer) : base(footer)
		{
		}

		public override bool IsDisplay
		{
			get {
				return Singleton<ArtifactManager>.Instance.FreeAvailable;
			}
		}

		protected override void SetUpBalloon()
		{
			UIUtil.SetActive(m_Footer.FreeArtifactBallon, true);
		}
	}

	/// <summary>
	/// Combined callout for when a free normal gacha and a free artifact draw are both available.
	/// It comes before FreeArtifactGacha and FreeGacha in the factory list, so it takes their place
	/// when both hold.
	/// </summary>
	private class FreeArtifactManaGacha : AbstractGachaBalloon
	{
		public FreeArtifactManaGacha(Footer footer) : base(footer)
		{
		}

		/// <summary>
		/// Same lookup as FreeGacha.NormalGachaList, with a null check on the list entry. It is
		/// true only for a price of zero or less.
		/// </summary>
		bool isFreeMana
		{
			get
			{
				if (m_GachaData == null)
				{
					return false;
				}
				int index = m_GachaData.GetDefaultIndexFree(GachaData.GachaCategory.NormalFree);
				if (index < 0)
				{
					index = m_GachaData.GetDefaultIndexFree(GachaData.GachaCategory.Nomal);
					if (index < 0)
					{
						return false;
					}
				}

				if (m_GachaData.gachaLists[index] == null)
				{
					return false;
				}

				if (m_GachaData.gachaLists[index].Price > 0)
				{
					return false;
				}

				return true;
			}
		}

		bool isFreeArtifact
		{
			get
			{
				return Singleton<ArtifactManager>.Instance.FreeAvailable;
			}
		}

		public override bool IsDisplay
		{
			get
			{
				return isFreeMana && isFreeArtifact;
			}
		}

		protected override void SetUpBalloon()
		{
			UIUtil.SetActive(m_Footer.FreeManaArtifactBallon, true);
		}
	}

	/// <summary>
	/// FreeGacha limited to low-level players. It sits early in the factory list, ahead of the
	/// pickup and campaign callouts, while plain FreeGacha sits near the end.
	/// </summary>
	private class FreeGachaForBeginner : FreeGacha
	{
		private int? _LevelThreshold;
		public FreeGachaForBeginner(Footer footer) : base(footer)
		{
		}

		/// <summary>
		/// Read from the constant table and cached once found. While the entry is absent, 15 is
		/// used and the lookup repeats. With 15, level 14 shows the callout and level 15 does not.
		/// </summary>
		int LevelThreshold
		{
			get{
				if (_LevelThreshold == null)
				{
					ConstantNumberTable.ConstantNumberData constantNumber = MasterDataAssets.GetConstantNumber("FOOTER_FREE_GACHA_LEVEL_THRESHOLD");
					if (constantNumber != null)
					{
						_LevelThreshold = constantNumber.Value;
					}
				}
				return _LevelThreshold ?? 15;
			}
		}

		public override bool IsDisplay
		{
			get {
				return masterDataManager.Instance.userDataInfo.Lv < LevelThreshold && base.IsDisplay;
			}
		}
	}

	/// <summary>
	/// Shown while the ARTIFACT_GACHA_DISP preference is still 0 and the artifact manager reports
	/// ALLOW. It reuses the free balloon with its own text, displayed after transitions.
	/// </summary>
	private class ArtifactGachaNew : AbstractGachaBalloon
	{
		public ArtifactGachaNew(Footer footer) : base(footer)
		{
		}

		public override bool IsDisplay
		{
			get
			{
				return ElestPrefs.GetInt("ARTIFACT_GACHA_DISP") == 0 &&
					   Singleton<ArtifactManager>.Instance.CheckGachable() == ArtifactManager.GACHABLE.ALLOW;
			}
		}

		protected override void SetUpBalloon()
		{
			m_Footer.GachaFreeBannerLabel.text = UIManager.LocalizeKey("FOOTER_GACHA_ARTIFACT_OPEN");
            m_Footer.StartCoroutine(m_Footer.DisplayAfterTransition(m_Footer.FreeGachaBallon));
        }
	}

    /// <summary>
    /// Driven by the archive top info's WorldFooterPop flag. Missing gacha data or missing archive
    /// info hides it.
    /// </summary>
    private class ArchiveGachaNew : AbstractGachaBalloon
    {
        public ArchiveGachaNew(Footer footer) : base(footer)
        {
        }

        public override bool IsDisplay
        {
            get
            {
                if (m_GachaData == null)
                {
                    return false;
                }

                if (m_GachaData.ArchiveTopInfo == null)
                {
                    return false;
                }

                return m_GachaData.ArchiveTopInfo.WorldFooterPop;
            }
        }

        protected override void SetUpBalloon()
        {
            m_Footer.GachaFreeBannerLabel.text = UIManager.LocalizeKey("GACHA_NEW_ARCHIVE");
            m_Footer.StartCoroutine(m_Footer.DisplayAfterTransition(m_Footer.FreeGachaBallon));
        }
    }

    /// <summary>
    /// Catch-all last entry. It always displays and sets nothing up, so the loop ends with every
    /// callout hidden by ResetBallon and the ribbon still refreshed.
    /// </summary>
    private class None : AbstractGachaBalloon
	{
		public None(Footer footer) : base(footer)
		{
		}

		public override bool IsDisplay
		{
			get {
				return true;
			}
		}

		protected override void SetUpBalloon()
		{
		}
	}

	/// <summary>
	/// The order is the priority. ToogleGachaEventTab builds each entry in turn and stops at the
	/// first whose IsDisplay is true. New instances are made on each call, so cached texts and
	/// NewIcon's scan are recomputed per toggle.
	/// </summary>
	List<Func<Footer, IGachaBalloon>> GachaBalloonFactoryList = new List<Func<Footer, IGachaBalloon>>
	{
		footer => new FixedBalloon(footer),
		footer => new AnniversaryFreeGacha(footer),
		footer => new FreeGachaForBeginner(footer),
		footer => new PickupBalloon(footer),
		footer => new NewIcon(footer),
		footer => new TicketCampaign(footer),
		footer => new ArtifactGachaNew(footer),
		footer => new ArchiveGachaNew(footer),
		footer => new FreeArtifactManaGacha(footer),
		footer => new FreeArtifactGacha(footer),
		footer => new FreeGacha(footer),
		footer => new None(footer),
	};

    private interface IShopBalloon
    {
        bool IsDisplay { get; }

        void SetUp();
    }

    /// <summary>
    /// Unlike the gacha base, SetUp does no reset here; each subclass hides or shows the shop
    /// banner itself.
    /// </summary>
    private abstract class AbstractShopBalloon : IShopBalloon
    {
        abstract public bool IsDisplay { get; }
        protected Footer m_Footer = null;

        public AbstractShopBalloon(Footer footer)
        {
            m_Footer = footer;
        }

        public void SetUp()
        {
            SetUpBalloon();
        }

        abstract protected void SetUpBalloon();
    }

    private class NewItemBalloon : AbstractShopBalloon
    {
        public string _Text = null;

        public NewItemBalloon(Footer footer) : base(footer)
        {
        }

        public string Text
        {
            get
            {
                if (_Text == null)
                {
                    _Text = UIManager.LocalizeKey("NEW_ITEM_ADDED");
                }
                return _Text;
            }
        }

        public override bool IsDisplay
        {
            get
            {
                // Any state other than HIDE allows the new-item banner.
                if (masterDataManager.Instance.shopBalloonState == masterDataManager.SHOP_BALLOON_STATE.HIDE)
                {
                    return false;
                }
                return Text != null;
            }
        }

        /// <summary>
        /// Hides the banner and sets its text, then the coroutine shows it once any screen
        /// transition has finished.
        /// </summary>
        protected override void SetUpBalloon()
        {
            m_Footer.ShopNewItemBanner.SetActive(false);
            m_Footer.ShopNewItemBannerLabel.text = Text;
            m_Footer.StartCoroutine(m_Footer.DisplayAfterTransition(m_Footer.ShopNewItemBanner));
        }
    }

    private class ShopNone : AbstractShopBalloon
    {
        public ShopNone(Footer footer) : base(footer)
        {
        }

        public override bool IsDisplay
        {
            get
            {
                return true;
            }
        }

        protected override void SetUpBalloon()
        {
            m_Footer.ShopNewItemBanner.SetActive(false);
        }
    }

    /// <summary>
    /// Same first-match rule: the new-item banner when allowed, otherwise ShopNone hides it.
    /// </summary>
    List<Func<Footer, IShopBalloon>> ShopBalloonFactoryList = new List<Func<Footer, IShopBalloon>>
    {
        footer => new NewItemBalloon(footer),
        footer => new ShopNone(footer),
    };

    private interface IMonsterBalloon
    {
        bool IsDisplay { get; }

        void SetUp();
    }

    private abstract class AbstractMonsterBalloon : IMonsterBalloon
    {
        abstract public bool IsDisplay { get; }
        protected Footer m_Footer = null;

        public AbstractMonsterBalloon(Footer footer)
        {
            m_Footer = footer;
        }

        public void SetUp()
        {
            SetUpBalloon();
        }

        abstract protected void SetUpBalloon();
    }

    /// <summary>
    /// Needs a KAKUSEI_CAMPAIGN campaign whose useDailyCount setting exists and is not the string
    /// "0".
    /// </summary>
    private class AwakenCampaign : AbstractMonsterBalloon
    {
        public string _Text = null;

        public AwakenCampaign(Footer footer) : base(footer)
        {
        }

        public string Text
        {
            get
            {
                if (_Text == null)
                {
                    _Text = UIManager.LocalizeKey("FOOTER_MOSNTER_TOP");
                }
                return _Text;
            }
        }

        public override bool IsDisplay
        {
            get
            {
                CampaignListItem campaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.KAKUSEI_CAMPAIGN);
                if (campaign == null || campaign.GetSetting("useDailyCount") == null || campaign.GetSetting("useDailyCount") == "0")
                {
                    return false;
                }
                return Text != null;
            }
        }

        protected override void SetUpBalloon()
        {
            m_Footer.AwakenCampaignBanner.SetActive(false);
            m_Footer.AwakenCampaignLabel.text = Text;
            m_Footer.StartCoroutine(m_Footer.DisplayAfterTransition(m_Footer.AwakenCampaignBanner));
        }
    }

    private class MonsterNone : AbstractMonsterBalloon
    {
        public MonsterNone(Footer footer) : base(footer)
        {
        }

        public override bool IsDisplay
        {
            get
            {
                return true;
            }
        }

        protected override void SetUpBalloon()
        {
            m_Footer.AwakenCampaignBanner.SetActive(false);
        }
    }

    /// <summary>
    /// Same first-match rule: the awaken banner when its campaign qualifies, otherwise MonsterNone
    /// hides it.
    /// </summary>
    List<Func<Footer, IMonsterBalloon>> MonsterBalloonFactoryList = new List<Func<Footer, IMonsterBalloon>>
    {
        footer => new AwakenCampaign(footer),
        footer => new MonsterNone(footer),
    };

    /// <summary>
    /// Ignores data and cb, and only refreshes the frame background.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
        UpdateFrame();
	}

    /// <summary>
    /// Showing skips CHAT and GUILD_LOCK, whose visibility SetActiveChatBox and ToggleGuild
    /// control. Hiding turns off every member, those two included. A null Members list does
    /// nothing.
    /// </summary>
    public void SwitchFooterTab(bool flag)
    {
        if (null != Members)
        {
            for (int i = 0; i < Members.Count; ++i)
            {
                if (flag && i == (int)Footer.ICON_IDX.CHAT)
                {
                    continue;
                }
                if (flag && i == (int)Footer.ICON_IDX.GUILD_LOCK)
                {
                    continue;
                }

                UIUtil.SetActive(Members[i], flag);
            }
        }
    }

    /// <summary>
    /// Update reaches this every frame through SwitchMultiInfo, so SetActive is called only when
    /// the state actually changes.
    /// </summary>
    public void ToogleBetaIcon(bool Flag)
	{
		if (BetaIcon.activeSelf != Flag)
		{
			BetaIcon.SetActive(Flag);
		}
	}

    public void SwitchBackButton(bool flag)
    {
        BackButton.SetActive(flag);
    }

    public void SwitchShopNewItemBanner(bool flag)
    {
        ShopNewItemBanner.SetActive(flag);
    }

    /// <summary>
    /// Ignored during the tutorial, like the other footer handlers; otherwise it plays the OK sound
    /// and changes screen.
    /// </summary>
    public void ChangeToMonsterTopScreen()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }
        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
        UIManager.ChangeScreen("ScreenMonsterManage");
    }

    public void SetActiveChatBox( bool flg )
    {
        UIUtil.SetActive(Members[(int)(ICON_IDX.CHAT)], flg);
    }

    /// <summary>
    /// Applies gray only while the chat box is active; while it is hidden, the call has no effect.
    /// </summary>
    public void DisableChatBox(bool Flag)
    {
        if (Members[(int)ICON_IDX.CHAT].activeSelf)
        {
            UIUtil.SetGray(Members[(int)ICON_IDX.CHAT], Flag);
        }
    }

    // フレーム画像更新
    public void UpdateFrame()
    {
        // Initialize calls this once, so a frame change made later shows only when this runs
        // again.
        m_frameBG.spriteName = UserFrame.GetFooterBackgroundName(masterDataManager.Instance.userDataInfo.FrameId);
    }

    /// <summary>
    /// Sets the top and bottom anchors of six footer buttons from the chat status, then
    /// ResetAnchors applies them. The if chain maps slot i to a button index; OTHER, FRAME, CHAT
    /// and GUILD_LOCK are not moved. Each of the six members needs a UISprite.
    /// </summary>
    public void SetChatUI()
    {
        var status = Singleton<ChatManager>.Instance.ChatStatus;

        for (int i = 0; i < m_chatViewPos.Length; i++)
        {
            int number = 0;

            if (i == 0)
            {
                number = (int)(Footer.ICON_IDX.MONSTER);
            }
            if (i == 1)
            {
                number = (int)(Footer.ICON_IDX.ITEMBOX);
            }
            if (i == 2)
            {
                number = (int)(Footer.ICON_IDX.GUILD);
            }
            if (i == 3)
            {
                number = (int)(Footer.ICON_IDX.MULTIPLAYER);
            }
            if (i == 4)
            {
                number = (int)(Footer.ICON_IDX.GACHA);
            }
            if (i == 5)
            {
                number = (int)(Footer.ICON_IDX.SHOP);
            }

            // Any status other than CLOSE uses the per-slot offsets. For example, slot 3 puts the
            // multiplayer button at bottom 35, top 149, while CLOSE puts all six at 2, 116.
            if (status == ChatManager.CHAT_STATUS.CLOSE) 
            {
                Members[number].gameObject.transform.GetComponent<UISprite>().topAnchor.absolute = m_defChatPos.top; 
                Members[number].gameObject.transform.GetComponent<UISprite>().bottomAnchor.absolute = m_defChatPos.bottom; 
            }
            else 
            {
                Members[number].gameObject.transform.GetComponent<UISprite>().topAnchor.absolute = m_chatViewPos[i].top; 
                Members[number].gameObject.transform.GetComponent<UISprite>().bottomAnchor.absolute = m_chatViewPos[i].bottom;
            }

            Members[number].gameObject.transform.GetComponent<UISprite>().ResetAnchors(); 
        }
    }

	/// <summary>
	/// Goes ahead only with an arena event, or a championship event that the championship data also
	/// allows. Missing user data counts as having neither.
	/// </summary>
	public void ChangeToPvPArena()
	{
		if (TutorialManager.Instance.IsTutorial)
		{
			return;
		}

        bool haveEventData = false;
        bool haveChampionship = false;
        if (masterDataManager.Instance.userEtcData != null)
        {
            haveEventData = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT) != null;
            haveChampionship = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP) != null;
        }

        // With &=, haveChampionship can only be narrowed: without the event it stays false
        // whatever CanGoToChampionship says.
        haveChampionship &= Singleton<ChampionshipDataManager>.Instance.CommonInfo.CanGoToChampionship;

        if (!haveChampionship && !haveEventData)
		{
			return;
		}

		GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
        // Prefers forcing a touch on the arena object of the world map; with no such object, the
        // arena select popup opens instead.
        MapObject pvpObj = WorldMapDataManager.Instance.GetPVPMapObject();
        if(pvpObj != null)
        {
            pvpObj.ForceTouch();
        }
        else
        {
            UIManager.ShowModal("PopupArenaSelect", null, null, false);
        }
	}

	public void ChangeToGuildTop()
	{
		if (TutorialManager.Instance.IsTutorial)
		{
			return;
		}

        //新機能案内判定
        if(m_guildNewContent.activeSelf && ElestPrefs.GetInt("GUILD_NEWCONTENT_DISP_VER") != 2)
        {
            // Writing version 2 marks the notice as seen, and SetGuildNewContent keeps the marker
            // hidden from then on.
            ElestPrefs.SetInt("GUILD_NEWCONTENT_DISP_VER", 2);
            ElestPrefs.Save();

            if (m_guildNewContent != null)
            {
                m_guildNewContent.SetActive(false);
            }
        }

        // On the first visit, the guild help slides are shown and the guild top opens from their
        // close callback. Later visits open the guild top directly and refresh the guild button
        // through ToggleGuild in its callback.
        if (ElestPrefs.GetInt("IS_GUILD_HINT_DISPLAY") == 0)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("ParamList", WidgetTipsSlide.GetSlideHelpParam(WidgetTipsSlide.SLIDE_TYPE.GUILD_MAIN_HELP));

            UIManager.ShowModal("PopupSlideHelp", data,
                (args) =>
                {
                    GuildManager gman = Singleton<GuildManager>.Instance;
                    gman.ShowCurrentGuildTop(null, false);
                }, false);

            // Saved as soon as the modal is requested, not in its close callback.
            ElestPrefs.SetInt("IS_GUILD_HINT_DISPLAY", 1);
            ElestPrefs.Save();
        }
        else
        {
            GuildManager gman = Singleton<GuildManager>.Instance;
            gman.ShowCurrentGuildTop(
                x => 
                {
                    ToggleGuild();
                }, false);
        }
    }

    public void OpenItemListPopup()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
        UIManager.ShowModal("ModalItemList", null, null, false);
    }

    public void OpenMultiplayerPopup()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }
        // Also returns silently when the multiplayer system reports itself unavailable.
        if (MultiplayerSystem.Instance.IsUnavailable())
        {
            return;
        }
        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
        UIManager.ShowModal("PopupMultiplayerJoin", null, null, false);
    }

    public void OpenShopPopup()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
        // While topaz is in use and the TOPAZ_TUTORIAL preference is 0, three slides are shown
        // before the normal shop top opens. Otherwise the shop opens on its recommend list.
        if (masterDataManager.Instance.IsUseTopaz && ElestPrefs.GetInt("TOPAZ_TUTORIAL") == 0)
        {
            List<Dictionary<string, object>> paramList = new List<Dictionary<string, object>>();
            // i runs 1, 2, 3, building the keys TOPAZ_TUTORIAL_1 to _3 and the images
            // Topaz_Tutorial_1 to _3.
            for (int i = 1; i < 4; ++i)
            {
                Dictionary<string, object> param
                    = new Dictionary<string, object>()
                    {
                        { "WidgetName", "WidgetArtifactFirstGet" },
                        {  "Title", UIManager.LocalizeTitleKey(string.Format("TOPAZ_TUTORIAL_{0}", i), null) },
                        {  "Description", UIManager.LocalizeKey(string.Format("TOPAZ_TUTORIAL_{0}", i), null) },
                        {  "ImageFileName", string.Format("Topaz_Tutorial_{0}", i) },
                    }

                    ;
                paramList.Add(param);
            }

            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("ParamList", paramList);

            UIManager.ShowModal("PopupSlideHelp", data,
                (args) =>
                {
                    ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.NORMALTOP, false, null, null, null, false, false, ShopManager.FromWhrere.FROM_FOOTER);
                }, false);
        }
        else
        {
            ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.RECOMMEND, false, null, null, null, false, false, ShopManager.FromWhrere.FROM_FOOTER);
        }
    }

    /// <summary>
    /// Set by ToogleGachaEventTab from the winning balloon and passed unchanged to the gacha
    /// screen. It is null until that method runs and after any winner other than NewIcon.
    /// </summary>
    Dictionary<string, object> GachaParam = null;

    public void ChangeToGachaScreen()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
        UIManager.ChangeScreen("ScreenGachaTop", GachaParam);
    }

    public void ChangeToOthersScreen()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
        UIManager.ShowModal("ModalOther", null, null, false);
    }

	/// <summary>
	/// With the hint shown, the tutorial manager's return value says whether it took the press. The
	/// hint is hidden either way, and the current screen's OnBack runs only when nothing took it.
	/// </summary>
	public void OnPressBackButton()
	{
        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE._SOUND_SE_OK), false, false);
		bool Flag = false;

		if (BackButtonHint.activeSelf)
		{
			Flag = TutorialManager.Instance.Show70CpInfomation();
		}

		HideBackButtonHint();

		if (false == Flag)
        {
            UIManager.CurrentScreen().OnBack();
        }
	}

    /// <summary>
    /// Switches only the back button's BoxCollider, while DisableBackButton goes through the
    /// indicator instead.
    /// </summary>
    public void ActivateBackButton(bool Flag)
    {
        BackButton.GetComponent<BoxCollider>().enabled = Flag;
    }

    public void DisableBackButton(bool Flag)
    {
        Parent.DisableButton(BackButton.transform, Flag);
    }

    public void DisableMultiButton(bool Flag)
    {
        Parent.DisableButton(Members[(int)Footer.ICON_IDX.MULTIPLAYER].transform, Flag);
    }

    /// <summary>
    /// Indices past the end of Members are ignored. The sprite is looked up on a child named Icon,
    /// and when that child has no UISprite, nothing changes.
    /// </summary>
    public void ChangeIcon( Footer.ICON_IDX _idx, string _spriteName )
    {
        if ((int)_idx >= Members.Count)
        {
            return;
        }

        UISprite sprite = Members[(int)_idx].transform.FindChild("Icon").gameObject.GetComponent<UISprite>();
        if (null != sprite)
        {
            sprite.spriteName = _spriteName;
        }
    }

    /// <summary>
    /// Same bounds rule as ChangeIcon, with the label looked up on a child named Label.
    /// </summary>
    public void ChangeText( Footer.ICON_IDX _idx, string _text )
    {
        if ((int)_idx >= Members.Count)
        {
            return;
        }

        UILabel label = Members[(int)_idx].transform.FindChild("Label").gameObject.GetComponent<UILabel>();
        if (null != label)
        {
            label.text = _text;
        }
    }

    //ギルド新機能追加判定
    private bool SetGuildNewContent()
    {
        if (m_guildNewContent == null)
        {
            return false;
        }

        // Shows the marker unless the stored version is 2, and returns true while it is shown so
        // that ToggleGuild skips the balloon.
        var infoFlag = ElestPrefs.GetInt("GUILD_NEWCONTENT_DISP_VER");
        if (infoFlag == 2)
        {
            m_guildNewContent.SetActive(false);
            return false;
        }
        else
        {
            m_guildNewContent.SetActive(true);
            return true;
        }
    }

    public void ToggleGuild()
    {
		// The balloon is the parent object of m_GuildBalloonLabel; a null result ends the method
		// before anything else changes.
		var target = ValueChecker.Check( m_GuildBalloonLabel, _label => _label.gameObject.transform.parent.gameObject );
		if ( target == null )
		{ return; }
		
		UIUtil.SetActive(target, false);
        bool enabled = false;
        bool enableLock = false;
        GuildManager gman = Singleton<GuildManager>.Instance;
        enabled = masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI);
        // Worked case: guild enabled, join rank 10, user level 8. The button is disabled and the
        // lock is shown with 10 filled into GUILD_LOCK_TEXT.
        if (enabled && gman.GetNeedRankGuildJoin() > masterDataManager.Instance.userDataInfo.Lv)
        {
            enabled = false;
            enableLock = true;
        }
        Members[(int)ICON_IDX.GUILD_LOCK].SetActive(enableLock);
        if(enableLock)
        {
            m_guildLockLabel.text = UIUtil.Format(UIManager.LocalizeKey("GUILD_LOCK_TEXT"), Singleton<GuildManager>.Instance.GetNeedRankGuildJoin());
        }

        if (false == enabled)
        {
            Parent.DisableButton(Members[(int)ICON_IDX.GUILD].transform, true);
            return;
        }

        //ギルド新機能の案内確認
        if (SetGuildNewContent())
        {
            return;
        }

        // The message key is GUILD_BALLOON_ plus a number. 1 means outside a guild with no pending
        // request, and 2 means a pending join request. 3 means others have asked to join the
        // user's guild, and 4 means online members, in a guild with other members and active guild
        // and TCP chat. In a guild with neither 3 nor 4, guildmsg stays empty and the balloon
        // stays hidden.
        int guildBalloonInfo = 1;
        string basemsg = "GUILD_BALLOON_";

        string guildmsg = string.Empty;
        if (gman.IsInGuild())
        {
            if (gman.OtherJoinReqCntForMyGuild > 0)
            {
                guildBalloonInfo = 3;
                guildmsg = UIManager.LocalizeKey(basemsg + guildBalloonInfo);
            }
            else if (gman.GetMyGuild().MemberCnt > 1 && Singleton<ChatManager>.Instance.IsGuildChatActive && Singleton<ChatManager>.Instance.IsTcpActive)
            {
                guildBalloonInfo = 4;
                // Formatted with 0 first. The unformatted template, the balloon and the label are
                // also passed to SetOnlineMemberCount.
                guildmsg = string.Format(UIManager.LocalizeKey(basemsg + guildBalloonInfo), 0);

                gman.SetOnlineMemberCount(target, m_GuildBalloonLabel, UIManager.LocalizeKey(basemsg + guildBalloonInfo));
            }
        }
        else
        {
            GuildData pendingInfo = gman.GetJoinRequestingGuild();

            if (null != pendingInfo && pendingInfo.GuildId > 0)
            {
                guildBalloonInfo = 2;
            }

            guildmsg = UIManager.LocalizeKey(basemsg + guildBalloonInfo);
        }

        UIUtil.SetActive(target, false == string.IsNullOrEmpty(guildmsg));
        m_GuildBalloonLabel.text = guildmsg;
    }

    /// <summary>
    /// With the Conditional attribute, calls to this method are left out of the build unless the
    /// DEBUG_FOOTER symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_FOOTER")]
    void _DebugLog(object message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Null builders and null balloons are skipped. Because None always qualifies, GachaParam is
    /// reassigned on every call.
    /// </summary>
    public void ToogleGachaEventTab()
	{
		foreach (var bulider in GachaBalloonFactoryList) {
			if (bulider == null) {
				continue;
			}
			IGachaBalloon balloon = bulider(this);
			if (balloon == null) {
				continue;
			}
			if (balloon.IsDisplay == false) {
				continue;
			}
			balloon.SetUp();
            GachaParam = balloon.GachaParam;
            break;
        }
    }

    /// <summary>
    /// Same first-match selection over the shop list; no parameter is kept.
    /// </summary>
    public void ToogleShopEventTab()
    {
        foreach (var bulider in ShopBalloonFactoryList)
        {
            if (bulider == null)
            {
                continue;
            }
            IShopBalloon balloon = bulider(this);
            if (balloon == null)
            {
                continue;
            }
            if (balloon.IsDisplay == false)
            {
                continue;
            }
            balloon.SetUp();
            break;
        }
    }

    public void ToggleMonsterEventTab()
    {
        foreach (var bulider in MonsterBalloonFactoryList)
        {
            if (bulider == null)
            {
                continue;
            }
            IMonsterBalloon balloon = bulider(this);
            if (balloon == null)
            {
                continue;
            }
            if (balloon.IsDisplay == false)
            {
                continue;
            }
            balloon.SetUp();
            break;
        }
    }

    public void TutorialHalt(bool Halt)
    {
        // Halt disables every member through the indicator, and releasing it re-enables each one.
        foreach (GameObject Member in Members)
        {
            Parent.DisableButton(Member.transform, Halt);

            // Re-running ToggleGuild after the guild button is re-enabled brings back its locked
            // or disabled state, which the blanket enable would otherwise override.
            if (!Halt && Member == Members[(int)ICON_IDX.GUILD])
            {
                ToggleGuild();
            }

        }
    }


	// マルチプレイボタン切り替え
	private bool m_multiRibonFlg = false;
	/// <summary>
	/// Polls the multiplayer promotion and beta state every frame outside the tutorial.
	/// </summary>
	void Update()
    {
        if (TutorialManager.Instance.IsTutorial == false)
        {
            SwitchMultiInfo();
        }
    }
    /// <summary>
    /// m_multiRibonFlg latches. The text is set once when promotion (checked first) or beta becomes
    /// active, and the flag clears only when both are off. So going straight from promotion to beta
    /// keeps the promotion text until both end. The beta icon follows the flag.
    /// </summary>
    public void SwitchMultiInfo()
    {
        if (m_multiRibonFlg == false && MultiplayerSystem.Instance.IsMultiPromotext())
        {
            MultiInfomation.textKey = "TOPPAGE_MULTI_RIBBON1";
            MultiInfomation.text = UIManager.LocalizeKey(MultiInfomation.textKey, string.Empty);
            m_multiRibonFlg = true;
        }
        else if (m_multiRibonFlg == false && MultiplayerSystem.Instance.IsBeta())
        {
            MultiInfomation.textKey = "TOPPAGE_BETA";
            MultiInfomation.text = UIManager.LocalizeKey(MultiInfomation.textKey, string.Empty);
            m_multiRibonFlg = true;
        }
        else if(MultiplayerSystem.Instance.IsMultiPromotext() == false && MultiplayerSystem.Instance.IsBeta() == false)
        {
            m_multiRibonFlg = false;
        }

        ToogleBetaIcon(m_multiRibonFlg);
    }

    /// <summary>
    /// OnPressBackButton hides this hint again on the next back press.
    /// </summary>
    public void ShowBackButtonHint(string HintMessage)
    {
        BackButtonHint.SetActive(true);
        LabelForBackButtonHint.text = HintMessage;
    }

    public void HideBackButtonHint()
    {
        BackButtonHint.SetActive(false);
    }

    /// <summary>
    /// Yields one frame at a time while a transition runs, then activates the object. The null
    /// check comes after the wait, and Unity's comparison also treats a destroyed object as null.
    /// </summary>
    IEnumerator DisplayAfterTransition(GameObject gameObject)
    {
        while (UIManager.Internal.TransitionManager.IsTransitioning)
        {
            yield return null;
        }
        if (gameObject == null)
        {
            yield break;
        }
        gameObject.SetActive(true);
    }
}
