using UnityEngine;

/// <summary>
/// The editor's handle on a map object's game object: shows the object's kind, path and unlock
/// progress in its name.
/// </summary>
public class MapEditInfo : MonoBehaviour
{
	private WorldMapEditor m_editor;
	private MapObject m_object;

	public void SetInitialInfo(WorldMapEditor editor, MapObject obj)
	{
		m_editor = editor;
		m_object = obj;
		RefreshInfo();
	}

	public void RefreshInfo()
	{
		gameObject.name = m_object.GetType() + " id:" + m_object.GetID() + " path:" + m_object.GetPath() + " unlock:" + m_object.GetUnlockProgress();
		m_editor.SetLatestCreatedObject(gameObject);
	}
}
