/*
 * Shows one evolution material as an icon with its owned count, or, through ShowMaterialType, as
 * an attribute or species sprite. Awake caches the child widgets by path and hides the name label.
 * Initialize takes a userMaterialData from the data dictionary, looks up its master data by
 * material code and calls ShowUI to fill the name, count and texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetMaterialIcon : UIWindow
{
	private evolutionMaterialMasterData emmd;
	private userMaterialData umd;
	
	private GameObject nameLabel;
	private UILabel nameText;
	private UILabel numText;
	private UITexture materialIcon;
	private UISprite materialType;
	
	void Awake()
	{
		nameLabel = transform.FindChild("wrap/NameLabel").gameObject;
		nameText = transform.FindChild("wrap/NameLabel/NameText").GetComponent<UILabel>();
		nameLabel.SetActive(false);
		
		materialType = transform.FindChild("wrap/MaterialType").GetComponent<UISprite>();
		numText = transform.FindChild("wrap/MaterialNum").GetComponent<UILabel>();
		materialIcon = transform.FindChild("wrap/MaterialImage").GetComponent<UITexture>();
	}
	
	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		
		if(data != null)
		{
			// The as-cast yields null for a value of another type; when data is null, umd keeps
			// any value from an earlier call.
			umd = data["userMaterialData"] as userMaterialData;
		}
		if(umd != null)
		{
			emmd = masterDataManager.Instance.getEvolutionMaterialMasterData(umd.MaterialCode);
		}
		ShowUI();
	}
	
	public void ShowMaterialType(bool showAttribute, int i)
	{
		if(showAttribute){
			// For example i = 3 selects the sprite "MonsterAttribute_3"; the texture icon is
			// hidden so only the sprite shows.
			materialType.spriteName = "MonsterAttribute_" + i;
		}
		else{
			materialType.spriteName = "MonsterSpecies_" + i;
		}
		materialIcon.gameObject.SetActive(false);
	}
	
	private void ShowUI()
	{
		if(umd == null)
		{
			nameLabel.SetActive(false);
			numText.gameObject.SetActive(false);
			return;
		}
		
		materialType.gameObject.SetActive(false);
		numText.gameObject.SetActive(true);
		nameText.text = emmd.Name;
		numText.text = umd.MaterialNum.ToString();
		
		MonsterManager.SetEvolutionMaterialIconTexture(emmd.MaterialId, materialIcon);
		
		// A count of zero greys out the icon; any other count shows it in white.
		if(umd.MaterialNum == 0)
		{
			materialIcon.color = Color.grey;
		}
		else
		{
			materialIcon.color = Color.white;
		}
		
	}
	
	public void ShowNameLabel(bool visible)
	{
		if(umd != null)
		{
			nameLabel.SetActive(visible);
		}
	}
	
}
