using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

    // Calls check with each line logged while the run goes on (a tap is logged before its handler
    // runs, as the player sees the screen then).
    static List<string> RunSeeing(Application.LogCallback check, float seconds, params string[] actions)
    {
        Application.logMessageReceived += check;
        try
        {
            return Run(seconds, actions);
        }
        finally
        {
            Application.logMessageReceived -= check;
        }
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
    public void TheMyMonsterMissionAndTheUpdateBannerShowOnTheMapAndTheNoticesPrizesAreReceivedAndShown()
    {
        bool missionButton = false, updateBanner = false;
        string challenge = null, page = null;
        List<string> opened = RunSeeing((condition, stackTrace, type) =>
        {
            if (condition == "Start: tap ScreenWorldMap.OnTapMyMonsterMissionBtn")
            {
                missionButton = OptionsTests.Field<GameObject>(UIManager.CurrentScreen(), "MyMonsterMissionBtn").activeSelf;
            }
            else if (condition == "Start: tap PopupMissionChallenge.Hide")
            {
                challenge = OptionsTests.Field<UILabel>(UnityEngine.Object.FindObjectOfType<PopupMissionChallenge>(), "description").text;
            }
            else if (condition == "Start: tap ScreenWorldMap.OnTapUpdateBanner")
            {
                updateBanner = OptionsTests.Field<GameObject>(UIManager.CurrentScreen(), "UpdateBannerObj").activeSelf;
            }
            else if (condition.StartsWith("Application.OpenURL: "))
            {
                page = condition;
            }
        }, 32.0f, "ScreenWorldMap.OnTapMyMonsterMissionBtn", "--wait 2", "PopupMissionChallenge.Hide", "ScreenWorldMap.OnTapUpdateBanner",
            "ScreenWorldMap.OpenInformationPopup", "--wait 2", "PopupNewsList.OnAllKaifeng", "--wait 2");
        // The my-monster mission (MISSION_LIST's mission 1, for the user's monster 1001) shows its
        // button on the map, which opens the mission's challenge.
        Assert.True(missionButton);
        Assert.Equal("Clear 3 quests", challenge);
        // The update the login names (updateInfoId 3, not seen on this device) shows its banner,
        // whose tap opens its page and keeps it seen.
        Assert.True(updateBanner);
        Assert.EndsWith("/info/update?code=100000001", page);
        Assert.Equal(3, ElestPrefs.GetInt(ElestPrefs.GKEY_UPDATE_INFO_ID));
        // The start read today's login bonus notice; the notices came with the world map.
        Assert.Equal(1, masterDataManager.Instance.loginBonus);
        Assert.Equal(2, masterDataManager.Instance.userEtcData.informationListItems.Length);
        Assert.Contains("modal PopupNewsList", opened);
        // Receive-all (INFORMATION_GET_PRESENT) shows what came in the result window: the login
        // bonus's 500 gold, and the user's data after it holds them.
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupNewsList>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ModalNewsPresent>());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "GAME_MONEY x500");
        Assert.Equal(520, masterDataManager.Instance.userDataInfo.Gamemoney);
    }

    [Fact]
    public void TheEventListsCampaignEntryOpensTheCampaignsPresentsWhichAreReceived()
    {
        List<string> listed = new List<string>();
        List<string> opened = RunSeeing((condition, stackTrace, type) =>
        {
            if (condition == "Start: tap ModalPresentCampaign.OnReceive")
            {
                foreach (ListPartPrizeOverview row in UnityEngine.Object.FindObjectsOfType<ListPartPrizeOverview>())
                {
                    listed.Add(OptionsTests.Field<UILabel>(row, "m_title").text);
                }
            }
        }, 26.0f, "ScreenWorldMap.OpenEventListPopup", "--wait 2", "ListPartPresentInfo[2].OnClick_OpenPresent", "ModalPresentCampaign.OnReceive", "--wait 2");
        // The notices' reply holds the campaign's presents; its entry in the event list opens them,
        // listed (100 gold).
        Assert.Contains("modal ModalPresentCampaign", opened);
        Assert.Equal(new[] { "GAME_MONEY x100" }, listed);
        // The receive (SYSTEM_PRESENT_CAMPAIGN_RECEIVE) leaves none and shows what came.
        Assert.Equal(0, masterDataManager.Instance.presentCampaign.GetPresentCount());
        Assert.Contains("modal ModalPrizeOverview", opened);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ModalPresentCampaign>());
    }

    [Fact]
    public void TheHistorysGiftPanelListsThePresentsReceived()
    {
        string achievements = null;
        List<string> opened = RunSeeing((condition, stackTrace, type) =>
        {
            if (condition.StartsWith("NpGameService: "))
            {
                achievements = condition;
            }
        }, 28.0f, "Footer.ChangeToOthersScreen", "OtherScreenController.OnAchievement", "PopupAchievementAndroid.ShowAchievement",
            "OtherScreenController.GoHistory", "--wait 1", "ListPartHistory[2].OnTap", "--wait 2");
        // The others menu keeps its achievements button (the login's useAchievementFlg), whose list
        // is the game service's (its stand-in has none to show).
        Assert.NotNull(OptionsTests.Field<GameObject>(UnityEngine.Object.FindObjectOfType<OtherScreenController>(), "AchievementBtn"));
        Assert.Contains("modal PopupAchievementAndroid", opened);
        Assert.Equal("NpGameService: no game service, no achievement list to show", achievements);
        Assert.Contains("modal PopupHistory", opened);
        // The record (SYSTEM_GET_RECORD_INFO) holds the present received; its row shows it.
        Assert.Single(masterDataManager.Instance.userPresent.presentListItems);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Gold x 300");
        // It holds a record of each other kind too, which each tab lists: the summon, the ability
        // card summon, the crystals held (10, free).
        HistoryDialogManager history = UnityEngine.Object.FindObjectOfType<HistoryDialogManager>();
        history.ButtonSummon();
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Rare Summon");
        history.ButtonmArtifact();
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Charm");
        history.ButtonCrystal();
        Assert.Equal("x 10", GameObject.Find("T_ContentsFree").GetComponent<UILabel>().text);
    }

    [Fact]
    public void APlayerPastTheTutorialIslandIsShownTheLoginBonusAfterTheStart()
    {
        // The server's replies, but for a player whose path 0 is at stage 10 (off the island).
        string replies = StartTests.CopyReplies();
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
