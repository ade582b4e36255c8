/*
 * ステージセーブ　生きている敵
 * A live enemy of a saved stage: which enemy, its HP, its place and its revive/call flags (1 set).
 */
public class BattleStageSaveEnemyItem
{
	public int WorldEnemyId;
	public int Hp;
	public int PositionId;
	public int Revive;
	public int Call;
}
