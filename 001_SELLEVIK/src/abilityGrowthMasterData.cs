/// <summary>
/// 能力成長タイプマスターデータ
/// </summary>
public class abilityGrowthMasterData
{
    /// <summary>
    /// Holds one ability growth row linking an ability growth id, a monster id, a growth point and
    /// an ability id. The private constructor and private setters mean the only way to get one is
    /// makeInstance, and its values are fixed after that.
    /// </summary>
    private abilityGrowthMasterData() { }

    /// <summary>
    /// 能力成長タイプID
    /// </summary>
    public int AbilityGrowthId { get; private set; }

    /// <summary>
    /// モンスターID
    /// </summary>
    public int MonsterId { get; private set; }

    /// <summary>
    /// 成長ポイント
    /// </summary>
    public int GrowthPoint { get; private set; }

    /// <summary>
    /// 能力値ID
    /// </summary>
    public int AbilityId { get; private set; }


    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static abilityGrowthMasterData makeInstance(AbilityGrowthTable.AbilityGrowthData data)
    {
        // Copies the four values one to one from the table row, with no checks.
        abilityGrowthMasterData instance = new abilityGrowthMasterData()
        {
            AbilityGrowthId = data.AbilityGrowthId,
            MonsterId = data.MonsterId,
            GrowthPoint = data.GrowthPoint,
            AbilityId = data.AbilityId
        };

        return instance;
    }
}
