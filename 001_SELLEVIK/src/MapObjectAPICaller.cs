using System;
using UnityEngine;

/// <summary>
/// Sends one API access for a map object (which is no component itself) and hands the result to
/// its callbacks; the caller removes itself once answered.
/// </summary>
public class MapObjectAPICaller : MonoBehaviour
{
	private Action m_success;
	private Action m_fail;

	public void MapObjectAPIAccess(APIAccessId.ID id, APIAccessParameter param, Action success, Action fail)
	{
		m_success = success;
		m_fail = fail;
		APIAgent.Instance.Access(id, this, "OnAPISuccess", "OnAPIFail", param);
	}

	private void OnAPISuccess()
	{
		if (m_success != null)
		{
			m_success();
		}
		Destroy(this);
	}

	private void OnAPIFail()
	{
		if (m_fail != null)
		{
			m_fail();
		}
		Destroy(this);
	}
}
