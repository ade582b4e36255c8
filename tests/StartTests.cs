using System;
using System.IO;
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
