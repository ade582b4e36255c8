/*
 * ランブルユーザーリスト
 * One rumble player: who it is, its deck, its instant (critical) magic monsters and its guardian.
 */
public class BattleRumbleUserList
{
	public int UserId { get; set; }
	public string UserName { get; set; }
	public BattlePlayerMonsterList[] DeckMonsterLists { get; set; }
	public BattleRumbleInstatMonsterList[] RumbleInstantDeckMonsterLists { get; set; }
	public BattleRumbleGuardianMonster RumbleGuardianMonster { get; set; }

	public BattleRumbleUserList()
	{
		DeckMonsterLists = new BattlePlayerMonsterList[0];
		RumbleInstantDeckMonsterLists = new BattleRumbleInstatMonsterList[0];
	}
}
