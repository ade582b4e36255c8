using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// What the game keeps on the device to take up what was cut off (the app closed mid-way): the
/// reply of the quest start (the world file) and the battle's autosave beside it, so that a quest
/// can be resumed at the next start where it stood, and other data by key (the other data file),
/// such as the gacha draw in progress; a value can also be kept in a file of its own, named by its
/// key.
/// </summary>
public static class LocalQuestMgr
{
	private const string FolderName = "LocalQuest";
	private const string WorldFileName = "World.json";
	private const string GameFileName = "Game.txt";
	private const string BattleFileName = "Battle.json";
	private const string OtherFileName = "Other.json";
	private const string KeyFileExtension = ".dat";

	private static Dictionary<string, object> s_otherData;
	private static Dictionary<string, string> s_fileData = new Dictionary<string, string>();

	private static string Folder
	{
		get
		{
			string folder = Path.Combine(NpDirectoryController.CreateAndGetApplicationSupport(), FolderName);
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return folder;
		}
	}

	private static string WorldFilePath { get { return Path.Combine(Folder, WorldFileName); } }
	private static string GameFilePath { get { return Path.Combine(Folder, GameFileName); } }
	private static string BattleFilePath { get { return Path.Combine(Folder, BattleFileName); } }
	private static string OtherFilePath { get { return Path.Combine(Folder, OtherFileName); } }

	private static string KeyFilePath(string key)
	{
		return Path.Combine(Folder, key + KeyFileExtension);
	}

	/// <summary>
	/// Keeps the quest start's reply, which ResumeAction starts the quest from again, with the
	/// game's mode and stage (GameManager's saved data).
	/// </summary>
	public static void Save_WORLD_START_DUNGEON(JSONObject activityResponse)
	{
		if (activityResponse == null)
		{
			return;
		}
		File.WriteAllText(WorldFilePath, activityResponse.ToString());
		File.WriteAllText(GameFilePath, GameManager.instance.GetDataString());
		File.Delete(BattleFilePath);
	}

	/// <summary>
	/// Keeps the battle's autosave (battleMain.setSaveData) beside the quest start.
	/// </summary>
	public static void Save_BattleAutoSave(battleAutoSaveController save)
	{
		File.WriteAllText(BattleFilePath, JsonWriter.Serialize(save));
	}

	/// <summary>
	/// The battle's autosave kept, or null.
	/// </summary>
	public static battleAutoSaveController Load_BattleAutoSave()
	{
		return File.Exists(BattleFilePath) ? JsonReader.Deserialize<battleAutoSaveController>(File.ReadAllText(BattleFilePath)) : null;
	}

	public static bool isExistWorldFile()
	{
		return File.Exists(WorldFilePath);
	}

	/// <summary>
	/// Forgets the quest (it ended or cannot be resumed).
	/// </summary>
	public static void DeleteSaveFile()
	{
		if (File.Exists(WorldFilePath))
		{
			File.Delete(WorldFilePath);
		}
		if (File.Exists(GameFilePath))
		{
			File.Delete(GameFilePath);
		}
		File.Delete(BattleFilePath);
	}

	/// <summary>
	/// Resumes the quest whose start was kept: its start data is taken from the kept reply and the
	/// battle opens, taking the quest up again (GameManager.Resume). False when no quest was kept
	/// (a kept reply with no party is none).
	/// </summary>
	public static bool ResumeAction()
	{
		if (!isExistWorldFile())
		{
			return false;
		}
		JSONObject json = new JSONObject(File.ReadAllText(WorldFilePath));
		if (json.type == JSONObject.Type.NULL || !json.HasField("deck"))
		{
			DeleteSaveFile();
			return false;
		}
		response_WORLD_START_DUNGEON response = new response_WORLD_START_DUNGEON(json);
		masterDataManager.Instance.worldQuestData.dungeonStartData = response.CreateDungeonStartData();
		if (File.Exists(GameFilePath))
		{
			GameManager.instance.LoadDataString(File.ReadAllText(GameFilePath));
		}
		GameManager.instance.Resume = true;

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.SOLO_BATTLE);
		dict.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);
		UIManager.ChangeScreen("ScreenBattle", dict, "FadeImage");
		return true;
	}

	/// <summary>
	/// Puts a value under the key, to be written by Save_OhterFileData; with inOwnFile the value
	/// (as text) goes to a file of its own, which DeleteFileByName(key) removes.
	/// </summary>
	public static void Add_OtherSaveData(string key, object value, bool inOwnFile = false)
	{
		if (inOwnFile)
		{
			s_fileData[key] = value != null ? value.ToString() : string.Empty;
			return;
		}
		LoadOther()[key] = value;
	}

	/// <summary>
	/// Writes the values put since the last write.
	/// </summary>
	public static void Save_OhterFileData()
	{
		File.WriteAllText(OtherFilePath, JsonWriter.Serialize(LoadOther()));
		foreach (KeyValuePair<string, string> pair in s_fileData)
		{
			File.WriteAllText(KeyFilePath(pair.Key), pair.Value);
		}
		s_fileData.Clear();
	}

	/// <summary>
	/// The value kept under the key (in the other data file or in a file of its own), or null.
	/// </summary>
	public static object Load_OtherFileData(string key)
	{
		string keyFile = KeyFilePath(key);
		if (File.Exists(keyFile))
		{
			return File.ReadAllText(keyFile);
		}
		object value;
		if (LoadOther().TryGetValue(key, out value))
		{
			return value;
		}
		return null;
	}

	public static bool isExistOtherDataFile()
	{
		return File.Exists(OtherFilePath);
	}

	/// <summary>
	/// Whether anything besides the world file is kept.
	/// </summary>
	public static bool isExiteOtherFile()
	{
		if (isExistOtherDataFile())
		{
			return true;
		}
		return Directory.GetFiles(Folder, "*" + KeyFileExtension).Length > 0;
	}

	public static void DeleteOtherDataFile()
	{
		if (File.Exists(OtherFilePath))
		{
			File.Delete(OtherFilePath);
		}
		s_otherData = new Dictionary<string, object>();
	}

	/// <summary>
	/// Removes the value kept in a file of its own under the key.
	/// </summary>
	public static void DeleteFileByName(string key)
	{
		string keyFile = KeyFilePath(key);
		if (File.Exists(keyFile))
		{
			File.Delete(keyFile);
		}
		s_fileData.Remove(key);
	}

	private static Dictionary<string, object> LoadOther()
	{
		if (s_otherData == null)
		{
			s_otherData = new Dictionary<string, object>();
			if (File.Exists(OtherFilePath))
			{
				Dictionary<string, object> read = JsonReader.Deserialize<Dictionary<string, object>>(File.ReadAllText(OtherFilePath));
				if (read != null)
				{
					s_otherData = read;
				}
			}
		}
		return s_otherData;
	}
}
