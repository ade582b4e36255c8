using UnityEngine;

/// <summary>
/// The chat overlay: its chat button opens the chat window, and closes it when it is open.
/// </summary>
public class OverlayChat : MonoBehaviour
{
	[SerializeField]
	private GameObject m_chatWindow;

	public void TapChatBtn()
	{
		if (m_chatWindow == null)
		{
			return;
		}
		m_chatWindow.SetActive(!m_chatWindow.activeSelf);
	}
}
