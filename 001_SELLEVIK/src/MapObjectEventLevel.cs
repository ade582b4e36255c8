using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A map spot where world events appear (an ordeal boss, the tower, the solo tower, the divine
/// palace, the soul gate ...): it knows the event positions it serves, finds the running event
/// among them, shows its boss, plays the unlock effect when an event first appears, and keeps the
/// board shown when the map is zoomed out.
/// </summary>
public class MapObjectEventLevel : MapObject_Glotama_BossLevel
{
	/// <summary>
	/// True while one spot plays its effect; the others wait, so effects never overlap.
	/// </summary>
	public static bool IsEffectPlaying = false;

	/// <summary>
	/// The world position ids of the events this spot can show.
	/// </summary>
	protected int[] m_possibleEvents = new int[0];
	/// <summary>
	/// What a tap hands on to the quest confirmation.
	/// </summary>
	protected Dictionary<string, object> Param = new Dictionary<string, object>();
	/// <summary>
	/// The rank lock label, while the user's rank is below the event's.
	/// </summary>
	protected GameObject m_lockText;
	protected bool IsAccessAble = false;
	/// <summary>
	/// The stage of the shown event (-1: none).
	/// </summary>
	protected int m_UsingStageID = -1;
	/// <summary>
	/// False while the unlock effect plays.
	/// </summary>
	protected bool unlockFinished = true;
	protected ParticleSystem m_unlockEffect;
	protected ParticleSystem m_unlockShine;
	/// <summary>
	/// A held wait of the map's event queue, released by ReleaseWaitLock.
	/// </summary>
	protected MapEventWaitForSeconds m_waitSeconds;

	private GameObject m_zoomOutBoard;
	private WorldEventInfo m_eventInfo;
	/// <summary>
	/// The gate of the underground (or its collaboration) open at one of the spot's positions.
	/// </summary>
	private AdditionalWorldGateInfo m_gateInfo;
	private int m_gatePosition;
	/// <summary>
	/// The daily dungeon open at the spot, when the spot is the soul gate.
	/// </summary>
	private WorldSeedEventInfo m_seedInfo;

	public MapObjectEventLevel()
		: base()
	{
	}

	public MapObjectEventLevel(string[] data, WorldMap world)
		: base(data, world)
	{
	}

	/// <summary>
	/// Reads the event positions from the spot's map action (ids separated by ';') and registers
	/// the spot for each.
	/// </summary>
	public virtual void PrepareEventIDs()
	{
		WorldMapAction action = WorldMapDataManager.Instance.GetActionByID(m_id);
		if (action == null || string.IsNullOrEmpty(action.Value))
		{
			return;
		}
		string[] ids = action.Value.Split(';');
		m_possibleEvents = new int[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			m_possibleEvents[i] = int.Parse(ids[i]);
			m_world.InsertAdventMapObject(m_possibleEvents[i], this);
		}
		RefreshEventLocation();
	}

	/// <summary>
	/// Finds the running world event at one of the spot's positions and shows it; with
	/// useUnlockEffect the event's appearance is played.
	/// </summary>
	public virtual void RefreshEventLocation(bool useUnlockEffect = false)
	{
		m_eventInfo = null;
		m_gateInfo = null;
		m_seedInfo = null;
		m_gatePosition = 0;
		m_UsingStageID = -1;
		Param.Clear();
		WorldQuestData data = masterDataManager.Instance.worldQuestData;
		if (data != null)
		{
			foreach (int position in m_possibleEvents)
			{
				UndergroundGateInfo underground;
				CollaboGateInfo collabo;
				if (data.UndergroundGateDic.TryGetValue(position, out underground) && underground.IsOpen && underground.IsValid)
				{
					m_gateInfo = underground;
				}
				else if (data.CollaboGateDic.TryGetValue(position, out collabo) && collabo.IsOpen && collabo.IsValid)
				{
					m_gateInfo = collabo;
				}
				if (m_gateInfo != null)
				{
					m_gatePosition = position;
					break;
				}
			}
		}
		if (m_gateInfo == null && data != null && data.worldEventInfo != null)
		{
			foreach (int position in m_possibleEvents)
			{
				WorldEventInfo info;
				if (data.worldEventInfo.TryGetValue(position, out info) && info != null && info.IsValid)
				{
					m_eventInfo = info;
					break;
				}
			}
		}
		if (m_gateInfo == null && m_eventInfo == null && data != null)
		{
			m_seedInfo = FindSeedEvent(data.worldSeedEventInfo, true);
		}
		if (m_gameObject == null)
		{
			return;
		}
		if (m_gateInfo != null)
		{
			m_UsingStageID = m_gateInfo.StageId;
			Param.Add("EventId", m_gatePosition);
			UpdateLock(m_gateInfo.RequiredRank);
			m_gameObject.collider2D.enabled = true;
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);
		}
		else if (m_eventInfo != null)
		{
			m_UsingStageID = m_eventInfo.WorldStageId;
			Param.Add("EventInfo", m_eventInfo);
			UpdateLock(m_eventInfo.RequiredRank);
			m_gameObject.collider2D.enabled = true;
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);
			if (useUnlockEffect)
			{
				m_drawable.StartCoroutine(PlayEventLevelEffect());
			}
		}
		else if (m_seedInfo != null)
		{
			m_UsingStageID = m_seedInfo.WorldStageId;
			UpdateLock(-1);
			m_gameObject.collider2D.enabled = true;
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);
			if (useUnlockEffect)
			{
				m_drawable.StartCoroutine(PlayEventLevelEffect());
			}
		}
		else
		{
			UpdateLock(-1);
			// A closed soul gate is still touched, to open it.
			m_gameObject.collider2D.enabled = IsSoulGate();
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
		}
		UpdateZoomOutInfoBoard();
	}

	/// <summary>
	/// The board of the spot when the map is zoomed out; none unless a subclass shows one.
	/// </summary>
	protected virtual void UpdateZoomOutInfoBoard()
	{
		if (m_eventInfo != null)
		{
			ShowZoomOutInfoBoard(Color.white, m_eventInfo.MonsterName);
		}
		else
		{
			RemoveZoomOutInfoBoard();
		}
	}

	/// <summary>
	/// Moves the camera to the spot and plays its unlock effect, one spot at a time.
	/// </summary>
	public virtual IEnumerator PlayEventLevelEffect()
	{
		while (IsEffectPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		IsEffectPlaying = true;
		unlockFinished = false;
		m_world.MoveCameraToObject(this, m_world.DefaultZoomToPercent(), () =>
		{
			if (m_unlockEffect == null)
			{
				IsEffectPlaying = false;
				unlockFinished = true;
				return;
			}
			m_unlockEffect.Play();
			m_world.WaitForParticleToFinish(m_unlockEffect, () =>
			{
				IsEffectPlaying = false;
				unlockFinished = true;
			});
		});
	}

	protected override void PostCreateGameObject()
	{
		PrepareEventIDs();
	}

	public override bool OnProgressionChange(int progress)
	{
		if (m_world == null)
		{
			return false;
		}
		IsAccessAble = progress >= GetUnlockProgress();
		RefreshEventLocation();
		return false;
	}

	protected override void OnTouch()
	{
		if (WorldMapStaticInterface.IsOtherGUIFocus())
		{
			return;
		}
		if (!IsAccessAble)
		{
			WorldMapStaticInterface.ShowNoEntryPopup(WorldMapDataManager.Instance.GetAccessableDungeon(GetPathObject(), true));
		}
		else if (m_gateInfo != null && m_lockText != null)
		{
			WorldMapStaticInterface.ShowRankLockedPopup(this, m_gateInfo.RequiredRank);
		}
		else if (m_gateInfo != null)
		{
			// A gate opens its underground's window on the gate's event.
			UIManager.ShowModal(m_gateInfo is CollaboGateInfo ? "ModalUndergroundCollabo" : "ModalUnderground", new Dictionary<string, object>(Param));
		}
		else if (m_eventInfo != null && m_lockText != null)
		{
			WorldMapStaticInterface.ShowRankLockedPopup(this, m_eventInfo.RequiredRank);
		}
		else if (m_UsingStageID > 0)
		{
			// The soul gate's open dungeon goes to the quest confirmation, which knows a daily stage.
			WorldMapStaticInterface.StartLevel(m_UsingStageID, m_seedInfo == null, Param);
		}
		else if (IsSoulGate())
		{
			// The closed soul gate's window; a dungeon opened from it refreshes the spot.
			UIManager.ShowModal("ModalDailyKey", new Dictionary<string, object>() { { "RefreshEvent", (System.Action<bool>)RefreshEventLocation } });
		}
	}

	/// <summary>
	/// The spot is the soul gate when a daily dungeon, running or scheduled, stands at one of its
	/// positions.
	/// </summary>
	private bool IsSoulGate()
	{
		WorldQuestData data = masterDataManager.Instance.worldQuestData;
		return data != null && (FindSeedEvent(data.worldSeedEventInfo, false) != null || FindSeedEvent(data.worldSeedScheduleEventInfo, false) != null);
	}

	private WorldSeedEventInfo FindSeedEvent(Dictionary<int, WorldSeedEventInfo> seeds, bool openOnly)
	{
		if (seeds == null)
		{
			return null;
		}
		foreach (WorldSeedEventInfo seed in seeds.Values)
		{
			if (System.Array.IndexOf(m_possibleEvents, seed.WorldPositionId) >= 0 && (!openOnly || seed.IsValid))
			{
				return seed;
			}
		}
		return null;
	}

	/// <summary>
	/// Shows the rank lock label while the user's rank is below the one asked for (-1: no lock).
	/// </summary>
	protected void UpdateLock(int requiredRank)
	{
		bool locked = requiredRank > 0 && masterDataManager.Instance.userDataInfo.Lv < requiredRank;
		if (locked && m_lockText == null && m_gameObject != null)
		{
			m_lockText = Object.Instantiate(Resources.Load("WorldMap/RankLockText")) as GameObject;
			if (m_lockText != null)
			{
				m_lockText.transform.parent = m_gameObject.transform;
				m_lockText.transform.localPosition = Vector3.zero;
				UIUtil.SetText(m_lockText, UIUtil.Format(UIManager.LocalizeKey("RANK_LOCK_TEXT", "Rank {0}"), requiredRank));
			}
		}
		else if (!locked && m_lockText != null)
		{
			Object.Destroy(m_lockText);
			m_lockText = null;
		}
	}

	/// <summary>
	/// Puts the guide board of the spot (its colour and name) on the map; a tap on it moves to
	/// the spot and touches it.
	/// </summary>
	protected void ShowZoomOutInfoBoard(Color color, string text, bool showRebirth = false, bool showKiller = false)
	{
		if (m_gameObject == null)
		{
			return;
		}
		if (m_zoomOutBoard == null)
		{
			m_zoomOutBoard = NGUITools.AddChild(m_world.GetNGUIAttachPoint(WorldMap.PanelType.TOP), Resources.Load("WorldMap/MapGuideBoard") as GameObject);
			m_zoomOutBoard.transform.position = m_gameObject.transform.position;
			m_world.AddZoomOutBoard(m_zoomOutBoard);
		}
		MapGuideBoard board = m_zoomOutBoard.GetComponent<MapGuideBoard>();
		if (board != null)
		{
			board.Setup(color, text, this, showRebirth, showKiller);
		}
	}

	protected void RemoveZoomOutInfoBoard()
	{
		if (m_zoomOutBoard != null)
		{
			m_world.RemoveZoomOutBoard(m_zoomOutBoard);
			Object.Destroy(m_zoomOutBoard);
			m_zoomOutBoard = null;
		}
	}

	/// <summary>
	/// Lets the map's event queue go on past the held wait.
	/// </summary>
	protected void ReleaseWaitLock()
	{
		if (m_waitSeconds != null)
		{
			m_waitSeconds.SetLock(false);
			m_waitSeconds = null;
		}
	}

	/// <summary>
	/// Plays the unlock shine and refreshes the spot once it ends.
	/// </summary>
	protected IEnumerator _WaitForShine()
	{
		if (m_unlockShine != null)
		{
			m_unlockShine.Play();
			yield return new WaitForEndOfFrame();
			while (m_unlockShine.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		unlockFinished = true;
		RefreshEventLocation();
	}
}
