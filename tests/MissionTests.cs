using System;
using System.Collections.Generic;
using System.IO;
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
        var server = StartTests.StartGameServer();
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
}
