using UnityEngine;

/// <summary>
/// A battle unit that can be held: holding it longTapTime seconds sends longTapSendParam to
/// targetGameObject's long-tap handler, letting go afterwards sends it to the release handler.
/// </summary>
public class objectLongTapEvent : MonoBehaviour
{
	public GameObject targetGameObject;
	public string longTapSendParam = string.Empty;
	public string longTapFunctionName = "unitLongTapEvent";
	public string releaseFunctionName = "unitReleaseTapEvent";
	public float longTapTime = 0.5f;

	private bool m_pressed = false;
	private bool m_longTapSent = false;
	private float m_pressTime = 0f;

	void OnPress(bool _pressed)
	{
		if (_pressed)
		{
			m_pressed = true;
			m_longTapSent = false;
			m_pressTime = 0f;
			return;
		}
		m_pressed = false;
		if (m_longTapSent && targetGameObject != null)
		{
			targetGameObject.SendMessage(releaseFunctionName, longTapSendParam, SendMessageOptions.DontRequireReceiver);
		}
		m_longTapSent = false;
	}

	void Update()
	{
		if (!m_pressed || m_longTapSent)
		{
			return;
		}
		m_pressTime += Time.deltaTime;
		if (m_pressTime >= longTapTime)
		{
			m_longTapSent = true;
			if (targetGameObject != null)
			{
				targetGameObject.SendMessage(longTapFunctionName, longTapSendParam, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
