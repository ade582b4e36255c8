/*
 * Builds the on-screen text for one dungeon reward, and resolves localized titles for score
 * entries. ResultItem has two constructors, one taking an event drop record and one taking a
 * reward record. Each copies the record's fields, then runs InitRewardType, InitRewardDiscription,
 * InitItemRewardMessage and InitSubName in that order. The last three read the rewardType that
 * InitRewardType derives from the prize category and id, so that call must come first. The static
 * GetRewardType and SetRewardSprite can also be used without an instance. ScoreData reads score
 * fields from JSON and turns a score id into a localized bonus title.
 */
using UnityEngine;

	public class ResultItem
	{
        /// <summary>
        /// Offset added to an EVENT prize id to reach the REWARD_SKILL_* values. For example, EVENT
        /// prize id 2 becomes 402, which is REWARD_SKILL_BONUS.
        /// </summary>
        private const int REWARD_SKILL_MASK = 400;
        /// <summary>
        /// Offset added to a SOLO_TOWER prize id. For example, prize id 3 becomes 803, which is
        /// REWARD_SCORE_CLEAR.
        /// </summary>
        private const int REWARD_SOLO_TOWER_MASK = 800;

		/// <summary>
		/// Categories are matched by number in GetRewardType. Implicit numbering gives QUEST
		/// through SOLO_TOWER the values 1 to 8, and the later members are pinned explicitly to 10,
		/// 11 and 12.
		/// </summary>
		public enum PRIZE_CATEGORY
		{
			QUEST = 1,
			SOUL_LUCK,
			SOLO,
			EVENT,
			ARENA,
			SPECIAL,
			ABILITY,
			SOLO_TOWER,
			REQUIREMENT_REWARD = 10,
			ARENA_WITH_PLAYER = 11,
			SEASONAL = 12,
		}

		/// <summary>
		/// Values 1 to 12 are passed through directly from QUEST prize ids. The 40x and 80x values
		/// come from the mask constants plus a prize id, so renumbering a member changes which
		/// prize maps to it.
		/// </summary>
		public enum REWARD_TYPE
		{
			NONE = 0,
			REWARD_CLEAR = 1,
			REWARD_NO_CONTINUE = 3,
			REWARD_FIRST_CLEAR = 4,
			REWARD_ALL_PARTY_BACK = 5,
			REWARD_MULTI_PLAY = 6,
			REWARD_FIRST_GROUP_UP = 7,
			REWARD_HOST = 8,
			REWARD_BEGINNER_SP = 10,
			REWARD_SOLO_NO_CONTINUE = 11,
			REWARD_BROTHER_BONUS = 12,
			REWARD_DEFIND = 50,
			REWARD_PRESENT = 100,
			REWARD_DROP = 101,
			REWARD_SINGLE = 102,
			REWARD_SOUL = 103,
			REWARD_ABILITY = 104,
            REWARD_SEASONAL = 105,
            REWARD_SKILL_COUNT = (REWARD_SKILL_MASK+1),
			REWARD_SKILL_BONUS = REWARD_SKILL_MASK+2,
			REWARD_ALL_SKILL = REWARD_SKILL_MASK+3,
            REWARD_BATTLE_ARENA = 501,
            REWARD_ARENA_PLAYER = 502,
			REWARD_SPECIAL = 600,
			REWARD_REQUIREMENT = 601,

            REWARD_ENEMY_DROP = 700,

            REWARD_TRY = (REWARD_SOLO_TOWER_MASK+1),
			REWARD_SPEED_CLEAR = REWARD_SOLO_TOWER_MASK+2,
			REWARD_SCORE_CLEAR = REWARD_SOLO_TOWER_MASK+3,
		}

        public enum RIBBON_TYPE
        {
                NONE = 0,

                BOOST = 1,  // 無課金リボン

                TRIBE_BOOST,    // 特定クエストのドロップ上昇
                GUILD_BOOST,

                DROP_GAUGE_BONUS,   // ドロップ火力ゲージボーナス

                DROP_BEGINNER_CAMPAIGN,    // 初心者ドロップ上昇
                DROP_BEGINNER_CAMPAIGN_LARGE,

                DROP_CAMPAIGN,            // ドロップ上昇
                DROP_CAMPAIGN_LARGE,      // ドロップ上昇：大

                // The same ribbons under the names the reward list's rows use.
                TRIPLE = BOOST,
                TRIBE_DROP = TRIBE_BOOST,
                GUILD_DOUBLE = GUILD_BOOST,
                DUAL = DROP_GAUGE_BONUS,
                ADJUSTMENT_SMALL = DROP_BEGINNER_CAMPAIGN,
                ADJUSTMENT_LARGE = DROP_BEGINNER_CAMPAIGN_LARGE,
                CAMPAIGN_SMALL = DROP_CAMPAIGN,
                CAMPAIGN_LARGE = DROP_CAMPAIGN_LARGE,
        }

		/// <summary>
		/// Builds an item from an event drop. The category is forced to TREASURE_EVENT, and the
		/// item name comes from the drop record, because InitItemRewardMessage keeps the passed
		/// name for that category instead of looking it up. ribbonId is not assigned and keeps the
		/// int default of 0.
		/// </summary>
		public ResultItem(DungeonEventDropData _dungeonEventData)
		{
			assetId = _dungeonEventData.itemId;
			assetCategory = AssetData.CATEGORY.TREASURE_EVENT;
			num = _dungeonEventData.num;
			max = _dungeonEventData.totalNum;
			// The raw int is cast without a range check, so a number outside the declared
			// categories is stored as an unnamed enum value. GetRewardType then sends it to its
			// error branch.
			m_prizeCategory = (PRIZE_CATEGORY)_dungeonEventData.prizeCategory;
			m_prizeId = _dungeonEventData.prizeId;

			displayName = string.Empty;
			rewardName = string.Empty;
			subName = string.Empty;
			// Placeholder only: InitRewardType overwrites it a few lines below.
			rewardType = REWARD_TYPE.NONE;
			eventId = _dungeonEventData.eventId;
			// Bonus rate and type are carried over only on this path. The reward-record
			// constructor fixes them at 100 and 0.
			bonusRate = _dungeonEventData.bonusRate;
			bonusType = _dungeonEventData.bonusType;
            ribbonType = 0;
            exValue = 0;
			// Order matters: the three Init calls after this one branch on rewardType, so this
			// call has to run first.
			InitRewardType();
			InitRewardDiscription();
			InitItemRewardMessage(_dungeonEventData.itemName);
			InitSubName();
		}

		/// <summary>
		/// Builds an item from a regular reward record. The category comes from the record, max and
		/// eventId are 0, and no item name is passed, so every category is named through the
		/// master-data lookups in InitItemRewardMessage.
		/// </summary>
		public ResultItem(DungeonRewardData _dungeonRewardData)
		{
			assetId = _dungeonRewardData.assetId;
			assetCategory = (AssetData.CATEGORY)_dungeonRewardData.assetCategory;
			num = _dungeonRewardData.num;
			m_prizeCategory = (PRIZE_CATEGORY)_dungeonRewardData.prizeCategory;
			m_prizeId = _dungeonRewardData.prizeId;

			displayName = string.Empty;
			rewardName = string.Empty;
			subName = string.Empty;
			rewardType = REWARD_TYPE.NONE;
			max = 0;
			eventId = 0;
			bonusRate = 100;
			bonusType = 0;
            ribbonType = _dungeonRewardData.ribbonType;
            ribbonId = _dungeonRewardData.ribbonId;
            // exValue holds the score threshold shown by REWARD_SCORE_CLEAR texts. For example,
            // 15000 is displayed as "15,000".
            exValue = _dungeonRewardData.exValue;
			InitRewardType();
			InitRewardDiscription();
			InitItemRewardMessage();
			InitSubName();
		}


		/// <summary>
		/// Sets a result icon for the reward types that have one and returns true. For any other
		/// type it returns false and leaves the sprite untouched, so a caller can hide or keep its
		/// own icon. The sprite is dereferenced only in the handled cases.
		/// </summary>
		public static bool SetRewardSprite(REWARD_TYPE type, UISprite _sprite)
		{
			switch (type)
			{
				// みんなでプレイ報酬
			case REWARD_TYPE.REWARD_MULTI_PLAY:
				_sprite.spriteName = "result_multi";
				break;

				// オーナー報酬
			case REWARD_TYPE.REWARD_HOST:
				_sprite.spriteName = "result_multi";
				break;

				// 初心者サポート報酬
			case REWARD_TYPE.REWARD_BEGINNER_SP:
				_sprite.spriteName = "result_Beginner";
				break;

			case REWARD_TYPE.REWARD_SOUL:
				_sprite.spriteName = "result_Soulbonus";
				break;

				// 特殊条件クリア報酬
			case REWARD_TYPE.REWARD_SPECIAL:
				_sprite.spriteName = "result_Solo";
				break;

				// あるべきものチャレンジ報酬
			case REWARD_TYPE.REWARD_REQUIREMENT:
				_sprite.spriteName = "result_Solo";
				break;
				
			default:
				return false;
			}

			return true;
		}

		public int AssetId {
			get { return assetId; }
		}

		public AssetData.CATEGORY AssetCategory {
			get { return assetCategory; }
		}

		public REWARD_TYPE RewardType {
			get { return rewardType; }
		}

		public int Num {
			get { return num; }
		}

        public int Max
        {
            get { return max; }
        }

		public int EventId {
			get { return eventId; }
		}

		/// <summary>
		/// Replaces the count after construction. The already built displayName is not rebuilt, so
		/// text embedding the old count stays as it was.
		/// </summary>
		public void SetNum(int _num)
		{
			num = _num;
		}

		public int PrizeId {
			get { return m_prizeId; }
		}

        /// <summary>
        /// Stored as a raw int and cast on every read, so a value from the record with no matching
        /// member comes back as an unnamed RIBBON_TYPE.
        /// </summary>
        public RIBBON_TYPE RibbonType
        {
            get { return (RIBBON_TYPE)ribbonType; }
        }

        public int RibbonId
        {
            get { return ribbonId; }
        }
        
        public PRIZE_CATEGORY PrizeCategory {
			get { return m_prizeCategory; }
		}

		/// <summary>
		/// Settable after construction; nothing in this class reads it back when building text.
		/// </summary>
		public int BonusRate {
			get { return bonusRate; }
			set { bonusRate = value; }
		}

		public int BonusType {
			get { return bonusType; }
			set { bonusType = value; }
		}

		public string DisplayName {
			get { return displayName;}
			set {displayName = value;}
		}

		public string RewardDiscription {
			get { return rewardName; }
			set { rewardName = value; }
		}

		public string SubName {
			get { return subName;}
			set {subName = value;}
		}
		/// <summary>
		/// Produces displayName in two steps. First, the asset category picks the item's name from
		/// master data or a localized key. Then the reward type picks a sentence format that gets
		/// the name and a count. MONSTER_CHUNK builds its whole sentence and returns early, and
		/// unhandled categories return with the "DROP_FAILED" text.
		/// </summary>
		private void InitItemRewardMessage(string itemName = "")
		{
			switch (this.assetCategory)
			{
			case AssetData.CATEGORY.STAR_PIECE:
				itemName = UIManager.LocalizeKey("SHOP_CRYSTAL", "クリスタル");
				break;
			case AssetData.CATEGORY.ITEM:
				// The record and monster lookups in these cases are dereferenced without a null
				// check. Only SOUL_BERRY and ARTIFACT fall back when the lookup returns null.
				ItemTable.ItemData itemTable = MasterDataAssets.GetItemData(this.assetId);
				itemName = itemTable.Name;
				break;
			// Keeps the name passed in, which the event-drop constructor supplies.
			case AssetData.CATEGORY.TREASURE_EVENT:
				break;
			case AssetData.CATEGORY.MONSTER:
				monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(this.assetId);
				itemName = master.MonsterName;		
				break;
			// A monster piece names both the monster and its piece number. The chunk id is mapped
			// to a monster id to get the monster name, and the chunk record's SortId picks the
			// number text.
			case AssetData.CATEGORY.MONSTER_CHUNK:
				MonsterChunkTable.MonsterChunkData monsterChunkTable = MasterDataAssets.GetMonsterChunkRecord(this.assetId);
				int monsterId = masterDataManager.Instance.monsterChunkIdToMonsterId(this.assetId);
				monsterMasterData master2 = masterDataManager.Instance.getMonsterMasterData(monsterId);
				
				string prefix = string.Empty;
				// rewardType is already set here because InitRewardType runs earlier in both
				// constructors. Soul, ability and seasonal pieces get a localized prefix followed
				// by a line break.
				if (rewardType == REWARD_TYPE.REWARD_SOUL)
				{
					prefix = UIManager.LocalizeKey("STAGE_CLEAR_ITEM_BY_SOUL", "ソウル報酬で");
					prefix += "\n";
				}
				else if (rewardType == REWARD_TYPE.REWARD_ABILITY)
				{
					prefix = UIManager.LocalizeKey("STAGE_CLEAR_ITEM_BY_ABILITY", "アビリティ報酬で");
					prefix += "\n";
				}
				else if (rewardType == REWARD_TYPE.REWARD_SEASONAL)
				{
					prefix = UIManager.LocalizeKey("STAGE_CLEAR_ITEM_BY_SEASONAL", null);
					prefix += "\n";
				}

				string f = UIManager.LocalizeKey("RESULT_ITEM_TEXT", "{0} かけら{1} を \\n{2}つ 手に入れた");
				// The piece-number key is "MONSTER_PIECE_NUMBER_NAME_" plus SortId, with the
				// SortId digits as the fallback. For example, SortId 3 looks up
				// "MONSTER_PIECE_NUMBER_NAME_3" and falls back to "3". The third argument is the
				// count.
				itemName = prefix + string.Format(f, master2.MonsterName, UIManager.LocalizeKey("MONSTER_PIECE_NUMBER_NAME_" + monsterChunkTable.SortId, string.Concat(new object[]
				{
					monsterChunkTable.SortId
				})), this.num);
				// The early return skips the reward-type formats below, so a piece never gets a
				// "clear reward" style sentence.
				displayName = itemName;
				return;
			case AssetData.CATEGORY.MATERIAL_CHUNK:
				MonsterEvolutionPieceTable.MonsterEvolutionPieceData monsterEvolutionPieceTable = MasterDataAssets.GetMonsterStone(this.assetId);
				itemName = monsterEvolutionPieceTable.Name;
				break;
			case AssetData.CATEGORY.SOUL_CHUNK:
				MonsterSoulPieceTable.MonsterSoulPieceData monsterSoulPieceTable = MasterDataAssets.GetMonsterSeed(this.assetId);
				itemName = monsterSoulPieceTable.Name;
				break;
			case AssetData.CATEGORY.GAME_MONEY:
				itemName = UIManager.LocalizeKey("SHOP_MANA", "マナ");
				break;
			case AssetData.CATEGORY.MATERIAL:
				MaterialTable.MaterialData evolutionMaterial = MasterDataAssets.GetEvolutionMaterialRecord(this.assetId);
				itemName = evolutionMaterial.Name;
				break;
			case AssetData.CATEGORY.SOUL_BERRY:
				MonsterSoulBerryTable.MonsterSoulBerryData berry = MasterDataAssets.GetMonsterBerry(this.assetId);
				if (berry != null)
				{
					itemName = berry.Name;
				}
				else
				{
					itemName = UIManager.LocalizeKey("SOUL_BERRY_NAME", "ソウルベリー");
				}
				break;
			case AssetData.CATEGORY.ARTIFACT:
				{
					ArtifactMasterCache artifact = Singleton<ArtifactManager>.Instance.GetArtifactMaster(this.assetId);
					if (artifact != null)
					{
						itemName = artifact.Name;
					}
					else
					{
						itemName = string.Empty;
					}
					// The artifact name, or an empty string when the artifact is not found, is
					// wrapped in the card-name format.
					string format = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_ARTIFACT", "アビリティカード「{0}」");
					itemName = UIUtil.Format(format, new object[] { itemName });
				}
				break;
			default:
				// Unlisted categories get only the failure text. rewardName and subName are still
				// built by the other Init methods.
				displayName = UIManager.LocalizeKey("DROP_FAILED", "失敗");
				return;
			}
			// This format is the default for any reward type the switch below does not list, such
			// as NONE or the REWARD_SKILL_* values.
			string format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_DROP", "{0}を{1}手に入れた");
			switch (rewardType)
			{
			case REWARD_TYPE.REWARD_CLEAR:
			case REWARD_TYPE.REWARD_ENEMY_DROP:
				// Materials from clear or enemy-drop rewards keep the plain "obtained" wording.
				// Every other category names the clear reward.
				if (this.assetCategory == AssetData.CATEGORY.MATERIAL)
				{
					format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_DROP", "{0}を{1}手に入れた");
				}
				else
				{
					format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_CLEAR", "クリア報酬で{0}を{1}手に入れた");
				}
				break;
			case REWARD_TYPE.REWARD_NO_CONTINUE:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_NO_CONTINUE", "ノーコン報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_FIRST_CLEAR:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_FIRST_CLEAR", "初回クリア報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_ALL_PARTY_BACK:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_ALL_PARTY_BACK", "全員生還報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_MULTI_PLAY:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_MULTI_PLAY", "みんなでプレイ報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_FIRST_GROUP_UP:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_FIRST_GROUP_UP", "初顔合わせ報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_HOST:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_HOST", "オーナー報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_DROP:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_DROP", "{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_SINGLE:
				// Unlike most formats this one takes three arguments, with the floor number first.
				// The formatting below passes m_prizeId in that slot for REWARD_SINGLE.
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_SINGLE", "{0}階クリア報酬で{1}を{2}手に入れた");
				break;
			case REWARD_TYPE.REWARD_SOUL:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_SOUL", "ソウル報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_BEGINNER_SP:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_BEGINNER_SP", "初クリア支援ボーナスで{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_SOLO_NO_CONTINUE:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_SOLO_NO_CONTINUE", "ひとりでノーコンボーナスで{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_BROTHER_BONUS:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_BROTHER_BONUS", " フレンドボーナスで{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_SPECIAL:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_SPECIAL", "クリア条件達成報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_REQUIREMENT:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REQUIREMENT", "チャレンジ報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_ABILITY:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_ABILITY", "アビリティ報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_TRY:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_TRY", "挑戦報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_SPEED_CLEAR:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_SPEED_CLEAR", "最速攻略報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_SCORE_CLEAR:
				// Also three arguments, with the score threshold first. It is filled from exValue
				// below.
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_SCORE_CLEAR", "{0}スコア達成報酬で{1}を{2}手に入れた");
				break;
			case REWARD_TYPE.REWARD_ARENA_PLAYER:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_ARENA_PLAYER_CLEAR", "プレイヤーバトル報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_BATTLE_ARENA:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_ARENA_CLEAR", "アリーナバトル報酬で{0}を{1}手に入れた");
				break;
			case REWARD_TYPE.REWARD_SEASONAL:
				format2 = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_SEASONAL", null);
				break;
			}
			string countText = string.Empty;
			// Money puts the amount in front of the name with thousands separators, for example
			// 12345 becomes "12,345" followed by the mana name. The count argument is then left
			// empty so the amount is not shown twice.
			if (this.assetCategory == AssetData.CATEGORY.GAME_MONEY)
			{
				countText = string.Format("{0:#,##0}", this.num);
				itemName = string.Format("{0}{1}", countText, itemName);
				if (this.rewardType == REWARD_TYPE.REWARD_SINGLE)
				{
					this.displayName = string.Format(format2, this.m_prizeId, itemName, string.Empty);
				}
                else if (this.rewardType == REWARD_TYPE.REWARD_SCORE_CLEAR)
                {
                    this.displayName = string.Format(format2, this.exValue.ToString("#,##0"), itemName, string.Empty);
                }
				else
				{
					this.displayName = string.Format(format2, itemName, string.Empty);
				}
			}
			else
			{
				// A count is shown only for more than one unit, or always for crystals. A single
				// ordinary item gets an empty count, so the sentence reads without a number.
				if (this.num > 1 || this.assetCategory == AssetData.CATEGORY.STAR_PIECE)
				{
					countText = string.Format(UIManager.LocalizeKey("ITEM_NUM", "{0}つ"), this.num);
					if (this.assetCategory == AssetData.CATEGORY.GAME_MONEY)
					{
						countText = this.num.ToString();
					}
					else if (this.assetCategory == AssetData.CATEGORY.MONSTER)
					{
						// Monsters are counted with their own counter word instead of the generic
						// item one.
						countText = string.Format(UIManager.LocalizeKey("MONSTER_NUM", "{0}体"), this.num);
					}
				}
				if (this.rewardType == REWARD_TYPE.REWARD_SINGLE)
				{
					this.displayName = string.Format(format2, this.m_prizeId, itemName, countText);
				}
                else if (this.rewardType == REWARD_TYPE.REWARD_SCORE_CLEAR)
                {
                    this.displayName = string.Format(format2, this.exValue.ToString("#,##0"), itemName, countText);
                }
				else
				{
					this.displayName = string.Format(format2, itemName, countText);
				}
			}
		}

		/// <summary>
		/// Sets rewardName, the short label for the reward source. It starts from the clear-reward
		/// label, which stays in place when the type has no case and the warning is logged.
		/// </summary>
		private void InitRewardDiscription()
		{
			string discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_REWARD_CLEAR", "クリア報酬");

			switch(this.rewardType)
			{
			case REWARD_TYPE.REWARD_CLEAR:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_REWARD_CLEAR", "クリア報酬");
				break;
			case REWARD_TYPE.REWARD_NO_CONTINUE:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_NO_CONTINUE", "ノーコン報酬");
				break;
			case REWARD_TYPE.REWARD_FIRST_CLEAR:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_FIRST_CLEAR", "初回クリア報酬");
				break;
			case REWARD_TYPE.REWARD_ALL_PARTY_BACK:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_ALL_PARTY_BACK", "全員生還報酬");
				break;
			case REWARD_TYPE.REWARD_MULTI_PLAY:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_MULTI_PLAY", "みんなでプレイ報酬");
				break;
			case REWARD_TYPE.REWARD_FIRST_GROUP_UP:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_FIRST_GROUP_UP", "初顔合わせ報酬");
				break;
			case REWARD_TYPE.REWARD_HOST:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_HOST", "オーナー報酬");
				break;
			case REWARD_TYPE.REWARD_DROP:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_REWARD_DROP", "クリア報酬");
				break;
			case REWARD_TYPE.REWARD_SINGLE:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_SINGLE", "{0}階クリア報酬");
				// The floor number is m_prizeId, the same value the SOLO prize category carries.
				discription = string.Format(discription, m_prizeId);
				break;
			case REWARD_TYPE.REWARD_SOUL:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_SOUL", "ソウルボーナス報酬");
				break;
			case REWARD_TYPE.REWARD_BEGINNER_SP:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_BEGINNER_SP", "初クリア支援ボーナス");
				break;
			case REWARD_TYPE.REWARD_SOLO_NO_CONTINUE:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_SOLO_NO_CONTINUE", "ひとりでノーコン報酬");
				break;
			case REWARD_TYPE.REWARD_BROTHER_BONUS:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_BROTHER_BONUS", "フレンド報酬");
				break;
			case REWARD_TYPE.REWARD_SPECIAL:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_SPECIAL", "クリア条件達成報酬");
				break;
			case REWARD_TYPE.REWARD_REQUIREMENT:
				discription = UIManager.LocalizeKey("TAG_REQUIREMENT_REWARD", "チャレンジ報酬");
				break;
            case REWARD_TYPE.REWARD_ENEMY_DROP:
                discription = UIManager.LocalizeKey("STAGE_REWARD_TYPE_ENEMY_DROP", "撃破報酬");
                break;
			case REWARD_TYPE.REWARD_ABILITY:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_ABILITY", "アビリティ報酬");
				break;
			case REWARD_TYPE.REWARD_TRY:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_TRY", "挑戦報酬");
				break;
			case REWARD_TYPE.REWARD_SPEED_CLEAR:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_SPEED_CLEAR", "最速攻略報酬");
				break;
			case REWARD_TYPE.REWARD_SCORE_CLEAR:
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_SCORE_CLEAR", "{0}スコア達成報酬");
				break;
			case REWARD_TYPE.REWARD_ARENA_PLAYER :
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_ARENA_PLAYER", "プレイヤーバトル報酬");
				break;
			case REWARD_TYPE.REWARD_BATTLE_ARENA :
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_ARENA_ARENA", "アリーナバトル報酬");
				break;
			case REWARD_TYPE.REWARD_SEASONAL :
				discription = UIManager.LocalizeKey("STAGE_CLEAR_DISC_SEASONAL", null);
				break;
			default:
				Debug.LogWarning("存在しない報酬タイプ");
				break;
			}

            // Only the score reward label has a placeholder, which is filled with exValue using
            // thousands separators. Other labels are used as they are.
            if (this.rewardType == REWARD_TYPE.REWARD_SCORE_CLEAR)
            {
                this.rewardName = string.Format(discription, this.exValue.ToString("#,##0"));
            }
            else
            {
                this.rewardName = discription;
            }
		}

		/// <summary>
		/// Only monster pieces get a second line, their piece number. It uses the same key and
		/// SortId fallback as the piece sentence. The other listed categories leave it empty, and
		/// unlisted ones log a warning and also leave it empty.
		/// </summary>
		private void InitSubName()
		{
			this.subName = string.Empty;
			switch (this.assetCategory)
			{
			case AssetData.CATEGORY.STAR_PIECE:
				break;
			case AssetData.CATEGORY.ITEM:
				break;
			case AssetData.CATEGORY.TREASURE_EVENT:
				break;
			case AssetData.CATEGORY.MONSTER:
				break;
			case AssetData.CATEGORY.MONSTER_CHUNK:
				MonsterChunkTable.MonsterChunkData monsterChunkTable = MasterDataAssets.GetMonsterChunkRecord(this.assetId);
				this.subName = UIManager.LocalizeKey("MONSTER_PIECE_NUMBER_NAME_" + monsterChunkTable.SortId, string.Concat(new object[]
				{
					monsterChunkTable.SortId
				}));
				return;
			case AssetData.CATEGORY.MATERIAL:
				break;
			default:
				Debug.LogWarning("予期せぬアセットカテゴリ");
				break;
			}
		}

        /// <summary>
        /// Maps a prize category and prize id to a reward type. QUEST uses the id itself as the
        /// type, for example id 4 gives REWARD_FIRST_CLEAR. EVENT and SOLO_TOWER add their mask
        /// offsets to the id. SPECIAL with id 1 becomes the solo no-continue reward, and any other
        /// SPECIAL id becomes REWARD_SPECIAL. The other categories ignore the id, and unknown
        /// categories log an error and return NONE.
        /// </summary>
        public static ResultItem.REWARD_TYPE GetRewardType(int _prizeCategory, int _prizeId)
        {
            ResultItem.REWARD_TYPE curType = REWARD_TYPE.NONE;

            switch (_prizeCategory)
            {
            case (int)PRIZE_CATEGORY.QUEST:
                // No range check: an id that is not a declared member is returned as an unnamed
                // REWARD_TYPE, and later lookups treat it through their default branches.
                curType = (REWARD_TYPE)_prizeId;
                break;
            case (int)PRIZE_CATEGORY.SOUL_LUCK:
                curType = REWARD_TYPE.REWARD_SOUL;
                break;
            case (int)PRIZE_CATEGORY.SOLO:
                curType = REWARD_TYPE.REWARD_SINGLE;
                break;
            case (int)PRIZE_CATEGORY.EVENT:
                curType = (REWARD_TYPE)(_prizeId + REWARD_SKILL_MASK);
                break;
            case (int)PRIZE_CATEGORY.ARENA:
                curType = REWARD_TYPE.REWARD_BATTLE_ARENA;
                break;
            case (int)PRIZE_CATEGORY.SPECIAL:
                if (_prizeId == 1)
                {
                    curType = REWARD_TYPE.REWARD_SOLO_NO_CONTINUE;
                }
                else
                {
                    curType = REWARD_TYPE.REWARD_SPECIAL;
                }
                break;
            case (int)PRIZE_CATEGORY.ABILITY:
                curType = REWARD_TYPE.REWARD_ABILITY;
                break;
            case (int)PRIZE_CATEGORY.SOLO_TOWER:
                curType = (REWARD_TYPE)(_prizeId + REWARD_SOLO_TOWER_MASK);
                break;
            case (int)PRIZE_CATEGORY.REQUIREMENT_REWARD:
                curType = REWARD_TYPE.REWARD_REQUIREMENT;
                break;
            case (int)PRIZE_CATEGORY.ARENA_WITH_PLAYER:
                curType = REWARD_TYPE.REWARD_ARENA_PLAYER;
                break;
            case (int)PRIZE_CATEGORY.SEASONAL:
                curType = REWARD_TYPE.REWARD_SEASONAL;
                break;
            default:
                Debug.LogError("存在しないprize category ");
                curType = REWARD_TYPE.NONE;
                break;
            }

            return curType;
		}

		private void InitRewardType()
		{
			rewardType = GetRewardType((int)m_prizeCategory, m_prizeId);
		}

		/// <summary>
		/// Has an empty body, so calling it has no effect.
		/// </summary>
		public void Play()
		{
		}

		private string displayName;	// 「ソウルズマテリアル × 1 を手に入れた」
		private string rewardName;	// 「クリア報酬」
		private string subName;		// メインで言っている奴の一行下(主にかけらの番号)

		private int assetId;
		private AssetData.CATEGORY assetCategory;
		private int num;
		/// <summary>
		/// Total count from the event drop record. It stays 0 for items built from reward records.
		/// </summary>
		private int max;
		/// <summary>
		/// Besides selecting the reward type, this is the floor number shown for REWARD_SINGLE
		/// texts.
		/// </summary>
		private int m_prizeId;
		private PRIZE_CATEGORY m_prizeCategory;
		private REWARD_TYPE rewardType;

		// 以下、イベントドロップ用
		private int eventId;
		/// <summary>
		/// Raw ribbon value from the reward record, exposed through RibbonType as an enum.
		/// </summary>
		private int ribbonType;
		private int ribbonId;
		/// <summary>
		/// Set to 100 for reward records and copied from the record for event drops.
		/// </summary>
		private int bonusRate;
		private int bonusType;

        // 以下、追加情報
        private int exValue;
	} 

public class ScoreData
{
	/// スコア表示用データ
	public ScoreData(JSONObject json)
	{
		// Each field is read only when present, so missing keys keep the initializer value of 0.
		if (json.HasField("score"))
		{
			score = json.GetInt("score", 0);
		}
		if (json.HasField("scoreId"))
		{
			scoreId = json.GetInt("scoreId", 0);
		}
		if (json.HasField("scoreCategory"))
		{
			scoreCategory = json.GetInt("scoreCategory", 0);
		}
	}

	/// <summary>
	/// Leaves all fields at their defaults. The values are then expected to be filled in through
	/// the setters.
	/// </summary>
	public ScoreData()
	{
	}

	// スコア
	private int score = 0;
	public int Score
	{
		get { return score; }
		set { score = value; }
	}

	// スコアID
	//=====================================
	// ** SCORE ID 一覧 **
	// 詳しくはMasterTableが参照してください
	//-------------------------------------
	// ソロ支援スコア
	// - 階層ボーナススコア
	//	 getId 1	@オーバーキル
	//	 getId 2	@撃破ターン数
	//	 getId 3	@被ダメージ
	//	 getId 4	@平均コンボ数	
	//	 getId 5	@ノーダメージ撃破ボーナス	
	//	 getId 6	@一撃撃破ボーナス	
	//	 getId 7	@ピース操作時間
	//	 getId 8	@秒間攻撃力
	//	 getId 9	@全員生還
	//	 getId 10 先頭撃破数
	//  ** Multi **
	//	 getId 11 全バトルノーダメージ	
	//	 getId 12 全バトル一撃撃破	
	private int scoreId = 0;
	/// <summary>
	/// Only meaningful for title lookup together with ScoreCategory; the ids are listed in
	/// SOLO_TOWER_SCORE_ID.
	/// </summary>
	public int ScoreID
	{
		get { return scoreId; }
		set { scoreId = value; }
	}

	/// <summary>
	/// Constant ids compared against ScoreID in ScoreTitle. The numbers 1 to 12 match the list in
	/// the comment above scoreId.
	/// </summary>
	public class SOLO_TOWER_SCORE_ID
	{
		public const int OVER_KILL_BONUS = 1; // オーバーキル（撃破時の敵のHPの貯まり具合）
		public const int TURN_BONUS = 2; // 撃破ターン数
		public const int DAMAGE_TAKEN_BONUS = 3; // 与ダメージ量（被ダメージ）
		public const int AVERAGE_COMBO_BONUS = 4; // 平均コンボ数
		public const int NO_DAMAGE_BONUS = 5; // ノーダメージキルボーナス
		public const int ONE_TURN_KILL_BONUS = 6; // 一撃キルボーナス
		public const int PIECE_OPERATION_TIME_BONUS = 7; // ピース操作時間
		public const int BATTLE_SCORE = 8; // 「秒間攻撃力ボーナス」に該当
		public const int NO_DEATH_BONUS = 9; // 全バトル生存出来る（誰も死なない）
		public const int CLEAR_FLOOR_NUM_BONUS = 10; // 先頭撃破
		public const int ALL_NO_DAMAGE_BONUS = 11; // 全バトルノーダメージ
		public const int ALL_ONE_TURN_KILL_BONUS = 12; // 全バトル一撃撃破
	}

	// スコア付与理由カテゴリ一覧
	public class SCORE_CATEGORY
	{
		public const int SOLO_TOWER_SCORE = 1;
	}

	// スコアカテゴリ
	private int scoreCategory = 0;
	/// <summary>
	/// ScoreTitle maps ids to titles only when this equals SCORE_CATEGORY.SOLO_TOWER_SCORE.
	/// </summary>
	public int ScoreCategory
	{
		get { return scoreCategory; }
		set { scoreCategory = value; }
	}

	string messageKey = string.Empty;
	/// <summary>
	/// When non-empty, it overrides the id-based title lookup in ScoreTitle.
	/// </summary>
	public string MessageKey
	{
		get { return messageKey; }
		set { messageKey = value; }
	}

	// スコア表示用の文面を取得する
	public string ScoreTitle
	{
		get {
			// An explicit message key wins over the id-based lookup, and it is localized with no
			// fallback text.
			if (messageKey != string.Empty) {
				return UIManager.LocalizeKey(MessageKey, null);
			}
			// Id lookup needs a positive id and the solo tower category. An id of 0, another
			// category, or an id outside 1 to 12 falls through to an empty title.
			if (ScoreID > 0 && ScoreCategory == SCORE_CATEGORY.SOLO_TOWER_SCORE)
			{
				switch (ScoreID)
				{
				case SOLO_TOWER_SCORE_ID.OVER_KILL_BONUS :
					return UIManager.LocalizeKey("OVER_KILL_BONUS", "オーバーキルボーナス");
				case SOLO_TOWER_SCORE_ID.TURN_BONUS :
					return UIManager.LocalizeKey("TURN_BONUS", "撃破ターンボーナス");
				case SOLO_TOWER_SCORE_ID.DAMAGE_TAKEN_BONUS :
					return UIManager.LocalizeKey("DAMAGE_TAKEN_BONUS", "被ダメージボーナス");
				case SOLO_TOWER_SCORE_ID.AVERAGE_COMBO_BONUS :
					return UIManager.LocalizeKey("AVERAGE_COMBO_BONUS", "平均コンボボーナス");
				case SOLO_TOWER_SCORE_ID.NO_DAMAGE_BONUS :
					return UIManager.LocalizeKey("NO_DAMAGE_BONUS", "ノーダメージボーナス");
				case SOLO_TOWER_SCORE_ID.ONE_TURN_KILL_BONUS :
					return UIManager.LocalizeKey("ONE_TURN_KILL_BONUS", "1ターンキルボーナス");
				case SOLO_TOWER_SCORE_ID.PIECE_OPERATION_TIME_BONUS :
					return UIManager.LocalizeKey("PIECE_OPERATION_TIME_BONUS", "ピース操作時間ボーナス");
				case SOLO_TOWER_SCORE_ID.BATTLE_SCORE :
					return UIManager.LocalizeKey("BATTLE_SCORE", "バトルスコア");
				case SOLO_TOWER_SCORE_ID.NO_DEATH_BONUS :
					return UIManager.LocalizeKey("NO_DEATH_BONUS", "全員生還ボーナス");
				case SOLO_TOWER_SCORE_ID.CLEAR_FLOOR_NUM_BONUS :
					return UIManager.LocalizeKey("CLEAR_FLOOR_NUM_BONUS", "先頭勝利数ボーナス");
				case SOLO_TOWER_SCORE_ID.ALL_NO_DAMAGE_BONUS :
					return UIManager.LocalizeKey("ALL_NO_DAMAGE_BONUS", "全バトルノーダメージ");
				case SOLO_TOWER_SCORE_ID.ALL_ONE_TURN_KILL_BONUS :
					return UIManager.LocalizeKey("ALL_ONE_TURN_KILL_BONUS", "全バトル1ターンキル");
				}
			}
			return string.Empty;
		}
	}
}
