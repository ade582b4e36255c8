/// <summary>
/// One asset a reply or master record gives or asks: its category (the server's asset category
/// ids), the value within it (the monster, item, material ... id) and how many; with the texts
/// the screens show for it. Kept on the device as "category,value,num" (LocalBaseData).
/// </summary>
public class AssetData : LocalBaseData
{
	// アセットカテゴリ（サーバーのasset_category_id）
	public enum CATEGORY
	{
		NONE = 0,
		MONSTER = 1,
		STAR_PIECE = 2,
		CRYSTAL = STAR_PIECE,
		GAME_MONEY = 3,
		MANA = 4,
		TREASURE_EVENT = 5,
		USER_EXP = 6,
		MONSTER_CHUNK = 7,
		MONSTER_PIECE = MONSTER_CHUNK,
		MONSTER_EXP = 8,
		ABILITY = 9,
		ABILITY_GET = ABILITY,
		MANA_LEVELUP = 10,
		MANAWELL = MANA_LEVELUP,
		MANAWELL_UPGRADE = MANA_LEVELUP,
		ITEM = 11,
		MATERIAL = 12,
		EVOLVE_MATERIAL = MATERIAL,
		MATERIAL_CHUNK = 13,
		MATERIAL_EVOLVE_STONE = MATERIAL_CHUNK,
		BOSS_PIECE = MATERIAL_CHUNK,
		SOUL_CHUNK = 14,
		SEED = SOUL_CHUNK,
		MONSTER_SEED = SOUL_CHUNK,
		SOUL_BERRY = 15,
		SHARDS = SOUL_BERRY,
		MONSTER_BERRY = SOUL_BERRY,
		MAX_STAMINA = 16,
		TITLE = 17,
		ELEMENTAL_CARD = 18,
		GRADE_FRAME = 19,
		WEAPON = 20,
		ARENA_FREE_PASS = 21,
		PIECE_DROPINFO = 22,
		MISSION_CLEAR_GRADE_POINT_IMPOSITION = 23,
		ARTIFACT = 24,
		SPECIAL_STAMP = 25,
	}

	// GetAssetNameの値の種類
	public enum ASSET_TYPE
	{
		ASSET_ITEM_VALUE = (int)CATEGORY.ITEM,
	}

	public CATEGORY AssetCategoryId;
	public int AssetValue;
	public int AssetNum;

	/// <summary>
	/// Why or how the asset is given (a reward list shows it under the name).
	/// </summary>
	public string Description = string.Empty;

	/// <summary>
	/// The name a list shows for the asset when it names it otherwise than AssetName.
	/// </summary>
	public string AssetDisplayName = string.Empty;

	/// <summary>
	/// The ribbon (rarity mark) the asset shows in a reward list (0: none).
	/// </summary>
	public int RibbonType;

	public AssetData()
	{
	}

	public AssetData(CATEGORY category, int value, int num)
	{
		AssetCategoryId = category;
		AssetValue = value;
		AssetNum = num;
	}

	public AssetData(AssetData other)
	{
		AssetCategoryId = other.AssetCategoryId;
		AssetValue = other.AssetValue;
		AssetNum = other.AssetNum;
		Description = other.Description;
		AssetDisplayName = other.AssetDisplayName;
		RibbonType = other.RibbonType;
	}

	/// <summary>
	/// The asset's name (GetAssetName).
	/// </summary>
	public string AssetName
	{
		get { return GetAssetName(AssetCategoryId, AssetValue); }
	}

	/// <summary>
	/// The name of the asset of that category and value: the master record's name (monster, item,
	/// material, piece, stone, seed, berry, title, frame, weapon, artifact), else the category's.
	/// </summary>
	public static string GetAssetName(CATEGORY category, int value)
	{
		switch (category)
		{
		case CATEGORY.MONSTER:
			monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(value);
			return monster != null ? monster.MonsterName : string.Empty;
		case CATEGORY.ITEM:
			ItemTable.ItemData item = MasterDataAssets.GetItemData(value);
			return item != null ? item.Name : string.Empty;
		case CATEGORY.MATERIAL:
			MaterialTable.MaterialData material = MasterDataAssets.GetEvolutionMaterialRecord(value);
			return material != null ? material.Name : string.Empty;
		case CATEGORY.MONSTER_CHUNK:
			MonsterChunkTable.MonsterChunkData chunk = MasterDataAssets.GetMonsterChunkRecord(value);
			return chunk != null ? chunk.Name : string.Empty;
		case CATEGORY.MATERIAL_CHUNK:
			MonsterEvolutionPieceTable.MonsterEvolutionPieceData stone = MasterDataAssets.GetMonsterStone(value);
			return stone != null ? stone.Name : string.Empty;
		case CATEGORY.SOUL_CHUNK:
			MonsterSoulPieceTable.MonsterSoulPieceData seed = MasterDataAssets.GetMonsterSeed(value);
			return seed != null ? seed.Name : string.Empty;
		case CATEGORY.SOUL_BERRY:
			MonsterSoulBerryTable.MonsterSoulBerryData berry = MasterDataAssets.GetMonsterBerry(value);
			return berry != null ? berry.Name : string.Empty;
		case CATEGORY.TITLE:
			TitleTable.TitleData title = MasterDataAssets.GetTitleById(value);
			return title != null ? title.Name : string.Empty;
		case CATEGORY.GRADE_FRAME:
			FrameTable.FrameData frame = MasterDataAssets.GetFrameById(value);
			return frame != null ? frame.FrameName : string.Empty;
		case CATEGORY.WEAPON:
			WeaponMasterCache weapon = WeaponManager.Instance.GetWeaponMaster(value);
			return weapon != null ? weapon.FirstWpnName : string.Empty;
		case CATEGORY.ARTIFACT:
			ArtifactTable.ArtifactData artifact = MasterDataAssets.GetArtifact(value);
			return artifact != null ? artifact.ArtifactName : string.Empty;
		case CATEGORY.TREASURE_EVENT:
			return DataAgent.Instance.GetTreasureEventItemName();
		}
		return UIManager.LocalizeKey("ASSET_CATEGORY_" + category, category.ToString());
	}

	public static string GetAssetName(int category, int value)
	{
		return GetAssetName((CATEGORY)category, value);
	}

	public static string GetAssetName(ASSET_TYPE type, int value)
	{
		return GetAssetName((CATEGORY)type, value);
	}

	/// <summary>
	/// The line a reward list shows for the asset: its name and how many.
	/// </summary>
	public static string GetRewardMessage(CATEGORY category, int value, int num)
	{
		return UIUtil.Format(UIManager.LocalizeKey("REWARD_MESSAGE", "{0} x{1:n0}"), GetAssetName(category, value), num);
	}

	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);
		AssetCategoryId = (CATEGORY)PopInt();
		AssetValue = PopInt();
		AssetNum = PopInt();
		ResetWork();
		return true;
	}

	public override string GetDataString()
	{
		ResetWork();
		PushData((int)AssetCategoryId);
		PushData(AssetValue);
		PushData(AssetNum);
		return m_oStrData;
	}
}
