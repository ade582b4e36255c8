using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class QuestTests
{
    // A new player's two quests from the world map, in one run (the confirmation's party hint
    // shows once an install): the stage the player stands on touched, the hint put away, the stage
    // started alone and won by the player's move; then touched again, started and lost.
    [Fact]
    public void AStageIsConfirmedStartedWonByThePlayersMoveAndShownClearedThenLostWithARetireBackToTheMap()
    {
        var server = StartTests.StartGameServer();
        var log = new List<string>();
        // Back on the map after the win: the stage won counts as cleared and the map's path has
        // gone past it.
        bool clearedOnTheMap = false;
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            log.Add(type == LogType.Exception ? "Exception: " + condition : condition);
            if (condition == "UIManager: screen ScreenWorldMap" && log.Contains("UIManager: modal ModalStageClear") && !log.Contains("UIManager: modal ModalGameOver"))
            {
                MapObject stage = WorldMapDataManager.Instance.WorldMap.GetComponent<WorldMap>().GetMapObjectFromStageId(2);
                clearedOnTheMap = masterDataManager.Instance.worldQuestData.IsStageClear(2) && stage.GetPathObject().GetProgress() > stage.GetUnlockProgress();
            }
        };
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N")), 150.0f,
                "OnTapStart", "OnAgree", "--touch MapObjectLevel_3", "TutorialOverlayManager.OnClick", "PopupQuestConfirm.StartSinglePlay", "--wait 8",
                // The start's board (its seed) has red pieces at column 4, rows 0 and 1: the red at
                // column 0, row 1 is drawn onto column 4, row 2 (the cells lie 100 pixels apart).
                "--drag 70,318/470,218", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "--wait 3",
                // The player ends the turn at once (the attack button); the enemy's attack fells the party.
                "--touch MapObjectLevel_3", "PopupQuestConfirm.StartSinglePlay", "--wait 8", "battleMain.attackButtonEvent",
                "ModalGameOver.RetireButtonPressed", "WindowQuestTips.CloseButtonPressed",
                "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: ", StringComparison.Ordinal));
        // The win: the result sent, the stage clear, the map again with the stage won.
        int lost = log.IndexOf("UIManager: modal ModalGameOver");
        Assert.True(lost > 0);
        List<string> won = log.GetRange(0, lost);
        Assert.Contains("UIManager: modal PopupQuestConfirm", won);
        Assert.Contains(won, line => line.StartsWith("APIAccess: WORLD_DUNGEON_START [WORLD_START_DUNGEON", StringComparison.Ordinal) && line.EndsWith("success", StringComparison.Ordinal));
        Assert.True(won.IndexOf("UIManager: modal ModalStageClear") > won.IndexOf("UIManager: screen ScreenBattle"));
        Assert.True(won.LastIndexOf("UIManager: screen ScreenWorldMap") > won.IndexOf("UIManager: modal ModalStageClear"));
        Assert.True(clearedOnTheMap);
        // The loss: the game over, the retire's tips, and the map again; the result is no clear,
        // and nothing is left to resume at the next start.
        Assert.True(log.IndexOf("UIManager: window QuestTips") > lost);
        Assert.True(log.LastIndexOf("UIManager: screen ScreenWorldMap") > lost);
        Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);
        Assert.False(masterDataManager.Instance.worldQuestData.dungeonResultData.FirstClearFlg);
        Assert.False(LocalQuestMgr.isExistWorldFile());
        // The world map's chat connection ends with the run, as with the process.
        ChatSystem chat = UnityEngine.Object.FindObjectOfType<ChatSystem>();
        ((IDisposable)typeof(ChatSystem).GetField("mCloud", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chat)).Dispose();
    }
}
