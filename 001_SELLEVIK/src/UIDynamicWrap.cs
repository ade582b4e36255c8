using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list whose items have heights of their own (UIDynamicListPart.GetHeight): one part an item,
/// made by CreateChild, filled by onInitializeItem (the part's CurrentIndex is its item), and laid
/// out top down, each under the ones before it.
/// </summary>
public class UIDynamicWrap : MonoBehaviour
{
	public Action<UIDynamicListPart> onInitializeItem;

	public Func<UIDynamicListPart> CreateChild;

	/// <summary>
	/// Space between two parts.
	/// </summary>
	public int spacing;

	private List<UIDynamicListPart> m_parts = new List<UIDynamicListPart>();
	private int m_dataSize;

	public void InitialSetup()
	{
		this.UpdateDataSize(m_dataSize, false);
	}

	/// <summary>
	/// The list now has dataSize items: parts are made for new ones, every part refilled and laid
	/// out again (keepPosition: the scroll stays where it is).
	/// </summary>
	public void UpdateDataSize(int dataSize, bool keepPosition)
	{
		m_dataSize = dataSize;
		while (m_parts.Count < dataSize && CreateChild != null)
		{
			UIDynamicListPart part = CreateChild();
			if (part == null)
			{
				break;
			}
			m_parts.Add(part);
		}
		float y = 0.0f;
		for (int i = 0; i < m_parts.Count; i++)
		{
			UIDynamicListPart part = m_parts[i];
			bool used = i < dataSize;
			part.gameObject.SetActive(used);
			if (!used)
			{
				continue;
			}
			part.CurrentIndex = i;
			part.TransformIndex = i;
			if (onInitializeItem != null)
			{
				onInitializeItem(part);
			}
			part.transform.localPosition = new Vector3(part.transform.localPosition.x, -y, 0.0f);
			y += part.GetHeight() + spacing;
		}
		if (!keepPosition)
		{
			UIScrollView scrollView = base.GetComponentInParent<UIScrollView>();
			if (scrollView != null)
			{
				scrollView.ResetPosition();
			}
		}
	}
}
