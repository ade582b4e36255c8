using System.Collections.Generic;

/// <summary>
/// A message to every player, shown over the screen by OverlayGlobalAnnouncement:
/// {"announcementId", "type", "message", "buttonMessage", "iconId", "extraParameter",
/// "monsterIcons":[]}. Once dismissed it is marked read on the server and the next one shows.
/// </summary>
public class UIGlobalAnnouncement
{
	/// <summary>
	/// What the banner's button does: nothing, move the world map to the stage extraParameter
	/// names, open the gacha, or open the event list of a reserved ordeal.
	/// </summary>
	public enum AnnouncementType
	{
		GENERAL = 1,
		WORLD_MAP,
		GACHA,
		ORDEAL_RESERVED,
	}

	/// <summary>
	/// The overlay that shows an announcement.
	/// </summary>
	public const string OVERLAY_NAME = "OverlayGlobalAnnouncement";

	private int m_announcementId;
	private AnnouncementType m_type;
	private string m_message;
	private string m_buttonMessage;
	private int m_iconId;
	private int m_extraParameter;
	private int[] m_monsterIcons;
	private bool m_isDismissed;

	public UIGlobalAnnouncement(JSONObject json)
	{
		m_announcementId = json.GetInt("announcementId", 0);
		m_type = (AnnouncementType)json.GetInt("type", (int)AnnouncementType.GENERAL);
		m_message = json.GetString("message", string.Empty);
		m_buttonMessage = json.GetString("buttonMessage", string.Empty);
		m_iconId = json.GetInt("iconId", 0);
		m_extraParameter = json.GetInt("extraParameter", 0);
		m_monsterIcons = json.HasField("monsterIcons") ? json.GetIntArray("monsterIcons") : new int[0];
	}

	public AnnouncementType GetAnnouncementType()
	{
		return m_type;
	}

	public string GetMessage()
	{
		return m_message;
	}

	public string GetButtonMessage()
	{
		return m_buttonMessage;
	}

	public int GetIconId()
	{
		return m_iconId;
	}

	public int GetExtraParameter()
	{
		return m_extraParameter;
	}

	public int[] GetMonsterIcons()
	{
		return m_monsterIcons;
	}

	/// <summary>
	/// The banner gets out of the way while the world map moves to the stage; the announcement is
	/// dismissed when the move ends.
	/// </summary>
	public void SetToMoving()
	{
		UIManager.CloseOverlay(OVERLAY_NAME);
	}

	/// <summary>
	/// Closes the banner, marks the announcement read and shows the next one.
	/// </summary>
	public void Dismiss()
	{
		if (m_isDismissed)
		{
			return;
		}
		m_isDismissed = true;
		UIManager.CloseOverlay(OVERLAY_NAME);

		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("announcementId", m_announcementId);
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_ACCEPT_GLOBAL_ANNOUNCEMENT, null, null, null, param);

		UIManager.Internal.ShowNextGlobalAnnouncement(this);
	}
}
