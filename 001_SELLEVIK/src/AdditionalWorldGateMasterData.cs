/// <summary>
/// 特殊冒険 ゲート情報基底クラス
/// </summary>
public abstract class AdditionalWorldGateInfo
{
	/// <summary>
	/// Every field keeps its zero default when json is null, so such a gate reports closed, not
	/// new, not cleared and, because CloseTime stays 0, not valid.
	/// </summary>
	public AdditionalWorldGateInfo(JSONObject json)
	{
		if(json == null)
		{
			return;
		}

		// Status is a bit set read through the flags below; for example 0x5 makes IsOpen and
		// IsCleared true and IsNew false.
		Status = json.GetInt("status", 0);
		_stageId = json.GetInt("gateStageId", 0);
		_requiredRank = json.GetInt("playableUserLevel", 0);
		_nowLayerId = json.GetInt("nowLayerId", 0);
		EventId = json.GetInt("eventId", 0);
		CloseTime = json.GetInt("closeTime", 0);
	}

	/// <summary>
	/// Flags are tested with a non-zero AND, so several may be set at once.
	/// </summary>
	private enum GateStatus
	{
		None = 0x0000,
		Open = 0x0001, // 開放されているか
		New = 0x0002, // 新規開放か
		Cleared = 0x0004, // 最終レイヤをクリア済か
	}

	public abstract AdditionalWorldUtil.EventType EventType { get; }
	private int Status { get; set; }
	public bool IsOpen { get { return (Status & (int)GateStatus.Open) > 0; } }
	public bool IsNew { get { return (Status & (int)GateStatus.New) > 0; } }
	public bool IsCleared { get { return (Status & (int)GateStatus.Cleared) > 0; } }
	/// <summary>
	/// 期間が有効か
	/// </summary>
	public bool IsValid
	{
		get
		{
			// The period is open only while the current master-data time, cast to int, is strictly
			// before CloseTime; with now 1000 and CloseTime 1000 the gate is already invalid.
			var now = (int)masterDataManager.Instance.NowTime;
			return now < CloseTime;
		}
	}

	private int _stageId = 0;
	public int StageId { get { return _stageId; } }

	private int _requiredRank = 0;
	public int RequiredRank { get { return _requiredRank; } }

	private int _nowLayerId = 0;
	public int NowLayerId { get { return _nowLayerId; } }

	public int EventId { get; private set; }
	public int CloseTime { get; private set; }
}

/// <summary>
/// コラボ特殊冒険 ゲート情報クラス
/// </summary>
public class CollaboGateInfo : AdditionalWorldGateInfo
{
	public CollaboGateInfo(JSONObject json)
		: base(json)
	{
		BalloonId = json.GetInt("balloonId", 0);
		CoinItemId = json.GetInt("coinItemId", 0);
		ExchangeType = json.GetInt("exchangeType", 0);
		// Unlike the other keys, a missing gateImage falls back to 1 rather than 0.
		GateImage = json.GetInt("gateImage", 1);
	}
	public override AdditionalWorldUtil.EventType EventType { get { return AdditionalWorldUtil.EventType.Collabo; } }

	/// <summary>
	/// ガチャ挑戦で発生するバルーン情報ID
	/// なければ0
	/// </summary>
	public int BalloonId { get; private set; }

	/// <summary>
	/// 交換で使用するアイテムID
	/// </summary>
	public int CoinItemId { get; private set; }

	/// <summary>
	/// 交換タイプ
	/// </summary>
	public int ExchangeType { get; private set; }

	/// <summary>
	/// ゲート背景画像ID
	/// </summary>
	public int GateImage { get; private set; }
}
