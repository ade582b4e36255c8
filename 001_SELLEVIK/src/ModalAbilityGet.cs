/*
 * Fills a skill-acquired window. Initialize reads abilityId from the data, looks up that record in
 * the master data and, when it is found, shows its name, description and icon. A missing abilityId
 * key throws, and an unknown id leaves the labels unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

//スキルゲット画面
public class ModalAbilityGet : UIWindow
{
    //スキル名
    [SerializeField]
    private UILabel abilityName;

    //スキル説明
    [SerializeField]
    private UILabel abilityText;

    //スキルアイコン
    [SerializeField]
    private UITexture abilityIcon;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        //基底クラスの初期化
        base.Initialize(data, cb);
        //data->スキルidを取り出し、
        int abilityId = (int)data["abilityId"];
        //スキルマスターから id のレコードのデータを取得する
        AbilityTable.AbilityData abilityMaster = MasterDataAssets.GetAbilityRecord(abilityId);

        if (abilityMaster != null)
        {  
            this.SetAbility(abilityMaster);
        }
    }

    /// <summary>
    /// Every displayed value comes from the one master record; the icon is found by the record's
    /// AbilityId.
    /// </summary>
    private void SetAbility(AbilityTable.AbilityData abilityMaster)
    {
        //スキル名＝スキルマスタの名前
        abilityName.text = abilityMaster.Name;
        //スキル説明＝スキルマスタの説明
        abilityText.text = abilityMaster.Description;

        //アイコンの設定
        MonsterManager.SetAbilityIconTexture(abilityMaster.AbilityId, abilityIcon);
    }
}
