using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Another player's party (data: their "userId", "MonsterDataList" of {MonsterId, MonsterLv, Soul,
/// IsArousal, exUnlock}, "ArtifactDataList" and "WeaponDataList" as the artifact and weapon icons
/// take them, "IsCpu" for a party the server plays): a monster icon each monster, and the
/// artifacts (shown when KEY_ARTIFACT_CON is set or the list has any) and weapons. Tapping the
/// player opens their profile (not for the server's).
/// </summary>
public class PopupPartyDetail : UIWindow
{
	/// <summary>
	/// The data's key that asks for the artifacts' row to be shown.
	/// </summary>
	public const string KEY_ARTIFACT_CON = "ArtifactCon";

	[SerializeField] private GameObject[] m_monsterRoots = new GameObject[0];
	[SerializeField] private GameObject[] m_artifactRoots = new GameObject[0];
	[SerializeField] private GameObject[] m_weaponRoots = new GameObject[0];
	[SerializeField] private GameObject m_artifactContainer;
	[SerializeField] private GameObject m_profileButton;

	private int m_userId;
	private bool m_isCpu;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_userId = UIUtil.GetData<int>(data, "userId", 0);
		m_isCpu = UIUtil.GetData<bool>(data, "IsCpu", false);
		UIUtil.SetActive(m_profileButton, !m_isCpu && m_userId > 0);

		List<Dictionary<string, object>> monsters = UIUtil.GetData<List<Dictionary<string, object>>>(data, "MonsterDataList", null) ?? new List<Dictionary<string, object>>();
		for (int i = 0; i < m_monsterRoots.Length && i < monsters.Count; i++)
		{
			int monsterId = UIUtil.GetData<int>(monsters[i], "MonsterId", 0);
			if (monsterId <= 0 || m_monsterRoots[i] == null)
			{
				continue;
			}
			MonsterIconLight icon = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_monsterRoots[i].transform, true) as MonsterIconLight;
			if (icon != null)
			{
				icon.SetMonster(monsterId, true, UIUtil.GetData<bool>(monsters[i], "IsArousal", false), UIUtil.GetData<bool>(monsters[i], "exUnlock", false));
				icon.SetMonsterLv(UIUtil.GetData<int>(monsters[i], "MonsterLv", 0));
				icon.SetMonsterSoul(UIUtil.GetData<int>(monsters[i], "Soul", 0));
			}
		}

		List<Dictionary<string, object>> artifacts = UIUtil.GetData<List<Dictionary<string, object>>>(data, "ArtifactDataList", null) ?? new List<Dictionary<string, object>>();
		UIUtil.SetActive(m_artifactContainer, UIUtil.GetData<bool>(data, KEY_ARTIFACT_CON, false) || artifacts.Count > 0);
		this.LoadIcons("WidgetArtifactIcon", artifacts, m_artifactRoots);
		this.LoadIcons("WidgetWeaponIcon", UIUtil.GetData<List<Dictionary<string, object>>>(data, "WeaponDataList", null), m_weaponRoots);
	}

	public void OnTapProfile()
	{
		if (m_isCpu || m_userId <= 0)
		{
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userId", m_userId);
		UIManager.ShowModal("PopupUserProfile", param);
	}

	private void LoadIcons(string widgetName, List<Dictionary<string, object>> list, GameObject[] roots)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < roots.Length && i < list.Count; i++)
		{
			if (roots[i] != null)
			{
				UIManager.LoadCommonWidget(widgetName, list[i], roots[i].transform, true);
			}
		}
	}
}
