/*
 * Shows a profile icon on a map object and hides it again on Reset.
 */
using UnityEngine;

public class MapObjectFBFriend : MonoBehaviour
{
    public GameObject m_IconObject;
    /// <summary>
    /// SetFBID requests a texture only when its id differs from this stored one.
    /// </summary>
    private string m_fbId = "-1";

    public void Reset()
    {
        m_IconObject.renderer.enabled = false;
    }

    public void SetFBID(string id)
    {
        m_IconObject.renderer.enabled = true;
        if (m_fbId.CompareTo(id) != 0)
        {
            WorldMapStaticInterface.RequestFBProfileTexture(id, m_IconObject);
        }
        m_fbId = id;
    }
}
