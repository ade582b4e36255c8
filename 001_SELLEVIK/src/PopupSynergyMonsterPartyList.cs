/*
 * Shows the monsters that have synergy with one target monster in a scrollable popup. Initialize
 * needs a positive "targetMonsterId" in its data and hides the popup if there is none. With a
 * valid id it sends the server request first, then sets the localized labels, finds the
 * ScrollViewSystem, raises the panel depths and loads the title icon. The API answers by calling a
 * method chosen by name. On success, up to MonsterListNum entries from MonsterManager's list
 * become widget data for the scroll view. On failure the popup hides. Two buttons lead on to the
 * gacha screen or the monster management screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PopupSynergyMonsterPartyList : UIWindow
{
	[SerializeField]
	private UILabel MonsterLabel;										// モンスターラベル
	[SerializeField]
	private UILabel GachaLabel;											// ガチャラベル
	[SerializeField]
	private UILabel TitleLabel;											// 相性モンスタータイトルラベル
	[SerializeField]
	private UILabel NoticeLabel;										// 相性の注意事項ラベル
	[SerializeField]
	private GameObject TitleIconPos;									// モンスターアイコン配置
    [SerializeField]
    private UIPanel m_ScrollBarPanel;

	private ScrollViewSystem m_viewSystem;
	private Transform m_scrollBar;
	private int m_targetMonsterId;
	private MonsterIconLight m_monsterIcon;
    [SerializeField] private int MonsterListNum = 18;
    [SerializeField] private int enableScrollNumMin = 10;               // スクロールの開放に必要な数 
    [SerializeField] private int useScrollBarNumMin = 16;               // スクロールバーを使用する数


    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

		// The (int) unboxing throws if the stored value is not a boxed int. A missing key, or an
		// id of zero or below, hides the popup before any request, label or icon is set up.
		if( data.ContainsKey("targetMonsterId") && (int)data["targetMonsterId"] > 0 )
		{
			m_targetMonsterId = (int)data["targetMonsterId"];
		}
		else
		{
			Hide();
			return;
		}

		// 該当の相性モンスター一覧を取得
		RequestSynergyMonsterList( m_targetMonsterId );

        // The request above goes out before m_viewSystem is assigned below. SetSynergyMonsterIcons
        // uses m_viewSystem, so this code expects the response only after Initialize has returned.
        MonsterLabel.text = UIManager.LocalizeKey("TOPPAGE_MONSTER");
        GachaLabel.text = UIManager.LocalizeKey("TOPPAGE_SUMMON");
		TitleLabel.text = UIManager.LocalizeKey("SYNERGY_BTN_TEXT");
		NoticeLabel.text = UIManager.LocalizeKey("SYNERGY_MONSTER_NO_TARGET");
		m_viewSystem = this.transform.FindChild("Wrap/ScrollViewSystem").GetComponent<ScrollViewSystem>();
		m_viewSystem.Init();

		if( m_viewSystem.ScrollView != null )
		{
			SetPanelDepthByParent(m_viewSystem.ScrollView.panel, 1);
		}

		m_scrollBar = this.transform.FindChild("Wrap/ScrollViewSystem/Drag/ScrollBarContainer");
		if( m_scrollBar != null )
		{
			SetPanelDepthByParent(m_scrollBar.GetComponent<UIPanel>(), 1);
		}

        if (m_ScrollBarPanel != null)
        {
            SetPanelDepthByParent(m_ScrollBarPanel, 1);
        }
        
        // 左上に表示するモンスターアイコンを生成
		m_monsterIcon = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, TitleIconPos.transform) as MonsterIconLight;
		if( m_monsterIcon != null )
		{
			m_monsterIcon.SetMonster( m_targetMonsterId );
		}
    }

	/// <summary>
	/// 該当の相性モンスター一覧を取得
	/// </summary>
	/// <param name="_targetMonsterId">相性モンスターの対象モンスターのID</param>
	private void RequestSynergyMonsterList( int _targetMonsterId )
	{
		List<int> naMonsterIdsForSynergyMonster = new List<int>();
		naMonsterIdsForSynergyMonster.Add(_targetMonsterId);
		APIAccessParameter param = new APIAccessParameter();
		param.m_naMonsterIdsForSynergyMonster = naMonsterIdsForSynergyMonster.ToArray();

		// The two string arguments name the success and failure methods on this object. Renaming
		// SuccessSynergyMonsterList or FailedSynergyMonsterList would stop the callbacks from
		// being found.
		APIAgent.Instance.Access( APIAccessId.ID.MONSTER_SYNERGY_MONSTER_PARTY_LIST, this, "SuccessSynergyMonsterList", "FailedSynergyMonsterList", param, false );
	}

	private void SuccessSynergyMonsterList()
	{
        SetSynergyMonsterIcons();
	}


	private void FailedSynergyMonsterList()
	{
		this.Hide();
		return;
	}


	/// <summary>
	/// スクロールして選択する際のアイコンを生成
	/// </summary>
	private void SetSynergyMonsterIcons()
	{
		// 相性的中モンスターリストを取得
		List<SynergyMonsterData> synergyMonsterList = MonsterManager.GetSynergyMonstersByTargetMonsterId( m_targetMonsterId );

		// A null list only shows the notice and leaves the scroll view without data. An empty list
		// takes the else branch below, which shows the same notice but still passes an empty list
		// to SetData.
		if( synergyMonsterList == null )
		{
			// 0件
			NoticeLabel.gameObject.SetActive( true );
			return;
		}

        List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>>();

        if (synergyMonsterList.Count > 0)
        {
            // At most MonsterListNum entries (18 by default) become widget dictionaries; for
            // example, 25 synergy monsters yield 18 dictionaries.
            for (int i = 0; (i < synergyMonsterList.Count) && (i < MonsterListNum); i++)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("monsterId", synergyMonsterList[i].MonsterId);
                param.Add("isPickuped", synergyMonsterList[i].IsGachaPickUp);
                param.Add("skillPosition", 1);
                param.Add("enableType", true);
                dataList.Add(param);
            }

            NoticeLabel.gameObject.SetActive(false);
        }
        else
        {
            // 0件
            NoticeLabel.gameObject.SetActive(true);
        }

		m_viewSystem.SetData("WidgetSynergyMonster", dataList, null, true);

        // スクロールバーの表示を設定
        if (synergyMonsterList.Count >= useScrollBarNumMin)
        {
            m_viewSystem.ScrollView.GetComponent<UIScrollView>().enabled = true;
        }
        else if (synergyMonsterList.Count >= enableScrollNumMin)
        {
            // The thresholds compare the full list count, not the capped widget count, and every
            // branch enables dragging. Only counts from enableScrollNumMin up to
            // useScrollBarNumMin minus one (10 to 15 by default) hide the scroll bar. So 12
            // monsters give a draggable list with no bar, while 20 keep the bar.
            m_viewSystem.ScrollView.GetComponent<UIScrollView>().enabled = true;
            m_scrollBar.gameObject.SetActive(false);
        }
        else
        {
            m_viewSystem.ScrollView.GetComponent<UIScrollView>().enabled = true;
        }
    }


    public override void Hide()
    {
        base.Hide();
    }

    public void OnClickedGacha()
    {
        UIManager.ChangeScreen("ScreenGachaTop");
    }

    public void OnClickedMonster()
    {
        // The GetType equality matches ScreenMonsterManage exactly, not subclasses. When that
        // screen is already current, its popups are closed and this popup hidden instead of
        // changing screen.
        if (UIManager.CurrentScreen() != null
            && UIManager.CurrentScreen().GetType() == typeof(ScreenMonsterManage))
        {
            ScreenMonsterManage screen = UIManager.CurrentScreen() as ScreenMonsterManage;
            screen.ClosePopups();
            Hide();
        }
        else
        {
            UIManager.ChangeScreen("ScreenMonsterManage");
        }
        
    }
}
