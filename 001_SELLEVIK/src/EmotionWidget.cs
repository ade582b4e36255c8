using UnityEngine;

/// <summary>
/// The emotion shown over a unit in a multiplayer battle: its texture is the chat emotion of the
/// given id.
/// </summary>
public class EmotionWidget : MonoBehaviour
{
	[SerializeField]
	private UITexture m_texture;

	public void SetTextureId(int _id)
	{
		UITexture t = m_texture != null ? m_texture : GetComponentInChildren<UITexture>();
		if (t == null)
		{
			return;
		}
		t.mainTexture = ChatManager.Instance.GetEmotionTexture(_id);
	}
}
