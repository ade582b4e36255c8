using System.Collections;
using UnityEngine;

/// <summary>
/// The cover drawn between two screens: it closes over the old screen, and opens on the new one.
/// </summary>
public class UITransitionComponent : MonoBehaviour
{
	public enum TRANSITION_TYPE
	{
		NORMAL,
		SOLO_BATTLE,
		COLLABO,
	}

	// ローディング画面の差し替え（なし、開く前、閉じる前）
	public enum TRANSITION_ADDITIONAL_BEFORE_TYPE
	{
		NONE,
		OPEN,
		CLOSE,
	}

	public enum TRANSITION_STATE
	{
		READY,
		CLOSING,
		CLOSED,
		OPENING,
	}

	public float Duration = 0.3f;

	private TRANSITION_STATE m_state = TRANSITION_STATE.READY;
	private string m_transitionName = string.Empty;
	private TRANSITION_TYPE m_transitionType = TRANSITION_TYPE.NORMAL;

	public TRANSITION_STATE GetTransitionState()
	{
		return m_state;
	}

	public bool IsTransitioning
	{
		get
		{
			return m_state != TRANSITION_STATE.READY;
		}
	}

	public string TransitionName
	{
		get
		{
			return m_transitionName;
		}
	}

	public TRANSITION_TYPE TransitionType
	{
		get
		{
			return m_transitionType;
		}
	}

	/// <summary>
	/// Closes the named cover over the screen.
	/// </summary>
	public IEnumerator Close(string transitionName, TRANSITION_TYPE type)
	{
		m_transitionName = transitionName;
		m_transitionType = type;
		m_state = TRANSITION_STATE.CLOSING;
		yield return StartCoroutine(Wait());
		m_state = TRANSITION_STATE.CLOSED;
	}

	/// <summary>
	/// Opens the cover on the new screen.
	/// </summary>
	public IEnumerator Open()
	{
		m_state = TRANSITION_STATE.OPENING;
		yield return StartCoroutine(Wait());
		m_state = TRANSITION_STATE.READY;
	}

	private IEnumerator Wait()
	{
		float elapsed = 0.0f;
		while (elapsed < Duration)
		{
			yield return null;
			elapsed += Time.deltaTime;
		}
	}
}
