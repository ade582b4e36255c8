/*
 * Shows an ability-unlock popup. Initialize needs an "abilityId" entry and looks up its master
 * record, which SetAbility uses to fill the name, description and icon. If a positive "monsterId"
 * is also given, SetMonsterImage shows that monster's texture.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalMissionAbilityGet : UIWindow {

	//アビリティ名
	[SerializeField]
	UILabel abilityName;

	//アビリティ解説文
	[SerializeField]
	UILabel abilityText;

	//アビリティアイコン
	[SerializeField]
	UITexture abilityIcon;

	//モンスターテクスチャ
	[SerializeField]
	private UITexture monsterTexture;
	
	//初期化処理
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);

		// Without "abilityId" the method returns right after base setup, leaving the labels as
		// they are in the prefab.
		if(!data.ContainsKey("abilityId"))
		{
			return;
		}
		int abilityId = (int)data["abilityId"];
		int monsterMasterId = 0;
		if(data.ContainsKey("monsterId"))
        {
            monsterMasterId = (int)data["monsterId"];
        }

        AbilityTable.AbilityData abilityMaster = MasterDataAssets.GetAbilityRecord(abilityId);
        if(abilityMaster != null)
		{
			SetAbility(abilityMaster);
		}
		// monsterMasterId stays 0 when "monsterId" is absent, so no monster image is requested.
		if(monsterMasterId > 0)
		{
			SetMonsterImage(monsterMasterId);
		}
	}
	
	//技情報をセットする
	private void SetAbility(AbilityTable.AbilityData abilityMaster)
	{
		abilityName.text = abilityMaster.Name;
		abilityText.text = abilityMaster.Description;
		
		//アビリティアイコン
		MonsterManager.SetAbilityIconTexture(abilityMaster.AbilityId, abilityIcon);
	}

	//モンスター画像変更
    private void SetMonsterImage(int _monsterId)
    {
        // The monster texture slot may be left unassigned in the prefab, in which case the image
        // step is skipped.
        if(monsterTexture != null)
        {
            MonsterManager.SetMonsterTexture(_monsterId, monsterTexture);
        }
    }
}
