using UnityEngine;

/// <summary>
/// The editor's handle on a map path: named after the path and where it branches.
/// </summary>
public class PathEditInfo : MonoBehaviour
{
	private WorldMapEditor m_editor;
	private MapPath m_path;

	public void SetInitialInfo(WorldMapEditor editor, MapPath path)
	{
		m_editor = editor;
		m_path = path;
		gameObject.name = "Path " + m_path.GetPathNumber() + " (from " + m_path.GetBranchFromPath() + ":" + m_path.GetBranchFromProgress() + ")";
		m_editor.SetLatestCreatedObject(gameObject);
	}
}
