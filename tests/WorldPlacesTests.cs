using System;
using System.IO;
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
            Assert.True(Launcher.Run(NewDataFolder(), 40.0f, "OnTapStart", "OnAgree", "--wait 4", "ScreenWorldMap.OpenEventListPopup", "--wait 2",
                "PopupEventList.OnTapScheduleTab", "--wait 2", "ListPartDailyEvent.OnGate", "--wait 3", "ModalDailyKey.OnPopupDailySelec", "--wait 2",
                "ListPartDailySelect.OnButton", "PopupUseTicketConfirm.OnOK", "--wait 3"));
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
    }
}
