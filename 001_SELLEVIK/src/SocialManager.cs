using System;
using UnityEngine;

/// <summary>
/// Sharing to other apps: LINE messages (a multiplayer room's invite, a brother request, a friend
/// invite), made from the LINE URL scheme reply and the invite data, and tweets. A message is
/// handed to the app through its URL (LINE's text message, Twitter's tweet form).
/// </summary>
public static class SocialManager
{
	private const string LINE_MESSAGE_URL = "line://msg/text/{0}";
	private const string TWEET_URL = "https://twitter.com/intent/tweet?text={0}&url={1}";

	/// <summary>
	/// The LINE message that invites friends to the player's multiplayer room of the stage.
	/// </summary>
	public static string GetLineConnectForMultiMessage(int dungeonId)
	{
		response_SOCIAL_LINE_URLSCHEME_INFO scheme = masterDataManager.Instance.socialData.lineUrlschemeInfo;
		if (scheme == null)
		{
			return string.Empty;
		}
		string stageName = string.Empty;
		string areaName = string.Empty;
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(dungeonId);
		if (stage != null)
		{
			stageName = stage.Name;
			var area = MasterDataAssets.GetWorldArea(stage.WorldAreaID);
			if (area != null)
			{
				areaName = area.Name;
			}
		}
		return scheme.getMultiLineMessageForShare(masterDataManager.Instance.userDataInfo.UserCode, stageName, areaName, dungeonId);
	}

	/// <summary>
	/// Sends over LINE the player's brother request (its link).
	/// </summary>
	public static void LineConnectForBrotherApply()
	{
		response_SOCIAL_LINE_URLSCHEME_INFO scheme = masterDataManager.Instance.socialData.lineUrlschemeInfo;
		if (scheme != null)
		{
			OpenLine(scheme.getBrotherLineMessageForShare(masterDataManager.Instance.userDataInfo.UserCode));
		}
	}

	/// <summary>
	/// Sends over LINE the player's friend invite (its message and link).
	/// </summary>
	public static void LineConnectForInvite()
	{
		SocialFriendInviteData invite = masterDataManager.Instance.socialData.friendInviteData;
		if (invite != null)
		{
			OpenLine(invite.inviteMessage + "\n" + invite.inviteUrl + (int)SocialFriendInviteData.INVITE_TYPE.LINE);
		}
	}

	public static void TwitterConnect(string message, string url)
	{
		Application.OpenURL(string.Format(TWEET_URL, Uri.EscapeDataString(message ?? string.Empty), Uri.EscapeDataString(url ?? string.Empty)));
	}

	private static void OpenLine(string message)
	{
		Application.OpenURL(string.Format(LINE_MESSAGE_URL, Uri.EscapeDataString(message ?? string.Empty)));
	}
}
