/*
 * ギミックリスト
 * One board gimmick of a PvP stage, copied from the dungeon gimmick data.
 */
public class BattleGimmickList
{
	/// <summary>
	/// Type as the server sends it in the gimmick data.
	/// </summary>
	public enum GIMMICK_TYPE
	{
		NONE = 0,
		ATTACK,			// 開始時攻撃力アップ
		DEFENSE,		// 開始時防御力アップ
		POISON,			// 毒ピース
		PARALYSIS,		// 麻痺ピース
		CONFUSION,		// 混乱ピース
	};

	public int Type { get; set; }
	public int Num { get; set; }
	public int Point { get; set; }
	public int Turn { get; set; }
}
