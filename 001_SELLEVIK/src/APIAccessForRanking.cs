using System.Collections.Generic;

/// <summary>
/// The event rankings: a page of a ranking as RankingManager's request data names it (or the
/// caller's named parameters), read into masterDataManager.rankingInfo.
/// </summary>
public class APIAccessForRanking
{
	public static void setRequestOnline_GET_EVENT_RANKING(APIRequest request, APIAccessParameter param)
	{
		RankingRequestData data = param.m_RankingRequestData;
		if (data != null)
		{
			request.AddRequestParam("eventId", data.EventId);
			request.AddRequestParam("eventType", data.EventType);
			if (data.RankingType != null)
			{
				request.AddRequestParam("rankingType", data.RankingType);
			}
			request.AddRequestParam("viewType", data.ViewType);
			request.AddRequestParam("limit", data.Limit);
			request.AddRequestParam("offset", data.Offset);
			request.AddRequestParam("upper", data.Upper);
			request.AddRequestParam("lower", data.Lower);
		}
		else if (param.m_parameterDictionary != null)
		{
			foreach (KeyValuePair<string, object> pair in param.m_parameterDictionary)
			{
				request.AddRequestParam(pair.Key, pair.Value);
			}
		}
		request.SetRequestId(APIRequest.REQUEST_ID.RANKING_LIST);
	}

	public static void updateOnline_GET_EVENT_RANKING(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.RANKING_LIST);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.rankingInfo = new RankingInfo(json);
	}
}
