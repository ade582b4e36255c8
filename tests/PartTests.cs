/*
 * Tests single parts of the game on their own: AES encryption, the encrypted local SQLite store,
 * zip unpacking, sound effects, OAuth signing, error report upload, easing curves and tweens. The
 * network tests share one chain of helpers. StartApi starts a local HTTP listener with preset
 * replies, points the API root and the consumer credentials at it through environment variables,
 * and runs the launch coroutine until OAuth is set up. Send and RunCoroutine then drive coroutines
 * by stepping engine frames until a condition holds. The data path and environment variables are
 * shared by the whole process, so the tests that use them set fresh values first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class PartTests
{
    [Fact]
    public void AesRoundTripGivesTheTextBack()
    {
        // The text has non-ASCII characters, so the round trip also checks that UTF-8 text comes
        // back intact, and the cipher must differ from the plain text.
        string cipher = NpAesController.EncryptRJ256("uuid-1234 ユーザー");
        Assert.NotEqual("uuid-1234 ユーザー", cipher);
        Assert.Equal("uuid-1234 ユーザー", NpAesController.DecryptRJ256(cipher));
    }

    [Fact]
    public void AesWithAnotherKeyDoesNotGiveTheTextBack()
    {
        byte[] plain = Encoding.UTF8.GetBytes("master data that only this key opens");
        byte[] cipher = NpAesController.EncryptRJ256BytesPrivate(plain, "valvador_ABCDEFGHvalvador_ABCDEF");
        // Decryption with the right key may return more bytes than were encrypted, so only the
        // first plain.Length bytes are compared.
        Assert.Equal(plain, NpAesController.DecryptRJ256BytesPrivate(cipher, "valvador_ABCDEFGHvalvador_ABCDEF").Take(plain.Length));
        byte[] wrong = NpAesController.DecryptRJ256BytesPrivate(cipher, "valvador_ZZZZZZZZvalvador_ZZZZZZ");
        // A wrong key may either return null or return bytes that differ from the plain text; the
        // test accepts both outcomes.
        Assert.True(wrong == null || !wrong.Take(plain.Length).SequenceEqual(plain));
    }

    [Fact]
    public void LocalDbCreatesWritesReadsChangesAndDeletesRows()
    {
        // A fresh temporary data path gives this test its own database file, and closeConnection
        // drops any connection opened on an earlier path.
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "part-db-" + Guid.NewGuid().ToString("N"));
        NpLocalDbController.closeConnection();
        NpLocalDbController.executeSql("CREATE TABLE item (id INTEGER PRIMARY KEY, name TEXT, count INTEGER)");
        Assert.True(NpLocalDbController.tableExists("item"));
        Assert.Equal("id", NpLocalDbController.getPrimaryKeyName("item"));

        NpLocalDbController.insert("item", new Dictionary<string, object> { { "id", 1 }, { "name", "potion" }, { "count", 3 } });
        NpLocalDbController.insert("item", new[] { "id", "name", "count" }, new object[] { 2, "ether", 1 });
        // insertOrReplace on id 2 overwrites the row inserted just above, so the names read back
        // are potion and then elixir, not ether.
        NpLocalDbController.insertOrReplace("item", new Dictionary<string, object> { { "id", 2 }, { "name", "elixir" }, { "count", 5 } });
        var rows = NpLocalDbController.selectRows("item", new List<string> { "id", "name", "count" });
        Assert.Equal(new[] { "potion", "elixir" }, rows.Select(r => (string)r["name"]));

        // update matches on the id column, so row 1's count goes from 3 to 4 and the call returns
        // one changed row; deleting id 2 then leaves a single row.
        Assert.Equal(1, NpLocalDbController.update("item", "id", new Dictionary<string, object> { { "id", 1 }, { "count", 4 } }));
        Assert.Equal(1, NpLocalDbController.delete("item", new Dictionary<string, object> { { "id", 2 } }));

        // Kept on disk, encrypted with the per-user key: a new connection reads the same rows back.
        NpLocalDbController.closeConnection();
        // The connection was closed just above, so this read reopens the database from its file on
        // disk.
        var left = NpLocalDbController.selectRows("item", new List<string> { "name", "count" });
        Assert.Single(left);
        Assert.Equal(4, Convert.ToInt32(left[0]["count"]));
        NpLocalDbController.closeConnection();
        // A plain SQLite file starts with the 15 ASCII bytes "SQLite format 3"; an encrypted file
        // must not.
        byte[] head = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "valvador.db")).Take(15).ToArray();
        Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(head));
    }

    [Fact]
    public void BadSqlRaisesSQLiteException()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "part-db-" + Guid.NewGuid().ToString("N"));
        NpLocalDbController.closeConnection();
        // Both a syntax error and an insert into a table that doesn't exist must come out as
        // SQLiteException.
        Assert.Throws<SQLiteException>(() => NpLocalDbController.executeSql("CREATE TABL broken (id)"));
        Assert.Throws<SQLiteException>(() => NpLocalDbController.insert("missing", new Dictionary<string, object> { { "id", 1 } }));
        NpLocalDbController.closeConnection();
    }

    [Fact]
    public void ZipIsUnpackedAndEntriesOutsideTheFolderAreRefused()
    {
        string dir = Path.Combine(Path.GetTempPath(), "part-zip-" + Guid.NewGuid().ToString("N"));
        byte[] zip = Zip(new Dictionary<string, string> { { "a.txt", "alpha" }, { "sub/b.txt", "beta" } });
        float progress = 0f;
        // The return value is the number of entries written, 2 here. The nested entry makes the
        // sub folder, and the last progress value reported must fall within 0.01 to 1.
        Assert.Equal(2, NpDecompressController.DecompressFilesByCSharpZipWithByte(zip, dir, false, p => progress = p));
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(dir, "a.txt")));
        Assert.Equal("beta", File.ReadAllText(Path.Combine(dir, "sub", "b.txt")));
        Assert.InRange(progress, 0.01f, 1f);

        byte[] evil = Zip(new Dictionary<string, string> { { "../evil.txt", "x" } });
        // An entry named with ../ would land outside dir, so unpacking must throw and write
        // nothing into the parent folder.
        Assert.ThrowsAny<Exception>(() => NpDecompressController.DecompressFilesByCSharpZipWithByte(evil, dir));
        Assert.False(File.Exists(Path.Combine(dir, "..", "evil.txt")));
    }

    [Fact]
    public void SoundEffectPlaysAndStopsOnItsAudioSource()
    {
        SEManager manager = new GameObject("SEManager").AddComponent<SEManager>();
        manager._Initialize();
        // The clip is built one second long, so it is still playing after a 0.25 second step, and
        // Stop ends it at once.
        SEManager.SEData se = manager.Play2D(new AudioClip { name = "se_tap", length = 1f });
        Assert.True(se.IsPlaying());
        EngineHost.Step(0.25f);
        Assert.True(se.IsPlaying());
        se.Stop();
        Assert.False(se.IsPlaying());
        // A stopped effect is destroyed on the manager's next Update.
        EngineHost.Step(0.25f);
        Assert.False(se.IsAlive());
    }

    [Fact]
    public void OAuthSignedTweetReachesTheTwitterStandInWhoseSignatureChecks()
    {
        using (var api = StartApi())
        {
            // The server is given the same consumer key and secret as StartApi sets, and the
            // tk-7/ts-7 token pair from its request_token reply, so a properly signed request
            // passes its check.
            var twitter = new TwitterServer(FreePort(), "game-key", "game-secret", "tk-7", "ts-7");
            twitter.Start();
            try
            {
                string url = "http://127.0.0.1:" + twitter.Port + "/1.1/statuses/update.json";
                NpWWWPlus www = Send(NpOAuthController.WWWPlusThroughOAuth(url, new Dictionary<string, object> { { "status", "Stage 30 cleared ステージ" } }));
                Assert.Null(www.error);
                Assert.Equal(new[] { "Stage 30 cleared ステージ" }, twitter.Statuses);

                // Signed with another consumer secret: the stand-in refuses it.
                Environment.SetEnvironmentVariable("NP_CONSUMER_SECRET", "not-the-secret");
                // Only the consumer secret changes for this post, so the signature is made with a
                // different secret; it is put back right after so later requests sign as before.
                // The refused post is not stored, which leaves Statuses with one entry.
                www = Send(NpOAuthController.WWWPlusThroughOAuth(url, new Dictionary<string, object> { { "status", "forged" } }));
                Environment.SetEnvironmentVariable("NP_CONSUMER_SECRET", "game-secret");
                Assert.Contains("Could not authenticate you", www.text);
                Assert.Single(twitter.Statuses);
            }
            finally
            {
                twitter.Stop();
            }
        }
    }

    [Fact]
    public void ImageTweetPostedFromTheScreenshotCallbackReportsOnTheMainThread()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "part-tweet-" + Guid.NewGuid().ToString("N"));
        NpTwitterController.init();
        int state = 0, thread = 0;
        // The screenshot callback starts the image post. The loop steps frames up to 100 times
        // until the status callback sets state, so that callback must run inside EngineHost.Step
        // on this test's thread. The tuple checks status 200, as returned by getIsPostSuccess, and
        // the thread id together.
        NpTwitterController.TweetSaveScreenShot(saved => NpTwitterController.tweetWithScreenShot("Stage 30 cleared",
            s => { state = s; thread = Environment.CurrentManagedThreadId; }));
        for (int i = 0; i < 100 && state == 0; i++)
        {
            Thread.Sleep(10);
            EngineHost.Step(0.02f);
        }
        Assert.Equal((200, Environment.CurrentManagedThreadId), (state, thread));
        Assert.EndsWith("ScreenShot.png", jp.sellevik.valvador.plugin.twitter.NPTwitter.Image);
    }

    [Fact]
    public void OAuthBodyHashIsTheSha1OfTheBodySent()
    {
        using (var api = StartApi())
        {
            byte[] body = Encoding.UTF8.GetBytes("{\"activityList\":{\"040001\":0}}");
            Send(NpOAuthController.WWWPlusThroughOAuth("http://127.0.0.1:" + api.Port + "/api", body));
            // The OAuth body hash is the Base64 text of SHA-1 over the exact bytes sent; FakeApi
            // keeps the last Authorization header it received, which is checked here.
            string hash = Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(body));
            Assert.Contains("oauth_body_hash=\"" + hash + "\"", api.Authorization);
        }
    }

    [Fact]
    public void RefusedErrorReportKeepsTheErrorsAndAnAcceptedOneClearsThem()
    {
        using (var api = StartApi())
        {
            NpErrorController.clearError();
            NpErrorController.addError(new InvalidOperationException("battle result lost"));
            // Each reply is a three-digit status, a space, then the body. A 500 must leave the
            // queued error in place, while the later 200 reply with result 1 clears the list. Each
            // wait ends once the server has counted the first or the second hit.
            api.Answers["/error/send"] = "500 {}";
            RunCoroutine(NpErrorController.sendError(), () => api.Hits("/error/send") == 1);
            Assert.Equal("battle result lost", NpErrorController.getErrorList().Single().message);

            api.Answers["/error/send"] = "200 {\"result\":1}";
            RunCoroutine(NpErrorController.sendError(), () => api.Hits("/error/send") == 2);
            Assert.Empty(NpErrorController.getErrorList());
        }
    }

    /// <summary>
    /// A fixture for the game's API server (not rebuilt): it hands out the OAuth token, then the
    /// launch process signs in against it.
    /// </summary>
    private static FakeApi StartApi()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "part-api-" + Guid.NewGuid().ToString("N"));
        var api = new FakeApi(FreePort());
        // The token pair and user id 7 given here are what the later signing and the getUserId
        // check depend on.
        api.Answers["/oauth/request_token"] = "200 {\"token_key\":\"tk-7\",\"token_secret\":\"ts-7\",\"x_user_id\":7,\"x_uuid\":\"uuid-7\"}";
        Environment.SetEnvironmentVariable("NP_API_ROOT_URL", "http://127.0.0.1:" + api.Port + "/");
        Environment.SetEnvironmentVariable("NP_CONSUMER_KEY", "game-key");
        Environment.SetEnvironmentVariable("NP_CONSUMER_SECRET", "game-secret");
        // Clearing the flag makes the launch coroutine set up OAuth again against this server
        // instead of keeping state from an earlier test.
        NpOAuthController.clearInitialized();
        NpLaunchProcess launch = NpComponentManager.GetComponent<NpLaunchProcess>();
        RunCoroutine(launch.launchProcess(), () => NpOAuthController.isInitialized() || NpOAuthController.isInitializedErr());
        Assert.True(NpOAuthController.isInitialized(), NpOAuthController.getInitializedErrMsg());
        Assert.Equal(7, NpOAuthController.getUserId());
        return api;
    }

    private static NpWWWPlus Send(NpWWWPlus www)
    {
        // The send counts as done once either text or error is set, so a failed request ends the
        // wait too.
        RunCoroutine(www.send(), () => www.text != null || www.error != null);
        return www;
    }

    private static void RunCoroutine(System.Collections.IEnumerator routine, Func<bool> done)
    {
        // Coroutines run on the NpLaunchProcess component, so they only advance while
        // EngineHost.Step is called. Up to 1000 frames of 0.02 seconds, each with a 5 ms sleep,
        // give background network threads time to answer.
        NpComponentManager.GetComponent<NpLaunchProcess>().StartCoroutine(routine);
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineHost.Step(0.02f);
            Thread.Sleep(5);
        }
        // Five more frames after the condition holds let callbacks that run after it finish before
        // the caller checks results.
        for (int i = 0; i < 5; i++)
        {
            EngineHost.Step(0.02f);
            Thread.Sleep(5);
        }
        // The assert fails if the condition never held within the frame limit.
        Assert.True(done());
    }

    private static int FreePort()
    {
        // Port 0 makes the system pick a free loopback port; the listener is stopped at once so
        // FakeApi or the Twitter server can bind that port.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    private class FakeApi : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> hits = new List<string>();
        public readonly Dictionary<string, string> Answers = new Dictionary<string, string>();
        public readonly int Port;
        public string Authorization;

        public FakeApi(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The serving loop runs on a background thread so it doesn't keep the process alive.
            // Dispose closes the listener, GetContext then throws, and the thread returns.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    try { c = listener.GetContext(); } catch (Exception) { return; }
                    string answer;
                    lock (hits)
                    {
                        hits.Add(c.Request.Url.AbsolutePath);
                        Authorization = c.Request.Headers["Authorization"];
                        // Paths with no preset reply are answered with 404 and an empty JSON
                        // object. Hits and Authorization are written under the same lock that Hits
                        // reads with.
                        answer = Answers.TryGetValue(c.Request.Url.AbsolutePath, out answer) ? answer : "404 {}";
                    }
                    // For "500 {}", the body is "{}" and the status is 500.
                    byte[] body = Encoding.UTF8.GetBytes(answer.Substring(4));
                    c.Response.StatusCode = int.Parse(answer.Substring(0, 3));
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public int Hits(string path)
        {
            lock (hits) { return hits.Count(h => h == path); }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    private static byte[] Zip(Dictionary<string, string> files)
    {
        using (var ms = new MemoryStream())
        {
            // leaveOpen is true so the MemoryStream stays usable once the archive is disposed.
            // Disposing the archive writes the zip's directory, so ToArray must come after the
            // inner using ends.
            using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (var f in files)
                {
                    using (var w = new StreamWriter(archive.CreateEntry(f.Key).Open()))
                    {
                        w.Write(f.Value);
                    }
                }
            }
            return ms.ToArray();
        }
    }

    [Fact]
    public void EachEasingCurveStartsEndsAndBendsToItsSide()
    {
        // Every CpEase type that implements ICpEase is found by reflection; the count of 36 must
        // change if a curve is added or removed.
        var curves = typeof(ICpEase).Assembly.GetTypes().Where(t => t.Name.StartsWith("CpEase") && typeof(ICpEase).IsAssignableFrom(t)).ToList();
        Assert.Equal(36, curves.Count);
        foreach (Type t in curves)
        {
            var ease = (ICpEase)Activator.CreateInstance(t);
            // From 3, by 4, over 2 seconds.
            Assert.True(Math.Abs(ease.DoEasing(0f, 2f, 3f, 4f, null) - 3f) < 0.01f, t.Name + " start");
            // Over 2 seconds from 3 by 4, the end value is 3 + 4 = 7, and a straight line reaches
            // 5 at 1 second.
            Assert.True(Math.Abs(ease.DoEasing(2f, 2f, 3f, 4f, null) - 7f) < 0.01f, t.Name + " end");
            float middle = ease.DoEasing(1f, 2f, 3f, 4f, null);
            // OutIn also ends in "In", so the two-sided names must be checked before the In
            // branch.
            if (t.Name.EndsWith("InOut") || t.Name.EndsWith("OutIn") || t.Name == "CpEaseLinear")
            {
                Assert.True(Math.Abs(middle - 5f) < 0.01f, t.Name + " middle " + middle);
            }
            else if (t.Name.EndsWith("In"))
            {
                // In curves start slowly, so at half time they stay under 4.5; Out curves start
                // fast and pass 5.5.
                Assert.True(middle < 4.5f, t.Name + " middle " + middle);
            }
            else
            {
                Assert.True(middle > 5.5f, t.Name + " middle " + middle);
            }
        }
    }

    [Fact]
    public void TweenMovesOverFramesAndEndsOnItsTarget()
    {
        var go = new GameObject("widget");
        go.transform.localPosition = new Vector3(2f, 5f, 0f);
        AlviVoTween tween = go.AddComponent<AlviVoTween>();
        // Here x moves from 2 to 12 over 0.5 seconds. Two 0.1 second steps reach 0.2 seconds,
        // partway there; six more steps pass the end, so x must be exactly 12, y stays at 5 and
        // the status is Stopping.
        tween.Ease = new CpEaseCubicOut();
        tween.Tween = new AlviVoTweenMoveXTo { IsLocal = true, End = 12f };
        tween.DurationTime = 0.5f;
        tween.Play();

        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        float x = go.transform.localPosition.x;
        Assert.True(x > 2f && x < 12f, "midway " + x);
        Assert.Equal(CpTweenStatus.Running, tween.Status);
        for (int i = 0; i < 6; i++)
        {
            EngineHost.Step(0.1f);
        }
        Assert.Equal(12f, go.transform.localPosition.x, 3);
        Assert.Equal(5f, go.transform.localPosition.y, 3);
        Assert.Equal(CpTweenStatus.Stopping, tween.Status);
    }
}

namespace jp.sellevik.valvador.plugin.twitter
{
    /// <summary>The Twitter plug-in as the engine's Java bridge reaches it: a post is sent and done at once.</summary>
    public static class NPTwitter
    {
        /// <summary>
        /// Image holds the path given to the last tweetWithImage call; the ScreenShot.png check
        /// reads it.
        /// </summary>
        internal static string Image;
        public static void tweetWithImage(string text, string path) { Image = path; }
        public static bool getIsPostFinished() { return true; }
        public static int getIsPostSuccess() { return 200; }
    }
}
