using System;
using System.Collections.Generic;

/// <summary>
/// The guild activities: each is named as its access (GUILD_INFO, GUILD_LEAVE ...) and carries the
/// caller's named parameters; the reply goes to GuildManager (a member list asked with isJoinReq
/// as the join requests).
/// </summary>
public class APIAccessForGuild
{
	public static void setRequestOnline_GUILD(APIRequest request, APIAccessId.ID id, APIAccessParameter param)
	{
		if (param.m_parameterDictionary != null)
		{
			foreach (KeyValuePair<string, object> pair in param.m_parameterDictionary)
			{
				request.AddRequestParam(pair.Key, pair.Value);
			}
		}
		request.SetRequestId((APIRequest.REQUEST_ID)Enum.Parse(typeof(APIRequest.REQUEST_ID), id.ToString()));
	}

	/// <summary>
	/// The guilds that invite the player ("addCReq": with the count).
	/// </summary>
	public static void setRequestOnline_GUILD_USER_RECRUIT(APIRequest request, APIAccessParameter param)
	{
		setRequestOnline_GUILD(request, APIAccessId.ID.GUILD_USER_RECRUIT, param);
	}

	public static void updateOnline_GUILD(APIRequestResult result, APIAccessId.ID id)
	{
		APIRequest.REQUEST_ID requestId = (APIRequest.REQUEST_ID)Enum.Parse(typeof(APIRequest.REQUEST_ID), id.ToString());
		JSONObject json = result.GetActivityResponse(requestId);
		if (json == null)
		{
			return;
		}
		JSONObject request = result.GetActivityRequest(requestId);
		Singleton<GuildManager>.Instance.SetResponse(id, json, request != null && request.GetInt("isJoinReq", 0) != 0);
	}
}
