/*
 * Holds two weekly quest entries, the current one and the next one, each with an ID, a text, a
 * color index and remaining seconds. It chooses between them by time since construction, measured
 * with the local clock. IsNow stays true while the elapsed seconds are below RemainingSecond, and
 * GetDayText, GetText and GetColor return the current entry while IsNow is true and the next one
 * after that. IsValid applies the same test to NextRemainingSecond. Static helpers attach the
 * daily-drop widget and build the weekly info web address.
 */
using System;
using UnityEngine;

/// <summary>
/// 週替わりクエスト情報用構造体
/// </summary>
public class WorldWeeklyEventInfo
{
    public enum ColorIndex
    {
        ALL = 0,
        FIRE = 1,
        WATER = 2,
        EARTH = 3,
        LIGHT = 4,
        DARK = 5,
        OFF = 6,
    }

    public WorldWeeklyEventInfo()
    {
        this.now_week_id = 0;
        this.next_week_id = 0;
        this.now_text = null;
        this.next_text = null;
        // Starting at -1 makes IsNow and IsValid false right after construction (0 elapsed is not
        // below -1) until real values are set.
        this.now_remaining = -1;
        this.next_remaining = -1;

        // Uses local DateTime.Now; IsNow and IsValid read the same clock, so elapsed time stays
        // consistent within this class.
        var currentTime = System.DateTime.Now - new DateTime(1970, 1, 1);
        this.creationTimeStamp = (int)currentTime.TotalSeconds;
    }

    public int NowWeekId
    {
		get
		{
			return this.now_week_id;
		}
		set
		{
			this.now_week_id = value;
		}
    }

    public int NextWeekId
    {
		get
		{
			return this.next_week_id;
		}
		set
		{
			this.next_week_id = value;
		}
	}

    public string NowText
    {
        get { return this.now_text; }
        set { this.now_text = value; }
    }

    public string NextText
    {
        get { return this.next_text; }
        set { this.next_text = value; }
    }

    public int RemainingSecond
    {
        get { return this.now_remaining; }
        set { this.now_remaining = value; }
    }

    public int NextRemainingSecond
    {
        get { return this.next_remaining; }
        set { this.next_remaining = value; }
    }

    public string GetDayText()
    {
        // The key is built from the active entry; for example NowWeekId 3 while IsNow is true
        // gives "DAY_3".
        string text = "DAY_";

        if (IsNow)
        {
            text += NowWeekId.ToString();
        }
        else
        {
            text += NextWeekId.ToString();
        }

        return text;
    }

    public string GetText()
    {
        if (IsNow)
        {
            return NowText;
        }
        else
        {
            return NextText;
        }
    }

    public int NowColor
    {
        get { return this.now_color; }
        set { this.now_color = value; }
    }

    public int NextColor
    {
        get { return this.next_color; }
        set { this.next_color = value; }
    }

    /// <summary>
    /// The order matches ColorIndex, so casting an enum value indexes this array; OFF at 6 is the
    /// fallback color.
    /// </summary>
    public Color[] ElementColors = new Color[]
    {
        new Color32(96, 49, 20, 255),
        new Color32(200, 0, 0, 255),
        new Color32(0, 80, 175, 255),
        new Color32(10, 122, 0, 255),
        new Color32(255, 170, 0, 255),
        new Color32(114, 13, 178, 255),
        new Color32(46, 29, 12, 255),
    };

    public Color GetColor(int checkAgainstElement = -1)
    {
        if (IsNow)
        {
            // The default -1 skips this comparison. A given element that differs from the active
            // color returns OFF; for example NowColor 1 checked against 2 gives OFF.
            if (checkAgainstElement > -1 && checkAgainstElement != NowColor)
            {
                return ElementColors[(int)ColorIndex.OFF];
            }
            else
            {
                // An index outside the array also falls back to OFF instead of throwing.
                if (NowColor >= 0 && NowColor < ElementColors.Length)
                {
                    return ElementColors[NowColor];
                }
                else
                {
                    return ElementColors[(int)ColorIndex.OFF];
                }
            }
        }
        else
        {
            // Same rules as the current-entry branch, applied to NextColor once the current entry
            // has expired.
            if (checkAgainstElement > -1 && checkAgainstElement != NextColor)
            {
                return ElementColors[(int)ColorIndex.OFF];
            }
            else
            {
                if (NextColor >= 0 && NextColor < ElementColors.Length)
                {
                    return ElementColors[NextColor];
                }
                else
                {
                    return ElementColors[(int)ColorIndex.OFF];
                }
            }
        }
    }

    public int InformationID
    {
        get { return this.informationID; }
        set { this.informationID = value; }
    }

    public bool IsNow
    {
        get
        {
            var currentTime = System.DateTime.Now - new DateTime(1970, 1, 1);
            var now = (int)currentTime.TotalSeconds;

            int diff = now - creationTimeStamp;
            // With RemainingSecond 600, the current entry stays active through 599 elapsed
            // seconds.
            if (diff < RemainingSecond)
            {
                return true;
            }

            return false;
        }
    }

    public bool IsValid
    {
        get
        {
            var currentTime = System.DateTime.Now - new DateTime(1970, 1, 1);
            var now = (int)currentTime.TotalSeconds;

            int diff = now - creationTimeStamp;
            // Uses the next entry's remaining seconds, so validity can outlast the current entry.
            if (diff < NextRemainingSecond)
            {
                return true;
            }

            return false;
        }
    }

    public static WidgetDailyDropQuest AddDailyDropBanner(GameObject Parent, bool ForceHide = false)
    {
		System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();
		// ForceHide is handed to the widget loader as an option keyed "ForceHide".
		dic.Add("ForceHide", ForceHide);

        WidgetDailyDropQuest retWidget = null;

        UIBase ui = UIManager.LoadCommonWidget("DailyDrop", dic, null, true);
        if (ui != null)
        {
            // The loaded widget's local scale is saved and set again after it is attached under
            // Parent.
            Vector3 oldScale = ui.gameObject.transform.localScale;
            GameObject instanceObj = NGUITools.AddChildWithoutInstantiate(Parent, ui.gameObject);
            instanceObj.transform.localScale = oldScale;
            retWidget = instanceObj.GetComponent<WidgetDailyDropQuest>();
        }
        // Returns null when loading fails or when the attached object has no WidgetDailyDropQuest
        // component.
        return retWidget;
    }

    public static string GetWebViewURL()
    {
        // Appends the weekly info path to the API root returned by NpAddrController.
        return NpAddrController.GetApiRootUrl() + "information/WeeklyInfo";
    }

    private int now_week_id;
    private int next_week_id;
    private string now_text;
    private string next_text;
    private int now_remaining;
    private int next_remaining;
    private int now_color;
    private int next_color;
    private int informationID;
    private int creationTimeStamp;
}
