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
		PUSH_UPDATE,
		PUSH_BROTHER_MULTI_CALL,
		OTHER_GUILD_INVITE,
		ANDROID_PUSH_VERIFICATION,
		OPTION_PERFORMANCE,
		SYSTEM_AGREEMENT,
		FIRST_DOWNLOAD_COMPLETE,
		ANNIVERSARY_BEFORE_FIRST_DOWNLOAD,
		MOVIE_GACHA_BEFORE_FIRST_DOWNLOAD,
		RETRY_GACHA_FIXED,
		REVIEW_REQUESTED,
		API_PROFILE_COMMENT_DONE,
		API_LEADER_MONSTER_DONE,
		IS_BATTLE_AREAN_OPEN_EFFECT,
		AREENA_END_TIME,
		DIVINE_PALACE_BEFORE_TROPHIES,
		DIVINE_PALACE_PREVIOUS_SERIES_REWARD,
		DIVINE_PALACE_SEEN_HOWTO,
		PREVIOUS_DEFEATED_BOSS,
		TUTORIAL_LIFE_EMPTY_FIRSTIME,
		TUTORIAL_BATTLE_CORE_ATTACK,
		TUTORIAL_BATTLE_CORE_BARRIER,
		TUTORIAL_BATTLE_CORE_HEAL,
		TUTORIAL_BATTLE_CORE_SILENCE,
		TUTORIAL_BATTLE_PIECE_POISON,
		TUTORIAL_BATTLE_PIECE_BRAINWASHING,
		TUTORIAL_BATTLE_PIECE_PARALYSIS,
		UTORIAL_BATTLE_CORE_COLOR_SEALED,
		UTORIAL_BATTLE_CORE_COLOR_CHANGE,
		TUTORIAL_BATTLE_GIMMICK_HELP,
		TUTORIAL_BATTLE_WEATHER,
	}

	/// <summary>
	/// The value kept under DATA_ID.REVIEW_REQUESTED once the review prompt has been answered.
	/// </summary>
	public enum REVIEW_REQUESTED_STATE
	{
		NONE,
		REFUSE,
		AGREE,
	}

	private static string s_strFileName = "client_data.dat";
	private static string s_strTransferFileName = "transfer_info.dat";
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

	public static int GetClientData(DATA_ID id, int defValue = 0)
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

	/// <summary>
	/// Reads the account's transfer code and its expiry, kept in their own file in the save path
	/// (one a line); false when there are none.
	/// </summary>
	public static bool LoadTransferInfo(out string transferCode, out string expireTime)
	{
		transferCode = string.Empty;
		expireTime = string.Empty;
		string path = NpDirectoryController.CreateAndGetApplicationSupport() + "/" + s_strTransferFileName;
		if (!File.Exists(path))
		{
			return false;
		}
		string[] lines = File.ReadAllLines(path, Encoding.UTF8);
		if (lines.Length < 2 || lines[0].Length == 0)
		{
			return false;
		}
		transferCode = lines[0];
		expireTime = lines[1];
		return true;
	}
}
