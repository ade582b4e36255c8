using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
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
                // column 0, row 1 is drawn onto column 4, row 2 (the cells lie 100 pixels apart),
                // let go left of and above that cell's centre, still within the cell.
                "--drag 70,318/440,250", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "--wait 3",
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
    // second group turned to, its first party is the one the start sends (deck 6, counted from 1),
    // with the stage's own life cost (no override) and no tutorial step.
    [Fact]
    public void ThePartyGroupTurnedToOnTheConfirmationIsThePartySentWithTheStart()
    {
        var server = StartTests.StartGameServer();
        var sent = new List<JsonObject>();
        server.Received = request => { lock (sent) sent.Add(request); };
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
        JsonObject start = (JsonObject)sent.Find(request => request.ContainsKey("WORLD_START_DUNGEON"))["WORLD_START_DUNGEON"];
        Assert.Equal(5, (int)start["deckNum"]);
        Assert.False(start.ContainsKey("overwriteStamina"));
        Assert.Equal(0, (int)start["tutorialFlg"]);
        StartTests.EndChatConnection();
    }

    // A player with no life left (the server's replies, but 0 of 10): a stage's start opens the life refill,
    // whose crystal refill (SYSTEM_RECOVER_STAMINA_ALL) gives the life and takes the crystals the
    // reply says, and the start then goes on. Its win's result holds a best score of two rows
    // (rankingScore): the score window counts them up and, closed, the stage's ranking is asked
    // (RankingManager.RequestStageRanking) and listed.
    [Fact]
    public void AStageNeedingMoreLifeThanLeftOpensTheRefillWhoseCrystalsRefillTheLifeAndTheStartGoesOnToAScoredWinAndTheStagesRanking()
    {
        string replies = StartTests.CopyReplies();
        string user = Path.Combine(replies, "COMMON_GET_USER_INFO.json");
        File.WriteAllText(user, File.ReadAllText(user).Replace("\"stamina\": 10,", "\"stamina\": 0,"));
        string result = Path.Combine(replies, "WORLD_END_DUNGEON.clear=1.json");
        File.WriteAllText(result, File.ReadAllText(result).Replace("\"rankingFlg\": 0,", "\"rankingFlg\": 1,").Replace("\"rankingScore\": {},",
            "\"rankingScore\": {\"stageId\": 1, \"scoreName1\": \"Combo\", \"scoreCount1\": \"3\", \"result1\": \"300\", \"scoreName2\": \"Turns\", \"scoreCount2\": \"1\", \"result2\": \"500\", \"score\": 800, \"bestScore\": 1},"));
        var server = StartTests.StartGameServer(replies);
        var sent = new List<JsonObject>();
        server.Received = request => { lock (sent) sent.Add(request); };
        var log = new List<string>();
        int life = -1, crystals = -1;
        var scoreRows = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            log.Add(type == LogType.Exception ? "Exception: " + condition : condition);
            if (condition == "Start: tap PopupRefillStamina.GoToQuest")
            {
                life = masterDataManager.Instance.userDataInfo.Stamina;
                crystals = masterDataManager.Instance.userDataInfo.StarPiece;
            }
            if (condition == "Start: tap PopupScore.Hide")
            {
                // Each score row shown: its name and points.
                PopupScore score = UnityEngine.Object.FindObjectOfType<PopupScore>();
                GameObject[] rows = (GameObject[])typeof(PopupScore).GetField("m_scoreList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(score);
                UILabel[] names = (UILabel[])typeof(PopupScore).GetField("m_scoreName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(score);
                UILabel[] points = (UILabel[])typeof(PopupScore).GetField("m_scorePoint", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(score);
                for (int i = 0; i < rows.Length; i++)
                {
                    if (rows[i].activeSelf)
                    {
                        scoreRows.Add(names[i].text + " " + points[i].text);
                    }
                }
            }
        };
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N")), 90.0f,
                "OnTapStart", "OnAgree", "--touch MapObjectLevel_2", "TutorialOverlayManager.OnClick", "PopupQuestConfirm.StartSinglePlay",
                "PopupRefillStamina.RefillStamina", "PopupRefillStamina.GoToQuest", "--wait 8", "--drag 70,318/470,218",
                "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "--wait 5", "PopupScore.Hide", "--wait 3"));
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
        // The score window's two rows; then the stage's ranking, asked and listed: its two rows.
        Assert.Equal(new[] { "Combo 300", "Turns 500" }, scoreRows);
        JsonObject ranking = (JsonObject)sent.FindLast(request => request.ContainsKey("RANKING_LIST"))["RANKING_LIST"];
        Assert.Equal(1, (int)ranking["eventId"]);
        Assert.Equal("PopupRankingList", UIManager.GetTopModal().Name);
        var rankingRows = new List<string>();
        foreach (ListPartLeaderRanking row in UnityEngine.Object.FindObjectsOfType<ListPartLeaderRanking>())
        {
            rankingRows.Add(((UILabel)typeof(ListPartRankingBase).GetField("m_scoreLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(row)).text);
        }
        Assert.Equal(new[] { "900", "800" }, rankingRows);
        StartTests.EndChatConnection();
    }

    // A run cut off in the battle after a continue: the next start on the same folder takes the
    // quest up again where it stood (a new process knows no stage chosen), and its win is the
    // stage's, with the continue and the resume counted in the result and the map saved with it.
    [Fact]
    public void AQuestCutOffInTheBattleResumesAtTheNextStartAndItsWinClearsItsStage()
    {
        var server = StartTests.StartGameServer();
        var sent = new List<JsonObject>();
        server.Received = request => { lock (sent) sent.Add(request); };
        string folder = Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N"));
        var log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(type == LogType.Exception ? "Exception: " + condition : condition);
        Application.logMessageReceived += onLog;
        try
        {
            // The enemy's attack fells the party at once; a crystal revives it on a new board.
            Assert.True(Launcher.Run(folder, 50.0f,
                "OnTapStart", "OnAgree", "--touch MapObjectLevel_3", "TutorialOverlayManager.OnClick", "PopupQuestConfirm.StartSinglePlay", "--wait 8",
                "battleMain.attackButtonEvent", "ModalGameOver.ContinueButtonPressed", "--wait 5"));
            StartTests.EndChatConnection();
            Assert.True(LocalQuestMgr.isExistWorldFile());
            GameManager.instance.SelectDungeonId = 0;
            log.Clear();
            // The board after the continue has no red three to make: the purple at column 3, row 1
            // onto row 2 makes a purple one, then the red at column 3, row 3 onto row 2 a red one.
            Assert.True(Launcher.Run(folder, 80.0f,
                "OnTapStart", "--wait 8", "--drag 370,318/370,218", "--wait 15", "--drag 370,118/370,218",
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
        JsonObject won = sent.FindLast(request => request.ContainsKey("WORLD_END_DUNGEON"));
        Assert.Equal(1, (int)won["WORLD_END_DUNGEON"]["clear"]);
        Assert.Equal(0, (int)won["WORLD_END_DUNGEON"]["noContinueFlg"]);
        Assert.Equal(1, (int)won["WORLD_END_DUNGEON"]["continueList"]["1"]);
        Assert.Equal(1, (int)won["WORLD_END_DUNGEON"]["resumeCnt"]);
        Assert.Equal(stage.GetUnlockProgress() + 1, (int)won["COMMON_WORLD_MAP_ACTION_INFO_SAVE"]["MapData"]["0"]);
        StartTests.EndChatConnection();
    }
}
