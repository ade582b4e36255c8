/*
 * Builds the championship activities onto a shared APIRequest and reads their replies into
 * ChampionshipDataManager, which every method reaches through Data. Each request method copies the
 * caller's named parameters and then sets its request id, so the parameters go with that activity.
 * The top also chains a schedule activity when needed, plus a match status activity. On the reply
 * side, Response turns a missing or JSON-null reply into null. SetParts picks the schedule, status
 * and calendar out of any reply that carries them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The championship activities: each is named as its access (CHAMPIONSHIP_TOP ...) and carries the
/// caller's named parameters; the replies go to ChampionshipDataManager under their ManagementKey.
/// A reply's parts: the top data itself (TOP), "schedule" with its "serverUxTime" (SCHEDULE),
/// "matchStatus" (MATCH_STATUS), "calendarInfo" (CALENDAR_INFO); the round confirm and the battle
/// result are the match's result (MATCH_CONFIRM), the battle history's "battleHistoryList" into the
/// history of the kind the request asked for (BATTLE_HISTORY), the advice as it comes (ADVICE).
/// </summary>
public class APIAccessForChampionship
{
	/// <summary>
	/// The slots in ChampionshipDataManager that the replies are stored under; the round confirm
	/// and the battle result both fill MATCH_CONFIRM.
	/// </summary>
	public enum ManagementKey
	{
		TOP,
		MATCH_STATUS,
		MATCH_CONFIRM,
		SCHEDULE,
		SCHEDULE_PUSH_INFO,
		CALENDAR_INFO,
		BATTLE_HISTORY,
		ADVICE,
	}

	private const string KEY_SCHEDULE = "schedule";
	private const string KEY_MATCH_STATUS = "matchStatus";
	private const string KEY_CALENDAR_INFO = "calendarInfo";
	private const string KEY_BATTLE_HISTORY = "battleHistoryList";
	/// <summary>
	/// A top reply's "isBetaMode" of 1 turns the championship beta on in PvPSystem; any other
	/// value, or a missing field, turns it off.
	/// </summary>
	private const string KEY_BETA = "isBetaMode";

	/// <summary>
	/// The top, with the schedule (when the one kept does not cover the next day) and the match
	/// status as their own activities, as the arena's top asks them.
	/// </summary>
	public static void setRequestOnline_CHAMPIONSHIP_TOP(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_TOP, param);
		ChampionshipScheduleInfo schedule = Data.GetData<ChampionshipScheduleInfo>(ManagementKey.SCHEDULE);
		DateTime baseTime = UIUtil.ConvertUnixTimeToDateTime((schedule == null) ? 0 : schedule.NowTime);
		// Asks for the schedule when none is kept, or when HasSchedule finds no coverage for the
		// day after the kept schedule's NowTime.
		if (schedule == null || !schedule.HasSchedule(baseTime, baseTime.AddDays(1)))
		{
			// getType and range are added before the CHAMPIONSHIP_SCHEDULE id, so they belong to
			// that activity and not to the top.
			request.AddRequestParam("getType", 1);
			request.AddRequestParam("range", 2);
			request.SetRequestId(APIRequest.REQUEST_ID.CHAMPIONSHIP_SCHEDULE);
		}
		// The match status is always requested after the top, with no parameters of its own;
		// updateOnline_CHAMPIONSHIP_TOP reads it from the same result.
		request.SetRequestId(APIRequest.REQUEST_ID.CHAMPIONSHIP_MATCH_STATUS);
	}

	public static void setRequestOnline_CHAMPIONSHIP_MATCH_ENTRY(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_MATCH_ENTRY, param);
	}

	public static void setRequestOnline_CHAMPIONSHIP_MATCH_STATUS(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_MATCH_STATUS, param);
	}

	public static void setRequestOnline_CHAMPIONSHIP_ROUND_CONFIRM(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_ROUND_CONFIRM, param);
	}

	public static void setRequestOnline_CHAMPIONSHIP_BATTLE_RESULT(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_BATTLE_RESULT, param);
	}

	public static void setRequestOnline_CHAMPIONSHIP_BATTLE_HISTORY(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_BATTLE_HISTORY, param);
	}

	public static void setRequestOnline_CHAMPIONSHIP_SCHEDULE(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_SCHEDULE, param);
	}

	public static void setRequestOnline_CHAMPIONSHIP_ADVICE(APIRequest request, APIAccessParameter param)
	{
		SetRequest(request, APIAccessId.ID.CHAMPIONSHIP_ADVICE, param);
	}

	public static void updateOnline_CHAMPIONSHIP_TOP(APIRequestResult result)
	{
		JSONObject json = Response(result, APIAccessId.ID.CHAMPIONSHIP_TOP);
		if (json == null)
		{
			return;
		}
		// The top is stored first. The schedule and status calls below return quietly when their
		// activities were not part of this result.
		Data.SetData(ManagementKey.TOP, new ChampionshipTopInfo(json));
		PvPSystem.Instance.IsChampionshipBeta = json.GetInt(KEY_BETA, 0) == 1;
		updateOnline_CHAMPIONSHIP_SCHEDULE(result);
		updateOnline_CHAMPIONSHIP_MATCH_STATUS(result);
	}

	public static void updateOnline_CHAMPIONSHIP_MATCH_ENTRY(APIRequestResult result)
	{
		SetParts(Response(result, APIAccessId.ID.CHAMPIONSHIP_MATCH_ENTRY));
	}

	public static void updateOnline_CHAMPIONSHIP_MATCH_STATUS(APIRequestResult result)
	{
		JSONObject json = Response(result, APIAccessId.ID.CHAMPIONSHIP_MATCH_STATUS);
		if (json == null)
		{
			return;
		}
		// A status reply may wrap the status under "matchStatus", with the schedule or calendar
		// beside it; SetParts then stores each part. Otherwise the whole reply is the status.
		if (json.HasField(KEY_MATCH_STATUS))
		{
			SetParts(json);
		}
		else
		{
			Data.SetData(ManagementKey.MATCH_STATUS, new ChampionshipMatchStatus(json));
		}
	}

	public static void updateOnline_CHAMPIONSHIP_ROUND_CONFIRM(APIRequestResult result)
	{
		JSONObject json = Response(result, APIAccessId.ID.CHAMPIONSHIP_ROUND_CONFIRM);
		if (json == null)
		{
			return;
		}
		// Both the round confirm and the battle result keep the match's result under
		// MATCH_CONFIRM, then any schedule, status or calendar the reply carries.
		Data.SetData(ManagementKey.MATCH_CONFIRM, new ChampionshipMatchConfirm(json));
		SetParts(json);
	}

	public static void updateOnline_CHAMPIONSHIP_BATTLE_RESULT(APIRequestResult result)
	{
		JSONObject json = Response(result, APIAccessId.ID.CHAMPIONSHIP_BATTLE_RESULT);
		if (json == null)
		{
			return;
		}
		Data.SetData(ManagementKey.MATCH_CONFIRM, new ChampionshipMatchConfirm(json));
		SetParts(json);
	}

	public static void updateOnline_CHAMPIONSHIP_BATTLE_HISTORY(APIRequestResult result)
	{
		JSONObject json = Response(result, APIAccessId.ID.CHAMPIONSHIP_BATTLE_HISTORY);
		if (json == null)
		{
			return;
		}
		// The history object is created once and kept, so every later reply updates the same
		// object rather than a new one.
		ChampionshipHistoryInfo history = Data.GetData<ChampionshipHistoryInfo>(ManagementKey.BATTLE_HISTORY);
		if (history == null)
		{
			history = new ChampionshipHistoryInfo();
			Data.SetData(ManagementKey.BATTLE_HISTORY, history);
		}
		JSONObject list = json.GetJSONObject(KEY_BATTLE_HISTORY);
		// UpdateData gets the "battleHistoryList" part when it is present, or else the whole
		// reply, together with the request's own parameters.
		history.UpdateData((list != null) ? list : json, result.GetActivityRequest(RequestId(APIAccessId.ID.CHAMPIONSHIP_BATTLE_HISTORY)));
	}

	public static void updateOnline_CHAMPIONSHIP_SCHEDULE(APIRequestResult result)
	{
		SetParts(Response(result, APIAccessId.ID.CHAMPIONSHIP_SCHEDULE));
	}

	public static void updateOnline_CHAMPIONSHIP_ADVICE(APIRequestResult result)
	{
		JSONObject json = Response(result, APIAccessId.ID.CHAMPIONSHIP_ADVICE);
		if (json != null)
		{
			Data.SetData(ManagementKey.ADVICE, json);
		}
	}

	private static ChampionshipDataManager Data
	{
		get { return Singleton<ChampionshipDataManager>.Instance; }
	}

	/// <summary>
	/// Keeps the schedule, match status and calendar a reply carries.
	/// </summary>
	private static void SetParts(JSONObject json)
	{
		if (json == null)
		{
			return;
		}
		JSONObject schedule = json.GetJSONObject(KEY_SCHEDULE);
		// A part that is absent or a JSON null leaves the stored value untouched.
		if (schedule != null && !schedule.IsNull)
		{
			// The schedule info is built from the whole reply, while the status and calendar below
			// get only their own parts.
			Data.SetData(ManagementKey.SCHEDULE, new ChampionshipScheduleInfo(json));
		}
		JSONObject status = json.GetJSONObject(KEY_MATCH_STATUS);
		if (status != null && !status.IsNull)
		{
			Data.SetData(ManagementKey.MATCH_STATUS, new ChampionshipMatchStatus(status));
		}
		JSONObject calendar = json.GetJSONObject(KEY_CALENDAR_INFO);
		if (calendar != null && !calendar.IsNull)
		{
			Data.SetData(ManagementKey.CALENDAR_INFO, new ChampionshipCalendarInfo(calendar));
		}
	}

	private static void SetRequest(APIRequest request, APIAccessId.ID id, APIAccessParameter param)
	{
		// A null param or a null dictionary sends the activity with no parameters.
		if (param != null && param.m_parameterDictionary != null)
		{
			foreach (KeyValuePair<string, object> pair in param.m_parameterDictionary)
			{
				request.AddRequestParam(pair.Key, pair.Value);
			}
		}
		request.SetRequestId(RequestId(id));
	}

	private static JSONObject Response(APIRequestResult result, APIAccessId.ID id)
	{
		JSONObject json = result.GetActivityResponse(RequestId(id));
		// Folding a JSON null into null lets each caller test once.
		return (json == null || json.IsNull) ? null : json;
	}

	// An activity goes by its access's name.
	private static APIRequest.REQUEST_ID RequestId(APIAccessId.ID id)
	{
		// Enum.Parse throws ArgumentException when an access has no REQUEST_ID of the same name,
		// so both enums must share each name used here.
		return (APIRequest.REQUEST_ID)Enum.Parse(typeof(APIRequest.REQUEST_ID), id.ToString());
	}
}
