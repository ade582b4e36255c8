/*
 * Parses one deck member from JSON and converts it into a DungeonDeckMonster. Besides stats and
 * skill lists, it builds weapon data through BattleWeaponData and collects up to two bundle items,
 * one for the monster and one for the weapon, which the multi dungeon parser then gathers.
 */
using System.Collections.Generic;

public class response_WORLD_START_MULTI_DUNGEON_DECK_MONSTER : responseBase
{
	public int				ownerUserId;
	public int				userMonsterId;
	public int				monsterId;
	public int				level;
	public int				brother;
	public int				hp;
	public int				attack;
	public int				magic;
	public int				souls;
	public int[]			actionSkillIdList;
	public int[]			abilityIdList;
	public string			ownerUserNickName;
	public int				maxLevel;
	public BattleWeaponData	weaponData;
	
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundle = new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();
	
	public response_WORLD_START_MULTI_DUNGEON_DECK_MONSTER (JSONObject json)
	{
		ownerUserId							= json.GetInt("ownerUserId");
		ownerUserNickName = json.GetString("ownerUserName");
		userMonsterId						= json.GetInt("userMonsterId");
		monsterId							= json.GetInt("monsterId");
		level								= json.GetInt("level");
		brother								= json.GetInt("brotherFlg");
		hp									= json.GetInt("hp");
		attack								= json.GetInt("attack");
		actionSkillIdList					= json.GetIntArray("actionSkillIdList");
		maxLevel 							= json.GetInt ("maxLevel");
		magic 								= json.GetInt ("magic");
		souls 								= json.GetInt ("souls");
		abilityIdList 						= json.GetIntArray ("abilityIdList");

		// This key is assetBundle in camel case, unlike the lowercase assetbundle read for floors,
		// backgrounds and BGM tracks; a missing object adds no monster bundle.
		JSONObject assetBundleObj = json.GetJSONObject("assetBundle");
		if (assetBundleObj != null)
		{
			assetBundle.Add (new response_GET_ASSET_BUNDLE_INFO_ITEM (assetBundleObj, false, 0));
		}
		
		// Weapon data is built from the same member object, not from a nested weapon object.
		weaponData = BattleWeaponData.CreateByJson( json, false );
		if( weaponData != null ){
			// The weapon bundle is looked up only when weapon data exists, using its WeaponId, and
			// is skipped when that lookup returns null.
			response_GET_ASSET_BUNDLE_INFO_ITEM weaponAbInfo = BattleWeaponData.CreateAssetBundleInfo( json, weaponData.WeaponId );
			if( weaponAbInfo != null ){
				assetBundle.Add (weaponAbInfo);
			}
		}
	}

	public DungeonDeckMonster CreateDungeonDeckMonster()
	{		
		return new DungeonDeckMonster () {
			OwnerUserId		= ownerUserId,
			UserMonsterId	= userMonsterId,
			MonsterId		= monsterId,
			Level			= level,
			Brother			= brother,
			Hp				= hp,
			Attack			= attack,
			Soul			= souls,
			AbilityId		= abilityIdList,
			
			ActionSkillIdList = actionSkillIdList,
			WeaponData		= weaponData,
		};
	}
}
