using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class ApiTests
{
    [Fact]
    public void SignedActivityRequestGetsEachActivitysReplyFromTheGameServerStandIn()
    {
        var server = StartSignedIn();
        try
        {
            // Made as an access makes it: the login, with its parameter, and an activity that has no reply file.
            APIRequest request = Send(APIRequest.REQUEST_ID.LOGIN, APIRequest.REQUEST_ID.WORLD_STAGE_HINT);
            Assert.True(request.IsSuccess());
            var result = new APIRequestResult();
            result.SetData(request.GetResponseText());
            Assert.True(result.IsSuccess());
            // The request keeps its own parameters, so the appVersion 1008 added in Send can be
            // read back from the result for the login activity.
            Assert.Equal(1008, result.GetActivityRequest(APIRequest.REQUEST_ID.LOGIN).GetInt("appVersion", 0));
            // The server names its own address where the reply names the default one (the update page).
            string login = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", "LOGIN.json")).Replace("127.0.0.1:8080", "127.0.0.1:" + server.Port);
            Assert.Equal(new JSONObject(login).ToString(), result.GetActivityResponse(APIRequest.REQUEST_ID.LOGIN).ToString());
            Assert.True(result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_STAGE_HINT).IsEmpty);

            // Signed with another consumer secret: the stand-in refuses it, with an error the access shows.
            Environment.SetEnvironmentVariable("NP_CONSUMER_SECRET", "not-the-secret");
            var refused = new APIRequestResult();
            refused.SetData(Send(APIRequest.REQUEST_ID.LOGIN).GetResponseText());
            Assert.True(refused.IsError());
            Assert.Equal("401", refused.GetErrorCode());
            Assert.Null(refused.GetActivityResponse(APIRequest.REQUEST_ID.LOGIN));
        }
        finally
        {
            // Environment variables are shared by the whole process, so the secret is set back
            // even on failure; otherwise later requests in this run would carry the refused
            // signature.
            Environment.SetEnvironmentVariable("NP_CONSUMER_SECRET", "game-secret");
            server.Stop();
        }
    }

    [Fact]
    public void AnAccessIsRoutedToItsActivityAndItsReplyReadIntoTheGame()
    {
        var server = StartSignedIn();
        try
        {
            // The guild edit window's create: APIAccessOnline hands it to the guild activities, the reply makes the player's guild.
            var param = new APIAccessParameter();
            param.m_parameterDictionary = new Dictionary<string, object> { { GuildData.KEY_GDNAME, "guild" } };
            var request = new APIRequest();
            APIAccessOnline.SetAccessRequest(request, APIAccessId.ID.GUILD_CREATE, param);
            var result = new APIRequestResult();
            result.SetData(Send(request).GetResponseText());
            APIAccessOnline.UpdateResult(APIAccessId.ID.GUILD_CREATE, result);
            Assert.Equal("guild", result.GetActivityRequest(APIRequest.REQUEST_ID.GUILD_CREATE).GetString(GuildData.KEY_GDNAME));
            Assert.True(Singleton<GuildManager>.Instance.IsInGuild());
        }
        finally
        {
            server.Stop();
        }
    }

    private static GameServerStandIn.GameServer StartSignedIn()
    {
        // Each call gets a new empty data folder, "api-" plus 32 hex digits, so files saved by one
        // test are not seen by the next.
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "api-" + Guid.NewGuid().ToString("N"));
        var server = StartTests.StartGameServer();
        // The stop condition is true on success or on error, so the loop ends either way; the
        // assertion then shows the error message if setup failed.
        RunCoroutine(NpComponentManager.GetComponent<NpLaunchProcess>().launchProcess(), () => NpOAuthController.isInitialized() || NpOAuthController.isInitializedErr());
        Assert.True(NpOAuthController.isInitialized(), NpOAuthController.getInitializedErrMsg());
        return server;
    }

    private static APIRequest Send(params APIRequest.REQUEST_ID[] ids)
    {
        var request = new APIRequest();
        foreach (APIRequest.REQUEST_ID id in ids)
        {
            // With more than one id, this pair of calls runs once per id, so appVersion is added
            // before each SetRequestId call.
            request.AddRequestParam("appVersion", 1008);
            request.SetRequestId(id);
        }
        return Send(request);
    }

    private static APIRequest Send(APIRequest request)
    {
        NpWWWPlus www = request.CheckThenStartRequest(false, false, false);
        // Waits for either text or an error, so a failed send also ends the loop; FinishRequest
        // then runs only after the coroutine has an outcome.
        RunCoroutine(www.send(), () => www.text != null || www.error != null);
        request.FinishRequest();
        return request;
    }

    private static void RunCoroutine(System.Collections.IEnumerator routine, Func<bool> done)
    {
        NpComponentManager.GetComponent<NpLaunchProcess>().StartCoroutine(routine);
        // At most 1000 steps of 0.02 s engine time, about 20 s in all, each followed by a 5 ms
        // sleep of real time.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineHost.Step(0.02f);
            Thread.Sleep(5);
        }
        // One more step runs whatever the coroutine does after the condition first turned true.
        EngineHost.Step(0.02f);
        // Fails the test when 1000 steps pass and the condition is still false.
        Assert.True(done());
    }
}
