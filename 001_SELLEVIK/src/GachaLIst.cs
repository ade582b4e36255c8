/*
 * Holds one gacha entry's display, pricing and campaign settings as plain get/set properties, with
 * only two pieces of logic. IsSetting tests bits packed into gachaSettingFlags against the
 * GachaSettings enum, and the GachaType setter replaces undefined category values with Rare. The
 * constructor gives a subset of fields known starting values. Every other field keeps its C#
 * default until a loader assigns it through the setters.
 */
using System;
using System.Collections.Generic;

public class GachaList
{
	private int gachaThemeId;
	private int gachaBannerId;
	private int gachaCategory;
	/// <summary>
	/// Not set in the constructor, so gachaTitle, gachaNavigate, gachaConfirmLabel, nextReplayText,
	/// archiveTitle and linkLabel stay null until assigned, while gachaName, gachaDetail and
	/// gachaDescription start as empty strings.
	/// </summary>
	private string gachaTitle;
	private string gachaNavigate;
	private string gachaName;
	private string gachaDetail;
	private string gachaDescription;
	private int termId;
	private string gachaConfirmLabel;
	private int forcePopInfoId;
	private int helpInfoId;
	private int originalPrice;
	private string nextReplayText;
	private int gachaSettingFlags;
	/// <summary>
	/// Always holds a defined GachaData.GachaCategory value when written through GachaType, because
	/// the setter filters out undefined values.
	/// </summary>
	private GachaData.GachaCategory gachaType;
	private int displayType;
	private int priceType;
	private int price;
	private int gachaOpen;
	private int hitMonsterNum;
	private int minRare;
	private int maxRare;
	private int overwrite;
	private string archiveTitle;
	private int linkPositionId;
	private string linkLabel;
	/// <summary>
	/// Both dictionaries start empty rather than null. The setters can replace them with any
	/// instance, including null, so readers after a load should not assume they exist.
	/// </summary>
	private Dictionary<int, int> indicator;
	private Dictionary<int, int> boxIndicator;
	private int bgId;
	public DungeonBgmData m_bgm;
	/// <summary>
	/// Kept as raw strings that start empty. No parsing or time comparison happens in this class.
	/// </summary>
	private string start_date_time;
	private string end_date_time;

	private int freeSpecial;
	private int freeSpecialMax;

	public GachaList() {
		gachaThemeId = 0;
		gachaCategory = 0;
		gachaName = string.Empty;
		gachaDetail = string.Empty;
		gachaDescription = string.Empty;
		priceType = 0;
		price = 0;
		gachaOpen = 0;
		// ItemId and remainingSecond are auto-properties, so the constructor initialises them
		// through their setters.
		ItemId = 0;
		hitMonsterNum = 0;
		start_date_time = string.Empty;
		end_date_time = string.Empty;
		remainingSecond=0;
		freeSpecial = 0;
		freeSpecialMax = 0;
		gachaBannerId = 0;
		indicator = new Dictionary<int, int>();
		boxIndicator = new Dictionary<int, int>();
		m_bgm = new DungeonBgmData();
		// PlayCount starts at 10, unlike the other counters, which start at 0. ReplayGachaCount
		// starts empty rather than null.
		PlayCount = 10;
		ReplayGachaCount = string.Empty;

	}

	public int GachaThemeId {
		get { return gachaThemeId; }
		set { gachaThemeId = value; }
	}

	public int GachaBannerId {
		get { return gachaBannerId; }
		set { gachaBannerId = value; }
	}

	public int GachaCategory {
		get { return gachaCategory; }
		set { gachaCategory = value; }
	}

	public string GachaTitle {
		get { return gachaTitle; }
		set { gachaTitle = value; }
	}

	public string GachaNavigate {
		get { return gachaNavigate; }
		set { gachaNavigate = value; }
	}

	public string GachaName {
		get { return gachaName; }
		set { gachaName = value; }
	}

	public string GachaDetail {
		get { return gachaDetail; }
		set { gachaDetail = value; }
	}

	public string GachaDescription {
		get { return gachaDescription; }
		set { gachaDescription = value; }
	}

	public int TermId {
		get { return termId; }
		set { termId = value; }
	}

	public string GachaConfirmLabel {
		get { return gachaConfirmLabel; }
		set { gachaConfirmLabel = value; }
	}

	public int ForcePopInfoId {
		get { return forcePopInfoId; }
		set { forcePopInfoId = value; }
	}

	public int HelpInfoId {
		get { return helpInfoId; }
		set { helpInfoId = value; }
	}

	public int OriginalPrice{
		get { return originalPrice; }
		set { originalPrice = value;}
	}

	public string NextReplayText {
		get { return nextReplayText; }
		set { nextReplayText = value; }
	}

	public int GachaSettingFlags {
		get { return gachaSettingFlags; }
		set { gachaSettingFlags = value; }
	}

	/// <summary>
	/// True when any bit of s is set in gachaSettingFlags. For example, with flags 96 (IS_ONE_GACHA
	/// 32 plus IS_TEN_GACHA 64), IS_TEN_GACHA gives 96 &amp; 64 = 64 &gt; 0, so true, and
	/// IS_ARCHIVE gives 96 &amp; 128 = 0, so false. A combined s returns true if even one of its
	/// bits matches.
	/// </summary>
	public bool IsSetting( GachaSettings s ) {
		return ( gachaSettingFlags & (int)s ) > 0; 
	}

	public GachaData.GachaCategory GachaType {
		get{ return gachaType; }
		set{
			// A value cast from an int that names no enum member, for example one sent by a
			// server, is stored as Rare instead of the raw number.
			if( Enum.IsDefined(typeof(GachaData.GachaCategory),value) == true ) {
				gachaType = value;
			}else{
				gachaType = GachaData.GachaCategory.Rare;
			}
		}
	}

	public int DisplayType {
		get{ return displayType; }
		set{ displayType = value; }
	}
	
	public int PriceType {
		get { return  priceType; }
		set { priceType = value; }
	}
	
	public int Price {
		get { return price; }
		set { price = value; }
	}
	
	public int Free {
		get;
		set;
	}
	
	public int GachaOpen {
		get { return gachaOpen; }
		set { gachaOpen = value; }
	}
	
	public int ItemId {
		get;
		set;
	}
	
	public bool burstable {
		get;
		set;
	}
	
	public int priority {
		get;
		set;
	}
	
	public int HitMonsterNum {
		get { return hitMonsterNum; }
		set { hitMonsterNum = value; }
	}

	public int MinRare {
		get { return minRare; }
		set { minRare = value; }
	}

	public int MaxRare {
		get { return maxRare; }
		set { maxRare = value; }
	}

	public int Overwrite {
		get { return overwrite; }
		set { overwrite = value; }
	}

	public string ArchiveTitle {
		get { return archiveTitle; }
		set { archiveTitle = value; }
	}

	public int LinkPositionId {
		get { return linkPositionId; }
		set { linkPositionId = value; }
	}

	public string LinkLabel {
		get { return linkLabel; }
		set { linkLabel = value; }
	}
	
	public Dictionary<int,int> Indicator {
		get { return indicator; }
		set { indicator = value; }
	}

	public Dictionary<int,int> BoxIndicator {
		get { return boxIndicator; }
		set { boxIndicator = value; }
	}
	
	public int BgId {
		get { return bgId; }
		set { bgId = value; }
	}

	public DungeonBgmData BGM {
		get { return m_bgm; }
		set { m_bgm = value; }
	}
	
	public string StartDateTime {
		get { return start_date_time; }
		set { start_date_time = value; }
	}
	
	public string EndDateTime {
		get { return end_date_time; }
		set { end_date_time = value; }
	}
	
	public int remainingSecond {
		get;
		set;
	}
	
	public int FreeSpecial {
		get { return freeSpecial; }
		set { freeSpecial = value; }
	}
	
	public int FreeSpecialMax {
		get { return freeSpecialMax; }
		set { freeSpecialMax = value; }
	}
	
	public bool visibility {
		get;
		set;
	}

	/// <summary>
	/// No default is given, so campaignIds and the campaign text properties below are null until
	/// set.
	/// </summary>
	public int[] campaignIds {
		get;
		set;
	}

	public string campaignTextMap {
		get;
		set;
	}

	public string campaignTextTop {
		get;
		set;
	}

	public string campaignText1 {
		get;
		set;
	}

	public string campaignText10 {
		get;
		set;
	}

	public int campaignRemainingSecond {
		get;
		set;
	}
	
	public string fixCampaignTextMap {
		get;
		set;
	}
	
	public string fixCampaignTextTop {
		get;
		set;
	}
	
	public string fixCampaignText1 {
		get;
		set;
	}
	
	public string fixCampaignText10 {
		get;
		set;
	}
	
	public int PlayCount {
		get;
		set;
	}

	public string ReplayGachaCount {
		get;
		set;
	}

	public void DumpLog( int id )
	{
	}

	/// <summary>
	/// Each member is a distinct power of two, covering 14 flags from 1 to 8192, so they combine
	/// with bitwise OR into one GachaSettingFlags int. For example, IS_GOLD_CARD | IS_NO_DUPLICATE
	/// = 9.
	/// </summary>
	public enum GachaSettings
	{
		IS_GOLD_CARD = 1,
		IS_SILVER_CARD = 2,
		IS_WEAPON_GACHA = 4,
		IS_NO_DUPLICATE = 8,
		IS_MARQUEE = 16,
		IS_ONE_GACHA = 32,
		IS_TEN_GACHA = 64,
		IS_ARCHIVE = 128,
		IS_FORCE_GACHA = 256,
		IS_SPOTLIGHT = 512,
		IS_NO_CLEAR = 1024,
		IS_MOVIE_GACHA = 2048,
		IS_STEPUP_GACHA = 4096,
		IS_ADVERTISE_GACHA_CARD = 8192,
	}
}
