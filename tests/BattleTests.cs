using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class BattleTests
{
    // A two-floor quest that a move a floor clears: a party of two red monsters (the master data's monsters 1 and 2),
    // floor 1 with one weak enemy, floor 2 with a weak boss.
    const string WeakQuestReply = @"{
        ""seedId"": 7,
        ""deck"": [
            { ""userMonsterId"": 11, ""monsterId"": 1, ""level"": 10, ""hp"": 500, ""attack"": 120 },
            { ""userMonsterId"": 12, ""monsterId"": 2, ""level"": 10, ""hp"": 450, ""attack"": 140 }
        ],
        ""dungeonFloor"": [
            { ""floorId"": 1, ""floorNum"": 1, ""floorType"": 1, ""enemy"": [
                { ""worldEnemyId"": 1, ""monsterId"": 201, ""hp"": 30, ""attack"": 40, ""defence"": 1, ""initAttackInterval"": 3, ""attackInterval"": 3, ""drops"": [], ""assetbundle"": {} }
            ] },
            { ""floorId"": 2, ""floorNum"": 2, ""floorType"": 3, ""enemy"": [
                { ""worldEnemyId"": 2, ""monsterId"": 203, ""hp"": 30, ""attack"": 90, ""defence"": 1, ""initAttackInterval"": 3, ""attackInterval"": 3, ""boss"": 1, ""drops"": [], ""assetbundle"": {} }
            ] }
        ]
    }";

    [Fact]
    public void TheQuestBattleResolvesEachMoveAttacksTheFloorsEnemiesAndClearsTheStage()
    {
        battleMain battle = OpenBattle(WeakQuestReply);

        // The player's puzzle turn on the first floor: the reply's enemy and party, a full board of pieces at rest
        // with no three of a colour in a line.
        Assert.Equal("_SEQ_PUZZLE_MAIN", Seq(battle, "mSeq"));
        Assert.Equal(new[] { 201 }, battle.EnemyList.ConvertAll(e => e.monsterId).ToArray());
        Assert.Equal(new[] { 500, 450 }, Array.ConvertAll(battle.UnitData, u => u.unitHp));
        HashSet<int> pieces = new HashSet<int>();
        for (int x = 0; x < 6; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                int piece = battle.PzlMas[x][y].pzl;
                Assert.True(piece >= 0 && pieces.Add(piece));
                Assert.Equal(gb2Puzzle._PZL_STATE._PZL_STATE_LIVE, battle.Pzl[piece].state);
                Assert.False(x >= 2 && Type(battle, x, y) == Type(battle, x - 1, y) && Type(battle, x, y) == Type(battle, x - 2, y));
                Assert.False(y >= 2 && Type(battle, x, y) == Type(battle, x, y - 1) && Type(battle, x, y) == Type(battle, x, y - 2));
            }
        }

        for (int floor = 0; floor < 2; floor++)
        {
            Assert.Equal(floor, battle.StageNo);
            gb2Enemy enemy = battle.EnemyList[0];
            Assert.Equal(30, enemy.hp);
            MoveForRedLine(battle);
            // The move's time runs out, the board resolves, the party attacks: the enemy falls and leaves the field.
            Step(battle, b => Seq(b, "mSeq") != "_SEQ_PUZZLE_MAIN" || Seq(b, "mSeqPlay") != "_SUB_SEQ_PLAY_PUZZLE_SELECT", 30 * 10);
            Step(battle, b => !b.EnemyList.Contains(enemy), 30 * 20);
            Assert.True(battle.TotalCombo > 0);
            Assert.Equal(0, enemy.hp);
            if (floor == 0)
            {
                // The next floor comes, with its boss, and the turn is the player's again.
                Step(battle, b => Seq(b, "mSeqPuzzleSelect") == "_SUB_SEQ_PUZZLE_SELECT_SELECT" && Seq(b, "mSeq") == "_SEQ_PUZZLE_MAIN" && b.StageNo == 1, 30 * 30);
                Assert.Equal(new[] { 203 }, battle.EnemyList.ConvertAll(e => e.monsterId).ToArray());
            }
        }

        // Every floor cleared: the stage clear, then the result is sent.
        Step(battle, b => Seq(b, "mSeq") == "_SEQ_PUZZLE_GAME_END" && Seq(b, "mSubSeq") == "_GAME_RESULT_CONNECT", 30 * 30);
        Assert.Equal("_RESULT_STATE_WIN", Seq(battle, "resultState"));
    }

    // A party of one weak monster against an enemy that attacks at once.
    const string StrongEnemyReply = @"{
        ""seedId"": 7,
        ""deck"": [
            { ""userMonsterId"": 11, ""monsterId"": 1, ""level"": 1, ""hp"": 10, ""attack"": 10 }
        ],
        ""dungeonFloor"": [
            { ""floorId"": 1, ""floorNum"": 1, ""floorType"": 1, ""enemy"": [
                { ""worldEnemyId"": 1, ""monsterId"": 201, ""hp"": 3000, ""attack"": 500, ""defence"": 10, ""initAttackInterval"": 1, ""attackInterval"": 1, ""drops"": [], ""assetbundle"": {} }
            ] }
        ]
    }";

    [Fact]
    public void ThePartyFallingToTheEnemysAttackIsAGameOverAndARetireEndsTheBattleLost()
    {
        battleMain battle = OpenBattle(StrongEnemyReply);

        // The player ends the turn at once (the attack button); the enemy's turn has come and it attacks the party.
        battle.attackButtonEvent();
        Step(battle, b => Seq(b, "mSeq") == "_SEQ_PUZZLE_CONTINUE", 30 * 20);
        Assert.True(battle.UnitData[0].checkDead());
        Assert.True(UIManager.GetTopModal() is ModalGameOver);

        // The player retires: the battle ends lost and its result is sent.
        ((ModalGameOver)UIManager.GetTopModal()).RetireButtonPressed();
        Step(battle, b => Seq(b, "mSeq") == "_SEQ_PUZZLE_GAME_END" && Seq(b, "mSubSeq") == "_GAME_RESULT_CONNECT", 30 * 5);
        Assert.Equal("_RESULT_STATE_RETIRE", Seq(battle, "resultState"));
    }

    // Opens the battle screen from the stage start reply, as the quest's start does, and steps to the player's first turn.
    static battleMain OpenBattle(string reply)
    {
        EngineHost.Reset();
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N"));
        new GameObject("GameStart").AddComponent<GameStart>();
        EngineHost.Step(1f / 30f);
        // The master data bundle, as the title downloads it: the monsters' attributes.
        string bundle = Path.Combine(AssetManager.SavPath(), "MasterData", "MasterData");
        Directory.CreateDirectory(Path.GetDirectoryName(bundle));
        ZipFile.CreateFromDirectory(Path.Combine(AppContext.BaseDirectory, "files", "MasterData", "MasterData.zip", "MasterData"), bundle);
        MasterDataAssets.LoadAllMasterDataFromAssets();
        // The player, as the login's user info leaves them.
        JSONObject user = new JSONObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", "COMMON_GET_USER_INFO.json"))).GetJSONObject("user");
        masterDataManager.Instance.userDataInfo = new response_USER_DATA(user).CreateUserData();

        masterDataManager.Instance.worldQuestData.dungeonStartData = new response_WORLD_START_DUNGEON(new JSONObject(reply)).CreateDungeonStartData();
        GameManager.instance.SelectDungeonId = 1001;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.SOLO_BATTLE);
        dict.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);
        UIManager.ChangeScreen("ScreenBattle", dict, "FadeImage");
        battleMain battle = null;
        for (int i = 0; i < 30 * 20 && (battle == null || Seq(battle, "mSeqPuzzleSelect") != "_SUB_SEQ_PUZZLE_SELECT_SELECT"); i++)
        {
            EngineHost.Step(1f / 30f);
            if (battle == null && UIManager.CurrentScreen() != null && UIManager.CurrentScreen().Name == "ScreenBattle")
            {
                battle = UIManager.CurrentScreen().GetComponentInChildren<battleMain>(true);
            }
        }
        Assert.NotNull(battle);
        // The screen's board (its scene is not written) lays the cells out a touch area apart, left to right, bottom to top.
        for (int x = 0; x < 6; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                battle.PzlMas[x][y].touchX = x * battle.PzlMas[x][y].touchWidth;
                battle.PzlMas[x][y].touchY = y * battle.PzlMas[x][y].touchHeight;
            }
        }
        return battle;
    }

    static void Step(battleMain battle, Func<battleMain, bool> until, int frames)
    {
        for (int i = 0; i < frames && !until(battle); i++)
        {
            EngineHost.Step(1f / 30f);
        }
        Assert.True(until(battle), "stuck at " + Seq(battle, "mSeq") + " / " + Seq(battle, "mSeqPlay") + " / " + Seq(battle, "mSeqPlayerAttack") + " / " + Seq(battle, "mSubSeq"));
    }

    // The player drags a piece onto another so that three reds stand in a line: the touches as the board reads them
    // (down on the piece, held over the target, released there).
    static void MoveForRedLine(battleMain battle)
    {
        int[] swap = FindRedLineSwap(battle);
        Assert.NotNull(swap);
        Touch(battle, Center(battle, swap[0], swap[1]), Center(battle, swap[0], swap[1]), None);
        Touch(battle, None, Center(battle, swap[2], swap[3]), None);
        Touch(battle, None, Center(battle, swap[2], swap[3]), Center(battle, swap[2], swap[3]));
        Touch(battle, None, None, None);
        Assert.Equal(gb2Puzzle._PZL_TYPE._PZL_TYPE_RED, Type(battle, swap[2], swap[3]));
    }

    static readonly Vector2 None = new Vector2(-1000f, -1000f);

    static Vector2 Center(battleMain battle, int x, int y)
    {
        battleMain.PUZZLE_MAS mas = battle.PzlMas[x][y];
        return new Vector2(mas.touchX + mas.touchWidth / 2, mas.touchY + mas.touchHeight / 2);
    }

    static void Touch(battleMain battle, Vector2 start, Vector2 down, Vector2 end)
    {
        typeof(battleMain).GetField("touchStart", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(battle, start);
        typeof(battleMain).GetField("touchDown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(battle, down);
        typeof(battleMain).GetField("touchEnd", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(battle, end);
        EngineHost.Step(1f / 30f);
    }

    // Two cells whose pieces, swapped, put a red piece in a line of three reds.
    static int[] FindRedLineSwap(battleMain battle)
    {
        gb2Puzzle._PZL_TYPE red = gb2Puzzle._PZL_TYPE._PZL_TYPE_RED;
        for (int ax = 0; ax < 6; ax++)
        for (int ay = 0; ay < 5; ay++)
        {
            if (Type(battle, ax, ay) != red) continue;
            for (int bx = 0; bx < 6; bx++)
            for (int by = 0; by < 5; by++)
            {
                if (Type(battle, bx, by) == red) continue;
                gb2Puzzle._PZL_TYPE[,] board = new gb2Puzzle._PZL_TYPE[6, 5];
                for (int x = 0; x < 6; x++) for (int y = 0; y < 5; y++) board[x, y] = Type(battle, x, y);
                board[bx, by] = red;
                board[ax, ay] = Type(battle, bx, by);
                int hor = 1, ver = 1;
                for (int x = bx - 1; x >= 0 && board[x, by] == red; x--) hor++;
                for (int x = bx + 1; x < 6 && board[x, by] == red; x++) hor++;
                for (int y = by - 1; y >= 0 && board[bx, y] == red; y--) ver++;
                for (int y = by + 1; y < 5 && board[bx, y] == red; y++) ver++;
                if (hor >= 3 || ver >= 3) return new[] { ax, ay, bx, by };
            }
        }
        return null;
    }

    static gb2Puzzle._PZL_TYPE Type(battleMain battle, int x, int y)
    {
        return battle.Pzl[battle.PzlMas[x][y].pzl].type;
    }

    static string Seq(battleMain battle, string field)
    {
        return typeof(battleMain).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(battle).ToString();
    }
}
