using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of a drum-roll list (DrumRollView): it shows Column entries of the view's list from
/// m_IndexToData on, one column object (DRVColumn) each. The subclass makes a column
/// (CreateColumn) and fills one with an entry (SetDataByIndex).
/// </summary>
public abstract class DRVRow : MonoBehaviour
{
	/// <summary>
	/// What the view hands its rows ("Data" holds the entries).
	/// </summary>
	protected Dictionary<string, object> PassingParameter;

	/// <summary>
	/// The column objects, left to right; CreateColumn adds to it.
	/// </summary>
	protected List<GameObject> m_Childs = new List<GameObject>();

	/// <summary>
	/// How many entries this row shows now (fewer than the view's columns in the last row).
	/// </summary>
	protected int Column;

	/// <summary>
	/// The index of the first entry this row shows.
	/// </summary>
	protected int m_IndexToData;

	/// <summary>
	/// Set by the view while it refills the rows after it reloaded its entries.
	/// </summary>
	public bool IsForcedUpdate;

	private DrumRollView m_View;
	private int m_ColumnMax = 1;
	private int m_ColumnSize;
	private bool m_Horizontal;
	private int m_RowIndex;

	public void Setup(DrumRollView view, Dictionary<string, object> passingParameter, int columnMax, int columnSize, bool horizontal)
	{
		m_View = view;
		PassingParameter = passingParameter;
		m_ColumnMax = columnMax;
		m_ColumnSize = columnSize;
		m_Horizontal = horizontal;
	}

	/// <summary>
	/// Shows the row-th row of entries.
	/// </summary>
	public void SetRowIndex(int row)
	{
		m_RowIndex = row;
		InitColumns();
	}

	/// <summary>
	/// Makes the columns this row lacks, hides those past the last entry, and fills the others.
	/// </summary>
	public void InitColumns()
	{
		m_IndexToData = m_RowIndex * m_ColumnMax;
		Column = Mathf.Clamp(m_View.GetMaxDataCount() - m_IndexToData, 0, m_ColumnMax);
		while (m_Childs.Count < Column)
		{
			int before = m_Childs.Count;
			CreateColumn(m_IndexToData + before);
			if (m_Childs.Count == before)
			{
				break;
			}
			Transform t = m_Childs[before].transform;
			t.localPosition = m_Horizontal ? new Vector3(0f, -before * m_ColumnSize, 0f) : new Vector3(before * m_ColumnSize, 0f, 0f);
		}
		for (int i = 0; i < m_Childs.Count; i++)
		{
			if (m_Childs[i] != null)
			{
				m_Childs[i].SetActive(i < Column);
			}
		}
		UpdateColumns();
	}

	/// <summary>
	/// Makes the column for the entry at index and adds it to m_Childs.
	/// </summary>
	protected abstract void CreateColumn(int index);

	/// <summary>
	/// Fills the column with the entry at index.
	/// </summary>
	protected abstract void SetDataByIndex(int index, DRVColumn drvcol, bool IsInit = false);

	protected virtual void UpdateColumns()
	{
		for (int i = 0; i < m_Childs.Count && i < Column; i++)
		{
			SetDataByIndex(m_IndexToData + i, m_Childs[i].GetComponent<DRVColumn>());
		}
	}
}
