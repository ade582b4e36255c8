/*
 * Uses the same visibility rule as the daily drop banner: shown only when the weekly event info
 * exists and is valid and "ForceHide" is not true. When shown, both banner sprites are tinted with
 * the event's current colour while the event is running (IsNow) and with its next colour
 * otherwise. The day label is localized from the event's day text.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



public class WidgetDailyDropQuest : UICommonWidget
{
    [SerializeField]
    List<UISprite> BaseBanner;
    [SerializeField]
    UILabel DayLabel;
    [SerializeField]
    UILabel Descrption;

    bool ForceHide = false;
    //------
 
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb = null)
    {
        base.Initialize(data, cb);
        if (data != null)
        {
            ForceHide = data.ContainsKey("ForceHide") ? (bool)data["ForceHide"] : ForceHide;
        }
        SetupBanner();
    }

    protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb = null)
    {
        base.OnUpdateData(data, cb);
        // Cleared before reading so an update without "ForceHide" makes the banner visible again,
        // while Initialize keeps the earlier value.
        ForceHide = false;
        if (data != null)
        {
            ForceHide = data.ContainsKey("ForceHide") ? (bool)data["ForceHide"] : ForceHide;
        }
        SetupBanner();
    }
    
    bool IsValidData()
    {
        bool ret = false;

        WorldQuestData dropData = masterDataManager.Instance.worldQuestData;
        if (dropData != null)
        {
            WorldWeeklyEventInfo info = dropData.worldWeeklyEventInfo;
            if (info != null)
            {
                ret = info.IsValid;
            }
        }

        return ret;
    }

    void SetupBanner()
    {
        if ((IsValidData() == true) && (ForceHide == false))
        {
            gameObject.SetActive(true);

            WorldWeeklyEventInfo info = masterDataManager.Instance.worldQuestData.worldWeeklyEventInfo;
            Color color = info.IsNow ? info.GetColor(info.NowColor) : info.GetColor(info.NextColor);
            // BaseBanner must hold at least two sprites; only the first two are tinted.
            BaseBanner[0].color = color;
            BaseBanner[1].color = color;

            DayLabel.text = UIManager.LocalizeKey(info.GetDayText());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
