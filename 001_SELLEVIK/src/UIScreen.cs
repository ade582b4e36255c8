using UnityEngine;

/// <summary>
/// A whole screen: UIManager shows one at a time (ChangeScreen).
/// </summary>
public class UIScreen : UIBase
{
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
}
