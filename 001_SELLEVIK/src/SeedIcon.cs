using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icon of a soul seed or a soul berry the player holds ("WidgetSeedIcon"): the seed or berry of
/// its rank, attribute and tribe, and the count held. A tap shows its details.
/// </summary>
public class SeedIcon : DRVColumn
{
	[SerializeField]
	private UISprite m_SeedSprite;
	[SerializeField]
	private UISprite m_ElemSprite;
	[SerializeField]
	private UITexture m_SeedTribe;
	[SerializeField]
	private UILabel m_NumLabel;
	[SerializeField]
	private BoxCollider m_Collider;

	public userSeedData SeedData { get; private set; }
	public userBerryData uBerryData { get; private set; }
	public MonsterSoulPieceTable.MonsterSoulPieceData SeedMasterData { get; private set; }
	public MonsterSoulBerryTable.MonsterSoulBerryData BerryMasterData { get; private set; }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		ShowSeed(data);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		ShowSeed(data);
	}

	public void setTouchEnabled(bool enabled)
	{
		m_Collider.enabled = enabled;
	}

	public override void OnTap()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		if (SeedData != null)
		{
			param.Add("userSeedData", SeedData);
		}
		else
		{
			param.Add("userBerryData", uBerryData);
		}
		UIManager.ShowModal("PopupItemListDetail", param);
	}

	/// <summary>
	/// The data holds a seed ("SeedData") or a berry ("userBerryData"); the icon shows that one
	/// and forgets the other.
	/// </summary>
	private void ShowSeed(Dictionary<string, object> data)
	{
		if (data == null)
		{
			return;
		}
		if (data.ContainsKey("SeedData"))
		{
			SeedData = (userSeedData)data["SeedData"];
			uBerryData = null;
			BerryMasterData = null;
			SeedMasterData = MasterDataAssets.GetMonsterSeed(SeedData.SeedID);
			MonsterManager.SetSeedImage(SeedMasterData.Rank, SeedMasterData.Attribute, SeedMasterData.Tribe, m_SeedSprite, m_ElemSprite, m_SeedTribe);
			m_NumLabel.text = SeedData.SeedCount.ToString();
		}
		else if (data.ContainsKey("userBerryData"))
		{
			uBerryData = (userBerryData)data["userBerryData"];
			SeedData = null;
			SeedMasterData = null;
			BerryMasterData = MasterDataAssets.GetMonsterBerry(uBerryData.BerryID);
			MonsterManager.SetBerryImage(BerryMasterData.Rank, BerryMasterData.Attribute, BerryMasterData.Tribe, m_SeedSprite, m_ElemSprite, m_SeedTribe);
			m_NumLabel.text = uBerryData.BerryCount.ToString();
		}
	}
}
