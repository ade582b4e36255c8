/*
 * Pairs a reward ID with a reward unique ID. Both are set once through the constructor, and the
 * parameterless form gives 0 for each.
 */
using System;

[Serializable]
public class MissionRewardSelectData
{
    //=================================================
    #region プロパティ
    /// <summary>報酬ID</summary>
    public int rewardId { get; private set; }
    /// <summary>報酬ユニークID</summary>
    public int rewardUniqueId { get; private set; }
    #endregion

    //=================================================
    #region 関数
    /// <summary>
    /// 既定のコンストラクタ
    /// </summary>
    public MissionRewardSelectData()
    {
        this.rewardId = 0;
        this.rewardUniqueId = 0;
    }

    /// <summary>
    /// 明示的なコンストラクタ
    /// </summary>
    public MissionRewardSelectData(int _rewardId, int _rewardUniqueId)
    {
        this.rewardId = _rewardId;
        this.rewardUniqueId = _rewardUniqueId;
    }
    #endregion
}
