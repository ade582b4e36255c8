using UnityEngine;

/// <summary>
/// A stage on the world map (its id is the stage id): shows the stage number and the drop marker,
/// and a tap starts the stage once the path has reached it.
/// </summary>
public class MapObjectLevel : MapObject
{
	private GameObject m_dropMarker;

	public MapObjectLevel()
		: base()
	{
		m_Type = MapObjectType.LEVEL;
	}

	public MapObjectLevel(string[] data, WorldMap world)
		: base(data, world)
	{
	}

	public override GameObject CreateGameObject()
	{
		base.CreateGameObject();
		Transform marker = m_gameObject.transform.FindChild("DropMarker");
		m_dropMarker = marker != null ? marker.gameObject : null;
		SetStageNumber();
		return m_gameObject;
	}

	public override bool OnProgressionChange(int progress)
	{
		if (m_drawable != null)
		{
			if (progress < GetUnlockProgress())
			{
				m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
			}
			else if (progress == GetUnlockProgress())
			{
				m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);
			}
			else
			{
				m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.INACTIVE);
			}
		}
		// The drop marker stays over a stage only until the stage is passed.
		UIUtil.SetActive(m_dropMarker, (GetSpecialValue() & 1) > 0 && progress <= GetUnlockProgress());
		return false;
	}

	/// <summary>
	/// Shows the stage's number along its path.
	/// </summary>
	protected void SetStageNumber()
	{
		if (m_gameObject == null)
		{
			return;
		}
		Transform label = m_gameObject.transform.FindChild("StageNumber");
		if (label == null)
		{
			return;
		}
		int number = 0;
		MapPath path = GetPathObject();
		if (path != null)
		{
			foreach (MapObject obj in path.GetObjectList())
			{
				if (obj.GetType() == MapObjectType.LEVEL && obj.GetUnlockProgress() >= 0 && obj.GetUnlockProgress() <= GetUnlockProgress())
				{
					number++;
				}
			}
		}
		UIUtil.SetText(label.gameObject, number.ToString());
	}

	public void RemoveDropMarker()
	{
		UIUtil.SetActive(m_dropMarker, false);
	}

	/// <summary>
	/// A stage hidden under an event boss brings that boss up to date, so the boss and the mini
	/// gacha balloon over the stage show together.
	/// </summary>
	public void CheckMinigachaPathBoss()
	{
		MapObjectEventLevel boss = m_world != null ? m_world.GetBlockingAdventObject(this) as MapObjectEventLevel : null;
		if (boss != null)
		{
			boss.RefreshEventLocation();
		}
	}

	protected override void OnTouch()
	{
		if (WorldMapStaticInterface.IsOtherGUIFocus())
		{
			return;
		}
		MapPath path = GetPathObject();
		if (path != null && path.GetProgress() >= GetUnlockProgress())
		{
			WorldMapStaticInterface.StartLevel(m_id, false, null);
		}
		else
		{
			WorldMapStaticInterface.ShowNoEntryPopup(WorldMapDataManager.Instance.GetAccessableDungeon(path, false));
		}
	}
}
