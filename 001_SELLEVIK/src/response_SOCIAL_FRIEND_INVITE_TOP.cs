/*
 * Parses a friend-invite top reply into flat fields plus a list of reward entries, then converts
 * them into SocialFriendInviteTopData on request. Each element of friendInviteList becomes a
 * response_SOCIAL_FRIEND_INVITE_TOP_LIST, which SocialFriendInviteTopListData.init reads during
 * conversion. Missing keys fall back to 0, false or empty strings, except the asset bundle paths.
 */
using System.Collections.Generic;

public class response_SOCIAL_FRIEND_INVITE_TOP : responseBase
{
    private int openUnixTime;
    private int closeUnixTime;
    private int friendInviteNum;
    private bool cautionFlg;
    private int useCode;
    private int imgType;
    private string assetbundlePath;
    private string accessPath;
    private List<response_SOCIAL_FRIEND_INVITE_TOP_LIST> inviteList = new List<response_SOCIAL_FRIEND_INVITE_TOP_LIST>();

    public response_SOCIAL_FRIEND_INVITE_TOP(JSONObject json)
    {
        openUnixTime = json.GetInt("openUnixTime", 0);
        closeUnixTime = json.GetInt("closeUnixTime", 0);
        friendInviteNum = json.GetInt("friendInviteNum", 0);
        // Any positive cautionFlg counts as true; 0, negative values and a missing key all give
        // false.
        cautionFlg = json.GetInt("cautionFlg", 0) > 0 ? true : false;
        useCode = json.GetInt("useCode", 0);
        imgType = json.GetInt("imgType", 0);

        // アセットバンドル
        JSONObject assetbundleObject = json.GetJSONObject("assetbundle");
        // Without an assetbundle object, both paths stay null rather than empty, and that null is
        // copied into the created data.
        if (assetbundleObject != null)
        {
            assetbundlePath = assetbundleObject.GetString("assetbundlePath", string.Empty);
            accessPath = assetbundleObject.GetString("accessPath", string.Empty);
        }

        // A reply without "friendInviteList" leaves the invite list empty.
        JSONObject bobj = json.GetJSONObject("friendInviteList");
        for (int i = 0; bobj != null && i < bobj.Count; ++i)
        {
            inviteList.Add(new response_SOCIAL_FRIEND_INVITE_TOP_LIST(bobj[i]));
        }
    }

    public SocialFriendInviteTopData CreateSocialFriendInviteTopData()
    {
        SocialFriendInviteTopData data = new SocialFriendInviteTopData();

        data.openUnixTime = this.openUnixTime;
        data.closeUnixTime = this.closeUnixTime;
        data.friendInviteNum = this.friendInviteNum;
        data.cautionFlg = this.cautionFlg;
        data.UseCode = this.useCode;
        data.ImgType = this.imgType;

        // アセットバンドル
        data.assetbundlePath = this.assetbundlePath;
        data.accessPath = this.accessPath;

        // A fresh list is built on each call, so every returned data object gets its own list of
        // newly initialised entries.
        List<SocialFriendInviteTopListData> inviteObList = new List<SocialFriendInviteTopListData>();
        foreach (response_SOCIAL_FRIEND_INVITE_TOP_LIST inviteInfo in this.inviteList)
        {
            SocialFriendInviteTopListData listData = new SocialFriendInviteTopListData();
            listData.init(inviteInfo);
            inviteObList.Add(listData);
        }
        data.inviteList = inviteObList;
        return data;
    }
}

/// <summary>
/// One reward entry of the invite list; it reads its fields only when the object has an achievement
/// key.
/// </summary>
public class response_SOCIAL_FRIEND_INVITE_TOP_LIST : responseBase
{
    public string achievement;
    public int assetCategoryId;
    public int assetValue;
    public int assetNum;
    public string assetInfo;
    public int patternFlg;
    public int checkValue;
    public string title;
    public string message;

    public response_SOCIAL_FRIEND_INVITE_TOP_LIST(JSONObject json)
    {
        // A null entry, or one lacking achievement, leaves every field at its default: null
        // strings and zero ints. An entry that has achievement but lacks other keys gets empty
        // strings instead.
        if (json != null && json.HasField("achievement"))
        {
            achievement = json.GetString("achievement", string.Empty);
            assetCategoryId = json.GetInt("assetCategoryId", 0);
            assetValue = json.GetInt("assetValue", 0);
            assetNum = json.GetInt("assetNum", 0);
            assetInfo = json.GetString("assetInfo", string.Empty);
            patternFlg = json.GetInt("patternFlg", 0);
            checkValue = json.GetInt("checkValue", 0);
            title = json.GetString("title", string.Empty);
            message = json.GetString("message", string.Empty);
        }
    }
}
