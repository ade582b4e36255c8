/// <summary>
/// The arena (PvP) championship's information.
/// </summary>
public class PvPInfomation
{
	// 大会のラウンド（予選、準決勝、決勝）
	public enum RoundType
	{
		QUALIFYING,
		SEMIFINALS,
		FINAL,
	}
}
