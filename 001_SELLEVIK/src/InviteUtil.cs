/// <summary>
/// Helpers of the friend invite screen (PopupInvite, FriendInviteDialog).
/// </summary>
public static class InviteUtil
{
	/// <summary>
	/// The invite type a screen opens the invite screen with (data["type"], sent as the invite top
	/// request's type; 1 is the normal invite).
	/// </summary>
	public enum TransitionParam
	{
		CAMPAIGN = 2,
	}
}
