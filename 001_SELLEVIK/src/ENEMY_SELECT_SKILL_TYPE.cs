/// <summary>
/// What an enemy's AI skill does (its type in the floor monster's AI skill data).
/// </summary>
public enum ENEMY_SELECT_SKILL_TYPE
{
	CHANGE_PIECE = 1,					// ピース変化
	PIECE_REFLECT,					// ピース反射
	PIECE_CONDITION,				// ピース状態異常
	PIECE_CHANGE_COLOR,				// ジェネレート
	PIECE_DISABLE,					// ピース無効
	REVIVAL,						// 祝福の石像
	PIECE_COLOR_SEALED,				// 色封印
	PIECE_COLOR_CORE,				// 色コア
	PEDESTAL_DAMAGE,				// ヘルスパイス
	PIECE_BARRIER,					// わざとさっきゅん
	PIECE_HEAL,						// スキルパイス回復
	PIECE_ROCK,						// 岩
	PIECE_NO_SKILL,					// スキル発動不可
	FLOOR_GIMMICK_CHANGE,			// フロアギミック変更
	PIECE_CONTINUOUS_APPEARANCE,	// パイス発生
	ENEMY_ADD,						// 敵召喚
	ENEMY_IMMUNITY,					// 被ダメージ無効
	BEHAVIOR_FIX_TRANSITION,		// 挙動固定行動遷移
	ENEMY_ATTACK_UP,				// 敵攻撃力アップ
	ENEMY_DEFENSE_UP,				// 敵防御力アップ
	ENEMY_HP_RECOVER,				// 敵HP回復
	ENEMY_CALL_2,					// 敵追加２体目召喚
	PIECE_OUTBREAK,					// パイス感染拡大
	ENEMY_TRANSFORM,				// 敵変身
	ORGE_POWER_RESET,				// 気合表示消し
	ENEMY_POSITION_CHANGE,			// 登場位置変更
	RECOVER_SKILL_UNAVAIL,			// 回復スキル発動不可
	CHANGE_FORCE_TARGET_FLAG_UNIT,	// 敵ユニットの挑発状態変更
	PIECE_BG_CHANGE,				// パイス背景変更
}
