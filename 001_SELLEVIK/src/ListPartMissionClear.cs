/*
 * Mission-list row. Initialize reads the optional daily and limitation texts and the required
 * MissionData, then sets the reward icon, the description and the daily marker. OnUpdateData
 * repeats these steps for new mission data but keeps the texts read at Initialize. The first prize
 * is shown in a reward widget that is loaded once and refreshed on later updates. A badge and
 * three reward texts show whether the prizes are selectable, several or single.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPartMissionClear : UICommonWidget
{
    [SerializeField] private UILabel              description;
    [SerializeField] private UILabel              descriptionSh;
    [SerializeField] private UISprite             m_missionRankIcon;
    [SerializeField] private UILabel              missionCategoryText;
    [SerializeField] private GameObject           m_listNewObj;
    [SerializeField] private UISprite             partsBase;
    [SerializeField] private GameObject           rewardposLeft;
    [SerializeField] private GameObject           missionClearObject;
    [SerializeField] private GameObject           dailyLabelObj;
    [SerializeField] private UILabel              m_dailyLabel;

    [SerializeField] private GameObject m_badgeGameobject;
    [SerializeField] private UILabel m_badgeLabel;
    [SerializeField] private GameObject m_rewardTextSingle;
    [SerializeField] private GameObject m_rewardTextMultiple;
    [SerializeField] private GameObject m_rewardTextSelection;

    [SerializeField] private GameObject m_normalBG;
    [SerializeField] private GameObject m_specialBG;
    [SerializeField] private GameObject m_gradeBG;
    [SerializeField] private GameObject m_anniversaryBG;

    private UIBase                      m_leftRewardIcon;
    private MissionListData             m_missionData;

    private string m_dailyLabelText = string.Empty;
    private string m_limitationLabelText = string.Empty;

    /// <summary>
    /// Assumes missionPrizeList has at least one entry, since index 0 is read both when loading the
    /// widget and when refreshing it.
    /// </summary>
    private void SetLeftIcon()
    {
        Transform iconTransform = rewardposLeft.transform;
        if( iconTransform != null )
        {
            if(m_missionData != null)
            {
                rewardposLeft.SetActive(true);

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("PrizeData", m_missionData.missionPrizeList[0]);

                if(m_leftRewardIcon == null)
                {
                    m_leftRewardIcon = UIManager.LoadCommonWidget("UIWidgets/WidgetMissionRewardObject", param, iconTransform); 
                }
                else
                {
                    m_leftRewardIcon.gameObject.GetComponent<WidgetMissionRewardObject>().FlashIconData(m_missionData.missionPrizeList[0]);
                }

                // 報酬が複数  報酬が選択制
                if (m_missionData.IsContainSelectablePrize())
                {
                    // A selectable prize takes precedence over the count. Such a list shows the
                    // selection text and no badge, even with several prizes.
                    m_badgeGameobject.SetActive(false);
                    m_rewardTextSingle.SetActive(false);
                    m_rewardTextMultiple.SetActive(false);
                    m_rewardTextSelection.SetActive(true);
                }
                else if (m_missionData.missionPrizeList.Count > 1)
                {
                    // For example, three prizes show a badge of "3" and the multiple-reward text.
                    m_badgeGameobject.SetActive(true);
                    m_badgeLabel.text = m_missionData.missionPrizeList.Count.ToString();

                    m_rewardTextSingle.SetActive(false);
                    m_rewardTextMultiple.SetActive(true);
                    m_rewardTextSelection.SetActive(false);
                }
                else // 報酬が1つ
                {
                    m_badgeGameobject.SetActive(false);

                    m_rewardTextSingle.SetActive(true);
                    m_rewardTextMultiple.SetActive(false);
                    m_rewardTextSelection.SetActive(false);
                }

                // Background switching is skipped entirely if the normal or special background is
                // unassigned.
                if( m_normalBG != null && m_specialBG != null )
                {
                    // The header type is stored as a number and cast. Any value other than NORMAL,
                    // GRADE_UP or ANNIVERSARY gets the special background.
                    switch((MissionListData.MISSION_HEADER_TYPE)m_missionData.newMissionHeaderType)
                    {
                        case MissionListData.MISSION_HEADER_TYPE.NORMAL:
                            m_normalBG.SetActive(true);
                            m_specialBG.SetActive(false);
                            m_gradeBG.SetActive(false);
                            m_anniversaryBG.SetActive(false);
                            break;
                        case MissionListData.MISSION_HEADER_TYPE.GRADE_UP:
                            m_normalBG.SetActive(false);
                            m_specialBG.SetActive(false);
                            m_gradeBG.SetActive(true);
                            m_anniversaryBG.SetActive(false);
                            break;
                        case MissionListData.MISSION_HEADER_TYPE.ANNIVERSARY:
                            m_normalBG.SetActive(false);
                            m_specialBG.SetActive(false);
                            m_gradeBG.SetActive(false);
                            m_anniversaryBG.SetActive(true);
                            break;
                        default:
                            m_normalBG.SetActive(false);
                            m_specialBG.SetActive(true);
                            m_gradeBG.SetActive(false);
                            m_anniversaryBG.SetActive(false);
                            break;
                    }
                }
            }
        }
    }

    private void SetRewardIcon()
    {
        // Hidden first so it stays off when there is no mission data. SetLeftIcon shows it again.
        rewardposLeft.SetActive(false);
        SetLeftIcon(); //アイコン設定
    }

    public override void Initialize(Dictionary<string, System.Object> data, System.Action<Dictionary<string, System.Object>> cb)
    {
        base.Initialize(data, cb);
        
        // Both label texts are optional and keep their empty default when their key is missing.
        // MissionData is read with no key check.
        if(m_data.ContainsKey("DailyLabelText"))
            m_dailyLabelText = (string)m_data["DailyLabelText"];

        if(m_data.ContainsKey("LimitationLabelText"))
            m_limitationLabelText = (string)m_data["LimitationLabelText"];

        m_missionData = (MissionListData)m_data["MissionData"];
        SetRewardIcon();
        SetDescription();
        SetDailyLabelObject();
    }

    protected override void OnUpdateData(Dictionary<string, System.Object> data, System.Action<Dictionary<string, System.Object>> cb)
    {
        base.OnUpdateData(data, cb);
        // The daily and limitation texts are not read again here, so updates keep the ones from
        // Initialize.
        m_missionData = (MissionListData)m_data["MissionData"];

        SetRewardIcon();
        SetDescription();
        SetDailyLabelObject();
    }

    private void SetDailyLabelObject()
    {
        //デイリーなら決まった時間ごとにリセットするミッションです

        if(m_missionData.dailyFlg)
        {
            // A daily mission gets the alternate button sprite and shows the daily label with the
            // text read at Initialize.
            partsBase.spriteName = "Button_Square_Alt2";
            dailyLabelObj.SetActive(true);
            m_dailyLabel.text = m_dailyLabelText; 
        }
        else
        {
            partsBase.spriteName = "Button_Square_Normal";
            dailyLabelObj.SetActive(false);
        }
    }

    private void SetDescription()
    {
        description.text = m_missionData.description;
        descriptionSh.text = m_missionData.description;
        
        // Only ranks 0–4 have a sprite, named Mission_Treasure_ plus the rank, so rank 2 gives
        // "Mission_Treasure_2". Any other rank logs a warning and keeps the previous sprite.
        if(m_missionData.missionRank >= 0 && m_missionData.missionRank < 5)
        {
            m_missionRankIcon.spriteName = "Mission_Treasure_" + m_missionData.missionRank;
        }
        else
        {
            Debug.LogWarning("ミッションランクの値が範囲外" + m_missionData.missionRank + "   missionId:" + m_missionData.missionId);
        }

        missionCategoryText.text = m_missionData.missionIconCategoryText;
    }
}
