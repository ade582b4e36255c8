/// <summary>
/// The constants of the score dungeon's (solo tower's) per-floor score: each part's maximum and
/// the coefficients that turn a battle's record into points (SoloTowerScoreData.UpdateScore).
/// </summary>
public static class DungeonScoreConst
{
	// Overkill: base + sqrt(overkill / enemy HP) * coef, e.g. a ratio of 1.00 gives 10000.
	public const int OVER_KILL_BASE_SCORE = 0;
	public const int OVER_KILL_COEF = 10000;
	public const int OVER_KILL_MAX_SCORE = 30000;

	// Clear turns: the maximum less coef for each turn after the first; a one-turn clear adds a bonus.
	public const int CLEAR_TURN_MAX_SCORE = 10000;
	public const int CLEAR_TURN_COEF = 1000;
	public const int ONE_TURN_KILL_SCORE = 5000;

	// Damage taken: the maximum scaled down by the share of the party's HP lost.
	public const int DAMAGE_TAKEN_MAX_SCORE = 10000;

	// Average combos a turn: (avg * A + floor(avg ^ B)) * C, the coefficients in tenths.
	public const int AVERAGE_COMBO_COEF_A = 10;
	public const int AVERAGE_COMBO_COEF_B = 20;
	public const int AVERAGE_COMBO_COEF_C = 10000;
	public const int AVERAGE_COMBO_MAX_SCORE = 20000;

	// Piece operation time: the maximum less coef points for each second spent moving pieces.
	public const int PIECE_OPERATION_TIME_MAX_SCORE = 10000;
	public const int PIECE_OPERATION_TIME_COEF = 100;
}
