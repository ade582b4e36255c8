using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the map's objects ask of the screens around them: whether a window covers the map, the
/// quest windows of a stage, the no-entry and rank-lock messages, the change back to the current
/// world, and the map's holders in the scene.
/// </summary>
public static class WorldMapStaticInterface
{
	/// <summary>
	/// True while a window over the map takes the user's touches.
	/// </summary>
	public static bool IsOtherGUIFocus()
	{
		return UIManager.GetTopModal() != null;
	}

	/// <summary>
	/// Now, as the server counts time (Unix seconds).
	/// </summary>
	public static int GetTimeNow()
	{
		return UIUtil.GetNowTime();
	}

	/// <summary>
	/// Makes the scene's holders of map objects and map events when they are missing.
	/// </summary>
	public static void LoadOthers()
	{
		foreach (string name in new string[] { "MapObjects", "MapEvents" })
		{
			if (GameObject.Find(name) == null)
			{
				new GameObject(name);
			}
		}
	}

	/// <summary>
	/// Opens a stage: an event stage shows its event window, any other stage its quest
	/// confirmation (a tutorial quest while the player is in the tutorial).
	/// </summary>
	public static void StartLevel(int stageId, bool isEvent, Dictionary<string, object> param, Action<Dictionary<string, object>> callback = null)
	{
		Dictionary<string, object> data = param != null ? new Dictionary<string, object>(param) : new Dictionary<string, object>();
		if (isEvent)
		{
			data["StageMasterData"] = masterDataManager.Instance.getWorldStageMasterData(stageId);
			UIManager.ShowModal("PopupQuestPublicity", data, callback);
			return;
		}
		if (!data.ContainsKey("Mode"))
		{
			data["Mode"] = "Normal";
		}
		data["DungeonID"] = stageId;
		data["IsTutorial"] = TutorialManager.Instance.IsTutorial;
		if (TutorialManager.Instance.IsTutorial && TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_SECOND_QUEST)
		{
			// The map's arrow on the second quest was followed: the window's points at its single play.
			TutorialManager.Instance.NextSequence(null, false);
		}
		if (WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
			WorldMap map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			data["mapObject"] = map.GetMapObjectFromStageId(stageId);
		}
		UIManager.ShowModal(masterDataManager.Instance.confirmWindowName, data, callback);
	}

	/// <summary>
	/// Tells the user the spot cannot be entered yet, naming the stage to clear first.
	/// </summary>
	public static void ShowNoEntryPopup(MapObject accessableDungeon, Action<Dictionary<string, object>> callback = null)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		if (accessableDungeon != null)
		{
			data.Add("MapObject", accessableDungeon);
			WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(accessableDungeon.GetID());
			if (stage != null)
			{
				WorldAreaTable.WorldAreaData area = MasterDataAssets.GetWorldArea(stage.WorldAreaID);
				data.Add("Area", area != null ? area.Name : string.Empty);
				data.Add("Stage", stage.Name);
			}
		}
		UIManager.ShowCommonWindow("PopupNoEntry", data, callback);
	}

	/// <summary>
	/// Tells the user the spot needs a higher rank.
	/// </summary>
	public static void ShowRankLockedPopup(MapObject obj, int requiredRank)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Message", UIUtil.Format(UIManager.LocalizeKey("RANK_LOCKED_MESSAGE", "Rank {0}"), requiredRank));
		UIManager.ShowModal("ModalMessage", data);
	}

	/// <summary>
	/// Goes back to the world the user was in: the tower map or the world map.
	/// </summary>
	public static void ChangeScreenToCurrentWorld(Dictionary<string, object> data = null, string transition = null)
	{
		string screen = masterDataManager.Instance.worldQuestData.GetCurrentWorld() == WorldQuestData.TOWER_WORLD_ID ? "ScreenTowerMap" : "ScreenWorldMap";
		UIManager.ChangeScreen(screen, data, transition);
	}

	/// <summary>
	/// Shows a Facebook friend's picture on the icon; without a Facebook sign-in the icon is hidden.
	/// </summary>
	public static void RequestFBProfileTexture(string fbId, GameObject icon)
	{
		if (!FB.IsLoggedIn)
		{
			icon.renderer.enabled = false;
			return;
		}
		WorldMapDataManager.Instance.StartCoroutine(LoadProfileTexture("https://graph.facebook.com/" + fbId + "/picture", icon));
	}

	private static IEnumerator LoadProfileTexture(string url, GameObject icon)
	{
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && icon != null)
		{
			icon.renderer.material.mainTexture = www.texture;
		}
	}
}
