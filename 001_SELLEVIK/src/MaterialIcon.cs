/*
 * Shows one held evolution material in a list column. The first setup and later data updates both
 * pass the column data to ShowMaterial. It reads the userMaterialData under "MaterialData", looks
 * up its master entry for the name and icon, and writes the count held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icon of an evolution material the player holds ("WidgetMaterialObject"): its image, name and
/// the count held, greyed out when none is held.
/// </summary>
public class MaterialIcon : DRVColumn
{
	[SerializeField]
	private UITexture m_MaterialTexture;
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UILabel m_NumLabel;

	public userMaterialData MaterialData { get; private set; }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		ShowMaterial(data);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		ShowMaterial(data);
	}

	private void ShowMaterial(Dictionary<string, object> data)
	{
		// Data without a "MaterialData" entry leaves the labels, icon and MaterialData as they
		// were.
		if (data == null || !data.ContainsKey("MaterialData"))
		{
			return;
		}
		MaterialData = (userMaterialData)data["MaterialData"];
		evolutionMaterialMasterData master = masterDataManager.Instance.getEvolutionMaterialMasterData(MaterialData.MaterialCode);
		m_NameLabel.text = master.Name;
		m_NumLabel.text = MaterialData.MaterialNum.ToString();
		MonsterManager.SetEvolutionMaterialIconTexture(master.MaterialId, m_MaterialTexture);
		// A count of zero tints the icon grey; any other count shows it untinted.
		m_MaterialTexture.color = MaterialData.MaterialNum == 0 ? Color.grey : Color.white;
	}
}
