/*
 * ランブル　守護モンスター
 * A rumble player's guardian: the monster, its ability and the board form it needs to attack.
 */
public class BattleRumbleGuardianMonster
{
	public int OwnerUserId { get; set; }
	public int UserMonsterId { get; set; }
	public int MonsterId { get; set; }
	public int AbilityId { get; set; }
	public string BoardForm { get; set; }

	// FixData sets this from the monster master.
	public int Attribute { get; private set; }

	/// <summary>
	/// Call after MonsterId is set: takes the attribute from the monster master (0 for an id the
	/// master does not hold); a null board form becomes empty.
	/// </summary>
	public void FixData()
	{
		monsterMasterData baseData = masterDataManager.Instance.getMonsterMasterData(MonsterId);
		Attribute = baseData != null ? baseData.Attribute : 0;
		if (BoardForm == null)
		{
			BoardForm = string.Empty;
		}
	}
}
