/*
 * Detail popup for a PvP player's record, chosen by the int Mode in the init data. SELF_BATTLE and
 * OTHER_BATTLE read PvPSystem's player or other-player data and fill the labels, the class icons
 * and one monster icon per ranking deck entry. BATTLE_HISTORY reads PvPHistoryStatus and
 * PvPHistoryDeck and takes the name from the UserName key. A missing Mode key, NONE or any unknown
 * value hides the window right after base initialization.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PopupArenaBattleDetail : UIWindow
{
    /// <summary>
    /// 表示形式
    /// </summary>
	public	enum	DETAIL_MODE
	{
        NONE = 0,		// なし
		SELF_BATTLE,	// 自分
        OTHER_BATTLE,   // 他ユーザー
        BATTLE_HISTORY,	// バトル履歴の敵
	}

    #region UIWindow_event
    /// <summary>
    /// 最高順位のクラス帯
    /// </summary>
    [SerializeField]
    private UISprite BestClassIcon;
    /// <summary>
    /// クラス帯
    /// </summary>
    [SerializeField]
    private UISprite ClassIcon;
    /// <summary>
    /// ユーザー名
    /// </summary>
    [SerializeField]
    private UILabel  UserName;
    /// <summary>
    /// ユーザー名の名前板
    /// </summary>
    [SerializeField]
    private UISprite UserNamePlate;
    /// <summary>
    /// 最高順位
    /// </summary>
    [SerializeField]
    private UILabel  BestResult;
    /// <summary>
    /// 総バトル数
    /// </summary>
    [SerializeField]
    private UILabel  TotalBattles;
    /// <summary>
    /// 総勝利数
    /// </summary>
    [SerializeField]
    private UILabel  TotalWins;
    /// <summary>
    /// 最高連勝数
    /// </summary>
    [SerializeField]
    private UILabel  TotalStraightWins;
    /// <summary>
    /// モンスターアイコンの表示
    /// </summary>
    [SerializeField]
    private List<GameObject> MonsterIcons;
    /// <summary>
    /// 表示形式
    /// </summary>
    private DETAIL_MODE Mode;
    /// <summary>
    /// ユーザー情報
    /// </summary>
    private PvPUserData UserData;

    #endregion

    #region UIWindow_methods

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        
        // モードを取得できなかったら失敗 
        if (data != null && data.ContainsKey("Mode"))
        {
            // The value is unboxed as int before the cast, so a Mode boxed as another numeric type
            // such as long throws InvalidCastException here.
            Mode = (DETAIL_MODE)(int)data["Mode"];
            SetupUIByMode();
        }
        else
        {
            // Without a mode the popup closes at once instead of showing empty fields.
            Hide();
        }
    }

    /// <summary>
    /// モードによってUIの表示を変える
    /// </summary>
    private void SetupUIByMode()
    {
        // SELF_BATTLE and OTHER_BATTLE share the same fill code and differ only in where UserData
        // comes from.
        switch (Mode)
        { 
        case DETAIL_MODE.SELF_BATTLE:
            // 自分のバトル情報
            UserData = PvPSystem.Instance.PvPPlayerData;
            SetupUIWithBattleDetail();
            break;
        case DETAIL_MODE.OTHER_BATTLE:
            // 他ユーザーのバトル情報
            UserData = PvPSystem.Instance.PvPOtherPlayerData;
            SetupUIWithBattleDetail();
            break;
        case DETAIL_MODE.BATTLE_HISTORY:
            // バトル履歴の敵のバトル情報
            SetupUIWihtBattleHistoryDetail();
            break;
        default:
            Hide();
            break;
        }
    }

    public override void OnFinal()
    {
        base.OnFinal();
    }

    /// <summary>
    /// 表示種類：SELF,OTHEER用UI表示処理
    /// </summary>
    private void SetupUIWithBattleDetail()
    {
        // UserData was set by SetupUIByMode just before this call, to the self or the other player
        // depending on Mode.
        UserName.text = UserData.RankingData.nickName;
        UserNamePlate.spriteName = UserFrame.GetNameFrameSprite(UserData.RankingData.frameId);

        BestResult.text = string.Format(UIManager.LocalizeKey ("RANKING_UNIT"), UserData.RankingData.rank);
        TotalBattles.text = string.Format(UIManager.LocalizeKey("RANKING_DISP_STRAIGHT_WINS"), UserData.BattleInfo.TotalBattleCnt);
        TotalWins.text = string.Format(UIManager.LocalizeKey("PVP_BATTLE_HISTORY_WIN_TEXT"), UserData.BattleInfo.TotalWinCnt);
        TotalStraightWins.text = string.Format(UIManager.LocalizeKey("RANKING_DISP_STRAIGHT_WINS"), UserData.BattleInfo.MaxStraightWinCnt);
        // クラス帯画像を決める
        UserData.ClassInfo.SetupOwnClassIcon(ClassIcon);
        // 最高クラス帯
        PvPUserClassInfo.SetupClassIcon(BestClassIcon, UserData.ClassInfo.PvpMaxClass);
        // モンスター表示
        for (int i = 0; i < UserData.RankingData.monsterDetail.Count; i++)
        {
            // Entry i goes into MonsterIcons[i], so the list needs at least as many slots as
            // monsterDetail has entries.
            RankingUserMonsterDetail detail = UserData.RankingData.monsterDetail[i];

            int mid = detail.MonsterID;
            
            UIMonsterData mdata = MonsterManager.CreateMD_FromMID(mid);

			// A monster ID of 0 marks an empty slot and gets the BLANK icon. Any other ID has its
			// level, souls and unlock copied from the entry before the icon is built.
			if (mid == 0)
			{
				mdata.IconState = UIMonsterData.ICON_STATE.BLANK;
			}
			else
			{
				mdata.data.Level = detail.Level;
				mdata.data.Souls = detail.Soul;
				mdata.data.Unlock = detail.Unlock;
				mdata.IconState = UIMonsterData.ICON_STATE.PVP_ENEMY_MONSTER;
			}

            GameObject monster = MonsterManager.LoadMonsterIconPrefab(mdata);
            GameObject addMonster = NGUITools.AddChildWithoutInstantiate(MonsterIcons[i], monster);
            // The collider is turned off so these icons do not react to taps. The prefab must have
            // a BoxCollider, or the next line throws.
            BoxCollider col = addMonster.GetComponent<BoxCollider>();
            col.enabled = false;
        }
    }

    /// <summary>
    /// 表示種類：BATTLE_HISTORY用UI表示処理
    /// </summary>
    private void SetupUIWihtBattleHistoryDetail()
    {
        // 名前
        string userName = string.Empty;
        // Without a UserName entry in m_data, the name label is left blank.
        if (m_data != null && m_data.ContainsKey("UserName"))
        {
            userName = (string)m_data["UserName"];
        }
        PvPHistoryEnemyStatus status = PvPSystem.Instance.PvPHistoryStatus;

        UserName.text = userName;
        // 状態
        BestResult.text = string.Format(UIManager.LocalizeKey ("RANKING_UNIT"), status.m_classId);
        TotalBattles.text = string.Format(UIManager.LocalizeKey("RANKING_DISP_STRAIGHT_WINS"), status.m_battleCnt);
        TotalWins.text = string.Format(UIManager.LocalizeKey("PVP_BATTLE_HISTORY_WIN_TEXT"), status.m_totalWinCnt);
        TotalStraightWins.text = string.Format(UIManager.LocalizeKey("RANKING_DISP_STRAIGHT_WINS"), status.m_maxStraightWinCnt);

        // 現在クラス
        PvPUserClassInfo.SetupClassIcon(ClassIcon, status.m_classId);
        // 最高クラス
        PvPUserClassInfo.SetupClassIcon(BestClassIcon, status.m_maxClassId);

        // 編成情報
        foreach (PvPEnemyHistoryDeck detail in PvPSystem.Instance.PvPHistoryDeck)
        {
            int mid = detail.m_monsterId;
            
            UIMonsterData mdata = MonsterManager.CreateMD_FromMID(mid);
            if (mid == 0)
            {
                mdata.IconState = UIMonsterData.ICON_STATE.BLANK;
            }
            else
            {
                mdata.data.Level = detail.m_level;
                mdata.data.Souls = detail.m_souls;
                // Here unlock arrives as an int flag, and only 1 counts as unlocked.
                mdata.data.Unlock = detail.m_unlockFlg == 1;
                mdata.IconState = UIMonsterData.ICON_STATE.PVP_ENEMY_MONSTER;
            }

            GameObject monster = MonsterManager.LoadMonsterIconPrefab(mdata);
            // Slots are picked by m_deckIdx rather than list order, so entries may come in any
            // order, but each index must lie within MonsterIcons.
            GameObject addMonster = NGUITools.AddChildWithoutInstantiate(MonsterIcons[detail.m_deckIdx], monster);
            BoxCollider col = addMonster.GetComponent<BoxCollider>();
            col.enabled = false;
        }
    }

    #endregion //UIWindow_methods

}
