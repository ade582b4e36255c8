/// <summary>
/// What an artifact icon shows (its "viewBf"), as bits.
/// </summary>
[System.Flags]
public enum ARTIFACT_STATBF
{
	/// <summary>
	/// An empty slot: nothing but the frame.
	/// </summary>
	EMPTY = 0,
	ICON = 1 << 0,
	LEVEL = 1 << 1,
	RARE = 1 << 2,
	/// <summary>
	/// As a party detail shows it: the artifact, its level and rarity.
	/// </summary>
	PARTY_DETAIL = ICON | LEVEL | RARE,
}
