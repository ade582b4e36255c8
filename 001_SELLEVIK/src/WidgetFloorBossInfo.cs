/*
 * Shows a dungeon floor's stage number, boss portrait, name, rarity, attributes and ability
 * buttons from the "DungeonFloorData" entry. The boss portrait is set directly when its image
 * already exists. Otherwise a monster asset bundle request is made, and the Success callback sets
 * the texture from the stored floor data. Ability slots are all hidden first and then filled by
 * index from the floor's ability list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WidgetFloorBossInfo : UICommonWidget
{
	private DungeonFloorData m_dungeonFloorData;
	
	[SerializeField]
	private GameObject GO_FLOOR_NAME;

	[SerializeField]
	private UITexture TX_BOSS_THUMBNAIL;

	[SerializeField]
	private UILabel L_BOSS_NAME;

	[SerializeField]
	private UILabel L_BOSS_STAR;

	[SerializeField]
	private UISprite SP_BOSS_ATTRIBUTE;

	[SerializeField]
	private UISprite SP_BOSS_SUB_ATTRIBUTE;

	[SerializeField]
	private GameObject[] GO_ABILITY_LIST;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		
		// Without the key nothing is drawn, and m_dungeonFloorData stays unset.
		if(data != null && data.ContainsKey("DungeonFloorData"))
		{
			m_dungeonFloorData = (DungeonFloorData)data["DungeonFloorData"];
			InitFloorData(m_dungeonFloorData);	
		}
	}

	void InitFloorData(DungeonFloorData _data)
	{
		if(_data == null) return;

		// Floorバナー
		GO_FLOOR_NAME.transform.GetComponent<UILabel>().text = "STAGE" + _data.FloorNum.ToString();

		// ボスモンスター画像
		LoadMonsterImage(_data.BossMonsterId);

		// ボス情報
		monsterMasterData boss = masterDataManager.Instance.getMonsterMasterData(_data.BossMonsterId);
		L_BOSS_NAME.text = boss.MonsterName;
		L_BOSS_STAR.text = "★" + boss.Rare;

		MonsterManager.SetAttributeSprite((MonsterManager.MONSTER_ATTRIBUTE)boss.Attribute, SP_BOSS_ATTRIBUTE, (MonsterManager.MONSTER_ATTRIBUTE)boss.AttributeSub, SP_BOSS_SUB_ATTRIBUTE);
		
		// フロアボス
		for(int i = 0; i < GO_ABILITY_LIST.Length; i++)
		{
			GO_ABILITY_LIST[i].SetActive(false);
		}
		// Ability i goes into slot i, so the ability list must not be longer than GO_ABILITY_LIST;
		// entries with iconId 0 or less leave their slot hidden.
		for(int i = 0; i < _data.abilityDataList.Count; i++)
		{
			if(_data.abilityDataList[i].iconId > 0)
			{
				Dictionary<string, object> args = new Dictionary<string, object>();
				args.Add("AbilityData", _data.abilityDataList[i]);

				UIManager.LoadCommonWidget("WidgetAbilityButton", args, GO_ABILITY_LIST[i].transform);
				GO_ABILITY_LIST[i].SetActive(true);
			}
		}
	}

	private void LoadMonsterImage(int monsterId)
	{
		// The monster id is padded to four digits, e.g. 12 becomes monster_0012.
		string texture_path = "Images/QuestMonster/monster_" + monsterId.ToString("D4");

		if (AssetManager.IsImageExists(texture_path))
		{
			MonsterManager.SetMonsterTexture(monsterId, TX_BOSS_THUMBNAIL);
		}
		else
		{
			List<int> monster_ids = new List<int>();
			monster_ids.Add(monsterId);

			APIAccessParameter param = new APIAccessParameter();
			param.m_naMonsterIdsForConsume = monster_ids.ToArray();
			// Success and Fail are passed by name, with this component as the target, as the
			// request's callbacks.
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "Success", "Fail", param);
		}
	}

	/// <summary> 個体アセットロード成功時コールバック </summary>
	private void Success()
	{
		// Takes the id from the stored floor data, so it shows whichever floor is stored when the
		// callback runs.
		MonsterManager.SetMonsterTexture(m_dungeonFloorData.BossMonsterId, TX_BOSS_THUMBNAIL);
	}

	/// <summary> 個体アセットロード失敗時コールバック </summary>
	private void Fail()
	{
	}
}
