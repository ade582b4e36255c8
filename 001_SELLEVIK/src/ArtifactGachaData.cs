/*
 * Parses one artifact gacha entry from a server JSON object into read-only properties, using 0 or
 * an empty string for each missing key, and derives end-time state from EndUnixTime. A null JSON
 * leaves ThemeId at 0 so IsValid reports false. Order is the only property with a public setter
 * and is filled in after construction. IsNeedCountDown and GetRemainingSecUntilEnd both measure
 * EndUnixTime against the current time through UIUtil.GetRemainingTime.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;


	/**
 * Artifact系のガチャ一覧を持つクラス
 * 表示順はサーバーからもらう値を採用 
 */
public class ArtifactGachaData {

    public enum BOX_VIEW_TYPE {
        MANA = 1, // マナ入手用
        CRYSTAL = 2, // クリスタル入手用
        STATUSUP = 3, // リアルステータスUP用
        FOR_GIMMICK = 4, // 行動スキル変更ギミック用
        FOR_ARENA = 5,
        LEAGUE = 6,
    }

    public enum TOP_VIEW_TYPE {
        SIZE_S = 1, // ASSETが000の画像
        SIZE_M = 2, // ASSETが100の画像
        SIZE_L = 3, // ASSETが200の画像
    }

	private ArtifactGachaData() {
	}


	// JSONから生成する
	public ArtifactGachaData(JSONObject json) {

        // On null every other property keeps its default (null strings, zero ints, null Counts),
        // so callers need to check IsValid before reading them.
        if (json == null) {
            this.ThemeId = 0;
			return;
		}

        this.ThemeId = json.GetInt("gachaThemeId", 0);

        this.Name = json.GetString("gachaName", string.Empty);
        this.Description = json.GetString("gachaDescription", string.Empty);
        this.PriceType = json.GetInt("priceType", 0);
        this.Price = json.GetInt("price", 0);
        this.Version = json.GetInt("ver", 0);
        this.EndUnixTime = json.GetInt("endUnixTime", 0);
        this.FreeCount = json.GetInt("free", 0);
        this.NextFreeTime = json.GetInt("remainingSecond", 0);
		this.TopViewType = json.GetInt("topViewType", 0);
		this.BoxViewType = json.GetInt("boxViewType", 0);
		this.Counts = json.GetIntArray("counts");
        this.ConfirmTexture = json.GetString("gachaConfirmBannerName", string.Empty);
	}


	// ガチャID
	public int ThemeId { get; private set; }

	// タイトル
	public string Name { get; private set; }

	// 説明文
	public string Description { get; private set; }

	// 価格の種別
	public int PriceType { get; private set; }

	// 価格
	public int Price { get; private set; }

	// バージョン
	public int Version { get; private set; }

    /// <summary>
    /// Not read from JSON; the caller assigns it after construction to hold the display position.
    /// </summary>
    public int Order { get; set; }

    // 受け取ったJSONから生成できたかどうかのチェックに使う
	public bool IsValid {
		get {
            return ThemeId > 0;
        }
	}

    // ガチャの終了時間(0の場合は終了時間なし)
    public int EndUnixTime { get; private set; }

    // 無料での引き直し可能回数
    public int FreeCount { get; private set; }

    // 次の無料引き直しまでの残り時間
    public int NextFreeTime { get; private set; }

	// トップの表示タイプ
	public int TopViewType { get; private set; }

	// ボックスの表示タイプ
	public int BoxViewType { get; private set; }

	// 回数表示
	public int[] Counts { get; private set; }

    // 確認バナー用画像
    public string ConfirmTexture { get; private set; }

    // 終了時間が近く、カウントダウン表示が必要かどうか
    public bool IsNeedCountDown()
    {
        // An EndUnixTime of 0 or less means the gacha has no end, so no countdown is needed.
        if (EndUnixTime <= 0)
        {
            return false;
        }

        // The border is a master constant in minutes. For example, 30 gives 1800 seconds, so a
        // gacha with 1799 seconds left shows the countdown and one with 1801 does not.
        int borderSec = masterDataManager.Instance.GetConstNumber(masterDataManager.CONST_ID.ARTIFACT_GACHA_COUNTDOWN_BORDER_MINUTE) * 60;
        // A border of 0 or less turns the countdown off entirely.
        if (borderSec <= 0)
        {
            return false;
        }

        int remainSec = UIUtil.GetRemainingTime(EndUnixTime);
        if (remainSec <= borderSec)
        {
            return true;
        }

        return false;
    }

    // ボタン上のタイマー等で外部から利用
    public int GetRemainingSecUntilEnd()
    {
        // Callers are expected to check EndUnixTime first; with no end time this logs an error and
        // returns 0.
        if (EndUnixTime <= 0)
        {
            Debug.LogError("DONT CALL at EndUnixTime 0");
            return 0;
        }
        int remainSec = UIUtil.GetRemainingTime(EndUnixTime);
        // Once the end has passed, the negative remaining time is clamped to 0 so timers never
        // show a negative value.
        if (remainSec < 0)
        {
            remainSec = 0;
        }

        return remainSec;
    }

	#region Debug Log

    /// <summary>
    /// The Conditional attribute removes every call unless DEBUG_ARTIFACT_GACHA_DATA is defined.
    /// </summary>
    [Conditional("DEBUG_ARTIFACT_GACHA_DATA")]
    private static void _DebugLog(object message)
    {
        Debug.Log("<color=lightblue>[AfGachaData]" + message + "</color>");
    }

	#endregion
}
