using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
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
    static GameServerStandIn.GameServer StartServers(out VrmpStandIn.VrmpServer vrmp)
    {
        vrmp = new VrmpStandIn.VrmpServer();
        vrmp.Start(0);
        GameServerStandIn.GameServer game = StartTests.StartGameServer();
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

    // The host's lobby, made as the stage's confirmation makes it (CreateLobby, then the lobby
    // window as its host), on the world map.
    static void HostLobby()
    {
        MultiplayerSystem.Lobby.CreateLobby(2, 0, id =>
        {
            Dictionary<string, object> lobby = new Dictionary<string, object>();
            lobby["selected_party"] = 0;
            lobby["dungeon_id"] = 2;
            lobby["is_host"] = true;
            UIManager.ShowModal("PopupMultiPlayerLobby", lobby);
        }, (title, message) => { });
    }

    [Fact]
    public void TwoPlayersMeetInALobbyAndTheHostsStartTakesBothIntoTheBattle()
    {
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp);
        StringBuilder guestLog = new StringBuilder();
        Process guest = OtherPlayer(50.0f, guestLog, "OnTapStart", "OnAgree", "--wait 14", "Footer.OpenMultiplayerPopup", "--wait 2", "PopupMultiplayerJoin.OnTapRoom(1)", "--wait 12");
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 13.0f, "OnTapStart", "OnAgree"));
            HostLobby();
            StepUntil(40.0f, () => MultiplayerSystem.Lobby.Members.Count == 2);
            Assert.Equal(2, MultiplayerSystem.Lobby.Members.Count);
            UnityEngine.Object.FindObjectOfType<PopupMultiPlayerLobby>().OnTapStart();
            StepUntil(5.0f, () => UIManager.CurrentScreen().Name == "ScreenBattle");
        }
        finally
        {
            Finish(guest, game, vrmp);
        }
        Assert.Equal("ScreenBattle", UIManager.CurrentScreen().Name);
        Assert.Equal(GameManager.GAME_MODE.GAME_MODE_MULTI, GameManager.instance.GameMode);
        string log = guestLog.ToString();
        Assert.Contains("PopupMultiplayerJoin: 1 rooms", log);
        Assert.Contains("MultiplayerLobbySystem: joined lobby", log);
        Assert.Contains("UIManager: screen ScreenBattle", log);
    }

    [Fact]
    public void AChatMessageOfOnePlayerReachesTheOtherInTheLobbysRoom()
    {
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp);
        StringBuilder guestLog = new StringBuilder();
        Process guest = OtherPlayer(45.0f, guestLog, "OnTapStart", "OnAgree", "--wait 14", "Footer.OpenMultiplayerPopup", "--wait 2", "PopupMultiplayerJoin.OnTapRoom(1)", "--wait 4", "OverlayChat.OnSubmit(hello)", "--wait 3");
        Queue<ChatLogData> received = null;
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 13.0f, "OnTapStart", "OnAgree"));
            HostLobby();
            StepUntil(45.0f, () =>
            {
                received = Singleton<ChatManager>.Instance.System.GetChatLogList(ChatSystem.ROOM_TYPE.MULTI);
                return received != null && received.Count > 0;
            });
        }
        finally
        {
            Finish(guest, game, vrmp);
        }
        ChatLogData message = Assert.Single(received);
        Assert.Equal("hello", message.Msg);
        Assert.NotEqual(masterDataManager.Instance.userDataInfo.UserId, message.UserId);
        Assert.Contains("OverlayChat: : hello", guestLog.ToString());
    }

    [Fact]
    public void TwoPlayersAreMatchedInTheArenaAndGoIntoTheirBattle()
    {
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp);
        StringBuilder otherLog = new StringBuilder();
        string[] toTheArena = { "OnTapStart", "OnAgree", "--wait 3", "Footer.ChangeToPvPArena", "--wait 2", "PopupArenaSelect.GoToBattleArena", "--wait 3", "ScreenArena.OnTapBattle", "--wait 3" };
        // The other player starts its match a while after this one, so that it finds this one's room.
        List<string> other = new List<string>(toTheArena) { "--wait 6", "PopupPvPConfirm.StartRandomMatch", "--wait 6" };
        Process otherPlayer = OtherPlayer(50.0f, otherLog, other.ToArray());
        try
        {
            List<string> mine = new List<string>(toTheArena) { "PopupPvPConfirm.StartRandomMatch", "--wait 10" };
            Assert.True(Launcher.Run(NewDataFolder(), 45.0f, mine.ToArray()));
        }
        finally
        {
            Finish(otherPlayer, game, vrmp);
        }
        Assert.Equal("ScreenBattle", UIManager.CurrentScreen().Name);
        Assert.Equal(GameManager.GAME_MODE.GAME_MODE_PVP, GameManager.instance.GameMode);
        int me = masterDataManager.Instance.userDataInfo.UserId;
        Assert.NotEqual(me, PvPSystem.LobbyInfo.EnemyState.PlayerID);
        string log = otherLog.ToString();
        Assert.Contains("PvPSystem: matched with user " + me + " ", log);
        Assert.Contains("UIManager: screen ScreenBattle", log);
    }

    [Fact]
    public void TheArenaTopAsksItsDataAndItsHistoryAndRankingShowTheirRows()
    {
        VrmpStandIn.VrmpServer vrmp;
        GameServerStandIn.GameServer game = StartServers(out vrmp);
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 38.0f, "OnTapStart", "OnAgree", "--wait 3", "Footer.ChangeToPvPArena", "--wait 2", "PopupArenaSelect.GoToBattleArena", "--wait 3", "ScreenArena.OnTapBattle", "--wait 2", "PopupPvPConfirm.OnTapBattleHistory", "--wait 2", "ScreenArena.OnTapRanking", "--wait 2"));
        }
        finally
        {
            Stop(game, vrmp);
        }
        Assert.Equal("ScreenArena", UIManager.CurrentScreen().Name);
        // ARENA_TOP's stage: the stamina a match costs.
        Assert.Equal(5, PvPSystem.Instance.PvPStageDataObject.NeedStamina);
        // The history's one battle (ARENA_USER_BATTLE_HISTORY), under the ranking's window with
        // its one row (RANKING_LIST).
        Assert.Single(UnityEngine.Object.FindObjectsOfType<WidgetPvPHistory>());
        Assert.Equal("PopupRankingList", UIManager.GetTopModal().Name);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ListPartPartyRanking>());
    }

    [Fact]
    public void TheChampionshipTopAsksItsScheduleAndStatusAndItsJoinReachesTheConfirmSubScreen()
    {
        var game = StartTests.StartGameServer();
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 38.0f, "OnTapStart", "OnAgree", "--wait 3", "Footer.ChangeToPvPArena", "--wait 2", "PopupArenaSelect.GoToChampionship", "--wait 4", "ModalWebWindow.Hide", "--wait 2", "ScreenChampionship.OnTapJoin", "--wait 3"));
        }
        finally
        {
            Stop(game, null);
        }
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
