using System.Collections.Generic;

/// <summary>
/// The event rankings: a page of a ranking as RankingManager's request data names it (or the
/// caller's named parameters), read into masterDataManager.rankingInfo; the championship's overall
/// ranking (its request's option the kind, all seasons or the month, sent as dataType) is kept by
/// RankingManager too.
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
			if (data.Option is RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE)
			{
				request.AddRequestParam("dataType", (int)(RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE)data.Option);
			}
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
		RankingRequestData data = RankingManager.Instance.RequestData;
		if (data.EventType == RankingManager.EVENT_TYPE_CHAMPIONSHIP && data.Option is RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE)
		{
			RankingManager ranking = RankingManager.Instance;
			Dictionary<int, RankingInfo> overall = ((RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE)data.Option == RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE.ALL) ? ranking.championshipOverallRankindData_All : ranking.championshipOverallRankindData_Monthly;
			overall[data.ViewType] = masterDataManager.Instance.rankingInfo;
		}
	}
}
