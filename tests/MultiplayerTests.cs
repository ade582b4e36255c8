using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MultiplayerTests
{
    static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "multi-" + Guid.NewGuid().ToString("N"));
    }

    // The game server handing out the VRMP stand-in's address, as both players' socket server.
    static GameServerStandIn.GameServer StartServers(out VrmpStandIn.VrmpServer vrmp, string repliesDir = null)
    {
        vrmp = new VrmpStandIn.VrmpServer();
        vrmp.Start(0);
        GameServerStandIn.GameServer game = StartTests.StartGameServer(repliesDir);
        game.VrmpAddress = "127.0.0.1:" + vrmp.Port;
        // As in a new process, no socket server is known from an earlier run.
        masterDataManager.Instance.userTemporary.m_sSocketUrl = null;
        return game;
    }

    // The other player: Start run in a process of its own (a new data folder, the same servers),
    // doing its actions as Launcher.Run takes them; its log is gathered into log.
    static Process OtherPlayer(float seconds, StringBuilder log, params string[] actions)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Start.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(NewDataFolder());
        start.ArgumentList.Add("--seconds");
        start.ArgumentList.Add(seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        foreach (string action in actions)
        {
            string[] parts = action.StartsWith("--", StringComparison.Ordinal) ? action.Split(' ', 2) : new[] { "--tap", action };
            start.ArgumentList.Add(parts[0]);
            start.ArgumentList.Add(parts[1]);
        }
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.UseShellExecute = false;
        Process process = new Process { StartInfo = start };
        process.OutputDataReceived += (sender, e) => { lock (log) { log.AppendLine(e.Data); } };
        process.ErrorDataReceived += (sender, e) => { lock (log) { log.AppendLine(e.Data); } };
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    // Runs the engine's frames in real time until done, at most the given seconds.
    static void StepUntil(float seconds, Func<bool> done)
    {
        for (float t = 0.0f; t < seconds && !done(); t += Launcher.FrameTime)
        {
            EngineHost.Step(Launcher.FrameTime);
            Thread.Sleep(33);
        }
    }

    // This player goes on (its frames run) until the other one's run ends; then the servers stop.
    static void Finish(Process other, GameServerStandIn.GameServer game, VrmpStandIn.VrmpServer vrmp)
    {
        StepUntil(90.0f, () => other.HasExited);
        if (!other.HasExited)
        {
            other.Kill(true);
        }
        other.WaitForExit();
        Stop(game, vrmp);
    }

    // The chat's connection (the SDK's one a process, NpCloud) ends with the run, as with the
    // process; then the servers stop.
    static void Stop(GameServerStandIn.GameServer game, VrmpStandIn.VrmpServer vrmp)
    {
        FieldInfo cloud = typeof(ChatSystem).GetField("mCloud", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (ChatSystem chat in UnityEngine.Object.FindObjectsOfType<ChatSystem>())
        {
            if (cloud.GetValue(chat) != null)
            {
                ((IDisposable)cloud.GetValue(chat)).Dispose();
                cloud.SetValue(chat, null);
            }
        }
        game.Stop();
        if (vrmp != null)
        {
            vrmp.Stop();
        }
    }

    // The host's lobby, made from the stage's confirmation on the world map: the stage the player
    // stands on, its party hint put away, its multiplayer start, a private lobby.
    static readonly string[] s_hostLobby = { "OnTapStart", "OnAgree", "--touch MapObjectLevel_3", "TutorialOverlayManager.OnClick", "PopupQuestConfirm.StartMultiPlay", "ModalMultiSelect.BtnSelectPrivate", "ModalMultiSelectPrivate.CreateLobbyWithKey" };

    // The guest: the footer's multiplayer button lists the lobbies (after the host's is made) and
    // the first is joined.
    static readonly string[] s_guestJoin = { "OnTapStart", "OnAgree", "--wait 16", "Footer.OpenMultiplayerPopup", "--wait 2", "PopupMultiplayerJoin.OnTapRoom(1)" };

    // The game's log lines while it runs.
    static List<string> Log(Action run)
    {
        List<string> log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(type == LogType.Exception ? "Exception: " + condition : type == LogType.Error ? "Error: " + condition : condition);
        Application.logMessageReceived += onLog;
        try
        {
            run();
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }
        return log;
    }

    // The host's start takes both into the battle of the lobby's stage; the host's move (the red
    // piece of column 0, row 1 onto column 4, row 2, as the quest's seed lays the board) wins it on
    // the host's board and, replayed, on the guest's; each sends its result and sees the stage
    // clear, then the map.
    [Fact]
    public void TwoPlayersPlayTheLobbysBattleToItsEndTheHostsMoveReplayedOnTheGuestsBoard()
    {
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp);
        StringBuilder hostLog = new StringBuilder();
        List<string> host = new List<string>(s_hostLobby) { "--wait 22", "PopupMultiPlayerLobby.OnTapStart", "--wait 8", "--drag 70,318/470,218", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped" };
        Process hostPlayer = OtherPlayer(90.0f, hostLog, host.ToArray());
        List<string> log;
        try
        {
            List<string> guest = new List<string>(s_guestJoin) { "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped" };
            log = Log(() => Assert.True(Launcher.Run(NewDataFolder(), 88.0f, guest.ToArray())));
        }
        finally
        {
            Finish(hostPlayer, game, vrmp);
        }
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: ", StringComparison.Ordinal));
        Assert.Contains("MultiplayerLobbySystem: joined lobby 1 of stage 2", log);
        int battle = log.IndexOf("UIManager: screen ScreenBattle");
        Assert.True(battle > 0);
        // The host's move, received and replayed on the guest's board.
        Assert.Contains(log, line => line.StartsWith("MULTI_ACTION_STATE_PIECE_DROP mSelectMasBef.indexX=0 mSelectMasBef.indexY=1 historyPieceX=4 historyPieceY=2", StringComparison.Ordinal));
        Assert.Contains(log, line => line.StartsWith("APIAccess: WORLD_DUNGEON_RESULT [MULTI_DUNGEON_RESULT", StringComparison.Ordinal) && line.EndsWith("success", StringComparison.Ordinal));
        Assert.True(log.IndexOf("UIManager: modal ModalStageClear") > battle);
        // The battle's end closes the chat with its menus: the world chat stays folded (its rooms
        // not asked); the guest's entry into the lobby's chat room read the room's log with no error.
        Assert.DoesNotContain(log, line => line.StartsWith("APIAccess: CHAT_ROOM_LIST ", StringComparison.Ordinal));
        Assert.DoesNotContain(log, line => line.StartsWith("Error: ", StringComparison.Ordinal));
        Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);
        Assert.True(masterDataManager.Instance.worldQuestData.dungeonResultData.FirstClearFlg);
        string other = hostLog.ToString();
        Assert.Contains("Start: drag 70,318/470,218", other);
        Assert.Matches("APIAccess: WORLD_DUNGEON_RESULT \\[MULTI_DUNGEON_RESULT[^\\n]*success", other);
        Assert.Contains("UIManager: modal ModalStageClear", other);
    }

    // The guest's message reaches the host in the lobby's chat room; then the host's start is
    // refused (a copy of the replies answering WORLD_DUNGEON_START with an error): the host, told
    // the server's error, leaves the lobby (as when it can't be entered), and the guest is told.
    [Fact]
    public void AChatMessageOfOnePlayerReachesTheOtherInTheLobbysRoomAndARefusedStartEndsTheLobby()
    {
        string replies = StartTests.CopyReplies();
        File.WriteAllText(Path.Combine(replies, "WORLD_START_DUNGEON.json"), "{\"error\": {\"code\": \"E-WD01\", \"title\": \"Quest\", \"message\": \"The quest can't be started.\"}}");
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp, replies);
        StringBuilder guestLog = new StringBuilder();
        List<string> join = new List<string>(s_guestJoin) { "--wait 4", "OverlayChat.OnSubmit(hello)", "ModalMessage.NextButton", "--wait 2" };
        Process guest = OtherPlayer(65.0f, guestLog, join.ToArray());
        // The lobby's chat room's log as the host starts.
        List<ChatLogData> received = null;
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            if (condition == "Start: tap PopupMultiPlayerLobby.OnTapStart")
            {
                received = new List<ChatLogData>(Singleton<ChatManager>.Instance.System.GetChatLogList(ChatSystem.ROOM_TYPE.MULTI) ?? new Queue<ChatLogData>());
            }
        };
        Application.logMessageReceived += onLog;
        List<string> log;
        try
        {
            List<string> host = new List<string>(s_hostLobby) { "--wait 24", "PopupMultiPlayerLobby.OnTapStart", "ModalMessage.NextButton", "ModalMessage.NextButton", "--wait 2" };
            log = Log(() => Assert.True(Launcher.Run(NewDataFolder(), 60.0f, host.ToArray())));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Finish(guest, game, vrmp);
        }
        ChatLogData message = Assert.Single(received);
        Assert.Equal("hello", message.Msg);
        Assert.NotEqual(masterDataManager.Instance.userDataInfo.UserId, message.UserId);
        string others = guestLog.ToString();
        Assert.Contains("OverlayChat: : hello", others);
        // The server's error, then the lobby's end, and the lobby is left.
        int start = log.FindIndex(line => line.StartsWith("APIAccess: WORLD_DUNGEON_START [", StringComparison.Ordinal) && line.EndsWith("] error E-WD01", StringComparison.Ordinal));
        Assert.True(start > 0);
        Assert.Equal(2, log.Skip(start).Count(line => line == "UIManager: modal ModalMessage"));
        Assert.True(log.FindIndex(line => line.StartsWith("MultiplayerLobbySystem: left lobby ", StringComparison.Ordinal)) > start);
        Assert.Equal(MultiplayerSystem.MultiplayerState.NOT_IN_USE, MultiplayerSystem.Instance.State);
        Assert.DoesNotContain(log, line => line == "UIManager: screen ScreenBattle");
        // The guest, its host gone, is told so and leaves too.
        int hostLeft = others.IndexOf("MultiplayerLobbySystem: user " + masterDataManager.Instance.userDataInfo.UserId + " left lobby ", StringComparison.Ordinal);
        Assert.True(hostLeft > 0);
        Assert.True(others.IndexOf("UIManager: modal ModalMessage", hostLeft, StringComparison.Ordinal) > hostLeft);
        Assert.True(others.IndexOf("MultiplayerLobbySystem: left lobby ", hostLeft, StringComparison.Ordinal) > hostLeft);
    }

    // Two players matched in the arena each get their side of the battle and meet in it; this one
    // opened the room, so it moves first: its move (the arena's seed lays the quest's board) fells
    // the other's party, on its board and, replayed, on the other's. Each sends its result, won and
    // lost, sees it and is back in the arena.
    [Fact]
    public void TwoPlayersAreMatchedInTheArenaAndPlayTheirBattleToItsResult()
    {
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp);
        StringBuilder otherLog = new StringBuilder();
        string[] toTheArena = { "OnTapStart", "OnAgree", "--wait 3", "Footer.ChangeToPvPArena", "--wait 2", "PopupArenaSelect.GoToBattleArena", "--wait 3", "ScreenArena.OnTapBattle", "--wait 3" };
        // The other player starts its match a while after this one, so that it finds this one's room.
        List<string> other = new List<string>(toTheArena) { "--wait 6", "PopupPvPConfirm.StartRandomMatch", "ModalPvPResult.OnBack" };
        Process otherPlayer = OtherPlayer(65.0f, otherLog, other.ToArray());
        // The rooms the results name, as the server received them (the two played in one room).
        List<int> sentRooms = new List<int>();
        game.Received = request => { if (request.ContainsKey("ARENA_BATTLE_RESULT")) lock (sentRooms) sentRooms.Add((int)request["ARENA_BATTLE_RESULT"]["roomId"]); };
        List<string> log;
        try
        {
            List<string> mine = new List<string>(toTheArena) { "PopupPvPConfirm.StartRandomMatch", "--wait 13", "--drag 70,318/470,218", "ModalPvPResult.OnBack" };
            log = Log(() => Assert.True(Launcher.Run(NewDataFolder(), 60.0f, mine.ToArray())));
        }
        finally
        {
            Finish(otherPlayer, game, vrmp);
        }
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: ", StringComparison.Ordinal));
        int me = masterDataManager.Instance.userDataInfo.UserId;
        Assert.Contains(log, line => line.StartsWith("APIAccess: ARENA_LOBBY [ARENA_LOBBY] success", StringComparison.Ordinal));
        int battle = log.IndexOf("UIManager: screen ScreenBattle");
        Assert.True(battle > 0);
        // The won result refreshes all the user's data (the lost one only its flags).
        Assert.Contains(log, line => line.StartsWith("APIAccess: ARENA_BATTLE_RESULT [ARENA_BATTLE_RESULT,COMMON_GET_USER_INFO,COMMON_GET_USER_ARTIFACTS", StringComparison.Ordinal) && line.EndsWith("success", StringComparison.Ordinal));
        Assert.True(log.IndexOf("UIManager: modal ModalPvPResult") > battle);
        // The result names the room the two were matched in (its number).
        string matched = log.First(line => line.StartsWith("PvPSystem: matched with user ", StringComparison.Ordinal));
        Assert.NotEmpty(sentRooms);
        Assert.All(sentRooms, room => Assert.Equal(matched.Substring(matched.LastIndexOf(' ') + 1), room.ToString()));
        Assert.Equal("ScreenArena", UIManager.CurrentScreen().Name);
        string others = otherLog.ToString();
        Assert.Contains("PvPSystem: matched with user " + me + " ", others);
        Assert.Contains("MULTI_ACTION_STATE_PIECE_DROP mSelectMasBef.indexX=0 mSelectMasBef.indexY=1 historyPieceX=4 historyPieceY=2", others);
        Assert.Contains("APIAccess: ARENA_BATTLE_RESULT [ARENA_BATTLE_RESULT,COMMON_GET_USER_INFO,COMMON_WORLD_MAP_ACTION_INFO] success", others);
        Assert.Contains("UIManager: modal ModalPvPResult", others);
        Assert.True(others.LastIndexOf("UIManager: screen ScreenArena") > others.IndexOf("UIManager: modal ModalPvPResult"));
    }

    [Fact]
    public void TheArenaTopAsksItsDataItsHistoryAndRankingShowTheirRowsAndATradeShowsTheCoinsAgain()
    {
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp);
        // The arena's coins as it shows them once its top came, when its battle button is tapped.
        FieldInfo coinLabel = typeof(ScreenArena).GetField("m_coinLabel", BindingFlags.Instance | BindingFlags.NonPublic);
        string coinsOnEntry = null;
        // The trade list's second reward's name (EXCHANGE_TOP's material 1), as its exchange is tapped.
        string secondRewardName = null;
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            if (condition == "Start: tap ScreenArena.OnTapBattle")
            {
                coinsOnEntry = ((UILabel)coinLabel.GetValue(UIManager.CurrentScreen())).text;
            }
            if (condition == "Start: tap ListPartTrade.OnExchange")
            {
                GameObject material = OptionsTests.Field<GameObject>(UnityEngine.Object.FindObjectsOfType<ListPartTrade>()[1], "GO_Material");
                secondRewardName = material.transform.FindChild("Title").GetComponent<UILabel>().text;
            }
        };
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 50.0f, "OnTapStart", "OnAgree", "--wait 3", "Footer.ChangeToPvPArena", "--wait 2", "PopupArenaSelect.GoToBattleArena", "--wait 3", "ScreenArena.OnTapBattle", "--wait 2", "PopupPvPConfirm.OnTapBattleHistory", "--wait 2", "ScreenArena.OnTapTrade", "--wait 2", "ListPartTrade.OnExchange", "PopupTradeConfirm.Trade", "--wait 2", "ModalStageClearItemGet.OnPress", "--wait 2", "ScreenArena.OnTapRanking", "--wait 2"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Stop(game, vrmp);
        }
        Assert.Equal("ScreenArena", UIManager.CurrentScreen().Name);
        // The arena's top shows the user's coins (ARENA_TOP's itemNum, as the user's data holds: 10 of
        // item 3).
        Assert.Equal("10", coinsOnEntry);
        Assert.Equal("Material", secondRewardName);
        // ARENA_TOP's stage: the stamina a match costs.
        Assert.Equal(5, PvPSystem.Instance.PvPStageDataObject.NeedStamina);
        // Its window ended (endUxTime 1769817600, 2026-01-31 UTC), so the stage data is not valid.
        Assert.False(PvPSystem.Instance.PvPStageDataObject.IsValid);
        // The history's one battle (ARENA_USER_BATTLE_HISTORY), under the ranking's window with
        // its one row (RANKING_LIST).
        Assert.Single(UnityEngine.Object.FindObjectsOfType<WidgetPvPHistory>());
        Assert.Equal("PopupRankingList", UIManager.GetTopModal().Name);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ListPartPartyRanking>());
        // The trade done, the arena shows the coins the exchange's list, asked again, holds
        // (EXCHANGE_TOP's: 10).
        UILabel coins = (UILabel)typeof(ScreenArena).GetField("m_coinLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIManager.CurrentScreen());
        Assert.Equal("10", coins.text);
    }

    [Fact]
    public void TheChampionshipTopAsksItsScheduleAndStatusItsOverallRankingShowsItsRowsAndItsJoinReachesTheConfirmSubScreen()
    {
        var game = StartTests.StartGameServer();
        // The overall ranking's rows (the players' names they show) as its monthly tab is tapped,
        // and as its window is closed.
        FieldInfo name = typeof(ListPartChampionshipRankng).GetField("NickNameLabel", BindingFlags.Instance | BindingFlags.NonPublic);
        Func<string[]> rows = () => Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<ListPartChampionshipRankng>(), row => ((UILabel)name.GetValue(row)).text);
        string[] allRows = null;
        string[] monthlyRows = null;
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            if (condition == "Start: tap ModalChampionshipRankingALL.OnTapMonthly")
            {
                allRows = rows();
            }
            if (condition == "Start: tap ModalChampionshipRankingALL.Hide")
            {
                monthlyRows = rows();
            }
        };
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 42.0f, "OnTapStart", "OnAgree", "--wait 3", "Footer.ChangeToPvPArena", "--wait 2", "PopupArenaSelect.GoToChampionship", "--wait 4", "ModalWebWindow.Hide", "--wait 2", "ScreenChampionship.OnTapOverallRanking", "--wait 2", "ModalChampionshipRankingALL.OnTapMonthly", "--wait 2", "ModalChampionshipRankingALL.Hide", "ScreenChampionship.OnTapJoin", "--wait 3"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Stop(game, null);
        }
        // The overall ranking (RANKING_LIST of the championship, over all seasons, dataType 0): its one
        // row, the player; its monthly tab asks the month's (dataType 1): user 2, "Leader".
        Assert.Equal(1, Assert.Single(RankingManager.Instance.GetChampionShipOverallRankinginfo((int)RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE.ALL, (int)RankingManager.ViewType.TOPRANK).RankingDataList).userId);
        Assert.Equal(2, Assert.Single(RankingManager.Instance.GetChampionShipOverallRankinginfo((int)RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE.Monthly, (int)RankingManager.ViewType.TOPRANK).RankingDataList).userId);
        Assert.Equal(new[] { "" }, allRows);
        Assert.Equal(new[] { "Leader" }, monthlyRows);
        ScreenChampionship screen = UIManager.CurrentScreen() as ScreenChampionship;
        Assert.NotNull(screen);
        Assert.NotNull(Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(APIAccessForChampionship.ManagementKey.SCHEDULE));
        Assert.NotNull(Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipMatchStatus>(APIAccessForChampionship.ManagementKey.MATCH_STATUS));
        // The entry (CHAMPIONSHIP_MATCH_ENTRY) took the player into the confirm sub-screen, which
        // explains the coins the entry gave.
        Assert.Equal(ScreenChampionship.SubScreen.CONFIRM, screen.CurrentSubScreen);
        Assert.Equal("PopupChampionshipCoinHelp", UIManager.GetTopModal().Name);
    }
}
