/// <summary>
/// When the mini gacha's stages changed, moves the map's camera to the first of them and records
/// the list as seen.
/// </summary>
public class MapEventCheckMinigachaEvents : MapEvent
{
	private bool m_done;

	protected override void OnStart()
	{
		WorldMinigachaInfo info = masterDataManager.Instance.worldminigachaInfo;
		if (info == null || !info.GetNeedMinigachaFocus() || m_world == null)
		{
			m_done = true;
			return;
		}
		MapObject stage = m_world.GetMapObjectFromStageId(info.GetFocusStageId());
		info.SetFocusevent();
		info.SaveMinigachaJson();
		if (stage == null)
		{
			m_done = true;
			return;
		}
		m_world.MoveCameraToObject(stage, m_world.DefaultZoomToPercent(), () => { m_done = true; });
	}

	protected override bool OnUpdate()
	{
		return m_done;
	}

	protected override void OnDeactivate()
	{
		m_done = true;
	}
}
