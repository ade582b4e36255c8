using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list of widgets: each entry of the data handed to SetData or AddData becomes one
/// widget of the named prefab, laid out by the table inside the scroll view; the scroll bar sits
/// in its own panel.
/// </summary>
public class ScrollViewSystem : MonoBehaviour
{
	/// <summary>
	/// One widget of the list and the data it was made from.
	/// </summary>
	public class PoolObject
	{
		public GameObject MyGameObject;
		public Dictionary<string, object> Data;
	}

	[SerializeField]
	private UIScrollView m_scrollView;
	[SerializeField]
	private UITable m_table;
	[SerializeField]
	private UIPanel m_barContainerPanel;

	private List<PoolObject> m_objectList = new List<PoolObject>();

	public UIScrollView ScrollView { get { return m_scrollView; } }
	public UITable Table { get { return m_table; } }
	public UIPanel BarContainerPanel { get { return m_barContainerPanel; } }
	public List<PoolObject> ObjectList { get { return m_objectList; } }

	/// <summary>
	/// Puts the list back at its start; false when the list has no scroll view or table to fill.
	/// </summary>
	public bool Init()
	{
		if (m_scrollView == null || m_table == null)
		{
			return false;
		}
		m_scrollView.ResetPosition();
		return true;
	}

	/// <summary>
	/// Replaces the list's widgets with one widget of the prefab for each entry.
	/// </summary>
	public void SetData(string prefabName, List<Dictionary<string, object>> dataList, Action<Dictionary<string, object>> callback = null, bool useCache = false)
	{
		Clear();
		AddData(prefabName, dataList, callback, useCache);
	}

	/// <summary>
	/// Adds one widget of the prefab for each entry after those the list holds; the widgets get
	/// the callback when one is given.
	/// </summary>
	public void AddData(string prefabName, List<Dictionary<string, object>> dataList, Action<Dictionary<string, object>> callback = null, bool useCache = false)
	{
		foreach (Dictionary<string, object> data in dataList)
		{
			UIBase widget = UIManager.LoadCommonWidget(prefabName, data, m_table.transform, useCache);
			if (widget == null)
			{
				continue;
			}
			if (callback != null)
			{
				widget.UpdateData(null, callback);
			}
			UIDragScrollView drag = widget.gameObject.GetComponent<UIDragScrollView>();
			if (drag == null)
			{
				drag = widget.gameObject.AddComponent<UIDragScrollView>();
			}
			drag.scrollView = m_scrollView;
			PoolObject pool = new PoolObject();
			pool.MyGameObject = widget.gameObject;
			pool.Data = data;
			m_objectList.Add(pool);
		}
		m_table.Reposition();
	}

	/// <summary>
	/// Takes every widget off the list.
	/// </summary>
	public void Clear()
	{
		foreach (PoolObject pool in m_objectList)
		{
			if (pool.MyGameObject != null)
			{
				pool.MyGameObject.transform.parent = null;
				Destroy(pool.MyGameObject);
			}
		}
		m_objectList.Clear();
	}

	/// <summary>
	/// Scrolls the list to the position over the time, eased, then calls onComplete.
	/// </summary>
	public void MoveToPositionSmooth(Vector3 position, float time, Action onComplete, iTween.EaseType easeType)
	{
		Action<Vector3> onUpdate = (Vector3 p) => m_scrollView.MoveToPosition(p);
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", m_scrollView.transform.localPosition,
			"to", position,
			"time", time,
			"easetype", easeType,
			"onupdate", onUpdate,
			"oncomplete", onComplete));
	}
}
