/*
 * Holds social-feature state: LINE URL scheme info, friend invite data and its top-screen data,
 * campaign code data, a community info response, a community list, and banner URL and pass
 * strings. Callers set all of it through public fields or plain setters. The constructor creates
 * the campaign code data and an empty community list. The invite data and community info stay null
 * until assigned. The remaining classes hold invite settings and invite reward rows; a reward row
 * is filled from a response object through init.
 */
using System.Collections.Generic;
using UnityEngine;

//
// ソーシャルデータ
//
public class SocialData
{
	///
	/// public
	///
	public response_SOCIAL_LINE_URLSCHEME_INFO lineUrlschemeInfo;

    public SocialFriendInviteData friendInviteData;
    public SocialFriendInviteTopData friendInviteTopData;
    // キャンペーンコードデータ
    public SocialCampaignCodeData SocialCampaignCodeData;

    /// <summary>
    /// Plain flag, false by default; this class neither sets nor reads it.
    /// </summary>
    public bool isReqdFriendInviteData;

	///
	/// Private.
	///
    response_SOCIAL_COMMUNITY_INFO m_communityInfo;
    private List<CommunityData> m_communityList;

    /// <summary>
    /// Both start as empty strings, so the getters return "" rather than null before any setter
    /// runs.
    /// </summary>
    private string m_lobiBannerUrl = string.Empty;
    private string m_lobiBannerPass = string.Empty;
    /// <summary>
    /// Starts at 0 and changes only through SetInviteRegistStatus.
    /// </summary>
    public int inviteRegistStatus
    {
        get;
        private set;
    }
    public SocialData()
    {
        inviteRegistStatus = 0;
        SocialCampaignCodeData = new SocialCampaignCodeData();
        m_communityList = new List<CommunityData>();
    }

    public response_SOCIAL_COMMUNITY_INFO GetCommunityInfo()
    {
        return m_communityInfo;
    }
    public void SetCommunityInfo(response_SOCIAL_COMMUNITY_INFO value)
    {
        m_communityInfo = value;
    }

    public void SetInviteRegistStatus(int status)
    {
        this.inviteRegistStatus = status;
    }

    public void SetLobiBannerUrl(string value)
    {
        m_lobiBannerUrl = value;
    }

    public string GetLobiBannerUrl()
    {
        return m_lobiBannerUrl;
    }

    public void SetLobiBannerPass(string value)
    {
        m_lobiBannerPass = value;
    }

    public string GetLobiBannerPass()
    {
        return m_lobiBannerPass;
    }

    /// <summary>
    /// Appends as given, with no check for null entries or duplicates.
    /// </summary>
    public void AddCommunityList(CommunityData data)
    {
        m_communityList.Add(data);
    }

    /// <summary>
    /// Returns the live list, not a copy, so a caller's edits change this object's state.
    /// </summary>
    public List< CommunityData > GetCommunityList()
    {
        return m_communityList;
    }

    /// <summary>
    /// Empties the list in place rather than replacing it, so any list reference obtained earlier
    /// from GetCommunityList also becomes empty.
    /// </summary>
    public void ClearCommunityList()
    {
        if (m_communityList != null)
        {
            m_communityList.Clear();
        }
    }
}

/// <summary>
/// Invite count and texts start at 0 and empty strings. INVITE_TYPE starts at 1 and counts up, so
/// TWITTER is 2 and LINE_BROTHER is 8.
/// </summary>
public class SocialFriendInviteData
{
    public enum INVITE_TYPE
    {
        FACEBOOK = 1,
        TWITTER,
        LINE,
        MAIL,
        FRIEND_CODE,
        LINE_MULTI,
        COPY,
        LINE_BROTHER,
    }

    public int inviteNum { get; set; }
    public string inviteUrl { get; set; }
    public string inviteTitle { get; set; }
    public string inviteMessage { get; set; }

    public SocialFriendInviteData()
    {
        inviteNum = 0;
        inviteUrl = string.Empty;
        inviteTitle = string.Empty;
        inviteMessage = string.Empty;
    }
}

public class SocialFriendInviteTopData
{
    public enum BG_TYPE
    {
        NORMAL,     // 通常
        FREE_GACHA, // 無料召喚
    }

    // データタイプ
    public enum IMG_TYPE
    {
        NORMA = 1,
        MONSTER = 2
    }
    public enum INVITE_TYPE
    {
        NORMAL_INVITE = 1, //    通常招待（イベント時とか、機内モード対応）
        COMEBACK_INVITE = 2, // カムバック招待（長期間ログインなしに実施）
    }

    /// <summary>
    /// USE_ALL's value 3 equals USE_WITH_ID combined with USE_WITH_URL (1 | 2).
    /// </summary>
    public enum USE_CODE_TYPE
    {
        DONT = 0,// 使用しない
        USE_WITH_ID = 1, // ID埋め込み文字列使用
        USE_WITH_URL = 2,// URL必要(距離フレンドコードはここ)
        USE_ALL = 3,// ID、URL使用
    }
    /// <summary>
    /// Public field that BgType exposes read-only; it starts at NORMAL, and only direct writes to
    /// this field change it.
    /// </summary>
    public BG_TYPE m_bgType = BG_TYPE.NORMAL;
    public int openUnixTime { get; set; }
    public int closeUnixTime { get; set; }
    public int friendInviteNum { get; set; }
    public bool cautionFlg { get; set; }
    public string assetbundlePath { get; set; }
    public string accessPath{ get; set; }
    /// <summary>
    /// Stored as a plain int, not as USE_CODE_TYPE, so any number the caller assigns is kept.
    /// </summary>
    public int UseCode { get; set; }
    public int ImgType { get; set; }
    public BG_TYPE BgType{
        get { return m_bgType; }
    }

    /// <summary>
    /// Starts empty, so callers can add rows without a null check.
    /// </summary>
    public List<SocialFriendInviteTopListData> inviteList = new List<SocialFriendInviteTopListData>();
}

/// <summary>
/// Read-only reward row; every field keeps its default (0 or null) until init runs.
/// </summary>
public class SocialFriendInviteTopListData
{

        public enum REWARD_PATTERN
        {
            INSTALL = 1,
            MULTI_PLAY_NUM = 2,
            BROTHER_LEVEL = 3
        }

        private string achievement;
        private int assetCategoryId;
        private int assetValue;
        private int assetNum;
        private string assetInfo;
        private int patternFlg;
        private int checkValue;
        private string title;
        private string message;

        public SocialFriendInviteTopListData()
        {
        }

        /// <summary>
        /// Copies all nine values from the response, which must be non-null. Calling it again
        /// overwrites the earlier values.
        /// </summary>
        public void init(response_SOCIAL_FRIEND_INVITE_TOP_LIST data)
        {
            achievement = data.achievement;
            assetCategoryId = data.assetCategoryId;
            assetValue = data.assetValue;
            assetNum = data.assetNum;
            assetInfo = data.assetInfo;
            patternFlg = data.patternFlg;
            checkValue = data.checkValue;
            title = data.title;
            message = data.message;
        }
        public string Title
        {
            get
            {
                return title;
            }
        }
        public string Message
        {
            get
            {
                return message;
            }
        }
        public string Achievement
        {
            get
            {
                return achievement;
            }
        }
        public int AssetCategoryId
        {
            get
            {
                return assetCategoryId;
            }
        }
        public int AssetValue
        {
            get
            {
                return assetValue;
            }
        }
        public int AssetNum
        {
            get
            {
                return assetNum;
            }
        }
        public string AssetInfo
        {
            get
            {
                return assetInfo;
            }
        }
        public int PatternFlg
        {
            get
            {
                return patternFlg;
            }
        }
        public int CheckValue
        {
            get
            {
                return checkValue;
            }
        }
    }
