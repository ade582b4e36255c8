using UnityEngine;

/// <summary>
/// One player of the multi play in the trouble report: the player's name, and the mark shown
/// while the player is the one chosen for the report.
/// </summary>
public class TroubleUser : MonoBehaviour
{
	[SerializeField]
	private UILabel m_nameLabel;
	[SerializeField]
	private GameObject m_selectedMark;

	/// <summary>
	/// The reported player (the key of MultiplayerSystem's ReportUserDict).
	/// </summary>
	public int UserID { get; private set; }

	public void Init(MultiplayerSystem.ReportUserInfo info)
	{
		UserID = info.UserID;
		if (m_nameLabel != null)
		{
			m_nameLabel.text = MultiplayerSystem.Game.GetNickName(info.UserID);
		}
		ChangeActive(false);
	}

	public void ChangeActive(bool active)
	{
		UIUtil.SetActive(m_selectedMark, active);
	}
}
