using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the drum-roll lists: a scroll view whose wrap content recycles a few row objects
/// (DRVRow) over a long list of entries. The subclass sets PassingParameter and LoadData and
/// calls Start; Start loads the entries into Data and builds as many rows as fill the view, each
/// row showing ColumnCount entries. The entries the player picked are kept in SelectedData, at
/// most MaxSelectCount of them.
/// </summary>
public class DrumRollView : MonoBehaviour
{
	/// <summary>
	/// The scroll view the rows move in.
	/// </summary>
	[SerializeField]
	protected UIScrollView ScrollView;

	/// <summary>
	/// The wrap content under the scroll view that holds the rows and moves them as they scroll
	/// out of view.
	/// </summary>
	[SerializeField]
	protected UIWrapContent WrapView;

	/// <summary>
	/// The row object each row is copied from; it holds the view's DRVRow component.
	/// </summary>
	[SerializeField]
	protected GameObject DrumRow;

	/// <summary>
	/// Entries shown side by side in one row, and the distance between them.
	/// </summary>
	public int ColumnCount = 1;
	public int ColumnSize = 100;

	/// <summary>
	/// How many entries can be selected at once.
	/// </summary>
	public int MaxSelectCount = 0;

	/// <summary>
	/// What the rows are handed: the subclass fills it before Start ("Data" holds the entries).
	/// </summary>
	protected Dictionary<string, object> PassingParameter;

	/// <summary>
	/// Fills Data with the entries; run by Start.
	/// </summary>
	protected Action LoadData;

	protected List<object> Data = new List<object>();
	protected int MaxData;

	/// <summary>
	/// The selected entries, one a slot (null where the slot is empty).
	/// </summary>
	public object[] SelectedData = new object[0];

	/// <summary>
	/// The row objects, in the order they were built.
	/// </summary>
	protected List<GameObject> m_PoolObject = new List<GameObject>();

	private int m_BuiltDataCount = -1;

	public UIScrollView ScrollViewComponent { get { return ScrollView; } }
	public UIWrapContent WrapViewComponent { get { return WrapView; } }

	/// <summary>
	/// Loads the entries and lays the rows out.
	/// </summary>
	protected virtual void Start()
	{
		if (PassingParameter == null)
		{
			PassingParameter = new Dictionary<string, object>();
		}
		if (LoadData != null)
		{
			LoadData();
		}
		MaxData = Data.Count;
		BuildRows();
	}

	/// <summary>
	/// Lays the rows out again when the number of entries changed since they were built.
	/// </summary>
	protected virtual void Update()
	{
		if (m_BuiltDataCount >= 0 && m_BuiltDataCount != GetMaxDataCount())
		{
			BuildRows();
		}
	}

	public int GetMaxDataCount()
	{
		return MaxData;
	}

	/// <summary>
	/// Refills every row from the entries and the selection as they are now.
	/// </summary>
	public virtual void RebuildDrumRow()
	{
		foreach (GameObject row in m_PoolObject)
		{
			if (row == null)
			{
				continue;
			}
			row.GetComponent<DRVRow>().InitColumns();
		}
	}

	/// <summary>
	/// Selects the entry, or deselects it when it is selected already; nothing is added when the
	/// selection is full.
	/// </summary>
	public virtual void UpdateSelectList(object ListItem)
	{
		int index = Array.IndexOf(SelectedData, ListItem);
		if (index >= 0)
		{
			SelectedData[index] = null;
		}
		else
		{
			index = Array.IndexOf(SelectedData, null);
			if (index >= 0)
			{
				SelectedData[index] = ListItem;
			}
		}
		RebuildDrumRow();
	}

	protected void ResetData()
	{
		Data.Clear();
		MaxData = 0;
	}

	protected void ResetSelectedData()
	{
		SelectedData = new object[MaxSelectCount];
	}

	protected int NumberOfItemInSelectedList()
	{
		int count = 0;
		foreach (object item in SelectedData)
		{
			if (item != null)
			{
				count++;
			}
		}
		return count;
	}

	protected bool IsSelectedListFull(object[] list)
	{
		foreach (object item in list)
		{
			if (item == null)
			{
				return false;
			}
		}
		return true;
	}

	protected bool IsDataExistInSelectedList
	{
		get { return NumberOfItemInSelectedList() > 0; }
	}

	/// <summary>
	/// One row per ColumnCount entries; as many row objects as the view shows plus one, which the
	/// wrap content moves along as the list scrolls.
	/// </summary>
	private void BuildRows()
	{
		int columns = Mathf.Max(1, ColumnCount);
		int rowCount = (GetMaxDataCount() + columns - 1) / columns;
		bool horizontal = ScrollView != null && ScrollView.movement == UIScrollView.Movement.Horizontal;
		int poolCount = rowCount;
		if (ScrollView != null && WrapView != null && WrapView.itemSize > 0 && ScrollView.panel != null)
		{
			float length = horizontal ? ScrollView.panel.width : ScrollView.panel.height;
			if (length > 0f)
			{
				poolCount = Mathf.Min(rowCount, Mathf.CeilToInt(length / WrapView.itemSize) + 1);
			}
		}

		Transform parent = WrapView != null ? WrapView.transform : transform;
		while (m_PoolObject.Count < poolCount)
		{
			GameObject row = NGUITools.AddChild(parent.gameObject, DrumRow);
			row.SetActive(true);
			row.GetComponent<DRVRow>().Setup(this, PassingParameter, columns, ColumnSize, horizontal);
			m_PoolObject.Add(row);
		}
		for (int i = 0; i < m_PoolObject.Count; i++)
		{
			m_PoolObject[i].SetActive(i < poolCount);
			m_PoolObject[i].transform.localPosition = horizontal ? new Vector3(i * (WrapView != null ? WrapView.itemSize : 0), 0f, 0f) : new Vector3(0f, -i * (WrapView != null ? WrapView.itemSize : 0), 0f);
			if (i < poolCount)
			{
				m_PoolObject[i].GetComponent<DRVRow>().SetRowIndex(i);
			}
		}
		m_BuiltDataCount = GetMaxDataCount();

		if (WrapView != null)
		{
			// The wrap content counts rows downwards (or rightwards) from 0 at the first row.
			WrapView.minIndex = horizontal ? 0 : -(rowCount - 1);
			WrapView.maxIndex = horizontal ? rowCount - 1 : 0;
			WrapView.onInitializeItem = OnInitializeRow;
			WrapView.SortBasedOnScrollMovement();
			WrapView.InitialSetup();
		}
	}

	private void OnInitializeRow(GameObject go, int wrapIndex, int realIndex)
	{
		DRVRow row = go.GetComponent<DRVRow>();
		if (row != null)
		{
			row.SetRowIndex(Mathf.Abs(realIndex));
		}
	}
}
