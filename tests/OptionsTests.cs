using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Options and sound, the account transfer and the screens' Lua scripts, each from the start against the server stand-in.
[Collection("engine")]
public class OptionsTests
{
    /// <summary>
    /// Each call names a new folder under the temp path, so a run starts as a fresh install unless
    /// a test passes the same folder again.
    /// </summary>
    static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// Gives the first AudioSource whose clip has this name, or null if none does; callers use the
    /// result directly, so a missing clip fails the test with an exception.
    /// </summary>
    static AudioSource Playing(string clip)
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.clip != null && s.clip.name == clip);
    }

    /// <summary>
    /// Reads a non-public instance field by name through reflection; a missing field makes GetField
    /// return null and the call throw, and a field of another type fails the cast.
    /// </summary>
    internal static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    [Fact]
    public void ATappedButtonsSoundEffectAndTheTitlesAndTheMapsMusicAtTheNextStartPlayWithTheirClips()
    {
        var server = StartTests.StartGameServer();
        string data = NewDataFolder();
        var played = new System.Collections.Generic.List<string>();
        // The prefix "AudioSource: play " is 18 characters, so Substring(18) leaves only the clip
        // part, such as "bgm_title (loop)".
        Application.LogCallback onLog = (condition, stackTrace, type) => { if (condition.StartsWith("AudioSource: play ")) played.Add(condition.Substring(18)); };
        try
        {
            // The sound bundles come with the login's downloads; the title loads every effect from them.
            Assert.True(Launcher.Run(data, 15.0f, "OnTapStart", "OnAgree", "--wait 2", "Footer.ChangeToOthersScreen"));
            Assert.Equal("ModalOther", UIManager.GetTopModal().Name);
            // A new install's effects play at full volume.
            Assert.Equal(1f, Playing("se_ok").volume);
            // The first run's chat connection is closed before the same data folder starts again.
            StartTests.EndChatConnection();
            // The next start: the title's music, then the map's (the world map keeps the title's; the tower map plays the map's).
            Application.logMessageReceived += onLog;
            Assert.True(Launcher.Run(data, 18.0f, "OnTapStart", "--wait 3", "--touch MapObject_Glotama_TowerEvent_5"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
            // It is ended again here so that a failing test leaves no connection open for the next
            // test in the collection.
            StartTests.EndChatConnection();
        }
        Assert.Equal("bgm_title (loop)", played[0]);
        Assert.Equal("ScreenTowerMap", UIManager.CurrentScreen().Name);
        AudioSource bgm = Playing("bgm_map");
        Assert.True(bgm.isPlaying && bgm.loop);
        // The tower map shows the progress its reply gives (world 2's path 0 at 1): the player on its second stage.
        WorldMap tower = TowerMapDataManager.Instance.TowerMap.GetComponent<WorldMap>();
        Assert.Equal(1, tower.GetPathByNumber(0).GetProgress());
        Assert.Equal(202, tower.GetWorldmapAvatar().GetCurrentLocation().GetID());
    }

    [Fact]
    public void AVolumeSetInTheOptionsIsKeptAndAppliedAtTheNextStart()
    {
        var server = StartTests.StartGameServer();
        string data = NewDataFolder();
        try
        {
            // A slider value of 0.5 is saved as the percentage OPTION_SE=50.
            Assert.True(Launcher.Run(data, 25.0f, "OnTapStart", "OnAgree", "--wait 2", "Footer.ChangeToOthersScreen", "OtherScreenController.GoOptions",
                "SE_ON_Bg.set_value(0.5)", "ModalGameOption.SetSE"));
            Assert.Equal("PopupOptions", UIManager.GetTopModal().Name);
            Assert.Contains("OPTION_SE=50", File.ReadAllText(Path.Combine(AssetManager.SavPath(), "client_data.dat")));
            // A short second start with no actions only has to load the saved options and apply
            // them to the channels.
            Assert.True(Launcher.Run(data, 3.0f));
        }
        finally
        {
            server.Stop();
        }
        // The first two sources on the sound manager are left out; exactly 16 must remain, each at
        // 0.5 to three decimal places.
        AudioSource[] channels = GameSoundManager.Instance.GetComponents<AudioSource>().Skip(2).ToArray();
        Assert.Equal(16, channels.Length);
        Assert.All(channels, c => Assert.Equal(0.5f, c.volume, 3));
    }

    [Fact]
    public void APushSettingChangedInThePushOptionsIsSavedAndKept()
    {
        var server = StartTests.StartGameServer();
        // What SYSTEM_SET_OPTION sent, as the server received it.
        JsonNode sent = null;
        // Received runs for every request the server gets; only the last one carrying SET_OPTION
        // is kept.
        server.Received = request => { if (request.ContainsKey("SET_OPTION")) sent = request["SET_OPTION"]; };
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 22.0f, "OnTapStart", "OnAgree", "--wait 2", "Footer.ChangeToOthersScreen", "OtherScreenController.GoPushOptions",
                "PopupOptionsPush.But_LIFE", "PopupOptionsPush.But_Decide"));
            // SYSTEM_SET_OPTION answered: the life push is on and kept, and the window closed.
            Assert.Contains("PUSH_LIFE=1", File.ReadAllText(Path.Combine(AssetManager.SavPath(), "client_data.dat")));
        }
        finally
        {
            server.Stop();
        }
        // The request carried the push flags chosen: the life's on, the mana well's off.
        Assert.Equal(1, (int)sent["PUSH_LIFE"]);
        // Only the life button was tapped, so the mana well's flag stays 0.
        Assert.Equal(0, (int)sent["PUSH_MANA_WELL"]);
        Assert.True(ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.PUSH_LIFE));
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupOptionsPush>());
    }

    [Fact]
    public void TheOptionsIssueATransferCodeAndShowItWithItsExpiry()
    {
        var server = StartTests.StartGameServer();
        try
        {
            Assert.True(Launcher.Run(NewDataFolder(), 22.0f, "OnTapStart", "OnAgree", "--wait 2", "Footer.ChangeToOthersScreen", "OtherScreenController.GoTransfer",
                "TransferSelectDialog.GoTransferIssue"));
        }
        finally
        {
            server.Stop();
        }
        PopupTransferPrint print = (PopupTransferPrint)UIManager.GetTopModal();
        Assert.Equal("100000001", Field<UILabel>(print, "m_userCode").text);
        Assert.Equal("TR7K2M9Q", Field<UILabel>(print, "m_transferCode").text);
        Assert.Equal("2027/01/13 23:59", Field<UILabel>(print, "m_expireTime").text);
    }

    [Fact]
    public void ACodeEnteredOnTheTitleSignsInAsTheAccountTheServerNames()
    {
        var server = StartTests.StartGameServer();
        try
        {
            // The set_value actions fill the two input fields before OnSend sends them.
            Assert.True(Launcher.Run(NewDataFolder(), 20.0f, "ScreenDownloadTitle.OnOptionOpen", "ModalTitleOption.OnTransfer", "TransferTitle.TransferInId",
                "m_userCode.set_value(100000001)", "m_transferCode.set_value(TR7K2M9Q)", "PopupTransferInput.OnSend", "--wait 4"));
        }
        finally
        {
            server.Stop();
        }
        Assert.Equal("ScreenDownloadTitle", UIManager.CurrentScreen().Name);
        Assert.True(NpOAuthController.isInitialized());
        // The signed-in UUID must be the one the server names for the code, not one made for the
        // new data folder.
        Assert.Equal("5f0c2a8e-3d41-4b7a-9e6f-1c2d3e4f5a6b", NpOAuthController.getUuid());
    }

    [Fact]
    public void AScreensScriptRunsWhenTheServerTurnsScriptsOn()
    {
        var server = StartTests.StartGameServer();
        string data = NewDataFolder();
        string scripts = Path.Combine(data, "Resources", "LuaCompiled");
        Directory.CreateDirectory(scripts);
        // The script's file name is the CRC32 of the screen's name, written into the data folder's
        // Resources/LuaCompiled before the run starts.
        File.WriteAllText(Path.Combine(scripts, SELLEVIK.Chopin.Core.CpCrc32.Compute("ScreenWorldMap").ToString()),
            "function Initialize(go, sandbox) initialized = true end\nfunction PostInitialize() postInitialized = true end\n");
        try
        {
            Assert.True(Launcher.Run(data, 13.0f, "OnTapStart", "OnAgree"));
        }
        finally
        {
            server.Stop();
        }
        UIBase map = UIManager.CurrentScreen();
        Assert.Equal("ScreenWorldMap", map.Name);
        // Both globals are read back from the screen's sandbox, which shows that Initialize and
        // PostInitialize each ran.
        Assert.Equal(true, map.GetSandBox()["initialized"]);
        Assert.Equal(true, map.GetSandBox()["postInitialized"]);
    }
}
