
/// <summary>
/// One asset bundle that a reply names for download: {"fileName", "version", "saveType",
/// "accessPath", "hash"}. The compact form of a monster's bundle carries only {"ver",
/// "hashAndroid"} and takes its file from the monster id (Images/QuestMonster/monster_0012.unity3d);
/// a weapon's bundle is made from its hash, version and weapon id (CreateWeapon).
/// </summary>
public class response_GET_ASSET_BUNDLE_INFO_ITEM : responseBase
{
	private const string MONSTER_PATH = "Images/QuestMonster/monster_";
	private const string WEAPON_PATH = "Images/Weapon/Weapon_";
	private const string BUNDLE_EXTENSION = ".unity3d";

	public string fileName = string.Empty;
	public int version;
	public string saveType = string.Empty;
	public string accessPath = string.Empty;
	public string hash = string.Empty;

	private response_GET_ASSET_BUNDLE_INFO_ITEM()
	{
	}

	/// <summary>
	/// A missing block (null) gives an item with no file, which makes no download.
	/// </summary>
	public response_GET_ASSET_BUNDLE_INFO_ITEM(JSONObject json, bool isCompact, int monsterId)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		if (isCompact)
		{
			fileName = MONSTER_PATH + monsterId.ToString("D4") + BUNDLE_EXTENSION;
			version = json.GetInt("ver", 0);
			hash = json.GetString("hashAndroid", string.Empty);
			return;
		}
		fileName = json.GetString("fileName", string.Empty);
		version = json.GetInt("version", 0);
		saveType = json.GetString("saveType", string.Empty);
		accessPath = json.GetString("accessPath", string.Empty);
		hash = json.GetString("hash", string.Empty);
	}

	public static response_GET_ASSET_BUNDLE_INFO_ITEM CreateWeapon(string hash, int version, int weaponId)
	{
		response_GET_ASSET_BUNDLE_INFO_ITEM item = new response_GET_ASSET_BUNDLE_INFO_ITEM();
		item.fileName = WEAPON_PATH + weaponId.ToString("D4") + BUNDLE_EXTENSION;
		item.version = version;
		item.hash = hash ?? string.Empty;
		return item;
	}

	/// <summary>
	/// The download entry of this bundle; with no file named, an entry with no file name, which
	/// the downloads pass over.
	/// </summary>
	public AssetBundleVersionInfo CreateAssetBundleVersionInfo()
	{
		AssetBundleVersionInfo info = new AssetBundleVersionInfo(fileName, version, saveType, accessPath);
		info.UseHash = hash;
		return info;
	}
}
