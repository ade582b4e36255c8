/*
 * Shows a global announcement overlay. It slides into view from y 500, fills itself from the
 * UIGlobalAnnouncement in the init data, and decides per announcement type whether to show an
 * action button. Reserved-event announcements use their own view, with one monster icon widget per
 * preset position plus a banner. Other announcements show a message, button text and an optional
 * schedule icon. The action button leads to the world map, the gacha top screen or the event list;
 * each route is gated by the current screen, tutorial state and open multiplayer sockets. One
 * click flag lets either hide or goto act once per initialize, and tween times come from
 * master-data constants cached in a static table.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using UnityEngine;

public class OverlayGlobalAnnouncement : UIWindow
{
    /// <summary>
    /// Used as indexes into m_viewObject: DEFAULT is 0 and RESERVED_EVENT is 1, so that array needs
    /// at least two entries.
    /// </summary>
    public enum VIEWTYPE
    {
        DEFAULT,
        RESERVED_EVENT
    }

    public enum CONST_ID
    {
        GANNOUNCE_TWEEN_IN_TIME_MSEC,
        GANNOUNCE_TWEEN_OUT_TIME_MSEC,

        MAX
    };

    /// <summary>
    /// Pairs a master-data key with its looked-up value; NONE_VAL marks a value that has not been
    /// loaded yet.
    /// </summary>
    struct CONST_DATA
    {
        public const int NONE_VAL = -9999;
        public CONST_DATA( string _masterKey )
        {
            this.cacheVal = OverlayGlobalAnnouncement.CONST_DATA.NONE_VAL;
            this.masterKey = _masterKey;
        }
		public int cacheVal;
        public string masterKey;
    };

    [SerializeField]
    GameObject[]	m_viewObject;
    [SerializeField]
    GameObject      m_tweenObject;

    [SerializeField]
    UILabel         m_messageLabel;
    [SerializeField]
    UILabel         m_buttonLabel;

    [SerializeField]
    GameObject      m_iconRoot;
    [SerializeField]
    UITexture       m_icon;

    [SerializeField]
    GameObject      m_buttonObject;

    [SerializeField]
    GameObject[]    m_reservedMonsterIconPos;

    [SerializeField]
    UITexture       m_reservedBanner;

    UIGlobalAnnouncement    m_announcement;
	bool                    m_hasClicked;

    List<MonsterIconLight> monsterIconTextures = new List<MonsterIconLight>();

    /// <summary>
    /// Static, so the cached values are shared by every instance of this overlay.
    /// </summary>
    private static Dictionary<CONST_ID, CONST_DATA> m_constNumberKeys = 
        new Dictionary<CONST_ID, CONST_DATA>()
			{
				{ CONST_ID.GANNOUNCE_TWEEN_IN_TIME_MSEC, new CONST_DATA( "G_ANNOUNCE_TWEEN_IN_MSEC" ) },
                { CONST_ID.GANNOUNCE_TWEEN_OUT_TIME_MSEC, new CONST_DATA( "G_ANNOUNCE_TWEEN_OUT_MSEC" ) },
			};

    static int GetConstNumber( CONST_ID constId, int defaultVal )
    {
        // Throws for any ID missing from the table, such as MAX. CONST_DATA is a struct, so this
        // is a copy; it must be written back below for the cache to persist.
        CONST_DATA constData = m_constNumberKeys[ constId ];
        if( constData.cacheVal == CONST_DATA.NONE_VAL )
        {
            ConstantNumberTable.ConstantNumberData cnd = MasterDataAssets.GetConstantNumber( constData.masterKey );
            // The default is cached as well when the key is absent. A later call with a different
            // default still returns the first one, e.g. 1000.
            constData.cacheVal = defaultVal;
            if( cnd != null )
            {
                constData.cacheVal = cnd.Value;
            }
            m_constNumberKeys[ constId ] = constData;

            return m_constNumberKeys[ constId ].cacheVal;
        }
        else
        {
            return constData.cacheVal;
        }
    }

	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
    {
        base.Initialize( data, cb );
		// Reset on each initialize, so each shown announcement accepts exactly one hide or goto
		// click.
		m_hasClicked = false;

        m_announcement = UIUtil.GetData<UIGlobalAnnouncement>( data, "Announcement" );
		// Without an announcement nothing else runs: no view is chosen, the button is not set, and
		// the slide-in tween does not start.
		if( m_announcement == null )
		{
			return;
		}

        // Runs for every announcement type so the icon widgets exist before the reserved view
        // needs them; it builds them only once.
        InitMonsterIcons();
        if(m_announcement.GetAnnouncementType() == UIGlobalAnnouncement.AnnouncementType.ORDEAL_RESERVED)
        {
            UIUtil.SetActive(m_viewObject[(int)VIEWTYPE.DEFAULT], false);
            UIUtil.SetActive(m_viewObject[(int)VIEWTYPE.RESERVED_EVENT], true);

            SetReservedAnnouncement(); 
        }
        else
        {
            UIUtil.SetActive(m_viewObject[(int)VIEWTYPE.DEFAULT], true);
            UIUtil.SetActive(m_viewObject[(int)VIEWTYPE.RESERVED_EVENT], false);

            m_messageLabel.text = m_announcement.GetMessage();
            m_buttonLabel.text = m_announcement.GetButtonMessage();

            int id = m_announcement.GetIconId();
            if (id <= 0)
            {
                if (m_iconRoot != null)
                {
                    m_iconRoot.SetActive(false);
                }
            }
            else
            {
                if (m_iconRoot != null)
                {
                    m_iconRoot.SetActive(true);
                }
                // The icon ID is zero-padded to two digits, e.g. ID 7 loads "ScheduleIcon_07".
                AssetManager.SetGeneralIcon("ScheduleIcon_" + m_announcement.GetIconId().ToString("D2"), m_icon);
            }
        }

		// Announcement types not listed here leave the button in whatever state it already had.
		switch( m_announcement.GetAnnouncementType() )
		{
		case UIGlobalAnnouncement.AnnouncementType.GENERAL:
			m_buttonObject.SetActive( false );
			break;
		case UIGlobalAnnouncement.AnnouncementType.WORLD_MAP:
			// A world-map button needs a positive extra parameter as its target, plus both the
			// screen-leave check and the target check.
			if( m_announcement.GetExtraParameter() > 0 )
			{
				m_buttonObject.SetActive( CanMoveFromCurrentScreen() && CanUseWorldGotoButton());
			}
			else
			{
				m_buttonObject.SetActive( false );
			}
			break;
		case UIGlobalAnnouncement.AnnouncementType.GACHA:
			m_buttonObject.SetActive( CanMoveFromCurrentScreen() );
			break;
        case UIGlobalAnnouncement.AnnouncementType.ORDEAL_RESERVED:
            m_buttonObject.SetActive(CanOpenEventList());
            break;
		}


        int tweenInMsec = GetConstNumber( CONST_ID.GANNOUNCE_TWEEN_IN_TIME_MSEC, 1000 );
        // Converts milliseconds to seconds, e.g. 1000 becomes 1.0.
        float tweenInSec = ((float)tweenInMsec)/1000.0f;

        // Stops any running tween and snaps to y 500, so a repeated initialize always restarts the
        // slide from the same start point.
        iTween.Stop( m_tweenObject );
        m_tweenObject.transform.localPosition = new Vector3( 0.0f, 500.0f, 0.0f );

        iTween.MoveTo( m_tweenObject, iTween.Hash( 
                     "y", 0.0f,
                     "islocal", true,
                     "time", tweenInSec,
                     "delay", 0.0f,
                     "easetype", iTween.EaseType.linear
                     ));
    }

    void SetReservedAnnouncement()
    {
        // The reserved view shows no message text; its content comes from the icons and the
        // banner.
        m_messageLabel.text = string.Empty;
        m_buttonLabel.text = m_announcement.GetButtonMessage();

        SetMonsterIconTextures();

        string tsvname = "Ordeal_Boss_Reserved_logo";
        // If the banner texture fails to load, the banner keeps its previous texture.
        Texture tex = AssetManager.LoadGameObject(string.Format("Images/EventBanners/{0}", tsvname), tsvname, typeof(Texture), false, false, false, false, null) as Texture;
        if (tex != null)
        {
            m_reservedBanner.mainTexture = tex;
        }
    }

    void InitMonsterIcons()
    {
        // Icon widgets are created only on the first initialize of this instance and reused
        // afterwards.
        if (monsterIconTextures.Count > 0)
            return;

        for (int i = 0; i < m_reservedMonsterIconPos.Length; i++)
        {
            // One light monster icon widget per anchor, parented under that anchor's transform.
            MonsterIconLight icon = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_reservedMonsterIconPos[i].transform, true);
            monsterIconTextures.Add(icon);
        }
    }

    void SetMonsterIconTextures()
    {
        int[] iconIDs = m_announcement.GetMonsterIcons();
        for (int i = 0; i < monsterIconTextures.Count; i++)
        {
            // Positions without a matching ID are hidden. Example: 3 anchors and 2 IDs hide the
            // icon at index 2.
            if (iconIDs.Length - 1 < i)
            {
                if (monsterIconTextures[i] != null)
                {
                    monsterIconTextures[i].gameObject.SetActive(false);
                }
                continue;
            }

            if (monsterIconTextures[i] != null)
            {
                monsterIconTextures[i].SetMonster(iconIDs[i], false, false, false);
            }
        }
    }

    public override void OnFinal()
    {
        // Stops the slide tween during teardown, so its completion callback does not dismiss after
        // the window is finalized.
        if (m_tweenObject != null)
        {
            iTween.Stop(m_tweenObject);
        }
        base.OnFinal();
    }

    public void OnClick_Hide()
    {
		if( m_hasClicked )
		{
			return;
		}

		// Set before the tween starts, so repeated taps during the slide-out are ignored.
		m_hasClicked = true;

        int tweenOutMsec = GetConstNumber( CONST_ID.GANNOUNCE_TWEEN_OUT_TIME_MSEC, 1000 );
        float tweenOutSec = ((float)tweenOutMsec)/1000.0f;

		iTween.MoveTo( m_tweenObject, iTween.Hash(
			"y", 500.0f,
			"islocal", true,
			"time", tweenOutSec,
			"delay", 0.0f,
			"easetype", iTween.EaseType.linear,
			"oncomplete", (Action<float>)((float value)=>{
				// Dismissal waits until the overlay has finished sliding back to y 500.
				m_announcement.Dismiss();
			})
		));
    }

    public void OnClick_GotoButton()
    {
		// Checked before the click flag, so a tap during the tutorial does not use up the single
		// allowed click.
		if( TutorialManager.Instance.IsTutorial )
		{
			return;
		}

		if( m_hasClicked )
		{
			return;
		}

		m_hasClicked = true;

		// The flag is already set at this point, so a missing announcement still blocks any later
		// click.
		if( m_announcement == null )
		{
			return;
		}

		switch( m_announcement.GetAnnouncementType() )
		{
		case UIGlobalAnnouncement.AnnouncementType.WORLD_MAP:
                WorldMap worldMap = null;
                if (WorldMapDataManager.IsCreated && WorldMapDataManager.Instance.IsWorldMapLoaded())
                {
                    worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
                }
                // When a world map is loaded but hidden, the first open window among the
                // underground collabo, underground and guild top modals is asked to switch to the
                // map, and GotoWorldMap runs in its callback. If none of them is open, nothing
                // happens.
                if( worldMap != null && !worldMap.gameObject.activeSelf )
                {
                    ModalUndergroundCollabo modalUndergroundCollabo = (ModalUndergroundCollabo) UIManager.GetWindowLike( "ModalUndergroundCollabo" );
                    if( modalUndergroundCollabo != null )
                    {
                        modalUndergroundCollabo.OnTapWorldMap( (x) =>
                        {
                            GotoWorldMap();
                        });
                        return;
                    }
                    else
                    {
                        ModalUnderground modalUnderground = (ModalUnderground) UIManager.GetWindowLike( "ModalUnderground" );
                        if( modalUnderground != null )
                        {
                            modalUnderground.OnTapWorldMap( (x) =>
                            {
                                GotoWorldMap();
                            });
                            return;
                        }
                        else
                        {
                            ModalGuildTop modalGuild = (ModalGuildTop)UIManager.GetWindowLike("ModalGuildTop");
                            if (modalGuild != null)
                            {
                                modalGuild.OnTapWorldMap((x) =>
                                {
                                    GotoWorldMap();
                                });
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Also reached when no world map is loaded, because worldMap stays null in
                    // that case.
                    GotoWorldMap();
                }
			break;
		case UIGlobalAnnouncement.AnnouncementType.GACHA:
			GotoGacha();
			break;
        case UIGlobalAnnouncement.AnnouncementType.ORDEAL_RESERVED:
            // Jumps to the map only with a positive extra parameter that CanUseWorldGotoButton
            // accepts; otherwise it falls back to the event list.
            if ((m_announcement.GetExtraParameter() > 0) && (CanUseWorldGotoButton()))
            {
                GotoWorldMap();
            }
            else
            {
                OpenEventList();
            }
            break;
		}
    }

	bool CanUseWorldGotoButton()
	{
		MapObject mapObj = null;

		// Decides whether the announcement's map target can be jumped to from the current screen.
		UIBase currentScreen = UIManager.CurrentScreen();
		if( currentScreen == null )
		{
			return false;
		}

		if( m_announcement.GetExtraParameter() <= 0 )
		{
			UnityEngine.Debug.LogWarning( ">> no extra parameter" );
			return false;
		}

		if( WorldMapDataManager.Instance.IsWorldMapLoaded() )
		{
			var worldMapObj = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			if( worldMapObj != null )
			{

				mapObj = worldMapObj.GetAdventMapObject( m_announcement.GetExtraParameter() );
			}
		}

		if( mapObj == null )
        {
            // With no advent map object found: the tower map screen allows the jump unless the
            // parameter is 18, the underground screen always allows it, and any other screen
            // refuses it.
            if (currentScreen.GetType() == typeof( ScreenTowerMap ) )
            {
                if (m_announcement.GetExtraParameter() == 18)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (currentScreen.GetType() == typeof(ScreenUnderground))
            {
                return true;
            }
            else
			{
				UnityEngine.Debug.LogWarning( ">> no map object found" );
				return false;
			}
		}

		// ペアなので同じ処理
		if( ((object)mapObj).GetType() == typeof( MapObject_Glotama_BattleArena ) &&
			currentScreen.GetType() == typeof( ScreenArena )	)
		{
			// Each of these four type pairs refuses the jump when the current screen already
			// belongs to the target map object's kind, e.g. an arena map object while ScreenArena
			// is showing.
			return false;
		}
		
		// ペアなので同じ処理
		if( ((object)mapObj).GetType() == typeof( MapObject_Glotama_SoloTower ) &&
			currentScreen.GetType() == typeof( ScreenSoloTower )   )
		{
			return false;
		}
		
		// ペアなので同じ処理
		if( ((object)mapObj).GetType() == typeof( MapObject_Glotama_TowerEvent ) &&
			currentScreen.GetType() == typeof( ScreenTowerMap )   )
		{
			return false;
		}

        // ペアなので同じ処理
        if (((object)mapObj).GetType() == typeof(MapObject_Glotama_DivinePalace) &&
            currentScreen.GetType() == typeof(ScreenDivinePalace))
        {
            return false;
        }
		
		// Any other map object on any other screen is allowed.
		return true;
	}

    void GotoWorldMap()
    {
		UIBase currentScreen = UIManager.CurrentScreen();
		if( currentScreen == null )
		{
			return;
		}

		// Checked again here because the modal callbacks reach this method later, when the screen
		// or tutorial state may have changed.
		if( !CanMoveFromCurrentScreen() )
		{
			return;
		}

		// From any other screen it dismisses and changes to the world map, passing a positive
		// extra parameter as JumpToWorldPosition. On the world map itself it moves the camera
		// instead.
		if( currentScreen.GetType() != typeof( ScreenWorldMap ) )
		{
			m_announcement.Dismiss();
	        Dictionary<string, object> data = new Dictionary<string, object>();
			if( m_announcement.GetExtraParameter() > 0 )
			{
	            data[ "JumpToWorldPosition" ] = m_announcement.GetExtraParameter();
			}
	        UIManager.ChangeScreen("ScreenWorldMap", data, null, false);
		}
		else
		{
			if( m_announcement.GetExtraParameter() <= 0 )
			{
				return;
			}
            if (WorldMapDataManager.Instance.IsWorldMapLoaded())
            {
                var worldObj = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
                if (worldObj != null)
                {
					var mapObj = worldObj.GetAdventMapObject( m_announcement.GetExtraParameter() );
					if( mapObj != null )
					{
						UIManager.HideAllModals();

						// Marked as moving first; the real dismissal happens only when the
						// 1-second camera move completes. If no map object is found, the
						// announcement stays open.
						m_announcement.SetToMoving();
						worldObj.MoveCameraToObject( mapObj, worldObj.DefaultZoomToPercent(), () =>
							{
                            m_announcement.Dismiss();
							},
							1.0f,
							0.0f );
	                }
				}
			}
		}
    }

    void OpenEventList()
    {
        if (!CanOpenEventList())
        {
            return;
        }

        // Dismisses before opening the popup. CanOpenEventList has already confirmed that the
        // world map screen is current.
        m_announcement.Dismiss();

        if( UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap ) )
        {
            ScreenWorldMap screenWorldMap = (ScreenWorldMap)UIManager.CurrentScreen();
            screenWorldMap.OpenEventListPopup();
        }
    }

    void GotoGacha()
    {
		if( !CanMoveFromCurrentScreen() )
		{
			return;
		}

		// The announcement is dismissed before the screen change is requested.
		m_announcement.Dismiss();
        UIManager.ChangeScreen( "ScreenGachaTop", null, null, false );
    }

    bool CanOpenEventList()
    {
        // True only outside the tutorial while ScreenWorldMap is the current screen.
        if (TutorialManager.Instance.IsTutorial)
        {
            return false;
        }

        UIBase currentScreen = UIManager.CurrentScreen();
        if (currentScreen == null)
        {
            return false;
        }

        if( currentScreen.GetType() == typeof( ScreenWorldMap ) )
        {
            return true;
        }
        return false;
    }

    bool CanMoveFromCurrentScreen()
    {
		if( TutorialManager.Instance.IsTutorial )
		{
			return false;
		}

		UIBase currentScreen = UIManager.CurrentScreen();
		if( currentScreen == null )
		{
			return false;
		}
		
		// The listed screens all block leaving through the announcement.
		if( currentScreen.GetType() == typeof( ScreenGachaTop ) ||
            currentScreen.GetType() == typeof( ScreenArtifactGachaTop ) || 
            currentScreen.GetType() == typeof( ScreenArtifactGachaAnimation ) ||
			currentScreen.GetType() == typeof( ScreenBattle )  ||
			currentScreen.GetType() == typeof( ScreenDownloadTitle ) ||
			currentScreen.GetType() == typeof( ScreenGachaMachineMain ) ||
			currentScreen.GetType() == typeof( ScreenEvolve ) ||
            currentScreen.GetType() == typeof( ScreenRebirthAnimation ) ||
            currentScreen.GetType() == typeof( ScreenRebirthQuestOpen ) ||
            currentScreen.GetType() == typeof( ScreenPassthrough )
			 )
		{
			return false;
		}

        // マルチプレイが起動しているならNG
        if (MultiplayerSystem.IsSocketActive || PvPSystem.isSocketActive())
        {
            return false;
        }
		
		return true;
	}

	/// <summary>
	/// The Conditional attribute removes calls to this method, including evaluation of their
	/// arguments, unless DEBUG_OVERLAY_GLOBAL_ANNOUNCE is defined.
	/// </summary>
	[Conditional( "DEBUG_OVERLAY_GLOBAL_ANNOUNCE" )]
	static void _DebugLog( object message )
	{
		UnityEngine.Debug.Log( "<color=lime>" + message + "</color>" );
	}
}
