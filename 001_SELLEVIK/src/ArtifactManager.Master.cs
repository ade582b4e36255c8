using System.Diagnostics;


/// <summary>
/// アーティファクトマスターデータクラス
/// </summary>
/// <see cref="ArtifactTable.ArtifactData"/>
public class ArtifactMasterCache {

    /// <summary>
    /// Members after NONE number on from 1. Inserting or reordering entries shifts every later
    /// value that AfType is compared against.
    /// </summary>
    public enum AF_TYPE {
        NONE = 0,
        STATUS_UP, // ステータスアップ
        MULTI_ATTRIBUTE_STATUS_UP, // マルチ属性ステータスアップ
        PIECE_GUARD,
        CORE_BREAKER, // コア除去
        WEAK_ATTRIBUTE_RESIST, // 弱点軽減
        ARENA_FIRST_PROBABILITY_UP,
        ARENA_LATER_PROBABILITY_UP,
        ARENA_SAME_COMBO_FIRST, // 同じコンボを最初に出現させる確率アップ
        MONSTER_EXP_UP, // モンスター経験値アップ
        MATERIAL_DROP_UP,
        MONSTER_DROP_UP, // モンスタードロップ率アップ
        MONSTER_CHUNK_DROP_UP,
        EVENT_POINT_UP, // イベントポイントアップ
        AWAKEN_UP,
        ROCK_REDUCE,
        PIECE_CALL,
        PIECE_ANTI_CALL_3_ATTRIBUTE,
        PIECE_ANTI_CALL_2_ATTRIBUTE,
        TIME_EXTENSION,
        ABILITY_WEAK_INVALID, // 弱点ダメージ無効
    }

    /// <summary>
    /// Compared against the integer AfCategory, so the member order fixes the numeric values.
    /// </summary>
    public enum AF_CATEGORY {
        NONE = 0,
        STATUS_UP, // ステータスアップ
        PIECE_RESIST,
        CORE,
        ARENA,
        QUEST_SUPPORT,
    }

    /// <summary>
    /// アーティファクトIDを取得
    /// </summary>
    public int AfId { get { return m_refAfData.ArtifactId; } }

    /// <summary>
    /// アーティファクト名前文字列を取得
    /// </summary>
    public string Name { get { return m_refAfData.ArtifactName; } }

    /// <summary>
    /// アーティファクト解説文を取得
    /// </summary>
    public string Description { get { return m_refAfData.ArtifactDescription; } }

    /// <summary>
    /// アーティファクト解説文(簡易)を取得
    /// </summary>
    public string SimpleDescription { get { return m_refAfData.ArtifactSimpleDescription; } }

    /// <summary>
    /// アーティファクトカテゴリー(効果適用部分)を取得
    /// </summary>
    public int AfCategory { get { return m_refAfData.ArtifactCategory; } }

    /// <summary>
    /// アーティファクトタイプを取得
    /// </summary>
    public int AfType { get { return m_refAfData.Type; } }

    /// <summary>
    /// レアリティを取得
    /// </summary>
    public int Rarity { get { return m_refAfData.Rarity; } }

    /// <summary>
    /// 属性を取得
    /// </summary>
    public int Attribute { get { return m_refAfData.Attribute; } }

    /// <summary>
    /// 種族
    /// </summary>
    public int Tribe { get { return m_refAfData.Tribe; } }

    /// <summary>
    /// コンディションタイプを取得
    /// </summary>
    public int ConditionType { get { return m_refAfData.ConditionType; } }

    /// <summary>
    /// アリーナ限定かを取得
    /// </summary>
    public bool ArenaOnly { get { return m_refAfData.ArenaOnly > 0; } }

    /// <summary>
    /// 効果統一数値(1)を取得
    /// </summary>
    public int EffectValueMin { get { return m_refAfData.EffectValueMin; } }


    /// <summary>
    /// 効果統一数値(2)を取得
    /// </summary>
    public int EffectValueMax { get { return m_refAfData.EffectValueMax; } }

    /// <summary>
    /// 補正値効果を取得
    /// </summary>
    public int OptionValue { get { return m_refAfData.OptionValue; } }

    /// <summary>
    /// アーティファクト最大レベルを取得
    /// </summary>
    public int MaxLevel { get { return m_refAfData.MaxLevel; } }

    /// <summary>
    /// エクスペリエンスタイプを取得
    /// </summary>
    public int ExpType { get { return m_refAfData.ArtifactExperienceType; } }

    /// <summary>
    /// Keeps a reference to the table row rather than a copy, so every property reads the row's
    /// current values.
    /// </summary>
    private ArtifactTable.ArtifactData m_refAfData;

    // コンストラクタ
    private ArtifactMasterCache() { }

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static ArtifactMasterCache makeInstance(ArtifactTable.ArtifactData data) {
        // Creation goes only through here so each instance is tied to a table row. A null row
        // makes every property throw on access.
        return new ArtifactMasterCache() {
            m_refAfData = data,
        };
    }

    [Conditional("DEBUG_AF_MASTER_CACHE")]
    static void _DebugLog(object message) {
        UnityEngine.Debug.Log("<color=lightblue>" + "[AfMasterCache]" + message + "</color>");
    }
}
