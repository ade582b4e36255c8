/*
 * Shows a player's championship record: monster icon, name, class icon, and the entry counts,
 * ranks and best scores per round. Initialize hides the window when the data lacks a "UserId" key.
 * Otherwise SetupData takes the "Experience" record from the data, and SetData fills the user
 * header and then the statistics labels from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupChampionshipExperience : UIWindow
{
    #region SerializeField
    [SerializeField]
    private UISprite ClassIcon;

    [SerializeField]
    private UILabel UserName;

    [SerializeField]
    private UILabel m_championshipEntryNumLabel;

    [SerializeField]
    private UILabel m_finalRoundEntryNumLabel;

    [SerializeField]
    private UILabel m_semifinalRoundEntryNumLabel;

    [SerializeField]
    private UILabel m_qualifyingRoundEntryNumLabel;

    [SerializeField]
    private UILabel m_bestRankInFinalLabel;

    [SerializeField]
    private UILabel m_averageRankInSemifinalLabel;

    [SerializeField]
    private UILabel m_averageRankInQualifyingRoundLabel;

    [SerializeField]
    private UILabel m_bestScoreInFinalLabel;

    [SerializeField]
    private UILabel m_bestScoreInSemifinalLabel;

    [SerializeField]
    private UILabel m_bestScoreInQualifyingLabel;

    [SerializeField]
    private GameObject MonsterIconPos;

    #endregion

    private MonsterIconLight m_monsterIcon;

    /// <summary>
    /// The record that every label and icon reads from, set once in SetupData.
    /// </summary>
    private ChampionshipExperienceData m_experience;

    #region 初期化、ポップアップ生成

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        //ユーザIDがなかったら終了
        if (data == null || !data.ContainsKey("UserId"))
        {
            Hide();
        }
        else
        {
            SetupData();
        }
    }

    void SetupData()
    {                
        // Falling back to an empty record keeps every later m_experience access non-null.
        m_experience = UIUtil.GetData<ChampionshipExperienceData>(m_data, "Experience", null) ?? new ChampionshipExperienceData(null);
        SetData();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void SetData()
    {
        SetUserData();
        SetExperience();
    }

    /// <summary>
    /// ユーザ関連の情報を初期化
    /// </summary>
    void SetUserData()
    {
        //アイコン
        m_monsterIcon = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, MonsterIconPos.transform) as MonsterIconLight;
        // LoadCommonWidget's result is cast with as, so a widget that is not a MonsterIconLight
        // leaves m_monsterIcon null and the monster is not set.
        if (m_monsterIcon != null)
        {
            // m_experience comes from the data's "Experience" (an empty record without it).
            m_monsterIcon.SetMonster(m_experience.IconMonsterId, false, false, false);
        }

        //名前
        UserName.text = m_experience.NickName;

        //クラスアイコン
        PvPUserClassInfo.SetupClassIcon(ClassIcon, m_experience.AreanaClass);

    }

    /// <summary>
    /// 戦績表示
    /// </summary>
    void SetExperience()
    {

        m_championshipEntryNumLabel.text = m_experience.ChampionshipEntryNum.ToString();
        m_finalRoundEntryNumLabel.text = m_experience.FinalRoundEntryNum.ToString();
        m_semifinalRoundEntryNumLabel.text = m_experience.SemifinalRoundEntryNum.ToString();
        m_qualifyingRoundEntryNumLabel.text = m_experience.QualifyingRoundEntryNum.ToString();

        m_bestRankInFinalLabel.text = m_experience.BestRankInFinal.ToString();

        // Average ranks are scaled by 0.01, e.g. a stored 1250 is shown as 12.5. Counts, best rank
        // and best scores are shown as stored.
        var averageRankInSemifinal = m_experience.AverageRankInSemifinal * 0.01f;
        m_averageRankInSemifinalLabel.text = averageRankInSemifinal.ToString();

        var averageRankInQualifyingRound = m_experience.AverageRankInQualifyingRound * 0.01f;
        m_averageRankInQualifyingRoundLabel.text = averageRankInQualifyingRound.ToString();        

        m_bestScoreInFinalLabel.text = m_experience.BestScoreInFinal.ToString();

        m_bestScoreInSemifinalLabel.text = m_experience.BestScoreInSemifinal.ToString();

        m_bestScoreInQualifyingLabel.text = m_experience.BestScoreInQualifying.ToString();

    }
    #endregion

}
