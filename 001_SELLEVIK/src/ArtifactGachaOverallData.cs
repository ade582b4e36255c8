/*
 * Holds the client's copy of artifact gacha state parsed from server JSON: the gacha list keyed by
 * theme id, the obtainable artifacts for each theme, the latest draw results, the draw history and
 * the details of the last played draw. Each Create...ByJson method checks its input, clears the
 * matching collection and refills it, giving kept entries an Order value, and the getters hand out
 * the stored collections. A draw is expected to call SetPlayedThemeId first and
 * CreateArtifactGachaResultDatasByJson afterwards, which fills in the effect and herald values
 * that PlayedData.IsValid checks. Refreshing the gacha list can also delete cached banner files
 * when the theme ids change.
 */
using System.Diagnostics;
using System.Collections.Generic;

/// <summary>
/// アーティファクトガチャ関連総合データ
/// </summary>
public class ArtifactGachaOverallData 
{
    private Dictionary<int, ArtifactGachaData> m_afGachaDatas;                                   // ガチャデータ
    public Dictionary<int, List<ArtifactGachaGetableData>> m_afGachaGetableDatas;               // 排出リスト
    /// <summary>
    /// Theme ids, in JSON order, from the most recent fetch that differed from the one before; it
    /// starts empty, so the first non-empty fetch always counts as a change.
    /// </summary>
    private List<int> m_lastGetGachaDataThemeIds = new List<int>();                             // 前回取得したガチャテーマID

    /// <summary>
    /// Every collection is created up front so the getters never return null before any JSON
    /// arrives; the capacities only size the initial storage.
    /// </summary>
    public ArtifactGachaOverallData() {
        m_afGachaDatas = new Dictionary<int, ArtifactGachaData>(8);
        m_afGachaGetableDatas = new Dictionary<int, List<ArtifactGachaGetableData>>(4);
        m_afGachaResults = new List<ArtifactGachaResultData>(10);
        m_afGachaHistoryDatas = new List<ArtifactGachaHistoryData>(8);
        m_playedData = new PlayedData();
    }

    /// <summary>
    /// 取得したガチャデータを生成
    /// </summary>
    /// <param name="json"></param>
    public void CreateArtifactGachaDatasByJson(JSONObject json) {
        JSONObject jsonGachaDatas = json.GetJSONObject("gachaData");
        // On a missing or empty gachaData object the method returns before clearing, so the
        // previously loaded gacha list stays in place.
        if (jsonGachaDatas == null || jsonGachaDatas.IsEmpty) {
            UnityEngine.Debug.LogError("CreateArtifactGachaDatasByJson null");
            return;
        }

        m_afGachaDatas.Clear();

        List<int> newGetGachaDataThemeIds = new List<int>();
        // Entries that fail IsValid are skipped, but Order keeps the JSON index, so kept entries
        // can have gaps (if entry 1 is invalid, the kept ones get Order 0 and 2). Two valid
        // entries with the same ThemeId make Dictionary.Add throw.
        for (int i = 0, cnt = jsonGachaDatas.Count; i < cnt; i++) {
            ArtifactGachaData gachaData = new ArtifactGachaData(jsonGachaDatas[i]);
            if (gachaData != null && gachaData.IsValid) {
                gachaData.Order = i;
                m_afGachaDatas.Add(gachaData.ThemeId, gachaData);
                newGetGachaDataThemeIds.Add(gachaData.ThemeId);
            }
        }

        // Compares the new theme id list with the remembered one in order: a different length or
        // any differing position counts as a change, so [3,5] against [5,3] is a change while two
        // empty lists are not.
        if (masterDataManager.Instance.isEnableArtifact(masterDataManager.CTRL_ARTIFACT.GACHA_BANNER_AUTO_DEL)) {
            bool isDiff = false;
            if (m_lastGetGachaDataThemeIds.Count == newGetGachaDataThemeIds.Count) {
                for(int i=0; i< newGetGachaDataThemeIds.Count; i++) {
                    if(m_lastGetGachaDataThemeIds[i] != newGetGachaDataThemeIds[i]) {
                        isDiff = true;
                        break;
                    }
                }
            }
            else {
                isDiff = true;
            }

            if (isDiff) {
                // 基本不要なキャッシュ破棄
                Singleton<BannerManager>.Instance.DeleteBannerFilesEx(1, newGetGachaDataThemeIds);
                m_lastGetGachaDataThemeIds = newGetGachaDataThemeIds;
            }
            else {
            }
        }
    }

    /// <summary>
    /// ガチャテーブルデータを取得
    /// </summary>
    /// <returns></returns>
    public List<ArtifactGachaData> GetArtifactGachaDatas() {
        // Builds a new list on each call, so adding to or removing from it leaves the stored
        // dictionary alone; items come in dictionary enumeration order, while Order holds the
        // server order.
        List<ArtifactGachaData> gachaDatas = new List<ArtifactGachaData>();
        foreach (var data in m_afGachaDatas) {
            gachaDatas.Add(data.Value);
        }
        return gachaDatas;
    }

    /// <summary>
    /// アーティファクトガチャデータ取得
    /// </summary>
    /// <param name="_gachaThemeId"></param>
    /// <returns></returns>
    public ArtifactGachaData GetArtifactGachaData(int _gachaThemeId) {
        // Returns null both for an unknown theme id and for a stored entry whose IsValid is false.
        if (m_afGachaDatas.ContainsKey(_gachaThemeId) && m_afGachaDatas[_gachaThemeId].IsValid) return m_afGachaDatas[_gachaThemeId];
        return null;
    }

    /// <summary>
    /// 取得したガチャ結果リストを生成
    /// </summary>
    /// <param name="json"></param>
    public void CreateArtifactGachaResultDatasByJson(JSONObject json) {
        if (json == null || json.IsEmpty) {
            UnityEngine.Debug.LogError("CreateArtifactGachaGetableDatasByJson json null");
            return;
        }

        // All checks run before m_afGachaResults is cleared, so a bad or empty result array leaves
        // the previous results untouched.
        JSONObject jsonGacha = json.GetJSONObject("result");
        if (jsonGacha == null || jsonGacha.IsEmpty) {
            UnityEngine.Debug.LogError("CreateArtifactGachaGetableDatasByJson jsonGacha null");
            return;
        }
        int cnt = jsonGacha.Count;
        if (cnt <= 0) {
            UnityEngine.Debug.LogError("CreateArtifactGachaGetableDatasByJson cnt=" + cnt);
            return;
        }

        m_afGachaResults.Clear();
        // As with the gacha list, Order is the JSON index even when invalid entries are skipped.
        for (int i = 0; i < cnt; i++) {
            ArtifactGachaResultData resultData = new ArtifactGachaResultData(jsonGacha[i]);
            if (resultData != null && resultData.IsValid) {
                resultData.Order = i;
                m_afGachaResults.Add(resultData);
            }
        }

        // Missing effect or heraldBf fields fall back to 0, which replaces the -1 placeholders
        // from SetPlayedThemeId and lets PlayedData.IsValid pass once the theme id is positive.
        m_playedData.effect = json.GetInt("effect", 0);
        m_playedData.heraldBf = json.GetInt("heraldBf", 0);
    }

    /// <summary>
    /// アーティファクトガチャ結果データリスト取得
    /// </summary>
    /// <returns></returns>
    public List<ArtifactGachaResultData> GetArtifactGachaResultDatas() {
        return m_afGachaResults;
    }

    /// <summary>
    /// プレイしたガチャテーマを設定
    /// </summary>
    /// <param name="_playThemeId"></param>
    public void SetPlayedThemeId(int _playThemeId) {
        // Call before applying the draw result: with effect and heraldBf at -1, PlayedData.IsValid
        // stays false until CreateArtifactGachaResultDatasByJson stores real values.
        m_playedData.gachaPlayedThemeId = _playThemeId;
        m_playedData.effect = -1;// リザルトから演出の設定が上書き使用されるまでは初期値を設定しておく
        m_playedData.heraldBf = -1;
    }

    /// <summary>
    /// 取得したアーティファクトガチャリストを生成
    /// </summary>
    /// <param name="json"></param>
    public void CreateArtifactGachaGetableDatasByJson(JSONObject json) {
        if (json == null || json.IsEmpty) {
            UnityEngine.Debug.LogError("CreateArtifactGachaGetableDatasByJson null");
            return;
        }

        // The dictionary is cleared before the keys are checked, so a rejected key only drops that
        // theme while the other themes still load.
        m_afGachaGetableDatas.Clear();
        foreach (string gachaThemeIdStr in json.keys) {
            int gachaThemeId = 0;
            // Keys must parse as a positive integer; "0", "-2" or "abc" are logged and skipped.
            if (!int.TryParse(gachaThemeIdStr, out gachaThemeId) || gachaThemeId <= 0) {
                UnityEngine.Debug.LogError("irregular gachaThemeId=" + gachaThemeIdStr);
                continue;
            }
            JSONObject afListArray = json[gachaThemeIdStr].GetJSONObject("afList");
            if (afListArray == null || !afListArray.IsArray) {
				UnityEngine.Debug.LogError("irregular afList "+(afListArray!= null ? afListArray.type : JSONObject.Type.NULL));
                continue;
            }

            List<ArtifactGachaGetableData> datas = new List<ArtifactGachaGetableData>();
            int order = 0;
            // Unlike results and history, every afList entry is kept without a validity check, so
            // Order runs 0, 1, 2 over the whole array.
            foreach (JSONObject afListObj in afListArray.list) {
                ArtifactGachaGetableData data = new ArtifactGachaGetableData(afListObj);
                data.Order = order;
                datas.Add(data);

                order++;
            }

            m_afGachaGetableDatas.Add(gachaThemeId, datas);
        }
    }

    /// <summary>
    /// アーティファクトガチャ排出リスト取得
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, List<ArtifactGachaGetableData>> GetArtifactGachaGetableDatas() {
        return m_afGachaGetableDatas;
    }

    /// <summary>
    /// 取得したアーティファクトガチャ履歴リストを生成
    /// </summary>
    /// <param name="json"></param>
    public void CreateArtifactGachaHistoryDatasByJson(JSONObject json) {
        // A null, non-array or list-less input returns before clearing and keeps the old history;
        // a valid empty array clears it and leaves an empty list.
        if (json == null || !json.IsArray || json.list == null) {
            UnityEngine.Debug.LogError("CreateArtifactGachaHistoryDatasByJson null");
            return;
        }

        m_afGachaHistoryDatas.Clear();
        if (json.IsEmpty) {
            return;
        }

        int order = 0;
        // Invalid entries are dropped and order only advances for kept ones, so Order stays
        // contiguous: valid, invalid, valid gives Orders 0 and 1.
        foreach (JSONObject obj in json.list) {
            ArtifactGachaHistoryData data = new ArtifactGachaHistoryData(obj);
            if (!data.IsValid) {
                continue;
            }

            data.Order = order;
            m_afGachaHistoryDatas.Add(data);
            order++;
        }
    }

    /// <summary>
    /// アーティファクトガチャ履歴データリスト取得
    /// </summary>
    /// <returns></returns>
    public List<ArtifactGachaHistoryData> GetArtifactGachaHistoryDatas() {
        return m_afGachaHistoryDatas;
    }

    /// <summary>
    /// Conditional removes calls to this method at compile time unless
    /// DEBUG_ARTIFACT_GACHA_OVERALL_DATA is defined.
    /// </summary>
    [Conditional("DEBUG_ARTIFACT_GACHA_OVERALL_DATA")]
    static void _DebugLog(object message) {
        UnityEngine.Debug.Log("<color=lightblue>" + "[AfGOverallData]" + message + "</color>");
    }

    /// <summary>
    /// These getters return the same list instances that the Create methods clear and refill, so a
    /// caller holding a reference sees later updates.
    /// </summary>
    public List<ArtifactGachaResultData> m_afGachaResults { get; private set; }			// ガチャ結果 
    public List<ArtifactGachaHistoryData> m_afGachaHistoryDatas { get; private set; }      // アーティファクトガチャ履歴リスト
    public PlayedData m_playedData { get; private set; }

    /// <summary>
    /// プレイしたガチャデータクラス
    /// </summary>
    public class PlayedData {
        /// <summary>
        /// effect is stored as a plain int; these names match its non-negative values, while -1
        /// means no result has been applied yet.
        /// </summary>
        public enum EFFECT {
            NORMAL = 0,
            SUPER = 1,
            GOOD = 2, // スーパーとノーマルの間
        }

        /// <summary>
        /// heraldBf is a bit set of these flags, so several can be on at once; for example 5 is
        /// BORG and CROSS2.
        /// </summary>
        [System.Flags]
        public enum HERALD_BF {
            BORG = 0x01,
            CROSS1 = 0x02,
            CROSS2 = 0x04,
        }

        public PlayedData() { }

        public int gachaPlayedThemeId { get; set; }
        public int effect { get; set; }
        public int heraldBf { get; set; }

        /// <summary>
        /// All three values must be set: a positive theme id and non-negative effect and heraldBf,
        /// which rules out the -1 placeholders.
        /// </summary>
        public bool IsValid() {
            return effect >= 0 && gachaPlayedThemeId > 0 && heraldBf >= 0;
        }

        public bool IsEnableHerald(HERALD_BF _heraBf) {
            // Every bit of the argument must be set: with heraldBf 5, BORG gives 5&1=1 and true,
            // CROSS1 gives 5&2=0 and false, and BORG|CROSS1 gives 5&3=1, not 3, so false.
            return (heraldBf & (int)_heraBf) == (int)_heraBf;
        }
    }
}
