/*
 * Builds the trophy overview popup from the user's event completion profile. Initialize first
 * localizes the format strings that every builder below relies on. It then fills clear-count
 * labels per rarity, adds a general summary widget and one category block per profile group. Each
 * block stacks a row per trophy plus a total row and stretches its background to fit, and the
 * table is laid out last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupDivinePalaceTrophy : UIWindow
{
    [SerializeField]
    private GameObject m_TrophyCategoryPrefab = null;
    [SerializeField]
    private UIPanel m_scrollPanel = null;
    [SerializeField]
    private Transform m_gridTransform = null;
    [SerializeField]
    private UITable m_table = null;

    /// <summary>
    /// Title and count labels share indices; SetCountLabel hides the title at the same index when
    /// it hides its count.
    /// </summary>
    [SerializeField, Header("Clear Count")]
    private UILabel[] m_clearTitles;
    [SerializeField]
    private UILabel[] m_clearCount;

    /// <summary>
    /// Inspector toggle: setting it triggers one table re-layout in Update, after which it clears
    /// itself.
    /// </summary>
    [SerializeField]
    private bool Reposition = false;

    private EventCompletionProfile m_profile;
    private string m_currentMaxCountFormat = null;
    private string m_categoryTotalFormat = null;
    private string m_clearCategoryFormat = null;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetPanelDepthByParent(m_scrollPanel, 1);

        m_profile = masterDataManager.Instance.userCompletionData.GetEventProfile();
        // Localized formats with fallbacks; the count format takes current and max, e.g. 3/10.
        m_currentMaxCountFormat = UIManager.LocalizeKey("BROTHER_CALL_LIST_ATTENTION_NUMS", "{0}/{1}");
        m_categoryTotalFormat = UIManager.LocalizeKey("DIVINE_PALACE_TROPHY_TOTAL", "{0} 総合");
        m_clearCategoryFormat = UIManager.LocalizeKey("ORDEAL_REALITY");

        // 各Rarityのクリア数を反映
        for (int i = 0; i < m_clearTitles.Length; i++)
        {
            SetTitleLabel(m_clearTitles[i], i);
        }
        for (int i = 0; i < m_clearCount.Length; i++)
        {
            SetCountLabel(m_clearCount[i], i);
        }

        // 冒頭の各カテゴリ表示
        CreateGeneralProfile();

        // トロフィー一覧
        int index = 0;
        foreach (var profile in m_profile.ProfileGroups)
        {
            CreateProfileGroup(index, profile);
            index++;
        }

        // Laid out once all category blocks exist.
        m_table.Reposition();
    }

    private void Update()
    {
        if (Reposition)
        {
            Reposition = false;
            m_table.Reposition();
        }
    }

    private void CreateGeneralProfile()
    {
        var grid = UIManager.LoadCommonWidget("WidgetDivinePalaceTrophyAll", null, m_gridTransform).gameObject;
        grid.transform.localPosition = Vector3.zero;
        // Eight-digit zero-padded names keep alphabetical order equal to creation order: the
        // summary is 00000000 and group n is named n+1, so 00000002 sorts before 00000010.
        grid.name = (0).ToString("D8");
    }

    private void CreateProfileGroup(int index, EventCompletionProfileGroup pGroup)
    {
        var grid = Instantiate(m_TrophyCategoryPrefab);
        UIUtil.SetParent(grid.transform, m_gridTransform);
        grid.transform.localPosition = Vector3.zero;
        grid.name = (index + 1).ToString("D8");

        // Subtitle
        var subTransform = grid.transform.FindChild("Wrap/SubTitle/T_SubTitle");
        if (subTransform != null)
        {
            var subLabel = subTransform.GetComponent<UILabel>();
            subLabel.text = pGroup.Description;
        }

        // 各プロファイル
        var trophyList = grid.transform.FindChild("Trophies");
        // height totals the rows in the background sprite's units; current and max sum the group's
        // trophies for the total row.
        int height = 0;
        int current = 0;
        int max = 0;

        var bgPanel = grid.transform.FindChild("Wrap/PartsBg");
        var scale = 1f;
        if (bgPanel != null)
        {
            // Row heights are divided by the background's vertical scale; with scale 0.5 a 60-high
            // row adds 120 to the sprite.
            scale = 1f / bgPanel.localScale.y;
        }
        int i = 0;
        foreach (var item in pGroup.TrophyList)
        {
            var param = new Dictionary<string, object>();
            param.Add("TrophyCount", string.Format(m_currentMaxCountFormat, item.CurrentTrophies, item.MaxTrophies));
            param.Add("TrophyMessage", masterDataManager.Instance.userCompletionData.GetTrophyMasterData().GetTrophyDescription(item.TrophyId));
            param.Add("TrophyIcon", masterDataManager.Instance.userCompletionData.GetTrophyMasterData().GetTrophyIconId(item.TrophyId));

            var trophy = UIManager.LoadCommonWidget("ListPartDivinePalaceTrophy", param, trophyList).gameObject;
            var trophyWidget = trophy.GetComponent<UIWidget>();

            // Rows stack downward from the origin, each offset by its own height times its index,
            // which assumes equal row heights.
            trophy.transform.localPosition = Vector3.zero - Vector3.up * trophyWidget.height * i;
            height += (int)(trophyWidget.height * scale);

            current += item.CurrentTrophies;
            max += item.MaxTrophies;
            i++;
        }

        // 総合を出す行を追加
        var paramTotal = new Dictionary<string, object>();
        paramTotal.Add("TrophyCount", string.Format(m_currentMaxCountFormat, current, max));
        paramTotal.Add("TrophyMessage", string.Format(m_categoryTotalFormat, pGroup.Description));
        paramTotal.Add("IsTotal", true);
        var trophyTotal = UIManager.LoadCommonWidget("ListPartDivinePalaceTrophy", paramTotal, trophyList).gameObject;
        var trophyTotalWidget = trophyTotal.GetComponent<UIWidget>();

        // The total row takes the next slot, at an index equal to the trophy count.
        trophyTotal.transform.localPosition = Vector3.zero - Vector3.up * trophyTotalWidget.height * i;
        height += (int)(trophyTotalWidget.height * scale);

        if (bgPanel != null)
        {
            var bgSprite = bgPanel.GetComponent<UISprite>();
            // Grows the background sprite from its prefab height by the summed rows.
            bgSprite.height += height;
        }
    }

    private void SetTitleLabel(UILabel title, int index)
    {
        if (title == null)
        {
            return;
        }
        title.text = string.Format(m_clearCategoryFormat, IndexToRarity(index));
    }

    private void SetCountLabel(UILabel count, int index)
    {
        if (count == null)
        {
            return;
        }
        // A count shows only when a positive max exists at this index; otherwise the count and its
        // title are both hidden.
        if (index < m_profile.ClearedEventMax.Length && m_profile.ClearedEventMax[index] > 0)
        {
            count.text = string.Format(m_currentMaxCountFormat, m_profile.ClearedEventCount[index], m_profile.ClearedEventMax[index]);
        }
        else
        {
            count.gameObject.SetActive(false);
            if (index < m_clearTitles.Length && m_clearTitles[index] != null)
            {
                m_clearTitles[index].gameObject.SetActive(false);
            }
        }
    }

    private int IndexToRarity(int i)
    {
        // Maps indices 1 to 6 onto rarities 6 down to 1; index 0 and any other value give 0.
        switch (i)
        {
            case 1: return 6;
            case 2: return 5;
            case 3: return 4;
            case 4: return 3;
            case 5: return 2;
            case 6: return 1;
        }
        return 0;
    }
}
