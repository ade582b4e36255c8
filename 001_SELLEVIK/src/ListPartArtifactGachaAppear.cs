/*
 * Fills one row of an artifact gacha's appearance list from the ArtifactGachaGetableData under
 * "afgGetableData". The artifact's master data supplies the name, rarity, max-level effect
 * description, icon and max-level label. The getable data decides the ribbon. The row is rebuilt
 * on each OnUpdateData, after the base update.
 */
using System;
using System.Collections.Generic;

/* Custom Using */
using UnityEngine;

public class ListPartArtifactGachaAppear : UICommonWidget {

	[SerializeField]
	private UILabel rare_label;			//ブロンズ等
	[SerializeField]
	private UILabel name_label;			//アーティファクト名
	[SerializeField]
	private UILabel description_label;	//アーティファクト効果説明
	[SerializeField]
	private UITexture af_texture;		//アーティファクトのテクスチャ
	[SerializeField]
	private GameObject ribbon;			//リボン箇所
	[SerializeField]
	private UILabel ribbon_label;		//リボン箇所
	[SerializeField]
	private UILabel maxlv_label;		//最大レベルに出現

	/// <summary>
	/// 更新処理.
	/// </summary>
	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> cb = null)
	{
		base.OnUpdateData(data, cb);
		SetUpData();
	}

	private void SetUpData()
	{
		// When the entry is null, the method returns and the labels keep their earlier values.
		ArtifactGachaGetableData m_artifactGetableData = (ArtifactGachaGetableData)m_data["afgGetableData"];
		if(m_artifactGetableData == null)	return;

		ArtifactMasterCache cache = Singleton<ArtifactManager>.Instance.GetArtifactMaster(m_artifactGetableData.ArtifactId);
		name_label.text = cache.Name;
		rare_label.text = cache.Rarity.ToString();

		//小数
		description_label.text = CalcArtifact.LevelEffectValueDescription(cache.AfId, cache.MaxLevel);

		//アーティファクト画像
		AssetManager.SetArtifactIconTexture(cache.AfId ,af_texture);

		// The artifact's MaxLevel fills the localized format; the description above is also
		// computed at MaxLevel.
		maxlv_label.text = UIUtil.Format(UIManager.LocalizeKey("ARTIFACT_APPEAR_LIST_MAX_LEVEL"), cache.MaxLevel);

		//リボン表示
		if(m_artifactGetableData.RibbonType == 0){
			// RibbonType 0 hides the ribbon; any other value shows it with RibbonMsg.
			ribbon.SetActive(false);
		}else{
			ribbon.SetActive(true);
			ribbon_label.text = m_artifactGetableData.RibbonMsg;
		}
	}
}
