using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list of several groups of items, one after another, under a scroll view (as NGUI's
/// UIWrapContent, with groups of their own item size). A group either holds one object per entry,
/// or recycles a few objects (made from a prefab) over many entries, moving each object to the
/// entry that comes into view and filling it through the group's OnInitializeItem.
/// </summary>
public class UIWrapContentMulti : MonoBehaviour
{
	private class Group
	{
		public string Name;
		public int ItemSize;
		public int DataCount;
		public int Offset;
		public List<Transform> Items = new List<Transform>();
		public List<int> ShownIndex = new List<int>();
		public ContentGroup.OnInitializeItem OnInitializeItem;
	}

	private List<Group> m_groups = new List<Group>();
	private UIPanel m_panel;

	void Start()
	{
		FindPanel();
	}

	void OnDestroy()
	{
		if (m_panel != null)
		{
			m_panel.onClipMove -= OnMove;
		}
	}

	/// <summary>
	/// Takes every group off the list, with its objects.
	/// </summary>
	public void ClearGroups()
	{
		foreach (Group group in m_groups)
		{
			foreach (Transform item in group.Items)
			{
				if (item != null)
				{
					item.parent = null;
					Destroy(item.gameObject);
				}
			}
		}
		m_groups.Clear();
	}

	/// <summary>
	/// Adds a group after the others: dataCount entries itemSize apart, shown by the objects given
	/// (one per entry) or by objectCount objects made from the prefab under parent (this object
	/// when null), which onInitializeItem fills as they are moved from entry to entry; with
	/// dragScroll the made objects drag the scroll view.
	/// </summary>
	public void RegisterGroup(string name, int itemSize, int objectCount, int dataCount, GameObject prefab, List<GameObject> objects, ContentGroup.OnInitializeItem onInitializeItem = null, bool dragScroll = false, Transform parent = null)
	{
		FindPanel();
		Group group = new Group();
		group.Name = name;
		group.ItemSize = itemSize;
		group.DataCount = dataCount;
		group.OnInitializeItem = onInitializeItem;
		foreach (Group g in m_groups)
		{
			group.Offset += g.ItemSize * g.DataCount;
		}

		Transform root = parent != null ? parent : transform;
		if (objects != null)
		{
			foreach (GameObject go in objects)
			{
				go.transform.parent = root;
				go.transform.localScale = Vector3.one;
				group.Items.Add(go.transform);
			}
		}
		else if (prefab != null)
		{
			for (int i = 0; i < objectCount; i++)
			{
				GameObject go = NGUITools.AddChild(root.gameObject, prefab);
				if (dragScroll)
				{
					UIScrollView scroll = GetComponentInParent<UIScrollView>();
					UIDragScrollView drag = go.GetComponent<UIDragScrollView>();
					if (drag == null)
					{
						drag = go.AddComponent<UIDragScrollView>();
					}
					drag.scrollView = scroll;
				}
				group.Items.Add(go.transform);
			}
		}
		for (int i = 0; i < group.Items.Count; i++)
		{
			group.ShownIndex.Add(-1);
		}
		m_groups.Add(group);
		WrapGroup(group, true, true);
	}

	/// <summary>
	/// Moves the recycled objects to the entries in view; refillAll fills every object again,
	/// hideOutOfRange hides the objects past a group's last entry.
	/// </summary>
	public void WrapContent(bool refillAll, bool hideOutOfRange)
	{
		foreach (Group group in m_groups)
		{
			WrapGroup(group, refillAll, hideOutOfRange);
		}
	}

	/// <summary>
	/// Fills every object again from its entry.
	/// </summary>
	public void UpdateAllItems()
	{
		WrapContent(true, true);
	}

	private void OnMove(UIPanel panel)
	{
		WrapContent(false, true);
	}

	private void FindPanel()
	{
		if (m_panel != null)
		{
			return;
		}
		m_panel = GetComponentInParent<UIPanel>();
		if (m_panel != null)
		{
			m_panel.onClipMove += OnMove;
		}
	}

	/// <summary>
	/// The first entry of the group in view: the top of the panel's clip region, as a distance
	/// down from this object, made an entry index.
	/// </summary>
	private int FirstVisibleIndex(Group group)
	{
		if (m_panel == null || group.ItemSize <= 0)
		{
			return 0;
		}
		Vector4 clip = m_panel.finalClipRegion;
		if (clip.w <= 0f)
		{
			return 0;
		}
		float y = 0f;
		for (Transform t = transform; t != null && t != m_panel.transform; t = t.parent)
		{
			y += t.localPosition.y;
		}
		float topDistance = y - (clip.y + clip.w * 0.5f);
		return Mathf.FloorToInt((topDistance - group.Offset) / group.ItemSize);
	}

	private void WrapGroup(Group group, bool refillAll, bool hideOutOfRange)
	{
		int count = group.Items.Count;
		int first = 0;
		if (count < group.DataCount)
		{
			first = Mathf.Clamp(FirstVisibleIndex(group), 0, group.DataCount - count);
		}
		for (int i = 0; i < count; i++)
		{
			// Each object keeps the entry of its place modulo the count, so scrolling moves only
			// the objects that leave the view.
			int entry = count < group.DataCount ? first + ((i - first) % count + count) % count : i;
			Transform item = group.Items[i];
			if (item == null)
			{
				continue;
			}
			bool inRange = entry < group.DataCount;
			if (hideOutOfRange && item.gameObject.activeSelf != inRange)
			{
				item.gameObject.SetActive(inRange);
			}
			if (!inRange)
			{
				continue;
			}
			Vector3 p = item.localPosition;
			p.y = -(group.Offset + entry * group.ItemSize);
			item.localPosition = p;
			if (group.OnInitializeItem != null && (refillAll || group.ShownIndex[i] != entry))
			{
				group.OnInitializeItem(item.gameObject, i, entry);
			}
			group.ShownIndex[i] = entry;
		}
	}
}
