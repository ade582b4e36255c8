using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MissionTests
{
    static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "mission-" + Guid.NewGuid().ToString("N"));
    }

    // Runs from the start with the player's actions; returns what UIManager opened on the way.
    static List<string> Run(float seconds, params string[] actions)
    {
        return RunWith(null, seconds, actions);
    }

    static List<string> RunWith(string repliesDir, float seconds, params string[] actions)
    {
        var server = StartTests.StartGameServer(repliesDir);
        var opened = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => { if (condition.StartsWith("UIManager: ")) opened.Add(condition.Substring(11)); };
        Application.logMessageReceived += onLog;
        try
        {
            var all = new List<string> { "OnTapStart", "OnAgree", "--wait 3" };
            all.AddRange(actions);
            Assert.True(Launcher.Run(NewDataFolder(), seconds, all.ToArray()));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
        return opened;
    }

    [Fact]
    public void TheMissionListComesWithTheStartAndAClearedMissionsPrizeIsReceived()
    {
        List<string> opened = Run(24.0f, "ScreenWorldMap.OnTapMissionListBtn", "--wait 2", "WidgetMission[2].OnGetReward", "--wait 3");
        // The start's mission list (MISSION_LIST): one mission open, one cleared.
        List<MissionListData> missions = masterDataManager.Instance.missionData.missionList;
        Assert.Equal(2, missions.Count);
        Assert.True(missions[1].clearFlg);
        Assert.Contains("modal PopupMission", opened);
        // The cleared mission's row opens the result window, whose cut-in ends in the prize
        // request; its prize (500 gold) then waits to fly into the present box.
        Assert.Contains("modal WindowMissionClearListAnimation", opened);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ModalMissionResultAll>());
        WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
        Assert.Equal(1, indicator.GetCurrentAnimationQueueCount());
    }

    [Fact]
    public void TheNoticesAreListedAndANoticesPrizesAreReceived()
    {
        List<string> opened = Run(22.0f, "ScreenWorldMap.OpenInformationPopup", "--wait 2", "PopupNewsList.OnAllKaifeng", "--wait 2");
        // The start read today's login bonus notice; the notices came with the world map.
        Assert.Equal(1, masterDataManager.Instance.loginBonus);
        Assert.Equal(2, masterDataManager.Instance.userEtcData.informationListItems.Length);
        Assert.Contains("modal PopupNewsList", opened);
        // Receive-all (INFORMATION_GET_PRESENT) ends in the result window.
        Assert.Contains("modal PopupNewsPresent", opened);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupNewsList>());
    }

    [Fact]
    public void TheEventListsCampaignEntryOpensTheCampaignsPresentsWhichAreReceived()
    {
        List<string> opened = Run(26.0f, "ScreenWorldMap.OpenEventListPopup", "--wait 2", "ListPartPresentInfo[2].OnClick_OpenPresent", "ModalPresentCampaign.OnReceive", "--wait 2");
        // The notices' reply holds the campaign's presents; its entry in the event list opens them.
        Assert.Contains("modal ModalPresentCampaign", opened);
        // The receive (SYSTEM_PRESENT_CAMPAIGN_RECEIVE) leaves none and shows what came.
        Assert.Equal(0, masterDataManager.Instance.presentCampaign.GetPresentCount());
        Assert.Contains("modal ModalPrizeOverview", opened);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ModalPresentCampaign>());
    }

    [Fact]
    public void TheHistorysGiftPanelListsThePresentsReceived()
    {
        List<string> opened = Run(24.0f, "Footer.ChangeToOthersScreen", "OtherScreenController.GoHistory", "--wait 1", "ListPartHistory[2].OnTap", "--wait 2");
        Assert.Contains("modal PopupHistory", opened);
        // The record (SYSTEM_GET_RECORD_INFO) holds the present received; its row shows it.
        Assert.Single(masterDataManager.Instance.userPresent.presentListItems);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Gold x 300");
    }

    [Fact]
    public void APlayerPastTheTutorialIslandIsShownTheLoginBonusAfterTheStart()
    {
        // The server's replies, but for a player whose path 0 is at stage 10 (off the island).
        string replies = Path.Combine(Path.GetTempPath(), "replies-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(replies);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "replies"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(replies, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "replies"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string mapInfo = Path.Combine(replies, "COMMON_WORLD_MAP_ACTION_INFO.json");
        JsonNode json = JsonNode.Parse(File.ReadAllText(mapInfo));
        json["worldMapActionInfo"]["MapData"]["0"] = 10;
        File.WriteAllText(mapInfo, json.ToJsonString());
        List<string> opened = RunWith(replies, 16.0f);
        // The start's login bonus notice opens by itself after the map, once.
        Assert.Contains("modal PopupNewsInfo", opened);
        // ShowLoginBonus found the notice the start named (loginBonus 1) and cleared it.
        Assert.Equal(0, masterDataManager.Instance.loginBonus);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ModalNewsInfo>());
    }
}
