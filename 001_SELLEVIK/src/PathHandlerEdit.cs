using UnityEngine;

/// <summary>
/// The curve handles of a map object in the editor: where the path comes in and goes out, kept
/// relative to the object.
/// </summary>
public class PathHandlerEdit : MonoBehaviour
{
	public Vector3 m_InPosition;
	public Vector3 m_OutPosition;

	public void SetInPosition(Vector3 local)
	{
		m_InPosition = local;
	}

	public void SetOutPosition(Vector3 local)
	{
		m_OutPosition = local;
	}

	public void SetInWorldPosition(Vector3 world)
	{
		m_InPosition = world - transform.position;
	}

	public void SetOutWorldPosition(Vector3 world)
	{
		m_OutPosition = world - transform.position;
	}
}
