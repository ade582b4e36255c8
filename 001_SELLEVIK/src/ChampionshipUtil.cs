/*
 * Static helpers for championship screens: loading the logo widget, building sprite and banner
 * names from round and league values, a fixed reward background color, and month-end date
 * arithmetic used to find period boundaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChampionshipUtil
{
	public static UIBase LoadLogo(GameObject parent, Dictionary<string, object> _param = null)
	{
		if (parent == null)
		{
			return null;
		}
      // The GameObject overload forwards to the Transform overload, and both return null for a
      // null parent.
      return ChampionshipUtil.LoadLogo(parent.transform, _param);
   }
	public static UIBase LoadLogo(Transform parent, Dictionary<string, object> _param = null)
	{
		if (parent == null)
		{
			return null;
		}
		return UIManager.LoadCommonWidget("UIPrefabs/WidgetChampionshipLogo", _param, parent, true);
	}
	public static string GetAttributeSpriteName(int _attr)
	{
		if (_attr > 0)
		{
			// Pads the attribute to three digits, so 7 becomes "PVP_Top_Attribute_007"; zero or
			// negative values use "_001".
			return "PVP_Top_Attribute_" + _attr.ToString("D3");
		}
		return "PVP_Top_Attribute_001";
	}
	/// <summary>
	/// For example, ROOKIE with round value 2 and a victory gives
	/// "PVP_Top_Banner_Rookie_Large_002_02". Level types other than ROOKIE and VETERAN add no
	/// segment.
	/// </summary>
	public static string GetTopBannerName(PvPInfomation.RoundType _roundType, PvPInfomation.LeagueLevelType _LevelType, bool _victory)
	{
		string text = "PVP_Top_Banner";
		switch (_LevelType)
		{
		case PvPInfomation.LeagueLevelType.ROOKIE:
			text += "_Rookie";
			break;
		case PvPInfomation.LeagueLevelType.VETERAN:
			text += "_Veteran";
			break;
		}
		text = text + "_Large_" + ((int)_roundType).ToString("D3");
		if (_victory)
		{
			text += "_02";
		}
		else
		{
			text += "_01";
		}
		return text;
	}
	public static Color ChampionshipRewardBGColor()
	{
		return Util.convertColor(160f, 160f, 160f, 255f);
	}

	/// <summary>
	/// Builds the first day of the next month at midnight, steps back to the last day of the input
	/// month, then steps back to the requested weekday. If the month ends on a Wednesday, three
	/// more steps reach its last Sunday. The input's time of day is dropped.
	/// </summary>
	public static DateTime GetLastDate(DateTime _input, DayOfWeek _date)
	{
		DateTime dateTime = new DateTime(_input.Year, _input.Month, 1);
		dateTime = dateTime.AddMonths(1);
		while (dateTime.Month != _input.Month)
		{
			dateTime = dateTime.AddDays(-1.0);
		}
		while (dateTime.DayOfWeek != _date)
		{
			dateTime = dateTime.AddDays(-1.0);
		}
		return dateTime;
	}
	/// <summary>
	/// Uses the end of the current month's last Sunday as a cutoff. Before the cutoff, it returns
	/// the day after the last Sunday of the month _month - 1 ahead; after it, it returns the last
	/// Monday of the month _month ahead.
	/// </summary>
	public static DateTime GetStartDate(DateTime _nowDate, int _month)
	{
		DateTime lastDate = ChampionshipUtil.GetLastDate(_nowDate, DayOfWeek.Sunday);
		lastDate = lastDate.AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
		if (lastDate > _nowDate)
		{
			DateTime lastDate2 = ChampionshipUtil.GetLastDate(_nowDate.AddMonths(_month - 1), DayOfWeek.Sunday);
			lastDate2 = lastDate2.AddDays(1.0);
			return lastDate2;
		}
		return ChampionshipUtil.GetLastDate(_nowDate.AddMonths(_month), DayOfWeek.Monday);
	}
	/// <summary>
	/// Uses the same cutoff and returns the end of a last Sunday: that of the month _month ahead
	/// before the cutoff, or of the month _month + 1 ahead after it.
	/// </summary>
	public static DateTime GetEndDate(DateTime _nowDate, int _month)
	{
		DateTime lastDate = ChampionshipUtil.GetLastDate(_nowDate, DayOfWeek.Sunday);
		lastDate = lastDate.AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
		if (lastDate > _nowDate)
		{
			return ChampionshipUtil.GetLastDate(_nowDate.AddMonths(_month), DayOfWeek.Sunday).AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
		}
		return ChampionshipUtil.GetLastDate(_nowDate.AddMonths(_month + 1), DayOfWeek.Sunday).AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
	}
}
