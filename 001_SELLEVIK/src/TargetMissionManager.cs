/*
 * Keeps one TargetMissionManager component alive per scene and drives the mission pop-ups and
 * world-map effects around mission notifications. PopupMissionNotice is the usual entry point. A
 * pending clear notification goes through ShowMissionClearStart, WorldClearAnimation and one of
 * the ClearWorldAnimation methods, then to MissionClearCutIn and finally PopupMissionClearWindow.
 * Otherwise the new-mission notice list opens. Other public methods place rank icons on map
 * objects, look up the map object a mission points at, and pan the camera to a target before
 * reopening the mission list. The flag m_showMissionPosition and the saved m_resumeMissionList
 * link those last steps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class TargetMissionManager : MonoBehaviour 
{

    /// <summary>
    /// When an event's position ID equals this value, each lookup below replaces it with 0 before
    /// using it. For example, 9999 becomes 0, which ClearWorldAnimationWorldPosition treats as "no
    /// position" and answers with the cut-in alone.
    /// </summary>
    private const int CHAOS_DRAGON_POS = 9999;//通常の敵を表示しないワールドマップの敵ID.

    /// <summary>
    /// Mission ranks as ints from 0 up. ShowMissionTargetPosition compares ranks numerically, so
    /// the order of these members is meaningful.
    /// </summary>
    public enum TARGET_MISSION_RANK : int
    {
        NORMAL = 0,
        SILVER,
        GOLD,
        RAINBOW,
        ANNIVERSARY,
        MAX
    }

    // Destination category
    public enum DESTINATION_CATEGORY : int
    {
        /// <summary>
        /// Explicit numbers, because these members are cast to int and passed to MissionData
        /// lookups such as GetMissionListDataByDestinationType; no member has the value 7 or 22.
        /// </summary>
        CLOSE       = 0,
        STAGE       = 1,
        CURRENT_STAGE = 2,      // 現在遊べるステージの一番最初
        MANA_WELL   = 3,
        MONSTER     = 4,
        ALBUM       = 5,
        GACHA       = 6,
        EVENT_INFO  = 8,        // イベント情報
        INFO_ID     = 9,        // 汎用、InfoIdで指定されたInfoのウィンドウを開く
        MULTI_LOBBY = 10,       // マルチのロビー
        PVP         = 11,       // PVP
        TWITTER     = 12,
        LINEAT      = 13,
        LOBI        = 14,
        CHUNK_INFO  = 15,
        FRIEND_INVITE  = 16,
        EVENT_LIST  = 17,       // 世界樹の記録 メインイベント
        EVENT_QUEST = 18,       // 世界樹の記録 できるクエスト
        EVENT_QUEST_WIKI = 19,  // 世界樹の記録 クエスト情報
        POSITION_ID = 20,       // ワールドマップ 敵 PositionID
        CM_MISSION  = 21,       // マスターからくるミッション
        OPEN_WEBVIEW = 23,      // WebViewを開く
        CLOUD_BACKUP = 24,
        GRADE_UP     = 25,
        WITH_BROTHER_QUEST = 26, // ブラザーとクエストを楽しむ
        WITH_BROTHER_EVENT = 27, // ブラザーとイベントイベントをまわろう
        MAKE_BROTHER = 28       // ブラザーをつくろう(フレンド紹介)
    }

    /// <summary>
    /// Compared as ints with MissionListData.worldAnimationType: NONE is 0, NORMAL 1, then
    /// WORLD_EVENT 2, QUEST 3, PVP 4, BORG 5 and SINGLE_EVENT 6 by implicit numbering. Inserting or
    /// reordering members shifts these values.
    /// </summary>
    public enum WORLD_ANIMATION_TYPE : int
    {
        NONE = 0,
        NORMAL = 1,
        WORLD_EVENT,
        QUEST,
        PVP,
        BORG,
        SINGLE_EVENT,
    }

    /// <summary>
    /// Set by Awake on whichever component wakes up, or lazily by the Instance getter when no
    /// component exists yet.
    /// </summary>
    private static TargetMissionManager instance;
    /// <summary>
    /// If no instance is alive, reading this builds a new GameObject holding the component, so
    /// callers never get null.
    /// </summary>
    public static TargetMissionManager Instance
    {

        get
        {
            if (instance == null)
            {
                CreateNewInstance();
            }
            return instance;
        }
    }

    // ミッションアイコン座標表示中かどうか
    private bool m_showMissionPosition = false;

    /// <summary>
    /// Starts true. SetMissionAppearForce turns it off, and IsMissionAppearAbridgement combines it
    /// with the master flag.
    /// </summary>
    private bool m_missionAppearAbridgement = true;

    /// <summary>
    /// 中断復帰時に直前までいたページに戻る用。リビルド後Showが最新のミッションリストで呼ばれるので帳尻合わせ
    /// </summary>
    private List<MissionNotification> m_resumeMissionList = null;

    //座標確認で参照するため。
    private MapEventCheckMissions missionMapEvent;
    /// <summary>
    /// Kept only so DeactivateMapEvent can reach the map event later.
    /// </summary>
    public void SetMissionMapEvent(MapEventCheckMissions _mapEvent)
    {
        missionMapEvent = _mapEvent;
    }
    /// <summary>
    /// The reference is cleared after deactivating, so a second call does nothing.
    /// </summary>
    public void DeactivateMapEvent()
    {
        if (missionMapEvent != null)
        {
            missionMapEvent.DeactivateMapEvent();
            missionMapEvent = null;
        }
    }

    ///DestroyするとシーンとともにシングルトンのInstanceの状態がnullに戻る。
    ///シーン遷移のたびに再生成されるため、そのタイミングでAwakeでInstanceを再セットする。
    ///
    void Awake()
    {
        // AddComponent in CreateNewInstance runs Awake at once, so a lazily created instance is
        // also registered here before the getter returns.
        instance = this;
    }

    /// <summary>
    /// The new GameObject is not parented to anything, and this class does not mark it to survive
    /// scene loads.
    /// </summary>
    private static void CreateNewInstance()
    {
        GameObject singleton = new GameObject("SINGLETON::TargetMissionManager");
        instance = singleton.AddComponent<TargetMissionManager>();
    }

    public bool IsShowMissionPositionNow()
    {
        return m_showMissionPosition;
    }

    public void SetMissionAppearForce()
    {
        m_missionAppearAbridgement = false;
    }

    /// <summary>
    /// Returns true only when the master flag is on, the local flag is still true and there are no
    /// pending clear notifications. A pending clear, a false master flag or a prior
    /// SetMissionAppearForce call all give false.
    /// </summary>
    public bool IsMissionAppearAbridgement()
    {
        if (!masterDataManager.Instance.missionAppearAbridgementFlg)
        {
            return false;
        }

        // Pending clear notifications force the full appearance even while the local flag is still
        // true.
        if (m_missionAppearAbridgement && masterDataManager.Instance.missionData.GetClearNotificationDataListCount() > 0)
        {
            return false;
        }
        return m_missionAppearAbridgement;
    }

    #region *****途中までworldMapの演出を取っている *****

    /// <summary>
    /// worldAnimationValue is read as a stage ID here. Any failed step (wrong screen, ID of 0 or
    /// less, missing map or map object) falls back to the cut-in alone, so the result modal still
    /// appears.
    /// </summary>
    private void ClearWorldAnimationQuest(MissionListData _missiondata, bool _useShortAnimation = false)
    {
        int stageId = _missiondata.worldAnimationValue;

        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            MissionClearCutIn(_missiondata, _useShortAnimation);
            Debug.LogWarning("ClearWorldAnimationQuest Screenn is NOT screenworldmap");
            return;
        }

        // With a valid stage, the icon is shown on that stage, the camera pans to it, and the
        // cut-in plays before the icon is removed in the camera callback.
        if (stageId > 0)
        {
            WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
            if (worldMap != null)
            {
                if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
                {
                    MissionClearCutIn(_missiondata, _useShortAnimation);
                    return;
                }
                MapObject mobj = worldMap.GetMapObjectFromStageId(stageId);
                if (mobj != null)
                {
                    mobj.ShowMissionIcon(_missiondata.missionRank, false);
                    worldMap.MoveCameraToObject(mobj, worldMap.DefaultZoomToPercent(),
                       () => {
                           MissionClearCutIn(_missiondata, _useShortAnimation);

                           mobj.RemoveMissionIcon(true);
                       }
                   );
                }
                else
                {
                    Debug.LogWarning("ClearWorldAnimationQuest MapObject null");
                    MissionClearCutIn(_missiondata, _useShortAnimation);
                }
            }
            else
            {
                Debug.LogWarning("ClearWorldAnimationQuest map null");
                MissionClearCutIn(_missiondata, _useShortAnimation);
            }
        }
        else
        {
            MissionClearCutIn(_missiondata, _useShortAnimation);
        }
    }



    /// <summary>
    /// Same flow as the quest version, but the target is the Borg island object from
    /// WorldMapDataManager rather than a stage lookup.
    /// </summary>
    private void ClearWorldAnimationBorgIsland(MissionListData _missiondata, bool _useShortAnimation)
    {
        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            MissionClearCutIn(_missiondata, _useShortAnimation);
            return;
        }

        WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
        if (worldMap != null)
        {
            MapObject mobject = WorldMapDataManager.Instance.GetBorgIslandMapObject();

            if (mobject != null)
            {
                // visual must be there as if the mission rank is retained, last one is removed already at RemoveKickOfMissionNotice() 
                mobject.ShowMissionIcon(_missiondata.missionRank, false);
                // Here the icon is removed before the cut-in starts, the reverse of the quest and
                // event versions.
                worldMap.MoveCameraToObject(mobject, worldMap.DefaultZoomToPercent(),
                    () =>
                    {
                        mobject.RemoveMissionIcon(true);
                        MissionClearCutIn(_missiondata, _useShortAnimation);

                 }
            );
            }
            else
            {
                Debug.LogWarning("ClearWorldAnimationBorgIsland MapObject null");
                MissionClearCutIn(_missiondata, _useShortAnimation);
            }
        }
        else
        {
            Debug.LogWarning("ClearWorldAnimationBorgIsland map null");
            MissionClearCutIn(_missiondata, _useShortAnimation);
        }

    }
    /// <summary>
    /// PVP counterpart of the Borg flow, using the PVP map object; each failure path still ends in
    /// MissionClearCutIn.
    /// </summary>
    private void ClearWorldAnimationPVP(MissionListData _missiondata, bool _useShortAnimation = false)
    {
        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            MissionClearCutIn(_missiondata, _useShortAnimation);
            return;
        }

        WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
        if (worldMap != null)
        {
            MapObject mobject = WorldMapDataManager.Instance.GetPVPMapObject();


            if (mobject != null)
            {
                // visual must be there as if the mission rank is retained, last one is removed already at RemoveKickOfMissionNotice() 
                mobject.ShowMissionIcon(_missiondata.missionRank, false);
                worldMap.MoveCameraToObject(mobject, worldMap.DefaultZoomToPercent(),
                    () =>
                    {
                        mobject.RemoveMissionIcon(true);
                        MissionClearCutIn(_missiondata, _useShortAnimation);
                    }
                );
            }
            else
            {
                Debug.LogWarning("ClearWorldAnimationWorldEvent MapObject null");
                MissionClearCutIn(_missiondata, _useShortAnimation);
            }
        }
        else
        {
            Debug.LogWarning("ClearWorldAnimationWorldEvent map null");
            MissionClearCutIn(_missiondata, _useShortAnimation);
        }
    }

    /// <summary>
    /// Returns 0 when no WorldEventInfo entry has the given event ID; callers treat 0 or less as
    /// "no position".
    /// </summary>
    private int GetPositionIdByWorldEventInfo(int _eventId)
    {
        int id = 0;
        Dictionary<int, WorldEventInfo> dict = masterDataManager.Instance.worldQuestData.worldEventInfo;
        // The loop does not stop at a match, so if several entries share the event ID, the last
        // one in dictionary enumeration order wins.
        foreach (var pair in dict)
        {
            if (pair.Value.WorldEventId == _eventId)
            {
                id = pair.Value.WorldPositionId;
            }
        }
        return id;
    }

    /// <summary>
    /// worldAnimationValue is a world event ID and is mapped to a position ID first. A result of 0
    /// goes straight to the cut-in; CHAOS_DRAGON_POS is turned into 0 and then passed to
    /// GetAdventMapObject.
    /// </summary>
    private void ClearWorldAnimationWorldEvent(MissionListData _missiondata, bool _useShortAnimation = false)
    {
        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            MissionClearCutIn(_missiondata, _useShortAnimation);
            Debug.LogWarning("ClearWorldAnimationWorldEvent Screenn is NOT screenworldmap");
            return;
        }

        int typeValue = GetPositionIdByWorldEventInfo(_missiondata.worldAnimationValue);
        if (typeValue > 0)
        {
            // Unlike WorldClearAnimation, this path still looks up an object for position 0
            // instead of skipping the camera move.
            if (typeValue == CHAOS_DRAGON_POS)
            {
                typeValue = 0;
            }
            WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();

            if (worldMap != null)
            {
                if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
                {
                    MissionClearCutIn(_missiondata, _useShortAnimation);
                    return;
                }
                MapObject mobj = worldMap.GetAdventMapObject(typeValue);
                if (mobj != null)
                {
                    // visual must be there as if the mission rank is retained, last one is removed already at RemoveKickOfMissionNotice() 
                    mobj.ShowMissionIcon(_missiondata.missionRank, false);
                    worldMap.MoveCameraToObject(mobj, worldMap.DefaultZoomToPercent(),
                       () =>
                       {
                           MissionClearCutIn(_missiondata, _useShortAnimation);
                           mobj.RemoveMissionIcon(true);
                       }
                   );
                    
                }
                else
                {
                    Debug.LogWarning("ClearWorldAnimationWorldEvent MapObject null");
                    MissionClearCutIn(_missiondata, _useShortAnimation);
                }
            }
            else
            {
                Debug.LogWarning("ClearWorldAnimationWorldEvent map null");
                MissionClearCutIn(_missiondata, _useShortAnimation);
            }
        }
        else
        {
            MissionClearCutIn(_missiondata, _useShortAnimation);
        }
    }
    /// <summary>
    /// Shared by the WORLD_EVENT and SINGLE_EVENT cases of WorldClearAnimation. Callers have
    /// already turned CHAOS_DRAGON_POS into 0, which lands in the final else and plays only the
    /// cut-in.
    /// </summary>
    private void ClearWorldAnimationWorldPosition(MissionListData _missiondata, int _positionId, bool _useShortAnimation)
    {
        // A position of 0 or below skips the map entirely.
        if (_positionId > 0)
        {
            WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();

            if (worldMap != null)
            {
                if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
                {
                    MissionClearCutIn(_missiondata, _useShortAnimation);
                    return;
                }
                MapObject mobj = worldMap.GetAdventMapObject(_positionId);
                if (mobj != null)
                {
                    mobj.ShowMissionIcon(_missiondata.missionRank, false);
                    worldMap.MoveCameraToObject(mobj, worldMap.DefaultZoomToPercent(),
                       () =>
                       {
                           MissionClearCutIn(_missiondata, _useShortAnimation);
                           mobj.RemoveMissionIcon(true);
                       }
                   );
                }
                else
                {
                    Debug.LogWarning("ClearWorldAnimationWorldEvent MapObject null");
                    MissionClearCutIn(_missiondata, _useShortAnimation);
                }
            }
            else
            {
                Debug.LogWarning("ClearWorldAnimationWorldEvent map null");
                MissionClearCutIn(_missiondata, _useShortAnimation);
            }
        }
        else
        {
            MissionClearCutIn(_missiondata, _useShortAnimation);
        }
    }


    /// <summary>
    /// First modal in the clear sequence. It receives only the rank, and closing it opens the
    /// result modal through PopupMissionClearWindow.
    /// </summary>
    public void MissionClearCutIn(MissionListData _missiondata, bool _useShortAnimation = false)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("MissionRank", _missiondata.missionRank);

        // The result window is chained to this modal's close callback, so it never overlaps the
        // cut-in.
        UIManager.ShowModal("WindowMissionClearAnimation", args,
        (callback) =>
        {
            PopupMissionClearWindow(_missiondata, _useShortAnimation);
        });
    }

    /// <summary>
    /// Opens the summary modal with default sounds turned off; the mission data and animation flag
    /// are passed through but not read here.
    /// </summary>
    private void PopupMissionClearWindow(MissionListData _missiondata, bool _useShortAnimation = false)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("DefaultSounds", false);
        UIManager.ShowModal("ModalMissionResultAll", args, null);
    }

    /// <summary>
    /// Picks the clear effect from worldAnimationType. Off the world map, or for NONE and unknown
    /// types, it jumps to the result modal and skips the cut-in.
    /// </summary>
    private void WorldClearAnimation(MissionListData _missiondata, bool _useShortAnimation = false)
    {
        Debug.Log("WORLDMISSIONANIMATION CLEAR TYPE:" + _missiondata.worldAnimationType);
        
        // This check runs before the switch, so none of the camera-based helpers run on other
        // screens.
        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            PopupMissionClearWindow(_missiondata, _useShortAnimation);
            return;
        }
        // worldanimation 
        switch (_missiondata.worldAnimationType)
        {
            case (int)WORLD_ANIMATION_TYPE.QUEST:
                ClearWorldAnimationQuest(_missiondata, _useShortAnimation);
                break;
            case (int)WORLD_ANIMATION_TYPE.NORMAL:
                MissionClearCutIn(_missiondata, _useShortAnimation);
                break;
            case (int)WORLD_ANIMATION_TYPE.PVP:
                ClearWorldAnimationPVP(_missiondata, _useShortAnimation);
                break;
            // The event ID is resolved to a position first. A missing position (0) opens the
            // result modal without a cut-in, while CHAOS_DRAGON_POS still gets the cut-in through
            // ClearWorldAnimationWorldPosition.
            case (int)WORLD_ANIMATION_TYPE.WORLD_EVENT:
                int positionId = GetPositionIdByWorldEventInfo(_missiondata.worldAnimationValue);
                if(positionId > 0)
                {
                    // Example: position 9999 becomes 0, so ClearWorldAnimationWorldPosition skips
                    // the camera and calls MissionClearCutIn only.
                    if (positionId == CHAOS_DRAGON_POS)
                    {
                        positionId = 0;
                    }
                    ClearWorldAnimationWorldPosition(_missiondata, positionId, _useShortAnimation);
                }
                else
                {
                    PopupMissionClearWindow(_missiondata, _useShortAnimation);
                }
                break;
            case (int)WORLD_ANIMATION_TYPE.BORG:
                ClearWorldAnimationBorgIsland(_missiondata, _useShortAnimation);
                break;
            // For single events, worldAnimationValue is already a position ID and needs no event
            // lookup.
            case (int)WORLD_ANIMATION_TYPE.SINGLE_EVENT:
                int singleEventPositionId = _missiondata.worldAnimationValue;
                if (singleEventPositionId > 0)
                {
                    if (singleEventPositionId == CHAOS_DRAGON_POS)
                    {
                        singleEventPositionId = 0;
                    }
                    ClearWorldAnimationWorldPosition(_missiondata, singleEventPositionId, _useShortAnimation);
                }
                else
                {
                    PopupMissionClearWindow(_missiondata, _useShortAnimation);
                }
                break;
            default:
                PopupMissionClearWindow(_missiondata, _useShortAnimation);
                break;
        }

    }
    #endregion

    /// <summary>
    /// A null notification is only logged. A notification that is no longer in the mission list
    /// returns silently, so no clear effect or result modal appears for it.
    /// </summary>
    private void ShowMissionClearStart(MissionNotification _notification, bool _useShortAnimation = false)
    {
        if (_notification == null)
        {
            Debug.LogWarning("ShowMissionClearStart _notificationがnull");
        }
        else
        {
            // Guards the lookup below, so only notifications still present in the list reach
            // WorldClearAnimation.
            if (!masterDataManager.Instance.missionData.IsContainMissionList(_notification))
            {
                Debug.LogWarning("ShowMissionClearStart ミッションリストに入っていない通知 :" + _notification.missionId);
                return;
            }
            MissionListData missiondata = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(_notification.missionId, _notification.eventType);
            WorldClearAnimation(missiondata, _useShortAnimation);
        }
    }

    /// <summary>
    /// Shows the new-mission notice for the given list. After it closes on the world map, it
    /// flashes the mission button and lets the next queued world pop-up run.
    /// </summary>
    private void ShowMissinChallengeStart(List<MissionNotification> _notificationList)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("missions", _notificationList);
            
        UIManager.ShowModal("PopupNewMissionNotice", args,
        (cb) =>
        {
            // On other screens nothing is dequeued here, so any queued world pop-ups wait for a
            // later call.
            if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
            {
                ScreenWorldMap ss = (ScreenWorldMap)UIManager.CurrentScreen();
                ss.FlashMissionButtonObject();
                
                // Only one queued pop-up is released per notice close.
                if (PopupQueueManager.Instance.GetQueueCount() > 0)
                {
                    PopupQueueManager.Instance.DequeWorldPopup();
                }
            }
        });
    }

    /// <summary>
    /// One step of notification handling per call. A clear notification always takes priority;
    /// otherwise the new-mission notice opens on the world map or tower map, and other screens only
    /// log.
    /// </summary>
    public void PopupMissionNotice(bool _useShortAnimation = false)
    {
        

        // At most one clear notification is handled per call; the next one needs another call, for
        // example from a later close callback.
        MissionNotification notification = masterDataManager.Instance.missionData.getMissionClearNotification();
        if (notification != null)
        {
            ShowMissionClearStart(notification, _useShortAnimation);
        }
        else
        {
            // On the world map the full new-mission list is shown. The tower map uses a
            // tower-event-only list instead.
            if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
            {
                List<MissionNotification> missions = masterDataManager.Instance.missionData.getMissionNewNotification();
                if (missions != null && missions.Count > 0)
                {
                    ShowMissinChallengeStart(missions);
                }
                else
                {
                    Debug.LogWarning("screen worldmap ミッションポップアップは何もしなかった");
                    // Even with nothing to show, the world map still releases one queued pop-up,
                    // so the queue keeps moving.
                    if (PopupQueueManager.Instance.GetQueueCount() > 0)
                    {
                        PopupQueueManager.Instance.DequeWorldPopup();
                    }
                }
            }
            else if(UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap))
            {
                // On the tower map an empty list only logs; the pop-up queue is not touched here.
                List<MissionNotification> missions = masterDataManager.Instance.missionData.getMissionNewNotificationOnlyTowerEvent();
                if (missions != null && missions.Count > 0)
                {
                    ShowMissinChallengeStart(missions);
                }
                else
                {
                    Debug.LogWarning("screen tower ミッションポップアップは何もしなかった");
                }
            }
            else
            {
                Debug.LogWarning("ScreenWorldMap ではないので、新規ミッション発生演出はしない");
            }
        }

    }

    /// <summary>
    /// The sound plays on every screen. The world-map branch marks a position check in progress,
    /// and the tower branch only animates the icon.
    /// </summary>
    public void PlayMissionButtonAnimation(MapObject _mobj = null)
    {
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_MISSION_START, false, false, 3);
        if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
        {
            // Stays true until the window's callback below; IsShowMissionPositionNow reports it
            // meanwhile.
            m_showMissionPosition = true;

            ScreenWorldMap ss = (ScreenWorldMap)UIManager.CurrentScreen();
            ss.PlayMissionIconAnimation();

            UIManager.ShowCommonWindow("WindowMissionButtonAnimation", null,
                (cb) =>
                {
                    //クリア条件が敵の場合はミッションを中断して敵のところに一度移動する
                    //_mobjがnullの場合はクリア条件が敵ではない
                    WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
                    // A null _mobj skips the camera move. The icon plays after the move only when
                    // the object is not blocked.
                    if (_mobj != null && worldMap != null)
                    {
                        //ミッションを中断したとみなして座標を確認してもとのページに戻りたいので、syncを飛ばす

                        worldMap.MoveCameraToObject(_mobj, worldMap.DefaultZoomToPercent(),
                            () =>
                            {
                                if(!_mobj.IsBlocked())
                                    _mobj.PlayMissionIcon();   
                            }
                        );
                    }

                    // Cleared as soon as the callback has started the camera move, not when the
                    // move ends.
                    m_showMissionPosition = false;

                });
        }
        else if (UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap))
        {
            ScreenTowerMap ss = (ScreenTowerMap)UIManager.CurrentScreen();
            ss.PlayMissionIconAnimation();
        }
    }

    /// <summary>
    /// Rebuilds all mission icons on the world map. Existing icons are cleared first, then each
    /// listed mission gets an icon on its target object, except hidden-chest missions and missions
    /// whose time is up.
    /// </summary>
    public void SetMapObjectMissionIcon()
    {
        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            Debug.LogWarning("NOT WORLDMAP SCREEN");
            return;
        }

        WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
        if (worldMap != null)
        {
            // With no WorldMap component, Borg and PVP icons are still placed, because those
            // objects come from WorldMapDataManager; the quest and event cases are skipped.
            worldMap.ClearAllMissionIconObjects();
        }
        else
        {
            Debug.LogWarning("SetMapObjectMissionIcon worldmap");
        }

        // Missions are processed in list order, and each one places at most one icon.
        for (int index = 0; index < masterDataManager.Instance.missionData.missionList.Count; index++)
        {
            if(masterDataManager.Instance.missionData.missionList[index].treasureBoxHideFlg)
            {
                Debug.Log("treasureBoxHideFlg(宝箱を置かないミッション) missionid:" + masterDataManager.Instance.missionData.missionList[index].missionId);
                continue;
            }

            //残り時間だけは、クラウド時間とシステム時間のズレを救済するためにここでチェックする
            if (masterDataManager.Instance.missionData.missionList[index].remainingSecond > 0)
            {
                // Remaining seconds are reduced by the local time elapsed since limitationList.
                // Example: 600 remaining and 650 seconds elapsed give sub = -50, so no icon is
                // placed. Missions with 0 or fewer remaining seconds skip this check and still get
                // an icon.
                int realRimainSecond = masterDataManager.Instance.missionData.missionList[index].remainingSecond;
                TimeSpan span = DateTime.Now - masterDataManager.Instance.missionData.limitationList;
                int sub = realRimainSecond - (int)span.TotalSeconds;
                if (sub <= 0)
                {
                    Debug.Log("ミッションの時間が切れているので宝箱を置かない missionid:" + masterDataManager.Instance.missionData.missionList[index].missionId);
                    continue;
                }
            }

            int worldAnimationType = masterDataManager.Instance.missionData.missionList[index].worldAnimationType;
            int missionRank = masterDataManager.Instance.missionData.missionList[index].missionRank;

            // NONE, NORMAL and unknown types have no case, so they place no icon.
            switch (worldAnimationType)
            {
                // Borg and PVP use fixed objects and do not depend on worldAnimationValue.
                case (int)WORLD_ANIMATION_TYPE.BORG:    // ボーグ
                    {
                        MapObject p_btlmapobject = WorldMapDataManager.Instance.GetBorgIslandMapObject();
                        if (p_btlmapobject != null)
                        {
                            p_btlmapobject.ShowMissionIcon(missionRank, true);
                        }
                        break;
                    }
                case (int)WORLD_ANIMATION_TYPE.PVP:    // PVP
                    {
                        MapObject pvpObject = WorldMapDataManager.Instance.GetPVPMapObject();
                        if (pvpObject != null)
                        {
                            pvpObject.ShowMissionIcon(missionRank, true);
                        }
                        break;
                    }
                // A stage object with a boss on top (IsBlocked) gets no icon; missing objects and
                // stage IDs of 0 or less are skipped quietly.
                case (int)WORLD_ANIMATION_TYPE.QUEST:    // クエスト
                    {
                        if (worldMap != null)
                        {
                            int stageId = masterDataManager.Instance.missionData.missionList[index].worldAnimationValue;

                            if (stageId > 0)
                            {
                                MapObject mobj = worldMap.GetMapObjectFromStageId(stageId);

                                if (mobj != null)
                                {
                                    //ボスが上にいたら宝箱表示できないので何もしない
                                    if (!mobj.IsBlocked())
                                    {
                                        mobj.ShowMissionIcon(missionRank, true);
                                    }
                                    else
                                    {
                                        Debug.LogWarning("ボスが上に重なっているので宝箱は置かない stageid:" + stageId);
                                    }
                                }
                            }
                        }
                        break;
                    }
                case (int)WORLD_ANIMATION_TYPE.SINGLE_EVENT:   //単独イベント
                    {
                        if (worldMap != null)
                        {
                            int positionId = masterDataManager.Instance.missionData.missionList[index].worldAnimationValue;
                            if (positionId > 0)
                            {
                                // Same CHAOS_DRAGON_POS to 0 mapping as the clear effects;
                                // position 0 is then looked up directly.
                                if(positionId == CHAOS_DRAGON_POS)
                                {
                                    positionId = 0;
                                }

                                MapObject mobj = worldMap.GetAdventMapObject(positionId);

                                if (mobj != null)
                                {
                                    mobj.ShowMissionIcon(missionRank, true);
                                }
                            }
                        }
                        break;
                    }
                // worldAnimationValue holds an event ID here and goes through
                // GetPositionIdByWorldEventInfo; a result of 0 places no icon.
                case (int)WORLD_ANIMATION_TYPE.WORLD_EVENT://ワールドイベント
                    {
                        if (worldMap != null)
                        {
                            int positionId = GetPositionIdByWorldEventInfo(masterDataManager.Instance.missionData.missionList[index].worldAnimationValue);
                            if (positionId > 0)
                            {
                                if (positionId == CHAOS_DRAGON_POS)
                                {
                                    positionId = 0;
                                }
                                MapObject mobj = worldMap.GetAdventMapObject(positionId);

                                if (mobj != null)
                                {
                                    mobj.ShowMissionIcon(missionRank, true);
                                }

                            }
                        }
                        break;
                    }


            }   // -------------  end switch

        }   // ------------- end for
    }
    /// <summary>
    /// Returns the first QUEST-type mission whose stage ID matches, or null when none does; the
    /// result is the mission data itself, not a bool.
    /// </summary>
    public MissionListData IsContainStageMissionInMissionList(int _stageid)
    {
        foreach (MissionListData data in masterDataManager.Instance.missionData.missionList)
        {
            if (data.worldAnimationType == (int)WORLD_ANIMATION_TYPE.QUEST)
            {
                if (data.worldAnimationValue == _stageid)
                {
                    return data;
                }
            }
        }
        return null;
    }

    #region ミッションアイコンの位置を確認する演出
    //ミッションアイコンの場所を探す

    public void ShowMissionTargetPosition(MapObject _mapObject, int _missionRank, int resumeIndex, List<MissionNotification> missionList)
    {
        // This early return happens before m_resumeMissionList and the flag are set, so the
        // mission list is not reopened.
        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            Debug.LogWarning("NOT WORLDMAP SCREEN");
            return;
        }
        // Saved here so every exit path below can reopen the same list through
        // RebuildWindowMissionCollect.
        m_resumeMissionList = missionList;
        m_showMissionPosition = true;
        WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
        if (worldMap != null)
        {
            if(UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
            {
                Debug.LogWarning("場所を確認、screenがワールドマップではないので、何もしない");
                RebuildWindowMissionCollect(resumeIndex);
                return;
            }
            MapObject mobj = _mapObject;
            if (mobj != null)
            {
                // Stays 0 for a blocked object, so no icon is restored after the popup closes.
                int beforeRank = 0;
                if (!mobj.IsBlocked())
                {
                    //worldMissionAnimationMapObjectで消しているので、一時的に再表示する
                    beforeRank = mobj.GetMissionIconType();
                    mobj.ShowMissionIcon(_missionRank, false);
                }
                //矢印を表示
                GameObject StageArrowObj = UIManager.LoadCommonWidget("StageArrow").gameObject;
                // The arrow is parented to the target object, so it moves with it and is destroyed
                // in the popup callback.
                StageArrowObj = NGUITools.AddChildWithoutInstantiate(mobj.GetGameObject(), StageArrowObj);

                //ステージ感覚が20の場合は、ローカルポジションが50
                float scale = 0.013f;
                StageArrowObj.transform.localScale = new Vector3(scale, scale, 1f);
                // 0.013 × 50 = 0.65, placing the arrow above the object at the same local scale.
                Util.SetLocalY(StageArrowObj.transform, scale * 50f);



                // Sequence: pan the camera, then show the target message with the map locked.
                // Closing it removes the arrow, reopens the mission list at resumeIndex and may
                // restore the previous icon.
                worldMap.MoveCameraToObject(mobj, worldMap.DefaultZoomToPercent(),
                    () =>
                    {

                        Dictionary<string, object> args = new Dictionary<string, object>();
                        args.Add("UseText", UIManager.LocalizeKey("MISSION_WORLD_TARGET_MESSAGE", null));
                        args.Add("LockMap", true);
                        UIManager.ShowCommonWindow("PopupNoEntry", args,
                           (x) =>
                           {
                               // The null check covers the case where the arrow's parent was
                               // already destroyed while the popup was open.
                               if (StageArrowObj != null)
                               {
                                   GameObject.Destroy(StageArrowObj);
                               }

                               //閉じたら戻るボタンを押したように再度ミッションのページを開く
                               RebuildWindowMissionCollect(resumeIndex);

                               //アイコンが元に戻り
                               if(beforeRank > _missionRank)
                               {
                                   // Restores the icon only if its old rank was higher. Example:
                                   // GOLD (2) shown as SILVER (1) goes back to GOLD; an equal or
                                   // lower old rank leaves _missionRank showing.
                                   mobj.ShowMissionIcon(beforeRank, false);
                               }
                           }
                        );
                        

                    }
                );

            }
            else
            {
                Debug.LogWarning("ShowMissionTargetPosition MapObject null");
                RebuildWindowMissionCollect(resumeIndex);
            }
        }
        else
        {
            Debug.LogWarning("ShowMissionTargetPosition map null");
            RebuildWindowMissionCollect(resumeIndex);
        }
    }

    /// <summary>
    /// 座標表示開始前に開いていた、座標リストを再度開く(外で開いて外で閉じるようなウィンドウの場合は不要)
    /// </summary>
    private void RebuildWindowMissionCollect(int resumeIndex)
    {
        // Clears the position-check flag and reopens the new-mission notice with the saved list,
        // using the same "missions" key as ShowMissinChallengeStart plus the page index.
        m_showMissionPosition = false;
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("missions", m_resumeMissionList);
        args.Add("resumeIndex", resumeIndex);
        UIManager.ShowModal("PopupNewMissionNotice", args);
    }

    //ミッションの位置のオブジェクトをゲットする
    public MapObject GetMissionTargetPositionMapObject(MissionListData _missiondata)
    {
        // Returns null off the world map, when WorldMap is missing, for types without a case, and
        // when a lookup fails.
        if (UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap))
        {
            Debug.LogWarning("NOT WORLDMAP SCREEN");
            return null;
        }

        MapObject mobj = null;
        WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
        if (worldMap == null)
        {
            Debug.LogWarning("GetMissionTargetPositionMapObject map is null");
            return null;
        }

        // Mirrors the lookups in SetMapObjectMissionIcon, but a blocked quest object is still
        // returned; ShowMissionTargetPosition checks IsBlocked itself.
        switch (_missiondata.worldAnimationType)
        {
            case (int)WORLD_ANIMATION_TYPE.BORG:    // ボーグ
                {
                    MapObject p_btlmapobject = WorldMapDataManager.Instance.GetBorgIslandMapObject();
                    if (p_btlmapobject != null)
                    {
                        mobj = p_btlmapobject;
                    }
                    break;
                }
            case (int)WORLD_ANIMATION_TYPE.PVP:    // PVP
                {
                    MapObject pvpObject = WorldMapDataManager.Instance.GetPVPMapObject();
                    if (pvpObject != null)
                    {
                        mobj = pvpObject;
                    }
                    break;
                }
            case (int)WORLD_ANIMATION_TYPE.QUEST:    // クエスト
                {
                    // The worldMap checks inside these cases always pass, since a null map has
                    // already returned above.
                    if (worldMap != null)
                    {
                        int stageId = _missiondata.worldAnimationValue;

                        if (stageId > 0)
                        {
                            mobj = worldMap.GetMapObjectFromStageId(stageId);
                        }
                    }
                    break;
                }
            case (int)WORLD_ANIMATION_TYPE.SINGLE_EVENT:   //単独イベント
                {
                    if (worldMap != null)
                    {
                        int positionId = _missiondata.worldAnimationValue;
                        if (positionId > 0)
                        {
                            if (positionId == CHAOS_DRAGON_POS)
                            {
                                positionId = 0;
                            }
                            mobj = worldMap.GetAdventMapObject(positionId);
                        }
                    }
                    break;
                }
            case (int)WORLD_ANIMATION_TYPE.WORLD_EVENT://ワールドイベント
                {
                    if (worldMap != null)
                    {
                        int positionId = GetPositionIdByWorldEventInfo(_missiondata.worldAnimationValue);
                        if (positionId > 0)
                        {
                            if (positionId == CHAOS_DRAGON_POS)
                            {
                                positionId = 0;
                            }
                            mobj = worldMap.GetAdventMapObject(positionId);
                        }
                    }
                    break;
                }


        }   // -------------  end switch

        return mobj;
    }

    /// <summary>
    /// Returns true if there is at least one mission in either the brother-quest or the
    /// brother-event destination category; returns false when mission data is null.
    /// </summary>
    public bool HasBrotherDailyMission()
    {
        MissionData data = masterDataManager.Instance.missionData;
        if (data != null)
        {
            // Both lists are read before testing, and both categories use the same second
            // argument, 0.
            List<MissionListData> BroQuest = data.GetMissionListDataByDestinationType((int)TargetMissionManager.DESTINATION_CATEGORY.WITH_BROTHER_QUEST, 0);
            List<MissionListData> BroBattle = data.GetMissionListDataByDestinationType((int)TargetMissionManager.DESTINATION_CATEGORY.WITH_BROTHER_EVENT, 0);
            if (BroQuest.Count > 0 || BroBattle.Count > 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Plays the present animation on the indicator window if it is open.
    /// </summary>
    public void PlayPrizeGetAnimation()
    {

        //プレゼント取得
        WindowIndicator indicatorWindow = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
        // The as cast gives null when the window is missing or is not a WindowIndicator, and in
        // that case nothing plays.
        if (indicatorWindow != null)
        {
            indicatorWindow.PlayPresentAnimations();
        }
    }
}
