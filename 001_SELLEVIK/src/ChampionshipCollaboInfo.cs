/// <summary>
/// A collaboration held with the championship, from its event (EventData.EVENT_TYPE.COLLABO):
/// the event, the coin it is fought for and the pictures it puts in place of the standard ones,
/// all named in the event's settings (coinItemId, exchangeType, coinSprite, winTrophy,
/// arenaTurnChara, rankingBg, topBanner, selectBanner).
/// </summary>
public class ChampionshipCollaboInfo
{
	private EventListItem m_event;

	public ChampionshipCollaboInfo(EventListItem item)
	{
		m_event = item;
	}

	public int EventId
	{
		get { return m_event.eventId; }
	}

	/// <summary>
	/// True while the collaboration's event runs (it has started and not ended).
	/// </summary>
	public bool IsEnabaleChampionshipCollabo
	{
		get
		{
			int now = UIUtil.GetNowTime();
			return UIUtil.GetUnixTime(m_event.startDateTime) <= now && now < UIUtil.GetUnixTime(m_event.endDateTime);
		}
	}

	public int CoinItemID
	{
		get { return this.GetInt("coinItemId"); }
	}

	/// <summary>
	/// The exchange where the collaboration's coins are spent (0: none).
	/// </summary>
	public int ExchangeType
	{
		get { return this.GetInt("exchangeType"); }
	}

	public string WinTrophyName
	{
		get { return this.GetSetting("winTrophy"); }
	}

	public string ArenaTurnCharaFileName
	{
		get { return this.GetSetting("arenaTurnChara"); }
	}

	/// <summary>
	/// The ranking background's name, {0} the round's number.
	/// </summary>
	public string RankingBgName
	{
		get { return this.GetSetting("rankingBg"); }
	}

	/// <summary>
	/// The arena select window's championship banner (empty: the standard one).
	/// </summary>
	public string GetSelectBannerName
	{
		get { return this.GetSetting("selectBanner"); }
	}

	/// <summary>
	/// The coin's sprite (small: the one for small icons).
	/// </summary>
	public string GetCoinSpriteName(bool small = false)
	{
		string name = this.GetSetting("coinSprite");
		return (small && !string.IsNullOrEmpty(name)) ? name + "_S" : name;
	}

	/// <summary>
	/// The top screen's banner for the round, as won or not (null: the standard one).
	/// </summary>
	public string TopBannerName(PvPInfomation.RoundType round, bool isVictory)
	{
		string name = this.GetSetting("topBanner");
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return UIUtil.Format(name, ((int)round).ToString("D3"), isVictory ? "Win" : "Normal");
	}

	private string GetSetting(string key)
	{
		string value;
		return (m_event.setting != null && m_event.setting.TryGetValue(key, out value)) ? value : string.Empty;
	}

	private int GetInt(string key)
	{
		int value;
		return int.TryParse(this.GetSetting(key), out value) ? value : 0;
	}
}
