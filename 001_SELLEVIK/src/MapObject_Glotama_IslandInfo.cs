/*
 * Runs an island sign on a map path: a hint board, a treasure event board or an invite banner,
 * chosen by progress and server data. Progress changes set the collider and drawable. At the exact
 * unlock value the path is advanced and the method returns early. Refresh first works out the
 * path, hint index and area. It then marks the sign as an event board when a treasure event has
 * that area, and rebuilds the banner. OnTouch uses the hint index and event state to open a hint
 * board, a tips list, an invite, a soul gate popup or the treasure island window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// イベント看板(エジプト等)
/// </summary>
public class MapObject_Glotama_IslandInfo : MapObjectAction
{
    /// <summary>
    /// UsePath, CheckIndex and AreaID are filled in by PrepareIndex on every Refresh and read by
    /// OnTouch.
    /// </summary>
    private int UsePath;
    private int CheckIndex;
    private int AreaID;

    private TreasureEventInfo _TreasureEventInfo;
    private bool IsEventIsland = false;

    private bool IsMultiButtonShowable = false;
    private bool IsFriendButtonOK = false;
    private bool IsDrowTwitterButton = false;

    /// <summary>
    /// Branch progress is compared against this value. Exactly 3 meets neither the &lt; nor the
    /// &gt; test, so it falls through to the default branches.
    /// </summary>
    private const int TIPS_BOARD_PROGRESS = 3;

    /// <summary>
    /// Makes the banner text be built once per campaign state; it is reset when the campaign state
    /// changes.
    /// </summary>
    private bool ExtraObjectCreated = false;
    /// <summary>
    /// Set once progress reaches the unlock value; until then Refresh doesn't rebuild the banner.
    /// </summary>
    private bool IsProgressOK = false;

    GameObject borgText = null;
    bool isBorgCampaign = false;

    public MapObject_Glotama_IslandInfo(string[] data, WorldMap world) : base(data, world)
    {
        m_Type = MapObject.MapObjectType.ACTION;
    }

    /// <summary>
    /// ゲームオブジェクトを生成する
    /// </summary>
    public override GameObject CreateGameObject()
    {
        m_gameObject = base.CreateGameObject();

        // Turns off drawing for this object's path, and the world's refresh list gets this object
        // so its Refresh is called.
        GetPathObject().SetDrawPath(false);

        m_world.AddObjectToRefreshList(this);

        return m_gameObject;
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

        if (progress < GetUnlockProgress())
        {
            m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.UNREVEALED);
            m_gameObject.collider2D.enabled = false;
        }
        else if (progress >= GetUnlockProgress())
        {
            m_gameObject.collider2D.enabled = true;

            MapPath AdvPath = GetPathObject();

            IsProgressOK = true;

            // At exactly the unlock value the path is advanced and true is returned, before any
            // drawable is chosen or Refresh runs.
            if (progress == GetUnlockProgress())
            {
                m_world.AdvancePathProgress(GetPath(), false, true);
                return true;
            }

            // On a path whose branch source is path 0: branch progress below 3 hides the hint
            // board (INACTIVE) and above 3 shows the banner. Any other path, or exactly 3, shows
            // the board as ACTIVE.
            if (AdvPath.GetBranchFromPath() == 0 && AdvPath.GetBranchFromProgress() < TIPS_BOARD_PROGRESS)
            {
                //ヒント看板は通常時ONは表示しないようにする
                m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.INACTIVE);

            }
            else if (AdvPath.GetBranchFromPath() == 0 && AdvPath.GetBranchFromProgress() > TIPS_BOARD_PROGRESS)
            {
                SetupBorgBanner();
            }
            else
            {
                //イベント看板は通常時ON
                m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.ACTIVE);
            }

            // Refresh runs after this choice and can replace it with CUSTOM 0 for an event island.
            Refresh();
        }

        return false;
    }

    void SetupBorgBanner()
    {
        // Without the ribbon flag the whole object is hidden. With it, a METAL_PARADISE campaign
        // picks CUSTOM 2 and no campaign picks CUSTOM 1.
        if (masterDataManager.Instance != null && masterDataManager.Instance.worldQuestData.borgRibbonFlg == true)
        {
            m_gameObject.SetActive(true);

            bool isCampaign = false;
            CampaignListItem campaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.METAL_PARADISE);
            if (campaign != null)
            {
                isCampaign = true;
            }
            if (isCampaign)
            {
                m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.CUSTOM, 2);
            }
            else
            {
                m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.CUSTOM, 1);
            }

            // When the campaign state changes, the old text is destroyed and recreation is
            // allowed, so the matching text prefab is built below.
            if (isBorgCampaign != isCampaign)
            {
                if (borgText != null)
                {
                    Object.Destroy(borgText);
                    borgText = null;
                }
                ExtraObjectCreated = false;
            }
            isBorgCampaign = isCampaign;

            // Forces the collider to a 2.5 by 1 box centred on the object, whatever the prefab
            // set.
            BoxCollider2D collider = m_gameObject.GetComponent<BoxCollider2D>();
            collider.enabled = true;
            collider.center = Vector2.zero;
            collider.size = new Vector2(2.5f, 1.0f);


            if (ExtraObjectCreated == false)
            {
                ExtraObjectCreated = true;


                if (isCampaign)
                {
                    // Only the campaign text starts the polling coroutine that switches back when
                    // the campaign ends.
                    borgText = (GameObject)Object.Instantiate(Resources.Load("UIWidgets/BorgIslandInviteTextCampaign"));
                    m_drawable.StopCoroutine(campaignUpdateCheck());
                    m_drawable.StartCoroutine(campaignUpdateCheck());
                }
                else
                {
                    borgText = (GameObject)Object.Instantiate(Resources.Load("UIWidgets/BorgIslandInviteText"));
                }
                if (borgText != null)
                {
                    // The prefab's own scale is saved before parenting and restored after, so the
                    // text keeps its size under the sign.
                    Vector3 scale = borgText.transform.localScale;
                    borgText.transform.parent = m_gameObject.transform;
                    borgText.transform.localPosition = Vector3.zero;
                    borgText.transform.localScale = scale;
                    UIUtil.LocalizeObject(borgText);
                }
            }
        }
        else
        {
            m_gameObject.SetActive(false);
        }
    }

    System.Collections.IEnumerator campaignUpdateCheck()
    {
        // Checks every 5 seconds. When the campaign is gone it rebuilds the banner as
        // non-campaign, which clears isBorgCampaign, and stops.
        while (isBorgCampaign)
        {
            yield return new WaitForSeconds(5.0f);

            CampaignListItem campaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.METAL_PARADISE);
            if (campaign == null)
            {
                SetupBorgBanner();
                break;
            }
        }
    }

    /// <summary>
    /// イベント状態を更新する
    /// </summary>
    public override void Refresh()
    {
        if ((APIAgent.Instance == null))
        {
            return;
        }

        // Must run first, because the area match below and OnTouch use the indexes it sets.
        PrepareIndex();

        IsEventIsland = false;

        // イベントIDがヒットすればイベント看板
        var infoList = masterDataManager.Instance.worldQuestData.treasureEventInfo;
        if (infoList != null)
        {
            foreach (var info in infoList)
            {
                // The first treasure event with this area wins; with no list or no match the sign
                // is a hint board.
                if (info.eventAreaId == AreaID)
                {
                    IsEventIsland = true;

                    _TreasureEventInfo = info;

                    break;
                }
            }
        }

        // The event board drawable (CUSTOM 0) is used only once the path has reached the unlock
        // progress.
        if (IsEventIsland == true && GetPathObject().GetProgress() >= GetUnlockProgress())
        {
            m_drawable.SetCurrentDrawable(MapDrawable.DrawableType.CUSTOM, 0);
        }

        if (IsProgressOK == true)
        {
            MapPath AdvPath = GetPathObject();
            if (AdvPath.GetBranchFromPath() == 0 && AdvPath.GetBranchFromProgress() > TIPS_BOARD_PROGRESS)
            {
                SetupBorgBanner();
            }
        }
    }

    protected override void OnTouch()
    {
        Debug.Log("IslandInfo OnTouch() " + CheckIndex);

        // Looks up the hint text for this index, for example ISLAND_HINT_2, with a fallback string
        // when the key is missing.
        string UseText = UIManager.LocalizeKey("ISLAND_HINT_" + CheckIndex, "各島ヒント!");
        string UseImage = "";

        MapPath TargetPath = GetPathObject();
        int BranchFromProgress = TargetPath.GetBranchFromProgress();

        // Index 5 uses the multiplayer image. Index 6 opens the tips list below branch progress 3
        // and the invite above it. Any other index, including 6 at exactly 3, uses
        // tutorial_island_ plus the index.
        if (CheckIndex == 5)
        {
            UseImage = "tutorial_multi_after";
        }
        else if (CheckIndex == 6 && BranchFromProgress < TIPS_BOARD_PROGRESS)
        {
            UIManager.ShowModal("PopupTipsList", null, null);
            return;
        }
        else if (CheckIndex == 6 && BranchFromProgress > TIPS_BOARD_PROGRESS)
        {
            UIManager.ShowModal("PopupInvite");
            return;
        }
        else
        {
            UseImage = "tutorial_island_" + CheckIndex;
        }

        int check = QuestManager.Instance.GetDailyDropIDByColor();
        // Passed as ForceHide. For example, CheckIndex 2 with a daily drop ID of 3 gives false;
        // any other drop ID gives true.
        bool IsDayColorCarefull = (CheckIndex + 1 != check) ? true : false;//今日のドロップ色判定

        //イベント看板
        if (IsEventIsland == true)
        {
            var winParams = new System.Collections.Generic.Dictionary<string, object>();
            winParams.Add("Message", UseText);
            winParams.Add("HintImage", UseImage);
            winParams.Add("ForceHide", IsDayColorCarefull);

            // Drops only the extension from the banner path; for example "banners/event01.png"
            // becomes "banners/event01".
            var file = System.IO.Path.GetDirectoryName(_TreasureEventInfo.EventListBannerData.filePath) + "/" + System.IO.Path.GetFileNameWithoutExtension(_TreasureEventInfo.EventListBannerData.filePath);
            winParams.Add("BannerImage", file);
            winParams.Add("InfoID", _TreasureEventInfo.informationId);

            int dungeonId = -1;
            var path = m_world.GetPathByNumber(UsePath);
            if (path != null)
            {
                // Walks the path's objects from index 0 to the first DUNGEON; the id stays -1 if
                // the path is missing or has none.
                int num = 0;
                var obj = path.GetObjectAt(num);

                while (obj != null && obj.GetType() != MapObjectType.DUNGEON)
                {
                    num++;
                    obj = path.GetObjectAt(num);
                }
                if (obj != null && obj.GetType() == MapObjectType.DUNGEON)
                {
                    dungeonId = obj.GetID();
                }
            }
            winParams.Add("DungeonId", dungeonId);
            UIManager.ShowCommonWindow("WindowTreasureIsland", winParams);
        }
        //ヒント看板
        else
        {
            if (CheckIndex == 5)
            {
                // Only index 5 turns on the multiplayer and friend buttons, each from its own
                // availability check. The Twitter flag keeps its value here and is cleared only in
                // the other branch.
                IsMultiButtonShowable = !MultiplayerSystem.Instance.IsUnavailable();
                IsFriendButtonOK = masterDataManager.Instance.isFriendInviteAvailable();
            }
            else
            {
                IsMultiButtonShowable = false;
                IsFriendButtonOK = false;
                IsDrowTwitterButton = false;

                // Index 7 shows the soul gate popup with the hint image instead of the overlay.
                if (CheckIndex == 7)
                {
                    Dictionary<string, object> winParams;

                    winParams = new Dictionary<string, object> {
                        { "imageName", UseImage }
                    };
                    UIManager.ShowModal("PopupSoulGateInfo", winParams);
                    return;
                }
            }

            var TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();

            // Cleared each time the board opens, so one gacha merchant request can be sent per
            // opening.
            TOM.GachaTappedOnTutorial = false;

            TOM.ShowCommonBoardSmall(UseImage, UseText, true, IsMultiButtonShowable, IsFriendButtonOK, true, IsDayColorCarefull, IsDrowTwitterButton);
            TOM.OnTap = () =>
            {
                // For index 5 a tap only hides the board. For other indices the first tap requests
                // gacha merchant info for the path's first dungeon, and later taps do nothing.
                if (CheckIndex == 5)
                {
                    TOM.HideBoard();
                }
                else if (TOM.GachaTappedOnTutorial == false)
                {
                    TOM.GachaTappedOnTutorial = true;

                    APIAccessParameter param = new APIAccessParameter();
                    param.m_nWorldDungeonId = -1;

                    var path = m_world.GetPathByNumber(UsePath);
                    if (path != null)
                    {
                        int num = 0;
                        var obj = path.GetObjectAt(num);
                        while (obj != null && obj.GetType() != MapObjectType.DUNGEON)
                        {
                            num++;
                            obj = path.GetObjectAt(num);
                        }
                        if (obj != null && obj.GetType() == MapObjectType.DUNGEON)
                        {
                            param.m_nWorldDungeonId = obj.GetID();
                        }
                    }
                    APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_GACHA_MERCHANT_INFO, TOM, "GachaMerchantSuccess", "GachaMerchantFail", param);
                }
            };
        }
    }

    private void PrepareIndex()
    {
        // The branch source path sets the hint index, through the data agent, and the area used to
        // match treasure events.
        UsePath = GetPathObject().GetBranchFromPath();
        CheckIndex = DataAgent.Instance.ConvertCheckPathToFlag(UsePath);

        AreaID = (int)WorldMapDataManager.GetAreaByPath(UsePath);
    }
}
