using UnityEngine;

/// <summary>
/// One object of the world map (a stage, an event spot, an action such as the mana well ...): the
/// record the map data gives for it (type, ids, path, unlock progress, position) and its game
/// object, which is made once its path's progress reveals it.
/// </summary>
public class MapObject
{
	/// <summary>
	/// Kinds of map objects.
	/// </summary>
	public enum MapObjectType
	{
		NONE = 0,
		AREA,				// エリアの入口
		LEVEL,				// ステージ
		LEVEL_MARKER,		// ボスステージの目印
		DUNGEON,			// ダンジョン
		EVENT,				// イベント発生点
		ACTION,				// 施設(マナの泉、塔、神殿...)
		REQUIRED_ACTION,	// 進むのに使う必要がある施設
		BATTLE,				// タワーのバトル
		TYPE_ISLAND,		// 島の看板
	}

	// Fields of a map data record, in order.
	private const int DATA_TYPE = 0;
	private const int DATA_CLASS = 1;
	private const int DATA_UNIQUE_ID = 2;
	private const int DATA_ID = 3;
	private const int DATA_PATH = 4;
	private const int DATA_UNLOCK = 5;
	private const int DATA_SPECIAL = 6;
	private const int DATA_X = 7;
	private const int DATA_Y = 8;
	private const int DATA_Z = 9;

	protected WorldMap m_world;
	protected GameObject m_gameObject;
	protected MapDrawable m_drawable;
	protected MapObjectGizmo m_gizmos;
	protected MapObjectType m_Type;
	/// <summary>
	/// The stage, area or action this object stands for.
	/// </summary>
	protected int m_id;
	/// <summary>
	/// The object's own number in the map data.
	/// </summary>
	protected int m_uniqueID;
	protected bool m_isTouched;

	private string m_className;
	private int m_path;
	private int m_unlockProgress;
	private int m_specialValue;
	private Vector3 m_position;
	private GameObject m_missionIcon;
	private int m_missionIconType = -1;

	public MapObject()
	{
		m_Type = MapObjectType.NONE;
		m_className = ((object)this).GetType().Name;
	}

	/// <param name="data">type, class, unique id, id, path, unlock progress, special value, x, y, z</param>
	public MapObject(string[] data, WorldMap world)
	{
		m_world = world;
		m_Type = (MapObjectType)int.Parse(data[DATA_TYPE]);
		m_className = data[DATA_CLASS];
		m_uniqueID = int.Parse(data[DATA_UNIQUE_ID]);
		m_id = int.Parse(data[DATA_ID]);
		m_path = int.Parse(data[DATA_PATH]);
		m_unlockProgress = int.Parse(data[DATA_UNLOCK]);
		m_specialValue = int.Parse(data[DATA_SPECIAL]);
		m_position = new Vector3(ParseFloat(data[DATA_X]), ParseFloat(data[DATA_Y]), ParseFloat(data[DATA_Z]));
	}

	private static float ParseFloat(string s)
	{
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The kind of object (hides object.GetType, as the map code compares kinds).
	/// </summary>
	public new MapObjectType GetType()
	{
		return m_Type;
	}

	public int GetID()
	{
		return m_id;
	}

	public int GetUniqueID()
	{
		return m_uniqueID;
	}

	/// <summary>
	/// The number of the path the object stands on.
	/// </summary>
	public int GetPath()
	{
		return m_path;
	}

	public void SetPath(int path)
	{
		m_path = path;
	}

	public MapPath GetPathObject()
	{
		return m_world != null ? m_world.GetPathByNumber(m_path) : null;
	}

	/// <summary>
	/// The path progress at which the object is revealed (negative: outside the path's order).
	/// </summary>
	public int GetUnlockProgress()
	{
		return m_unlockProgress;
	}

	public void SetUnlockProgress(int progress)
	{
		m_unlockProgress = progress;
	}

	/// <summary>
	/// Flag bits of the map data (1: a drop balloon above, 2: a boss, 4 and 8: balloon positions).
	/// </summary>
	public int GetSpecialValue()
	{
		return m_specialValue;
	}

	public Vector3 GetPosition()
	{
		return m_gameObject != null ? m_gameObject.transform.position : m_position;
	}

	public GameObject GetGameObject()
	{
		return m_gameObject;
	}

	public WorldMap GetWorld()
	{
		return m_world;
	}

	/// <summary>
	/// Made for the object once it is revealed: loads its prefab; a subclass builds its own parts.
	/// </summary>
	public virtual GameObject CreateGameObject()
	{
		m_gameObject = WorldMapDataManager.Instance.LoadPrefab(WorldMapDataManager.GetPrefrabFromID(m_Type, m_id));
		m_drawable = m_gameObject.GetComponent<MapDrawable>();
		m_gizmos = m_gameObject.GetComponent<MapObjectGizmo>();
		return m_gameObject;
	}

	/// <summary>
	/// Places the object's game object once it is made and lets the subclass finish it.
	/// </summary>
	public void Spawn()
	{
		GameObject go = CreateGameObject();
		if (go == null)
		{
			return;
		}
		if (m_drawable == null)
		{
			// A subclass that loads its own prefab (the boss and event spots) draws through it too.
			m_drawable = go.GetComponent<MapDrawable>();
		}
		go.transform.localPosition = m_position;
		go.name = m_className + "_" + m_uniqueID;
		PostCreateGameObject();
	}

	protected virtual void PostCreateGameObject()
	{
	}

	/// <summary>
	/// Told when its path's progress changes; true asks the map to make its game object.
	/// </summary>
	public virtual bool OnProgressionChange(int progress)
	{
		if (m_drawable != null)
		{
			m_drawable.SetCurrentDrawable(progress < m_unlockProgress ? MapDrawable.DrawableType.UNREVEALED : MapDrawable.DrawableType.ACTIVE);
		}
		return m_gameObject == null && progress >= m_unlockProgress;
	}

	/// <summary>
	/// Whether the camera shows the object (objects off screen are not refreshed).
	/// </summary>
	public virtual bool IsOnScreen()
	{
		return m_gameObject != null && m_world != null && m_world.IsOnScreen(m_gameObject.transform.position);
	}

	/// <summary>
	/// Refreshes what the object shows from the user's data.
	/// </summary>
	public virtual void Refresh()
	{
	}

	/// <summary>
	/// Called every frame while the map runs.
	/// </summary>
	public virtual void UpdateObject()
	{
		if (m_isTouched)
		{
			m_isTouched = false;
			OnTouch();
		}
	}

	/// <summary>
	/// Whether a tap at this world point hits the object; a hit is handled on the next update.
	/// </summary>
	public virtual bool CheckTouch(Vector2 touchPos)
	{
		if (m_gameObject == null || m_gameObject.collider2D == null || !m_gameObject.collider2D.enabled)
		{
			return false;
		}
		if (Physics2D.OverlapPoint(touchPos) == m_gameObject.collider2D)
		{
			m_isTouched = true;
			return true;
		}
		return false;
	}

	protected virtual void OnTouch()
	{
	}

	/// <summary>
	/// Acts as if the user had tapped the object.
	/// </summary>
	public virtual void ForceTouch()
	{
		OnTouch();
	}

	/// <summary>
	/// True while an event spot stands on this object and hides it.
	/// </summary>
	public bool IsBlocked()
	{
		return m_world != null && m_world.IsBlockedByAdventObject(this);
	}

	/// <summary>
	/// Shows the treasure box of a mission of this rank over the object.
	/// </summary>
	public void ShowMissionIcon(int rank, bool animate)
	{
		if (m_gameObject == null)
		{
			return;
		}
		RemoveMissionIcon(false);
		m_missionIcon = Object.Instantiate(Resources.Load("WorldMap/MissionIcon")) as GameObject;
		if (m_missionIcon == null)
		{
			return;
		}
		m_missionIcon.transform.parent = m_gameObject.transform;
		m_missionIcon.transform.localPosition = Vector3.zero;
		m_missionIconType = rank;
		if (animate)
		{
			PlayMissionIcon();
		}
	}

	public void PlayMissionIcon()
	{
		if (m_missionIcon != null)
		{
			Animation anim = m_missionIcon.GetComponent<Animation>();
			if (anim != null)
			{
				anim.Play();
			}
		}
	}

	/// <summary>
	/// The rank of the shown mission icon, or -1.
	/// </summary>
	public int GetMissionIconType()
	{
		return m_missionIconType;
	}

	/// <summary>
	/// Takes the icon away; with keepType the rank is kept, so the icon can be shown again.
	/// </summary>
	public void RemoveMissionIcon(bool keepType)
	{
		if (m_missionIcon != null)
		{
			Object.Destroy(m_missionIcon);
			m_missionIcon = null;
		}
		if (!keepType)
		{
			m_missionIconType = -1;
		}
	}

	/// <summary>
	/// The object as a map data record (the editor writes it back to the map file).
	/// </summary>
	public override string ToString()
	{
		Vector3 p = GetPosition();
		System.Globalization.CultureInfo c = System.Globalization.CultureInfo.InvariantCulture;
		return string.Join(",", new string[] {
			((int)m_Type).ToString(), m_className, m_uniqueID.ToString(), m_id.ToString(), m_path.ToString(),
			m_unlockProgress.ToString(), m_specialValue.ToString(), p.x.ToString(c), p.y.ToString(c), p.z.ToString(c) });
	}
}
