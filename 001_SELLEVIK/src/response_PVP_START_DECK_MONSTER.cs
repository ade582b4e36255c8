/*
 * Extends the dungeon deck monster reply with the asset bundles a PvP start needs: one from
 * assetData and one built from the weapon id when weapon data was parsed.
 */
using UnityEngine;
using System.Collections.Generic;

public class response_PVP_START_DECK_MONSTER : response_WORLD_START_DUNGEON_DECK_MONSTER
{
	public List< response_GET_ASSET_BUNDLE_INFO_ITEM > assetBundle = new List< response_GET_ASSET_BUNDLE_INFO_ITEM >();

	public response_PVP_START_DECK_MONSTER( JSONObject json ) : base ( json )
	{
		JSONObject assetData = json.GetJSONObject( "assetData" );
		if( assetData != null ) {
			assetBundle.Add( new response_GET_ASSET_BUNDLE_INFO_ITEM( assetData, false, 0 ) );
		}

		// weaponData is filled by the base constructor, which runs before this body; a null result
		// from CreateAssetBundleInfo adds nothing.
		if ( weaponData != null ) {
			response_GET_ASSET_BUNDLE_INFO_ITEM res = BattleWeaponData.CreateAssetBundleInfo( json, weaponData.WeaponId );
			if ( res != null ) {
				assetBundle.Add( res );
			}
		}
	}
}
