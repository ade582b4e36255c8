/*
 * Cycles marquee messages across a background sized to the parent UIWidget. SetupMarquee must run
 * first. ShowMarquee then lays out one message's text pieces in pooled labels. It tweens the row
 * in from the right, holds it, and tweens it out to the left. On completion it calls itself again
 * with the next message.
 */
using UnityEngine;

public class WidgetMarquee : UICommonWidget
{
	[Header("Objects")]
	[SerializeField]
	private GameObject m_messageHolder;

	[SerializeField]
	private UILabel m_baseLabel;

	[SerializeField]
	private UISprite m_background;

	[Header("Settings")]
	[SerializeField]
	private float m_marqueeStartDelay = 1f;

	[SerializeField]
	private float m_marqueeAnimationTime = 0.5f;

	[SerializeField]
	private float m_marqueeDisplayTime = 2f;

	private UIWidget m_attachWidget;

	private MarqueeData m_marqueeData;

	private int m_marqueeIndex;

	private const float SPACER_WIDTH = 10f;

	/// <summary>
	/// Labels are reused across messages. Spare labels are only hidden, so the pool grows to the
	/// largest piece count seen.
	/// </summary>
	private System.Collections.Generic.List<UILabel> m_labelPool = new System.Collections.Generic.List<UILabel>();

	/// <summary>
	/// If the parent has no UIWidget, the data is not stored and ShowMarquee stays a no-op.
	/// </summary>
	public void SetupMarquee(MarqueeData d)
	{
		m_attachWidget = base.transform.parent.GetComponent<UIWidget>();
		if (m_attachWidget == null)
		{
			Debug.LogError("No parent UIWidget for Marquee!");
			return;
		}
		m_marqueeData = d;
		m_background.width = m_attachWidget.width;
		m_background.height = m_attachWidget.height;
	}

	/// <summary>
	/// These values are read when ShowMarquee schedules its tweens, so changes apply from the next
	/// message.
	/// </summary>
	public void SetMarqueeTimings(float startDelay, float animationTime, float displayTime)
	{
		m_marqueeStartDelay = startDelay;
		m_marqueeAnimationTime = animationTime;
		m_marqueeDisplayTime = displayTime;
	}

	public void ShowMarquee()
	{
		if (!(m_attachWidget == null))
		{
			if (m_marqueeData == null || m_marqueeData.MarqueeMessages == null || m_marqueeData.MarqueeMessages.Length <= 0)
			{
				m_attachWidget.gameObject.SetActive(false);
				return;
			}
			m_attachWidget.gameObject.SetActive(true);
			// Starts the row two background widths to the right, outside the visible area.
			m_messageHolder.transform.localPosition = new Vector3(m_background.width * 2f, 0f, 0f);
			// Resets the index in case the message array shrank since the last call.
			if (m_marqueeIndex < 0 || m_marqueeIndex >= m_marqueeData.MarqueeMessages.Length)
			{
				m_marqueeIndex = 0;
			}
			foreach (UILabel item in m_labelPool)
			{
				item.gameObject.SetActive(false);
			}
			MarqueeMessage marqueeMessage = m_marqueeData.MarqueeMessages[m_marqueeIndex];
			float totalWidth = 0f;
			int labelIndex = 0;
			{
				foreach (MarqueeObject marqueeObject in marqueeMessage.MarqueeObjectList)
				{
					if (labelIndex >= m_labelPool.Count)
					{
						GameObject labelObject = Object.Instantiate(m_baseLabel.gameObject);
						UIUtil.SetParent(labelObject.transform, m_messageHolder.transform, isFlipZ: true);
						m_labelPool.Add(labelObject.GetComponent<UILabel>());
					}
					UILabel label = m_labelPool[labelIndex];
					label.gameObject.SetActive(true);
					label.text = marqueeObject.Text;
					label.transform.localPosition = new Vector3(totalWidth, 0f, 0f);
					// Each piece follows the previous one plus a 10-unit gap, so totalWidth ends
					// with one trailing gap.
					totalWidth += label.width + 10f;
					labelIndex++;
				}
			}
			m_marqueeIndex = ((m_marqueeIndex + 1) % m_marqueeData.MarqueeMessages.Length);
			// Drops the trailing gap, caps at 95% of the background width, then halves and negates
			// to centre the row. Example: pieces of 100 and 50 give 170, then 160. With a 400-wide
			// background the cap is 380, so the row stops at -80.
			float targetX = Mathf.Clamp(totalWidth - 10f, 0f, m_background.width * 0.95f) * -0.5f;
			float startDelay = m_marqueeStartDelay;
			float marqueeAnimationTime = m_marqueeAnimationTime;
			iTween.MoveTo(m_messageHolder, iTween.Hash("x", targetX, "islocal", true, "time", marqueeAnimationTime, "delay", startDelay, "easetype", iTween.EaseType.linear));
			// The exit move waits for the entry move plus the display time. It then goes to
			// -(background width + totalWidth), e.g. -570.
			startDelay += marqueeAnimationTime + m_marqueeDisplayTime;
			iTween.MoveTo(m_messageHolder, iTween.Hash("x", -(m_background.width + totalWidth), "islocal", true, "time", marqueeAnimationTime, "delay", startDelay, "easetype", iTween.EaseType.linear, "oncomplete", new System.Action<float>(delegate
			{
				ShowMarquee();
			})));
		}
	}
}
