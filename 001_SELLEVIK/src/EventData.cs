/// <summary>
/// Constants of the game's events.
/// </summary>
public static class EventData
{
	/// <summary>
	/// The kinds of event, as the server numbers them (an event list item's type; the
	/// championship is RankingManager.EVENT_TYPE_CHAMPIONSHIP).
	/// </summary>
	public enum EVENT_TYPE
	{
		NORMAL_STAGE = 1,
		NORMAL_TOWER = 2,
		TOWER_MAP = 3,
		MULTI_PLAY = 4,
		EXTERNAL_LINK = 5,
		HIDDEN_TREASURE = 6,
		SOLO_EVENT = 7,
		SKILL_EVENT = 8,
		BORG_EVENT = 9,
		ORDEAL_EVENT = 10,
		NEW_HIDDEN_TREASURE = 11,
		PVP_BATTLE_ARENA_EVENT = 12,
		TROPHY_RANKING = 13,
		EVENT_CHAMPIONSHIP = RankingManager.EVENT_TYPE_CHAMPIONSHIP,
		COLLABO = 15,
	}
}
