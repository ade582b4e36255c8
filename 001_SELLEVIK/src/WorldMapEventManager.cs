/*
 * Loads the event condition text asset, from Resources or from an asset bundle, and decides which
 * map events to spawn. The first "id,path,value" line for an event ID is its start condition, and
 * any later lines for that ID form a second set of conditions. An event is spawned only when the
 * start path and every listed path have reached their values, unless DEBUG_LOAD_ALL is set.
 * Spawned events are parented under MapEvents and kept by ID for GetEventByID.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapEventManager : MonoBehaviour 
{
	private const bool DEBUG_LOAD_ALL = false;

	/// <summary>
	/// Must be set with SetWorldMap before LoadEvents, which looks up paths through it.
	/// </summary>
	private WorldMap m_world;
	public List<GameObject> m_loadedEvents;
	private Dictionary<int, GameObject> m_eventDict;

	void Awake()
	{
		this.m_eventDict = new Dictionary<int, GameObject>();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	
	}
	
	public void SetWorldMap( WorldMap w )
	{
		m_world = w;
	}

	public void LoadEvents()
	{
		GameObject eventHolder = GameObject.Find("MapEvents");
		Dictionary<int, Dictionary<int,int>> eventStartConditionMap = new Dictionary<int, Dictionary<int,int>>();
		Dictionary<int, Dictionary<int, int>> eventLoadedCount = 
			new Dictionary<int, Dictionary<int, int>>();

		TextAsset eventAsset;
		if( APIAgent.Instance != null && !APIAgent.Instance.IsUseAssetBundle )
		{
			eventAsset = Resources.Load("EventData") as TextAsset;
		}
		else
		{
			eventAsset = AssetManager.LoadGameObject("WorldMap/WorldMapData", "EventData", typeof(TextAsset), true) as TextAsset;
			if(eventAsset == null)
				eventAsset = Resources.Load("EventData") as TextAsset;
		}

		string eventString = eventAsset.text.Trim();
		if(!string.IsNullOrEmpty(eventString))
		{
			string[] lines = eventString.Split('\n');
			foreach(string line in lines)
			{
				string[] parts = line.Split(',');
				int eventID = int.Parse(parts[0]);
				if(!eventStartConditionMap.ContainsKey(eventID))
				{
					Dictionary<int, int> progressValues = new Dictionary<int, int>();
					// The first line seen for an ID is its start condition.
					progressValues.Add(int.Parse(parts[1]), int.Parse(parts[2]));
					eventStartConditionMap.Add(eventID,progressValues);
				}
				else
				{
					if(!eventLoadedCount.ContainsKey(eventID))
					{
						Dictionary<int, int> progressValues = new Dictionary<int, int>();
						eventLoadedCount.Add(eventID,progressValues);
					}
					// Later lines for the same ID go here; a repeated path number for one ID makes
					// Dictionary.Add throw.
					eventLoadedCount[eventID].Add(int.Parse(parts[1]), int.Parse(parts[2]));

				}
			}
		}

		foreach(KeyValuePair<int, Dictionary<int, int>> eventCondition in eventStartConditionMap)
		{
			foreach(KeyValuePair<int, int> progressConditions in eventCondition.Value)
			{
				MapPath path = m_world.GetPathByNumber( progressConditions.Key );
				// A start dictionary holds one entry, so the inner loop runs once.
				if( path.GetProgress() >= progressConditions.Value || DEBUG_LOAD_ALL)
				{
					// An event with no end-condition lines gets an empty set of end conditions.
					Dictionary<int, int> endCondition;
					if(!eventLoadedCount.TryGetValue(eventCondition.Key, out endCondition))
						endCondition = new Dictionary<int, int>();
					bool notLoadEvent = false;
					foreach (KeyValuePair<int,int> eCName in endCondition)
					{
						MapPath endPath = m_world.GetPathByNumber( eCName.Key );

						if(endPath.GetProgress() < eCName.Value){
							notLoadEvent = true;
						}
					}
					if(notLoadEvent && !DEBUG_LOAD_ALL)
					{	
						continue;
					}
					
					// The prefab is loaded by the name Event_<id>, then placed at the holder's XY
					// origin keeping its own z, at unit scale.
					GameObject mapEvent = Instantiate( Resources.Load( "WorldMap/MapEvents/Event_" + eventCondition.Key ) ) as GameObject;
					mapEvent.transform.parent = eventHolder.transform;
					mapEvent.transform.localPosition = new Vector3( 0.0f, 0.0f, mapEvent.transform.localPosition.z );
					mapEvent.transform.localScale = Vector3.one;
					mapEvent.name = "Event_" + eventCondition.Key;
					MapEvent me = mapEvent.GetComponent< MapEvent >();						
					me.Load( m_world );
					m_eventDict.Add( eventCondition.Key, mapEvent );
				}
				else
				{
					Debug.Log ("Event "+eventCondition.Key+" FAILS start conditions");
					break;
				}
			}
		}
	}
	
	public GameObject GetEventByID( int id )
	{
		if( m_eventDict.ContainsKey( id ) )
		{
			return m_eventDict[ id ];
		}
		return null;
	}
}
