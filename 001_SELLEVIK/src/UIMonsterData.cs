using System.Collections.Generic;

/**
 * \class UIMonsterData is the information that we want to display on the UI.
 *
 * This is intended to store all the information required to make a functioning
 * basic UI.
 */
public class UIMonsterData
{
		/** Holds all the information used by the UI. */
		public userMonsterData data;

		/** A copy of \c data saved to see if any changes happened */
		public userMonsterData baseData;

		/** ComMonsterIcon that handles all react relating to display info. */
    public MonsterIcon comMonsterIcon;

		/** If this has been clicked on for selection */
		public bool IsDisable = false;

		/** How we should display information on the Icon. Using MONSTER_LIST by default because it fits most cases. */
		public enum ICON_STATE
		{
			/** No state yet */
			NONE,
			/** Album, doesn't own. */
			ALBUM,
			/** Album, Own monster*/
			ALBUM_OWN_MONSTER,
			/** Should be used only for blank monsters. Should not show any UI information */
			BLANK,
			/** Simple display */
			SIMPLE,
			/** Default PVP Enemy monster display */
			PVP_ENEMY_MONSTER,
			/** Default Home (Use Monster List) display */
			PARTY_MONSTER,
			/** Default Party (selection from icon) display */
			PARTY_SELECT,
			/** Default selected display. */
			PARTY_SELECT_SELECTED,
			/** Default deselected display. */
			PARTY_SELECT_NOT_SELECTED,
			/** Default small-sized display with equip and locked icons */
			MONSTER_LIST,
		} 
		/** The current state we are in. */
		public ICON_STATE IconState = ICON_STATE.MONSTER_LIST;

		/** monsterMaterialId of this monster **/
		public int monsterMaterialId = 0;

		/**! Default constructor. */
    public UIMonsterData()
    {
    }

    /*! Constructor that creates new data with the given ids.
		 * \param uniqueId Unique id of the monster.
		 * \param monsterId Monster id of the monster.
		 */
    public UIMonsterData(int uniqueId, int monsterId)
    {
        // Only the two ids are set. Every other field keeps its default, so this data carries no
        // level or souls.
        data = new userMonsterData();
        data.UserMonsterId = uniqueId;
        data.MonsterId = monsterId;
    }

		/*! Constructor that takes a dungeon deck monster.
		 * \param uniqueId Unique id of the monster.
		 * \param dungeonDeckMonster Monster we want the data from.
		 */
    public UIMonsterData(int uniqueId, DungeonDeckMonster dungeonDeckMonster)
    {
        // The deck monster must be non-null. Only id, level and souls carry over.
        data = new userMonsterData();
        data.UserMonsterId = uniqueId;
        data.MonsterId = dungeonDeckMonster.MonsterId;
        data.Level = dungeonDeckMonster.Level;
        data.Souls = dungeonDeckMonster.Soul;
    }

		/**! Constructor that copys from the class.
		 * \param data Monster we want the data from.
		 * \param baseData optional: we should display the delta between these 2
		 */
		public UIMonsterData(userMonsterData data, userMonsterData baseData = null)
    {
        // Both objects are stored as given. Later changes made through either reference show up
        // here.
        this.data = data;
        // Null leaves IsSeasonalPowerUp always false.
        this.baseData = baseData;
    }

		/**! Is this monster a seasonal power up?
		 * \param baseData must be set.
		 */
		public bool IsSeasonalPowerUp
		{
				// Compares current data against baseData. Any one condition makes this true: a
				// higher evolution step, a max level above the base's current level, a soul limit
				// above the base's souls, or a secret ability still locked in the base. The last
				// check looks only at baseData.
				get
				{
						// Without baseData there is nothing to compare against, so this is never a
						// power-up. When baseData is set, data and both MonsterMaster entries must
						// be non-null.
						if (baseData == null)
						{
								return false;
						}

						//return true if any of these are greater than the base value.
						return data.EvolutionStep > baseData.EvolutionStep
								|| data.MonsterMaster.MaxLevel > baseData.Level
								|| masterDataManager.Instance.getSoulLimit(data.MonsterId) > baseData.Souls
								|| !MonsterManager.IsAbilityUnlocked(baseData, baseData.MonsterMaster.SecretAbilityId1);
				}
		}
}
