/*
 * Arena selection popup with buttons to the training battle arena and the championship (league)
 * screen. Initialize reads ChampionshipDataManager and masterDataManager to disable and darken the
 * championship button when it cannot be entered, show the hint and mission-reward balloons, enable
 * the arena button only while a PVP_BATTLE_ARENA_EVENT item exists, and pick default or collabo
 * banners. During the arena tutorial, unless the popup was opened from the island, the close
 * button is disabled, a tutorial cursor is shown and Hide does nothing, so the popup can only be
 * left by changing screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PopupArenaSelect
/// </summary>
public class PopupArenaSelect : UIWindow
{
    #region UIWindow_event

    [SerializeField]
    private GameObject m_BattleArenaButtonObj;

    [SerializeField]
    private GameObject m_ChampionshipButtonObj;

    // バトルアリーナとランク戦ははプレフャブから取れない（ついでにめんどくさいので）ので
    [SerializeField]
    private UITexture m_ChampionshipTex;

    [SerializeField]
    private UITexture m_BattleArenaTex;

    [SerializeField]
    private GameObject m_LockObj;

    [SerializeField]
    private GameObject m_HindBalloon;

    [SerializeField]
    private GameObject m_ArenaRewardBalloon;

    [SerializeField]
    private UITexture m_ArenaRewardTexture;

    [SerializeField]
    private GameObject m_BalloonTextClass;

    [SerializeField]
    private GameObject m_BalloonTextValid;

    [SerializeField]
    private GameObject m_CloseButton;
    

    /// <summary>
    /// チュートリアルかどうか
    /// </summary>
    private bool m_isTutorial = false;
    /// <summary>
    /// BattleArenaIslandから来ているかどうか
    /// </summary>
    private bool m_isOpenIsland = false;

    #endregion //UIWindow_event

    /// <summary>
    /// ROOKIE and VETERAN map to their banner files. Any other league level gives an empty name,
    /// which SetTexture still passes on to AssetManager.PvP.
    /// </summary>
    private string ChampionshipBannerName
    {
        get
        {
            switch (masterDataManager.Instance.userDataInfo.LeagueLevelType)
            {
            case PvPInfomation.LeagueLevelType.ROOKIE:
                return "bnr_league_Rookie";
            case PvPInfomation.LeagueLevelType.VETERAN:
                return "bnr_league_Veteran";
            default:
                // どちらでもない場合は何も表示しない
                return string.Empty;
            }
        }
    }

    #region UIWindow_methods
    //------------------------------------------------------------
    //------------------------------------------------------------
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        bool canChamp = Singleton<ChampionshipDataManager>.Instance.CommonInfo.CanGoToChampionship;

        m_isTutorial = PvPSystem.Instance.IsExistArenaTutorial();

        // ランク戦（リーグ）のボタン制御
        UIUtil.SetDisableButton(m_ChampionshipButtonObj, !canChamp);
        // m_LockObj and the button state both follow canChamp, and SetBalloon picks which hint
        // text is shown.
        UIUtil.SetActive(m_LockObj, !canChamp);
        SetBalloon(canChamp);

        // ミッションの報酬があるかどうか
        if (masterDataManager.Instance.missionData.HasArenaMissionReward)
        {
            UIUtil.SetActive(m_ArenaRewardBalloon, true);
            AssetManager.PvP.SetTexture(m_ArenaRewardTexture, "Arena_Box_2");// こっちは最後まで横ようなので固定
        }
        else
        {
            UIUtil.SetActive(m_ArenaRewardBalloon, false);
        }

        if (!canChamp)
        {
            // Halving each color channel darkens the banner so a closed championship looks
            // disabled; otherwise the tint is left as set.
            m_ChampionshipTex.color = new Color(0.5f, 0.5f, 0.5f);
        }

        m_isOpenIsland = UIUtil.GetData<bool>(data, "isOpenIsland", false);

        // Opening from the island skips the tutorial lock even while the tutorial is pending, so
        // Hide works normally there.
        if (m_isTutorial && !m_isOpenIsland)
        {
            UIUtil.SetDisableButtonWithLabel(m_CloseButton, m_isTutorial, false, 0.6f, false);
            ShowHand();
        }

        EventListItem eventItem = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT);

        // The arena button is enabled exactly when the PVP_BATTLE_ARENA_EVENT item is found.
        bool isTrainingOpen = eventItem != null;

        // UI切り替え

        UIUtil.SetDisableButtonWithLabel(m_BattleArenaButtonObj, !isTrainingOpen, true, 0.6f, false);

        // In collabo mode both banners come from event data, falling back to the same defaults as
        // the else branch.
        if (Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo)
        {
            SetTextureForCollabo();
            SetTrainingTextureForCollabo();
        }
        else
        {
            SetTexture(m_ChampionshipTex, ChampionshipBannerName);
            SetTexture(m_BattleArenaTex, "bnr_training");
        }
    }

    /// <summary>
    /// コラボ用のバナーをセットする
    /// </summary>
    private void SetTextureForCollabo()
    {
        // イベント情報取得
        var collaboItem = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO);

        // 選択されているバナー名が取得できた時はそれを使う
        if (collaboItem != null && !string.IsNullOrEmpty(collaboItem.GetSelectBannerName))
        {
            SetTexture(m_ChampionshipTex, collaboItem.GetSelectBannerName);
        }
        else
        {
            SetTexture(m_ChampionshipTex, ChampionshipBannerName);
        }
    }

    /// <summary>
    /// コラボ用のインフォボタンのバナーをセットする
    /// </summary>
    private void SetTrainingTextureForCollabo()
    {
        // イベント情報取得
        var collaboItem = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT);
        // isDefault becomes true when the event item, its setting map or the trainingSelectBnrPath
        // entry is missing, or when the path is empty; in each of these cases bnr_training is
        // used.
        bool isDefault = false;

        if (collaboItem == null)
        {
            isDefault = true;
        }
        else if (collaboItem.setting == null || collaboItem.setting.Count == 0 || !collaboItem.setting.ContainsKey("trainingSelectBnrPath"))
        {
            isDefault = true;
        }

        // The setting dictionary is only indexed while isDefault is still false, which means the
        // key was found above.
        var bannerName = !isDefault
            ? collaboItem.setting["trainingSelectBnrPath"]
            : string.Empty;

        if (string.IsNullOrEmpty(bannerName))
        {
            isDefault = true;
        }

        if (isDefault)
        {
            SetTexture(m_BattleArenaTex, "bnr_training");
        }
        else
        {
            SetTexture(m_BattleArenaTex, bannerName);
        }
    }

    /// <summary>
    /// 指を表示させる
    /// </summary>
    private void ShowHand()
    {
        TutorialOverlayManager TutorialOverlay = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
        // カーソルを表示
        Vector3 pos = new Vector3(128f, -210f, 0f);
        TutorialOverlay.ShowCursor(pos, (int)TutorialOverlayManager._CURSOR_DIR.UP_LEFT);
    }

    private void SetBalloon(bool _canChamp)
    {
        // シーズン外
        if (!Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsEnableChampionship)
        {
            // Outside a season the balloon is hidden and neither text object is changed.
            UIUtil.SetActive(m_HindBalloon, false);
            return;
        }

        // 開始時刻も取得する
        WorldChampionshipEventInfo eventInfo = masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo;
        bool isValid = eventInfo != null && eventInfo.IsValid;

        // When canChamp is false, the class text and the balloon are shown. When it is true, the
        // valid text and the balloon are shown only if the world championship event info exists
        // and IsValid; otherwise both are hidden.
        UIUtil.SetActive(m_BalloonTextClass, !_canChamp);
        UIUtil.SetActive(m_BalloonTextValid, (isValid && _canChamp));

        UIUtil.SetActive(m_HindBalloon, !_canChamp || (isValid && _canChamp));
    }

    /// <summary>
    /// テクスチャを貼る
    /// </summary>
    public void SetTexture(UITexture uiTexture, string fileName)
    {
        // A missing texture reference is skipped rather than passed to AssetManager.
        if (null == uiTexture)
            return;

        AssetManager.PvP.SetTexture(uiTexture, fileName);
    }

    public void GoToBattleArena()
    {
        if (m_isTutorial)
        {
            // Closes the cursor overlay opened by ShowHand before the screen changes.
            UIManager.CloseOverlay("TutorialOverlay");
        }
        UIManager.ChangeScreen("ScreenArena");
    }

    public void GoToChampionship()
    {
        UIManager.ChangeScreen("ScreenChampionship");
    }

    public override void Hide()
    {
        // Uses the same condition as Initialize, so during the tutorial the popup can only be left
        // by changing screen.
        if (m_isTutorial && !m_isOpenIsland)
        {
            return;
        }
        base.Hide();
    }

    #endregion //UIWindow_methods
}
