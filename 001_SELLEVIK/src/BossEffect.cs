using UnityEngine;

/// <summary>
/// The boss-appearance effect: its awakened (boss plus) look and its rusted (underground) look are
/// child objects shown instead of the normal one.
/// </summary>
public class BossEffect : MonoBehaviour
{
	[SerializeField]
	private GameObject m_normalObject;
	[SerializeField]
	private GameObject m_awakenObject;
	[SerializeField]
	private GameObject m_rustObject;

	public void SetAwaken(bool _awaken)
	{
		if (m_normalObject != null)
		{
			m_normalObject.SetActive(!_awaken);
		}
		if (m_awakenObject != null)
		{
			m_awakenObject.SetActive(_awaken);
		}
		if (m_rustObject != null)
		{
			m_rustObject.SetActive(false);
		}
	}

	public void SetRust()
	{
		if (m_normalObject != null)
		{
			m_normalObject.SetActive(false);
		}
		if (m_awakenObject != null)
		{
			m_awakenObject.SetActive(false);
		}
		if (m_rustObject != null)
		{
			m_rustObject.SetActive(true);
		}
	}
}
