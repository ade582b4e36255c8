using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MonsterTests
{
    // The user's monsters in the stand-in's user info: 1001 (monster 1, evolvable, in party 1),
    // 1002 (monster 2) and 1003 (monster 101, of the second attribute).
    static readonly string[] ToTheList = { "OnTapStart", "OnAgree", "--wait 3", "Footer.ChangeToMonsterTopScreen", "--wait 2" };

    // The rebirth stage (stage 3, of the map's second path, MapObjectLevel_9) started from the map
    // and given up at once: its end opens the rebirth of the user's 1003 (monster 101, whose next
    // form, 102, that stage makes).
    static readonly string[] ToTheRebirth = { "OnTapStart", "OnAgree", "--touch MapObjectLevel_9", "TutorialOverlayManager.OnClick", "PopupQuestConfirm.StartSinglePlay", "--wait 8",
        "battleMain.attackButtonEvent", "ModalGameOver.RetireButtonPressed", "WindowQuestTips.CloseButtonPressed",
        "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "ModalStageClear.DialogTapped", "PopupRebirthQuestResult.Hide" };

    // The log of the last run.
    static List<string> s_log = new List<string>();

    // Runs the actions from the start against the game server stand-in; the exceptions and the
    // actions left undone come back.
    static List<string> Play(float seconds, params string[] actions)
    {
        return PlayFrom(ToTheList, seconds, actions);
    }

    static List<string> PlayFrom(string[] start, float seconds, params string[] actions)
    {
        var server = StartTests.StartGameServer();
        // As in a new process: the camp's evolution tutorial not half done, the lists in their first order.
        typeof(ScreenMonsterCamp).GetField("isEvolveTutorialStep2", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        MonsterManager.CurrentBehaviour = MonsterManager.MONSTER_SORT_BEHAVIOUR.NEW;
        var problems = new List<string>();
        s_log.Clear();
        Application.LogCallback onLog = (condition, stackTrace, type) =>
        {
            s_log.Add(condition);
            if (type == LogType.Exception)
            {
                problems.Add(condition + "\n" + stackTrace);
            }
        };
        Application.logMessageReceived += onLog;
        TextWriter error = Console.Error;
        var undone = new StringWriter();
        Console.SetError(undone);
        try
        {
            Assert.True(Launcher.Run(Path.Combine(Path.GetTempPath(), "monster-" + Guid.NewGuid().ToString("N")), seconds, start.Concat(actions).ToArray()));
        }
        finally
        {
            Console.SetError(error);
            Application.logMessageReceived -= onLog;
            server.Stop();
            KeepChat();
        }
        if (undone.ToString().Contains("not done"))
        {
            problems.Add(undone.ToString());
        }
        return problems;
    }

    // The world map's chat connection (NpCloud, on the SDK's one connection a process, which an
    // earlier run's may share) stays with the process, as with the app, rather than ending when
    // the collector finds it.
    static void KeepChat()
    {
        object manager = typeof(Singleton<ChatManager>).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        object chat = manager == null ? null : typeof(ChatManager).GetField("m_chatSystem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
        object cloud = chat == null ? null : typeof(ChatSystem).GetField("mCloud", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chat);
        if (cloud != null)
        {
            GC.SuppressFinalize(cloud);
        }
    }

    static void AssertAccessed(string access)
    {
        Assert.Contains(s_log, line => line.StartsWith("APIAccess: " + access + " [", StringComparison.Ordinal) && line.EndsWith("] success", StringComparison.Ordinal));
    }

    static userMonsterData Monster(int userMonsterId)
    {
        return masterDataManager.Instance.userMonster.getMonsterData(userMonsterId);
    }

    [Fact]
    public void TheMonsterListShowsTheUsersMonstersSortedAndFilteredAndARowOpensItsInformation()
    {
        List<string> problems = Play(40.0f,
            "ModalMonsterList.OpenSortPopup", "PopupSortSettings.OnClickSort(1)",
            "ModalMonsterList.OpenAbilitySortPopup", "PopupViewSettings.OnClickAttribute(2)", "--wait 1",
            "UIEventTrigger.OnClick");
        Assert.Empty(problems);
        Assert.Equal(MonsterManager.MONSTER_SORT_BEHAVIOUR.LEVEL, MonsterManager.CurrentBehaviour);
        // The list holds the user's monsters of the second attribute: 1003 alone, whose row opened
        // its information.
        ModalMonsterList list = (ModalMonsterList)UIManager.GetWindowLike("ModalMonsterList");
        DrumRollViewMonsterList rows = list.GetComponentInChildren<DrumRollViewMonsterList>();
        Assert.Equal(1, rows.GetMaxDataCount());
        Assert.Equal("ModalMonsterInformation", UIManager.GetTopModal().Name);
        MonsterIcon icon = rows.GetComponentInChildren<MonsterIcon>();
        Assert.Equal(1003, icon.uimd.data.UserMonsterId);
    }

    [Fact]
    public void APowerUpSpendsTheManaAndTheMonsterComesBackAtTheLevelItGained()
    {
        // The player stays on the camp: the power-up goes with the announcement's poll (every 15 s).
        List<string> problems = Play(75.0f,
            "UIEventTrigger[2].OnClick", "ModalMonsterInformation.OnLvUp", "--wait 2",
            "ScreenMonsterCamp.Button_OrbAll", "Btn_Yes.OnClick", "--wait 16",
            "ScreenMonsterCamp.Button_OrbAll", "PopupEnhanceRequireMana.OnClick_No", "ScreenMonsterCamp.OnBack", "--wait 2");
        Assert.Empty(problems);
        Assert.Contains(s_log, line => line.StartsWith("APIAccess: SYSTEM_GET_GLOBAL_ANNOUNCEMENT [MONSTER_POWER_UP,", StringComparison.Ordinal) && line.EndsWith("] success", StringComparison.Ordinal));
        Assert.DoesNotContain("UIManager: modal ModalMessage", s_log);
        // 20 mana are 40 experience: levels 2 (10) and 3 (20 more); the server's answer holds the monster at level 3,
        // and the user's data after it the 5 mana left, too few for level 4 (30 more): the second spend-all warns.
        Assert.Equal(3, Monster(1002).Level);
        Assert.Equal(30, Monster(1002).Exp);
        Assert.Equal(5, masterDataManager.Instance.userDataInfo.Gamemoney);
        Assert.Contains("UIManager: modal PopupEnhanceRequireMana", s_log);
        Assert.Equal("ScreenMonsterManage", UIManager.CurrentScreen().Name);
    }

    [Fact]
    public void AnEvolutionComesBackToTheCampWhoseBackOpensThePartiesThatSaveTheirMembersAndArtifacts()
    {
        List<string> problems = Play(95.0f,
            "UIEventTrigger[3].OnClick", "ModalMonsterInformation.OnLvUp", "--wait 2",
            "ScreenMonsterCamp.EvolutionButtonPressed", "ModalMonsterInformation.Hide", "--wait 2",
            "TutorialOverlayManager.OnClick", "ScreenMonsterCamp.OnBack", "--wait 2",
            "WidgetMonsterParty.OnTapParty", "--wait 2", "UIEventTrigger.OnClick", "--wait 2",
            "WidgetMonsterParty.OnTapParty", "WindowMonsterPartyEdit.OnTapArtifactTab", "WindowMonsterPartyEdit.OnTapArtifact(601)", "--wait 2");
        Assert.Empty(problems);
        AssertAccessed("MONSTER_EVOLUTION");
        AssertAccessed("MONSTER_SET_PARTY_ALL");
        AssertAccessed("ARTIFACT_DECK_EDIT");
        // 1001 is monster 2 now; the camp it came back to went back to the parties.
        Assert.Equal(2, Monster(1001).MonsterId);
        Assert.Equal("ScreenMonsterCamp", UIManager.PreviousScreen());
        Assert.Equal("ScreenMonsterParty", UIManager.CurrentScreen().Name);
        // Party 1 (1001 from the server) took the first monster tapped in the editor's list, and
        // the party's artifact deck the user's artifact 601; both were saved.
        List<UIMonsterData> party = Singleton<MonsterManager>.Instance.monsterPartyList[0].monsterData;
        Assert.Equal(1001, party[0].data.UserMonsterId);
        Assert.Equal(1003, party[1].data.UserMonsterId);
        Assert.Equal(601, Singleton<ArtifactManager>.Instance.GetUserArtifactDeck(0).UserArtifactIds[0]);
    }

    [Fact]
    public void ARebirthStagesEndOpensTheRebirthOfTheUsersMonsterWhoseChallengeOpensTheQuest()
    {
        List<string> problems = PlayFrom(ToTheRebirth, 85.0f, "ModalWebWindow.Hide", "ScreenRebirthTop.OnClick_ChallengeBoss", "PopupRebirthQuestConfirm.OnQuestStart", "--wait 3");
        Assert.Empty(problems);
        Assert.True(s_log.IndexOf("UIManager: screen ScreenRebirthTop") > s_log.IndexOf("UIManager: screen ScreenBattle"));
        // 1003's one requirement (monster 1, 1001, at level 1 or more) is met: its stage can be fought.
        Assert.Equal(UserMonster.REBIRTH_STATE.CAN_BATTLE, Monster(1003).RebirthState);
        // The opening's end goes back to the rebirth top, which opens the challenge's confirmation; its start
        // is the quest of 102's rebirth stage, 3.
        int opening = s_log.IndexOf("UIManager: screen ScreenRebirthQuestOpen");
        Assert.True(opening > 0);
        Assert.Equal("UIManager: screen ScreenRebirthTop", s_log.Skip(opening + 1).First(line => line.StartsWith("UIManager: ", StringComparison.Ordinal)));
        Assert.True(s_log.IndexOf("UIManager: modal PopupRebirthQuestConfirm") > opening);
        Assert.True(s_log.LastIndexOf("UIManager: screen ScreenBattle") > opening);
        Assert.Equal(3, QuestManager.Instance.DungeonID);
        Assert.Equal("ScreenBattle", UIManager.CurrentScreen().Name);
    }

    [Fact]
    public void AWeaponFromTheMonstersInformationIsEquippedOnIt()
    {
        List<string> problems = Play(50.0f,
            "UIEventTrigger[3].OnClick", "ModalMonsterInformation.OnWeaponEquip", "ListPartWeapon.OnTap",
            "ModalWeaponEquipConfirm.OnBtnDecide", "--wait 2", "TutorialOverlayManager.OnClick", "UIEventTrigger[2].OnClick", "--wait 1");
        Assert.Empty(problems);
        AssertAccessed("WEAPON_EQUIP");
        Assert.Equal(501, Singleton<WeaponManager>.Instance.GetEquippedWeapon(1001).UserWeaponId);
        // The equip closed the information and the list: the screen shows its list again, whose second row opens 1002.
        UIBase information = UIManager.GetTopModal();
        Assert.Equal("ModalMonsterInformation", information.Name);
        Assert.Equal(1002, ((userMonsterData)typeof(ModalMonsterInformation).GetField("baseUMD", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(information)).UserMonsterId);
    }
}
