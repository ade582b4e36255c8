using UnityEngine;

/// <summary>
/// A facility on the world map (a board, a gate ...): it is shown once its path reaches it and
/// reacts to taps from then on.
/// </summary>
public class MapObjectAction : MapObject
{
	public MapObjectAction()
		: base()
	{
		m_Type = MapObjectType.ACTION;
	}

	public MapObjectAction(string[] data, WorldMap world)
		: base(data, world)
	{
	}

	public override bool OnProgressionChange(int progress)
	{
		bool unlocked = progress >= GetUnlockProgress();
		if (m_drawable != null)
		{
			m_drawable.SetCurrentDrawable(unlocked ? MapDrawable.DrawableType.ACTIVE : MapDrawable.DrawableType.UNREVEALED);
		}
		if (m_gameObject != null && m_gameObject.collider2D != null)
		{
			m_gameObject.collider2D.enabled = unlocked;
		}
		return false;
	}
}
