using System;
using System.Collections.Generic;

/// <summary>
/// The brother activities, each named as its access: the list BrotherManager asks for
/// (requestListViewType) and the requests about the user it names (requestTargetUserId).
/// </summary>
public class APIAccessForBrother
{
	public static void setRequestOnline_BROTHER(APIRequest request, APIAccessId.ID id, APIAccessParameter param)
	{
		BrotherManager brother = Singleton<BrotherManager>.Instance;
		if (id == APIAccessId.ID.BROTHER_LIST || id == APIAccessId.ID.BROTHER_UPDATE_MARK)
		{
			request.AddRequestParam("type", (int)brother.requestListViewType);
		}
		else
		{
			request.AddRequestParam("targetUserId", brother.requestTargetUserId);
		}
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
	/// A brother request to the user BrotherManager names, or to the user whose invite code is
	/// given (code).
	/// </summary>
	public static void setRequestOnline_BROTHER_APPLY(APIRequest request, APIAccessParameter param, string code)
	{
		if (!string.IsNullOrEmpty(code))
		{
			request.AddRequestParam("code", code);
		}
		else
		{
			request.AddRequestParam("targetUserId", Singleton<BrotherManager>.Instance.requestTargetUserId);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.BROTHER_APPLY);
	}

	/// <summary>
	/// {"list":[brothers], "newApplyCnt"}: the list asked for, by user id.
	/// </summary>
	public static void updateOnline_BROTHER(APIRequestResult result, APIAccessId.ID id)
	{
		JSONObject json = result.GetActivityResponse((APIRequest.REQUEST_ID)Enum.Parse(typeof(APIRequest.REQUEST_ID), id.ToString()));
		if (json == null)
		{
			return;
		}
		BrotherManager brother = Singleton<BrotherManager>.Instance;
		brother.NewApplyCnt = json.GetInt("newApplyCnt", brother.NewApplyCnt);
		JSONObject list = json.GetJSONObject("list");
		if (list == null)
		{
			return;
		}
		Dictionary<int, BrotherData> brothers = new Dictionary<int, BrotherData>();
		for (int i = 0; i < list.Count; i++)
		{
			BrotherData data = new BrotherData(list[i], brother.requestListViewType == BrotherManager.ListViewType.BROTHER);
			brothers[data.UserId] = data;
		}
		brother.SetList(brother.requestListViewType, brothers);
	}
}
