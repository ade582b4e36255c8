using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class QuestTests : IDisposable
{
    // Each test's run is a new install's: the game's prefs, kept in the process's first data
    // folder, forget that the confirmation's party hint was seen.
    public void Dispose()
    {
        ElestPrefs.DeleteKey("QUEST_CONFIRM_PARTY_HINT_SHOWN");
        ElestPrefs.Save();
    }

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

    // The confirmation's party group change (the player has a second group, addDeckNum): the
    // second group turned to, its first party is the one the start sends (deck 6, counted from 1).
    [Fact]
    public void ThePartyGroupTurnedToOnTheConfirmationIsThePartySentWithTheStart()
    {
        var server = StartTests.StartGameServer();
        var log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(type == LogType.Exception ? "Exception: " + condition : condition);
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N")), 32.0f,
                "OnTapStart", "OnAgree", "--touch MapObjectLevel_3", "TutorialOverlayManager.OnClick",
                "WidgetQuestParty.OnPartyGroupChange", "PopupPartyGroup.OnTapGroup(2)", "PopupQuestConfirm.StartSinglePlay", "--wait 2"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: ", StringComparison.Ordinal));
        int group = log.IndexOf("UIManager: modal PopupPartyGroup");
        Assert.True(group > 0);
        Assert.True(log.FindIndex(line => line.StartsWith("APIAccess: WORLD_DUNGEON_START [", StringComparison.Ordinal) && line.EndsWith("success", StringComparison.Ordinal)) > group);
        Assert.Equal(6, masterDataManager.Instance.userTemporary.m_nMonsterPartyDefaultNo);
        Assert.Equal(5, DataAgent.Instance.LastUsedParty);
        StartTests.EndChatConnection();
    }

    // A player with no life left (the server's replies, but 0 of 10): a stage's start opens the life refill,
    // whose crystal refill (SYSTEM_RECOVER_STAMINA_ALL) gives the life and takes the crystals the
    // reply says, and the start then goes on.
    [Fact]
    public void AStageNeedingMoreLifeThanLeftOpensTheRefillWhoseCrystalsRefillTheLifeAndTheStartGoesOn()
    {
        string replies = Path.Combine(Path.GetTempPath(), "replies-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "replies"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(replies, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "replies"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string user = Path.Combine(replies, "COMMON_GET_USER_INFO.json");
        File.WriteAllText(user, File.ReadAllText(user).Replace("\"stamina\": 10,", "\"stamina\": 0,"));
        var server = StartTests.StartGameServer(replies);
        var log = new List<string>();
        int life = -1, crystals = -1;
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            log.Add(type == LogType.Exception ? "Exception: " + condition : condition);
            if (condition == "Start: tap PopupRefillStamina.GoToQuest")
            {
                life = masterDataManager.Instance.userDataInfo.Stamina;
                crystals = masterDataManager.Instance.userDataInfo.StarPiece;
            }
        };
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N")), 32.0f,
                "OnTapStart", "OnAgree", "--touch MapObjectLevel_2", "TutorialOverlayManager.OnClick", "PopupQuestConfirm.StartSinglePlay",
                "PopupRefillStamina.RefillStamina", "PopupRefillStamina.GoToQuest", "--wait 2"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: ", StringComparison.Ordinal));
        int refill = log.IndexOf("UIManager: modal PopupRefillStamina");
        Assert.True(refill > log.IndexOf("Start: tap PopupQuestConfirm.StartSinglePlay"));
        int recovered = log.IndexOf("APIAccess: SYSTEM_RECOVER_STAMINA_ALL [RECOVER_STAMINA_ALL,COMMON_GET_USER_INFO] success");
        Assert.True(recovered > refill);
        Assert.Equal(20, life);
        Assert.Equal(5, crystals);
        Assert.True(log.FindIndex(line => line.StartsWith("APIAccess: WORLD_DUNGEON_START [", StringComparison.Ordinal) && line.EndsWith("success", StringComparison.Ordinal)) > recovered);
        StartTests.EndChatConnection();
    }

    // A run cut off in the battle: the next start on the same folder takes the quest up again
    // (a new process knows no stage chosen), and its win is the stage's, which the map shows.
    [Fact]
    public void AQuestCutOffInTheBattleResumesAtTheNextStartAndItsWinClearsItsStage()
    {
        var server = StartTests.StartGameServer();
        string folder = Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N"));
        var log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(type == LogType.Exception ? "Exception: " + condition : condition);
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(folder, 25.0f,
                "OnTapStart", "OnAgree", "--touch MapObjectLevel_3", "TutorialOverlayManager.OnClick", "PopupQuestConfirm.StartSinglePlay"));
            StartTests.EndChatConnection();
            Assert.True(LocalQuestMgr.isExistWorldFile());
            GameManager.instance.SelectDungeonId = 0;
            log.Clear();
            Assert.True(Launcher.Run(folder, 50.0f,
                "OnTapStart", "--wait 8", "--drag 70,318/470,218",
                "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "--wait 3"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: ", StringComparison.Ordinal));
        Assert.DoesNotContain("UIManager: modal PopupQuestConfirm", log);
        Assert.Contains("UIManager: screen ScreenBattle", log);
        Assert.True(log.LastIndexOf("UIManager: screen ScreenWorldMap") > log.IndexOf("UIManager: modal ModalStageClear"));
        Assert.Equal(2, GameManager.instance.SelectDungeonId);
        MapObject stage = WorldMapDataManager.Instance.WorldMap.GetComponent<WorldMap>().GetMapObjectFromStageId(2);
        Assert.True(stage.GetPathObject().GetProgress() > stage.GetUnlockProgress());
        Assert.False(LocalQuestMgr.isExistWorldFile());
        StartTests.EndChatConnection();
    }
}
