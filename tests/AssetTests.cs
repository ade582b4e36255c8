/*
 * Tests how master-data tables and movies are read from files. Most tests point
 * EngineHost.DataPath at a new temp folder, write JSON into its Resources folder, run
 * LoadTable_Async's enumerator to its end, and then query DataAssetManager or MasterDataAssets.
 * One test instead packs the JSON into an in-memory zip and loads it through
 * AssetBundle.LoadFromMemory. The championship and soul-ability tests check which record wins when
 * several could apply.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

public class AssetTests
{
    /// <summary>
    /// Two rows, ids 1 and 2, in that order; the asserts below rely on this order and on
    /// RETRY_BTN's text "Retry".
    /// </summary>
    const string MessagesJson = "{\"data_list\":[{\"message_id_\":1,\"search_key_\":\"OK_BTN\",\"message_title_\":\"\",\"message_text_\":\"OK\",\"version_\":1},"
        + "{\"message_id_\":2,\"search_key_\":\"RETRY_BTN\",\"message_title_\":\"\",\"message_text_\":\"Retry\",\"version_\":1}]}";

    [Fact]
    public void TableInResourcesIsReadFromItsJsonFile()
    {
        // A new GUID-named folder for each test keeps one test's table files out of another's.
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "asset-res-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        Directory.CreateDirectory(Path.Combine(EngineHost.DataPath, "Resources"));
        File.WriteAllText(Path.Combine(EngineHost.DataPath, "Resources", "MessageTable.json"), MessagesJson);

        // Nothing else advances the enumerator here, so the empty loop runs it until the load is
        // done; the table is queried only after that.
        var load = DataAssetManager.Instance.LoadTable_Async("MessageTable");
        while (load.MoveNext())
        {
        }

        Assert.Equal(2, ((MessageTable)DataAssetManager.Instance.GetTable("MessageTable")).GetAllData.Length);
        Assert.Equal("Retry", MasterDataAssets.GetMessageRecord("RETRY_BTN").MessageText);
    }

    [Fact]
    public void TableInAnAssetBundleIsReadFromItsJsonEntry()
    {
        MemoryStream zip = new MemoryStream();
        // leaveOpen is true so zip outlives the archive; disposing the archive first writes the
        // zip's central directory, which ToArray needs.
        using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        {
            using (Stream s = archive.CreateEntry("MessageTable.json").Open())
            {
                byte[] b = Encoding.UTF8.GetBytes(MessagesJson);
                s.Write(b, 0, b.Length);
            }
        }

        AssetBundle bundle = AssetBundle.LoadFromMemory(zip.ToArray());
        // The asset is asked for by its name without ".json", though the entry was written as
        // MessageTable.json.
        MessageTable table = bundle.LoadAsset<MessageTable>("MessageTable");

        Assert.Equal("MessageTable", table.name);
        Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(table.GetAllData, d => d.MessageId));
        Assert.Equal("OK_BTN", table.GetAllData[0].SearchKey);
    }

    [Fact]
    public void ChampionshipRewardShowsItsOwnTextTheCommonDescriptionOnlyWithoutOne()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "asset-champ-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        Directory.CreateDirectory(Path.Combine(EngineHost.DataPath, "Resources"));
        File.WriteAllText(Path.Combine(EngineHost.DataPath, "Resources", "MessageTable.json"),
            "{\"data_list\":[{\"message_id_\":1,\"search_key_\":\"CHAMPIONSHIP_REWARD_LIST_DISC\",\"message_title_\":\"\",\"message_text_\":\"Round reward\",\"version_\":1}]}");
        var load = DataAssetManager.Instance.LoadTable_Async("MessageTable");
        while (load.MoveNext())
        {
        }

        // The first reward carries its own rewardText and the second has none, so only the second
        // takes the CHAMPIONSHIP_REWARD_LIST_DISC message written above.
        ChampionshipMatchConfirm confirm = new ChampionshipMatchConfirm(new JSONObject("{\"rewardList\":["
            + "{\"assetCategoryId\":1,\"assetValue\":0,\"assetNum\":100,\"rewardText\":\"First win\"},{\"assetCategoryId\":1,\"assetValue\":0,\"assetNum\":50}]}"));

        Assert.Equal(new[] { "First win", "Round reward" }, confirm.GetRewardAssetData().ConvertAll(asset => asset.Description).ToArray());
    }

    [Fact]
    public void SoulAbilityIsTheHighestGrowthStepTheSoulsReach()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "asset-soul-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        string resources = Path.Combine(EngineHost.DataPath, "Resources");
        Directory.CreateDirectory(resources);
        // Group 7 has two steps: 10 points give ability 101 (Guard), and 30 points give ability
        // 102 (Guard+).
        File.WriteAllText(Path.Combine(resources, "AbilityGrowthTable.json"),
            "{\"data_list\":[{\"ability_growth_id_\":1,\"ability_group_id_\":7,\"growth_point_\":10,\"ability_id_\":101},"
            + "{\"ability_growth_id_\":2,\"ability_group_id_\":7,\"growth_point_\":30,\"ability_id_\":102}]}");
        File.WriteAllText(Path.Combine(resources, "AbilityTable.json"),
            "{\"data_list\":[{\"ability_id_\":101,\"name_\":\"Guard\"},{\"ability_id_\":102,\"name_\":\"Guard+\"}]}");
        foreach (string table in new[] { "AbilityGrowthTable", "AbilityTable" })
        {
            var load = DataAssetManager.Instance.LoadTable_Async(table);
            while (load.MoveNext())
            {
            }
        }

        // 9 is below 10, so no step is reached; 29 reaches only the step at 10, giving Guard; 99
        // passes 30, giving Guard+.
        Assert.Null(MasterDataAssets.GetSoulAbilityRecord(7, 9));
        Assert.Equal("Guard", MasterDataAssets.GetSoulAbilityRecord(7, 29).Name);
        Assert.Equal("Guard+", MasterDataAssets.GetSoulAbilityRecord(7, 99).Name);
        // From 10 points, the next step is the one at 30 (ability 102); from 30, no step is left.
        Assert.Equal(102, MasterDataAssets.GetNextAbilityGrowthRecord(7, 10).AbilityId);
        Assert.Null(MasterDataAssets.GetNextAbilityGrowthRecord(7, 30));
    }

    [Fact]
    public void MovieKeptInASubfolderOfTheMovieFolderPlays()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "asset-movie-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        // The movie sits one level below the movie folder, in "event", so the relative path
        // "event/op.mp4" must resolve through that subfolder.
        Directory.CreateDirectory(Path.Combine(MoviePlayer.GetMovieFolder(), "event"));
        File.WriteAllBytes(Path.Combine(MoviePlayer.GetMovieFolder(), "event", "op.mp4"), new byte[] { 0 });
        bool started = false, failed = false;

        MoviePlayer.PlayMovie("event/op.mp4", "movie/event/op.mp4", () => started = true, () => failed = true);
        // A single 1/30 s step is the only time the player gets to report start or failure.
        EngineHost.Step(1f / 30);

        Assert.False(failed);
        Assert.True(started);
    }
}
