/*
 * Shows the gimmick tips as a grid of icons, three per row, in a wrapping scroll list. Initialize
 * turns each gimmick tip from the master data into a parameter dictionary, flagging tips whose
 * skill type appears in an optional "EnemySkillList". SetupUI then builds up to twelve widgets,
 * sets up the wrap content and places the widgets. UpdateTradePart maps a widget and its row to an
 * entry, both during that placement and as the wrap content's callback. Each entry carries a
 * reference to this popup, and SetTipsOpenWindowLock and IsLockedTipsWindow keep a lock flag that
 * also toggles the tutorial background.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupGimmickIcon : UIWindow
{
	private const int GIMMICK_LIST_ROW = 4;
	private const int GIMMICK_LIST_COLUMN = 3;
	private const int GIMMICK_LIST_WIDGET_WIDTH = 180;
	private const int GIMMICK_LIST_WIDGET_HEIGHT = 195;
	/// <summary>
	/// 4 × 3 - 3 × 2 = 6, so the scroll bar is shown only when there are more than six entries.
	/// </summary>
	private const int GIMMICK_LIST_UNSCROLLABLE_COUNT = GIMMICK_LIST_ROW * GIMMICK_LIST_COLUMN - GIMMICK_LIST_COLUMN * 2;
	
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_subtitleLabel;
	[SerializeField]
	private GameObject m_forceOpenWidgetPrefab;
	
	[SerializeField]
	private UIScrollView m_scrollView;
	
	[SerializeField]
	private UIPanel m_scrollbarPanel;
	
	[SerializeField]
	private UIWrapContent m_wrapContent;
	
	[SerializeField]
	private GameObject m_tutorialBG = null;

	[SerializeField]
	private GameObject m_gimmickHelpBanner;
	
	private List<Dictionary<string, object>> m_gimmickWidgetParamList = new List<Dictionary<string, object>>();
	
	/// <summary>
	/// Tracks the tutorial background's state; SetTipsOpenWindowLock changes the two together.
	/// </summary>
	private bool m_tipsOpenLock = false;
	
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		
		m_tipsOpenLock = false;
		
		m_enemySkillList = UIUtil.GetData<List<int>>(data, "EnemySkillList");
		
		SetupParamList();
		
		SetupUI();
	}
	
	private void SetupParamList()
	{
		List<TipsTable.TipsData> gimmickList = MasterDataAssets.GetTipsList((int)GameDefine._TIPS_TYPE.TIPS_TYPE_GIMMICK, 0, 0, false);
		
		for(int i = 0; i < gimmickList.Count; ++i)
		{
			Dictionary<string, object> widgetParam = new Dictionary<string, object>();
			widgetParam.Add("PopupGimmickIcon", this);
			widgetParam.Add("gimmickName", gimmickList[i].Description);
			widgetParam.Add("iconId", gimmickList[i].IconId);
			widgetParam.Add("tipsId", gimmickList[i].TipsId);
			// Without a skill list no "useFlash" key is added; with one, the key is true for tips
			// whose skill type the list contains.
			if(m_enemySkillList != null)
			{
				widgetParam.Add("useFlash", m_enemySkillList.Contains(gimmickList[i].SkillType));
			}
			m_gimmickWidgetParamList.Add(widgetParam);
		}
	}
	
	private void SetupUI()
	{
		UIUtil.SetText(m_titleLabel.gameObject, UIManager.LocalizeTitleKey("GIMMICK_HINT"));
		UIUtil.SetText(m_subtitleLabel.gameObject, UIManager.LocalizeKey("GIMMICK_HINT"));

		SetPanelDepthByParent(m_scrollView.panel, 1);
		SetPanelDepthByParent(m_scrollbarPanel, 2);
		
		if( m_tutorialBG != null )
		{
			SetPanelDepthByParent(m_tutorialBG.GetComponent<UIPanel>(), 3);
			UIUtil.SetActive(m_tutorialBG, false );
		}

		// 先に子を全て削除
		for ( int i = m_wrapContent.transform.childCount-1; i >= 0; --i) {
			Transform childTrans = m_wrapContent.transform.GetChild(i);
			// Detaching first removes the child from the wrap content at once, because Destroy
			// takes effect only at the end of the frame.
			childTrans.parent = null;
			GameObject.Destroy(childTrans.gameObject);
		}

		// Holds the widgets made below so they can be placed after the wrap content is set up.
		List<ListpartGimmickIcon> m_forceOpenWidgetList = new List<ListpartGimmickIcon>();
		m_forceOpenWidgetList.Clear();
		
		//先に子を作ってからWrapContent初期化
		int createMaxDisplayWidgets = GIMMICK_LIST_ROW * GIMMICK_LIST_COLUMN;
		// At most twelve widgets are made, four rows of three, and ListIndex records each one's
		// slot in the grid.
		for(int i = 0; i < m_gimmickWidgetParamList.Count && i < createMaxDisplayWidgets; ++i)
		{
			GameObject forceOpenWidget = UnityEngine.Object.Instantiate(m_forceOpenWidgetPrefab);
			
			UIUtil.SetParent(forceOpenWidget.transform, m_wrapContent.transform);
			ListpartGimmickIcon component = forceOpenWidget.GetComponent<ListpartGimmickIcon>();
			component.ListIndex = i;
			
			m_forceOpenWidgetList.Add(component);
		}
		
		// 195 - 130 = 65 is the step per row that the wrap content uses.
		m_wrapContent.itemSize = GIMMICK_LIST_WIDGET_HEIGHT - 130; // ウィジェット下部の余白を完全になくす
		
		m_wrapContent.ResetFirstTime();
		m_wrapContent.onInitializeItem = UpdateTradePart;
		// For 10 entries minIndex is -9.
		m_wrapContent.minIndex = -(m_gimmickWidgetParamList.Count - 1);
		m_wrapContent.InitialSetup();
		
		
		//スクロール条件
		if ( m_gimmickWidgetParamList.Count > GIMMICK_LIST_UNSCROLLABLE_COUNT )
		{
			m_wrapContent.m_scrollBar.gameObject.SetActive(true);
			m_wrapContent.m_scrollThumb.gameObject.SetActive(true);
		}
		else
		{
			m_wrapContent.m_scrollBar.gameObject.SetActive(false);
			m_wrapContent.m_scrollThumb.gameObject.SetActive(false);
		}
		
		//最後に位置調整
		for(int i = 0; i < m_forceOpenWidgetList.Count; ++i)
		{
			// Columns 0, 1 and 2 give x values of -180, 0 and 180, and row r gives y = -195 × r.
			// For i = 4 that is x = 0 and y = -195, and the row start passed on is 3.
			float x = (i % GIMMICK_LIST_COLUMN - 1) * GIMMICK_LIST_WIDGET_WIDTH;
			float y = (i / GIMMICK_LIST_COLUMN) * -GIMMICK_LIST_WIDGET_HEIGHT;
			m_forceOpenWidgetList[i].transform.localPosition = new Vector3(x, y, 0);
			UpdateTradePart(m_forceOpenWidgetList[i].gameObject, i, (i / GIMMICK_LIST_COLUMN) * GIMMICK_LIST_COLUMN);
		}
		
		//ScrollViewリセット
		m_scrollView.ResetPosition();
		
		// 細かいパネル位置補正
		Util.SetLocalY(m_wrapContent.transform, m_wrapContent.transform.localPosition.y + m_scrollView.transform.localPosition.y);
		
		m_scrollView.ResetPosition();

		// 広告バナー
		Texture bannerTexture = null;
		bannerTexture = AssetManager.LoadGameObject( "Images/EventBanners/Bnr_gimmick_hint", "Bnr_gimmick_hint", typeof( UnityEngine.Texture )) as Texture;
		m_gimmickHelpBanner.GetComponent<UITexture>().mainTexture = bannerTexture;
		// The banner texture is set on the UITexture directly and also passed to
		// UIUtil.UITexture_SetTexture.
		UIUtil.UITexture_SetTexture( m_gimmickHelpBanner, bannerTexture );

	}
	
	public void UpdateTradePart(GameObject gobj, int index, int row)
	{
		ListpartGimmickIcon component = gobj.GetComponent<ListpartGimmickIcon>();
		// The index argument is replaced by the widget's ListIndex, and only its column, ListIndex
		// % 3, is used.
		index = component.ListIndex;
		
		// The entry is the row start plus the column, with the row's sign dropped; row 3 and
		// ListIndex 4 give 3 + 1 = 4.
		int realIndex = (row < 0 ? -row : row) + index % GIMMICK_LIST_COLUMN;
		realIndex = (realIndex < 0 ? -realIndex : realIndex);
		
		if( realIndex >= 0 && realIndex < m_gimmickWidgetParamList.Count )
		{
			gobj.SetActive(true);
			Dictionary<string, object> param = m_gimmickWidgetParamList[realIndex];

			if(component != null)
			{
				component.Initialize( param, null );
			} 
		}
		else
		{
			// Slots past the last entry, such as the unused end of the final row, are hidden.
			gobj.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// TIPSの開閉できる状態かの設定
	/// </summary>
	/// <param name="_lock"></param>
	public void SetTipsOpenWindowLock(bool _lock)
	{
		// Setting the same value again does nothing.
		if( m_tipsOpenLock == _lock ) {
			return;
		}
		m_tipsOpenLock = _lock;
		
		UIUtil.SetActive(m_tutorialBG, _lock );
	}
	
	/// <summary>
	/// TIPSを開閉できるかを取得
	/// </summary>
	/// <returns></returns>
	public bool IsLockedTipsWindow()
	{
		return m_tipsOpenLock;
	}
	
	private List<int> m_enemySkillList;
}
