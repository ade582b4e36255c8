/*
 * Lives on a GameObject whose AudioSource SEManager wraps. When the object is destroyed or the
 * application quits, it removes that SEData from the manager's list. SEDestroy clears the
 * reference, so a second trigger does nothing.
 */
using UnityEngine;

public class SEManagerSEDataRemover : MonoBehaviour 
{
	private		SEManager.SEData		m_SEData;

	//----------------------------------------------------
	//! 初期化
	//----------------------------------------------------
	void Awake () 
	{
		m_SEData = null;
	}
	//----------------------------------------------------
	//! 破棄
	//----------------------------------------------------
	void OnDestroy()
	{
		SEDestroy();
	}
	//----------------------------------------------------
	//! 破棄
	//----------------------------------------------------
	void OnApplicationQuit()
	{
		SEDestroy();
	}
	//----------------------------------------------------
	//! SEData設定
	//----------------------------------------------------
	public void SetSEData( SEManager.SEData seData )
	{
		if( m_SEData != null )
		{
			// Replacing a wrapper first unregisters the previous one.
			SEDestroy();
		}
		m_SEData = seData;
	}


	//----------------------------------------------------
	//! SE破棄
	//----------------------------------------------------
	private void SEDestroy()
	{
		// GetInstance returns null once the manager is shutting down, but it creates a manager if
		// none exists yet.
		if( m_SEData != null && SEManager.GetInstance() != null )
		{
			SEManager.GetInstance()._RemoveSEDataList( m_SEData );
			m_SEData = null;
		}
	}
}
