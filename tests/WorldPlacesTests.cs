using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class WorldPlacesTests
{
    static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "places-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void TheWorldMapsEventsFillTheEventListAndTheArenasChecks()
    {
        var server = StartTests.StartGameServer();
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 19.0f, "OnTapStart", "OnAgree", "--wait 4", "ScreenWorldMap.OpenEventListPopup", "--wait 2"));
        }
        finally
        {
            server.Stop();
        }
        Assert.Equal("PopupEventList", UIManager.GetTopModal().Name);
        // Its entries: the tower event and the solo tower, each going to its spot on the map.
        ListPartSingleEventItem[] entries = UnityEngine.Object.FindObjectsOfType<ListPartSingleEventItem>();
        Assert.Equal(2, entries.Length);
        WorldMap map = WorldMapDataManager.Instance.WorldMap.GetComponent<WorldMap>();
        Assert.IsType<MapObject_Glotama_TowerEvent>(map.GetAdventMapObject(502));
        Assert.IsType<MapObject_Glotama_SoloTower>(map.GetAdventMapObject(501));
        // The event list the arena's and the championship's buttons look in.
        Assert.NotNull(masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT));
        Assert.NotNull(masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP));
    }

    [Fact]
    public void TheSoloTowerOpensFromItsMapObject()
    {
        var server = StartTests.StartGameServer();
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 20.0f, "OnTapStart", "OnAgree", "--wait 4", "--touch MapObject_Glotama_SoloTower_4", "--wait 3"));
        }
        finally
        {
            server.Stop();
        }
        Assert.Equal("ScreenSoloTower", UIManager.CurrentScreen().Name);
        // Its info as WORLD_SOLO_TOWER_INFO answered it.
        Assert.Equal(101, masterDataManager.Instance.worldQuestData.soloTowerInfoList[0].worldStageId);
    }

    [Fact]
    public void TheSoulGateFromTheEventListsScheduleOpensItsKeyWindowAndADailyDungeon()
    {
        var server = StartTests.StartGameServer();
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 46.0f, "OnTapStart", "OnAgree", "--wait 4", "ScreenWorldMap.OpenEventListPopup", "--wait 2",
                "PopupEventList.OnTapScheduleTab", "--wait 2", "ListPartDailyEvent.OnGate", "--wait 3", "ModalDailyKey.OnPopupDailySelec", "--wait 2",
                "ListPartDailySelect.OnButton", "PopupUseTicketConfirm.OnOK", "--wait 3", "--touch MapObjectEventLevel_8", "--wait 2"));
        }
        finally
        {
            server.Stop();
            StartTests.EndChatConnection();
        }
        // Today's dungeon as WORLD_GET_DAILY_EVENT_INFO answered it; the daily stages were the rows.
        Assert.Equal(401, masterDataManager.Instance.worldQuestData.m_worldDailyEventInfo.stageId);
        // The row's crystals opened its dungeon at the soul gate (WORLD_UNLOCK_GATE), which goes to it now.
        WorldSeedEventInfo opened = masterDataManager.Instance.worldQuestData.worldSeedEventInfo[2];
        Assert.Equal((int)ForceStageInfo.SoulGateSubType.Crystal, opened.SubId);
        Assert.True(opened.IsValid);
        WorldMap map = WorldMapDataManager.Instance.WorldMap.GetComponent<WorldMap>();
        Assert.Equal(MapDrawable.DrawableType.ACTIVE, map.GetAdventMapObject(505).GetGameObject().GetComponent<MapDrawable>().GetCurrentDrawable());
        // The opened gate, centred on the screen, goes to its quest confirmation on its first touch.
        Assert.Equal("PopupQuestConfirm", UIManager.GetTopModal().Name);
    }

    [Fact]
    public void TheDivinePalaceUnlocksSavesTheMapAndOpensFromItsMapObjectPinchedIn()
    {
        // The server's replies, but for a player whose path 1 rests at the palace's unlock progress (0).
        string replies = StartTests.CopyReplies();
        string mapInfo = Path.Combine(replies, "COMMON_WORLD_MAP_ACTION_INFO.json");
        JsonNode json = JsonNode.Parse(File.ReadAllText(mapInfo));
        json["worldMapActionInfo"]["MapData"]["1"] = 0;
        File.WriteAllText(mapInfo, json.ToJsonString());
        var server = StartTests.StartGameServer(replies);
        try
        {
            // The unlock's notice closed, pinched in, the palace the map centred on touched.
            Assert.True(Launcher.Run(NewDataFolder(), 34.0f, "OnTapStart", "OnAgree", "--wait 4", "PopupNoEntry.Hide", "--wait 2",
                "--pinch 200/300", "--touch MapObject_Glotama_DivinePalace_6", "--wait 5"));
        }
        finally
        {
            server.Stop();
            StartTests.EndChatConnection();
        }
        Assert.Equal("ScreenDivinePalace", UIManager.CurrentScreen().Name);
        // The unlock moved path 1 on, and its save (COMMON_WORLD_MAP_ACTION_INFO_SAVE) answered with the server's paths.
        Assert.Equal(1, masterDataManager.Instance.worldQuestData.mapDataInfo[1]);
        Assert.False(WorldMapDataManager.Instance.HasUpdatedPathData());
    }
}
