/*
 * Fills one row of a championship history table from the "histDetail" entry: the session time
 * range, ranking, points, and battle, win and loss counts. The "parent" history widget supplies a
 * shared lock. OnTapRakning sets it, and the ranking modal's close callback clears it, so taps on
 * any row are ignored while that modal is open. The ranking button appears only when the entry's
 * GroundID is non-empty and not "1", and the same test gates opening the modal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WidgetChampionshipTournamentHistoryDetail : UICommonWidget
{
	[SerializeField]
	private UILabel			m_titleLabel;
	
	[SerializeField]
	private UILabel			m_overallResltLabel;
	
	[SerializeField]
	private UILabel			m_winPointLabel;
	
	[SerializeField]
	private UILabel			m_battleCountLabel;
	
	[SerializeField]
	private UILabel			m_winCountLabel;
	
	[SerializeField]
	private UILabel			m_loseCountLabel;

	[SerializeField]
	private GameObject		m_RankingButton;
	
	private ChampionshipTournamentHistoryDetailInfo	m_histDetail;
	private UIWidget		m_widget;
	private WidgetChampionshipTournamentHistory m_parentWidget;
	
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_widget = gameObject.GetComponent<UIWidget>();
		
		m_histDetail = UIUtil.GetData<ChampionshipTournamentHistoryDetailInfo>(data, "histDetail", null);
		m_parentWidget = UIUtil.GetData <WidgetChampionshipTournamentHistory>(data, "parent", null);
		initUI();
	}
	private void initUI()
	{
		// Without either value nothing is filled, so the labels keep whatever text they already
		// had.
		if (m_histDetail == null || m_parentWidget == null)
		{
			return;
		}
		
		// Start and end are Unix timestamps shown as local 24-hour HH:mm and joined by the
		// localized FROM_TO pattern, e.g. 19:00〜20:00 with the default pattern.
		string start = GlobalTime.GetLocalDateFromUnixTimestamp(m_histDetail.StartTime).ToString("HH:mm");
		string end   = GlobalTime.GetLocalDateFromUnixTimestamp(m_histDetail.EndTime).ToString("HH:mm");
		
		string timeStr = UIManager.LocalizeKey("FROM_TO", "{0}〜{1}");
		timeStr = UIUtil.Format(timeStr, start,end);
		
		//日時
		m_titleLabel.text = timeStr;
		
		//達成率(順位
		m_overallResltLabel.text = m_histDetail.Ranking.ToString();
		
		//獲得ポイント
		m_winPointLabel.text = m_histDetail.WinPoint.ToString();
		
		//総試合数
		m_battleCountLabel.text = m_histDetail.BattleCount.ToString() + UIManager.LocalizeKey("NUM_COUNTER", "回");
		
		//勝利数
		m_winCountLabel.text = m_histDetail.WinCount.ToString() + UIManager.LocalizeKey("NUM_COUNTER", "回");
		
		//敗北数
		m_loseCountLabel.text = m_histDetail.LoseCount.ToString() + UIManager.LocalizeKey("NUM_COUNTER", "回");
		
		//ランキングボタン
		if( string.IsNullOrEmpty(m_histDetail.GroundID) == false &&
		   m_histDetail.GroundID.Equals("1") == false )
		{
			UIUtil.SetActive(m_RankingButton, true);
		}
		else
		{
			UIUtil.SetActive(m_RankingButton, false);
		}
	}
	
	//============================================================
	// UI-Event
	//============================================================
	public void OnTapRakning()
	{
		// Ignores the tap while any row under the same parent holds the lock.
		if (m_parentWidget.IsLock)
		{
			return;
		}
		// The lock is released only in the close callback of the modal opened below.
		m_parentWidget.Lock();
		
		if( string.IsNullOrEmpty(m_histDetail.GroundID) == false &&
		   m_histDetail.GroundID.Equals("1") == false )
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			// The modal is keyed by the GroundID string under "GroupId".
			data.Add("GroupId", m_histDetail.GroundID);
			UIManager.ShowModal("ModalChampionshipRanking", data, (d) => { m_parentWidget.UnLock();} );

		}
	}
}
