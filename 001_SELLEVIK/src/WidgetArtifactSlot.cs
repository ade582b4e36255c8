using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The artifact slots of a party's deck in a row: one artifact icon ("WidgetArtifactIcon") of
/// the given icon type per slot ("afDatas", an empty slot showing no artifact); UpdateSlotAll
/// shows other artifacts in them.
/// </summary>
public class WidgetArtifactSlot : UIBase
{
	[SerializeField]
	private GameObject[] m_slots = new GameObject[UserArtifactDeckData.MAX_SLOT];

	private List<UIBase> m_icons = new List<UIBase>();

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		ShowSlots(data);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		ShowSlots(data);
	}

	/// <summary>
	/// Shows these artifacts in the slots, with the icon type the widget was given.
	/// </summary>
	public void UpdateSlotAll(UserArtifactData[] artifacts)
	{
		m_data["afDatas"] = artifacts;
		ShowSlots(m_data);
	}

	private void ShowSlots(Dictionary<string, object> data)
	{
		if (data == null)
		{
			return;
		}
		foreach (UIBase icon in m_icons)
		{
			if (icon != null)
			{
				Destroy(icon.gameObject);
			}
		}
		m_icons.Clear();

		UserArtifactData[] artifacts = UIUtil.GetData<UserArtifactData[]>(data, "afDatas", new UserArtifactData[0]);
		object iconType = data.ContainsKey("iconType") ? data["iconType"] : null;
		for (int i = 0; i < m_slots.Length; i++)
		{
			UserArtifactData artifact = i < artifacts.Length ? artifacts[i] : null;
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("index", i);
			param.Add("artifactId", artifact != null ? artifact.ArtifactId : 0);
			param.Add("level", artifact != null ? artifact.Level : 0);
			param.Add("iconType", iconType);
			UIBase icon = UIManager.LoadCommonWidget("WidgetArtifactIcon", param, m_slots[i].transform);
			if (icon != null)
			{
				m_icons.Add(icon);
			}
		}
	}
}
