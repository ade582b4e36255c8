/*
 * Fills the ability balloon from the opener's data: the master record for "AbilityId" supplies the
 * name, description and icon, then the pointer triangle picked by "Triangle" is shown and placed,
 * and the balloon is moved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A balloon naming a boss's ability next to the button that opened it.
/// </summary>
public class WindowAbilityHint : UIWindow
{
	[SerializeField]
	private UILabel m_nameLabel;
	[SerializeField]
	private UILabel m_descriptionLabel;
	[SerializeField]
	private UITexture m_icon;
	[SerializeField]
	private GameObject m_window;
	[SerializeField]
	private GameObject[] m_triangles;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		int abilityId = UIUtil.GetData<int>(data, "AbilityId", 0);
		AbilityTable.AbilityData ability = MasterDataAssets.GetAbilityRecord(abilityId);
		// With no record found, the labels and icon keep what they held; the placement below still
		// runs.
		if (ability != null)
		{
			UIUtil.SetText(m_nameLabel, ability.Name);
			UIUtil.SetText(m_descriptionLabel, UIUtil.ReplaceLine(ability.Description));
			MonsterManager.SetAbilityIconTexture(ability.AbilityId, m_icon);
		}
		// The balloon stands at the button's height and its pointer at the button's side.
		int triangle = UIUtil.GetData<int>(data, "Triangle", 0);
		// Only the triangle whose index equals "Triangle" stays active, so an index outside the
		// array hides all of them.
		for (int i = 0; m_triangles != null && i < m_triangles.Length; i++)
		{
			UIUtil.SetActive(m_triangles[i], i == triangle);
			if (i == triangle && m_triangles[i] != null)
			{
				Vector3 p = m_triangles[i].transform.position;
				// Only x changes; without "TrianglePos" the current x is kept.
				m_triangles[i].transform.position = new Vector3(UIUtil.GetData<float>(data, "TrianglePos", p.x), p.y, p.z);
			}
		}
		if (m_window != null)
		{
			Vector3 w = m_window.transform.position;
			m_window.transform.position = new Vector3(w.x, UIUtil.GetData<float>(data, "WindowPos", w.y), w.z);
		}
	}
}
