/*
 * Shows an evolution-material icon, with a ribbon when "HasMonster" is true, or deactivates the
 * whole object when there is no material id or no texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowAdventNewOrdealObject : UICommonWidget
{
	[SerializeField] private UITexture m_materialTexture;
	[SerializeField] private GameObject m_ribbonObj;

	private int m_MaterialId;
	private bool m_hasMonsterFlg;
	
	/// <summary>
	/// パラメータ初期化
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// The ribbon is reset first so a reused instance does not keep it. Both keys are optional
		// and keep their earlier values when absent.
		m_ribbonObj.SetActive(false);
		if(data.ContainsKey("MaterialId")) {
			m_MaterialId = (int)data["MaterialId"];
		}
		if(data.ContainsKey("HasMonster")) {
			m_hasMonsterFlg = (bool)data["HasMonster"];
		}
		this.SetMaterialData();
	}
	
	/// <summary>
    /// データ変更時処理
    /// </summary>
    protected override void OnUpdateData(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData(data, cb);
	}

	/// <summary>
	/// 素材データ初期シンク
	/// </summary>
	private void SetMaterialData()
	{
		// MaterialId stays 0 when "MaterialId" was never supplied, and 0 leads to deactivating the
		// object.
		if(this.m_materialTexture != null && this.m_MaterialId > 0) {
			MonsterManager.SetEvolutionMaterialIconTexture(this.m_MaterialId, this.m_materialTexture);
			if(m_hasMonsterFlg) {
				m_ribbonObj.SetActive(true);
			}
		} else {
			base.gameObject.SetActive(false);
		}
	}
}
