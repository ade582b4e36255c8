
/// <summary>
/// The enemy cores a player of a multi play broke (the keys of MultiplayerSystem's ReportUserInfo
/// CoreDamage, which the battle counts by the core's piece type) as the trouble report names
/// them.
/// </summary>
public enum CORE_IRREGULAR_TYPE
{
	ATTACK_UP = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX,
	DEFENSE_DOWN = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER,
	HEAL_DOWN = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL,
	SKILL_SEAL = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE,
	ATTACK_FIX = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED,
	COLOR_CHANGE = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE,
	PIECE_DELETE = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK,
}
