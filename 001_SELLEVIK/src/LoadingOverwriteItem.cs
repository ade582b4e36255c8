using UnityEngine;
using System;

/// <summary>
/// One loading-screen overwrite rule; the times are Unix seconds in UTC.
/// </summary>
public class LoadingOverwriteItem
{
	public int BeforeTypes;					// どの表示対象("none" or "from" or "backgroud")
	public int AfterType;					// none or to or backgroud
	public int StartTime;					// startTime
	public int EndTime;						// endTime
	public int GachaThemeId;				// gachaThemeId
	public bool LogicContinue;				// logicContinue
	public UITransitionComponent.TRANSITION_ADDITIONAL_BEFORE_TYPE AdditionalBeforeType;				// define ( none or open or close )
	public int Lot;						// lot
	public int Priority;					// priority
	public string Text;						// text

	public LoadingOverwriteItem(){}

	//--------------------------------------------------------------------------------
	// ローディングイベント状態
	//--------------------------------------------------------------------------------
	public LoadingInfo.EventState GetState()
	{
		// Same check as LoadingInfoItem.GetState: both ends are inclusive, and the int cast has
		// the same 2038 limit.
		TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		int unix_ts = (int)ts.TotalSeconds;
		if (unix_ts < StartTime)
		{
			return LoadingInfo.EventState.SCHEDULED;
		}
		else
		{
			if (unix_ts > EndTime)
			{
				return LoadingInfo.EventState.CLOSED;
			}
			return LoadingInfo.EventState.OPEN;
		}
	}
}
