using System.Collections.Generic;

/// <summary>
/// One path of the world map: its number, where it branches off another path, its objects in
/// unlock order and the user's progress along it (objects whose unlock progress is at most the
/// progress are revealed).
/// </summary>
public class MapPath
{
	private int m_pathNumber;
	private int m_branchFromPath = -1;
	private int m_branchFromProgress;
	private int m_progress;
	private bool m_drawPath = true;
	private List<MapObject> m_objects = new List<MapObject>();

	public void SetBranchInfo(int pathNumber, int branchFromPath, int branchFromProgress)
	{
		m_pathNumber = pathNumber;
		m_branchFromPath = branchFromPath;
		m_branchFromProgress = branchFromProgress;
	}

	public int GetPathNumber()
	{
		return m_pathNumber;
	}

	/// <summary>
	/// The path this one branches off (-1: none).
	/// </summary>
	public int GetBranchFromPath()
	{
		return m_branchFromPath;
	}

	/// <summary>
	/// The progress on that path at which this one opens.
	/// </summary>
	public int GetBranchFromProgress()
	{
		return m_branchFromProgress;
	}

	public int GetProgress()
	{
		return m_progress;
	}

	public void SetProgress(int progress)
	{
		m_progress = progress;
	}

	/// <summary>
	/// How many stages of the path are reached.
	/// </summary>
	public int GetLevelProgress()
	{
		int count = 0;
		foreach (MapObject obj in m_objects)
		{
			if (obj.GetType() == MapObject.MapObjectType.LEVEL && obj.GetUnlockProgress() >= 0 && obj.GetUnlockProgress() <= m_progress)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The object revealed at this unlock progress, or null.
	/// </summary>
	public MapObject GetObjectAt(int unlockProgress)
	{
		foreach (MapObject obj in m_objects)
		{
			if (obj.GetUnlockProgress() == unlockProgress)
			{
				return obj;
			}
		}
		return null;
	}

	public List<MapObject> GetObjectList()
	{
		return m_objects;
	}

	public void AddObject(MapObject obj)
	{
		m_objects.Add(obj);
	}

	/// <summary>
	/// Puts the object last in this path's order.
	/// </summary>
	public void AddObjectToPathAtEnd(MapObject obj)
	{
		int max = -1;
		foreach (MapObject o in m_objects)
		{
			if (o.GetUnlockProgress() > max)
			{
				max = o.GetUnlockProgress();
			}
		}
		obj.SetPath(m_pathNumber);
		obj.SetUnlockProgress(max + 1);
		m_objects.Add(obj);
	}

	public void RemoveObjectFromPath(MapObject obj)
	{
		m_objects.Remove(obj);
	}

	/// <summary>
	/// Orders the objects by unlock progress.
	/// </summary>
	public void Sort()
	{
		m_objects.Sort((x, y) => x.GetUnlockProgress().CompareTo(y.GetUnlockProgress()));
	}

	/// <summary>
	/// Removes the path's objects from the scene.
	/// </summary>
	public void DeletePath()
	{
		foreach (MapObject obj in m_objects)
		{
			if (obj.GetGameObject() != null)
			{
				UnityEngine.Object.DestroyImmediate(obj.GetGameObject());
			}
		}
		m_objects.Clear();
	}

	public bool GetDrawPath()
	{
		return m_drawPath;
	}

	/// <summary>
	/// Whether the line of the path is drawn on the map.
	/// </summary>
	public void SetDrawPath(bool draw)
	{
		m_drawPath = draw;
	}

	/// <summary>
	/// The path's header as a map data record.
	/// </summary>
	public override string ToString()
	{
		return m_pathNumber + "," + m_branchFromPath + "," + m_branchFromProgress;
	}
}
