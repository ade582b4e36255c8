using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartTests
{
    static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void StartRunsBothLogoScreensAndOpensTheDownloadTitle()
    {
        Assert.True(Launcher.Run(NewDataFolder(), 10.0f));
        Assert.Equal("ScreenAllalioLogo", UIManager.PreviousScreen());
        Assert.Equal("ScreenDownloadTitle", UIManager.CurrentScreen().Name);
    }

    // The game signs with this consumer; the stand-in checks it. As in a new process, the game
    // is not signed in from an earlier run.
    internal static GameServerStandIn.GameServer StartGameServer(string repliesDir = null)
    {
        var server = new GameServerStandIn.GameServer("game-key", "game-secret", repliesDir);
        server.Start(0);
        Environment.SetEnvironmentVariable("NP_API_ROOT_URL", "http://127.0.0.1:" + server.Port + "/");
        Environment.SetEnvironmentVariable("NP_CONSUMER_KEY", "game-key");
        Environment.SetEnvironmentVariable("NP_CONSUMER_SECRET", "game-secret");
        NpOAuthController.clearInitialized();
        // As in a new process, the game's prefs are read from the next run's data folder.
        typeof(ElestPrefs).GetField("m_rootPath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        ((System.Collections.IDictionary)typeof(ElestPrefs).GetField("m_saveDataBuffer", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        return server;
    }

    // A copy of the server's replies in a new folder, for a test's player to differ by a record.
    internal static string CopyReplies()
    {
        string replies = Path.Combine(Path.GetTempPath(), "replies-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "replies"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(replies, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "replies"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        return replies;
    }

    [Fact]
    public void TitleLogsInDownloadsAndLoadsTheMasterDataAndOpensTheWorldMap()
    {
        var server = StartGameServer();
        var exceptions = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => { if (type == LogType.Exception) exceptions.Add(condition); };
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 13.0f, "OnTapStart", "OnAgree"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
        }
        Assert.Empty(exceptions);
        Assert.Equal("ScreenDownloadTitle", UIManager.PreviousScreen());
        Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);
        // From the master data bundle the server served (MasterData/MasterData.zip).
        Assert.Equal(1, masterDataManager.Instance.getMonsterMasterData(2).MonsterCategoryId);
        // The world map is built from the map bundle (WorldMap/WorldMap.zip) and the start's replies
        // (stage 1 cleared, path 0 at 2), and waits for the player on stage 2, a master data stage.
        Assert.Equal(UIBase.UIState.READY, UIManager.CurrentScreen().CurrentState);
        MapObject stage = WorldMapDataManager.Instance.WorldMap.GetComponent<WorldMap>().GetWorldmapAvatar().GetCurrentLocation();
        Assert.Equal(2, stage.GetID());
        Assert.Equal("Stage 2", masterDataManager.Instance.getWorldStageMasterData(stage.GetID()).Name);
    }

    // The world map opened the chat's connection, the SDK's one a process (NpCloud): it ends
    // here, as with the process, not when the collector finds it in a later test's.
    internal static void EndChatConnection()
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
    }

    // A caller of the API agent, as a window is: the agent calls back the handler it is given.
    class AccessCaller : MonoBehaviour
    {
        public List<string> Calls = new List<string>();

        void Done(object result) { Calls.Add("done"); }

        void Failed(object result) { Calls.Add("failed"); }
    }

    [Fact]
    public void OnTheWorldMapEveryAccessCallsItsCallerBackThroughTheStoresAnswerOrDuringAnotherAccesssDownloads()
    {
        var server = StartGameServer();
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 13.0f, "OnTapStart", "OnAgree"));
            Assert.Equal("ScreenWorldMap", UIManager.CurrentScreen().Name);
            AccessCaller first = new GameObject("first").AddComponent<AccessCaller>();
            AccessCaller second = new GameObject("second").AddComponent<AccessCaller>();
            AccessCaller shop = new GameObject("shop").AddComponent<AccessCaller>();
            // Two accesses end together, each then fetching the gacha list's images, which the
            // server lacks; and the shop's list, whose store then lists no product (no store here).
            APIAgent.Instance.Access(APIAccessId.ID.MISSION_LIST, first, "Done", "Failed");
            APIAgent.Instance.Access(APIAccessId.ID.MISSION_LIST, second, "Done", "Failed");
            APIAgent.Instance.Access(APIAccessId.ID.SHOP_GET_LIST, shop, "Done", "Failed");
            for (int i = 0; i < 300 && (first.Calls.Count == 0 || second.Calls.Count == 0 || shop.Calls.Count == 0); i++)
            {
                EngineHost.Step(Launcher.FrameTime);
                System.Threading.Thread.Sleep(10);
            }
            Assert.Equal(new[] { "done" }, first.Calls);
            Assert.Equal(new[] { "done" }, second.Calls);
            Assert.Equal(new[] { "done" }, shop.Calls);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WithTheServerStoppedTheTitleShowsItsNetworkErrorDialog()
    {
        var server = StartGameServer();
        server.Stop();
        Assert.True(Launcher.Run(NewDataFolder(), 10.0f, "OnTapStart"));
        Assert.Equal("ScreenDownloadTitle", UIManager.CurrentScreen().Name);
        UIBase dialog = UIManager.GetTopModal();
        Assert.Equal("ModalMessage", dialog.Name);
        // The sign-in's error dialog: a network error, or a weak signal where the machine has no network.
        string[] titles = { UIManager.LocalizeTitleKey("ERROR_ACCESS_LIMIT", "通信エラー"), UIManager.LocalizeTitleKey("ERROR_WEAK_SIGNAL_USER", "電波状況を\n確認してください") };
        Assert.Contains(dialog.transform.Find("wrap/Title").GetComponent<UILabel>().text, titles);
    }

    [Fact]
    public void LaunchCountRisesAndTheSaveFolderIsRebuiltPastItsBound()
    {
        string data = NewDataFolder();
        string stale = null;
        for (int launch = 1; launch <= 5; launch++)
        {
            if (launch == 5)
            {
                stale = Path.Combine(AssetManager.SavPath(), "stale.dat");
                File.WriteAllText(stale, "left by an older version");
            }
            Launcher.Run(data, 0.1f);
            ClientDataMgr.LoadAll();
            Assert.Equal(launch, ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.START_UP_STATE_COUNT, 0));
            Assert.Equal(1, ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.START_UP_STATE, 0));
            Assert.Equal(launch < 5, stale == null || File.Exists(stale));
        }
        Assert.False(File.Exists(stale));
    }
}
