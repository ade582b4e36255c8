/*
 * ランブル　クリティカル魔法モンスター
 * A rumble player's instant (critical) magic: the monster and the skill it casts.
 */
public class BattleRumbleInstatMonsterList
{
	public int OwnerUserId { get; set; }
	public int UserMonsterId { get; set; }
	public int MonsterId { get; set; }
	public int SkillId { get; set; }

	// FixData sets this from the monster master.
	public int Attribute { get; private set; }

	/// <summary>
	/// Call after MonsterId is set: takes the attribute from the monster master (0 for an id the
	/// master does not hold).
	/// </summary>
	public void FixData()
	{
		monsterMasterData baseData = masterDataManager.Instance.getMonsterMasterData(MonsterId);
		Attribute = baseData != null ? baseData.Attribute : 0;
	}
}
