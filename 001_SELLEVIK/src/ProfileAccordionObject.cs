/*
 * An accordion entry for profile items that cannot be opened and hides its arrow until
 * SetSubItemsCreated marks its sub-items as built. The indexed setters fill labels, textures and
 * sprites and quietly ignore indices outside their arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProfileAccordionObject : WidgetAccordionObject
{
	[SerializeField] UISprite m_background;

	[Header("Profile Items")]
	[SerializeField] private UILabel[] m_labels;
	[SerializeField] private UITexture[] m_textures;
	[SerializeField] private UISprite[] m_sprites;
	private bool m_subItemsAdded = false;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_canInteract = false;
		
		if (m_arrowTransform != null)
		{
			m_arrowTransform.parent.gameObject.SetActive(false);
		}
	}

	public override void IncreaseSize(int addHeight)
	{
		if (m_background != null)
		{
			// The height is divided by the background's y scale so the on-screen growth matches
			// addHeight. For example, an addHeight of 100 with a scale of 0.5 adds 200 to the
			// sprite height.
			m_background.height += (int)(addHeight * (1 / m_background.transform.localScale.y)); //Background must be scaled first
		}
		
		base.IncreaseSize(addHeight);
	}

	public bool AreSubItemsCreated()
	{
		return m_subItemsAdded;
	}

	/// <summary>
	/// Call this once the sub-items exist. It enables interaction and shows the arrow again, and
	/// nothing in this class sets the flag back to false.
	/// </summary>
	public void SetSubItemsCreated()
	{
		m_subItemsAdded = true;

		m_canInteract = true;
		if (m_arrowTransform != null)
		{
			m_arrowTransform.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// An out-of-range index is ignored without any log, and the same holds for the texture and
	/// sprite setters.
	/// </summary>
	public void SetLabel(int index, string value)
	{
		if (index < 0 || index >= m_labels.Length)
		{
			return;
		}

		m_labels[index].text = value;
	}

	public void SetTexture(int index, Texture t)
	{
		if (index < 0 || index >= m_textures.Length)
		{
			return;
		}

		m_textures[index].mainTexture = t;
	}

	public void SetSpriteName(int index, string name)
	{
		if (index < 0 || index >= m_sprites.Length)
		{
			return;
		}

		m_sprites[index].spriteName = name;
	}
}
