/*
 * Represents the world-map whirlpool that leads into the tower map during a tower event.
 * RefreshEventLocation matches the current tower event against this object's event ids, then
 * colours and runs the whirlpool and updates the lock, info board and balloon marker. It may also
 * play the unlock effect. With no match the point is hidden and cannot be touched. OnTouch asks
 * the API to enter the tower map, and WaitForPoolEffects plays the entry animation before
 * switching screens; m_apiWaitLock and ForceMapControl hold off further input until the failure
 * callback or the end of the animation releases them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class MapObject_Glotama_TowerEvent : MapObjectEventLevel
{
	/// <summary>
	/// Tower event matched in the last refresh, or null.
	/// </summary>
	WorldTowerEventInfo m_eventInfo;
	
	GameObject 			m_whirlPoolObject;
	ParticleSystem 		m_whirlPoolEffect;
	ParticleSystem 		m_whirlPoolEffectColor;
	ParticleSystem 		m_whirlPoolEffectEnterColor;
	Animation 			m_whirlPoolAnimation;
	GameObject 			m_blackout;
	
	GameObject			m_marker;
	
	/// <summary>
	/// Set while an enter request or its animation runs; OnTouch ignores touches while it is true.
	/// </summary>
	bool				m_apiWaitLock;
	
	public MapObject_Glotama_TowerEvent() : base() 
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }
	
	public MapObject_Glotama_TowerEvent(string[] data, WorldMap world) : base(data, world) 
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }

	public MapObject_Glotama_TowerEvent(string[] data, WorldMap world, int eventLevel) : base(data, world) 
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }
	
	void OnDestroy()
	{
	}
	
	public override void PrepareEventIDs()
	{
		if( APIAgent.Instance == null ) return;
		
		WorldMapAction action = WorldMapDataManager.Instance.GetActionByID( m_id );
		string[] info = action.Value.Split( ';' );
		m_possibleEvents = new int[info.Length];
		// As with other event points, "3;7" becomes ids 3 and 7, and each id registers this object
		// with the world map before the refresh.
		for( int i=0; i<info.Length; i++ )
		{
			m_possibleEvents[i] = int.Parse( info[i] );
			m_world.InsertAdventMapObject( m_possibleEvents[i], this );
		}
		RefreshEventLocation();
	}
	
	public override void RefreshEventLocation(bool useUnlockEffect=false)
	{
		if (APIAgent.Instance == null) { return; }
			
		Param.Clear();
		
		m_eventInfo = null;
		// An event matches only when the point is accessible and the event's WorldPositionId
		// equals one of the ids. A matching but invalid event only logs a warning, so m_eventInfo
		// stays null.
		if(IsAccessAble && APIAgent.Instance != null)
		{
			WorldTowerEventInfo towerEventInfo = masterDataManager.Instance.worldQuestData.towerEventInfo;
			if ( towerEventInfo != null )
			{
				for( int i=0; i<m_possibleEvents.Length; i++ )
				{
					if( towerEventInfo.WorldPositionId == m_possibleEvents[i] )
					{
						if( towerEventInfo.IsValid )
						{
							m_eventInfo = towerEventInfo;
							break;
						}
						else 
						{
							Debug.LogWarning( "Tower Event at " + m_UsingStageID + " IS INVALID" );
						}
					}
				}
			}
		}

		// Param always carries EventInfo, even when it is null.
		Param.Add("EventInfo", m_eventInfo);
		if(m_eventInfo != null)
			UpdateLock(m_eventInfo.RequiredRank);
		else UpdateLock(-1);
		
		UpdateZoomOutInfoBoard();
		
		if(m_eventInfo != null)
		{
			m_gameObject.collider2D.enabled = true;
			m_whirlPoolObject.SetActive(true);
			
			ParticleSystem particle = m_whirlPoolObject.GetComponent<ParticleSystem>();
			
			// Both whirlpool particles take the event's map colour at full alpha.
			m_whirlPoolEffectColor.startColor = new Color( m_eventInfo.MapEffectColorR, m_eventInfo.MapEffectColorG, m_eventInfo.MapEffectColorB, 1);
			m_whirlPoolEffectEnterColor.startColor = new Color( m_eventInfo.MapEffectColorR, m_eventInfo.MapEffectColorG, m_eventInfo.MapEffectColorB, 1);
            
			if ( particle != null)
			{
				particle.Play();
			}
			
			m_drawable.SetCurrentDrawable( MapDrawable.DrawableType.ACTIVE);
			
			int playerLv = masterDataManager.Instance.userDataInfo.Lv;
			// Effects play only at or above RequiredRank. useUnlockEffect clears ActionFlag first,
			// so the branch below cannot play the effect a second time in the same refresh. A set
			// ActionFlag plays the effect only once path progress reaches the unlock progress.
			if( playerLv >= m_eventInfo.RequiredRank )
			{
				if(useUnlockEffect) 
				{
					m_eventInfo.ActionFlag = false;
					unlockFinished = false;
					m_drawable.StartCoroutine( PlayEventLevelEffect() );
				}
				
				if(m_eventInfo.ActionFlag) { 
					
					
					// 소탕
					m_eventInfo.ActionFlag = false;
					if ( GetPathObject().GetProgress() >= GetUnlockProgress() )
					{
						m_drawable.StartCoroutine( PlayEventLevelEffect() );
					}
				}
			}
			
			CreateMarker();
		}
		else
		{
			m_gameObject.collider2D.enabled = false;
			m_whirlPoolObject.SetActive( false );	
			m_drawable.SetCurrentDrawable( MapDrawable.DrawableType.UNREVEALED);
			
			DestroyMarker();
		}
	}
	
	protected override void UpdateZoomOutInfoBoard()
	{
		if(m_eventInfo != null)
		{
			String nameArea = null;
			// The board title is the name of world area 11, or null when that area is not found.
			var InfoAreaName = MasterDataAssets.GetWorldArea(11);
			if( InfoAreaName != null )
			{
				nameArea = InfoAreaName.Name;
			}
			ShowZoomOutInfoBoard( new Color( m_eventInfo.MapEffectColorR, m_eventInfo.MapEffectColorG, m_eventInfo.MapEffectColorB, 1), nameArea,false,false );
		}
		else RemoveZoomOutInfoBoard();
	}
	
	void DestroyMarker()
	{
		if(m_marker != null)
		{
			GameObject.Destroy( m_marker );
			m_marker = null;
		}
	}
	
	/// <summary>
	/// Builds the balloon only when none exists and the event uses a balloon with a monster id
	/// above 0, positioning it at the Balloon_Position child or at the object itself. Otherwise an
	/// existing marker is removed only when the event is gone or its balloon is off, so a marker
	/// stays when only the monster id drops to 0.
	/// </summary>
	void CreateMarker()
	{
		if(m_marker == null &&  m_eventInfo != null && m_eventInfo.UseEventBalloon && m_eventInfo.EventBalloonMonsterId > 0)
		{
			GameObject attachPoint = m_world.GetNGUIAttachPoint( WorldMap.PanelType.NORMAL );
			m_marker = (GameObject)GameObject.Instantiate( Resources.Load( "UIWidgets/GachableHintBalloon" ) );
			m_marker.GetComponent<GachableHintBalloon>().TurnOffBalloons();
			m_marker.GetComponent<GachableHintBalloon>().SetTowerBalloon( m_eventInfo.EventBalloonMonsterId );
			UIUtil.LocalizeObject( m_marker );
			m_marker.transform.parent = attachPoint.transform;
			var markerPosition = m_gameObject.transform.FindChild("Balloon_Position");
			if( markerPosition == null ) markerPosition = m_gameObject.transform;
			m_marker.transform.position = markerPosition.position;
			m_marker.transform.localScale = Vector3.one;
		}
		else
		{
			if(m_marker == null || m_eventInfo == null || m_eventInfo.UseEventBalloon == false)
			{
				DestroyMarker();
			}
		}
	}
	
	public override IEnumerator PlayEventLevelEffect()
	{
		// 이펙트 겹치기 방지용
		while (IsEffectPlaying) yield return new WaitForEndOfFrame();
		IsEffectPlaying = true;
		
		// The flag claimed above is released when the unlock particle finishes.
		m_world.MoveCameraToObject( this, m_world.DefaultZoomToPercent(), delegate()
			{
	            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_EVENT_BOSS_UNLOCK);
	            // OK, camera moved
	            m_unlockEffect.Play();
	            m_world.WaitForParticleToFinish( m_unlockEffect, delegate()
	            {
	            	// 이펙트 겹치기 방지용
	            	IsEffectPlaying = false;
	            } );
	        } );
	}
	
	public override GameObject CreateGameObject()
	{
		m_gameObject = WorldMapDataManager.Instance.LoadPrefab(WorldMapDataManager.GetPrefrabFromID(MapObject.MapObjectType.ACTION, m_id));
		
		m_drawable = m_gameObject.GetComponent<MapDrawable>();
	
		m_whirlPoolObject = m_gameObject.transform.FindChild("WhirlpoolEffects").gameObject;
		m_whirlPoolEffect = m_gameObject.transform.FindChild("WhirlpoolEnterEffects").GetComponent<ParticleSystem>();
		m_whirlPoolAnimation = m_gameObject.transform.FindChild("WhirlpoolEnterEffects").GetComponent<Animation>();
		m_blackout = m_gameObject.transform.FindChild("WhirlpoolEnterEffects/Plane").gameObject;
		// The blackout plane stays hidden until WaitForPoolEffects shows it.
		m_blackout.renderer.enabled = false;
		
		m_unlockEffect = m_gameObject.transform.FindChild("UnlockEffect").GetComponent<ParticleSystem>();
		
		m_whirlPoolEffectColor = m_gameObject.transform.FindChild("WhirlpoolEffects/Whirlpool").GetComponent<ParticleSystem>();
		m_whirlPoolEffectEnterColor = m_gameObject.transform.FindChild("WhirlpoolEnterEffects/Whirlpool").GetComponent<ParticleSystem>();
		
		m_apiWaitLock = false;
		return m_gameObject;
	}
	
	protected override void PostCreateGameObject()
	{
		PrepareEventIDs();
	}

	protected override void OnTouch()
    {
    	if ( !WorldMapStaticInterface.IsOtherGUIFocus() )
		{
			if( IsAccessAble )
			{
				// We have access here so lets try to conn to api
				if(!m_apiWaitLock)
				{
					// Without a valid event, a touch triggers a refresh instead of a request.
					if(m_eventInfo != null && m_eventInfo.IsValid)
					{
						if( m_lockText != null )
						{
							WorldMapStaticInterface.ShowRankLockedPopup(this, m_eventInfo.RequiredRank); 
						}
						else
						{
							// Touches are locked and map control is taken before the request.
							// Success starts the entry animation, and failure releases both.
							m_apiWaitLock = true;
							m_world.ForceMapControl( true );
							TowerMapDataManager.Instance.APIToEnterTowerMap( 	delegate() { 
								WorldMapDataManager.Instance.StartCoroutine( WaitForPoolEffects() ); 
							}, delegate() {
								m_apiWaitLock = false;
								m_world.ForceMapControl( false );
							} );
						}
					}
					else
					{
						RefreshEventLocation();
					}
				}
			}
			else
			{
               	MapObject accessableDungeon = WorldMapDataManager.Instance.GetAccessableDungeon(GetPathObject(), false);
                WorldMapStaticInterface.ShowNoEntryPopup(accessableDungeon); 
			}
		}
    }
	
	/// <summary>
	/// Shows the blackout and starts the effect and animation, then polls once per frame from the
	/// end of the next frame until both stop. Only then does it release the lock and map control
	/// and open ScreenTowerMap.
	/// </summary>
	IEnumerator WaitForPoolEffects()
	{
		m_whirlPoolEffect.Play();
		m_whirlPoolAnimation.Play();
		m_blackout.renderer.enabled = true;
		
		yield return new WaitForEndOfFrame();

		while(m_whirlPoolEffect.isPlaying || m_whirlPoolAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		m_apiWaitLock = false;
		m_world.ForceMapControl( false );
		
		// Go to Tower Map
		UIManager.ChangeScreen( "ScreenTowerMap" );
	}
}
