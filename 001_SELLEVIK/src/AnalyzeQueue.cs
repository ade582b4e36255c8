using System.Collections.Generic;

/// <summary>
/// Analytics events waiting to be sent with the next request: one value per key, the last
/// written kept.
/// </summary>
public class AnalyzeQueue
{
	private static AnalyzeQueue s_instance = null;
	private Dictionary<string, string> m_stack = new Dictionary<string, string>();

	public static AnalyzeQueue GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new AnalyzeQueue();
		}
		return s_instance;
	}

	public void Write(string key, string value)
	{
		m_stack[key] = value;
	}

	public int Count()
	{
		return m_stack.Count;
	}

	public Dictionary<string, string> GetStack()
	{
		return new Dictionary<string, string>(m_stack);
	}

	public void Clear()
	{
		m_stack.Clear();
	}
}
