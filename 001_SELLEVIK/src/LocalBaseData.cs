using System.Collections.Generic;

/// <summary>
/// Base of the game's locally saved data: a record is its values pushed in order into one
/// string, joined by the separator, and popped back in the same order.
/// </summary>
public class LocalBaseData
{
	protected string m_oStrData = string.Empty;
	/// <summary>
	/// The id of the record, which each kind of record saves first.
	/// </summary>
	public int m_nId;
	private string m_strSepVal = "\t";
	private Queue<string> m_oWork = new Queue<string>();

	public virtual bool LoadDataString(string strData)
	{
		return false;
	}

	public virtual string GetDataString()
	{
		return string.Empty;
	}

	/// <summary>
	/// Sets the separator between the values of this record (records nested in one another each
	/// take their own).
	/// </summary>
	protected void SetSepVal(string sepVal)
	{
		m_strSepVal = sepVal;
	}

	/// <summary>
	/// Empties the string being built and the values left to pop.
	/// </summary>
	protected void ResetWork()
	{
		m_oStrData = string.Empty;
		m_oWork.Clear();
	}

	/// <summary>
	/// Sets the string to pop values from.
	/// </summary>
	protected void SetStringData(string strData)
	{
		m_oStrData = strData;
		m_oWork = new Queue<string>(strData.Split(new string[] { m_strSepVal }, System.StringSplitOptions.None));
	}

	protected void PushData(string val)
	{
		if (m_oStrData.Length > 0)
		{
			m_oStrData += m_strSepVal;
		}
		m_oStrData += val;
	}

	protected void PushData(int val)
	{
		PushData(val.ToString());
	}

	/// <summary>
	/// An array goes in as its length, then each element.
	/// </summary>
	protected void PushData(string[] val)
	{
		PushData(val.Length);
		for (int i = 0; i < val.Length; i++)
		{
			PushData(val[i]);
		}
	}

	protected void PushData(int[] val)
	{
		PushData(val.Length);
		for (int i = 0; i < val.Length; i++)
		{
			PushData(val[i]);
		}
	}

	/// <summary>
	/// An array pushed by PushData(string[]): its length, then that many elements.
	/// </summary>
	protected string[] PopStringArray()
	{
		string[] ret = new string[System.Math.Max(PopInt(), 0)];
		for (int i = 0; i < ret.Length; i++)
		{
			ret[i] = PopString();
		}
		return ret;
	}

	/// <summary>
	/// An array pushed by PushData(int[]): its length, then that many elements.
	/// </summary>
	protected int[] PopIntArray()
	{
		int[] ret = new int[System.Math.Max(PopInt(), 0)];
		for (int i = 0; i < ret.Length; i++)
		{
			ret[i] = PopInt();
		}
		return ret;
	}

	/// <summary>
	/// The next value; empty when none is left.
	/// </summary>
	protected string PopString()
	{
		return m_oWork.Count > 0 ? m_oWork.Dequeue() : string.Empty;
	}

	/// <summary>
	/// The next value as a number; 0 when none is left or it is no number.
	/// </summary>
	protected int PopInt()
	{
		int val;
		return int.TryParse(PopString(), out val) ? val : 0;
	}
}
