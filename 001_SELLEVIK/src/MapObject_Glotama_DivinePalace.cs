/*
 * Runs the divine palace building on the world map: whether it shows, its reward balloon, the
 * one-time unlock show and entering the palace when touched. RefreshEventLocation sets most of the
 * state. It reads IsAccessAble, set by OnProgressionChange, and the open and reward status in
 * userCompletionData. When the palace's unlock progress equals the path's current progress, the
 * unlock coroutine moves the camera and plays the animations. Then a popup appears, and closing it
 * advances the path. The unlock and series coroutines share two flags: IsEffectPlaying makes each
 * wait for any running effect, and m_isAnimation stops a refresh from starting the unlock show
 * twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapObject_Glotama_DivinePalace : MapObjectEventLevel
{
    private Animation m_animation;
    private ParticleSystem m_onEffect;
    private GameObject m_rewardBalloon;
    /// <summary>
    /// True while the unlock or series-complete coroutine runs. RefreshEventLocation checks it so
    /// the unlock show is started only once.
    /// </summary>
    private bool m_isAnimation;

    private string m_unlockMessage;
    private GameObject m_image;
    private GameObject m_balls;
    private GameObject m_unlockObj;
    private GameObject m_enterObj;

    private Transform m_cursorLocator;
    private GameObject m_cursor;
    /// <summary>
    /// Cleared by OnTouch just before WaitForAPI starts, and WaitForAPI keeps map control only
    /// while it is true.
    /// </summary>
    private bool m_sendingAPI;

    public MapObject_Glotama_DivinePalace()
        : base()
    {
        // Both constructors mark the object as an ACTION map object.
        m_Type = MapObject.MapObjectType.ACTION;
    }

    public MapObject_Glotama_DivinePalace(string[] data, WorldMap world)
        : base(data, world)
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }

    /// <summary>
    /// 進捗変化
    /// </summary>
    public override bool OnProgressionChange(int progress)
    {
        if (m_world == null)
        {
            return false;
        }

        // Cleared first, so a progress below the unlock value leaves the palace unreachable, and
        // RefreshEventLocation then hides it.
        IsAccessAble = false;

        bool returnFlag = false;
        bool hide = false;
        // The second test is the exact opposite of the first, so one branch always runs. Below
        // unlock the palace stays unrevealed; otherwise the collider is enabled and the full
        // refresh decides what is shown.
        if (progress < GetUnlockProgress())
        {
            // アンロック前
            m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
        }
        else if (progress >= GetUnlockProgress())
        {
            // アンロック後
            m_gameObject.collider2D.enabled = true;
            IsAccessAble = true;

            RefreshEventLocation(hide);
        }

        // Neither flag is changed above, so this method returns false every time.
        return returnFlag;
    }


    /// <summary>
    /// 発生条件チェックが必要なイベントIDを設定する
    /// </summary>
    public override void PrepareEventIDs()
    {
        if ((APIAgent.Instance == null))
        {
            return;
        }

        WorldMapAction ClickedAction = WorldMapDataManager.Instance.GetActionByID(m_id);

        // The action's Value holds event IDs separated by semicolons; for example "101;102" gives
        // [101, 102]. int.Parse throws on any empty or non-numeric piece, such as one left by a
        // trailing semicolon.
        string[] IDs = ClickedAction.Value.Split(';');
        m_possibleEvents = new int[IDs.Length];

        for (int i = 0; i < IDs.Length; i++)
        {
            m_possibleEvents[i] = int.Parse(IDs[i]);

            // Each ID is registered with the world, so those events are tied to this palace
            // object.
            m_world.InsertAdventMapObject(m_possibleEvents[i], this);
        }

        RefreshEventLocation();
    }

    public override GameObject CreateGameObject()
    {
        // Every child looked up below must exist in the prefab, because .gameObject is read
        // straight from the lookup result.
        m_gameObject = WorldMapDataManager.Instance.LoadPrefab(WorldMapDataManager.GetPrefrabFromID(MapObject.MapObjectType.ACTION, m_id));
        m_drawable = m_gameObject.GetComponent<MapDrawable>();
        m_onEffect = m_gameObject.transform.FindChild("OnEffect").gameObject.GetComponent<ParticleSystem>();
        m_animation = m_gameObject.GetComponent<Animation>();

        m_image = m_gameObject.transform.FindChild("Image").gameObject;
        m_balls = m_gameObject.transform.FindChild("Balls").gameObject;
        m_enterObj = m_gameObject.transform.FindChild("EnterEffect").gameObject;
        m_unlockObj = m_gameObject.transform.FindChild("UnlockEffect").gameObject;

        m_cursorLocator = m_gameObject.transform.FindChild("CursorLocator");

        m_ImageObject = m_gameObject.transform.FindChild("MonsterImage").gameObject;
        m_material = m_ImageObject.renderer.material;

        // Gives AnimateMaterial the same material that gets the boss texture in the unlock show,
        // so the animation drives the shown image.
        AnimateMaterial mat = m_gameObject.GetComponent<AnimateMaterial>();
        if (mat != null)
        {
            mat.m_material = m_material;
        }

        // Read once here and shown later in the unlock popup.
        m_unlockMessage = UIManager.LocalizeKey("DIVINE_UNLOCK_MESSAGE");


        return m_gameObject;
    }

    /// <summary>
    /// マップステータスを更新する
    /// </summary>
    public override void RefreshEventLocation(bool useUnlockEffect = false)
    {
        if ((APIAgent.Instance == null))
        {
            return;
        }

        // Resets both effects and the drawable each time; the checks below turn back on only what
        // the current state needs.
        m_enterObj.SetActive(false);
        m_unlockObj.SetActive(false);
        m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);

        // マップオブジェクトのズームアウト時ポップアップをセットアップ
        UpdateZoomOutInfoBoard();

        // Hides the image, balls and collider and stops when the palace is unreachable or not
        // open. The reward balloon and effect are left as they were.
        if ((APIAgent.Instance == null) || (IsAccessAble == false) || (masterDataManager.Instance.userCompletionData.IsOpen == false))
        {
            m_image.SetActive(false);
            m_balls.SetActive(false);
            m_gameObject.collider2D.enabled = false;
            return;
        }

        // 制圧済みなら
        if (masterDataManager.Instance.userCompletionData.IsOpen == true)
        {
            m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE, 0);
            m_gameObject.collider2D.enabled = true;
        }

        // Any reward status above NONE keeps one balloon and the on-effect running; NONE stops the
        // effect and destroys the balloon.
        if (masterDataManager.Instance.userCompletionData.GetRewardStatus > EventCompletion.RewardStatus.NONE)
        {
            // ごほうびバルーン
            if (m_rewardBalloon == null)
            {
                // The balloon is parented to the NGUI panel but placed at the palace's world
                // position, and its inner Balloon child is raised to local y 100.
                GameObject ngui_attach_point = m_world.GetNGUIAttachPoint(WorldMap.PanelType.NORMAL);

                m_rewardBalloon = Object.Instantiate(Resources.Load("UIWidgets/GachableHintBalloon")) as GameObject;
                const int positionId = 2;
                GachableHintBalloon balloon = m_rewardBalloon.GetComponent<GachableHintBalloon>();
                balloon.SetPositionByPositionId(positionId);
                balloon.SetDivineBalloon();

                // A series reward switches both balloon lines to the series text keys; any other
                // status uses the normal keys.
                string top = (masterDataManager.Instance.userCompletionData.GetRewardStatus == EventCompletion.RewardStatus.SERIES_REWARD) ? UIManager.LocalizeKey("DIVINE_PALACE_SERIES_BALLOON_TOP") : UIManager.LocalizeKey("DIVINE_PALACE_BALLOON_TOP");
                string bottom = (masterDataManager.Instance.userCompletionData.GetRewardStatus == EventCompletion.RewardStatus.SERIES_REWARD) ? UIManager.LocalizeKey("DIVINE_PALACE_SERIES_BALLOON_BOTTOM") : UIManager.LocalizeKey("DIVINE_PALACE_BALLOON_BOTTOM");
                balloon.SetDivineText(top, bottom);

                m_rewardBalloon.transform.parent = ngui_attach_point.transform;
                m_rewardBalloon.transform.position = m_gameObject.transform.position;
                m_rewardBalloon.transform.localScale = Vector3.one;

                var obj = m_rewardBalloon.transform.FindChild("Balloon");
                var pos = obj.localPosition;
                pos.y = 100f;
                obj.localPosition = pos;
            }

            m_onEffect.Play();
        }
        else
        {
            m_onEffect.Stop();

            DestroyMarker();
        }

        // Equal progress means the palace has just become reachable. It stays unrevealed, and the
        // balloon stays hidden until the unlock popup is closed.
        if (GetUnlockProgress() == GetPathObject().GetProgress())
        {
            m_image.SetActive(false);
            m_balls.SetActive(false);

            m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
            if (m_isAnimation == false)
            {
                if (m_rewardBalloon != null)
                {
                    m_rewardBalloon.SetActive(false);
                }

                m_drawable.StartCoroutine(PlayUnlockEffect());
            }
        }
        else
        {
            m_image.SetActive(true);
            m_balls.SetActive(true); 

            // The series animation plays once for each new RewardValue. For example, a stored -1
            // and a value of 3 differ, so 3 is saved and the animation plays; the next refresh
            // sees 3 again and skips it.
            if (masterDataManager.Instance.userCompletionData.GetRewardStatus == EventCompletion.RewardStatus.SERIES_REWARD)
            {
                int value = masterDataManager.Instance.userCompletionData.RewardValue;
                int previousCheckValue = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_PREVIOUS_SERIES_REWARD);
                if (value != previousCheckValue)
                {
                    ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_PREVIOUS_SERIES_REWARD, value);
                    ClientDataMgr.SaveAll();
                    m_drawable.StartCoroutine(PlaySeriesCompleteAnimation());
                }
            }
        }
    }

    private System.Collections.IEnumerator PlayUnlockEffect()
    {
        // Set before waiting, so refreshes during the wait don't start a second unlock coroutine.
        m_isAnimation = true;

        // 演出が終わるのを待つ
        while (IsEffectPlaying == true)
        {
            yield return new WaitForEndOfFrame();
        }
        MapObjectAnimationCallback mapObjectAnimationCallback = m_gameObject.GetComponent<MapObjectAnimationCallback>();
        if (mapObjectAnimationCallback != null)
        {
            // Routes the animation events of the clips to OnAnimationEvent, which plays their
            // sounds.
            mapObjectAnimationCallback.SetCallback(OnAnimationEvent);
        }

        IsEffectPlaying = true;

        m_world.MoveCameraToObject(this, m_world.DefaultZoomToPercent(), () =>
        {
            bool UsingIntroductionAnimation = false;

            // A stored defeated boss id above zero with an existing image plays the introduction
            // with that boss texture and then the unlock clip. Otherwise only the unlock clip
            // plays, and the monster image is hidden.
            int defeatedBossId = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.PREVIOUS_DEFEATED_BOSS);
            if (defeatedBossId > 0 && MonsterManager.IsMonsterImageExists(defeatedBossId) && m_ImageObject != null)
            {
                m_ImageObject.SetActive(true);
                MonsterManager.SetMonsterTexture(defeatedBossId, null, m_material, true);

                m_animation.Play("DivinePalace_Introduction");
                UsingIntroductionAnimation = true;
            }
            else
            {
                if (m_ImageObject != null)
                {
                    m_ImageObject.SetActive(false);
                }

                m_animation.Play("DivinePalace_Unlock");
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIVINE_OPEN);
            }
            // The nested waits make ProcessAfterAnimation run once, after the last clip ends, in
            // both cases.
            m_world.WaitForAnimationToFinish(m_animation, () =>
            {
                if (UsingIntroductionAnimation)
                {
                    m_animation.Play("DivinePalace_Unlock");
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIVINE_OPEN);
                    m_world.WaitForAnimationToFinish(m_animation, () =>
                    {
                        ProcessAfterAnimation();
                    });
                }
                else
                {
                    ProcessAfterAnimation();
                }
            }
            );
        }
        );
    }

    public void OnAnimationEvent(int index)
    {
        // Indices other than 0 and 1 are ignored.
        switch (index)
        {
            case 0: // DivinePalace_Introduction
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIVINE_MONSTER_LIGHT);
                break;
            case 1: // DivinePalace_Unlock
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PIECE_FIT_FLASH);
                break;
            default:
                break;
        }
    }

    private void ProcessAfterAnimation()
    {
        // Shows the palace as active before the popup. The popup appears 0.1 seconds later, and
        // the wait is locked until the popup callback calls ReleaseWaitLock.
        m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE, 0);
        m_image.SetActive(true);
        m_balls.SetActive(true);

        m_waitSeconds = m_world.WaitForSeconds(0.1f,
                          () =>
                          {
                              Dictionary<string, object> info = new Dictionary<string, object>()
                              {
                                  {"UseText", m_unlockMessage},
                                  {"LockMap", true},
                              };

                              UIManager.ShowCommonWindow("PopupNoEntry", info, (dict) =>
                              {
                                  // The effect and animation flags are cleared only when the
                                  // player closes the popup, so queued effects and refreshes wait
                                  // until then.
                                  IsEffectPlaying = false;

                                  m_isAnimation = false;

                                  CreateCursor();

                                  if (m_rewardBalloon != null)
                                  {
                                      m_rewardBalloon.SetActive(true);
                                  }

                                  // Resets the stored series reward to -1 and clears the two other
                                  // palace values, so the series check and related screens start
                                  // fresh after the unlock.
                                  ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_PREVIOUS_SERIES_REWARD, -1);
                                  ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_BEFORE_TROPHIES, 0);
                                  ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_SEEN_HOWTO, 0);
                                  ClientDataMgr.SaveAll();


                                  // Progress is checked again and the path advances only while it
                                  // still sits at the unlock value. The background save then
                                  // stores the new progress.
                                  if (GetUnlockProgress() == GetPathObject().GetProgress())
                                  {
                                      m_world.AdvancePathProgress(GetPath(), false, false);

                                      WorldMapDataManager.Instance.SaveDataInBackground();
                                  }

                                  ReleaseWaitLock();
                              }
                                                           );
                          }
                        );
        m_waitSeconds.SetLock(true);
    }

    /// <summary>
    /// Plays no clip of its own: it waits for other effects, moves the camera to the palace, holds
    /// for one second and clears both flags.
    /// </summary>
    private System.Collections.IEnumerator PlaySeriesCompleteAnimation()
    {
        m_isAnimation = true;

        // 演出が終わるのを待つ
        while (IsEffectPlaying == true)
        {
            yield return new WaitForEndOfFrame();
        }

        IsEffectPlaying = true;

        m_world.MoveCameraToObject(this, m_world.DefaultZoomToPercent(), () =>
        {
            m_world.WaitForSeconds(1.0f,
                              () =>
                              {
                                  IsEffectPlaying = false;

                                  m_isAnimation = false;
                              }
                            );
        }
        );
    }

    /// <summary>
    /// Safe to call when no balloon exists; afterwards the field is null, so the next reward
    /// refresh builds a new one.
    /// </summary>
    private void DestroyMarker()
    {
        if (m_rewardBalloon != null)
        {
            Object.Destroy(m_rewardBalloon);
            m_rewardBalloon = null;
        }
    }

    /// <summary>
    /// Built only once: it is placed at the CursorLocator and the Hand child copies the locator's
    /// local rotation. OnTouch removes it.
    /// </summary>
    private void CreateCursor()
    {
        if (m_cursor == null)
        {
            GameObject ngui_attach_point = m_world.GetNGUIAttachPoint(WorldMap.PanelType.NORMAL);

            m_cursor = Object.Instantiate(Resources.Load("UIWidgets/Cursor")) as GameObject;

            UIUtil.LocalizeObject(m_cursor, false);

            m_cursor.transform.parent = ngui_attach_point.transform;
            m_cursor.transform.position = m_cursorLocator.position;
            m_cursor.transform.localScale = Vector3.one;


            Transform Hand = m_cursor.transform.FindChild("Hand");
            Hand.localRotation = m_cursorLocator.localRotation;
        }
    }

    private void RemoveCursor()
    {
        if (m_cursor != null)
        {
            Object.Destroy(m_cursor);
            m_cursor = null;
        }
    }

    // 施設をズームアウト表示した際のズームアウトポップアップの表示を更新
    protected override void UpdateZoomOutInfoBoard()
    {
        // The zoom-out title board shows only while the palace is open; otherwise any board is
        // removed.
        if (masterDataManager.Instance.userCompletionData.IsOpen)
        {
            ShowZoomOutInfoBoard(new Color32(255, 0, 175, 255), UIManager.LocalizeKey("DIVINE_PALACE_TITLE"));
        }
        else
        {
            RemoveZoomOutInfoBoard();
        }
    }

    /// <summary>
    /// 生成直後の処理
    /// </summary>
    protected override void PostCreateGameObject()
    {
        // Runs right after creation, so the event IDs are registered and a first refresh runs.
        PrepareEventIDs();
    }

    /// <summary>
    /// 強制タッチ時の挙動
    /// </summary>
    public override void ForceTouch()
    {
    }

    /// <summary>
    /// クリック接触時の挙動
    /// </summary>
    protected override void OnTouch()
    {
        // Any touch removes the pointing cursor, even one that then does nothing.
        RemoveCursor();

        if (WorldMapStaticInterface.IsOtherGUIFocus() == false)
        {
            if (IsAccessAble == true)
            {
                float zoomOutPercentage = m_world.GetCameraZoomOutPercentage();
                // At a zoom-out below 0.5 the touch enters the palace. Farther out it only zooms
                // to the default level, and a later touch enters.
                if (zoomOutPercentage < 0.5f)
                {
                    m_animation.Play("DivinePalace_Enter");
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIVINE_MOVE);
                    m_sendingAPI = false;
                    // Zooms to 1.3 times the current zoom level. For example, with min 2, max 10
                    // and a percentage of 0.25: (8 × 0.25 + 2) × 1.3 = 5.2.
                    float maxZoom2 = ((m_world.m_MaxZoom - m_world.m_MinZoom) * zoomOutPercentage + m_world.m_MinZoom) * 1.3f;
                    m_world.MoveCameraToObject(this, maxZoom2, () =>
                    {
                        m_world.WaitForAnimationToFinish(m_animation, () =>
                        {
                            m_drawable.StartCoroutine(WaitForAPI());
                        }
                         );
                    }
                    , 0.5f);
                }
                else
                {
                    m_world.MoveCameraToObject(this, m_world.DefaultZoomToPercent(), () => { });
                }
            }
            else
            {
                // An unreachable palace shows the no-entry popup for the dungeon the manager finds
                // reachable on this path.
                MapObject dungeon = WorldMapDataManager.Instance.GetAccessableDungeon(GetPathObject(), false);
                WorldMapStaticInterface.ShowNoEntryPopup(dungeon, null);
            }
        }
    }

    private System.Collections.IEnumerator WaitForAPI()
    {
        // Map control is forced while waiting and released before moving to the palace. The enter
        // and unlock effects are hidden after the move call.
        m_world.ForceMapControl(true);

        while (m_sendingAPI == true)
        {
            yield return new WaitForEndOfFrame();
        }

        m_world.ForceMapControl(false);

        EventCompletion.GoToDivinePalace();

        m_enterObj.SetActive(false);
        m_unlockObj.SetActive(false);
    }

}
