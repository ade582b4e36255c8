////----------------------------------------
//
//	MapObject_Glotama_BossLevel.cs
//	WorldMapのボスレベルクラス
//
////----------------------------------------
using UnityEngine;

/// <summary>
/// Boss stage marker that shows the stage boss image with an aura and a shine. The monster asset is
/// downloaded on demand when it is missing, and the image is hidden until it arrives.
/// </summary>
public class MapObject_Glotama_BossLevel : MapObjectLevel
{
	protected Material m_material = null;
	protected GameObject m_ImageObject = null;
    protected ParticleSystem m_aura = null;
    protected GameObject m_shine = null;

	/// <summary>
	/// Id of the monster currently shown, or -1 for none. SetMonsterImage skips the work when the
	/// same id is requested again.
	/// </summary>
	protected int m_setMonsterId = -1;

	public MapObject_Glotama_BossLevel()
		: base()
	{
		m_Type = MapObject.MapObjectType.LEVEL_MARKER;
	}

	public MapObject_Glotama_BossLevel(string[] data, WorldMap world)
		: base(data, world)
	{
		m_Type = MapObject.MapObjectType.LEVEL_MARKER;
	}

	protected virtual void LoadBossImage()
	{
        if ( APIAgent.Instance == null )
        {
            return;
        }

		monsterMasterData masterMonster = null;
		WorldStageMasterData worldStage = masterDataManager.Instance.getWorldStageMasterData(m_id);
		if(worldStage != null)
		{
			masterMonster = masterDataManager.Instance.getMonsterMasterData(worldStage.bossMonsterID);
		}

		MapPath path = GetPathObject();
		// On path 0, only the next boss still to be cleared shows its monster; every other boss
		// there is turned off.
		if( path.GetPathNumber() == 0 && !IsNextBoss() )				// 創世だったら
		{
			masterMonster = null;
		}

		if (worldStage != null && masterMonster != null && m_material != null)
		{
			if( MonsterManager.IsMonsterImageExists(masterMonster.MonsterId) )
			{
				SetMonsterImage( masterMonster );
			}
			else
			{
				m_ImageObject.renderer.enabled = false;

				// 必要モンスターダウンロード
				APIAccessParameter param = new APIAccessParameter();
				// Requests only the missing monster's asset. On success the image is set; on
				// failure it is turned off.
				param.m_naMonsterIdsForConsume = new int[]{ masterMonster.MonsterId };
				
				MapObjectAPICaller apiCaller = m_gameObject.AddComponent<MapObjectAPICaller>();
				apiCaller.MapObjectAPIAccess(
					APIAccessId.ID.MONSTER_ASSETBUNDLE,
					param,
					() =>
					{
						SetMonsterImage( masterMonster );
					},
					() =>
					{
						TurnOffImage();
					}
					);
			}
		}
		else
		{
			TurnOffImage();
		}
	}

	protected bool IsNextBoss()
	{
		MapPath	path = GetPathObject();
		if (path.GetProgress() > GetUnlockProgress())//攻略済みかどうか
		{
			return false;
		}

		// Walks back from unlock-1 to the current progress. If a closer marker of the same type
		// has bit 2 set in its special value, that marker is the next boss instead. For example,
		// progress 3 and unlock 6 check indices 5, 4 and 3.
		for ( int i = GetUnlockProgress()-1 ; i >= path.GetProgress() ; i-- )
		{
			MapObject shownObject = path.GetObjectAt(i);

			if (shownObject != null && shownObject.GetType() == GetType() &&
				(shownObject.GetSpecialValue() & 2) > 0)	// 手前のマップがボスフラグをもっていたら
			{
				return false;
			}
		}
		return true;
	}

	protected void TurnOffImage()
	{
		m_ImageObject.renderer.enabled = false;
        m_aura.Stop();
        m_shine.SetActive( false );
		m_setMonsterId = -1;
	}

	protected void SetMonsterImage( monsterMasterData monsterData )
	{
		if( monsterData.MonsterId != m_setMonsterId)
		{
			m_setMonsterId = monsterData.MonsterId;
			m_ImageObject.renderer.enabled = true;
			MonsterManager.SetMonsterTexture(monsterData.MonsterId, null, m_material, true );
            // Attribute is 1-based, so attribute 1 uses skillColors[0].
            m_aura.startColor = MonsterManager.skillColors[ monsterData.Attribute - 1 ];
            m_aura.Play();
            m_shine.SetActive( true );
		}
	}

	public override GameObject CreateGameObject()
	{
		m_gameObject = WorldMapDataManager.Instance.LoadPrefab(WorldMapDataManager.GetPrefrabFromID(MapObject.MapObjectType.LEVEL_MARKER, 2));
		m_ImageObject = m_gameObject.transform.FindChild("MonsterImage").gameObject;
		m_aura = m_gameObject.transform.FindChild("EventBossEffect").GetComponent<ParticleSystem>();
		m_shine = m_gameObject.transform.FindChild("EventBossEffect/Quad:BossBg").gameObject;
		m_material = m_ImageObject.renderer.material;
        m_world.AddObjectToRefreshList(this);

		// Loading the image relies on the children and material cached above.
		LoadBossImage();
		SetStageNumber();

		return m_gameObject;
	}
}
