using System.Collections.Generic;

/// <summary>
/// The championship's data, kept under the key it came as (an APIAccessForChampionship
/// ManagementKey, or the event type of the event it was built from), and its common state.
/// </summary>
public class ChampionshipDataManager : Singleton<ChampionshipDataManager>
{
	private Dictionary<object, object> m_data = new Dictionary<object, object>();
	private ChampionshipCommonInfo m_commonInfo = new ChampionshipCommonInfo();

	public ChampionshipCommonInfo CommonInfo
	{
		get { return m_commonInfo; }
	}

	/// <summary>
	/// The data kept under key, or default when there is none (or it is of another type).
	/// </summary>
	public T GetData<T>(object key, T defaultValue = default(T))
	{
		object data;
		if (key != null && m_data.TryGetValue(key, out data) && data is T)
		{
			return (T)data;
		}
		return defaultValue;
	}

	public void SetData(object key, object data)
	{
		if (key == null)
		{
			return;
		}
		if (data == null)
		{
			m_data.Remove(key);
		}
		else
		{
			m_data[key] = data;
		}
	}
}
