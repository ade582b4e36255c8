/// <summary>
/// The piece an enemy's AI skill puts on the board (its piece type in the AI skill data): a core
/// of the enemy, or a piece state.
/// </summary>
public enum _SKILL_CONDITION
{
	_SKILL_CONDITION_ENEMY_ATTACK = 1,			// 攻撃コア
	_SKILL_CONDITION_ENEMY_BARRIER,			// バリアコア
	_SKILL_CONDITION_ENEMY_HEAL,			// 回復コア
	_SKILL_CONDITION_ENEMY_SILENCE,			// 封印コア
	_SKILL_CONDITION_ENEMY_COLOR,			// 色封印コア
	_SKILL_CONDITION_ENEMY_COLOR_CHANGE,	// 色変化コア
	_SKILL_CONDITION_ENEMY_ROCK,			// 岩コア
	_SKILL_CONDITION_POISON,				// 毒
	_SKILL_CONDITION_STIGMA,				// 混乱
	_SKILL_CONDITION_PARALYSIS,				// 麻痺
	_SKILL_CONDITION_CHANGE_COLOR,			// 色変化
}
