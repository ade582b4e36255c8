/*
 * Shows a boss point on the world map for the current tower event. The boss texture, an aura
 * tinted by the boss attribute and a shine appear only when a valid event has been seen and the
 * first possible event id resolves to a stage with a known boss. Otherwise the image is hidden and
 * the point is drawn unrevealed. CreateGameObject caches the aura, shine and unlock particles
 * before calling PrepareEventIDs. RefreshEventLocation rebuilds Param and the visuals, and OnTouch
 * starts the level stored in m_UsingStageID.
 */
using System;
using UnityEngine;

[Obsolete("Didnt Call. merged to BossLevel")]
public class MapObject_Glotama_TowerBoss : MapObjectEventLevel
{
    public MapObject_Glotama_TowerBoss()
        : base()
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }

    public MapObject_Glotama_TowerBoss(string[] data, WorldMap world)
        : base(data, world)
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }

    public MapObject_Glotama_TowerBoss(string[] data, WorldMap world, int eventLevel)
        : base(data, world)
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }

    /// <summary>
    /// Last valid tower event seen; it is kept across refreshes, so a later invalid event does not
    /// clear it.
    /// </summary>
    private WorldTowerEventInfo m_towerEventInfo;

    public override void RefreshEventLocation(bool useUnlockEffect=false)
    {
        if (APIAgent.Instance == null)
            return;

        // Refreshes are skipped until unlockFinished is set again; this method clears it when it
        // starts an unlock sequence.
        if (!unlockFinished)
            return;
		
		// Each refresh resets the stage id to -1 and Param to only Mode=Event, and OnTouch acts
		// only when the id is above -1.
		m_UsingStageID = -1;
		Param.Clear();

        Param.Add("Mode", "Event");

		WorldTowerEventInfo towerEventInfo = masterDataManager.Instance.worldQuestData.towerEventInfo;
		
		monsterMasterData bossMasterInfo = null;
		WorldStageMasterData stageInfo = null;

        if (m_possibleEvents != null && m_possibleEvents.Length > 0)
        {
			if ( towerEventInfo != null && towerEventInfo.IsValid )
			{
				m_towerEventInfo = towerEventInfo;
			}

            if( m_towerEventInfo != null )
            {
                // Only the first possible event id is looked up as a stage.
                stageInfo = masterDataManager.Instance.getWorldStageMasterData(m_possibleEvents[0]);
                if( stageInfo != null )
                {
                    bossMasterInfo = masterDataManager.Instance.getMonsterMasterData( stageInfo.bossMonsterID);
                }
            }
        }

        // Attribute is used 1-based below: attribute 1 picks skillColors[0] as the aura colour.
        if (stageInfo != null && bossMasterInfo != null)
        {
			m_drawable.renderer.enabled = true;
            MonsterManager.SetMonsterTexture(bossMasterInfo.MonsterId, null, m_material, true);

            m_ImageObject.renderer.enabled = true;
            m_gameObject.collider2D.enabled = true;

            // Aura change
            m_aura.startColor = MonsterManager.skillColors[bossMasterInfo.Attribute - 1];
            m_aura.Play();
            m_shine.SetActive(true);

            // With useUnlockEffect, the camera moves to the boss, the sound and unlock particle
            // play, and _WaitForShine runs on the drawable. Otherwise the point is UNREVEALED
            // below the unlock progress and ACTIVE at or above it.
            if (useUnlockEffect)
            {
				unlockFinished = false;
				m_world.MoveCameraToObject( this, m_world.DefaultZoomToPercent(), delegate()
				                            {
												GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_EVENT_BOSS_UNLOCK);
				                                // OK, camera moved
				                                m_unlockEffect.Play();
				                            } );
				
				m_world.WaitForParticleToFinish( m_unlockEffect, delegate()
				{
				} );
				
                m_drawable.StartCoroutine(_WaitForShine());
            }
            else if ( GetPathObject().GetProgress() < GetUnlockProgress() )
            {
                m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
            }
            else
            {
                m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);
            }
        }
        else
        {
			// No event or no boss: the image and texture are cleared and the aura and shine are
			// stopped, while the collider keeps its previous state.
			m_ImageObject.renderer.enabled = false;
			m_material.mainTexture = null;
            m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);

            m_aura.Stop();
            m_shine.SetActive(false);
        }
    }

    public override GameObject CreateGameObject()
    {
        m_gameObject = WorldMapDataManager.Instance.LoadPrefab(WorldMapDataManager.GetPrefrabFromID(MapObject.MapObjectType.ACTION, m_id));

        m_drawable = m_gameObject.GetComponent<MapDrawable>();

        m_aura = m_gameObject.transform.FindChild("EventBossEffect").GetComponent<ParticleSystem>();
        m_shine = m_gameObject.transform.FindChild("EventBossEffect/Quad:BossBg").gameObject;
        m_unlockEffect = m_gameObject.transform.FindChild("EventBossUnlock").GetComponent<ParticleSystem>();
        m_unlockShine = m_gameObject.transform.FindChild("EventBossUnlock/Blast").GetComponent<ParticleSystem>();

        PrepareEventIDs();
        return m_gameObject;
    }

    /// <summary>
    /// Accessible points start the stored stage with Param; inaccessible ones show the no-entry
    /// popup.
    /// </summary>
    protected override void OnTouch()
    {
        if (m_UsingStageID > -1 && !WorldMapStaticInterface.IsOtherGUIFocus())
        {
            if( IsAccessAble ) 
			{
				WorldMapStaticInterface.StartLevel(m_UsingStageID, true, Param);
			}
			else
			{
               	MapObject accessableDungeon = WorldMapDataManager.Instance.GetAccessableDungeon(GetPathObject(), true);
                WorldMapStaticInterface.ShowNoEntryPopup(accessableDungeon);
			}
        }
    }
}
