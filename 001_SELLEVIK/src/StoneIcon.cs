/*
 * Draws an owned evolution stone from the "StoneData" entry of its column data: a sprite by the
 * stone's rank, its tribe texture and the count held. Drawing happens both on first setup and on
 * later data updates. The shown stone stays in StoneData, which a tap hands to the detail popup,
 * so ShowStone must have found the key before OnTap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icon of an evolution stone the player holds ("WidgetStoneIcon"): the stone of its rank, its
/// tribe and the count held. A tap shows the stone's details.
/// </summary>
public class StoneIcon : DRVColumn
{
	[SerializeField]
	private UISprite m_StoneSprite;
	[SerializeField]
	private UITexture m_TribeTexture;
	[SerializeField]
	private UILabel m_NumLabel;
	[SerializeField]
	private BoxCollider m_Collider;

	public userStoneData StoneData { get; private set; }
	public MonsterEvolutionPieceTable.MonsterEvolutionPieceData StoneMasterData { get; private set; }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		ShowStone(data);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		ShowStone(data);
	}

	public void setTouchEnabled(bool enabled)
	{
		m_Collider.enabled = enabled;
	}

	public override void OnTap()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userStoneData", StoneData);
		UIManager.ShowModal("PopupItemListDetail", param);
	}

	private void ShowStone(Dictionary<string, object> data)
	{
		// Data without the "StoneData" key leaves the stone already shown, and its properties,
		// unchanged.
		if (data == null || !data.ContainsKey("StoneData"))
		{
			return;
		}
		StoneData = (userStoneData)data["StoneData"];
		StoneMasterData = MasterDataAssets.GetMonsterStone(StoneData.StoneID);
		// Rank and tribe come from the master row, the count from the user's data; rank 3 gives
		// "evolve_stone_3".
		m_StoneSprite.spriteName = "evolve_stone_" + StoneMasterData.Rank;
		MonsterManager.SetTribeTexture(StoneMasterData.Tribe, m_TribeTexture);
		m_NumLabel.text = StoneData.StoneCount.ToString();
	}
}
