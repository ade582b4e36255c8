/*
 * Reads the user's championship entry status from JSON, filling missing counts with fixed
 * defaults, and maps the numeric status onto Status. IsBeforeCutoff and CanEntry compare that
 * number directly, so their answers depend on the numeric order of the Status members.
 */
using System;

public class ChampionshipMatchStatus
{
	public ChampionshipMatchStatus(JSONObject json)
	{
		this.TypeCnt = json.GetInt("typeCnt" , 0);
		this.SegmentId = json.GetString( "segmentId");
		this.SubSegmentId = json.GetString( "subSegmentId");
		this.MatchEntryId = json.GetString( "championshipMatchEntryId");
		this.GroupId = json.GetString( "groupId"); ;
		this.BattleCount = json.GetInt( "battleCnt", 0);
		// Missing fields default to 10 points, 10 default points, 2 for maxBetNum and 10 stamina.
		this.Point = json.GetInt( "winPt", 10);
		this.DefaultPoint = json.GetInt( "defaultPt", 10);
		this.MaxBet = json.GetInt( "maxBetNum", 2);
		this.BaseStamina = json.GetInt( "baseStamina", 10);
		this.RemainSec = json.GetInt( "remainSec" , 0);
		this.MessageTitle = json.GetString( "msgTitle" ,string.Empty);
		this.MessageText = json.GetString( "msgText" , string.Empty);
		// The number is cast without checking, so an unknown value becomes an unnamed
		// NextActionType value.
		this.NextAction = (NextActionType)json.GetInt( "nextActionType", 0);
		this.HasResult = json.GetInt( "sendResultFlg", 0) > 0;
		// ステータス
		var statusNum = json.GetInt( "status" , 0);
		// The loop assigns only a matching member; an unmatched number leaves NowStatus at 0,
		// which IsBeforeCutoff and CanEntry both treat as true.
		foreach( Status status in Enum.GetValues(typeof(Status))){
			if( statusNum == (int)status ){ NowStatus = status; }
		}
	}

	/// <summary>
	/// サーバーから送られてくる次のアクション
	/// </summary>
	public enum NextActionType
	{
		NONE, 
		GO_TO_TOP, 
	}

	/// <summary>
	/// サーバーから送られてくるステータス。
	/// </summary>
	public enum Status
	{
		// エントリー可能
		OK_NO_WIN = 1,			// 未勝利
		OK_ENTRIED = 2,			// エントリー済み

		OK_PASSED_CUT_BACK = 3,	// エントリー済み（締め切り後）

		OK_RESULT_NOT_CONFIRM = 4,// 対戦結果未確認
		
		OK_RESULT_CONFIRMED = 9,	//< 対戦結果確認済み

		// エントリー不可
		NG_ARENA_CLASS_RANK = 10,	// 昇格戦をしていない

		NG_ENTRY_NOT_OPEN = 11,	// エントリー期間外

		NG_PRE_CONDITION = 12,	// プレイヤー条件を満たしていない

		NG_SEED_USER = 13,		// シード

		NG_WAIT_RESULT = 14,	// 主催者による集計中

		NG_ALREADY_FAILED = 15,	// 敗北済み

		NG_CUT_BACK = 16,		// 締め切り

		NG_DUPLICATE_SUB_SEGMENT = 98,	// 二重同時エントリー

		//** システム

		NG_SYSTEM_NOT_OPEN = 99,// システム

	}

	/// <summary>
	/// サーバーから配布されているトーナメント種別タイプ
	/// </summary>
	public int TypeCnt { get; private set; } // トーナメント種別
	public string SegmentId { get; private set; } // セグメントID
	public string SubSegmentId { get; private set; } // サブセグメントID
	public string MatchEntryId { get; private set; } // 大会戦績管理にかかわるユーザ固有の一意なID
	public string GroupId { get; private set; } // グループID
	public int BattleCount { get; private set; } // 対戦回数
	public int Point { get; private set; } // ポイント
	public int DefaultPoint { get; private set; } // デフォルトのポイント数
	public int MaxBet { get; private set; } // 最大賭け人数
	public int BaseStamina { get; private set; } // 必要スタミナ数
	public int RemainSec { get; private set; } // 締切までの残り秒
	/// <summary>
	/// Unlike the other properties it has a public setter, so callers can change the status without
	/// a new response.
	/// </summary>
	public Status NowStatus { get; set; } // ステータス
	public string MessageTitle { get; private set; } // 締切中時のメッセージタイトル
	public string MessageText { get; private set; } // 締切中時のメッセージ本文
	public NextActionType NextAction { get; private set; } // 次のアクションの種類
	public bool HasResult { get; private set; } // リザルトがあるかどうか(sendResultFlg)

	/// <summary>
	/// 締切前かどうか
	/// </summary>
	public bool IsBeforeCutoff
	{
		get
		{
			// Among the named members, only OK_NO_WIN (1) and OK_ENTRIED (2) are below 3.
			return (int)NowStatus < 3;
		}
	}


	/// <summary>
	/// エントリー可能なユーザかどうか
	/// </summary>
	public bool CanEntry
	{
		get
		{
			// Adds OK_PASSED_CUT_BACK (3) to the entry-capable statuses, so an entered user still
			// counts after the cut-back; every NG status is 10 or above.
			return (int)NowStatus <= 3;
		}
	}

	public ChampionshipMatchStatus ShallowCopy(){
		return (ChampionshipMatchStatus)this.MemberwiseClone();
	}
}
