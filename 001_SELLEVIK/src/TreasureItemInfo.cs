/*
 * Holds an event id, an information id and a reward monster id. The setters are private, so the
 * values can be set only through the constructors, and the parameterless constructor sets all
 * three to zero.
 */
using UnityEngine;

public class TreasureItemInfo
{
    //--------------------------------------------------------------------------
    //交換所アイテム取得API
    //--------------------------------------------------------------------------

    public int treasureEventId       { get; private set; }       // 宝集めイベント生存判定(1：生存 0：無効)
    public int informationId         { get; private set; }       // イベントIDとの紐付けID
    public int rewardMonsterId       { get; private set; }       // 報酬モンスターのID

    public TreasureItemInfo() {
        this.treasureEventId = 0;
        this.informationId = 0;
        this.rewardMonsterId = 0;
    }
    
    /// <summary>
    /// Stores the arguments exactly as given, with no range checks.
    /// </summary>
    public TreasureItemInfo(int _treasureEventId, int _informationId, int _rewardMonsterId)
    {
        treasureEventId = _treasureEventId;
        informationId = _informationId;
        rewardMonsterId = _rewardMonsterId;
    }

}
