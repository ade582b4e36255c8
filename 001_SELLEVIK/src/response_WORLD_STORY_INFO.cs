/*
 * Parses a story flag and an array of story entries, converting each entry into a WorldStoryInfo
 * and merging that entry's asset bundle versions into a dictionary keyed by file name.
 */
using System.Collections.Generic;

public class response_WORLD_STORY_INFO : responseBase
{
	public	List<WorldStoryInfo>	storyList		= new List<WorldStoryInfo>() ;
	public	Dictionary<string, AssetBundleVersionInfo> assetBundle = new Dictionary<string, AssetBundleVersionInfo>();
	
	public	response_WORLD_STORY_INFO( JSONObject json )
	{	
		if( json == null){
			return;
		}
		
		this.worldStoryFlg	= json.GetInt( "worldStoryFlg" );
		
		JSONObject worldStoryInfo = json.GetJSONObject( "worldStoryInfo" );
		// A missing, null or non-array worldStoryInfo leaves both collections empty, but
		// worldStoryFlg has already been set.
		if( worldStoryInfo == null || worldStoryInfo.IsNull || !worldStoryInfo.IsArray ){
			return;
		}
		
		for( int i = 0 ; i < worldStoryInfo.Count ; i++ )
		{
			response_WORLD_STORY_INFO_ITEM wsInfo	= new response_WORLD_STORY_INFO_ITEM( worldStoryInfo[i] );
			storyList.Add( wsInfo.CreateWorldStoryInfo() );
			
			
			List<AssetBundleVersionInfo> assetBundleList = wsInfo.CreateAssetBundleVersionInfo();
			foreach(AssetBundleVersionInfo item in assetBundleList)
			{
				// Null conversions are skipped, so they never reach the file-name lookup.
				if(item != null)
				{
					// Indexer assignment lets a later entry with the same file name replace an
					// earlier one instead of throwing, so the last one wins.
					assetBundle[item.FileName] = item;
				}
			}
		}
	}

	public int worldStoryFlg {
		get;
		private set;
	}

	public List<WorldStoryInfo>	GetWorldStoryInfo()
	{
		return storyList;
	}

	public Dictionary<string, AssetBundleVersionInfo> GetAssetBundleVersionInfoDict()
	{
		return assetBundle;
	}
}
