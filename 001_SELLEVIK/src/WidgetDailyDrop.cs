/*
 * Shows or hides a weekly-event banner based on the world quest master data. The banner is active
 * only when the weekly event info exists, reports IsValid, and the caller has not passed
 * "ForceHide" as true. When shown, one of six day icons is lit from NowWeekId, and the day and
 * description labels are filled from the event info. Initialize and OnUpdateData both end in
 * SetupBanner, and SetAdjustPosition places the banner relative to another position.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



public class WidgetDailyDrop : UICommonWidget
{
    [SerializeField]
    UISprite BaseBanner;
    [SerializeField]
    UILabel DayLabel;
    [SerializeField]
    UILabel Descrption;
    [SerializeField]
    List<UISprite> Icons;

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
        // Reset first so an update without "ForceHide" shows the banner again; Initialize instead
        // keeps the current value when the key is absent.
        ForceHide = false;
        if (data != null)
        {
            ForceHide = data.ContainsKey("ForceHide") ? (bool)data["ForceHide"] : ForceHide;
        }
        SetupBanner();
    }
    
    public bool IsValidData()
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
        if ((IsValidData() == true) && (ForceHide==false))
        {
            gameObject.SetActive(true);

            WorldWeeklyEventInfo info = masterDataManager.Instance.worldQuestData.worldWeeklyEventInfo;
            if (Icons != null)
            {
                // Indexes 0 to 5 are used, so Icons needs at least six entries; a null list skips
                // the icons, but the labels are still set.
                for (int idx = 0; idx < 6; ++idx)
                {
                    Icons[idx].gameObject.SetActive(false);
                }

                int bitDayCode = info.NowWeekId;
                // NowWeekId 1 to 5 lights icon NowWeekId-1 (e.g. 3 lights Icons[2]); 0, negative
                // values, or 6 and above all light the last icon, Icons[5].
                if ((bitDayCode > 0) && (bitDayCode < 6))
                {
                    Icons[bitDayCode - 1].gameObject.SetActive(true);
                }
                else
                {
                    Icons[5].gameObject.SetActive(true);
                }
            }

            DayLabel.text = UIManager.LocalizeKey(info.GetDayText());
            Descrption.text = info.GetText();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetAdjustPosition(Vector3 basePos)
    {
        // Places the banner 250 units below basePos.y, with x and z reset to 0 in local space.
        gameObject.transform.localPosition = new Vector3(0.0f, basePos.y - 250.0f, 0.0f);
    }
}
