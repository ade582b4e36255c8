/*
 * Lets the player choose one reward monster for a mission. Initialize stores the mission id and
 * event type and preselects the mission's current selectionId. It also sets labels and scroll
 * panel depths, then requests the choice list. The server callbacks are invoked by method name:
 * getSuccess reads missionRewardSelectDataList and either hides the window or builds icons. A tap
 * on an icon goes through CallbackSelector to SelectIcon, which keeps a single highlighted icon
 * and m_selectedId. OnClickedSubmit sends m_selectedId, reloads the mission list on success, and
 * hides only after that reload succeeds.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class PopupMissionRewardSelectList : UIWindow {
	#region Inspecter
    [SerializeField]
    private UILabel TitleLabel;

    [SerializeField]
    private UILabel DescriptionLabel;
	
    [SerializeField]
    private UIPanel m_ScrollBarPanel;
    #endregion
    private List<MissionRewardSelectData> m_rewardSelectDataList; // ミッション報酬用選べる用モンスターデータリスト
    private int m_missionId;
    private int m_eventType;
    /// <summary>
    /// Starts as the mission's stored selectionId and follows every icon selection; this is the id
    /// sent on submit.
    /// </summary>
    private int m_selectedId;
    private WidgetMissionRewardSelectIcon m_selectedIcon;
    private ScrollViewSystem m_viewSystem;
    private Transform m_scrollBar;
    private MonsterIconLight m_monsterIcon;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);

        m_missionId = (int)data["MissionId"];
        m_eventType = (int)data["EventType"];
        m_selectedId = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(m_missionId, m_eventType).selectionId;

        // 文字列のセット
        TitleLabel.text = UIManager.LocalizeTitleKey("MISSION_REWARD_SELECT");
        DescriptionLabel.text = UIManager.LocalizeKey("MISSION_REWARD_SELECT");
        
        // ScrollBarの深度対応
        m_viewSystem = this.transform.FindChild("Wrap/ScrollViewSystem").GetComponent<ScrollViewSystem>();
        m_viewSystem.Init();
        if(m_viewSystem.ScrollView != null) 
            SetPanelDepthByParent(m_viewSystem.ScrollView.panel, 1);
        m_scrollBar = this.transform.FindChild("Wrap/ScrollViewSystem/Drag/ScrollBarContainer");
        if (m_scrollBar != null)
            SetPanelDepthByParent(m_scrollBar.GetComponent<UIPanel>(), 1);
        if(m_ScrollBarPanel != null)
            SetPanelDepthByParent(m_ScrollBarPanel, 1);

        // 選択肢リストを取得
        APIAccessParameter param = new APIAccessParameter();
        param.m_nInformationId = m_missionId;
        param.m_nPresentRecieveType = m_eventType;
        // "getSuccess" and "getError" are resolved by name, so renaming those methods breaks the
        // callbacks.
        APIAgent.Instance.Access(APIAccessId.ID.MISSION_REWARD_SELECT_LIST, this, "getSuccess", "getError", param);
    }

    void getSuccess() {
        m_rewardSelectDataList = masterDataManager.Instance.missionData.missionRewardSelectDataList;
        
        // With zero or one choice there is nothing to pick, so the window closes; only two or more
        // choices produce icons.
        if (m_rewardSelectDataList.Count == 1) { // 1体の時は選択肢ではないので外す
            Hide();
        } else if (m_rewardSelectDataList.Count == 0) { // 0体の時は元々表示されてないのでとりあえず外しとく
            Hide();
        } else if (m_rewardSelectDataList.Count >= 2) {
            SetIcons();
        }
    }

    void getError() {
    }

    private void SetIcons() {
        int counter = 0;
        List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>>();
        for (int index = 0; index < m_rewardSelectDataList.Count; index++) {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Each entry carries the ids the icon widget needs, and every reward is treated as a
            // monster.
            data.Add("rewardId", m_rewardSelectDataList[index].rewardId);
            data.Add("rewardUniqueId", m_rewardSelectDataList[index].rewardUniqueId); // ユニークID
            data.Add("rewardCategory", AssetData.CATEGORY.MONSTER); // 報酬カテゴリ
            dataList.Add(data);
            counter++;
        }
        // The icon widgets exist only after SetData, so they are fetched afterwards to attach the
        // tap callback.
        m_viewSystem.SetData("WidgetMissionRewardSelectIcon", dataList, null, true);
        WidgetMissionRewardSelectIcon[] widget = m_viewSystem.GetComponentsInChildren<WidgetMissionRewardSelectIcon>();
        foreach (WidgetMissionRewardSelectIcon iter in widget) {
            iter.SetCallbackSelector(CallbackSelector);
            // Highlights the icon matching the preselected id, so the current choice is shown when
            // the list opens.
            if (iter.RewardUniqueId == m_selectedId) {
                SelectIcon(iter);
            }
        }
    }

    public override void Hide() {
        base.Hide();
    }

    public void OnClickedSubmit() {
        APIAccessParameter param = new APIAccessParameter();
        param.m_nInformationId = m_missionId;
        param.m_nPresentRecieveType = m_eventType;
        // If the player taps nothing, the initial selectionId is submitted unchanged.
        param.m_nProfileTargetUserMonsterId = m_selectedId;
        APIAgent.Instance.Access(APIAccessId.ID.MISSION_REWARD_SELECT_SUBMIT, this, "submitSuccess", "submitError", param);
    }

    void submitSuccess() {
        // Refreshes the mission list after a successful submit so later screens see the new
        // selection; the window closes in reloadSuccess.
        APIAgent.Instance.Access(APIAccessId.ID.MISSION_LIST, this, "reloadSuccess", "reloadError");
    }

    void submitError() {
    }

    void reloadSuccess() {
        Hide();
    }

    void reloadError() {
    }

    public void CallbackSelector(WidgetMissionRewardSelectIcon selectedIcon) {
        SelectIcon(selectedIcon);
    }

    /// <summary>
    /// Tapping the already selected icon returns early. Otherwise the old icon is deselected first,
    /// so at most one icon is highlighted at a time.
    /// </summary>
    private void SelectIcon(WidgetMissionRewardSelectIcon selectedIcon) {
        if (m_selectedIcon == selectedIcon) { // 同一なら処理を抜ける
            return;
        }
        // 選択中なら選択状態を解除
        if (m_selectedIcon != null) {
            m_selectedIcon.SetSelect(false);
        }
        m_selectedIcon = selectedIcon;
        m_selectedIcon.SetSelect(true);
        m_selectedId = m_selectedIcon.RewardUniqueId;
    }
}
