using System.Collections.Generic;

/// <summary>
/// One running campaign (GET_CAMPAIGN_LIST): its type, period and its settings, which the server
/// sends as text ("rate", "detailMsg", "bannerMsg", "areaList" ...).
/// </summary>
public class CampaignListItem
{
	/// <summary>
	/// Campaign types (the server's campaignType).
	/// </summary>
	public enum CAMPAIGN_TYPE
	{
		LIFE_COST_DOWN_CAMPAIGN = 1,		// 体力消費軽減
		KAKUSEI_CAMPAIGN = 2,				// 覚醒
		METAL_PARADISE = 3,					// メタルパラダイス
		STAGE_FORCE_OPEN_FREE = 4,			// ステージ強制解放 無料
		STAGE_FORCE_OPEN_DISCOUNT = 5,		// ステージ強制解放 割引
		STAGE_FORCE_OPEN_REPAYMENT = 6,		// ステージ強制解放 返還
		STAGE_FORCE_OPEN_GUILD = 7,			// ステージ強制解放 ギルド
		BROTHER_DAILY_MISSION = 8,			// 兄弟デイリーミッション
		GACHA_TICKET_36 = 36,				// ガチャチケット
	}

	/// <summary>
	/// Where a campaign applies (the "multiFlg" setting).
	/// </summary>
	public enum MULTI_FLAG
	{
		BOTH = 0,
		SINGLE_ONLY = 1,
		MULTI_ONLY = 2,
	}

	// remainSec counts from the moment this item was read.
	private int m_creationTime;

	public CampaignListItem(JSONObject json)
	{
		m_creationTime = UIUtil.GetNowTime();
		campaignId = json.GetInt("campaignId", 0);
		campaignType = json.GetInt("campaignType", 0);
		startDateTime = json.GetString("startDateTime", string.Empty);
		endDateTime = json.GetString("endDateTime", string.Empty);
		remainSec = json.GetInt("remainSec", 0);
		setting = new Dictionary<string, string>();
		JSONObject settingJson = json.GetJSONObject("setting");
		if (settingJson != null && !settingJson.IsNull && settingJson.keys != null)
		{
			foreach (string key in settingJson.keys)
			{
				setting[key] = settingJson.GetString(key, string.Empty);
			}
		}
	}

	public int campaignId;
	public int campaignType;
	/// <summary>
	/// Start and end as date text.
	/// </summary>
	public string startDateTime;
	public string endDateTime;
	/// <summary>
	/// Seconds left when the list was read.
	/// </summary>
	public int remainSec;
	public Dictionary<string, string> setting;

	/// <summary>
	/// True while fewer than remainSec seconds have passed since the item was read.
	/// </summary>
	public bool IsValid
	{
		get { return UIUtil.GetNowTime() - m_creationTime < remainSec; }
	}

	/// <summary>
	/// A setting's text, or defaultValue when the campaign has no such setting.
	/// </summary>
	public string GetSetting(string key, string defaultValue = null)
	{
		string value;
		if (setting != null && setting.TryGetValue(key, out value))
		{
			return value;
		}
		return defaultValue;
	}

	/// <summary>
	/// A setting holding numbers separated by commas, or null when the campaign has no such setting.
	/// </summary>
	public int[] GetIntArray(string key)
	{
		string value = GetSetting(key);
		if (value == null)
		{
			return null;
		}
		List<int> list = new List<int>();
		foreach (string s in value.Split(','))
		{
			int n;
			if (int.TryParse(s.Trim(), out n))
			{
				list.Add(n);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// The information (news) id the campaign links to, or 0.
	/// </summary>
	public int GetInformationId()
	{
		int id = 0;
		int.TryParse(GetSetting("informationId", "0"), out id);
		return id;
	}

	public MULTI_FLAG GetMultiplayAvailabilty()
	{
		int flag = 0;
		int.TryParse(GetSetting("multiFlg", "0"), out flag);
		return (MULTI_FLAG)flag;
	}

	/// <summary>
	/// Length of the whole campaign in seconds, from its start and end.
	/// </summary>
	public int GetEventOpenTotalSeconds()
	{
		return UIUtil.GetUnixTime(endDateTime) - UIUtil.GetUnixTime(startDateTime);
	}
}
