using System.Collections.Generic;

/**
* \class UIMonster party is the list of monster data.
*
* This is meant to hold a party to display
*/
public class UIMonsterParty
{
		/** Holds all the monsters used by the party. */
		public List<UIMonsterData> monsterData;
}
