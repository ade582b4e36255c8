/*
 * Shows one championship history entry. Initialize reads the summary under "hist" and the
 * per-session list under "histInfo" from the data dictionary. InitPrizeWinner then picks which
 * table container to use, and initUI fills the labels and the round-type icon and adds one detail
 * widget per list item under that container. InitPrizeWinner must run first, because initUI
 * parents the detail widgets to m_tableObj. Each detail widget receives this instance as "parent"
 * and checks IsLock, calling Lock and UnLock around opening its ranking modal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WidgetChampionshipTournamentHistory : UICommonWidget
{
	[SerializeField]
	private List<GameObject> m_tableObjList;

	[SerializeField]
	private GameObject m_RankingButton;

	[SerializeField]
	private UILabel m_MainTitle;

	[SerializeField]
	private UILabel m_LeagueLabel;
	
	[SerializeField]
	private UILabel m_DateLabel;
	
	[SerializeField]
	private UITexture m_MonsterTexture;
	
	[SerializeField]
	private GameObject m_MonsterIconObj;
	
	[SerializeField]
	private GameObject m_AttributeIconObj;
	
	[SerializeField]
	private UISprite m_AttributeSprite;
	
	[SerializeField]
	private GameObject m_WorldIconObj;


	/// <summary>
	/// Container the detail widgets are parented under. InitPrizeWinner chooses it, and it is left
	/// unassigned when m_histInfo is null.
	/// </summary>
	private GameObject m_tableObj;
	
	private ChampionshipTournamentHistoryInfo	m_histInfo;
	
	private List<ChampionshipTournamentHistoryDetailInfo>		m_histDetailInfoList;


	/// <summary>
	/// Set by a detail widget while its ranking modal is open; every detail widget checks it before
	/// opening another.
	/// </summary>
	public bool IsLock { get; private set; }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		m_histInfo= UIUtil.GetData <ChampionshipTournamentHistoryInfo>(data, "hist", null);
		m_histDetailInfoList = UIUtil.GetData <List<ChampionshipTournamentHistoryDetailInfo>>(data, "histInfo", null);

		InitPrizeWinner();
		initUI();
	}

	private void InitPrizeWinner()
	{
		if (m_histInfo == null)
		{
			return;
		}
		// Without the "isUseWinnerList" flag, the first table is always used and the ranking
		// button is hidden, whatever the round type.
		bool usePrizeWinner = UIUtil.GetData<bool>(m_data, "isUseWinnerList", false);
		if (!usePrizeWinner)
		{
			m_tableObj = m_tableObjList[0]; // 初期化処理で対応
			UIUtil.SetActive (m_RankingButton, false);
			return;
		}
		// Activates only the table whose index equals RoundType and hides the rest; the ranking
		// button shows for every round index except 0. Example: RoundType 2 activates table 2 and
		// shows the button. If RoundType is outside the list, every table is hidden and m_tableObj
		// is not assigned.
		for (int idx = 0; idx < m_tableObjList.Count; idx++)
		{
			if (UIUtil.SetActive (m_tableObjList[idx], idx == m_histInfo.RoundType) && idx == m_histInfo.RoundType)
			{
				m_tableObj = m_tableObjList[idx];
				UIUtil.SetActive (m_RankingButton, (idx != 0));
			}
		}
	}
	
	private void initUI()
	{
		if (m_histInfo == null)
		{
			return;
		}
		
		//タイトル
		m_MainTitle.text = m_histInfo.Name;
		
		//日付
		m_DateLabel.text = m_histInfo.Date.ToString("M/d");
		
		//リーグ名
		m_LeagueLabel.text = m_histInfo.LeagueName;
		
		// Only FINAL, SEMIFINALS and QUALIFYING change the icons; other round types leave them as
		// they were. ExValue is read as an attribute value for SEMIFINALS and passed to
		// SetMonsterIconTexture for QUALIFYING.
		switch( m_histInfo.RoundType )
		{
		case (int)PvPInfomation.RoundType.FINAL:
			UIUtil.SetActive(m_MonsterIconObj,false);
			UIUtil.SetActive(m_AttributeIconObj,false);
			UIUtil.SetActive(m_WorldIconObj,true);
			break;
		case (int)PvPInfomation.RoundType.SEMIFINALS:
			UIUtil.SetActive(m_WorldIconObj,false);
			UIUtil.SetActive(m_MonsterIconObj,false);
			// An ExValue at or above the number of attribute names leaves the attribute icon
			// hidden rather than casting an undefined value.
			if(m_histInfo.ExValue >= Enum.GetNames(typeof(MonsterManager.MONSTER_ATTRIBUTE)).Length) break;
			UIUtil.SetActive(m_AttributeIconObj,true);
			if(UIUtil.SetActive(m_AttributeSprite,true))
			{
				MonsterManager.SetAttributeSprite( (MonsterManager.MONSTER_ATTRIBUTE)m_histInfo.ExValue, m_AttributeSprite);
			}
			break;
		case (int)PvPInfomation.RoundType.QUALIFYING:
			UIUtil.SetActive(m_MonsterIconObj,true);
			UIUtil.SetActive(m_AttributeIconObj,false);
			UIUtil.SetActive(m_WorldIconObj,false);
			if(UIUtil.SetActive(m_MonsterTexture,true))
			{
				MonsterManager.SetMonsterIconTexture(m_histInfo.ExValue, m_MonsterTexture);
			}
			break;
		}

		// With no detail entries, no rows are added, but the header fields above are still filled.
		if( m_histDetailInfoList == null || m_histDetailInfoList.Count == 0 )
		{
			return;
		}

		int histInfoListCount = m_histDetailInfoList.Count;
		for( int idx = 0; idx < histInfoListCount; ++idx )
		{
			Dictionary<string, object>	data = new Dictionary<string, object>();
			data.Add("histDetail", m_histDetailInfoList[idx]);
			data.Add("parent", this);
			
			// Each detail widget gets its entry plus this widget as "parent", so it can use the
			// shared lock.
			GameObject widgetObj = UIManager.LoadCommonWidget("WidgetChampionshipTournamentHistoryDetail", data).gameObject;
			NGUITools.AddChildWithoutInstantiate(m_tableObj, widgetObj);
		}
	}
	
	public void Lock()
	{
		IsLock = true;
	}
	
	public void UnLock()
	{
		IsLock = false;
	}


	/// <summary>
	/// The modal gets the round type under "league_type", so the same RoundType index that chose
	/// the table also selects the ranking league.
	/// </summary>
	public void OnTapRankingButton()
	{
		Dictionary<string, object>	data = new Dictionary<string, object>();
		data.Add("league_type", m_histInfo.RoundType);
		data.Add("LeagueName", m_histInfo.Name);
		data.Add("segmentId", m_histInfo.SegmentID);
		data.Add("RankingList", ModalChampionshipBlockRanking.RankingType.RankingList);
		UIManager.ShowModal("ModalChampionshipBlockRanking", data);
	}
}
