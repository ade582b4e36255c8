/*
 * Turns an artifact deck from JSON into a list with one entry per slot. Each equipped artifact
 * gets its id, level, master record from ArtifactManager and a level-scaled effect value from
 * CalcArtifact. Slots past the equipped ones are padded with null, so the list length equals the
 * slot count.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// ランク戦関係のアーティファクトデータクラス
/// </summary>
public class BattleArtifactData 
{
    public int ArtifactId { get; private set; }
    public int Level { get; private set; }
    public int LevelEffectValue { get; private set; }

    // 割り当て
    public ArtifactMasterCache Master { get; private set; }

    /// <summary>
    /// False when the master lookup for ArtifactId returned null.
    /// </summary>
    public bool IsValid { get { return Master != null; } }

    // コンストラクタ
    private BattleArtifactData() { }

    /// <summary>
    /// 呼び出し初期処理内でデッキ作成時に使用
    /// </summary>
    /// <param name="json"></param>
    public static List<BattleArtifactData> CreateListByJson(JSONObject json, bool isShortKey = false) {
        // Returns an empty list on any format error; otherwise the list has exactly slotNum
        // entries, e.g. slotNum 4 with ids [10,20] and levels [3,1] gives [id 10 level 3, id 20
        // level 1, null, null].
        List<BattleArtifactData> battleDatas = new List<BattleArtifactData>();

        JSONObject afDeckJson;
        string slotNumName = "slotNum";
        string afIdsListName = "artifactIds";
        string lvListName = "levels";
        // Short-key mode reads the deck fields straight from json under the keys n, a and lv;
        // otherwise they sit under artifactDeck.
        if (!isShortKey) {
            afDeckJson = json.GetJSONObject("artifactDeck");
        }
        else {
            afDeckJson = json;
            slotNumName = "n"; 
            afIdsListName = "a";
            lvListName = "lv";
        }

        if (afDeckJson == null) {
            UnityEngine.Debug.LogWarning("BattleArtifactData json is null");
            return battleDatas;
        }

        int slotNum = 0;
        if (afDeckJson.HasField(slotNumName)) {
            slotNum = afDeckJson.GetInt(slotNumName, 0);
        }
        else { UnityEngine.Debug.LogError("BattleArtifactData No slotNum key"); return battleDatas; }

        int cnt = 0;
        if (afDeckJson.HasField(afIdsListName)) {
            int[] afIdsArr = afDeckJson.GetIntArray(afIdsListName);
            int[] afLevelsArr = afDeckJson.GetIntArray(lvListName);

            cnt = afIdsArr.Length; 

            // The level array must match the id array in length, and there cannot be more
            // artifacts than slots; either mismatch returns an empty list rather than a partial
            // one.
            if (afLevelsArr.Length != cnt || slotNum < cnt) {
                UnityEngine.Debug.LogError("BattleArtifactData NoMatch arr length n=" + slotNum + " c=" + cnt); return battleDatas;
            }

            for (int i = 0; i < cnt; i++) {
                BattleArtifactData battleArtiData = new BattleArtifactData();
                battleArtiData.ArtifactId = afIdsArr[i];
                battleArtiData.Level = afLevelsArr[i];
                battleArtiData.Master = Singleton<ArtifactManager>.Instance.GetArtifactMaster(battleArtiData.ArtifactId);
                battleArtiData.LevelEffectValue = CalcArtifact.LevelEffectValue(battleArtiData.Master, battleArtiData.Level);

                battleDatas.Add(battleArtiData);
            }
        }
        else {
            // no have artifact
        }

        // nullを詰める
        for (int i = 0; i < slotNum - cnt; i++) {
            // With no artifactIds field cnt stays 0, so the result is slotNum nulls.
            battleDatas.Add(null);
        }

        return battleDatas;
    }


    /// <summary>
    /// Calls are compiled out unless DEBUG_BATTLE_ARTIFACT_DATA is defined.
    /// </summary>
    [Conditional("DEBUG_BATTLE_ARTIFACT_DATA")]
    static void _DebugLog(object message) {
        UnityEngine.Debug.Log("<color=lightblue>" + "[BattleAfData]" + message + "</color>");
    }
}
