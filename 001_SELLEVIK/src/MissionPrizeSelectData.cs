/*
 * Holds the reward-selection state attached to a prize, read from a selectionData object, with
 * values fixed at construction and 0 as every JSON fallback. noticeViewType stores the
 * NOTICE_VIEW_TYPE numbers as a plain int, and MissionListData.IsContainSelectablePrize looks for
 * 1, which is SELECT.
 */
using System;

[Serializable]
public class MissionPrizeSelectData
{
    //=================================================
    #region クラス
    public enum NOTICE_VIEW_TYPE
    {
        NONE    = 0,            // 非表示
        SELECT  = 1,            // 報酬選択
        SECOND  = 2,            // 目盛計算
    }
    #endregion

    //=================================================
    #region プロパティ
    /// <summary>ミッションID</summary>
    public int missionId { get; private set; }
    /// <summary>限定イベント種別</summary>
    public int eventType { get; private set; }
    /// <summary>選択報酬受取フラグ(0:未選択,1:選択済)</summary>
    public bool selectionFlg { get; private set; }
	/// <summary>選択報酬ID</summary>
	public int selectionId { get; private set; }
    /// <summary>目盛計算表示種別</summary>
    public int noticeViewType { get; private set; }
    #endregion

    //=================================================
    #region 関数
    /// <summary>
    /// 既定のコンストラクタ
    /// </summary>
    public MissionPrizeSelectData()
    {
        // 初期化
        this.missionId       = 0;
        this.eventType       = 0;
        this.selectionFlg    = false;
		this.selectionId     = 0;
        this.noticeViewType  = 0;
    }

    /// <summary>
    /// JSONで用いるコンストラクタ
    /// </summary>
    /// <param name="json">JSONデータ（事前にメインキー絞込済）</param>
    public MissionPrizeSelectData(JSONObject json)
    {
        // 初期化
        this.missionId       = json.GetInt("missionId", 0);
        this.eventType       = json.GetInt("eventType", 0);
        // The JSON key is selectPrizeFlg, not selectionFlg, and any value above 0 counts as
        // already selected.
        this.selectionFlg    = json.GetInt("selectPrizeFlg", 0) > 0;
		this.selectionId     = json.GetInt("selectionId", 0);
        this.noticeViewType  = json.GetInt("noticeViewType", 0);
    }
    #endregion
}
