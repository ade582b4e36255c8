/*
 * Drives a solo tower point on the world map. It works out which solo tower entry, if any, is
 * valid, turns that into one of four access states, and shows the matching effects, marker, info
 * board and touch behaviour. CreateGameObject caches the effect children, then
 * PostCreateGameObject calls PrepareEventIDs, which parses the action's event ids and refreshes.
 * Refresh runs the same refresh again later. Each refresh runs SetupAccessType before
 * SetupAccessState, because the state switch reads the AccessType and m_soloTowerInfo that the
 * first call sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class MapObject_Glotama_SoloTower : MapObjectEventLevel
{
	/// <summary>
	/// Current access state, written by SetupAccessType and read by SetupAccessState and OnTouch;
	/// it starts as NONE, the enum's zero value.
	/// </summary>
	SoloTowerAccessType AccessType;

	/// <summary>
	/// Effect children cached in CreateGameObject; after SetupAccessState at most one of the three
	/// is active, and NONE leaves all three off.
	/// </summary>
	GameObject OpenEffectObject;
	GameObject CloseEffectObject;
	GameObject BoardEffectObject;
	
	/// <summary>
	/// Marker created while the state is OPEN and destroyed in every other state.
	/// </summary>
	GameObject m_marker;
	
	/// <summary>
	/// The "balloon" child of OpenEffectObject, whose world position the marker copies.
	/// </summary>
	Transform m_balloonLocator;
	
	/// <summary>
	/// The unlock effect is skipped while this is set; the effect's completion callback clears it.
	/// </summary>
	bool m_isActionEffect = false;
	
	/// <summary>
	/// Solo tower entry chosen by SetupAccessType, or null when no entry is valid.
	/// </summary>
	SoloTowerInfo m_soloTowerInfo = null;
	
	public MapObject_Glotama_SoloTower(string[] data, WorldMap world) : base(data, world)
	{
		m_Type = MapObject.MapObjectType.ACTION;
	}
	
	void OnDestroy()
	{
		
	}
	
	public override void PrepareEventIDs()
	{
		// Without an API agent the event ids stay unparsed and no refresh happens.
		if( APIAgent.Instance == null ) return;
		
		WorldMapAction action = WorldMapDataManager.Instance.GetActionByID( m_id );
		// The action value holds semicolon-separated integers, so "3;7" gives m_possibleEvents {3,
		// 7}, and each id registers this object with the world map; int.Parse throws on any
		// non-numeric part.
		string[] info = action.Value.Split( ';' );
		m_possibleEvents = new int[info.Length];
		for ( int i = 0; i < info.Length; i++ )
		{
			m_possibleEvents[i] = int.Parse( info[i] );
			m_world.InsertAdventMapObject( m_possibleEvents[i], this );
		}
		RefreshEventLocation();
	}
	/// <summary>
	/// Recomputes the state, then plays the unlock effect only when an entry exists, the map is
	/// accessible and the player level is at least RequiredRank. It plays when the entry's
	/// actionFlg is nonzero or when the caller passes useUnlockEffect, and both paths reset
	/// actionFlg to 0 so the next refresh does not replay it.
	/// </summary>
	public override void RefreshEventLocation(bool useUnlockEffect=false)
	{
		// Must come first: SetupAccessState switches on the AccessType computed here.
		SetupAccessType();
		SetupAccessState();
		
		// 쿨타임이 들어갔을때, 해금될때 , 소탕
		if( !m_isActionEffect && m_soloTowerInfo != null && IsMapAcessable && (masterDataManager.Instance.userDataInfo.Lv >= m_soloTowerInfo.RequiredRank ))
		{
			if(m_soloTowerInfo.actionFlg != 0 )
			{
				m_soloTowerInfo.actionFlg = 0;
				m_drawable.StartCoroutine( PlayEventLevelEffect() );
			}
			else if( useUnlockEffect )
			{
				m_soloTowerInfo.actionFlg = 0;
				m_drawable.StartCoroutine( PlayEventLevelEffect() );
			}
		}	
	}
	
	public override void Refresh()
	{
		RefreshEventLocation();
	}
	
	/// <summary>
	/// NONE disables the collider and draws the point UNREVEALED. BOARD stays UNREVEALED but
	/// touchable and shows the board effect. OPEN and CLOSED draw ACTIVE with their own effect.
	/// Only OPEN keeps or creates the marker.
	/// </summary>
	void SetupAccessState()
	{
		switch(AccessType)
		{
		case SoloTowerAccessType.NONE:
			m_gameObject.collider2D.enabled = false;
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
			
			OpenEffectObject.SetActive(false);
			BoardEffectObject.SetActive(false);
			CloseEffectObject.SetActive(false);
			
			if( m_marker != null )
			{
				GameObject.Destroy( m_marker );
				m_marker = null;
			}
			
			break;
		case SoloTowerAccessType.BOARD:
			m_gameObject.collider2D.enabled = true;
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
			
			OpenEffectObject.SetActive(false);
			BoardEffectObject.SetActive(true);
			CloseEffectObject.SetActive(false);
			
			if( m_marker != null )
			{
				GameObject.Destroy( m_marker );
				m_marker = null;
			}
			
			break;
		case SoloTowerAccessType.OPEN:
			m_gameObject.collider2D.enabled = true;
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);

			BoardEffectObject.SetActive(false);
			OpenEffectObject.SetActive(true);
			CloseEffectObject.SetActive(false);
			
			int playerLv = masterDataManager.Instance.userDataInfo.Lv;
			// Starts marker creation only when none exists and the player level reaches
			// RequiredRank; for example, level 9 against RequiredRank 10 shows no marker.
			if(m_marker == null && m_soloTowerInfo != null && playerLv >= m_soloTowerInfo.RequiredRank )
			{
				m_drawable.StartCoroutine( CreateMarker() );
			}
			
			break;
		case SoloTowerAccessType.CLOSED:
			m_gameObject.collider2D.enabled = true;
			m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);
			
			BoardEffectObject.SetActive(false);
			OpenEffectObject.SetActive(false);
			CloseEffectObject.SetActive(true);
			
			if( m_marker != null )
			{
				GameObject.Destroy( m_marker );
				m_marker = null;
			}
			break;
		}
	}
	
	IEnumerator CreateMarker()
	{
		// Creation is deferred to the end of the frame, so the null check below also sees a marker
		// built by another coroutine started in the same frame.
		yield return new WaitForEndOfFrame();
		
		if( m_marker == null )
		{
			Debug.LogWarning("Creating solo tower marker" );
			GameObject attachPoint = m_world.GetNGUIAttachPoint( WorldMap.PanelType.NORMAL );
			// The marker is parented under the NGUI attach point, placed at the balloon locator's
			// world position and given a local scale of 1.
			m_marker = (GameObject)GameObject.Instantiate( Resources.Load( "UIWidgets/SoloTowerMarker" ) );
			UIUtil.LocalizeObject( m_marker );
			m_marker.transform.parent = attachPoint.transform;
			m_marker.transform.position = m_balloonLocator.position;
			m_marker.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Returns early when the master data or the list is null, which leaves the previous entry and
	/// state in place. The break leaves only the inner loop, so the last valid entry in the list
	/// wins. When m_possibleEvents is empty the inner loop never runs and no entry is picked.
	/// </summary>
	void SetupAccessType()
	{
		if( masterDataManager.Instance == null ) return;
		
		if( masterDataManager.Instance.worldQuestData.soloTowerInfoList == null ) return;
		
		m_soloTowerInfo = null;
		
		for(int j=0; j<masterDataManager.Instance.worldQuestData.soloTowerInfoList.Count; j++ )
		{
			for ( int i = 0; i < m_possibleEvents.Length; i++ )
			{
				if(  masterDataManager.Instance.worldQuestData.soloTowerInfoList[j].IsValid )
				{
					m_soloTowerInfo = masterDataManager.Instance.worldQuestData.soloTowerInfoList[j];
					break;
				}
			}
		}
		
		
		// UpdateLock gets the entry's RequiredRank, or -1 when there is no entry.
		if(m_soloTowerInfo != null)
			UpdateLock(m_soloTowerInfo.RequiredRank);
		else UpdateLock(-1);
		
		UpdateZoomOutInfoBoard();
		
		// Accessible with a valid entry gives OPEN, with only invalid entries CLOSED, and with an
		// empty list BOARD; inaccessible always gives NONE.
		if( IsMapAcessable )
		{
			if( m_soloTowerInfo != null )
			{
				AccessType = SoloTowerAccessType.OPEN;
			}
			else if( masterDataManager.Instance.worldQuestData.soloTowerInfoList.Count > 0 )
			{
				AccessType = SoloTowerAccessType.CLOSED;
			}
			else
			{
				AccessType = SoloTowerAccessType.BOARD;
			}
		}
		else
		{
			AccessType = SoloTowerAccessType.NONE;
		}
	}
	
	protected override void UpdateZoomOutInfoBoard()
	{
		if(m_soloTowerInfo != null)
		{
			// The board uses a fixed orange (RGB 1, 0.6, 0) and the localized tower title, and it
			// exists only while an entry is chosen.
			ShowZoomOutInfoBoard( new Color( 1, 0.6f, 0, 1), UIManager.LocalizeKey("SOLO_TOWER_TITLE"),false,false );
		}
		else RemoveZoomOutInfoBoard();
	}
	
	/// <summary>
	/// Waits frame by frame until no other effect plays, then claims IsEffectPlaying, moves the
	/// camera, and plays the sound and unlock particle. The flag is released when the particle
	/// finishes.
	/// </summary>
	public override IEnumerator PlayEventLevelEffect()
	{
		// 이펙트 겹치기 방지용
		while (IsEffectPlaying) yield return new WaitForEndOfFrame();
		IsEffectPlaying = true;
		
		m_world.MoveCameraToObject( this, m_world.DefaultZoomToPercent(), delegate()
            {
    			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_EVENT_BOSS_UNLOCK);
            	// OK, camera moved
            	if( m_unlockEffect != null )
            	{
            		m_unlockEffect.Play();
            		m_world.WaitForParticleToFinish( m_unlockEffect, delegate()
		            {
		            	// 이펙트 겹치기 방지용
		            	IsEffectPlaying = false;
		            	m_isActionEffect = false;
		            } );
            	}
    		} );
	}
	
	public override GameObject CreateGameObject()
	{
		// Loads the prefab for this action id and caches the drawable, the unlock particle and the
		// three effect children, which all start inactive.
		m_gameObject = WorldMapDataManager.Instance.LoadPrefab(WorldMapDataManager.GetPrefrabFromID(MapObject.MapObjectType.ACTION, m_id));

		m_drawable = m_gameObject.GetComponent<MapDrawable>();
		m_unlockEffect = m_drawable.transform.FindChild("EventBossUnlock").GetComponent<ParticleSystem>();
		
		OpenEffectObject = m_gameObject.transform.FindChild("OpenEffects").gameObject;
		OpenEffectObject.SetActive(false);
		CloseEffectObject = m_gameObject.transform.FindChild("CloseEffects").gameObject;
		CloseEffectObject.SetActive(false);
		BoardEffectObject = m_gameObject.transform.FindChild("IslandInfo").gameObject;
		BoardEffectObject.SetActive(false);

		// 압정 좌표값 매번 얻기, 단, actionFlg 얻을때 확인 처리
		m_world.AddObjectToRefreshList(this);

		// Must come after OpenEffectObject is found, because the locator is its child.
		m_balloonLocator = OpenEffectObject.transform.FindChild("balloon").transform;

		return m_gameObject;
	}
	
	protected override void PostCreateGameObject()
	{
		PrepareEventIDs();
	}

	/// <summary>
	/// True when path progress is at least the unlock progress (5 against 5 passes, 4 does not).
	/// While an API agent exists, any world event at CHAOS_WORLD_POSITION forces it to false.
	/// </summary>
	bool IsMapAcessable
	{
		get 
		{
			bool unlockCondition = GetPathObject().GetProgress() >= GetUnlockProgress();
			
			
			if( APIAgent.Instance != null )
			{
				Dictionary<int,WorldEventInfo> worldEventInfo = masterDataManager.Instance.worldQuestData.worldEventInfo;
				if( worldEventInfo != null && worldEventInfo.Count > 0) 
				{
					foreach (var itemWorldEventInfo in worldEventInfo )
					{
					   WorldEventInfo _evt = itemWorldEventInfo.Value;
					   if( _evt.WorldPositionId == WorldMapDataManager.CHAOS_WORLD_POSITION )
					   {
					   	unlockCondition = false;
					   }
					}
				}
			}
			
			return unlockCondition;
		}
	}
	
	/// <summary>
	/// Ignored while another GUI has focus. BOARD opens a tutorial board whose invite and search
	/// options depend on multiplayer and friend-invite availability. In other accessible states, a
	/// lock text and an entry show the rank-lock popup, and anything else opens ScreenSoloTower. An
	/// inaccessible point shows the no-entry popup.
	/// </summary>
	protected override void OnTouch()
    {
    	if ( !WorldMapStaticInterface.IsOtherGUIFocus() )
		{
			if(AccessType == SoloTowerAccessType.BOARD)
			{
				string hintText = UIManager.LocalizeKey( "ISLAND_HINT_5", "カオスドラゴンの試練への挑戦は1人1回のみです\n「みんなで」から他のプレイヤーに連れていってもらい、"
																	      + "石版を手に入れ進化させましょう\n友達を招待して連れていってもらうことも" + "\nできます!" );
				string kind = "tutorial_multi_after";
				
				bool useInvite = !MultiplayerSystem.Instance.IsUnavailable();
                bool isCanSearch = masterDataManager.Instance.isFriendInviteAvailable();
				
				bool useBack = true;
				bool useAnimation = false;
				
				GameObject overlayClone = UIManager.ShowOverlay("TutorialOverlay");
                TutorialOverlayManager TOM = overlayClone.GetComponent<TutorialOverlayManager>();
                TOM.GachaTappedOnTutorial = false;

                TOM.ShowCommonBoardSmall(kind, hintText, true, useInvite, isCanSearch, true, useBack, useAnimation);
                // Tapping the board only hides it.
                TOM.OnTap = delegate() {
                    TOM.HideBoard();
                };
			}
			else if( IsMapAcessable )
			{
				if( m_lockText != null && m_soloTowerInfo != null )
				{
					WorldMapStaticInterface.ShowRankLockedPopup(this, m_soloTowerInfo.RequiredRank); 
				}
				else 
				{
					UIManager.ChangeScreen("ScreenSoloTower");
				}
			}
			else
			{
				MapObject accessableDungeon = WorldMapDataManager.Instance.GetAccessableDungeon(GetPathObject(), true);
				WorldMapStaticInterface.ShowNoEntryPopup( accessableDungeon ); 
			}
		}
    }
	

	/// <summary>
	/// Declared order gives NONE 0, BOARD 1, CLOSED 2, OPEN 3.
	/// </summary>
	enum SoloTowerAccessType
	{
		NONE = 0,
		BOARD,
		CLOSED,
		OPEN,
	}
}
