using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icon of a mission's first prize (data["PrizeData"], a MissionPrizeData) on a mission row:
/// the prize's picture by its asset category, and its number. FlashIconData shows another prize in
/// the same widget when the row is reused.
/// </summary>
public class WidgetMissionRewardObject : UICommonWidget
{
	[SerializeField] private UITexture TX_borderIcon;
	[SerializeField] private UITexture TX_commonIcon;
	[SerializeField] private GameObject GO_iconWrap;
	[SerializeField] private UILabel T_num;

	private GameObject m_subIcon;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		MissionPrizeData prize = UIUtil.GetData<MissionPrizeData>(data, "PrizeData", null);
		if (prize != null)
		{
			this.FlashIconData(prize);
		}
	}

	public void FlashIconData(MissionPrizeData prize)
	{
		if (this.m_subIcon != null)
		{
			Object.Destroy(this.m_subIcon);
			this.m_subIcon = null;
		}
		UIUtil.SetActive(TX_borderIcon, true);
		UIUtil.SetActive(TX_commonIcon, true);
		Dictionary<string, object> bundle = new Dictionary<string, object>();
		switch ((AssetData.CATEGORY)prize.prizeCategory)
		{
		case AssetData.CATEGORY.MONSTER:
			MonsterManager.SetMonsterIconTexture(prize.prizeValue, TX_commonIcon);
			break;
		case AssetData.CATEGORY.ITEM:
			UserItemData.SetItemTexture(prize.prizeValue, TX_commonIcon);
			break;
		case AssetData.CATEGORY.MATERIAL_CHUNK:
			bundle.Add("StoneMaster", MasterDataAssets.GetMonsterStone(prize.prizeValue));
			this.m_subIcon = this.LoadSubIcon("WidgetStoneIcon", bundle);
			break;
		case AssetData.CATEGORY.SOUL_CHUNK:
			bundle.Add("SeedMaster", MasterDataAssets.GetMonsterSeed(prize.prizeValue));
			this.m_subIcon = this.LoadSubIcon("WidgetSeedIcon", bundle);
			break;
		case AssetData.CATEGORY.SOUL_BERRY:
			bundle.Add("berryData", MasterDataAssets.GetMonsterBerry(prize.prizeValue));
			this.m_subIcon = this.LoadSubIcon("WidgetSeedIcon", bundle);
			break;
		default:
			UserItemData.SetItemTexture(prize.prizeValue, TX_commonIcon);
			break;
		}
		if (T_num != null)
		{
			T_num.text = string.Format("x{0:#,##0}", prize.prizeNum);
		}
	}

	// Stone, seed and berry icons are widgets of their own, laid over the common icon.
	private GameObject LoadSubIcon(string widgetName, Dictionary<string, object> bundle)
	{
		UIUtil.SetActive(TX_borderIcon, false);
		UIUtil.SetActive(TX_commonIcon, false);
		UIBase icon = UIManager.LoadCommonWidget(widgetName, bundle, (GO_iconWrap != null) ? GO_iconWrap.transform : base.transform);
		return (icon != null) ? icon.gameObject : null;
	}
}
