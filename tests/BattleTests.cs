using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class BattleTests
{
    // The stage start reply of a two-floor quest: a party of two, floor 1 with two enemies, floor 2 with a boss.
    const string StartReply = @"{
        ""seedId"": 7,
        ""deck"": [
            { ""userMonsterId"": 11, ""monsterId"": 101, ""level"": 10, ""hp"": 500, ""attack"": 120 },
            { ""userMonsterId"": 12, ""monsterId"": 102, ""level"": 10, ""hp"": 450, ""attack"": 140 }
        ],
        ""dungeonFloor"": [
            { ""floorId"": 1, ""floorNum"": 1, ""floorType"": 1, ""enemy"": [
                { ""worldEnemyId"": 1, ""monsterId"": 201, ""hp"": 300, ""attack"": 40, ""defence"": 5, ""initAttackInterval"": 2, ""attackInterval"": 2, ""drops"": [], ""assetbundle"": {} },
                { ""worldEnemyId"": 2, ""monsterId"": 202, ""hp"": 350, ""attack"": 45, ""defence"": 5, ""initAttackInterval"": 3, ""attackInterval"": 3, ""drops"": [], ""assetbundle"": {} }
            ] },
            { ""floorId"": 2, ""floorNum"": 2, ""floorType"": 3, ""enemy"": [
                { ""worldEnemyId"": 3, ""monsterId"": 203, ""hp"": 2000, ""attack"": 90, ""defence"": 10, ""initAttackInterval"": 2, ""attackInterval"": 2, ""boss"": 1, ""drops"": [], ""assetbundle"": {} }
            ] }
        ]
    }";

    [Fact]
    public void TheQuestBattleSetsUpItsFirstFloorAndGivesThePlayerTheTurn()
    {
        EngineHost.Reset();
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N"));
        new GameObject("GameStart").AddComponent<GameStart>();
        EngineHost.Step(1f / 30f);

        // As the quest's start does: the stage start reply's data, then the battle screen.
        masterDataManager.Instance.worldQuestData.dungeonStartData = new response_WORLD_START_DUNGEON(new JSONObject(StartReply)).CreateDungeonStartData();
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

        // The player's puzzle turn: pieces may be picked.
        Assert.NotNull(battle);
        Assert.Equal("_SEQ_PUZZLE_MAIN", Seq(battle, "mSeq"));
        Assert.Equal("_SUB_SEQ_PUZZLE_SELECT_SELECT", Seq(battle, "mSeqPuzzleSelect"));
        // The first floor's enemies, from the reply, and the party.
        Assert.Equal(0, battle.StageNo);
        Assert.Equal(new[] { 201, 202 }, battle.EnemyList.ConvertAll(e => e.monsterId).ToArray());
        Assert.Equal(new[] { 300, 350 }, battle.EnemyList.ConvertAll(e => e.hp).ToArray());
        Assert.Equal(new[] { 2, 3 }, battle.EnemyList.ConvertAll(e => e.attackTurn).ToArray());
        Assert.Equal(new[] { 500, 450 }, Array.ConvertAll(battle.UnitData, u => u.unitHp));
        // A full board of pieces at rest, with no three of a colour in a line.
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
