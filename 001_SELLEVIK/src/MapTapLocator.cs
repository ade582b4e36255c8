using UnityEngine;

/// <summary>
/// Marks the spot of the map the user tapped.
/// </summary>
public class MapTapLocator : MonoBehaviour
{
	public GameObject m_Marker;

	public void ShowAt(Vector3 position)
	{
		if (m_Marker == null)
		{
			return;
		}
		m_Marker.transform.position = new Vector3(position.x, position.y, m_Marker.transform.position.z);
		m_Marker.SetActive(false);
		m_Marker.SetActive(true);
	}
}
