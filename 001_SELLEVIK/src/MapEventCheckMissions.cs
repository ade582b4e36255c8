using System;

/// <summary>
/// The world map's queued mission check: when its turn comes it calls back (the screen shows its
/// mission alerts then); deactivated before its turn (the screen is left), it calls nothing.
/// </summary>
public class MapEventCheckMissions : MapEvent
{
	private Action m_onCheck;

	public void SetCallback(Action onCheck)
	{
		m_onCheck = onCheck;
	}

	protected override void OnStart()
	{
		Action onCheck = m_onCheck;
		m_onCheck = null;
		if (onCheck != null)
		{
			onCheck();
		}
	}

	protected override void OnDeactivate()
	{
		m_onCheck = null;
	}
}
