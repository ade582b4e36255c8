/// <summary>
/// Records one monster ID with two flags: whether it is a gacha pick-up and whether the player owns
/// it. Both constructors set all three values, nothing changes them later, and the monster ID is
/// stored without any range check.
/// </summary>
[System.Serializable]
public class SynergyMonsterData
{
    //=================================================
    #region プロパティ
    /// <summary>モンスターID</summary>
    public int MonsterId { get; private set; }
    /// <summary>ガチャのピックアップ対象か</summary>
    public bool IsGachaPickUp { get; private set; }
    /// <summary>所持しているか</summary>
    public bool IsOwned { get; private set; }

    #endregion

    //=================================================
    #region 関数
    /// <summary>
    /// 既定のコンストラクタ
    /// </summary>
    public SynergyMonsterData()
    {
        MonsterId = 0;
        IsGachaPickUp = false;
        IsOwned = false;
    }
    /// <summary>
    /// 明示的なコンストラクタ
    /// </summary>
    /// <param name="_monsterId">モンスターID</param>
    /// <param name="_isGachaPickUp">ガチャのピックアップ対象か</param>
    /// <param name="_isOwned">所持しているか</param>
    public SynergyMonsterData(int _monsterId, bool _isGachaPickUp, bool _isOwned)
    {
        MonsterId = _monsterId;
        IsGachaPickUp = _isGachaPickUp;
        IsOwned = _isOwned;
    }
    #endregion
}
