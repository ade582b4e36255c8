/*
 * Shows a monster's image with the name, description and icon of the ability that the monster's
 * SecretAbilityId1 points to in master data. Initialize reads the monster id and fills the labels.
 * The image comes from a local asset when one exists; otherwise the monster asset bundle is
 * requested through APIAgent, which calls Success by name once the bundle is loaded.
 */
using UnityEngine;
using System.Collections.Generic;


public class WidgetMissionDetailAbility : UICommonWidget
{
	#region SERIALIZE_FIELDS
	[SerializeField] private UITexture monsterImage;
	[SerializeField] private UITexture abilityIcon;
	[SerializeField] private UILabel abilityName;
	[SerializeField] private UILabel abilityDesc;

	/// <summary>
	/// Holds the monster id between the asset-bundle request and the Success callback, which
	/// receives no argument of its own.
	/// </summary>
	private int loadimageMonsterId = 0;
	#endregion

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// 多言語化
		UIUtil.LocalizeObject(gameObject, false);

		int monsterId = (int)data["MonsterId"];
		SetMonsterData(monsterId);
	}

	private void SetMonsterData(int monsterId) {
		monsterMasterData monsterMaster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		// The labels and the image change only when both the monster record and its ability record
		// are found; otherwise the widget keeps whatever it showed before.
		if (monsterMaster != null) {
			AbilityTable.AbilityData abilityData = MasterDataAssets.GetAbilityRecord(monsterMaster.SecretAbilityId1);
			if (abilityData != null) {
				abilityName.text = abilityData.Name;
				abilityDesc.text = abilityData.Description;
				MonsterManager.SetAbilityIconTexture(abilityData.AbilityId, abilityIcon);
				LoadMonsterImage(monsterId);
			}
		}
	}

	private void LoadMonsterImage(int monsterId)
	{
		// The id is zero-padded to four digits, so monster 12 gives
		// "Images/QuestMonster/monster_0012".
		string _imagePath = "Images/QuestMonster/monster_" + monsterId.ToString("D4");
		if (AssetManager.IsImageExists(_imagePath)) {
			MonsterManager.SetMonsterTexture(monsterId, monsterImage);
		} else {
			loadimageMonsterId = monsterId;
			List<int> _monsterIds = new List<int>();
			_monsterIds.Add(monsterId);
			APIAccessParameter _param = new APIAccessParameter();
			_param.m_naMonsterIdsForConsume = _monsterIds.ToArray();
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "Success", "Fail", _param);
		}
	}

	private void Success()
	{
		if(monsterImage != null) {
			MonsterManager.SetMonsterTexture(loadimageMonsterId, monsterImage);
		}
	}

	private void Fail()
	{
	}

}
