/*
 * Next/previous navigation part: Initialize reads optional "next" and "pre" actions from the data
 * and hides the matching button when an action is missing; each tap runs its action only when one
 * was given.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartNextPrevious : UICommonWidget
{
	[SerializeField]
	GameObject m_NextObj = null;

	[SerializeField]
	GameObject m_PreviousObj = null;

	Action m_NextCallBack;
	Action m_PreviousCallBack;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_NextCallBack		= UIUtil.GetData<Action>(data, "next", null);
		m_PreviousCallBack	= UIUtil.GetData<Action>(data, "pre", null);

		if( m_NextCallBack == null )
		{
			UIUtil.SetActive( m_NextObj, false );
		}

		if( m_PreviousCallBack == null )
		{
			UIUtil.SetActive( m_PreviousObj, false );
		}
	}
	/// <summary>
	/// A tap does nothing if no "next" action was supplied.
	/// </summary>
	public void OnTapNext()
	{
		if( m_NextCallBack != null )
		{
			m_NextCallBack();
		}
	}
	public void OnTapPrevious()
	{
		if( m_PreviousCallBack != null )
		{
			m_PreviousCallBack();
		}
	}
}
