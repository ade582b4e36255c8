using UnityEngine;

/// <summary>
/// 武器/アクションスキルマスターデータキャッシュクラス
/// WeaponActionSkillTable 内包
/// </summary>
public class WeaponActionSkillMasterCache
{
    /// <summary>
    /// 効果タイプ
    /// </summary>
    public enum WP_SKILL_TYPE
    {
        /// <summary>
        /// Values follow declaration order from 1, so inserting a member shifts every later number
        /// that the master data stores in ProcType.
        /// </summary>
        NONE = 0,

        PIECE_ERASE_DROP,
        PIECE_FREEZE,
        UNIT_QUICK_SKILL,
        BOARD_HEAL_EREA,
        PIECE_DARKNESS,
        CREATE_ANTI_PIECE_CORE,
        PIECE_CHARGE_TARGET_ATTRIBUTE,
        PIECE_ERASER,
        PIECE_CORE_ERASER,
        PIECE_CORE_ROCK_ERASER,
        PIECE_CONDITION_WHIRLWIND,
    }

    /// <summary>
    /// 追加タイプ
    /// </summary>
    public enum WP_SKILL_ADD_TYPE
    {
        /// <summary>
        /// Bit flags: AddType may combine several values with bitwise OR.
        /// </summary>
        NONE = 0,
        SLASH = 1 << 0,    // 斬撃攻撃のみ
    }

    /// <summary>
    /// コンディション
    /// </summary>
    public enum WP_SKILL_CONDITION_TYPE
    {
        /// <summary>
        /// Bit flags: ConditionType may combine several values with bitwise OR.
        /// </summary>
        NONE = 0,
        COMBO_NUM = 1 << 0,    // コンボ数
    }


    private static string s_infinityStr;


    /// <summary>キャッシュするマスターデータ</summary>
    private WeaponActionSkillTable.WeaponActionSkillData m_refWpnSkillData = null;
    
    
    // Private constructor.
    private WeaponActionSkillMasterCache() {}
    
    
    /// <summary> 武器/アクションスキルID </summary>
    public int WpnSkillId { get { return m_refWpnSkillData.WeaponActionSkillId; } }
    /// <summary> 武器/アクションスキル説明 </summary>
    public string Description { get { return m_refWpnSkillData.Description; } }
    /// <summary> スキル属性 </summary>
    public int SkillAttribute { get { return m_refWpnSkillData.SkillAttribute; } }
    /// <summary> 横サイズ </summary>
    public int Width { get { return m_refWpnSkillData.Width; } }
    /// <summary> 縦サイズ </summary>
    public int Height { get { return m_refWpnSkillData.Height; } }
    /// <summary> 盤面指定パラメーター </summary>
    public string PuzzleParam { get { return m_refWpnSkillData.PuzzleParam; } }
    /// <summary> 発動条件 </summary>
    public int ConditionType { get { return m_refWpnSkillData.ConditionType; } }
    /// <summary> 発動条件の値 </summary>
    public int ConditionValue { get { return m_refWpnSkillData.ConditionValue; } }
    /// <summary> 発動処理 </summary>
    public int ProcType { get { return m_refWpnSkillData.ProcType; } }
    /// <summary> 持続ターン数 </summary>
    public int Turn { get { return m_refWpnSkillData.Turn; } }
    /// <summary> 発生率 </summary>
    public int Rate { get { return m_refWpnSkillData.Rate; } }
    /// <summary> 対象タイプ </summary>
    public int TargetType { get { return m_refWpnSkillData.TargetType; } }
    /// <summary> 対象属性 </summary>
    public int TargetAttribute { get { return m_refWpnSkillData.TargetAttribute; } }
    /// <summary> 対象部族 </summary>
    public int TargetTribe { get { return m_refWpnSkillData.TargetTribe; } }
    /// <summary> 効果値 </summary>
    public int Value { get { return m_refWpnSkillData.Value; } }
    /// <summary> 効果値（アリーナ用） </summary>
    public int ArenaValue { get { return m_refWpnSkillData.ArenaValue; } }
    /// <summary> オプション対象タイプ </summary>
    public int OptionTargetType { get { return m_refWpnSkillData.OptionTargetType; } }
    /// <summary> オプション対象属性 </summary>
    public int OptionTargetAttribute { get { return m_refWpnSkillData.OptionTargetAttribute; } }
    /// <summary> オプション対象部族 </summary>
    public int OptionTargetTribe { get { return m_refWpnSkillData.OptionTargetTribe; } }
    /// <summary> オプション効果値 </summary>
    public int OptionValue { get { return m_refWpnSkillData.OptionValue; } }
    /// <summary> オプション効果値（アリーナ用） </summary>
    public int ArenaOptionValue { get { return m_refWpnSkillData.ArenaOptionValue; } }
    /// <summary> 追加タイプ </summary>
    public int AddType { get { return m_refWpnSkillData.AddType; } }
    /// <summary> 追加タイプポイント </summary>
    public int AddPoint { get { return m_refWpnSkillData.AddPoint; } }
    /// <summary> 追加タイプポイント </summary>
    public int ArenaAddPoint { get { return m_refWpnSkillData.ArenaAddPoint; } }
    /// <summary> 回数制限 </summary>
    public int LimitNum { get { return m_refWpnSkillData.LimitNum; } }
    /// <summary> チャージターン数 </summary>
    public int ChargeTurn { get { return m_refWpnSkillData.ChargeTurn; } }
    /// <summary> 高速攻撃フラグ </summary>
    public int FastAttackFlag { get { return m_refWpnSkillData.FastAttackFlag; } }
    /// <summary> アイコンタイプ </summary>
    public int IconType { get { return m_refWpnSkillData.IconType; } }
    /// <summary> アイコン色 </summary>
    public int IconColor { get { return m_refWpnSkillData.IconColor; } }
    /// <summary> アニメーションID </summary>
    public int AnimationId { get { return m_refWpnSkillData.AnimationId; } }
    /// <summary>
    /// 武器スキル回数(取得時点)の表示文字
    /// </summary>
    public static string LimitNumString(int _limitNum)
    {
        // A limit of 0 means the skill has no use limit, so the localized infinity text is shown
        // instead of the number.
        if (0 == _limitNum)
        {
            // The localized text is fetched once and kept in a static field; an empty lookup
            // result is retried on the next call rather than cached.
            if (string.IsNullOrEmpty(s_infinityStr))
            {
                s_infinityStr = UIManager.LocalizeKey("DISP_INFINITY", null);
            }

            return s_infinityStr;
        }
        return _limitNum.ToString();
    }

    /// <summary>
    /// 武器スキル回数(バトル中)の表示文字
    /// </summary>
    public string LimitNumStringForBattle(int _nowLimitNum)
    {
        // When the master limit is 0 the skill is unlimited, so the in-battle count goes through
        // the same 0-means-infinity rule; otherwise the remaining count is printed as a plain
        // number even when it reaches 0.
        if (0 == LimitNum)
        {
            return LimitNumString(_nowLimitNum);
        }

        return _nowLimitNum.ToString();
    }
    #region インスタンス化

    /// <summary>
    /// インスタンスを生成
    /// </summary>
    public static WeaponActionSkillMasterCache makeInstance(WeaponActionSkillTable.WeaponActionSkillData data)
    {
        // Every getter reads through the wrapped row, so passing null here makes each property
        // access throw later rather than here.
        var instance = new WeaponActionSkillMasterCache();

        instance.m_refWpnSkillData = data;

        return instance;
    }

    #endregion インスタンス化


    #region デバッグ

    [System.Diagnostics.Conditional("DEBUG_WPN_ACTION_SKILL_MASTER_CACHE")]
    private static void _DebugLog(object message)
    {
        Debug.Log("<color=#e6add8ff>[WpnSkillMasterCache] " + message + "</color>");
    }

    #endregion デバッグ
}
