using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The common window with the header and footer bars over the screens, and the rewards that fly
/// into the present box one after another once they are played.
/// </summary>
public class WindowIndicator : UIWindow
{
	/// <summary>
	/// Where a reward comes from.
	/// </summary>
	public enum PresentType
	{
		MISSION,
		PRESENT,
	}

	/// <summary>
	/// Seconds a reward takes to fly into the present box.
	/// </summary>
	private const float PRESENT_FLY_SEC = 0.5f;

	public Header header;
	public Footer footer;

	[SerializeField]
	private UITexture m_presentIcon;
	[SerializeField]
	private Transform m_presentTarget;

	private Queue<AssetData> m_presentQueue = new Queue<AssetData>();
	private Coroutine m_presentPlaying;

	/// <summary>
	/// Stops a button of the bars (or of a screen under them) or lets it work again, greying it
	/// while it is stopped.
	/// </summary>
	public void DisableButton(Transform button, bool disable)
	{
		if (button == null)
		{
			return;
		}
		UIButton uiButton = button.GetComponent<UIButton>();
		if (uiButton != null)
		{
			uiButton.isEnabled = !disable;
		}
		Collider collider = button.GetComponent<Collider>();
		if (collider != null)
		{
			collider.enabled = !disable;
		}
	}

	/// <summary>
	/// Queues a reward to fly into the present box when the rewards are played.
	/// </summary>
	public void CreateNewRewardAnimation(AssetData item, PresentType type)
	{
		m_presentQueue.Enqueue(item);
	}

	public void PlayPresentAnimations()
	{
		if (m_presentPlaying == null && m_presentQueue.Count > 0)
		{
			m_presentPlaying = StartCoroutine(PlayPresents());
		}
	}

	/// <summary>
	/// The rewards still to fly, the one flying included.
	/// </summary>
	public int GetCurrentAnimationQueueCount()
	{
		return m_presentQueue.Count + (m_presentPlaying != null ? 1 : 0);
	}

	public void ClearAllAnimations()
	{
		m_presentQueue.Clear();
		if (m_presentPlaying != null)
		{
			StopCoroutine(m_presentPlaying);
			m_presentPlaying = null;
		}
		if (m_presentIcon != null)
		{
			m_presentIcon.gameObject.SetActive(false);
		}
	}

	private IEnumerator PlayPresents()
	{
		while (m_presentQueue.Count > 0)
		{
			AssetData item = m_presentQueue.Dequeue();
			if (m_presentIcon != null && m_presentTarget != null)
			{
				if (item.AssetCategoryId == AssetData.CATEGORY.ITEM)
				{
					AssetManager.SetItemTexture(item.AssetValue, m_presentIcon);
				}
				Transform icon = m_presentIcon.transform;
				Vector3 start = icon.position;
				icon.gameObject.SetActive(true);
				for (float time = 0f; time < PRESENT_FLY_SEC; time += Time.deltaTime)
				{
					icon.position = Vector3.Lerp(start, m_presentTarget.position, time / PRESENT_FLY_SEC);
					yield return null;
				}
				icon.position = start;
				icon.gameObject.SetActive(false);
			}
		}
		m_presentPlaying = null;
	}
}
