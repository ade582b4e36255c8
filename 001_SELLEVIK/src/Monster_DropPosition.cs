/// <summary>
/// Bits of a monster master record's DropPosition (bit numbers) that name where the monster
/// drops; the quest stage ones are filled with the stage's area and name.
/// </summary>
public enum Monster_DropPosition
{
	CATEGORY_QUEST_PALYER_MAIN_STAGE = 1,
	CATEGORY_QUEST_PLAYER_SUB_STAGE = 2,
}
