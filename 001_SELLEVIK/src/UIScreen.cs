using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A whole screen: UIManager shows one at a time (ChangeScreen).
/// </summary>
public class UIScreen : UIBase
{
	/// <summary>
	/// Where Back goes: the screen (by default the one this screen was opened from), the data it
	/// is handed (what the screen added to its return data) and the transition.
	/// </summary>
	protected string m_PreviousScene;
	protected Dictionary<string, object> m_ScreenPassingParameters;
	protected string m_TransitionName;

	/// <summary>
	/// The screen's state as UIManager reads it (LOADING until the screen is ready).
	/// </summary>
	protected UIState rq
	{
		get
		{
			return m_state;
		}
		set
		{
			m_state = value;
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_PreviousScene = UIManager.PreviousScreen();
		m_ScreenPassingParameters = m_returnData;
	}

	/// <summary>
	/// UIManager calls this on the screen being left when another screen is asked for, before the
	/// transition closes it.
	/// </summary>
	public virtual void StartTransition()
	{
	}

	/// <summary>
	/// UIManager calls this on the screen being left, with the data the next screen is handed,
	/// just before it is finalized: the screen is done (FINAL).
	/// </summary>
	public virtual void OnScreenChange(Dictionary<string, object> passingParameters)
	{
		m_state = UIState.FINAL;
	}

	/// <summary>
	/// Goes back to m_PreviousScene; with none, nothing happens.
	/// </summary>
	public override void OnBack()
	{
		if (!string.IsNullOrEmpty(m_PreviousScene))
		{
			UIManager.ChangeScreen(m_PreviousScene, m_ScreenPassingParameters, m_TransitionName);
		}
	}
}
