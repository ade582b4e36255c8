/*
 * Parses one story entry: effect settings, a message key, image ids, and optional main and sub
 * monsters. Each monster whose assetbundle has a non-empty assetbundlePath adds one bundle item,
 * so an entry holds zero to two. CreateWorldStoryInfo packs the values into a WorldStoryInfo, and
 * CreateAssetBundleVersionInfo converts each bundle item in the order it was added.
 */
using System.Collections.Generic;

public	class	response_WORLD_STORY_INFO_ITEM : responseBase	
{
	int												priority;
	int												monsterId;
	int												subMonsterId;
	int												monsterEffectType;
	int												effectType;
	bool											monsterEffectSoundFlg;
	bool											effectSoundFlg;
	string											messageKey;
	int												imgCategoryId;
	int												imgId;
	private	List<response_GET_ASSET_BUNDLE_INFO_ITEM>	assetBundle	= new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();
	
	public	response_WORLD_STORY_INFO_ITEM( JSONObject json )
	{	
		this.priority				= json.GetInt( "priority" );
		this.monsterEffectType		= json.GetInt( "monsterEffectType" );
		this.effectType				= json.GetInt( "effectType" );
		// Sound flags are true only for positive values, so 0 or any negative value means off.
		this.monsterEffectSoundFlg	= json.GetInt( "monsterEffectSoundFlg" ) > 0;
		this.effectSoundFlg			= json.GetInt( "effectSoundFlg" )        > 0;
		this.messageKey				= json.GetString( "messageKey" );
		// Image category and id default to 0 when absent.
		this.imgCategoryId			= json.GetInt ("imgCategoryId", 0);
		this.imgId					= json.GetInt ("imgId", 0);
		
		JSONObject monster = json.GetJSONObject( "monster" );
		// A missing or null monster object leaves monsterId at 0 and adds no bundle.
		if( monster != null && !monster.IsNull )
		{
			this.monsterId = monster.GetInt( "monsterId" );
			JSONObject assetBundle	= monster.GetJSONObject( "assetbundle" );
			// A bundle whose assetbundlePath is empty is skipped, so a monster can have an id and
			// still contribute no bundle.
			if( assetBundle != null && assetBundle.GetString( "assetbundlePath" ) != string.Empty )
			{
				this.assetBundle.Add (new response_GET_ASSET_BUNDLE_INFO_ITEM (assetBundle, false, 0));
			}
		}
		
		JSONObject sub = json.GetJSONObject( "submonster" );
		// The sub monster follows the same rules, with its id stored in subMonsterId and its
		// bundle added after the main monster's.
		if (sub != null && !sub.IsNull)
		{
			subMonsterId = sub.GetInt("monsterId");
			JSONObject subAssetBundle = sub.GetJSONObject ("assetbundle");
			if (subAssetBundle != null && subAssetBundle.GetString ("assetbundlePath") != string.Empty)
			{
				this.assetBundle.Add (new response_GET_ASSET_BUNDLE_INFO_ITEM (subAssetBundle, false, 0));
			}
		}
	}
	
	public	WorldStoryInfo	CreateWorldStoryInfo()
	{
		WorldStoryInfo wsInfo	= new WorldStoryInfo( priority, monsterId, subMonsterId, effectType, monsterEffectType,
		                                              monsterEffectSoundFlg, effectSoundFlg, messageKey,
		                                              imgCategoryId, imgId );
		return( wsInfo );
	}
	
	/// <summary>
	/// Returns a new list on each call, with one version info per bundle item, main monster first.
	/// </summary>
	public List<AssetBundleVersionInfo> CreateAssetBundleVersionInfo()
	{
		List<AssetBundleVersionInfo> returnList = new List<AssetBundleVersionInfo>();
		
		foreach (response_GET_ASSET_BUNDLE_INFO_ITEM item in assetBundle)
		{
			returnList.Add(item.CreateAssetBundleVersionInfo());
		}
		
		return returnList;
	}
}
