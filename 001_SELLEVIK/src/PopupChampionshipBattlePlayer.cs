/*
 * Shows the championship battle users from the "BattleUserList" data in a recycled scroll list.
 * Initialize reads that list and calls LoadList. LoadList hides the window when the guild feature
 * is off. Otherwise it builds one parameter dictionary per valid user, rebuilds at most six row
 * widgets and registers UpdateListPart as the wrap content's item callback, so rows scrolled into
 * view are refilled from m_paramList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupChampionshipBattlePlayer : UIWindow
{
    [SerializeField]
    private UIPanel m_scrollPanel;
    [SerializeField]
    private UIPanel m_scrollBarPanel;
    [SerializeField]
    private UIWrapContent m_wrapContent;

    private List<ChampionshipResultBattleUser> m_userList = new List<ChampionshipResultBattleUser>();

    private List<Dictionary<string, object>> m_paramList;
    private Dictionary<int, int> m_paramIndex;

    #region システム

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        SetPanelDepthByParent(m_scrollPanel, 1);
        SetPanelDepthByParent(m_scrollBarPanel, 2);

        m_userList = UIUtil.GetData<List<ChampionshipResultBattleUser>>(m_data, "BattleUserList");

        LoadList();
    }
    #endregion
    #region Load
    private void LoadList()
    {
        GuildManager guildManager = Singleton<GuildManager>.Instance;

        if (guildManager.IsEnableGuild() == false)
        {
            this.Hide();
            return;
        }

        bool isGuild = guildManager.IsInGuild();
        bool isGuildMaster = false;

        if (isGuild)
        {
            isGuildMaster = GuildMemberData.IsPermission(guildManager.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT);
        }

        m_paramList = new List<Dictionary<string, object>>();
        m_paramIndex = new Dictionary<int, int>();

        for (int i = 0; i < m_userList.Count; i++)
        {
            if (m_userList[i].IsValid == false)
            {
                continue;
            }

            ListPartChampionshipBattlePlayer.VIEW_TYPE viewType = ListPartChampionshipBattlePlayer.VIEW_TYPE.DEFAULT;

			// A viewer with RECRUIT_ACT permission gets INVITE on every row. Otherwise a row gets
			// JOIN when its user has a guild id above zero, and DEFAULT when not.
			if (isGuildMaster)
			{
				viewType = ListPartChampionshipBattlePlayer.VIEW_TYPE.INVITE;
			}
			else if (m_userList[i].m_guildId > 0)
			{
				viewType = ListPartChampionshipBattlePlayer.VIEW_TYPE.JOIN;
			}


            m_paramList.Add(new Dictionary<string, object>(){
                { "BattleUser", m_userList[i] },
                { "ViewType", viewType },
            });
            // Maps each user id to its index i in m_userList; a repeated id overwrites the earlier
            // entry.
            m_paramIndex[m_userList[i].m_userId] = i;
        }

        // 既存のwrapContentを削除
        for (int i = m_wrapContent.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = m_wrapContent.transform.GetChild(i);
            // Destroy only takes effect at the end of the frame, so the row is detached first.
            // Without that, old rows would still count as children while the new ones are laid
            // out.
            child.parent = null;
            GameObject.Destroy(child.gameObject);
        }

        // 強制的に６つ出す
        int forceCreateCount = 6;

        for (int i = 0; i < m_paramList.Count && i < forceCreateCount; i++)
        {
            GameObject obj = UIManager.LoadCommonWidget("ListPartChampionshipBattlePlayer", m_paramList[i], m_wrapContent.transform).gameObject;
            // Rows stack downward one item apart, e.g. an itemSize of 100 puts row 2 at y = -200.
            float y = m_wrapContent.itemSize * -i;
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, y, 0);

            UpdateListPart(obj, i, i);
        }

        m_wrapContent.ResetFirstTime();
        m_wrapContent.onInitializeItem = UpdateListPart;
        // Wrap content indices run from 0 down to minIndex, e.g. 10 entries give -9, and
        // UpdateListPart flips the sign back.
        m_wrapContent.minIndex = -(m_paramList.Count - 1);

        //６つ以上入っていたら強制スクロールバー表示
        if (m_paramList.Count >= forceCreateCount)
        {
            m_wrapContent.forceShowScrollBar = true;
        }

        m_wrapContent.InitialSetup();

        m_scrollPanel.gameObject.GetComponent<UIScrollView>().ResetPosition();
    }

    public void UpdateListPart(GameObject gobj, int index, int realIndex)
    {
        // A negative index from the wrap content becomes a list position, e.g. -3 becomes 3. An
        // index still past the end of m_paramList leaves the row untouched.
        realIndex = (realIndex < 0) ? -realIndex : realIndex;

        if (realIndex >= 0 && realIndex < m_paramList.Count)
        {
            var param = m_paramList[realIndex];
            var commonWidget = gobj.GetComponent<UICommonWidget>();
            if (commonWidget != null)
            {
                commonWidget.UpdateData(param);
            }
        }
    }

    #endregion
}
