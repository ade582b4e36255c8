/*
 * Names one mission by its event type and mission ID as a fixed pair; the values are set only at
 * construction, and the parameterless constructor gives 0 for both.
 */
using System;

[Serializable]
public class MissionNotification
{
    //=================================================
    #region プロパティ
    /// <summary>限定イベント種別</summary>
    public int eventType { get; private set; }
    /// <summary>ミッションID</summary>
    public int missionId { get; private set; }
    #endregion

    //=================================================
    #region 関数
    /// <summary>
    /// 既定のコンストラクタ
    /// </summary>
    public MissionNotification()
    {
        this.eventType = 0;
        this.missionId = 0;
    }

    /// <summary>
    /// 明示的なコンストラクタ
    /// </summary>
    public MissionNotification(int _eventType, int _missionId)
    {
        this.eventType = _eventType;
        this.missionId = _missionId;
    }
    #endregion
}
