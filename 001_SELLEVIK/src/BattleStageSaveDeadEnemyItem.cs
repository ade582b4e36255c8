/*
 * ステージセーブ　倒れている敵
 * A defeated enemy of a saved stage: which enemy and its place.
 */
public class BattleStageSaveDeadEnemyItem
{
	public int WorldEnemyId;
	public int PositionId;
}
