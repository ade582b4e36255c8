/*
 * Extends the divine palace reward popup with a panel for the highest championship calendar
 * reward. After base initialization, SetTopReward gets the reward through GetTopReward and hides
 * the window when there is none. Otherwise it toggles the completed or ribbon visuals from the
 * calendar info, fills the labels and loads a DropItemObject widget for the reward item. The
 * calendar info is looked up from the championship data manager on every access.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupChampionshipCalendarReward : PopupDivinePalaceReward
{
    [SerializeField]
    private UILabel m_TopRewardTitle = null;
    [SerializeField]
    private UILabel m_TopRewardMessage = null;
    [SerializeField]
    private UILabel m_TopRewardRequireNum = null;
    [SerializeField]
    private UILabel m_TopRibbonRewardRequireNum = null;
    [SerializeField]
    private UITexture m_StampTexture = null;
    [SerializeField]
    private Transform m_TopRewardItemLocate = null;

    [SerializeField]
    private GameObject m_TopRewardCompleteBG = null;
    [SerializeField]
    private GameObject m_TopRewardCompleteIcon = null;
    [SerializeField]
    private GameObject m_TopRewardRibbon = null;

    /// <summary>
    /// 報酬受け取り情報を取得
    /// </summary>
    ChampionshipCalendarInfo CalendarInfo
    {
        get
        {
            return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCalendarInfo>(APIAccessForChampionship.ManagementKey.CALENDAR_INFO);
        }
    }


    public override void Initialize(System.Collections.Generic.Dictionary<string, object> data, System.Action<System.Collections.Generic.Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetTopReward();
    }

    /// <summary>
    /// 最終報酬を取得(なければnull)
    /// </summary>
    IRewardItem GetTopReward()
    {
        IRewardItem result = null;
        // The calendar info's own top reward wins. Otherwise the highest RequiredAssetNum in
        // RewardList is used. On ties the first one found is kept because the test is strict, e.g.
        // 10, 30, 30 picks the second entry.
        if ((CalendarInfo != null) && (CalendarInfo.GetTopReward(-1) != null))
        {
            result = CalendarInfo.GetTopReward(-1);
            return result;
        }

        if (RewardList == null || RewardList.Count == 0)
        {
            return result;
        }

        int value = -1;
        for (int i = 0; i < RewardList.Count; ++i)
        {
            if (value < RewardList[i].RequiredAssetNum)
            {
                value = RewardList[i].RequiredAssetNum;
                result = RewardList[i];
            }
        }
        return result;
    }

    protected override float GetScrollDistance()
    {
        // Two or fewer items need no scrolling and return -1. Otherwise, e.g. 5 items, itemSize
        // 120 and wrap y -50 give 3 * 120 - 50 + 100 = 410.
        return m_itemScrollCount <= 2 ? -1f : (m_itemScrollCount - 2) * m_wrapContent.itemSize + m_wrapContent.transform.localPosition.y + 100f;
    }

    /// <summary>
    /// 最高報酬の情報を表示させる
    /// </summary>
    void SetTopReward()
    {
        IRewardItem rewardInfo = GetTopReward();
        if (rewardInfo == null)
        {
            Hide();
            return;
        }

        // With no calendar info the reward counts as not yet fully received, so the ribbon shows
        // instead of the completed background and icon.
        bool isGetAllReward = CalendarInfo != null && CalendarInfo.IsGetAllReward(-1);
        UIUtil.SetActive(m_TopRewardCompleteBG, isGetAllReward);
        UIUtil.SetActive(m_TopRewardCompleteIcon, isGetAllReward);
        UIUtil.SetActive(m_TopRewardRibbon, !isGetAllReward);

        m_TopRewardTitle.text = rewardInfo.Title;
        m_TopRewardMessage.text = rewardInfo.Message;
        m_TopRewardRequireNum.text = rewardInfo.DisplayRequiredNum;
        m_TopRibbonRewardRequireNum.text = UIUtil.Format(UIManager.LocalizeKey("STAMP_BONUS_GET"), rewardInfo.RequiredAssetNum);

        AssetManager.PvP.SetTexture(m_StampTexture, "Arena_Stamp");

        // 報酬アイテム表示
        DropItem dropItem = new DropItem(
        DropItem.ConvertAssetCategoryToDropType(rewardInfo.AssetCategoryId), rewardInfo.AssetValue, rewardInfo.Message, DropItem.ITEM_STATE.NONE);
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "IsUseText",true                      },
            { "IsMonsterInfoRebirthTab", true       },
            { "DropItem",         dropItem          }
        };
        UIManager.LoadCommonWidget("DropItemObject", data, m_TopRewardItemLocate);
    }
}
