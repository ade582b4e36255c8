/*
 * Shows a mission-clear reward popup. Initialize needs "Type" and reads an optional "Num" count
 * and a "Value" id. It hides every reward visual, then setNum sets the count label and setItem
 * turns on only the visual for the type. Types 2, 4, 12, 13, 14, 20, 11 and 9 go to crystal, mana,
 * material, stone, seed, berry, other-item and event-item setters; any other type closes the
 * window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalMissionClearItemGet : UIWindow {
	
	//報酬タイトル
	[SerializeField]
	private UILabel rewardTitle;
	//報酬数
	[SerializeField]
	private UILabel rewardNum;
	//進化素材
	[SerializeField]
	private UITexture evoIcon;

	//魔力
	[SerializeField]
	private GameObject manaObj;
	//クリスタル
	[SerializeField]
	private GameObject crystalObj;
	//イベントアイテム
	[SerializeField]
	private UITexture eventRewardIcon;

	//覚醒石
	[SerializeField]
	private GameObject iconStone;
	//覚醒石：画像
	[SerializeField]
	private UITexture speciesSprite;
	[SerializeField]
	private UISprite stoneSprite;

	//種
	[SerializeField]
	private UISprite seedSprite;

	/// <summary>
	/// Prefixes joined with a record's rank to form sprite names.
	/// </summary>
	private string m_SoulBerrySpriteName = "soul_berry_";
	private string m_MaterialStoneSpriteName = "evolve_stone_";

	private int m_value;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);

		if(!data.ContainsKey("Type"))
		{
			Hide();
			return;
		}

		int type = (int)data["Type"];

		int	num = 0;
		if(data.ContainsKey("Num"))
		{
			num = (int)data["Num"];
		}
		m_value = 0;
		if(data.ContainsKey("Value"))
		{
			m_value = (int)data["Value"];
		}

		// Every reward visual is hidden first, so only the one the type's setter enables ends up
		// showing.
		evoIcon.gameObject.SetActive(false);
		manaObj.SetActive(false);
		crystalObj.SetActive(false);
		seedSprite.gameObject.SetActive(false);
		iconStone.SetActive(false);
		eventRewardIcon.gameObject.SetActive(false);

		// setNum runs before setItem, so setMaterialImage's blank count text replaces the "x"
		// count for materials.
		setNum(num);
		setItem(type);
		SE_MonsterGet();

	}

	private void setItem(int type)
	{
		if(type == 2)
		{
			setCrystalImage();
		}
		else if(type == 4)
		{
			setManaImage();
		}
		else if(type == 12)
		{
			setMaterialImage();
		}
		else if(type == 13)
		{
			setStoneImage();
		}
		else if(type == 14)
		{
			setSeedImage();
		}
		else if(type == 20)
		{
			setBerryImage();
		}
		else if(type == 11)
		{
			setOtherImage();
		}
		else if(type == 9)
		{
			setEventImage();
		}
		else
		{
			Hide();
		}
	}

	//イベントアイテムの画像
	private void setEventImage()
	{
		eventRewardIcon.gameObject.SetActive(true);
		rewardTitle.text = UIManager.LocalizeKey("TREASURE_EVENT_ITEM");
		TreasureEventInfo.SetEventItemTexture(m_value, eventRewardIcon);
	}

	//その他アイテムの画像
	private void setOtherImage()
	{
		eventRewardIcon.gameObject.SetActive(true);
		// Reads the type from the stored data again; on this path it is 11.
		rewardTitle.text = AssetData.GetAssetName((int)m_data["Type"], m_value);
		UserItemData.SetItemTexture(m_value, eventRewardIcon);
	}

	//クリスタルの画像
	private void setCrystalImage()
	{
		crystalObj.SetActive(true);
		rewardTitle.text = UIManager.LocalizeKey("SHOP_CRYSTAL");
	}

	//魔力の画像
	private void setManaImage()
	{
		manaObj.SetActive(true);
		rewardTitle.text = UIManager.LocalizeKey("SHOP_MANA");
	}
	
	//進化素材の画像
	private void setMaterialImage()
	{
		evoIcon.gameObject.SetActive(true);
        MaterialTable.MaterialData materialData = MasterDataAssets.GetEvolutionMaterialRecord(m_value);
		// A material id with no record closes the window instead of showing an empty icon.
		if(materialData != null) {
			MonsterManager.SetEvolutionMaterialIconTexture(materialData.MaterialId, evoIcon);
			rewardTitle.text = materialData.Name;
			rewardNum.text = " ";
		}else{
			Hide();
		}
	}

	private void setStoneImage()
	{
		iconStone.SetActive(true);
		MonsterEvolutionPieceTable.MonsterEvolutionPieceData stoneData = MasterDataAssets.GetMonsterStone(m_value);
		// The rank is appended unpadded, for example rank 3 gives "evolve_stone_3".
		stoneSprite.spriteName = m_MaterialStoneSpriteName + stoneData.Rank.ToString();
		MonsterManager.SetTribeTexture(stoneData.Tribe, speciesSprite);
		rewardTitle.text = stoneData.Name.ToString();
	}

	private void setSeedImage()
	{
		seedSprite.gameObject.SetActive(true);
		MonsterSoulPieceTable.MonsterSoulPieceData seedData = MasterDataAssets.GetMonsterSeed(m_value);
		// With no seed record, the seed sprite stays visible with its prefab image and the title
		// is left unchanged.
		if(seedData != null)
		{
			MonsterManager.SetSeedImage(seedData.Rank, seedData.Attribute, seedData.Tribe, seedSprite);
			rewardTitle.text = seedData.Name.ToString();
		}
	}

	private void setBerryImage()
	{
		// Berries reuse the seed sprite slot.
		seedSprite.gameObject.SetActive(true);
		MonsterSoulBerryTable.MonsterSoulBerryData berryData = MasterDataAssets.GetMonsterBerry(m_value);
		// "D2" zero-pads the rank to two digits, for example rank 3 gives "soul_berry_03".
		seedSprite.spriteName = m_SoulBerrySpriteName + berryData.Rank.ToString("D2");
		rewardTitle.text = berryData.Name.ToString();
	}

	private void setNum(int num)
	{
		// A count of zero or less hides the count label entirely.
		if(num > 0) {
			rewardNum.gameObject.SetActive(true);
			// "{0:n0}" adds group separators and no decimals, for example 12345 gives "x12,345"
			// under an English culture.
			rewardNum.text = "x" + string.Format("{0:n0}", num);
		}else{
			rewardNum.gameObject.SetActive(false);
		}
	}

	private void SE_MonsterGet()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET, false, false, 3);
	}
}
