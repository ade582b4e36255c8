/*
 * Shows the player's current and maximum trophy counts from the event completion profile, next to
 * the trophy item's texture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class WidgetDivinePalaceTrophyAll : UICommonWidget {

	[SerializeField]
	private UILabel 	m_trophyCount;

	[SerializeField]
	private UILabel 	m_trophyMax;

	[SerializeField]
	private UITexture 	m_trophyTexture;

	private EventCompletionProfile m_profile;

	private string m_currentMaxCountFormat;

	
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="cb">Cb.</param>
	public override void Initialize (Dictionary<string,object> data,Action<Dictionary<string,object>> cb)
	{
		base.Initialize (data,cb);
		m_profile = masterDataManager.Instance.userCompletionData.GetEventProfile();
		m_currentMaxCountFormat = UIManager.LocalizeKey ("BROTHER_CALL_LIST_ATTENTION_NUMS", "{0}/{1}");
		m_trophyCount.text = m_profile.CurrentTrophies.ToString("n0");
		// The count pattern gets an empty first argument, so only the "/{1}" part with the maximum
		// remains, e.g. "/500" with the default pattern. The current count sits in its own label
		// with thousands separators.
		m_trophyMax.text = String.Format(m_currentMaxCountFormat, String.Empty, m_profile.MaxTrophies); 
		UserItemData.SetItemTexture((int)UserItemData.ITEM_ID.DIVINE_TROPHY, m_trophyTexture);
	}
}
