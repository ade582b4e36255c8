/*
 * Drives the game by scripted taps against a local game server and checks its guild, brother and
 * friend-invite features through what was logged and through the managers' state once the run
 * ends. Each test takes a fresh folder from NewDataFolder and passes its actions to Run, which
 * collects every log line while Launcher.Run plays them. The assertions read the "APIAccess: …
 * success" and "UIManager: modal …" lines and the process-wide singletons the run left behind, so
 * these tests share state with every other test in the "engine" collection and run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The guild, the brothers, the friend invite, from the world map against the game server stand-in.
[Collection("engine")]
public class SocialTests
{
    static string NewDataFolder()
    {
        // A new GUID-named path under the temp folder on each call, so no run sees another's saved
        // data or prefs; the folder itself is not created here.
        return Path.Combine(Path.GetTempPath(), "social-" + Guid.NewGuid().ToString("N"));
    }

    // Runs the game from the start with the player's actions, and gives back what it logged.
    static List<string> Run(string data, float seconds, params string[] actions)
    {
        var server = StartTests.StartGameServer();
        var log = new List<string>();
        // Only the message is kept, with no stack trace or log type, so an exception shows up as a
        // plain line and these tests do not screen for one.
        Application.LogCallback onLog = (condition, stackTrace, type) => { log.Add(condition); };
        Application.logMessageReceived += onLog;
        try
        {
            // A false result fails the test here, but the finally block still runs.
            Assert.True(Launcher.Run(data, seconds, actions));
        }
        finally
        {
            // Unsubscribed first, so a later test's log lines are not added to this list.
            Application.logMessageReceived -= onLog;
            server.Stop();
            // Ends the chat connection the world map opened, so it does not outlive this run.
            StartTests.EndChatConnection();
        }
        return log;
    }

    [Fact]
    public void AGuildMadeFromTheGuildHintShowsItsLeadersHelpAndItsMenuListsTheJoinRequestsApartFromTheMembers()
    {
        List<string> log = Run(NewDataFolder(), 54.0f, "OnTapStart", "OnAgree", "--wait 3",
            "Footer.ChangeToGuildTop", "PopupSlideHelp.OnBack", "PopupSlideHelp.OnBack", "PopupSlideHelp.OnBack",
            "PopupBrotherHint.OnTapGuildCreate", "m_nameInput.set_value(MyGuild)",
            "WidgetGuildEditStep.OnTapNext", "WidgetGuildEditStep[2].OnTapNext", "WidgetGuildEditStep[2].OnTapNext",
            "TutorialOverlayManager.OnClick", "PopupSlideHelp.OnBack", "ModalGuildTop.OnTapMenu", "ListPartGuildMenu.OnTapList",
            "ListPartGuildMember.OnTapReply", "PopupGuildMemberConfirm.OnTapYes", "--wait 2");
        Assert.Contains("APIAccess: GUILD_CREATE [GUILD_CREATE] success", log);
        Assert.Contains("APIAccess: GUILD_INFO [GUILD_INFO] success", log);
        GuildManager guild = Singleton<GuildManager>.Instance;
        Assert.Equal("MyGuild", guild.GetMyGuild().GuildName);
        // The new guild's top shows the leader's help, once, and not the new member's.
        List<string> top = log.GetRange(log.IndexOf("UIManager: modal ModalGuildTop"), log.Count - log.IndexOf("UIManager: modal ModalGuildTop"));
        // From the first ModalGuildTop line to the end of the log, exactly one PopupSlideHelp
        // modal may appear.
        Assert.Single(top, line => line == "UIManager: modal PopupSlideHelp");
        Assert.Contains("<color=lime>fileName:Guild_Tuto_First_Create_001</color>", top);
        Assert.DoesNotContain("<color=lime>fileName:Guild_Tuto_First_Join_001</color>", top);
        // The join requests list the requester, the guild's members stay, and the accept is sent.
        Assert.Equal(new[] { 1 }, guild.GetMyGuildMembers(true).ConvertAll(m => m.UserId));
        // The player who created the guild holds the leader role.
        Assert.Equal(GuildMemberData.ROLE.LEADER, guild.GetSelfRole());
        Assert.Equal("PopupGuildMemberList", UIManager.GetTopModal().Name);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Player");
        // IndexOf gives -1 for a missing line, so this also fails if the reply is never logged: -1
        // is not greater than the confirmation's index, even when that index is also -1.
        Assert.True(log.IndexOf("APIAccess: GUILD_JOIN_REPLY [GUILD_JOIN_REPLY] success") > log.IndexOf("UIManager: modal PopupGuildMemberConfirm"));
    }

    [Fact]
    public void TheSecondGuildInviteFromTheBrotherButtonJoinsItsGuildWithItsHelpAndItsMenuLeavesIt()
    {
        // ListPartGuild[2] taps the second invite row, not the first.
        List<string> log = Run(NewDataFolder(), 44.0f, "OnTapStart", "OnAgree", "--wait 3",
            "ScreenWorldMap.OnTapOpenBrotherTop", "ListPartGuild[2].OnTapJoin", "PopupSlideHelp.OnBack", "PopupSlideHelp.OnBack",
            "ModalGuildTop.OnTapMenu", "ListPartGuildMenu[2].OnTapList", "--wait 2", "PopupGuildLeaveConfirm.BtnAllow", "TutorialOverlayManager.OnClick");
        // Two invites, two rows: the second row's guild (guild 1) is the one joined.
        Assert.Contains("Start: tap ListPartGuild[2].OnTapJoin", log);
        Assert.Contains("APIAccess: GUILD_INVITE_REPLY [GUILD_INVITE_REPLY] success", log);
        Assert.Contains("UIManager: modal ModalGuildTop", log);
        // The joined guild's top shows the new member's help.
        Assert.Contains("<color=lime>fileName:Guild_Tuto_First_Join_001</color>", log);
        Assert.DoesNotContain("<color=lime>fileName:Guild_Tuto_First_Create_001</color>", log);
        Assert.Contains("APIAccess: GUILD_LEAVE [GUILD_LEAVE] success", log);
        Assert.False(Singleton<GuildManager>.Instance.IsInGuild());
        // After leaving, the guild hint is back on top.
        Assert.Equal("PopupGuildHint", UIManager.GetTopModal().Name);
    }

    [Fact]
    public void AJoinRequestIsSentToTheGuildOfTheTopPlayerOfAStagesRanking()
    {
        // OnClick_ShowProfile(0) opens the profile of the ranking's first row.
        List<string> log = Run(NewDataFolder(), 30.0f, "OnTapStart", "OnAgree", "--wait 3", "--touch MapObjectLevel_2",
            "TutorialOverlayManager.OnClick", "ListPartQuestRankingUserInfo.OnClick_ShowProfile(0)",
            "PopupUserProfile.OnClick_GuildJoin", "PopupGuildRequest.OnTapYes");
        Assert.Contains("APIAccess: API_RANKING_LIST [RANKING_LIST] success", log);
        // The profile opened belongs to user 2, the ranking's top player.
        Assert.Equal(2, masterDataManager.Instance.otherUserDataInfo.UserId);
        Assert.Contains("APIAccess: GUILD_JOIN_REQUEST [GUILD_JOIN_REQUEST] success", log);
        GuildManager guild = Singleton<GuildManager>.Instance;
        // A sent join request does not make the player a member; the request only stays pending
        // for guild 1.
        Assert.False(guild.IsInGuild());
        Assert.Equal(1, guild.GetJoinRequestingGuild().GuildId);
    }

    [Fact]
    public void ABrotherRequestFromTheLinkTheGameWasOpenedWithIsApproved()
    {
        // The link that opened the game (a brother request from user code 100000002), kept for
        // the world map as the game keeps it across a restart.
        string data = NewDataFolder();
        // Written before Run, because StartGameServer clears the prefs' root path and the game
        // then reads its prefs afresh from this data folder.
        Directory.CreateDirectory(Path.Combine(data, "persistent"));
        // Each line holds a type letter, a key and a value, separated by tabs.
        File.WriteAllText(Path.Combine(data, "persistent", "PlayerPrefs.txt"), "s\tFORCE_TRANSIT_RESERVE_CODE\t100000002\ni\tFORCE_TRANSIT_RESERVE_TYPE\t3\n");
        List<string> log = Run(data, 24.0f, "OnTapStart", "OnAgree", "--wait 3", "ListPartBrother.OnClick", "PopupBrotherConfirm.OnTapDone");
        Assert.Contains("UIManager: modal PopupBrotherApplyList", log);
        Assert.Equal(2, Singleton<BrotherManager>.Instance.GetList(BrotherManager.ListViewType.WAITING_APPROVE)[2].UserId);
        Assert.Contains("APIAccess: BROTHER_APPROVE [BROTHER_APPROVE] success", log);
        // Once the request is approved, the kept link no longer names a transit type.
        Assert.Equal(ForceTransitSchemeData.TransitType.UNKNOWN, Singleton<FirstExecManager>.Instance.forceTransitSchemeData.GetTransitType);
    }

    [Fact]
    public void TheFriendInviteTweetsTheInviteUrlWithThePlayersCode()
    {
        List<string> log = Run(NewDataFolder(), 24.0f, "OnTapStart", "OnAgree", "--wait 3",
            "Footer.ChangeToOthersScreen", "OtherScreenController.GoFriendInvite", "FriendInviteDialog.TwitterBtn");
        // One access sends two requests, both named in the brackets.
        Assert.Contains("APIAccess: SOCIAL_FRIEND_INVITE_TOP [SOCIAL_FRIEND_INVITE_TOP,SOCIAL_FRIEND_INVITE] success", log);
        // The logged URL is matched exactly, so any change to the message's wording or its
        // percent-encoding fails this test; the player's code 100000001 appears in both the text
        // and the url parameters.
        Assert.Contains("Application.OpenURL: https://twitter.com/intent/tweet?text=Play%20with%20me%21%20My%20invite%20code%3A%20100000001&url=https%3A%2F%2Finvite.example%2F%3Fc%3D100000001%26t%3D2", log);
    }
}
