using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The device's own settings and states (start-up state, options, flags), kept as numbers by id
/// in one file in the save path.
/// </summary>
public class ClientDataMgr
{
	public enum DATA_ID
	{
		START_UP_STATE,
		START_UP_STATE_COUNT,
		OPTION_BGM,
		OPTION_SE,
		PUSH_LIFE,
		PUSH_MANA_WELL,
	}

	private static string s_strFileName = "client_data.dat";
	private static Dictionary<DATA_ID, int> s_oDictData = new Dictionary<DATA_ID, int>();

	private static string FilePath()
	{
		return NpDirectoryController.CreateAndGetApplicationSupport() + "/" + s_strFileName;
	}

	/// <summary>
	/// Reads the saved values; a missing file leaves every id at its default.
	/// </summary>
	public static bool LoadAll()
	{
		s_oDictData.Clear();
		string path = FilePath();
		if (!File.Exists(path))
		{
			return false;
		}
		foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
		{
			string[] pair = line.Split('=');
			DATA_ID id;
			int val;
			if (pair.Length == 2 && Enum.TryParse(pair[0], out id) && int.TryParse(pair[1], out val))
			{
				s_oDictData[id] = val;
			}
		}
		return true;
	}

	public static bool SaveAll()
	{
		StringBuilder strBld = new StringBuilder();
		foreach (KeyValuePair<DATA_ID, int> keyVal in s_oDictData)
		{
			strBld.Append(keyVal.Key.ToString()).Append('=').Append(keyVal.Value).Append('\n');
		}
		try
		{
			File.WriteAllText(FilePath(), strBld.ToString());
		}
		catch (IOException e)
		{
			Debug.LogWarning("ClientDataMgr SaveAll fail : " + e.Message);
			return false;
		}
		return true;
	}

	public static int GetClientData(DATA_ID id, int defValue)
	{
		int val;
		if (s_oDictData.TryGetValue(id, out val))
		{
			return val;
		}
		return defValue;
	}

	public static void SetClientData(DATA_ID id, int val)
	{
		s_oDictData[id] = val;
	}

	/// <summary>
	/// A flag is an id whose value is not 0.
	/// </summary>
	public static bool CheckClientFlag(DATA_ID id)
	{
		return GetClientData(id, 0) != 0;
	}

	public static void SetClientFlag(DATA_ID id, bool flag)
	{
		SetClientData(id, flag ? 1 : 0);
	}
}
