
/// <summary>
/// The socket server's address and the time settings of each socket mode:
/// {"url", "multi":{...}, "pvp":{...}, "championship":{...}}, each mode with "pieceSendSec",
/// "hostKeepAliveSec", "guestKeepAliveSec", "timeOutSec", "backGroundLimit" (seconds) and
/// "useMessagePack" (0/1).
/// </summary>
public class response_GET_SOKET_SERVER_URL : responseBase
{
	public class TimeSetting
	{
		public float PieceSendSec;
		public float HostKeepAliveSec;
		public float GuestKeepAliveSec;
		public float TimeOutSec;
		public float BackGroundLimit;
		public bool UseMessagePack;

		protected TimeSetting(JSONObject json)
		{
			if (json == null)
			{
				return;
			}
			PieceSendSec = json.GetFloat("pieceSendSec", 0f);
			HostKeepAliveSec = json.GetFloat("hostKeepAliveSec", 0f);
			GuestKeepAliveSec = json.GetFloat("guestKeepAliveSec", 0f);
			TimeOutSec = json.GetFloat("timeOutSec", 0f);
			BackGroundLimit = json.GetFloat("backGroundLimit", 0f);
			UseMessagePack = json.GetInt("useMessagePack", 0) != 0;
		}
	}

	public class TimeSettingMulti : TimeSetting
	{
		public TimeSettingMulti(JSONObject json) : base(json)
		{
		}
	}

	public class TimeSettingPvP : TimeSetting
	{
		public TimeSettingPvP(JSONObject json) : base(json)
		{
		}
	}

	public class TimeSettingChampionship : TimeSetting
	{
		public TimeSettingChampionship(JSONObject json) : base(json)
		{
		}
	}

	public string url;
	public TimeSettingMulti multi;
	public TimeSettingPvP pvp;
	public TimeSettingChampionship championship;

	public response_GET_SOKET_SERVER_URL(JSONObject json)
	{
		url = json.GetString("url", string.Empty);
		multi = new TimeSettingMulti(json.GetJSONObject("multi"));
		pvp = new TimeSettingPvP(json.GetJSONObject("pvp"));
		championship = new TimeSettingChampionship(json.GetJSONObject("championship"));
	}

	/// <summary>
	/// The settings of the three modes, as the socket users read them.
	/// </summary>
	public SocketTimeData CreateSocketTimeData()
	{
		SocketTimeData data = new SocketTimeData();
		data.SetMultiTime(multi);
		data.SetPvPTime(pvp);
		data.SetChampionshipData(championship);
		return data;
	}
}
