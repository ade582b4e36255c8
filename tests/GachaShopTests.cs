using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class GachaShopTests
{
    // A new user on the world map (about 11 s in), then the player's actions; the log's lines kept.
    static List<string> RunFromTheWorldMap(float seconds, params string[] actions)
    {
        return RunFromTheWorldMap(null, seconds, actions);
    }

    static List<string> RunFromTheWorldMap(string repliesDir, float seconds, params string[] actions)
    {
        var server = StartTests.StartGameServer(repliesDir);
        var log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(type + ": " + condition);
        Application.logMessageReceived += onLog;
        var all = new List<string> { "OnTapStart", "OnAgree", "--wait 3" };
        all.AddRange(actions);
        try
        {
            Assert.True(Launcher.Run(Path.Combine(Path.GetTempPath(), "gacha-shop-" + Guid.NewGuid().ToString("N")), seconds, all.ToArray()));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            server.Stop();
            // The world map's chat connection ends with the run, as with the process.
            ChatSystem chat = UnityEngine.Object.FindObjectOfType<ChatSystem>();
            if (chat != null)
            {
                ((IDisposable)typeof(ChatSystem).GetField("mCloud", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chat)).Dispose();
            }
        }
        Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.Contains("not done, waiting"));
        return log;
    }

    [Fact]
    public void GachaDrawTakesTheStonesAndGivesTheMonster()
    {
        // The machine's Animator plays its states to the reveal (its clips' events), the player's press ends it,
        // the monster got window opens, and its tap goes back to the gacha top.
        List<string> log = RunFromTheWorldMap(34f, "Footer.ChangeToGachaScreen", "ScreenGachaTop.OnPressGacha(0)", "PopupGachaConfirm.OnRunGacha",
            "ScreenGachaMachineMain.OnTapToStart", "--wait 1", "ScreenGachaMachineMain.OnPress", "ModalMonsterGetAnimation.OnTap", "--wait 1");
        int machine = log.FindIndex(l => l.EndsWith("UIManager: screen ScreenGachaMachine"));
        Assert.True(machine >= 0);
        Assert.Contains(log.GetRange(machine, log.Count - machine), l => l.EndsWith("UIManager: modal ModalMonsterGetAnimation"));
        Assert.Equal("ScreenGachaTop", UIManager.CurrentScreen().Name);
        // The top's background is its gacha's own image (Gacha_NN), not the bundle's name.
        Assert.StartsWith("Gacha_", OptionsTests.Field<UITexture>(UIManager.CurrentScreen(), "gachaBg").mainTexture.name);
        // The draw's result, and the user's data the server gave with it: monster 3, which the user
        // did not hold, drawn new, 5 of the 10 stones taken.
        GachaResult result = masterDataManager.Instance.gachaData.m_gachaResultList[0];
        Assert.Equal(3, result.m_hitMonsterId);
        Assert.Equal(3, masterDataManager.Instance.userMonster.getMonsterData(1004).MonsterId);
        Assert.Equal(5, masterDataManager.Instance.userDataInfo.StarPiece);
    }

    [Fact]
    public void ManaSummonShowsTheStarsOfItsRarityAndTheItemListTheItems()
    {
        // The server's replies, but for a player who holds a stone and a seed too (the world map shows their helps).
        string replies = StartTests.CopyReplies();
        string userInfo = Path.Combine(replies, "COMMON_GET_USER_INFO.json");
        JsonNode json = JsonNode.Parse(File.ReadAllText(userInfo));
        json["stones"] = JsonNode.Parse("[{\"stoneId\": 1, \"stoneNum\": 1}]");
        json["seeds"] = JsonNode.Parse("[{\"seedId\": 1, \"seedNum\": 1}]");
        File.WriteAllText(userInfo, json.ToJsonString());
        // Mana bought, the mana summon (theme 1) drawn through the machine, then the footer's item list and its tabs.
        List<string> log = RunFromTheWorldMap(replies, 62f, "ScreenWorldMap.OpenBuyCrystalPopup", "ListPartShop[4].AccessShop", "PopupShopExchange.Confirm", "--wait 2",
            "Footer.ChangeToGachaScreen", "ModalGachaSelection.OnSelect(1)", "--wait 2", "ScreenGachaTop.OnPressGacha(0)", "PopupGachaConfirm.OnRunGacha",
            "ScreenGachaMachineMain.OnTapToStart", "--wait 1", "ScreenGachaMachineMain.OnPress", "ModalMonsterGetAnimation.OnTap",
            "Footer.OpenItemListPopup", "--wait 2", "ModalItemList.OnChunkList", "WidgetItemChunkIcon.OnTap", "ModalItemList.OnSeedList", "ModalItemList.OnStoneList", "--wait 1");
        // Monster 2, of rarity 2, revealed with its two stars raised, and got: the user's 1005, the mana spent.
        int machine = log.FindIndex(l => l.EndsWith("UIManager: screen ScreenGachaMachine"));
        int got = log.FindIndex(l => l.EndsWith("UIManager: modal ModalMonsterGetAnimation"));
        Assert.True(machine >= 0 && got > machine);
        Assert.Equal(2, log.GetRange(machine, got - machine).FindAll(l => l.EndsWith("play se_gacha_star_fly")).Count);
        Assert.Equal(2, masterDataManager.Instance.gachaData.m_gachaResultList[0].m_hitMonsterId);
        Assert.Equal(2, masterDataManager.Instance.userMonster.getMonsterData(1005).MonsterId);
        Assert.Equal(7000, masterDataManager.Instance.userDataInfo.Gamemoney);
        // Each tab's icons, with what they show: material 1, monster 1's one piece of one, a berry and a seed, a stone.
        UIBase items = UIManager.GetWindow("ModalItemList");
        Assert.Equal(new[] { "Material", "1" }, Labels(Assert.Single(items.GetComponentsInChildren<MaterialIcon>(true))));
        Assert.Contains("1/1", Labels(Assert.Single(items.GetComponentsInChildren<WidgetItemChunkIcon>(true))));
        Assert.Equal(2, items.GetComponentsInChildren<SeedIcon>(true).Length);
        Assert.Contains("1", Labels(Assert.Single(items.GetComponentsInChildren<StoneIcon>(true))));
        // The piece's icon opens its monster's window: monster 1's name and its skill's.
        UIBase drop = UIManager.GetWindow("WindowDropItem");
        Assert.Equal("Monster 1", OptionsTests.Field<UILabel>(drop, "MonsterName").text);
        Assert.Equal("Slash", OptionsTests.Field<UILabel>(drop, "SkillName").text);
    }

    static List<string> Labels(Component icon)
    {
        return new List<UILabel>(icon.GetComponentsInChildren<UILabel>(true)).ConvertAll(l => l.text).FindAll(t => t != "");
    }

    [Fact]
    public void ArtifactGachaDrawShowsTheArtifactGot()
    {
        List<string> log = RunFromTheWorldMap(30f, "Footer.ChangeToGachaScreen", "ModalGachaSelection.OnTapArtifactButton", "--wait 2",
            "ListPartArtifactGachaItem.OnTapBuyButton", "PopupArtifactGachaConfirm.OnTapOk", "ModalArtifactGetAnimation.OnTap", "--wait 1");
        // The draw's result (artifact 1, the user's 601, from level 1 to 2) shown by the box opening's screen,
        // then back to the artifact gacha; the user's data after it: the stone it cost taken.
        ArtifactGachaResultData got = Assert.Single(Singleton<ArtifactManager>.Instance.GetArtifactGachaResultDatas());
        Assert.Equal(1, got.afterArtifactId);
        Assert.Equal(601, got.userArtifactId);
        Assert.Equal(2, got.afterArtifactLv);
        int opening = log.FindIndex(l => l.EndsWith("UIManager: screen ScreenArtifactGachaAnimation"));
        Assert.True(opening >= 0);
        Assert.Contains(log.GetRange(opening, log.Count - opening), l => l.EndsWith("UIManager: modal ModalArtifactGetAnimation"));
        Assert.Equal("ScreenArtifactGachaTop", UIManager.CurrentScreen().Name);
        Assert.Equal(9, masterDataManager.Instance.userDataInfo.StarPiece);
    }

    [Fact]
    public void CrystalPackBuyIsAnsweredUnpaidAndTheStonesStay()
    {
        List<string> log = RunFromTheWorldMap(25f, "ScreenWorldMap.OpenBuyCrystalPopup", "ListPartShop.AccessShop", "PopupBuyConfirm.OnTapPurchase", "--wait 2");
        Assert.Contains(log, l => l.Contains("no store for crystal_5, nothing is paid"));
        Assert.Null(UIManager.GetWindow("PopupBuyConfirm"));
        Assert.NotNull(UIManager.GetWindow("PopupShop"));
        Assert.False(DataAgent.Instance.HaltPurchase);
        Assert.Equal(10, masterDataManager.Instance.userDataInfo.StarPiece);
    }

    [Fact]
    public void TradeGivesTheRewardForTheItems()
    {
        // The mana reward has no detail window: its detail tap leaves the trade button working.
        RunFromTheWorldMap(30f, "Footer.ChangeToOthersScreen", "OtherScreenController.OnTrade", "ListPartPrizeExchange.OnGoToTrade", "ListPartTrade.OnExchange", "PopupTradeConfirm.ShowDetail", "PopupTradeConfirm.Trade", "--wait 2");
        // The exchange's reply (5,000 mana) and the user's data with it: the 10 coins (item 3) spent.
        AssetData got = Assert.Single(masterDataManager.Instance.exchangeData.exchangeAssetList);
        Assert.Equal(AssetData.CATEGORY.MANA, got.AssetCategoryId);
        Assert.Equal(5000, got.AssetNum);
        Assert.Equal(5000, masterDataManager.Instance.userDataInfo.Gamemoney);
        Assert.Equal(0, masterDataManager.Instance.userDataInfo.GetItemCount(3));
    }
}
