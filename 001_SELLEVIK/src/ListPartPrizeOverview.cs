/*
 * Shows one prize: when the data holds "AssetData", the title comes from the reward message, the
 * description from the asset or blank, and a touchable DropItemObject widget is created under
 * m_itemLocator; without that key, only the base set-up runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartPrizeOverview : UICommonWidget
{
	#region Field
	
	//--------------------------------------------------------------------------
	[SerializeField]
	protected Transform	m_itemLocator	= null;
	
	
	[SerializeField]
	protected UILabel	m_title			= null;
	
	
	[SerializeField]
	protected UILabel	m_description	= null;
	#endregion Field
	//--------------------------------------------------------------------------
	#region Original methods
	
	//--------------------------------------------------------------------------
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// data must not be null, and the "AssetData" value must be an AssetData or the cast
		// throws.
		if (data.ContainsKey ("AssetData"))
		{
			AssetData asset	= (AssetData) data[ "AssetData" ];

			m_title.text = AssetData.GetRewardMessage( asset.AssetCategoryId, asset.AssetValue, asset.AssetNum );
				
			if (!String.IsNullOrEmpty(asset.Description))
			{
				m_description.text = asset.Description;
			}
			else
			{
				m_description.text = string.Empty;
			}
			
			// DropItem生成
			DropItem	dropItem			=
				new DropItem(
					DropItem.ConvertAssetCategoryToDropType(
						( int ) asset.AssetCategoryId,
						0	// subCategory
						),
					asset.AssetValue,
					string.Empty,
					DropItem.ITEM_STATE.NONE,
					0f	// probability
				);
			
			dropItem.Num											= asset.AssetNum;
			
			Dictionary< string, object >	dropItemObjectData		= new Dictionary<string, object>();
			dropItemObjectData.Add( "DropItem", dropItem );
			dropItemObjectData.Add( "IsUseText", true );
			
			UIBase	dropItemObject			=
				UIManager.LoadCommonWidget(
					"DropItemObject",
					dropItemObjectData,
					m_itemLocator,
					true	// activate game object
					);
			
			// Touch is switched on in the created widget so the item can be tapped.
			DropItemObject	dropItemObjectScript	= dropItemObject.transform.GetComponent< DropItemObject >();
			dropItemObjectScript.setTouchenabled( true );
		}
	}
	#endregion Original methods
}
