/// <summary>
/// How an enemy picks the unit it attacks (its attack target type).
/// </summary>
public enum ENEMY_SELECT_ATTACK_TARGET_TYPE
{
	RAND = 0,					// 完全ランダム
	FIXED_1,					// 1体目固定
	FIXED_2,					// 2体目固定
	FIXED_3,					// 3体目固定
	FIXED_4,					// 4体目固定
	WEAK_RAND,					// 優位ランダム
	HP_MAX,						// HP最低
	ATK_MAX,					// 攻撃力最高
	POS_JPMOST,					// X座標最大
	POS_FOREIGNER,				// X座標最小
	HP_MAX2,					// HP最高
	TAIHEN_WEAK_RAND,			// 有利属性
	HP_PER_MAX,					// HP%最低
	HP_PER_MIN,					// HP%最高
	RECOVER_SKILL_TARGET,		// 回復スキルを持つ
	ATK_ALL_TARGET,				// 全体攻撃スキルを持つ
	TRIBE_ONLY,					// 対象部族以外ランダム
	TARGET_ATTRIBUTE_LIMIT,		// 対象属性限定
	TARGET_TRIBE_LIMIT,			// 対象部族限定
}
