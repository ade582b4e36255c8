/*
 * Shows the championship history sub screen: at initialization it shows the decoration that
 * matches today's round for the user's league level. After the enter animation it fills a scroll
 * view once with localized summary rows built from TopInfo.UserInfo. Each row is a dictionary of
 * Title and Count display strings, made by the CreateParamDic overloads, which localize a title
 * key and a format key and pass the number through FormatCount. Two buttons open the tournament
 * history and battle history modals. Both buttons share the screen's IsButtonPressed flag, which
 * is set before a modal opens and cleared in its close callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChampionshipSubScreenHistory : ChampionshipSubScreenBase
{
	/// <summary>
	/// Decoration objects per league level; SetupDecoration compares each entry's index with the
	/// integer value of today's round type.
	/// </summary>
	[SerializeField] private List<GameObject> DecorationListRookie = null;
	[SerializeField] private List<GameObject> DecorationListVeteran = null;
	[SerializeField] private ScrollViewSystem ViewSystem = null;
	/// <summary>
	/// Set once the scroll view has been filled, so later enter animations do not rebuild it.
	/// </summary>
	private bool HasScrollView = false;

	// ------------------------------------------------------------
	// private
	// ------------------------------------------------------------
	private List<GameObject> DecorationList	{
		get {
			// Reading this property has a side effect: it hides every object in the other league's
			// list before returning the current league's list. For any other league level it
			// returns null and hides nothing.
			switch (masterDataManager.Instance.userDataInfo.LeagueLevelType) {
			case PvPInfomation.LeagueLevelType.ROOKIE:
				for (int i = 0; i < DecorationListVeteran.Count; i++)	{
					UIUtil.SetActive(DecorationListVeteran[i], false);
				}
				return DecorationListRookie;
			case PvPInfomation.LeagueLevelType.VETERAN:
				for (int i = 0; i < DecorationListRookie.Count; i++)	{
					UIUtil.SetActive(DecorationListRookie[i], false);
				}
				return DecorationListVeteran;
			default:
				return null;
			}
		}
	}

	// ------------------------------------------------------------
	// override
	// ------------------------------------------------------------
	public override ScreenChampionship.SubScreen SubScreen { get { return ScreenChampionship.SubScreen.HISTORY; } }

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void InitializeSubScreen(Dictionary<string, object> param) {
		// Decorations are set before InitializeFinish; the scroll view is filled later, from
		// AfterEnter.
		Setup();
		InitializeFinish();
	}

	/// <summary>
	/// Setup
	/// </summary>
	private void Setup() {
		SetupDecoration();
	}

	/// <summary>
	/// Setup装飾
	/// </summary>
	private void SetupDecoration() {
		// Each read of DecorationList re-runs its hiding loop, but it returns the same list on
		// every read within one call.
		if (DecorationList == null) {
			return;
		}
		if (TodaySchedule == null) {
			return;
		}
		for (int i = 0; i < DecorationList.Count; i++) {
			if (DecorationList[i] == null) {
				continue;
			}
			// Only the entry whose index equals the round type's integer value is shown. For
			// example, a round value of 2 shows entry 2 and hides all the others; a value past the
			// end of the list leaves every entry hidden.
			DecorationList[i].SetActive((int)TodaySchedule.RoundType == i);
		}
	}

	// ------------------------------------------------------------
	// scroll view
	// ------------------------------------------------------------
	/// <summary>
	/// スクロールビューの初期化
	/// </summary>
	private void SetupScrollView()
	{
		// 表示していないなら処理しない
		if (!gameObject.activeSelf) {
			return;
		}
		// データがないなら処理しない
		if (ViewSystem == null) {
			return;
		}
		if (TopInfo == null) {
			return;
		}
		// すでに初期化が完了しているので処理しない
		if (HasScrollView) {
			return;
		}
		// The flag is raised before Init, so the view is not built again on the next enter even if
		// a later step stops partway.
		HasScrollView = true;
		// 初期化
		ViewSystem.Init();
		// 深度の設定
		if(ViewSystem.ScrollView != null) {
			// Depth is set relative to the parent panel with an offset of 1, for both the scroll
			// panel and the bar container.
			m_Screen.UI.SetPanelDepthByParent(ViewSystem.ScrollView.panel, 1);
			m_Screen.UI.SetPanelDepthByParent(ViewSystem.BarContainerPanel, 1);
		}

		// Rows come in this order: entry counts, top counts, ranks, best points, then average
		// coins bet and gained. The rank rows and the average rows pass "-" so that a value of 0
		// is shown as a dash.
		var list = new List<Dictionary<string, object>>() {
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_01", "RANKING_DISP_STRAIGHT_WINS", TopInfo.UserInfo.TotalEntryCount),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_02", "RANKING_DISP_STRAIGHT_WINS", TopInfo.UserInfo.Final.EntryCount),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_03", "RANKING_DISP_STRAIGHT_WINS", TopInfo.UserInfo.Semifinal.EntryCount),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_04", "RANKING_DISP_STRAIGHT_WINS", TopInfo.UserInfo.Qualifying.EntryCount),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_05", "RANKING_DISP_STRAIGHT_WINS", TopInfo.UserInfo.Final.TopCount),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_06", "RANKING_DISP_STRAIGHT_WINS", TopInfo.UserInfo.Semifinal.TopCount),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_07", "RANKING_DISP_STRAIGHT_WINS", TopInfo.UserInfo.Qualifying.TopCount),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_08", "RANKING_UNIT", TopInfo.UserInfo.Final.BestRank, "-"),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_09", "RANKING_UNIT", TopInfo.UserInfo.Semifinal.AverageRank, "-"),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_10", "RANKING_UNIT", TopInfo.UserInfo.Qualifying.AverageRank, "-"),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_11", "CHAMPIONSHIP_WEEKLY_COIN_NUM", TopInfo.UserInfo.Final.BestPt),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_12", "CHAMPIONSHIP_WEEKLY_COIN_NUM", TopInfo.UserInfo.Semifinal.BestPt),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_13", "CHAMPIONSHIP_WEEKLY_COIN_NUM", TopInfo.UserInfo.Qualifying.BestPt),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_14", "CHAMPIONSHIP_WEEKLY_COIN_NUM", TopInfo.UserInfo.AverageBetCoinNum , "-"),
			CreateParamDic("CHAMPIONSHIP_HISTORY_TEXT_15", "CHAMPIONSHIP_WEEKLY_COIN_NUM", TopInfo.UserInfo.AverageGetCoinNum, "-"),
		};
		ViewSystem.SetData("ListPartChampionshipSummary", list, null, true);
	}

	/// <summary>
	/// Dict生成
	/// </summary>
	private Dictionary<string, object> CreateParamDic(string title, string count) {
		// Both values are already final display strings, so the list items only need to show them.
		var dic = new Dictionary<string, object>();
		dic.Add("Title", title);
		dic.Add("Count", count);
		return dic;
	}

	/// <summary>
	/// Dict生成(詳細は「回」)
	/// </summary>
	private Dictionary<string, object> CreateParamDic(string titleKey, string formatKey, int num, string zeroString = null) {
		// The localized format text receives the formatted number as its {0} argument in
		// FormatCount.
		string title = UIManager.LocalizeKey(titleKey);
		string count = FormatCount(UIManager.LocalizeKey(formatKey), num, zeroString);
		return CreateParamDic(title, count);
	}

	/// <summary>
	/// 回数を文字列形式に変換する
	/// </summary>
	/// <param name="format">変換に使用するフォーマット</param>
	/// <param name="num">変換数値</param>
	/// <param name="zeroString">変換数値が0である場合に、出力したい文字列</param>
	private string FormatCount(string format, int num, string zeroString = null) {
		// When zeroString is given and num is 0, zeroString takes the place of the number. For
		// example, with a format of "{0} times", num 0 and zeroString "-", the result is "-
		// times"; otherwise the number's ToString text is inserted.
		string count_text = UIUtil.Format("{0:n0}", zeroString != null && num == 0 ? zeroString : num.ToString());
		string text = UIUtil.Format(format, count_text);
		return text;
	}


	/// <summary>
	/// Dict生成(詳細は「回」)
	/// </summary>
	private Dictionary<string, object> CreateParamDic(string titleKey, string formatKey, float num, string zeroString = null) {
		// Same as the int overload; this one is chosen when the UserInfo value is a float.
		string title = UIManager.LocalizeKey(titleKey);
		string count = FormatCount(UIManager.LocalizeKey(formatKey), num, zeroString);
		return CreateParamDic(title, count);
	}

	/// <summary>
	/// 回数を文字列形式に変換する
	/// </summary>
	private string FormatCount(string format, float num, string zeroString = null) {
		// When num is 0 and any non-null zeroString is passed, this shows a dash. Nonzero values
		// use float ToString, so any fraction is kept.
		string count_text = UIUtil.Format("{0:n0}", zeroString != null && num == 0.0 ? "-" : num.ToString());
		string text = UIUtil.Format(format, count_text);
		return text;
	}

	// ------------------------------------------------------------
	// event
	// ------------------------------------------------------------
	/// <summary>
	/// トーナメント履歴ボタン
	/// </summary>
	public void OnTapTournamentHistory() {
		// The shared flag blocks a second tap while a modal is opening or open, and every early
		// return below clears it again.
		if (m_Screen.IsButtonPressed) {
			return;
		}
		m_Screen.IsButtonPressed = true;

		// イベントデータ取得
		EventListItem cei = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP);
		if (cei == null) {
			m_Screen.IsButtonPressed = false;
			return;
		}
		// イベント型番取得
		int typeCnt = cei.typeCnt;
		// A negative typeCnt counts as a failed lookup, so the flag is released to keep the
		// buttons working.
		if (typeCnt < 0) {
			Debug.LogError("get typecnt from eventList fail...");
			m_Screen.IsButtonPressed = false;
			return;
		}

		// 参加履歴モーダルを出す
		var dic = new Dictionary<string, object>();
		dic.Add("viewType", ModalChampionshipTournamentHistory.HistoryViewType.TOURNAMENT);
		dic.Add("typeCnt", typeCnt);
		// The flag is cleared only in the close callback, so other buttons stay locked while the
		// modal is open.
		UIManager.ShowModal("ModalChampionshipTournamentHistory", dic, (x)=>{
			m_Screen.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// 対戦履歴ボタン
	/// </summary>
	public void OnTapRecentHistory() {
		if (m_Screen.IsButtonPressed) {
			return;
		}
		m_Screen.IsButtonPressed = true;

		// 対戦記録モーダルを出す
		UIManager.ShowModal("ModalChampionshipBattleHistory", null, (x) => {
			m_Screen.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// 入場演出終了時のコールバック
	/// </summary>
	protected override void AfterEnter() {
		// The scroll view is filled after the enter animation, and SetupScrollView skips the work
		// when the object is inactive or the view is already filled.
		SetupScrollView();
	}

	/// <summary>
	/// 入場演出終了
	/// </summary>
	public override void EnterAnimationEnd() {
		// Only forwards to the base class.
		base.EnterAnimationEnd();
	}

	/// <summary>
	/// 退場演出終了
	/// </summary>
	public override void LeaveAnimationEnd() {
		// Only forwards to the base class.
		base.LeaveAnimationEnd();
	}
}
