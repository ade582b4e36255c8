using System.Collections.Generic;

/// <summary>
/// A skill event's bonus setting ("eventSettingInfo"): which kind of skill it favours (by its
/// attribute or by its attack shape) and the rate (in hundredths) for each value.
/// </summary>
public class EventSettingInfoData
{
	/// <summary>
	/// Type's values.
	/// </summary>
	public enum BonusType
	{
		属性 = 1,		// スキルの属性
		攻撃形状 = 2,	// スキルの攻撃形状
	};

	public class SettingData
	{
		public int value;	// 属性 or 攻撃形状
		public int rate;	// 100 = 1.0倍
	}

	public int Type { get; private set; }
	public List<SettingData> SettingDataList { get; private set; }

	/// <summary>
	/// Reads the "eventSettingInfo" object of the given response; without one, Type is 0 and the
	/// list empty.
	/// </summary>
	public EventSettingInfoData(JSONObject json)
	{
		SettingDataList = new List<SettingData>();
		JSONObject info = json.GetJSONObject("eventSettingInfo");
		if (info == null)
		{
			return;
		}
		Type = info.GetInt("type", 0);
		JSONObject list = info.GetJSONObject("settingData");
		for (int i = 0; list != null && i < list.Count; i++)
		{
			SettingData data = new SettingData();
			data.value = list[i].GetInt("value", 0);
			data.rate = list[i].GetInt("rate", 100);
			SettingDataList.Add(data);
		}
	}
}
