/*
 * Shows one party member's art, name, rarity, level and soul count from the userMonsterData stored
 * under "MonsterData", with the master record looked up by its monster id. The values come through
 * lazily cached properties, and Setup stops before drawing if either record is missing, so the
 * Setup* helpers can rely on both being non-null. When the monster image is not present,
 * SetupTexture requests it from the API and records the id in a list shared by every instance. A
 * spinner overlay stays open until that list empties, and a tap opens the detail popup only once
 * the art is visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetPartyDetail : UICommonWidget
{
    [SerializeField]
    private UITexture MonsterTexture;
    [SerializeField]
    private UILabel MonsterNameLabel;
    [SerializeField]
    private UILabel MonsterRarityLabel;
    [SerializeField]
    private GameObject RaritySprite;
    [SerializeField]
    private UILabel MonsterLevelLabel;
    [SerializeField]
    private UILabel MonsterSoulLabel;

    //=======================================
    //           public method
    //=======================================

    /// <summary>
    /// ダウンロードするモンスターのIDリストの初期化
    /// </summary>
    public static void InitDownloadMonsterIdList()
    {
        // Replaces the shared list of pending download ids with an empty one. Any downloads still
        // in flight then have no entry left to remove.
        DownloadMonsterIdList = new List<int>();
    }

    //----------------------------------------
    //              UnityEngine
    //----------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        Setup();
    }

    //=======================================
    //           private method
    //=======================================

    private userMonsterData _UserMonsterData;
    private userMonsterData UserMonsterData
    {
        get
        {
            if (_UserMonsterData == null)
            {
                // Cached once found. While the data has no MonsterData entry, the getter returns
                // null and repeats the lookup on every access.
                _UserMonsterData = UIUtil.GetData<userMonsterData>(m_data, "MonsterData", null);
            }
            return _UserMonsterData;
        }
    }

    private monsterMasterData _MonsterMasterData;
    private monsterMasterData MonsterMasterData
    {
        get
        {
            if (_MonsterMasterData == null)
            {
                // Reads MonsterId, which dereferences UserMonsterData, so this is only safe to
                // touch after Setup's first null check.
                _MonsterMasterData = masterDataManager.Instance.getMonsterMasterData(MonsterId);
            }
            return _MonsterMasterData;
        }
    }

    private int MonsterId
    {
        get
        {
            return UserMonsterData.MonsterId;
        }
    }
    private string MonsterName
    {
        get
        {
            return MonsterMasterData.MonsterName;
        }
    }
    private int Rarity
    {
        get
        {
            return MonsterMasterData.BaseRare;
        }
    }
    private int Level
    {
        get
        {
            return UserMonsterData.Level;
        }
    }
    private bool IsLevelMax
    {
        get
        {
            return UserMonsterData.IsLevelMax;
        }
    }
    private int Soul
    {
        get
        {
            return UserMonsterData.Souls;
        }
    }
    private bool IsSoulMax
    {
        get
        {
            return UserMonsterData.IsSoulMax;
        }
    }
    private bool IsArousal
    {
        get
        {
            // Read fresh from the data on every access and only forwarded to the detail popup. It
            // is false when the entry is absent.
            return UIUtil.GetData<bool>(m_data, "IsArousal", false);
        }
    }

    /// <summary>
    /// Applied to the level and soul labels only when those values report their maximum.
    /// </summary>
    private static readonly Color MaxColor = new Color32(255, 200, 0, 255);

    //----------------------------------------

    private void Setup()
    {

        // Both checks must come first, because MonsterId, MonsterName and Rarity dereference these
        // records without checks of their own.
        if(UserMonsterData == null)
        {
            return;
        }
        if(MonsterMasterData == null)
        {
            return;
        }

        SetupTexture();
        SetupName();
        SetupRarity();
        SetupLevel();
        SetupSoul();
    }

    private void SetupTexture()
    {
        // The id is padded to four digits, so monster id 12 looks for
        // Images/QuestMonster/monster_0012.
        string monsterFileName = "Images/QuestMonster/monster_" + MonsterId.ToString("D4");
        if(AssetManager.IsImageExists(monsterFileName) == false)
        {
            // The id is added before the request so the list counts every outstanding download. If
            // two widgets miss the same monster, it is added twice, and the spinner closes only
            // after both callbacks have removed an entry.
            DownloadMonsterIdList.Add(MonsterId);
            UIManager.ShowOverlay("SpinnerBottomLeft");
            // Success calls SetupTexture again to show the art; failure drops the pending id and
            // keeps the art hidden.
            Download();
            UIUtil.SetActive(MonsterTexture, false);
        }
        else
        {
            // Runs on first display and again as the download success callback. It removes one
            // pending entry for this id, if there is one, and closes the spinner once none remain.
            if(DownloadMonsterIdList.Contains(MonsterId) == true)
            {
                DownloadMonsterIdList.Remove(MonsterId);
                if(DownloadMonsterIdList.Count == 0)
                {
                    UIManager.CloseOverlay("SpinnerBottomLeft");
                }
            }
            UIUtil.SetActive(MonsterTexture, true);
            MonsterManager.SetMonsterTexture(MonsterId, MonsterTexture);
        }
    }

    private void SetupName()
    {
        UIUtil.SetActive(MonsterNameLabel, true);
        UIUtil.SetText(MonsterNameLabel, MonsterName);
    }
    private void SetupRarity()
    {
        UIUtil.SetActive(MonsterRarityLabel, true);
        UIUtil.SetText(MonsterRarityLabel, Rarity.ToString());

		// BaseRare is padded to four digits in the sprite name, so rarity 5 selects
		// ReaityIcon_0005.
		UIUtil.UISprite_SetSprite( RaritySprite, string.Format ( "ReaityIcon_{0:D4}" , MonsterMasterData.BaseRare ));
    }

    private void SetupLevel()
    {
        // The text and the max colour are written only when UIUtil.SetActive returns true.
        if(UIUtil.SetActive(MonsterLevelLabel, true))
        {
            UIUtil.SetText(MonsterLevelLabel, Level.ToString());
            if(IsLevelMax)
            {
                MonsterLevelLabel.color = MaxColor;
            }
        }
    }

    private void SetupSoul()
    {
        if(UIUtil.SetActive(MonsterSoulLabel, true))
        {
            UIUtil.SetText(MonsterSoulLabel, Soul.ToString());
            if(IsSoulMax)
            {
                MonsterSoulLabel.color = MaxColor;
            }
        }
    }

    /// <summary>
    /// ボタンタップ時
    /// </summary>
    public void OnTapDetail()
    {
        // Taps are ignored until the art is showing, which also covers a pending or failed
        // download.
        if(MonsterTexture == null
        || MonsterTexture.gameObject.activeSelf == false)
        {
            return;
        }

		Dictionary<string, object> parameters = new Dictionary<string, object>
		();
		parameters.Add("UserMonsterData", UserMonsterData);
		parameters.Add("IsArousal", IsArousal);
		parameters.Add("isPickuped", false );	
		// IsUseArenaMagnification falls back to true when the widget data lacks it, and isPickuped
		// is always sent as false.
		parameters.Add("IsUseArenaMagnification", UIUtil.GetData<bool>( m_data, "IsUseArenaMagnification", true ));	

		UIManager.ShowModal("PopupSynergyMonsterPartyDetail", parameters);
    }

    /// <summary>
    /// Static, so pending ids are shared by every WidgetPartyDetail instance until
    /// InitDownloadMonsterIdList replaces the list.
    /// </summary>
    private static List<int> DownloadMonsterIdList = new List<int>();

    private void Download()
    {
        APIAccessParameter parameter = new APIAccessParameter();
        parameter.m_naMonsterIdsForConsume = new int[] { MonsterId };
        // The success and failure handlers are passed as method-name strings, so these must stay
        // in step with SetupTexture and OnDownloadFailed.
        APIAgent.Instance.Access(
            APIAccessId.ID.MONSTER_ASSETBUNDLE,
            this,
            // 成功時
            "SetupTexture",
            // 失敗時
            "OnDownloadFailed",
            parameter,
            false          // 完了ダイアログ表示
        );
    }

    private void OnDownloadFailed()
    {
        // Drops one pending entry for this id and closes the spinner if it was the last
        // outstanding download. The art stays hidden.
        DownloadMonsterIdList.Remove(MonsterId);
        if(DownloadMonsterIdList.Count == 0)
        {
            UIManager.CloseOverlay("SpinnerBottomLeft");
        }
    }
}
