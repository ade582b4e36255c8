////----------------------------------------
//
//  MapObject_Glotama_BattleArena.cs
//  MapObjectアリーナゲーム専用クラス
//
////----------------------------------------
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Map marker for the battle arena. RefreshEventLocation works out the access type from the user's
/// event items and path progress. It applies that type to the collider, the drawable and the
/// open/close effects. It then decides whether to run the one-time opening sequence or to show the
/// title logo and looping fireworks straight away.
/// </summary>
public class MapObject_Glotama_BattleArena : MapObjectEventLevel
{

    // チャンピオンシップ用パラメータ
    WorldPvPEventInfo			WPEI;
	/// <summary>
	/// SetupAccessType assigns only WORLD_MATCH or CLOSED. The field starts as NONE, which
	/// SetupAccessState treats the same as CLOSED.
	/// </summary>
	enum ArenaAccessType
	{
		NONE,
		CLOSED,
		WORLD_MATCH,
		FRIEND_MATCH,
	}
	ArenaAccessType			AccessType;
	GameObject				OpenEffectObject;
	GameObject				CloseEffectObject;
	GameObject				m_effectFireWorksFirst;
	GameObject 				m_effectFireWorksLoop;
	ParticleSystem			m_fireWorksFirstEffect;
	GameObject 				m_PvPTitleLogoObject;
	GameObject 				m_AudienceObject;
    CursorHolder            m_CursorHolder;
	GameObject				m_FinalEffect;
	GameObject				m_SemiQualifyEffect;

	/// <summary>
	/// True while the opening coroutine is queued or running. RefreshEventLocation skips all effect
	/// handling while it is set, and PlayEventLevelEffect clears it when it finishes.
	/// </summary>
	bool					m_isActionEffect    = false;
    /// <summary>
    /// Set once ShowBalloon has created the hint balloon. Both ShowBalloon and the camera-focus
    /// callback check it, so neither the balloon nor the tutorial overlay is created twice.
    /// </summary>
    bool                    m_showTutorial      = false;
    /// <summary>
    /// Logo asset instance whose m_Custom sprites supply the title logo. It is loaded lazily,
    /// either by PostCreateGameObject or by SetupPvPTitleLogo, whichever runs first.
    /// </summary>
    MapDrawable             m_logoDrawable      = null;

    /// <summary>
    /// Reward marker instance. HasRewardBalloon reports whether it exists, and ShowRewardBalloon
    /// creates or destroys it.
    /// </summary>
    GameObject              _balloon            = null;

    public MapObject_Glotama_BattleArena(string[] data, WorldMap world)
        : base(data, world)
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }

    void OnDestroy()
    {
    }

    //  イベントIDの用意
    public override void PrepareEventIDs()
	{
        // Without the API agent no action data is read, and m_possibleEvents keeps its previous
        // value.
        if ( APIAgent.Instance == null )
        {
            return;
        }
		WorldMapAction action = WorldMapDataManager.Instance.GetActionByID(m_id);
		// The action value is a semicolon-separated list of event IDs; for example "10;11" gives
		// two entries, each registered with the world under this marker. A non-numeric entry makes
		// int.Parse throw.
		string[] values = action.Value.Split(';');
		m_possibleEvents = new int[values.Length];
		for (int i = 0; i < values.Length; ++i)
		{
			m_possibleEvents[i] = int.Parse(values[i]);
			m_world.InsertAdventMapObject(m_possibleEvents[i], this);
		}
		RefreshEventLocation(false);
	}

    //	イベントマーカーを描画フレームの更新
	public override void RefreshEventLocation(bool useUnlockEffect = false)
	{
        // Order matters here: SetupAccessType must run before SetupAccessState, which applies the
        // type it computed. ShowRewardBalloon and CheckTutorial run before the master-data check,
        // so they still run when quest data is missing.
        ShowRewardBalloon();
        CheckTutorial();
        SetupAccessType();
		SetupAccessState();
		// The audience is hidden first. It is shown again only by the final block, when both event
		// items exist outside the tutorial.
		if (m_AudienceObject != null)
		{
		    m_AudienceObject.SetActive(false);
		}

		if (masterDataManager.Instance == null ||  masterDataManager.Instance.worldQuestData == null)
		{
			return;
		}

		// The zoom-out board reads the AccessType computed just above.
		UpdateZoomOutInfoBoard();
		WorldChampionshipEventInfo	ChampionshipInfo = masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo;
		if (ChampionshipInfo == null || ChampionshipInfo.IsValid == false)	// BattleAreaのチャンピオンシップイベントのデータが作られてない
		{
			m_PvPTitleLogoObject.SetActive(false);
			m_effectFireWorksFirst.SetActive(false);
			m_effectFireWorksLoop.SetActive(false);
		}


		if (!m_isActionEffect)
		{
//	バトルアリーナが開催中
			if(ChampionshipInfo != null &&
				ChampionshipInfo.IsValid &&
				Singleton<ChampionshipDataManager>.Instance.CommonInfo.CanGoToChampionship)
			{
				m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE, 0);

// エフェクト再生フラグを保存して、アニメーションを再生させない為の作業
				if (ChampionshipInfo.CloseTime  > ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.AREENA_END_TIME))
				{
					ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.IS_BATTLE_AREAN_OPEN_EFFECT, false);
					ClientDataMgr.SaveAll();
				}
				// If the flag is not set, play the opening sequence; it sets the flag and stores
				// CloseTime when its particle ends. Otherwise show the logo and looping fireworks
				// at once, without the animation.
				if (!ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.IS_BATTLE_AREAN_OPEN_EFFECT))
				{
					m_isActionEffect = true;
					m_drawable.StartCoroutine(PlayEventLevelEffect());
				}
				else
				{
					SetupPvPTitleLogo(ChampionshipInfo.RoundType);
					ParticleSystem	effect = null;
					if (m_effectFireWorksLoop != null)
                    {
						effect = m_effectFireWorksLoop.GetComponent<ParticleSystem>();
						m_effectFireWorksLoop.SetActive(true);
						if (effect != null)
						{
							effect.Play();
						}
                    }
				}
			}
			else
			{
				// The coroutine is started here as well. PlayEventLevelEffect then finds the
				// championship ineligible and only clears the busy flags.
				if (!ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.IS_BATTLE_AREAN_OPEN_EFFECT))
				{
					m_isActionEffect = true;
					m_drawable.StartCoroutine(PlayEventLevelEffect());
				}
				if (m_AudienceObject != null)
				{
				    m_AudienceObject.SetActive(false);
				}
			}
		}





        // This block runs regardless of the championship branch above. It shows the audience and
        // the open effects whenever both event items exist, even if SetupAccessState has just
        // hidden OpenEffectObject.
        if ( !TutorialManager.Instance.IsTutorial &&
            masterDataManager.Instance.userEtcData != null &&
            masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP) != null &&
            masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT) != null )
        {
            UIUtil.SetActive( m_AudienceObject, true );
            UIUtil.SetActive( OpenEffectObject, true );
        }
    }

    /// <summary>
    /// Shows the arena hint balloon while path 0 progress lies inside the tutorial window. On the
    /// window's first step it also moves the camera and shows a tap-to-dismiss overlay, once only,
    /// remembered through TUTORIAL_ARENA_FOCUS.
    /// </summary>
    private void CheckTutorial()
    {
        if ( masterDataManager.Instance == null || masterDataManager.Instance.userEtcData == null || masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT) == null )
        {
            return;
        }

        if (!PvPSystem.Instance.IsExistArenaTutorial())
        {
            return;
        }

        WorldMap map = GetWorld();
        if (map == null)
        {
            return;
        }

        MapPath path = map.GetPathByNumber(0);
        if (path == null)
        {
            return;
        }

        int progress = path.GetProgress();
        int startTutorialPathProgress = masterDataManager.Instance.ARENA_TUTORIAL_START_PROGRESS;
        // The window is inclusive at both ends. With a start progress of 8, progress 8 to 12 shows
        // the balloon and only 8 triggers the camera focus. A start above 12 never matches.
        if (progress >= startTutorialPathProgress &&  progress <= 12)     // ハードコートで12
        {
            if (progress == startTutorialPathProgress && ElestPrefs.GetInt("TUTORIAL_ARENA_FOCUS") == 0)
            {
                // The camera targets the object at index 1 on this marker's path, falling back to
                // the arena itself.
                MapObject target = GetPathObject().GetObjectAt(1);
                if (target == null)
                {
                    target = this;
                }
                m_world.MoveCameraToObject(target, m_world.PvPZoomToPercent(),
                        () =>
                        {
                            // This callback runs after the camera move. If the balloon was already
                            // shown in the meantime, the overlay is skipped as well.
                            if (m_showTutorial == true)
                            {
                                return;
                            }

                            ShowBalloon();

                            // タップ禁止
                            m_world.SetMapObjectControlToggleEvent(true);

                            // メッセージ表示
                            string msg = UIManager.LocalizeKey("ARENA_TUTORIAL_WORLDMAP_BEFORE_CHALLENGE");

                            TutorialOverlayManager pop = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
                            pop.ShowMessage( msg, TutorialOverlayManager.Bot, false );

                            pop.OnTap = delegate
                            {
                                UIManager.CloseOverlay("TutorialOverlay");
                                // タップ許可
                                m_world.SetMapObjectControlToggleEvent(false);


                                // Saving 1 stops the camera focus and overlay from repeating on
                                // later refreshes; only the balloon is shown after that.
                                ElestPrefs.SetData("TUTORIAL_ARENA_FOCUS", 1);
                                ElestPrefs.Save();
                            };
                        });
            }
            else
            {
                ShowBalloon();
            }
        }
    }

	protected override void UpdateZoomOutInfoBoard()
	{
		// The board needs an open access type and, in addition, path progress that has reached the
		// unlock value.
		var isAccessable = AccessType != ArenaAccessType.NONE && AccessType != ArenaAccessType.CLOSED;
		isAccessable = isAccessable && IsMapAcessable;
		if (isAccessable)
		{
			// Orange label colour.
			var color = new Color(1f, .6f, 0f);
			var text =  UIManager.LocalizeKey("PVP_BATTLE_OPTION_TITLE");
			ShowZoomOutInfoBoard(color, text, false, false);
		}
		else
		{
			RemoveZoomOutInfoBoard();
		}
	}

	public override void Refresh()
	{
		RefreshEventLocation();
	}

	/// <summary>
	/// Applies AccessType to the marker. The closed states disable the 2D collider so the marker
	/// cannot be tapped, and show the unrevealed frame with the close effects. WORLD_MATCH enables
	/// taps and shows the active frame with the open effects.
	/// </summary>
	private void SetupAccessState()
	{
		switch(AccessType)
		{
			case ArenaAccessType.NONE:
			case ArenaAccessType.CLOSED:
				m_gameObject.collider2D.enabled = false;
				m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED, 0);
				OpenEffectObject.SetActive( false );
				CloseEffectObject.SetActive( true );
			    break;

			case ArenaAccessType.WORLD_MATCH:
				m_gameObject.collider2D.enabled = true;
				m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE, 0);
				OpenEffectObject.SetActive( true );
				CloseEffectObject.SetActive( false );
			    break;

			case ArenaAccessType.FRIEND_MATCH:
				m_gameObject.collider2D.enabled = true;
				m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.INACTIVE, 0);
				OpenEffectObject.SetActive( false );
				CloseEffectObject.SetActive( true );
			    break;
		}
	}

	/// <summary>
	/// The arena opens if either the arena event or the championship event exists, each gated by
	/// map progress. The championship also needs CanGoToChampionship. If master data is missing,
	/// AccessType is left unchanged.
	/// </summary>
	private void SetupAccessType()
	{
		if(masterDataManager.Instance == null)
		{
			return;
		}

		bool isWorldMatchAccessable = false;
		bool isChampionshipAccessable = false;
		bool accessable = IsMapAcessable;


		if(masterDataManager.Instance.userEtcData != null)
		{
			var barneEvent = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT);
			isWorldMatchAccessable = barneEvent != null;
			var roundPvpEvent = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP);
			isChampionshipAccessable = roundPvpEvent != null;
		}

		// The non-short-circuit & evaluates every operand, so CommonInfo is read even when the
		// championship event is absent.
		isChampionshipAccessable &= accessable & Singleton<ChampionshipDataManager>.Instance.CommonInfo.CanGoToChampionship;
		isWorldMatchAccessable &= accessable;

        if (isWorldMatchAccessable || isChampionshipAccessable)
        {
            AccessType = ArenaAccessType.WORLD_MATCH;
        }
        else
        {
            AccessType = ArenaAccessType.CLOSED;
        }
    }

	/// <summary>
	/// Loads the prefab and caches its named children. FindChild(...).gameObject needs each named
	/// child to exist, so the prefab must contain every one of these names.
	/// </summary>
	public override GameObject CreateGameObject()
	{
		m_gameObject 	= WorldMapDataManager.Instance.LoadPrefab(WorldMapDataManager.GetPrefrabFromID(m_Type, m_id));
		m_drawable 		= m_gameObject.GetComponent<MapDrawable>();
		m_unlockEffect 	= m_drawable.transform.FindChild("EventBossUnlock").GetComponent<ParticleSystem>();

		OpenEffectObject = m_gameObject.transform.FindChild("OpenEffects").gameObject;
		OpenEffectObject.SetActive( false );
		CloseEffectObject = m_gameObject.transform.FindChild("CloseEffects").gameObject;
		CloseEffectObject.SetActive( true );
		m_effectFireWorksFirst = m_gameObject.transform.FindChild("Effect_FireWorks_First").gameObject;
		m_effectFireWorksLoop  = m_gameObject.transform.FindChild("Effect_FireWorks_Loop").gameObject;
		if (m_effectFireWorksFirst != null)
        {
			m_fireWorksFirstEffect = m_effectFireWorksFirst.GetComponent<ParticleSystem>();
        }
		m_PvPTitleLogoObject = m_gameObject.transform.FindChild("PvPTitleLogo").gameObject;
		m_FinalEffect = m_gameObject.transform.FindChild("EffectsFinal").gameObject;
		m_SemiQualifyEffect = m_gameObject.transform.FindChild("Effects").gameObject;
		m_AudienceObject = m_gameObject.transform.FindChild("Audience").gameObject;

        m_CursorHolder = m_gameObject.transform.FindChild("CursorHolder").GetComponent<CursorHolder>();

		// Registering for refresh lets the world call Refresh, which reruns RefreshEventLocation.
		m_world.AddObjectToRefreshList(this);
		return m_gameObject;
	}

    /// <summary>
    /// Shows the pointing cursor at a fixed local offset and makes tapping it act like a tap on the
    /// marker.
    /// </summary>
    public void ShowHand()
    {
        UIUtil.SetActive( m_CursorHolder.gameObject, true );
        m_CursorHolder.transform.FindChild("Cursor2").transform.localPosition = new Vector3(25, -57, 0);
        m_CursorHolder.RegisterTouchAction(delegate { ForceTouch(); });
    }

    public void RemoveHand()
    {
        UIUtil.SetActive( m_CursorHolder, false );

        Transform obj = m_gameObject.transform.FindChild("ArenaHintBalloon");
        if (obj != null)
        {
            UIUtil.SetActive( obj.gameObject, false );
        }
    }

    /// <summary>
    /// Creates the hint balloon on the top NGUI panel at the marker's world position.
    /// m_showTutorial prevents a second instance and is set only after the world lookup succeeds.
    /// </summary>
    void ShowBalloon()
    {
        if (m_showTutorial == true)
        {
            return;
        }

        WorldMap map = GetWorld();
        if(map == null)
        {
        	return;
        }
        
        m_showTutorial = true;


        GameObject obj1 = NGUITools.AddChild(map.GetNGUIAttachPoint(WorldMap.PanelType.TOP),
                                             Resources.Load("UIWidgets/ArenaHintBalloon") as GameObject);

        obj1.transform.position = m_gameObject.transform.position;
        obj1.name = "ArenaHintBalloon";

        ArenaHintBalloon arenaHintBalloon = obj1.GetComponent<ArenaHintBalloon>();
        arenaHintBalloon.SetMonsterIcons( new int[]{1174, 717, 642} );
    }

    /// <summary>
    /// Keeps the reward marker in step with HasArenaMissionReward: it is destroyed when no reward
    /// is pending and created once when one is.
    /// </summary>
    void ShowRewardBalloon()
    {
        if (masterDataManager.Instance == null)
        {
            return;
        }

        if (!masterDataManager.Instance.missionData.HasArenaMissionReward)
        {
            if(_balloon != null)
            {
                Object.Destroy(_balloon);
                _balloon = null;
            }
            return;
        }

        if(HasRewardBalloon == true)
            return;

        WorldMap map = GetWorld();
        if(map == null)
        {
        	return;
        }
        
        GameObject attachPoint = map.GetNGUIAttachPoint(WorldMap.PanelType.TOP);
        // The marker is instantiated, placed at the panel position and reparented. It is then
        // moved onto the "Ballon_training" child, or onto the marker if that child is absent, and
        // its scale is reset to one after parenting.
        _balloon = Object.Instantiate(Resources.Load("UIWidgets/PickupMarkerArena")) as GameObject;
        UIUtil.LocalizeObject(_balloon, false);
        _balloon.transform.position = attachPoint.transform.position;
        _balloon.name = "PickupMarkerArena";
        _balloon.transform.parent = attachPoint.transform;

        Transform focusMarker = m_gameObject.transform.FindChild ("Ballon_training");
        if(focusMarker == null)
        {
            focusMarker = m_gameObject.transform;
        }
        _balloon.transform.position = focusMarker.position;
        _balloon.transform.localScale = Vector3.one;

        Transform texturePart = _balloon.transform.FindChild("training_mode/pickup/Texture");
        if(texturePart != null)
        {
            UITexture uv = texturePart.gameObject.GetComponent<UITexture>();
            AssetManager.PvP.SetTexture(uv, "Arena_Box_2");
        }
    }

    bool HasRewardBalloon
    {
        get { return _balloon != null;}
    }

    /// <summary>
    /// PrepareEventIDs also runs the first RefreshEventLocation before the logo asset is loaded
    /// here. If the asset load fails the method returns, and SetupPvPTitleLogo tries the load again
    /// later.
    /// </summary>
    protected override void PostCreateGameObject()
    {
        // アリーナイベントIDのロード
        PrepareEventIDs();

        // 演出素材ロード
        if( m_logoDrawable == null )
        {
            string bundlePath = "WorldMap/WorldMap";
            GameObject obj = AssetManager.LoadGameObject(bundlePath, "WorldMapAssetsArenaLogo", typeof(GameObject), true, false, false) as GameObject;
            if( obj == null)
            {
                return;
            }

            obj = GameObject.Instantiate(obj);
            UIUtil.SetParent(obj.transform, m_gameObject.transform);
            m_logoDrawable = obj.GetComponent<MapDrawable>();
        }
    }

    private bool IsMapAcessable
	{
		get
		{
			// The arena counts as unlocked once this marker's path progress reaches its unlock
			// progress. For example, progress 5 with unlock 5 is accessible, while progress 4 is
			// not.
			int accessableOpenMapProgress = GetPathObject().GetProgress();
			return accessableOpenMapProgress >= GetUnlockProgress();
		}
	}

	/// <summary>
	/// Taps are ignored while another GUI has focus. An accessible arena opens the select modal
	/// with the island flag; otherwise the no-entry popup points at a reachable dungeon on the
	/// path.
	/// </summary>
	override protected void OnTouch()
	{
		if (!WorldMapStaticInterface.IsOtherGUIFocus())
		{
			if (IsMapAcessable)
			{
                Dictionary<string, object> args = new Dictionary<string, object>();
                if( m_world != null )
                {
                    args.Add( "isOpenIsland", m_world.IsAlreadyOpenAttributeIslands() );
                }
				UIManager.ShowModal("PopupArenaSelect", args);
			}
			else
			{
				MapObject accessableObj = WorldMapDataManager.Instance.GetAccessableDungeon(GetPathObject());
				WorldMapStaticInterface.ShowNoEntryPopup(accessableObj);
			}
		}
	}

    public override IEnumerator PlayEventLevelEffect()
    {
        // Waits for any other effect to finish before claiming IsEffectPlaying.
        while(IsEffectPlaying == true)
        {
            yield return new WaitForEndOfFrame();       // 演出削除中により外で待つ
        }
        IsEffectPlaying = true;

        WorldChampionshipEventInfo	ChampionshipInfo = masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo;
        bool	isChampionship = false;

        if(ChampionshipInfo != null &&
            ChampionshipInfo.IsValid &&
            IsMapAcessable == true)
        {
            isChampionship = true;
        }

        // After the camera move, the unlock particle plays, the audience appears and fireworks
        // start 0.4 s later. When the particle ends, the flags are released and the shown flag and
        // CloseTime are saved; RefreshEventLocation compares against these next time.
        if (isChampionship)
        {
			MapObject focusObject = GetPathObject().GetObjectAt(1);
			if (focusObject == null)
			{
				focusObject = this;
			}
            m_world.MoveCameraToObject(focusObject, m_world.PvPZoomToPercent(),
                () =>
                {

                    // SE 再生
                    GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_MAP_EVENT_BOSS_UNLOCK );

                    if(m_unlockEffect != null)
                    {
                        m_unlockEffect.Play();
                        if (m_AudienceObject != null)
						{
		    				m_AudienceObject.SetActive(true);
						}
                        m_drawable.StartCoroutine(PlayFireWorksEffect(0.4f));

                        m_world.WaitForParticleToFinish(m_unlockEffect, () =>
                        {
                            IsEffectPlaying = false;
                            ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.IS_BATTLE_AREAN_OPEN_EFFECT, true);
                            ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.AREENA_END_TIME, ChampionshipInfo.CloseTime);
	                        ClientDataMgr.SaveAll();
							m_isActionEffect = false;
                        });
                    }
                });
        }
        else
        {
            // When the championship is not eligible, the flags are released without saving
            // anything, so the opening can still play later.
            IsEffectPlaying = false;
			m_isActionEffect = false;
        }
    }
    /// <summary>
    /// Waits the given delay (scaled time), shows the title logo, then plays the one-shot fireworks
    /// until the particle stops, and finally switches to the looping fireworks.
    /// </summary>
    private IEnumerator PlayFireWorksEffect(float waite = 0)
    {
		yield return new WaitForSeconds(waite);
		WorldChampionshipEventInfo	ChampionshipInfo = masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo;
		SetupPvPTitleLogo(ChampionshipInfo.RoundType);

        if (m_fireWorksFirstEffect != null)
        {
			m_effectFireWorksFirst.SetActive(true);
			m_fireWorksFirstEffect.Play();
			// Waits one frame before polling isPlaying so that the newly started system already
			// reports as playing.
			yield return new WaitForEndOfFrame();
			while (m_fireWorksFirstEffect.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
			m_effectFireWorksFirst.SetActive(false);
			ParticleSystem	fireWoksLoopEffect = null;
			if (m_effectFireWorksLoop != null)
			{
				fireWoksLoopEffect = m_effectFireWorksLoop.GetComponent<ParticleSystem>();
				m_effectFireWorksLoop.SetActive(true);
				if (fireWoksLoopEffect != null)
				{
					fireWoksLoopEffect.Play();
				}
			}
        }
    }


	/// <summary>
	/// The index is the round type: 0 and 1 enable the qualify effects, 2 enables the final effect,
	/// and any other value enables neither.
	/// </summary>
	private void SetupPvPTitleLogo(int index)
	{
		if(m_PvPTitleLogoObject == null)
		{
			return;
		}

		if(m_logoDrawable == null)
		{
			// 演出素材ロード
			string bundlePath = "WorldMap/WorldMap";
			GameObject obj = AssetManager.LoadGameObject(bundlePath, "WorldMapAssetsArenaLogo", typeof(GameObject), true, false, false) as GameObject;
			if( obj == null)
			{
				return;
			}

			obj = GameObject.Instantiate(obj);
			UIUtil.SetParent(obj.transform, m_gameObject.transform);
			m_logoDrawable = obj.GetComponent<MapDrawable>();
			if(m_logoDrawable == null)
			{
				return;
			}
		}

		m_PvPTitleLogoObject.SetActive( true );
		Animation anim = m_gameObject.GetComponent<Animation>();
		if(anim != null)
		{
			anim.Play("BattleArenaRelease_1");
		}

		bool Final = (index == 2);
		bool SemiQualify = (index == 1);
		bool Qualify = (index == 0);

		UIUtil.SetActive(m_FinalEffect, Final);
		UIUtil.SetActive(m_SemiQualifyEffect, SemiQualify || Qualify);

		SpriteRenderer sprite =
			m_PvPTitleLogoObject.GetComponent<SpriteRenderer>();

		if(sprite != null)
		{
			int logoIndex = 0;			// 予選
			// An out-of-range index falls back to the last sprite; with three sprites, index 5 or
			// -1 both give 2.
			if(index >= m_logoDrawable.m_Custom.Length
			   || index < 0)
			{
				logoIndex = m_logoDrawable.m_Custom.Length - 1;		// 決勝
			}
			else
			{
				logoIndex = index;
			}

			// 特別仕様
			if (Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo) {
				// The collaboration case shifts the choice three entries later, so m_Custom must
				// hold at least logoIndex + 3 entries; for example, round 1 then uses sprite 4.
				logoIndex += 3;
			}

			sprite.sprite = m_logoDrawable.m_Custom[logoIndex];
		}
    }

}
