/// <summary>
/// Reads the invite URL, title and message from a server reply, each defaulting to an empty string.
/// Every call of its factory method copies them into a new SocialFriendInviteData.
/// </summary>
public class response_SOCIAL_FRIEND_INVITE : responseBase
{
	private string inviteUrl;
	private string inviteTitle;
	private string inviteMessage;

	public response_SOCIAL_FRIEND_INVITE(JSONObject json)
	{
		inviteUrl = json.GetString("inviteUrl", string.Empty);
		inviteTitle = json.GetString("inviteTitle", string.Empty);
		inviteMessage = json.GetString("inviteMessage", string.Empty);
	}

	public SocialFriendInviteData CreateSocialFacebookFriendFetch()
	{
		SocialFriendInviteData data = new SocialFriendInviteData();

		data.inviteUrl = inviteUrl;
		data.inviteTitle = inviteTitle;
		data.inviteMessage = inviteMessage;

		return data;
	}
}
