using UnityEngine;

// This class is meant to server as a listener for a map event, but not do any actual logically
// awareness
public class MapObjectEventPoint : MapObject
{
    public MapObjectEventPoint()
    {
        m_Type = MapObjectType.EVENT;
    }

    /// <summary>
    /// Keeps the EVENT type even though the base constructor parses the data first.
    /// </summary>
    public MapObjectEventPoint(string[] data, WorldMap world) : base(data, world)
    {
        m_Type = MapObjectType.EVENT;
    }

    public override bool IsOnScreen()
    {
        // Always count this object as onscreen so it will refreshed during a progression update
        return true;
    }

    public override bool OnProgressionChange(int progress)
    {
        if (m_world == null)
        {
            return false;
        }
        else
        {
            // Fires only on an exact match, so a progress jump that skips past the unlock level
            // never starts this event.
            if (progress == GetUnlockProgress())
            {
                m_world.StartEvent(m_id);
            }

            // Returns false whether or not the event started, so no game object is ever created
            // for this point.
            return false; // Never create a new gameobject
        }
    }

    public override GameObject CreateGameObject()
    {
        // Do not create a map object in the world
        return null;
    }

}
