/// <summary>
/// One entry of the present information list (gifts, invitations, banners on the world map): what
/// it is, what tapping it does, its banners and how long it lasts.
/// </summary>
public class PresentInfoItem
{
	/// <summary>
	/// Bits of Flags.
	/// </summary>
	public static class PresentInfoItemFlags
	{
		public const int VISIBLE = 1;					// 表示する
		public const int NOT_RECEIVED = 2;				// 未受け取り
		public const int BANNER = 4;					// 横長バナー
		public const int REMOVE = 16;					// 期限付き(残り時間表示)
		public const int INVITE_CAMPAIGN = 64;			// 招待キャンペーン
		public const int BANNER_LINKAGE_FEED_INFO = 128;// バナーからお知らせへ
	}

	/// <summary>
	/// What tapping the entry does (Type).
	/// </summary>
	public enum PresentInfoType
	{
		ITEM_GET = 1,
		GACHA = 2,
		WORLD_MAP = 3,
		MONSTER_MANAGE = 4,
		RETWEET = 5,
		BROWSER = 6,
		INVITE = 7,
		SHOP = 8,
		COMEBACK = 9,
	}

	// The remaining time counts from the moment this entry was read.
	private int m_creationTime;
	private int m_remainingSecond;

	public PresentInfoItem(JSONObject json)
	{
		m_creationTime = UIUtil.GetNowTime();
		InformationId = json.GetInt("informationId", 0);
		Type = (PresentInfoType)json.GetInt("type", 0);
		Flags = json.GetInt("flags", 0);
		Value = json.GetInt("value", 0);
		Url = json.GetString("url", string.Empty);
		BannerTitle = json.GetString("bannerTitle", null);
		BannerText = json.GetString("bannerText", null);
		BannerSubText = json.GetString("bannerSubText", null);
		MapBannerText = json.GetString("mapBannerText", null);
		InviteRemainCount = json.GetInt("inviteRemainCount", 0);
		InviteRewardNum = json.GetInt("inviteRewardNum", 0);
		m_remainingSecond = json.GetInt("remainingSecond", 0);

		JSONObject banner = json.GetJSONObject("banner");
		if (banner != null && !banner.IsNull)
		{
			BannerPath = banner.GetString("assetbundlePath", string.Empty);
			string saveId = System.IO.Path.GetFileNameWithoutExtension(BannerPath) + banner.GetInt("slotIndex", 0);
			DownloadManager.Instance.StartDownloadRawImage(BannerPath, banner.GetString("accessPath", string.Empty), saveId, () => BannerDownloadFinished = true);
		}
		JSONObject mapBanner = json.GetJSONObject("mapBanner");
		if (mapBanner != null && !mapBanner.IsNull)
		{
			MapBannerId = mapBanner.GetInt("slotIndex", 0);
			MapBannerPath = mapBanner.GetString("assetbundlePath", string.Empty);
			string saveId = System.IO.Path.GetFileNameWithoutExtension(MapBannerPath) + MapBannerId;
			DownloadManager.Instance.StartDownloadRawImage(MapBannerPath, mapBanner.GetString("accessPath", string.Empty), saveId, () => MapBannerDownloadFinished = true);
		}
	}

	public int InformationId { get; private set; }
	public PresentInfoType Type { get; private set; }
	/// <summary>
	/// PresentInfoItemFlags bits.
	/// </summary>
	public int Flags { get; private set; }
	/// <summary>
	/// The type's target: a gacha index, a world position id ...
	/// </summary>
	public int Value { get; private set; }
	public string Url { get; private set; }
	public string BannerTitle { get; private set; }
	public string BannerText { get; private set; }
	public string BannerSubText { get; private set; }
	public string BannerPath { get; private set; }
	public bool BannerDownloadFinished { get; private set; }
	public int MapBannerId { get; private set; }
	public string MapBannerPath { get; private set; }
	public string MapBannerText { get; private set; }
	public bool MapBannerDownloadFinished { get; private set; }
	public int InviteRemainCount { get; private set; }
	public int InviteRewardNum { get; private set; }

	public bool HasBanner()
	{
		return !string.IsNullOrEmpty(BannerPath);
	}

	public bool HasMapBanner()
	{
		return !string.IsNullOrEmpty(MapBannerPath);
	}

	/// <summary>
	/// Seconds left, never below 0.
	/// </summary>
	public int GetRemainingTime()
	{
		int remaining = m_remainingSecond - (UIUtil.GetNowTime() - m_creationTime);
		return remaining < 0 ? 0 : remaining;
	}

	public bool IsValid()
	{
		return GetRemainingTime() > 0;
	}
}
