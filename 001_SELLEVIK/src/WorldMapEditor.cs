/*
 * Edits a world map or tower map's unlock paths in the Unity editor and writes them back to text
 * files under Resources. LoadMap, or AddNewPath on a map that is not loaded yet, fills m_pathList,
 * the MapPath list every other method shares. It also attaches MapEditInfo and PathEditInfo
 * components that are given this editor. The editing methods shift other objects' unlock progress
 * numbers to close or open a slot, refresh their MapEditInfo and re-sort the path. SaveMap runs
 * IsSanityCheckSuccess first and then writes the dungeon, map and event condition files. File
 * names depend on whether a TowerMap object exists and, if so, on the current tower type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class WorldMapEditor : MonoBehaviour 
{
	/// <summary>
	/// Set by AddNewPath to the holder it creates for the new path, or by SetLatestCreatedObject.
	/// </summary>
	public GameObject LatestCreatedObject;
	/// <summary>
	/// Stays null until LoadMap or AddNewPath runs, and CleanUp sets it back to null; methods that
	/// index it without a check need a loaded map.
	/// </summary>
	private List<MapPath> m_pathList;
	/// <summary>
	/// Picks the tower asset folder that LoadMap reads and the file folder that the save methods
	/// write, through AddTowerTypeToPath.
	/// </summary>
	private TowerMapDataManager.TOWER_TYPE m_currentTowerType = TowerMapDataManager.TOWER_TYPE.DARK;
	
	public int GetPathCount()
	{
		return m_pathList.Count;
	}
	
	/// <summary>
	/// Linear search by path number rather than list index, returning null when no path has that
	/// number.
	/// </summary>
	public MapPath GetPath( int p )
	{
		foreach( MapPath path in m_pathList )
		{
			if( path.GetPathNumber() == p )
			{
				return path;
			}
		}
		return null;
	}
	
	public void AddNewPath()
	{
		// A new path branches from path 0 unless it is the first path, which gets -1, the parent
		// value IsSanityCheckSuccess requires for path 0.
		int branchFromPath = 0;

		// On first use, puts whichever map object exists into edit mode, as LoadMap does, before
		// creating the list.
		if( m_pathList == null )
		{
			GameObject go = GameObject.Find("WorldMap");
			if( go == null )
			{
				go = GameObject.Find("TowerMap");
			}
			WorldMap world = go.GetComponent<WorldMap>();
			world.SetEditMode( true );

			m_pathList = new List<MapPath>();
			branchFromPath = -1;
		}
		
		if( m_pathList.Count == 0 )
			branchFromPath = -1;
		
		// Walks the sorted list to find the first gap in path numbers; Abs(...) <= 1 also lets a
		// repeated number pass. For numbers 0,1,2 num ends at 2 and the new path is 3; for 0,1,3
		// the loop stops at 3 with num 1, so the new path is 2; an empty list gives 0.
		int num = -1;
		foreach( MapPath path in m_pathList )
		{
			if( Mathf.Abs(num - path.GetPathNumber() ) <= 1 )
			{
				num = path.GetPathNumber();
			}
			else
			{
				break;
			}
		}
		num = num + 1;
		
		MapPath newPath = new MapPath();
		newPath.SetBranchInfo( num, branchFromPath, 0 );
		m_pathList.Add( newPath );
		
		GameObject goPath = new GameObject();
		goPath.transform.parent = this.transform;
		
		PathEditInfo pathEdit = goPath.AddComponent< PathEditInfo >();
		pathEdit.SetInitialInfo( this, newPath );
		LatestCreatedObject = goPath;
		
		// Keeps the list ordered by path number, which the gap search above and the index use in
		// SwitchPaths rely on.
		SortPaths();
	}
	
	public void SortPaths()
	{
		m_pathList.Sort( delegate(MapPath x, MapPath y) 
		                { 
					return x.GetPathNumber().CompareTo(y.GetPathNumber()); 
		} );
	}
	
	public void SetLatestCreatedObject( GameObject g )
	{
		LatestCreatedObject = g;
	}
	
	public void DeletePath( MapPath path )
	{
		m_pathList.Remove( path );
		
		path.DeletePath();
	}
	
	/// <summary>
	/// An object with unlock progress of 0 or more holds a slot in its path's order, so every
	/// object above it moves down one. For example, with A=0, B=1, C=2, deleting B turns C into 1.
	/// </summary>
	public void DeleteObject( MapObject obj )
	{
		if( obj.GetUnlockProgress() >= 0 )
		{
			foreach( MapObject reorder in GetPath(obj.GetPath()).GetObjectList() )
			{
				if( reorder != obj )
				{
					if( reorder.GetUnlockProgress() > obj.GetUnlockProgress() )
					{
						reorder.SetUnlockProgress( reorder.GetUnlockProgress() - 1 );
						MapEditInfo ei = reorder.GetGameObject().GetComponent<MapEditInfo>();
						ei.RefreshInfo();
					}
				}
			}
		}
		
		GetPath(obj.GetPath()).RemoveObjectFromPath( obj );
		GameObject.DestroyImmediate( obj.GetGameObject() );
		
		// Re-sort the object's path after removal.
		GetPath(obj.GetPath()).Sort();
	}
	
	/// <summary>
	/// Moves obj to a new unlock slot on its path and returns the value actually applied. The value
	/// is capped at the path's highest progress, or one past it when obj has no slot yet, so it can
	/// be appended. There is no lower cap; a negative value leaves obj out of the ordering and the
	/// final shift is skipped.
	/// </summary>
	public int ChangeProgress( MapObject obj, int newProgress )
	{
		int max = 0;
		foreach( MapObject reorder in GetPath(obj.GetPath()).GetObjectList() )
		{
			if( reorder.GetUnlockProgress() > max )
				max = reorder.GetUnlockProgress();
		}
		
		if( obj.GetUnlockProgress() < 0 )
			max++;
		
		if( newProgress >= max )
		{
			newProgress = max;
		}
		
		// First closes obj's old slot by moving down everything above it.
		if( obj.GetUnlockProgress() >= 0 )
		{
			foreach( MapObject reorder in GetPath(obj.GetPath()).GetObjectList() )
			{
				if( reorder.GetUnlockProgress() > obj.GetUnlockProgress() )
				{
					reorder.SetUnlockProgress( reorder.GetUnlockProgress() - 1 );
					MapEditInfo ei = reorder.GetGameObject().GetComponent<MapEditInfo>();
					ei.RefreshInfo();
				}
			}
		}
		
		obj.SetUnlockProgress( newProgress );
		MapEditInfo ei2 = obj.GetGameObject().GetComponent<MapEditInfo>();
		ei2.RefreshInfo();
		// Then opens the new slot by moving up everything at or above it. For example, with A=0,
		// B=1, C=2, ChangeProgress(C, 0) gives max 2, leaves nobody above 2, sets C=0 and bumps A
		// to 1 and B to 2.
		if( obj.GetUnlockProgress() >= 0 )
		{
			foreach( MapObject reorder in GetPath(obj.GetPath()).GetObjectList() )
			{
				if( reorder != obj )
				{
					if( reorder.GetUnlockProgress() >= obj.GetUnlockProgress() )
					{
						reorder.SetUnlockProgress( reorder.GetUnlockProgress() + 1 );
						MapEditInfo ei = reorder.GetGameObject().GetComponent<MapEditInfo>();
						ei.RefreshInfo();
					}
				}
			}
		}
		
		GetPath(obj.GetPath()).Sort();
		
		return newProgress;
	}
	
	/// <summary>
	/// Moves obj to the end of another path and returns the target path after clamping.
	/// </summary>
	public int SwitchPaths( MapObject obj, int newPath )
	{
		// The target is clamped to 0..Count-1 and used as a list index, so it matches a path
		// number only while the sorted numbers run 0,1,2… without gaps.
		if( newPath < 0 )
			newPath = 0;
		if( newPath > m_pathList.Count - 1 )
			newPath = m_pathList.Count - 1;
		
		if( newPath == obj.GetPath() )
		{
			return newPath;
		}
		
		GetPath(obj.GetPath()).RemoveObjectFromPath( obj );
		
		// Objects left on the old path that were above obj's unlock slot move down one to close
		// the gap.
		foreach( MapObject reorder in GetPath(obj.GetPath()).GetObjectList() )
		{
			if( obj.GetUnlockProgress() >= 0 && reorder.GetUnlockProgress() > obj.GetUnlockProgress() )
			{
				reorder.SetUnlockProgress( reorder.GetUnlockProgress() - 1 );
				MapEditInfo ei = reorder.GetGameObject().GetComponent<MapEditInfo>();
				ei.RefreshInfo();
			}
		}
		
		m_pathList[newPath].AddObjectToPathAtEnd( obj );
		MapEditInfo ei2 = obj.GetGameObject().GetComponent<MapEditInfo>();
		ei2.RefreshInfo();
		
		GetPath(obj.GetPath()).Sort();
		
		return newPath;
	}
	
	/// <summary>
	/// Finds the map object, puts it into edit mode, builds area UVs, forces all progression and
	/// loads the paths from the data manager. It then gives each object that has a GameObject a
	/// MapEditInfo, and each path a PathEditInfo on a new child of this editor.
	/// </summary>
	public void LoadMap()
	{
		Debug.Log("Loading map...");

		GameObject go = GameObject.Find("WorldMap");
		if( go != null ) // Standard WORLD MAP
		{
			Transform root = go.transform.FindChild("Root");
			
			Transform areaHolder = root.FindChild( "WorldMapAssets/AreaHolder");
			foreach( Transform area in areaHolder )
			{
				MapUVOffset.BuildUVs( area.gameObject );
			}
			
			WorldMap world = go.GetComponent<WorldMap>();
			world.SetEditMode( true );
			
			WorldMapDataManager.Instance.ForceAllProgression();
			m_pathList = WorldMapDataManager.Instance.LoadMapFromFile( world );
			
			foreach( MapPath path in m_pathList )
			{
				List<MapObject> objList = path.GetObjectList();
				foreach( MapObject obj in objList )
				{
					GameObject g = obj.GetGameObject();
					if( g != null )
					{
						MapEditInfo ei = g.AddComponent< MapEditInfo >();
						ei.SetInitialInfo( this, obj );
					}
				}
				
				GameObject goPath = new GameObject();
				goPath.transform.parent = this.transform;
				
				PathEditInfo pathEdit = goPath.AddComponent< PathEditInfo >();
				pathEdit.SetInitialInfo( this, path );
			}
		}
		else // Tower Map
		{
			// No WorldMap object, so the tower map is used; its area holder lives under a folder
			// named for m_currentTowerType.
			go = GameObject.Find("TowerMap");
			if( go != null )
			{
				Debug.Log ("Found tower map");
				Transform root = go.transform.FindChild("Root");

				string assetsPath = AddTowerTypeToPath( "TowerMapAssets_" );
				Debug.Log("assets Path: " + assetsPath);

				Transform areaHolder = root.FindChild( assetsPath + "AreaHolder");
				foreach( Transform area in areaHolder )
				{
					MapUVOffset.BuildUVs( area.gameObject );
				}
				
				WorldMap world = go.GetComponent<WorldMap>();
				world.SetEditMode( true );
				
				TowerMapDataManager.Instance.ForceAllProgression();
				m_pathList = TowerMapDataManager.Instance.LoadMapFromFile( world, m_currentTowerType );
				
				foreach( MapPath path in m_pathList )
				{
					List<MapObject> objList = path.GetObjectList();
					foreach( MapObject obj in objList )
					{
						GameObject g = obj.GetGameObject();
						if( g != null )
						{
							MapEditInfo ei = g.AddComponent< MapEditInfo >();
							ei.SetInitialInfo( this, obj );
						}
					}
					
					GameObject goPath = new GameObject();
					goPath.transform.parent = this.transform;
					
					PathEditInfo pathEdit = goPath.AddComponent< PathEditInfo >();
					pathEdit.SetInitialInfo( this, path );
				}
			}
		}
	}
	
	/// <summary>
	/// Resets every path's curve handles from object positions. The first object's in-handle goes
	/// 0.25 units to its left and the last object's out-handle 0.25 units to its right; a lone
	/// object gets both.
	/// </summary>
	public void Reset()
	{
		foreach( MapPath path in m_pathList )
		{
			List< MapObject > objList = path.GetObjectList();
			for( int i = 0; i < objList.Count; i++ )
			{
				if( i == 0 )
				{
					GameObject g = objList[i].GetGameObject();
					PathHandlerEdit ph = g.transform.Find("PathHandler(Clone)").GetComponent<PathHandlerEdit>();
					ph.SetInWorldPosition( g.transform.position - Vector3.right * 0.25f );
				}
				
				if( i < objList.Count - 1 )
				{
					GameObject g = objList[i].GetGameObject();
					GameObject g2 = objList[i+1].GetGameObject();
					PathHandlerEdit ph = g.transform.Find("PathHandler(Clone)").GetComponent<PathHandlerEdit>();
					PathHandlerEdit ph2 = g2.transform.Find("PathHandler(Clone)").GetComponent<PathHandlerEdit>();
					// Between neighbours, each handle points at the other object in the XY plane
					// with length 0.5. For example, g at (0,0,5) and g2 at (3,4,1) give a
					// direction of (3,4,0), normalised to (0.6,0.8,0), so ph's out offset is
					// (0.3,0.4,0) and ph2's in offset is (-0.3,-0.4,0).
					Vector3 dir = g2.transform.position - g.transform.position;
					dir.z = 0;
					dir.Normalize();
					dir = dir * 0.5f;
					ph.SetOutPosition( dir );
					
					dir = g.transform.position - g2.transform.position;
					dir.z = 0;
					dir.Normalize();
					dir = dir * 0.5f;
					ph2.SetInPosition( dir );
				}
				
				if( i == objList.Count - 1 )
				{
					GameObject g = objList[i].GetGameObject();
					PathHandlerEdit ph = g.transform.Find("PathHandler(Clone)").GetComponent<PathHandlerEdit>();
					ph.SetOutWorldPosition( g.transform.position + Vector3.right * 0.25f );
				}
			}
		}
	}
	
	public void DebugDump()
	{
		if( m_pathList == null )
		{
			Debug.Log("Map not loaded");
			return;
		}
		
		foreach( MapPath path in m_pathList )
		{
			List< MapObject > objList = path.GetObjectList();
			Debug.Log("--- Dump Path " + path.GetPathNumber() + " -------");
			foreach( MapObject obj in objList )
			{
				Debug.Log( "" + obj.GetType() + "  id:" + obj.GetID() + "  path: " + obj.GetPath() + "  unlock: " + obj.GetUnlockProgress() + " (" + obj.GetPosition().x + "," + obj.GetPosition().y + ")" );
			}
		}
		
	}
	
	public bool IsTowerMap()
	{
		if( GameObject.Find("TowerMap") != null )
			return true;
		
		return false;
	}
	
	public void SetTowerType( TowerMapDataManager.TOWER_TYPE t )
	{
		m_currentTowerType = t;
	}
	
	/// <summary>
	/// Appends the tower type's folder name and a slash; a type not listed returns the text
	/// unchanged.
	/// </summary>
	private string AddTowerTypeToPath( string original )
	{
		switch( m_currentTowerType )
		{
		case TowerMapDataManager.TOWER_TYPE.FIRE:
			original += "Fire/";
			break;
		case TowerMapDataManager.TOWER_TYPE.WATER:
			original += "Water/";
			break;
		case TowerMapDataManager.TOWER_TYPE.EARTH:
			original += "Earth/";
			break;
		case TowerMapDataManager.TOWER_TYPE.LIGHT:
			original += "Light/";
			break;
		case TowerMapDataManager.TOWER_TYPE.DARK:
			original += "Dark/";
			break;
		case TowerMapDataManager.TOWER_TYPE.COLLABORATION:
			original += "Collaboration/";
			break;
		case TowerMapDataManager.TOWER_TYPE.ALL_ATTRIBUTES:
			original += "AllAttributes/";
			break;
		}
		return original;
	}
	
	/// <summary>
	/// Stops without writing anything when the map is not loaded or any sanity check fails. Dungeon
	/// data is written first, then the map file, then the event condition file.
	/// </summary>
	public void SaveMap()
	{
		if( m_pathList == null )
		{
			Debug.Log("Map not loaded");
			return;
		}

		if(false == IsSanityCheckSuccess())
			return;

		CreateDungeonData();

		GameObject go = GameObject.Find("WorldMap");
		if( go == null ) //means there is tower map instead of world map.
		{
			go = GameObject.Find("TowerMap");
		}
		WorldMap world = go.GetComponent<WorldMap>();

		int pathCounter = 0;
		
		// The map text starts with the next unique object ID and "&", then the paths separated by
		// "$". Each path is its ToString plus "#", followed by its objects' ToString texts
		// separated by "%".
		string stringToFile = string.Empty + world.GetCurrentUniqueObjectID() + "&";
		
		// maintain a list of event ids and path connection/start conditions
		Dictionary<MapObject, Dictionary<int,int>> eventStartConditionMap = new Dictionary<MapObject, Dictionary<int,int>>();
		
		foreach( MapPath mapPath in m_pathList )
		{
			mapPath.Sort();
			
			List< MapObject > objList = mapPath.GetObjectList();
			
			if( pathCounter > 0 )
				stringToFile += "$";
			
			stringToFile = stringToFile + mapPath.ToString() + "#";
			
			int pointCounter = 0;
			foreach( MapObject obj in objList )
			{
				if( pointCounter > 0 )
					stringToFile += "%";
				
				stringToFile += obj.ToString();
				pointCounter++;
				
				// here we build the start conditions for events to be available to the world map
				if( obj.GetType() == MapObject.MapObjectType.EVENT )
				{
					// Only EVENT objects get an entry; their load conditions are collected while
					// the map text is built.
					eventStartConditionMap.Add(obj, MapEvent.BuildLoadConditions(obj));
				}
			}
			pathCounter ++;
		}
		
		Debug.Log (stringToFile);
		
		string path = "Assets/Systems/WorldMap/Resources/MapData.txt";
		if( GameObject.Find("TowerMap") != null )
		{
			path = AddTowerTypeToPath( "Assets/Systems/WorldMap/Resources/" );
			path += "TowerMapData.txt";
		}

		// Deleting first and then appending means the file ends up holding only this save's text.
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		
		Debug.Log ("Saving level to file -> " + path);
		File.AppendAllText(path, stringToFile);
		
		// write the event start condition file now
		Debug.Log ("Building event load condition list...");
		stringToFile = string.Empty;
		int counter = 0;
		// Each event writes a line "id,path,unlock" for itself, then one "id,path,value" line per
		// load condition; the event manager reads the first line for an ID as its start condition
		// and later lines as further conditions.
		foreach (KeyValuePair<MapObject, Dictionary<int,int>> eventInfo in eventStartConditionMap)
		{
			int eventID = eventInfo.Key.GetID();
			if(counter > 0){
				stringToFile += "\n";
			}
			counter++;
			stringToFile += eventID + "," + eventInfo.Key.GetPath() + "," + eventInfo.Key.GetUnlockProgress();
			foreach (KeyValuePair<int,int> pathToValue in eventInfo.Value)
			{
				Debug.Log("Load Condition " + eventID + " -> Path: " + pathToValue.Key + " value: " + pathToValue.Value);
				stringToFile += "\n" + eventID + "," + pathToValue.Key + "," + pathToValue.Value; 
			}
		}
		path = "Assets/Systems/WorldMap/Resources/EventData.txt";
		if( GameObject.Find("TowerMap") != null )
		{
			path = AddTowerTypeToPath( "Assets/Systems/WorldMap/Resources/" );
			path += "TowerEventData.txt";
		}
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		
		Debug.Log ("Saving event info to file -> " + path);
		File.AppendAllText(path, stringToFile);
	}
	
	/// <summary>
	/// Returns false, after logging, on the first broken rule. A path may not branch from itself,
	/// and path 0 must branch from -1. Any other path's parent path must exist and have an object
	/// at the branch progress. Repeated AREA IDs only log a warning.
	/// </summary>
	private bool IsSanityCheckSuccess(){
		Dictionary<int, int> uniqueID = new Dictionary<int, int>();

		foreach( MapPath path in m_pathList )
		{

			if(path.GetBranchFromPath() == path.GetPathNumber())
			{
				Debug.Log("[ERROR!]Branch from path number and path number can't be same!");
				return false;
			}

			//Check for disconnected branch
			if(path.GetPathNumber() == 0 && path.GetBranchFromPath() != -1)
			{
				Debug.Log("[ERROR!]Path 0 doesn't branch from Path -1");
				return false;
			}

			if(path.GetPathNumber() > 0)
			{
				MapPath parent = GetPath( path.GetBranchFromPath() );
				if(parent != null)
				{
					MapObject parentMapObject = parent.GetObjectAt(path.GetBranchFromProgress());
					if(parentMapObject == null)
					{
						Debug.Log("[ERROR!]THERE IS A GAP IN PATH NODE");
						return false;
					}
				}
				else
				{
					Debug.Log("[ERROR!]THERE IS A GAP IN PATH BRANCH FROM NUMBER");
					return false;
				}
			}

			path.Sort();
			List< MapObject > objList = path.GetObjectList();
			// After sorting, a non-negative unlock value may not repeat on the path. From the
			// second object on, the next object's value may not exceed the current one plus 1.
			// Each object's path number must equal the path's own.
			for(int i = 0; i < objList.Count; i++ )
			{
				if(i < objList.Count - 1)
				{
					//Check duplicate unlock number in one path
					for(int j = i+1; j < objList.Count; j++)
					{
						if(objList[i].GetUnlockProgress() >= 0 && 
						   (objList[i].GetUnlockProgress() == objList[j].GetUnlockProgress()) )
						{
							Debug.Log("[ERROR!]Same Unlock Progress Number");
							return false;
						}
					}


					//Check Unlocks Wrongly set
					if(i > 0 && (objList[i+1].GetUnlockProgress() > objList[i].GetUnlockProgress() + 1) )
					{
						Debug.Log("[ERROR!]MapObject's UnlockProgress is impossible in Path:" + path.GetPathNumber());
						return false;
					}
				}

				//Check unique ID
				//Only ID of MapObject is important and each MapObject can have seperate ID from each other.
				//Different MapPath can have MapObject with same ID.
				if(objList[i].GetType() == MapObject.MapObjectType.AREA)
				{
					if(uniqueID.ContainsKey(objList[i].GetID()))
					{
						Debug.Log("[WARNING]!Object : " + objList[i].GetGameObject().name + " at path " + path.GetPathNumber()+ " and progress " + objList[i].GetUnlockProgress() + 
						          " is using an ID that is already in use!");
					}
					else
					{		
						uniqueID.Add(objList[i].GetID(), objList[i].GetID());
						Debug.Log("adding " + objList[i].GetID());
					}
				}

				//Check MapObject path number in MapPath
				if(objList[i].GetPath() != path.GetPathNumber())
				{
					Debug.Log("[ERROR!]MapObject in Path:" + path.GetPathNumber() + " has diffrent path number!");
					return false;
				}

			}
		}
		return true;
	}

	/// <summary>
	/// Collects "id,path,unlock" lines for every AREA object across all paths. After each path that
	/// leaves the text non-empty, the whole file is deleted and rewritten with everything collected
	/// so far, so it ends up with all paths' areas.
	/// </summary>
	private void CreateDungeonData()
	{
		string stringToFile = string.Empty;

		foreach( MapPath path in m_pathList )
		{
			path.Sort();
			
			List< MapObject > objList = path.GetObjectList();
			
			foreach( MapObject obj in objList )
			{
				if(obj.GetType() == MapObject.MapObjectType.AREA)
				{
					stringToFile = stringToFile + obj.GetID() + ",";
					stringToFile = stringToFile + obj.GetPath() + ",";
					stringToFile = stringToFile + obj.GetUnlockProgress() + "\n";
				}
			}

			if(stringToFile != string.Empty)
			{
				string filePath = "Assets/Systems/WorldMap/Resources/DungeonData.txt";
				if( GameObject.Find("TowerMap") != null )
				{
					filePath = AddTowerTypeToPath( "Assets/Systems/WorldMap/Resources/" );
					filePath += "TowerDungeonData.txt";
				}
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}
				
				Debug.Log ("Adding Dungeon info to file -> " + filePath);
				// Trim drops the trailing newline of the last line.
				File.AppendAllText(filePath, stringToFile.Trim());
			}
		}
	}
	
	/// <summary>
	/// Clears the scene's map objects, the data manager's singleton object, this editor's path
	/// holders and the path list, so LoadMap or AddNewPath starts afresh.
	/// </summary>
	public void CleanUp()
	{
		GameObject objectHolder = GameObject.Find("MapObjects");
		int childCount = objectHolder.transform.childCount;
		for( int i = 0; i < childCount; i++ )
		{
			// DestroyImmediate removes the child at once and shifts the rest down, so child 0 is
			// taken each time, repeated for the count read before the loop.
			GameObject.DestroyImmediate( objectHolder.transform.GetChild(0).gameObject );
		}

		GameObject go = GameObject.Find("SINGLETON::WorldMapDataManager");
		if( go != null )
			GameObject.DestroyImmediate( go );
		
		childCount = this.transform.childCount;
		for( int i = 0; i < childCount; i++ )
		{
			GameObject.DestroyImmediate( this.transform.GetChild(0).gameObject );
		}
		
		if( m_pathList != null )
		{
			m_pathList.Clear();
			m_pathList = null;
		}
	}
}
