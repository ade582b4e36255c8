using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TutorialTests
{
    // A new player (the server stand-in's new-player replies) from the title through the
    // tutorial's summon, its first download, its two quests and its last summon to the world map
    // in normal play (each quest started at its tutorial step); a second start on the same data
    // folder goes straight to the world map.
    [Fact]
    public void ANewPlayersTutorialRunsFromTheTitleToTheWorldMapAndASecondStartGoesStraightThere()
    {
        var server = StartTests.StartGameServer();
        server.NewPlayer = true;
        var starts = new List<int>();
        server.Received = request => { if (request.ContainsKey("WORLD_START_DUNGEON")) lock (starts) starts.Add((int)request["WORLD_START_DUNGEON"]["tutorialFlg"]); };
        string folder = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N"));
        var log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(type == LogType.Exception ? "Exception: " + condition : condition);
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(folder, 140.0f,
                // The summon before the first download: the machine started, then pressed once it shows the monster.
                "OnTapStart", "OnAgree", "--wait 3", "ScreenGachaTop.OnPressGacha(0)", "PopupGachaConfirm.OnRunGacha", "--wait 2",
                "ScreenGachaMachineMain.OnTapToStart", "--wait 4", "ScreenGachaMachineMain.OnPress", "--wait 6",
                // The first quest: the tutorial board's move, green (1, 2) onto red (0, 2).
                "--touch MapObjectLevel_2", "PopupQuestConfirm.StartSinglePlay", "--wait 12", "--drag 170,218/70,218", "--wait 5",
                "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "--wait 5",
                // The second: a unit's skill shown (held and let go), then blue (3, 3) onto yellow (3, 2).
                "--touch MapObjectLevel_3", "PopupQuestConfirm.StartSinglePlay", "--wait 10", "battleMain.unitLongTapEvent(0)",
                "battleMain.unitReleaseTapEvent(0)", "--wait 3", "--drag 370,118/370,218", "--wait 5",
                "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped",
                // The last summon.
                "ScreenGachaTop.OnPressGacha(0)", "PopupGachaConfirm.OnRunGacha", "--wait 2", "ScreenGachaMachineMain.OnTapToStart", "--wait 4", "ScreenGachaMachineMain.OnPress"));
            StartTests.EndChatConnection();
            Assert.DoesNotContain(log, line => line.StartsWith("Exception: ", StringComparison.Ordinal));
            // In order: the summon, the download-only title, the map, two battles, the last summon
            // and the map again, with the tutorial's end sent.
            int at = 0;
            foreach (string step in new[] { "UIManager: screen ScreenGachaTop", "UIManager: screen ScreenGachaMachine", "UIManager: screen ScreenDownloadTitle",
                "UIManager: screen ScreenWorldMap", "UIManager: screen ScreenBattle", "UIManager: modal ModalStageClear", "UIManager: screen ScreenWorldMap",
                "UIManager: screen ScreenBattle", "UIManager: modal ModalStageClear", "APIAccess: GACHA_GET_LIST [GACHA_GET_LIST] success",
                "UIManager: screen ScreenGachaTop", "UIManager: screen ScreenGachaMachine", "UIManager: screen ScreenWorldMap" })
            {
                at = log.IndexOf(step, at) + 1;
                Assert.True(at > 0, step);
            }
            Assert.Contains(log, line => line.StartsWith("APIAccess: SYSTEM_GET_INFORMATION_LIST [TUTORIAL_END,", StringComparison.Ordinal) && line.EndsWith("success", StringComparison.Ordinal));
            // The first quest from the arrow on it (step 7), the second from the arrow on it (step 17).
            Assert.Equal(new[] { (int)TutorialManager._SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_FIRST_QUEST, (int)TutorialManager._SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_SECOND_SINGLE_QUEST }, starts);
            Assert.False(masterDataManager.Instance.tutorialData.IsTutorial);
            Assert.False(server.NewPlayer);
            Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);

            log.Clear();
            NpOAuthController.clearInitialized();
            Assert.True(Launcher.Run(folder, 14.0f, "OnTapStart"));
            StartTests.EndChatConnection();
            Assert.Equal("ScreenDownloadTitle", UIManager.PreviousScreen());
            Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);
            Assert.DoesNotContain("UIManager: screen ScreenGachaTop", log);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
    }

    // A new player's run cut off after the tutorial's summon and its first download: the next
    // start takes the tutorial up on the world map (the tutorial island), not at the summon again.
    [Fact]
    public void ANewPlayersRunCutOffAfterTheSummonTakesTheTutorialUpOnTheWorldMap()
    {
        var server = StartTests.StartGameServer();
        server.NewPlayer = true;
        string folder = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N"));
        var log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(condition);
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(folder, 32.0f, "OnTapStart", "OnAgree", "--wait 3", "ScreenGachaTop.OnPressGacha(0)", "PopupGachaConfirm.OnRunGacha", "--wait 2",
                "ScreenGachaMachineMain.OnTapToStart", "--wait 4", "ScreenGachaMachineMain.OnPress"));
            StartTests.EndChatConnection();
            Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);

            log.Clear();
            NpOAuthController.clearInitialized();
            Assert.True(Launcher.Run(folder, 14.0f, "OnTapStart"));
            StartTests.EndChatConnection();
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
        Assert.Equal("ScreenDownloadTitle", UIManager.PreviousScreen());
        Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);
        Assert.DoesNotContain("UIManager: screen ScreenGachaTop", log);
        Assert.True(masterDataManager.Instance.tutorialData.IsTutorial);
        Assert.True(server.NewPlayer);
    }
}
