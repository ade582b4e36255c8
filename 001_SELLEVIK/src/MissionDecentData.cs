/*
 * Holds one stage and monster entry from a mission's descentList, and it cannot be changed after
 * construction. The JSON constructor takes an already-narrowed object and reads three keys, with 0
 * as the fallback for each. MissionListData builds one of these for each descentList element.
 */
using System;

[Serializable]
public class MissionDecentData
{
    //=================================================
    #region プロパティ
    /// <summary>期間限定ミッションクリアに関するステージID</summary>
    public int stageId { get; private set; }
    /// <summary>期間限定ミッションクリアに関するステージフラグ</summary>
    public bool clearFlg { get; private set; }
    /// <summary>期間限定ミッションクリアに関するモンスターID</summary>
    public int monsterId { get; private set; }
    #endregion

    //=================================================
    #region 関数
    /// <summary>
    /// 既定のコンストラクタ
    /// </summary>
    public MissionDecentData()
    {
        // 初期化
        this.stageId = 0;
        this.clearFlg = false;
        this.monsterId = 0;
    }

    /// <summary>
    /// JSONで用いるコンストラクタ
    /// </summary>
    /// <param name="json">JSONデータ（事前にメインキー絞込済）</param>
    public MissionDecentData(JSONObject json)
    {
        // 初期化
        this.stageId = json.GetInt("stageId", 0);
        // The flag arrives as a number, and any value above 0 counts as cleared: 2 gives true,
        // while 0 or a missing key gives false.
        this.clearFlg = json.GetInt("clearFlg", 0) > 0;
        this.monsterId = json.GetInt("monsterId", 0);
    }
    #endregion
}
