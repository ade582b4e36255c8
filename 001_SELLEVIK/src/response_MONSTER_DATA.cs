/// <summary>
/// Parses one monster entry from JSON, but only when userMonsterId is present; otherwise every
/// field stays at its default and assetBundle stays null. With isFriend set, only the ids, souls,
/// status and asset bundle are read, so level, experience, skill, ability and ExAbilityId fields
/// remain zero or null. monsterStatus falls back to 0 when absent. The assetbundle object is
/// passed, together with isCompactAb and the monster id, to a response_GET_ASSET_BUNDLE_INFO_ITEM.
/// CreateUserMonsterData copies the parsed values into a userMonsterData, and
/// CreateAssetBundleVersionInfo delegates to that bundle item, returning null when none was parsed.
/// </summary>
public class response_MONSTER_DATA : responseBase
{
	public int user_monster_id;
	
	public int monster_id;
	public int level;
	public int level_limit_plus;
	public int ex;
	
	public int[] action_skill_id_list;
	public int souls;
	
	public int monster_status;

	public int[] ability_id_list;

	public string secretAbilityPercent;

	public int ExAbilityId;	// EXパッシブスキルID.
	
	public response_GET_ASSET_BUNDLE_INFO_ITEM assetBundle;
	
	public response_MONSTER_DATA (JSONObject json, bool isFriend = false, bool isCompactAb = false)
	{
		if (json != null && json.HasField ("userMonsterId"))
		{
			user_monster_id = json.GetInt ("userMonsterId");
			monster_id = json.GetInt ("monsterId");
			souls = json.GetInt ("souls");

			if (!isFriend)
			{
				level = json.GetInt ("level");
				level_limit_plus = json.GetInt ("levelLimitPlus");
				ex = json.GetInt ("ex");

				action_skill_id_list = json.GetIntArray ("actionSkillIdList");
				ability_id_list = json.GetIntArray ("secretAbilityIdList");
				secretAbilityPercent = json.GetString("secretAbilityPercent", "");

				ExAbilityId = json.GetInt("exAbilityId");
			}
			
			if (json.HasField ("monsterStatus"))
			{
				monster_status = json.GetInt ("monsterStatus");
			}
			else
			{
				monster_status = 0;
			}
			
			JSONObject assetBundleObj = json.GetJSONObject("assetbundle");
			assetBundle = new response_GET_ASSET_BUNDLE_INFO_ITEM(assetBundleObj, isCompactAb, monster_id);
		}
	}
	
	public userMonsterData CreateUserMonsterData()
	{
		return new userMonsterData()
		{
			UserMonsterId = user_monster_id,
			
			MonsterId = monster_id,
			Level = level,
			LevelLimitPlus = level_limit_plus,
			Souls = souls,
			Exp = ex,
			
			ActionSkillIdList = action_skill_id_list,
			AbilityIdList = ability_id_list,

			MonsterStatus = monster_status,
			SecretAbilityPercent = secretAbilityPercent,

			ExAbilityId = ExAbilityId,
		};
	}
	
	public AssetBundleVersionInfo CreateAssetBundleVersionInfo()
	{
		if (assetBundle != null)
		{
			return assetBundle.CreateAssetBundleVersionInfo();
		}
		return null;
	}
}
