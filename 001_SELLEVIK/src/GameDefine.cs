/// <summary>
/// The game's shared definitions.
/// </summary>
public class GameDefine
{
	/// <summary>
	/// Kinds of tips (the tips table's category): 1 is the world map tutorial
	/// (TipsTable.TipUIType.TuToWorld), 2 the gimmick icons' tips.
	/// </summary>
	public enum _TIPS_TYPE
	{
		TIPS_TYPE_GIMMICK = 2,
	}
}
