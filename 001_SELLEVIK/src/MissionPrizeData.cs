/*
 * Represents one reward entry of a mission, read from one prizeList element. The JSON constructor
 * copies four numeric fields with 0 fallbacks. prizeCategory is a plain int, so a category outside
 * the constants below is kept as sent. resultMessage is the one public field and starts empty in
 * both constructors, so it can only be filled after construction.
 */
using System;

[Serializable]
public class MissionPrizeData
{
    //=================================================
    #region 定数
    /// <summary>ミッション報酬の種別(prizeCategory)</summary>
    public const int PRIZE_CATEGORY_MONSTER     = 1;    // モンスター
    public const int PRIZE_CATEGORY_EGG         = 6;    // タマゴ
    public const int PRIZE_CATEGORY_MATERIAL    = 12;   // 素材
    public const int PRIZE_CATEGORY_SEED        = 14;   // 魂の種
    public const int PRIZE_CATEGORY_SOUL        = 20;   // 魂
    public const int PRIZE_CATEGORY_USER_STATUS = 23;   // ユーザーステータス
    public const int PRIZE_CATEGORY_ARTIFACT    = 24;   // 降魔
    public const int PRIZE_CATEGORY_USER_WEAPON = 27;   // 武器
    #endregion

    //=================================================
    #region プロパティ
    /// <summary>ミッション報酬の種別</summary>
    public int prizeCategory { get; private set; }
    /// <summary>ミッション報酬の値</summary>
    public int prizeValue { get; private set; }
    /// <summary>ミッション報酬の個数</summary>
    public int prizeNum { get; private set; }
    /// <summary>オーブ付与時の属性</summary>
    public int prizeExtraValue { get; private set; }
    /// <summary>ミッション報酬獲得時の追加メッセージ</summary>
    public string resultMessage;
    /// <summary>ミッション選択報酬データ</summary>
    public MissionPrizeSelectData selectData { get; private set; }
    #endregion

    //=================================================
    #region 関数
    /// <summary>
    /// 既定のコンストラクタ
    /// </summary>
    public MissionPrizeData()
    {
        // 初期化
        this.prizeCategory      = 0;
        this.prizeValue         = 0;
        this.prizeNum           = 0;
        this.prizeExtraValue    = 0;
        this.resultMessage      = string.Empty;
        this.selectData         = null;
    }

    /// <summary>
    /// JSONで用いるコンストラクタ
    /// </summary>
    /// <param name="json">JSONデータ（事前にメインキー絞込済）</param>
    public MissionPrizeData(JSONObject json)
    {
        // 初期化
        this.prizeCategory      = json.GetInt("prizeCategory", 0);
        this.prizeValue         = json.GetInt("prizeValue", 0);
        this.prizeNum           = json.GetInt("prizeNum", 0);
        this.prizeExtraValue    = json.GetInt("prizeExtraValue", 0);
        // resultMessage has no JSON key, so a parsed prize starts with an empty message.
        this.resultMessage      = string.Empty;
        this.selectData         = null;

        // selectData is built only when the prize carries a selectionData object; otherwise it
        // stays null, and IsContainSelectablePrize in MissionListData checks for that.
        JSONObject jsonSelectData = json.GetJSONObject("selectionData");
        if (jsonSelectData != null)
        {
            this.selectData = new MissionPrizeSelectData(jsonSelectData);
        }
    }
    #endregion
}
