/*
 * Runs one page of the guild creation wizard. GetSlideHelpParam builds the three pages around a
 * single shared dictionary. Initialize reads which page this is, and the first page to find that
 * dictionary empty fills it. The tap handlers write into the dictionary and redraw the page.
 * Moving between pages is left to Action delegates in the widget data: NextAction, BackAction,
 * HideAction and NameErrorAction. On the confirm page, Next sends GUILD_CREATE, and m_isLock
 * blocks every navigation tap until one of the reply handlers runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One step of the guild edit wizard (PopupSlideGuildEdit): the name and comment, then the mood,
/// active time and auto accept, then the confirmation that makes the guild (GUILD_CREATE). The
/// steps of one wizard share one "Input" dictionary, keyed as the guild's data (GuildData.KEY_*),
/// which starts from the guild being edited (GuildManager.GetEditGuild) and is sent as it is.
/// </summary>
public class WidgetGuildEditStep : UICommonWidget
{
	/// <summary>
	/// Only GUILD_MAKE is handled; any other value logs an error and gets null.
	/// </summary>
	public enum SLIDE_TYPE
	{
		GUILD_MAKE = 0,
	}

	public enum STEP
	{
		NAME = 0,
		SETTING,
		CONFIRM,
	}

	public const string SELFNAME = "WidgetGuildEditStep";

	private const string KEY_STEP = "Step";
	private const string KEY_INPUT = "Input";
	/// <summary>
	/// This key is not one of GuildData's. The flag is turned into setting bits only when the
	/// request is built, through MakeSettingBf.
	/// </summary>
	private const string KEY_AUTO_ACCEPT = "autoAccept";

	[SerializeField] private GameObject m_nameStep;
	[SerializeField] private GameObject m_settingStep;
	[SerializeField] private GameObject m_confirmStep;

	[Header("Name step"), SerializeField] private UIInput m_nameInput;
	[SerializeField] private UIInput m_commentInput;

	[Header("Setting step"), SerializeField] private UILabel m_moodLabel;
	[SerializeField] private UILabel m_timeLabel;
	[SerializeField] private GameObject m_autoAcceptCheck;

	[Header("Confirm step"), SerializeField] private UILabel m_confirmNameLabel;
	[SerializeField] private UILabel m_confirmCommentLabel;
	[SerializeField] private UILabel m_confirmMoodLabel;
	[SerializeField] private UILabel m_confirmTimeLabel;
	[SerializeField] private GameObject m_confirmAutoAcceptCheck;

	[Header("Buttons"), SerializeField] private GameObject m_backButton;

	private STEP m_step;
	private Dictionary<string, object> m_input;
	/// <summary>
	/// Set from sending GUILD_CREATE until a reply handler clears it; while set, Next, Back and
	/// Close are ignored.
	/// </summary>
	private bool m_isLock;

	/// <summary>
	/// The steps of the wizard, for PopupSlideGuildEdit's "ParamList".
	/// </summary>
	public static List<Dictionary<string, object>> GetSlideHelpParam(SLIDE_TYPE slideType)
	{
		switch (slideType)
		{
		case SLIDE_TYPE.GUILD_MAKE:
			// One dictionary instance goes to all three pages, so what one page stores is seen by
			// the later ones. It starts empty so that Initialize fills it from the guild.
			Dictionary<string, object> input = new Dictionary<string, object>();
			List<Dictionary<string, object>> paramList = new List<Dictionary<string, object>>();
			foreach (STEP step in new STEP[] { STEP.NAME, STEP.SETTING, STEP.CONFIRM })
			{
				paramList.Add(new Dictionary<string, object>
				{
					{"WidgetName", SELFNAME},
					{KEY_STEP, step},
					{KEY_INPUT, input},
				});
			}
			return paramList;
		}

		Debug.LogError("GetSlideHelpParam unknown " + slideType);
		return null;
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_isLock = false;
		if (UIManager.IsPreloading())
		{
			return;
		}

		m_step = UIUtil.GetData<STEP>(m_data, KEY_STEP, STEP.NAME);
		m_input = UIUtil.GetData<Dictionary<string, object>>(m_data, KEY_INPUT, null);
		// Without a shared input, this page works on a dictionary of its own.
		if (m_input == null)
		{
			m_input = new Dictionary<string, object>();
		}
		// Only an empty dictionary is filled. The guild is therefore copied once per wizard, and
		// later pages keep the player's edits.
		if (m_input.Count == 0)
		{
			SetInputFromGuild(Singleton<GuildManager>.Instance.GetEditGuild());
		}

		UIUtil.SetActive(m_nameStep, m_step == STEP.NAME);
		UIUtil.SetActive(m_settingStep, m_step == STEP.SETTING);
		UIUtil.SetActive(m_confirmStep, m_step == STEP.CONFIRM);
		// The back button shows only when the data's "HasBack" is true.
		UIUtil.SetActive(m_backButton, UIUtil.GetData<bool>(m_data, "HasBack", false));
		ShowStep();
	}

	private void SetInputFromGuild(GuildData guild)
	{
		m_input[GuildData.KEY_GDNAME] = guild != null ? guild.GuildName : string.Empty;
		m_input[GuildData.KEY_GDCOMMENT] = guild != null ? guild.GuildComment : string.Empty;
		// NONE is replaced by BEGINNER (and below, by ALLDAY for the time), so the values the taps
		// cycle through never include NONE.
		m_input[GuildData.KEY_MOODTYPE] = guild != null && guild.MoodType != GuildData.MOOD_TYPE.NONE ? guild.MoodType : GuildData.MOOD_TYPE.BEGINNER;
		m_input[GuildData.KEY_TIMETYPE] = guild != null && guild.TimeType != GuildData.TIME_TYPE.NONE ? guild.TimeType : GuildData.TIME_TYPE.ALLDAY;
		m_input[KEY_AUTO_ACCEPT] = guild != null && guild.IsAutoAccept;
	}

	/// <summary>
	/// These read the dictionary on every use, so each page draws the latest values stored by any
	/// page.
	/// </summary>
	private string GuildName { get { return UIUtil.GetData<string>(m_input, GuildData.KEY_GDNAME, string.Empty); } }
	private string GuildComment { get { return UIUtil.GetData<string>(m_input, GuildData.KEY_GDCOMMENT, string.Empty); } }
	private GuildData.MOOD_TYPE MoodType { get { return UIUtil.GetData<GuildData.MOOD_TYPE>(m_input, GuildData.KEY_MOODTYPE, GuildData.MOOD_TYPE.BEGINNER); } }
	private GuildData.TIME_TYPE TimeType { get { return UIUtil.GetData<GuildData.TIME_TYPE>(m_input, GuildData.KEY_TIMETYPE, GuildData.TIME_TYPE.ALLDAY); } }
	private bool IsAutoAccept { get { return UIUtil.GetData<bool>(m_input, KEY_AUTO_ACCEPT, false); } }

	private void ShowStep()
	{
		switch (m_step)
		{
		case STEP.NAME:
			if (m_nameInput != null) m_nameInput.value = GuildName;
			if (m_commentInput != null) m_commentInput.value = GuildComment;
			break;
		case STEP.SETTING:
			UIUtil.SetText(m_moodLabel, MoodText(MoodType));
			UIUtil.SetText(m_timeLabel, TimeText(TimeType));
			UIUtil.SetActive(m_autoAcceptCheck, IsAutoAccept);
			break;
		case STEP.CONFIRM:
			UIUtil.SetText(m_confirmNameLabel, GuildName);
			UIUtil.SetText(m_confirmCommentLabel, GuildComment);
			UIUtil.SetText(m_confirmMoodLabel, MoodText(MoodType));
			UIUtil.SetText(m_confirmTimeLabel, TimeText(TimeType));
			UIUtil.SetActive(m_confirmAutoAcceptCheck, IsAutoAccept);
			break;
		}
	}

	private static string MoodText(GuildData.MOOD_TYPE mood)
	{
		// The key uses the enum's numeric value; a mood of 2 gives "GUILD_MOOD_TYPE_2".
		return UIManager.LocalizeKey("GUILD_MOOD_TYPE_" + (int)mood);
	}

	private static string TimeText(GuildData.TIME_TYPE time)
	{
		return UIManager.LocalizeKey("GUILD_TIME_TYPE_" + (int)time);
	}

	/// <summary>
	/// 雰囲気: 次の種類へ (NONE は選べない)
	/// </summary>
	public void OnTapMood()
	{
		// Steps to the next value and wraps: from GATI, the next value passes GATI and becomes
		// BEGINNER.
		int next = (int)MoodType + 1;
		if (next > (int)GuildData.MOOD_TYPE.GATI)
		{
			next = (int)GuildData.MOOD_TYPE.BEGINNER;
		}
		m_input[GuildData.KEY_MOODTYPE] = (GuildData.MOOD_TYPE)next;
		ShowStep();
	}

	/// <summary>
	/// 活動時間帯: 次の種類へ (NONE は選べない)
	/// </summary>
	public void OnTapTime()
	{
		// From ALLDAY it wraps to MORNING.
		int next = (int)TimeType + 1;
		if (next > (int)GuildData.TIME_TYPE.ALLDAY)
		{
			next = (int)GuildData.TIME_TYPE.MORNING;
		}
		m_input[GuildData.KEY_TIMETYPE] = (GuildData.TIME_TYPE)next;
		ShowStep();
	}

	public void OnTapAutoAccept()
	{
		m_input[KEY_AUTO_ACCEPT] = !IsAutoAccept;
		ShowStep();
	}

	public void OnTapNext()
	{
		if (m_isLock)
		{
			return;
		}
		if (m_step == STEP.NAME)
		{
			// The name is trimmed, and an empty or spaces-only name stops here with a toast. The
			// comment is stored as typed.
			string name = m_nameInput != null ? m_nameInput.value.Trim() : GuildName;
			if (string.IsNullOrEmpty(name))
			{
				GuildManager.ShowToast(UIManager.LocalizeKey("GUILD_NAME_EMPTY"));
				return;
			}
			m_input[GuildData.KEY_GDNAME] = name;
			m_input[GuildData.KEY_GDCOMMENT] = m_commentInput != null ? m_commentInput.value : GuildComment;
		}
		// The confirm page does not move on here; NextAction runs only after a successful create.
		if (m_step == STEP.CONFIRM)
		{
			RequestCreate();
			return;
		}
		// For the setting page, nothing needs saving here, because each tap has already stored its
		// value.
		CallAction("NextAction");
	}

	public void OnTapBack()
	{
		if (m_isLock)
		{
			return;
		}
		CallAction("BackAction");
	}

	public void OnTapClose()
	{
		if (m_isLock)
		{
			return;
		}
		CallAction("HideAction");
	}

	private void CallAction(string key)
	{
		// A page whose data lacks the action simply does nothing.
		Action action = UIUtil.GetData<Action>(m_data, key, null);
		if (action != null)
		{
			action();
		}
	}

	private void RequestCreate()
	{
		// The lock is set before the request, so repeated taps cannot send the request twice.
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add(GuildData.KEY_GDNAME, GuildName);
		param.m_parameterDictionary.Add(GuildData.KEY_GDCOMMENT, GuildComment);
		param.m_parameterDictionary.Add(GuildData.KEY_MOODTYPE, (int)MoodType);
		param.m_parameterDictionary.Add(GuildData.KEY_TIMETYPE, (int)TimeType);
		param.m_parameterDictionary.Add(GuildData.KEY_SETTING_BF, GuildData.MakeSettingBf(IsAutoAccept));
		// The reply handlers are named by string, so renaming them breaks the callback.
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_CREATE, this, "cbCreateSuccess", "cbCreateFail", param);
	}

	/// <summary>
	/// The reply's guild is now the player's (GuildManager.SetResponse), whose top shows the
	/// leader's help first (and so not the new member's); past the last step the wizard closes.
	/// </summary>
	private void cbCreateSuccess()
	{
		// Both flags are saved at once, before the toast, so they are stored even if the toast
		// never finishes.
		ElestPrefs.SetInt("GUILD_NEED_SEARCH_MEMBER_TUTO", 1);
		ElestPrefs.SetInt("GUILD_NEED_JOINER_TUTO", 1);
		ElestPrefs.Save();
		// The lock stays on, and the wizard moves on, only once the toast's callback runs.
		GuildManager.ShowToast(UIManager.LocalizeKey("GUILD_CREATE_DONE"), () =>
		{
			m_isLock = false;
			CallAction("NextAction");
		});
	}

	/// <summary>
	/// After the error message the wizard goes back to the name step.
	/// </summary>
	private void cbCreateFail(object callbackArgument = null)
	{
		// The lock is released first, so the name page can be used again after the error.
		m_isLock = false;
		Singleton<GuildManager>.Instance.HandleAPIError(callbackArgument, null);
		CallAction("NameErrorAction");
	}
}
