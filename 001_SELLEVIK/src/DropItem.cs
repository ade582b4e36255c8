using UnityEngine;

/// <summary>
/// A reward as the drop lists, windows and icons show it: its kind (DROPTYPE, from the asset
/// category of the reply), icon id (the monster, material, item ... id), texts, how many, and
/// where the player stands with it (got it, needs it, can evolve with it now). A stage's drop rows
/// are [prize category, prize id, asset category, icon id, count, value, progress].
/// </summary>
public class DropItem
{
	public enum DROPTYPE
	{
		NONE,
		MONSTER,
		MATERIAL,
		CRYSTAL,
		CHUNK,
		TREASURE,
		MATERIAL_CHUNK,
		SOUL_SEED,
		SOUL_BERRY,
		ARENA_COIN,
		ITEM,
		MANA,
		TITLE,
		ARTIFACT,
		WEAPON,
	}

	public enum ITEM_STATE
	{
		NONE,
		/// <summary>The player does not have it.</summary>
		NOT_GET,
		/// <summary>The player has it.</summary>
		ALREADY_GET,
		/// <summary>The player has no more use for it (a material whose evolution is done).</summary>
		USED,
	}

	// 素材のレア度（ドロップ行の値・リボン種別）
	public enum MATERIAL_RARITY
	{
		NORMAL,
		RARE,
		SUPER_RARE,
	}

	public enum MATERIAL_STATE
	{
		NONE,
		/// <summary>The player holds the monster the material evolves: it can evolve at once.</summary>
		RIGHT_NOW,
	}

	public DROPTYPE Type;
	public int IconID;
	public int Num;
	public string Info = string.Empty;
	public ITEM_STATE State = ITEM_STATE.NONE;
	public MATERIAL_STATE MaterialState = MATERIAL_STATE.NONE;
	public int prizeCategory;
	public int prizeId;
	public int StageId;
	public int DropRewardProgress;

	/// <summary>
	/// How many the player holds.
	/// </summary>
	public int Owned;

	/// <summary>
	/// The drop rate the list shows with the reward.
	/// </summary>
	public float Rate;

	private MATERIAL_RARITY m_rarity = MATERIAL_RARITY.NORMAL;

	public DropItem()
	{
	}

	public DropItem(DROPTYPE type, int iconId)
	{
		Type = type;
		IconID = iconId;
	}

	public DropItem(DROPTYPE type, int iconId, string info, ITEM_STATE state) : this(type, iconId)
	{
		Info = info;
		State = state;
	}

	public DropItem(DROPTYPE type, int iconId, string info, ITEM_STATE state, float rate) : this(type, iconId, info, state)
	{
		Rate = rate;
	}

	public DropItem(DROPTYPE type, int iconId, string info, ITEM_STATE state, int rate) : this(type, iconId, info, state, (float)rate)
	{
	}

	public DropItem(DROPTYPE type, int iconId, string info, ITEM_STATE state, MATERIAL_RARITY rarity) : this(type, iconId, info, state)
	{
		m_rarity = rarity;
	}

	//------------------------------------------------------------------
	// the reward's master records
	//------------------------------------------------------------------

	/// <summary>
	/// The asset category of the reward's kind.
	/// </summary>
	public AssetData.CATEGORY AssetCategory
	{
		get
		{
			switch (Type)
			{
			case DROPTYPE.MONSTER: return AssetData.CATEGORY.MONSTER;
			case DROPTYPE.MATERIAL: return AssetData.CATEGORY.MATERIAL;
			case DROPTYPE.CRYSTAL: return AssetData.CATEGORY.STAR_PIECE;
			case DROPTYPE.CHUNK: return AssetData.CATEGORY.MONSTER_CHUNK;
			case DROPTYPE.TREASURE: return AssetData.CATEGORY.TREASURE_EVENT;
			case DROPTYPE.MATERIAL_CHUNK: return AssetData.CATEGORY.MATERIAL_CHUNK;
			case DROPTYPE.SOUL_SEED: return AssetData.CATEGORY.SOUL_CHUNK;
			case DROPTYPE.SOUL_BERRY: return AssetData.CATEGORY.SOUL_BERRY;
			case DROPTYPE.ARENA_COIN:
			case DROPTYPE.ITEM: return AssetData.CATEGORY.ITEM;
			case DROPTYPE.MANA: return AssetData.CATEGORY.GAME_MONEY;
			case DROPTYPE.TITLE: return AssetData.CATEGORY.TITLE;
			case DROPTYPE.ARTIFACT: return AssetData.CATEGORY.ARTIFACT;
			case DROPTYPE.WEAPON: return AssetData.CATEGORY.WEAPON;
			}
			return AssetData.CATEGORY.NONE;
		}
	}

	/// <summary>
	/// The monster piece of a CHUNK reward.
	/// </summary>
	public MonsterChunkTable.MonsterChunkData ChunkData
	{
		get { return Type == DROPTYPE.CHUNK ? MasterDataAssets.GetMonsterChunkRecord(IconID) : null; }
	}

	/// <summary>
	/// The evolution stone of a MATERIAL_CHUNK reward.
	/// </summary>
	public MonsterEvolutionPieceTable.MonsterEvolutionPieceData MaterialStone
	{
		get { return Type == DROPTYPE.MATERIAL_CHUNK ? MasterDataAssets.GetMonsterStone(IconID) : null; }
	}

	/// <summary>
	/// The soul seed of a SOUL_SEED reward.
	/// </summary>
	public MonsterSoulPieceTable.MonsterSoulPieceData SoulSeed
	{
		get { return Type == DROPTYPE.SOUL_SEED ? MasterDataAssets.GetMonsterSeed(IconID) : null; }
	}

	/// <summary>
	/// The soul berry of a SOUL_BERRY reward.
	/// </summary>
	public MonsterSoulBerryTable.MonsterSoulBerryData SoulBerry
	{
		get { return Type == DROPTYPE.SOUL_BERRY ? MasterDataAssets.GetMonsterBerry(IconID) : null; }
	}

	/// <summary>
	/// True for a seasonal monster.
	/// </summary>
	public bool IsSeasonal
	{
		get
		{
			monsterMasterData monster = Type == DROPTYPE.MONSTER ? masterDataManager.Instance.getMonsterMasterData(IconID) : null;
			return monster != null && monster.IsSeasonal;
		}
	}

	//------------------------------------------------------------------
	// states
	//------------------------------------------------------------------

	public MATERIAL_RARITY GetMaterialRarity()
	{
		return m_rarity;
	}

	/// <summary>
	/// A material reward's rarity (the row's value) and where the player stands with it: USED when
	/// the monster it evolves has been evolved, ALREADY_GET when held, else NOT_GET; RIGHT_NOW
	/// when the player holds the monster it evolves.
	/// </summary>
	public void SetMaterialState(int rarity, int materialId)
	{
		m_rarity = (MATERIAL_RARITY)rarity;
		UserMonster userMonster = masterDataManager.Instance.userMonster;
		monsterMasterData monster = masterDataManager.Instance.getMaterialMonsterMasterData(materialId);
		bool evolved = monster != null && monster.NextEvolveMonster != null && userMonster.GetUserMonsterData(monster.NextEvolveMonster.MonsterId) != null;
		if (evolved)
		{
			State = ITEM_STATE.USED;
		}
		else
		{
			State = userMonster.hasMaterial(materialId) ? ITEM_STATE.ALREADY_GET : ITEM_STATE.NOT_GET;
		}
		MaterialState = !evolved && monster != null && userMonster.GetUserMonsterData(monster.MonsterId) != null ? MATERIAL_STATE.RIGHT_NOW : MATERIAL_STATE.NONE;
	}

	/// <summary>
	/// A monster reward's rarity (the row's value); State tells whether the player has one of its
	/// kind.
	/// </summary>
	public void SetMonsterRarity(int rarity)
	{
		m_rarity = (MATERIAL_RARITY)rarity;
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(IconID);
		State = monster != null && masterDataManager.Instance.userMonster.getMonsterByCategory(monster.MonsterCategoryId) != null ? ITEM_STATE.ALREADY_GET : ITEM_STATE.NOT_GET;
	}

	//------------------------------------------------------------------
	// conversions
	//------------------------------------------------------------------

	/// <summary>
	/// The reward kind of an asset category (subCategory is the category's sub kind; none of the
	/// kinds here depends on it).
	/// </summary>
	public static DROPTYPE ConvertAssetCategoryToDropType(int assetCategory, int subCategory = 0)
	{
		switch ((AssetData.CATEGORY)assetCategory)
		{
		case AssetData.CATEGORY.MONSTER: return DROPTYPE.MONSTER;
		case AssetData.CATEGORY.MATERIAL: return DROPTYPE.MATERIAL;
		case AssetData.CATEGORY.STAR_PIECE: return DROPTYPE.CRYSTAL;
		case AssetData.CATEGORY.MONSTER_CHUNK: return DROPTYPE.CHUNK;
		case AssetData.CATEGORY.TREASURE_EVENT: return DROPTYPE.TREASURE;
		case AssetData.CATEGORY.MATERIAL_CHUNK: return DROPTYPE.MATERIAL_CHUNK;
		case AssetData.CATEGORY.SOUL_CHUNK: return DROPTYPE.SOUL_SEED;
		case AssetData.CATEGORY.SOUL_BERRY: return DROPTYPE.SOUL_BERRY;
		case AssetData.CATEGORY.ITEM: return DROPTYPE.ITEM;
		case AssetData.CATEGORY.GAME_MONEY:
		case AssetData.CATEGORY.MANA: return DROPTYPE.MANA;
		case AssetData.CATEGORY.TITLE: return DROPTYPE.TITLE;
		case AssetData.CATEGORY.ARTIFACT: return DROPTYPE.ARTIFACT;
		case AssetData.CATEGORY.WEAPON: return DROPTYPE.WEAPON;
		}
		return DROPTYPE.NONE;
	}

	public static DROPTYPE ConvertAssetCategoryToDropType(AssetData.CATEGORY assetCategory, int subCategory = 0)
	{
		return ConvertAssetCategoryToDropType((int)assetCategory, subCategory);
	}

	/// <summary>
	/// The reward of a stage's drop row, or null when its asset category gives no reward kind.
	/// </summary>
	public static DropItem CreateDropItemFromIntArray(int[] row, int stageId)
	{
		if (row == null || row.Length < 6)
		{
			return null;
		}
		DropItem item = new DropItem(ConvertAssetCategoryToDropType(row[2]), row[3]);
		if (item.Type == DROPTYPE.NONE)
		{
			return null;
		}
		item.prizeCategory = row[0];
		item.prizeId = row[1];
		item.Num = row[4];
		item.StageId = stageId;
		if (item.Type == DROPTYPE.MATERIAL)
		{
			item.SetMaterialState(row[5], row[3]);
		}
		else if (item.Type == DROPTYPE.MONSTER)
		{
			item.SetMonsterRarity(row[5]);
		}
		if (row.Length > 6)
		{
			item.DropRewardProgress = row[6];
		}
		return item;
	}

	/// <summary>
	/// The name of a reward kind.
	/// </summary>
	public static string getDropTypeName(DROPTYPE type)
	{
		return UIManager.LocalizeKey("DROP_TYPE_" + type, s_typeNames[(int)type]);
	}

	private static readonly string[] s_typeNames =
	{
		string.Empty, "モンスター", "進化素材", "クリスタル", "モンスターのかけら", "イベントアイテム", "石のかけら",
		"種", "実", "アリーナコイン", "アイテム", "マナ", "称号", "聖痕", "武器",
	};

	//------------------------------------------------------------------
	// icons
	//------------------------------------------------------------------

	/// <summary>
	/// Shows the icon's rarity mark of that rarity (its children named after MATERIAL_RARITY) and
	/// its held mark (the child "Get") when the player has it.
	/// </summary>
	public static void ToogleMaterialRarity(GameObject icon, MATERIAL_RARITY rarity, ITEM_STATE state)
	{
		if (icon == null)
		{
			return;
		}
		foreach (MATERIAL_RARITY each in System.Enum.GetValues(typeof(MATERIAL_RARITY)))
		{
			Transform mark = icon.transform.FindChild(each.ToString());
			if (mark != null)
			{
				mark.gameObject.SetActive(each == rarity);
			}
		}
		Transform got = icon.transform.FindChild("Get");
		if (got != null)
		{
			got.gameObject.SetActive(state == ITEM_STATE.ALREADY_GET);
		}
	}

	/// <summary>
	/// Shows (or hides) the icon's "can evolve now" animation (its child "EvolutionAnim").
	/// </summary>
	public static void SetEvolutionAnim(GameObject icon, bool play)
	{
		Transform anim = icon != null ? icon.transform.FindChild("EvolutionAnim") : null;
		if (anim != null)
		{
			anim.gameObject.SetActive(play);
		}
	}

	/// <summary>
	/// Sets the text of the icon's label of that name; with setActive the icon is shown only when
	/// the text is not empty.
	/// </summary>
	public static void SetText(GameObject icon, string text, string labelName, bool setActive)
	{
		if (icon == null)
		{
			return;
		}
		Transform child = icon.transform.FindChild(labelName);
		UILabel label = child != null ? child.GetComponent<UILabel>() : icon.GetComponentInChildren<UILabel>(true);
		if (label != null)
		{
			label.text = text;
		}
		if (setActive)
		{
			icon.SetActive(!string.IsNullOrEmpty(text));
		}
	}
}
