using UnityEngine;

/// <summary>
/// The header bar at the top of the screens (shown by WindowIndicator): the player's level, life,
/// crystals and mana, which count toward the player's data each frame unless the header is
/// locked, and the leader monster's icon.
/// </summary>
public class Header : MonoBehaviour
{
	/// <summary>
	/// Whether the icons may play their get animation (windows turn it off while they show the
	/// items themselves).
	/// </summary>
	public static bool CanAnimateIcon = true;

	/// <summary>
	/// Frames a shown value takes to reach the player's value.
	/// </summary>
	private const int COUNT_FRAMES = 20;

	[SerializeField]
	private GameObject m_headerRoot;
	[SerializeField]
	private GameObject[] m_members;
	[SerializeField]
	private Collider[] m_buttons;
	[SerializeField]
	private UILabel m_levelLabel;
	[SerializeField]
	private UILabel m_lifeLabel;
	[SerializeField]
	private UILabel m_crystalLabel;
	[SerializeField]
	private UILabel m_manaLabel;
	[SerializeField]
	private Transform m_crystalIcon;
	[SerializeField]
	private Transform m_manaIcon;
	[SerializeField]
	private UITexture m_leaderTexture;

	private int m_shownCrystal = -1;
	private int m_shownMana = -1;

	/// <summary>
	/// While set, the shown values stay as they are (a window shows a spend before the reply).
	/// </summary>
	public bool LockUpdate { get; set; }

	/// <summary>
	/// True while a shown value is still counting toward the player's value.
	/// </summary>
	public bool IsUpdateStatus { get; private set; }

	/// <summary>
	/// Puts the header on the blurred layer, or above the blur while a window that uses the
	/// header is open.
	/// </summary>
	public void ToggleBlur(bool blur)
	{
		UIUtil.RecursiveLayerChange(transform, blur ? UIManager.LayerBlur : UIManager.LayerNoBlur);
	}

	void Update()
	{
		userData user = masterDataManager.Instance.userDataInfo;
		if (LockUpdate || user == null)
		{
			IsUpdateStatus = false;
			return;
		}
		m_shownCrystal = CountToward(m_shownCrystal, DataAgent.Instance.Crystal);
		m_shownMana = CountToward(m_shownMana, user.Gamemoney);
		IsUpdateStatus = m_shownCrystal != DataAgent.Instance.Crystal || m_shownMana != user.Gamemoney;
		SetLabel(m_levelLabel, user.Lv.ToString());
		SetLabel(m_lifeLabel, DataAgent.Instance.Life + "/" + DataAgent.Instance.MaxLife);
		SetLabel(m_crystalLabel, m_shownCrystal.ToString());
		SetLabel(m_manaLabel, m_shownMana.ToString());
	}

	private static int CountToward(int shown, int target)
	{
		if (shown < 0)
		{
			return target;
		}
		int step = Mathf.Max(1, Mathf.Abs(target - shown) / COUNT_FRAMES);
		return shown < target ? Mathf.Min(shown + step, target) : Mathf.Max(shown - step, target);
	}

	private static void SetLabel(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	/// <summary>
	/// Shows the crystals changed by diff now (a spend shown before the reply comes).
	/// </summary>
	public void UpdateCrystal(int diff)
	{
		m_shownCrystal = Mathf.Max(0, m_shownCrystal + diff);
		SetLabel(m_crystalLabel, m_shownCrystal.ToString());
	}

	public void UpdateMana(int diff)
	{
		m_shownMana = Mathf.Max(0, m_shownMana + diff);
		SetLabel(m_manaLabel, m_shownMana.ToString());
	}

	/// <summary>
	/// Where the icon of "Crystal" or "Mana" is, for items that fly to it.
	/// </summary>
	public Vector3 GetIconPos(string iconName)
	{
		Transform icon = iconName == "Crystal" ? m_crystalIcon : iconName == "Mana" ? m_manaIcon : null;
		return icon != null ? icon.position : transform.position;
	}

	/// <summary>
	/// Stops the header's buttons while the tutorial leads the player elsewhere.
	/// </summary>
	public void TutorialHalt(bool halt)
	{
		if (m_buttons == null)
		{
			return;
		}
		foreach (Collider button in m_buttons)
		{
			if (button != null)
			{
				button.enabled = !halt;
			}
		}
	}

	/// <summary>
	/// Shows or hides the status items (the screens that show their own hide them).
	/// </summary>
	public void SwitchMembers(bool show)
	{
		if (m_members == null)
		{
			return;
		}
		foreach (GameObject member in m_members)
		{
			UIUtil.SetActive(member, show);
		}
	}

	public void SwitchHeader(bool show)
	{
		UIUtil.SetActive(m_headerRoot, show);
	}

	/// <summary>
	/// Darkens the leader monster's icon (level 0: as it is), while a window lies over it.
	/// </summary>
	public void SetLeaderDarkenLevel(int level)
	{
		if (m_leaderTexture == null)
		{
			return;
		}
		float shade = level > 0 ? 0.5f : 1f;
		m_leaderTexture.color = new Color(shade, shade, shade, 1f);
	}

	public void ResetLeaderDarkenLevel()
	{
		SetLeaderDarkenLevel(0);
	}
}
