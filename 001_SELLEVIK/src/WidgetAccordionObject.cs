using UnityEngine;

/// <summary>
/// One fold of an accordion list (AccordionHolder): a header that is always shown and, under it,
/// sub items that show while it is open. Tapping the header (OnClick) has the holder open or close
/// it; the arrow turns as it does. Sub items are laid out by the caller in the sub item container,
/// each growing the open height (IncreaseSize).
/// </summary>
public class WidgetAccordionObject : UICommonWidget
{
	public enum AccordionState
	{
		OPEN,
		CLOSED,
	}

	[SerializeField] private UIWidget m_header;
	[SerializeField] private GameObject m_subItemContainer;
	[SerializeField] private UIPanel m_panel;
	[SerializeField] protected Transform m_arrowTransform;
	[SerializeField] private float m_headerHeight = 80.0f;

	/// <summary>
	/// Whether a tap opens or closes it.
	/// </summary>
	protected bool m_canInteract = true;

	private AccordionHolder m_holder;
	private float m_tweenTime;
	private float m_subItemsHeight;
	private AccordionState m_state = AccordionState.CLOSED;

	public void Setup(AccordionHolder holder, float tweenTime)
	{
		m_holder = holder;
		m_tweenTime = tweenTime;
	}

	public AccordionState GetCurrentState()
	{
		return m_state;
	}

	public float GetHeaderHeight()
	{
		return (m_header != null) ? m_header.height : m_headerHeight;
	}

	public float GetCurrentHeight()
	{
		return (m_state == AccordionState.OPEN) ? this.GetHeaderHeight() + m_subItemsHeight : this.GetHeaderHeight();
	}

	public GameObject GetSubItemContainer()
	{
		return (m_subItemContainer != null) ? m_subItemContainer : base.gameObject;
	}

	public UIPanel GetPanel()
	{
		return (m_panel != null) ? m_panel : base.GetComponent<UIPanel>();
	}

	/// <summary>
	/// Grows the open height by a sub item's height.
	/// </summary>
	public virtual void IncreaseSize(int addHeight)
	{
		m_subItemsHeight += addHeight;
	}

	/// <summary>
	/// Opens or closes it (immediate: without turning the arrow over time).
	/// </summary>
	public void ChangeState(AccordionState state, bool immediate)
	{
		m_state = state;
		if (m_subItemContainer != null)
		{
			m_subItemContainer.SetActive(state == AccordionState.OPEN);
		}
		if (m_arrowTransform == null)
		{
			return;
		}
		Vector3 angles = new Vector3(0.0f, 0.0f, (state == AccordionState.OPEN) ? -90.0f : 0.0f);
		iTween.Stop(m_arrowTransform.gameObject);
		if (immediate || m_tweenTime <= 0.0f)
		{
			m_arrowTransform.localEulerAngles = angles;
			return;
		}
		Transform arrow = m_arrowTransform;
		iTween.ValueTo(arrow.gameObject, iTween.Hash("from", arrow.localEulerAngles.z, "to", angles.z, "time", m_tweenTime, "onupdate", new System.Action<float>(z => arrow.localEulerAngles = new Vector3(0.0f, 0.0f, z))));
	}

	/// <summary>
	/// The header was tapped.
	/// </summary>
	public void OnClick()
	{
		if (m_canInteract && m_holder != null)
		{
			m_holder.OnClickAction(this);
		}
	}
}
