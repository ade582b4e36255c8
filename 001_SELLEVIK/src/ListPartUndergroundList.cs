/*
 * Shows one underground layer's name with its selected, new, cleared and locked marks, read from
 * data["layerInfo"] and data["select"], and sends the chosen layer's id back through the list's
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of the underground's layer list: the layer's name and state; tapping an open layer
/// chooses it.
/// </summary>
public class ListPartUndergroundList : UICommonWidget
{
	[SerializeField]
	private UILabel m_nameLabel;
	[SerializeField]
	private GameObject m_selectObject;
	[SerializeField]
	private GameObject m_newObject;
	[SerializeField]
	private GameObject m_clearObject;
	[SerializeField]
	private GameObject m_lockObject;

	private AdditionalWorldLayerInfo m_layerInfo;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Setup();
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		// Stores the new data and callback here so Setup and OnClick_Layer both use them.
		m_data = data;
		m_callback = callback;
		Setup();
	}

	private void Setup()
	{
		m_layerInfo = UIUtil.GetData<AdditionalWorldLayerInfo>(m_data, "layerInfo", null);
		if (m_layerInfo == null)
		{
			// With no layer info, the labels and marks keep their previous state.
			return;
		}
		UIUtil.SetText(m_nameLabel, m_layerInfo.LayerName);
		UIUtil.SetActive(m_selectObject, UIUtil.GetData<bool>(m_data, "select", false));
		// The new mark shows only on an open layer.
		UIUtil.SetActive(m_newObject, m_layerInfo.IsOpen && m_layerInfo.IsNew);
		UIUtil.SetActive(m_clearObject, m_layerInfo.IsCleared);
		UIUtil.SetActive(m_lockObject, !m_layerInfo.IsOpen);
	}

	public void OnClick_Layer()
	{
		// Locked layers, or a part with no callback, ignore the tap.
		if (m_layerInfo == null || !m_layerInfo.IsOpen || m_callback == null)
		{
			return;
		}
		Dictionary<string, object> result = new Dictionary<string, object>();
		// The list receives the layer as {"SetLayerId": LayerId}.
		result.Add("SetLayerId", m_layerInfo.LayerId);
		m_callback(result);
	}
}
