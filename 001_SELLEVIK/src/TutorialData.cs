/*
 * Holds the player's tutorial state: an overall STATUS, a numeric step, a gacha theme id, and one
 * progress flag per sub-tutorial. Step values follow the high/low 16-bit split described on
 * SubStep, and each SubStep member adds one distinct low bit to SUB_TUTORIAL_MASK. Every member is
 * plain get/set storage. Nothing here ties the flags to Step or Status, so callers keep them
 * consistent.
 */
using System;

/// <summary>
/// チュートリアルのステータス。
/// </summary>
public class TutorialData
{
    /// <summary>
    /// Sets bit 16, a 1 in the upper half; the low half carries a sub-step bit. For example, Soul
    /// is 0x10000 + 0x40 = 0x10040.
    /// </summary>
    private const int SUB_TUTORIAL_MASK = 0x00010000; // 65536
    #region Enum
    /// <summary>
    /// ステータス。
    /// </summary>
    public enum STATUS
    {
        /// <summary>
        /// 未定義。
        /// </summary>
        NONE = -1,

        /// <summary>
        /// チュートリアル中。
        /// </summary>
        NOT_FINISH = 0,

        /// <summary>
        /// チュートリアル完了。
        /// </summary>
        FINISH = 1,
    }

    // stepは0xRRRRCCCCのように
    // 上16ビットで大まかなステップを表し、
    // 下16ビットでサブステップを表す。
    public enum SubStep
    {
        /// <summary>
        /// The sixteen members use each of the sixteen low bits exactly once, 0x0001 through
        /// 0x8000, so no two share a value. A further single-bit member would spill into the upper
        /// half.
        /// </summary>
        Nickname    = SUB_TUTORIAL_MASK + 0x0001,
        Multiplayer = SUB_TUTORIAL_MASK + 0x0002,
        Evolution   = SUB_TUTORIAL_MASK + 0x0004,
        Unlockability   = SUB_TUTORIAL_MASK + 0x0008,
        Fusion      = SUB_TUTORIAL_MASK + 0x0010,
        Party       = SUB_TUTORIAL_MASK + 0x0020,
        Soul        = SUB_TUTORIAL_MASK + 0x0040,
        Fountain    = SUB_TUTORIAL_MASK + 0x0080,
        EvolutionPiece    = SUB_TUTORIAL_MASK + 0x0100,
        SoulPiece   = SUB_TUTORIAL_MASK + 0x0200,
        DailyEvent   = SUB_TUTORIAL_MASK + 0x0400,
        MyMonsterMission = SUB_TUTORIAL_MASK + 0x0800,
        MyMonsterMission2 = SUB_TUTORIAL_MASK + 0x1000,
        PVPTutorialWebView = SUB_TUTORIAL_MASK + 0x2000,
		MultiAdventKick = SUB_TUTORIAL_MASK + 0x4000,
        SecondGacha = SUB_TUTORIAL_MASK + 0x8000,
    }
    #endregion // Enum


    #region Fields
    private STATUS status;
    private int step;
    private int gachaThemeId;
    #endregion // Fields


    #region Constructors
    /// <summary>
    /// 構築子。
    /// </summary>
    public TutorialData()
    {
        // Starting at NONE means IsTutorial stays false until the status is explicitly set to
        // NOT_FINISH.
        status = STATUS.NONE;
        step = 0;
        gachaThemeId = 0;
    }
    #endregion // Constructor


    #region Properties
    /// <summary>
    /// ステータス。
    /// </summary>
    public STATUS Status
    {
        get { return status; }
        set { status = value; }
    }

    /// <summary>
    /// チュートリアル中か。
    /// </summary>
    public bool IsTutorial
    {
        // NONE and FINISH both yield false here.
        get { return status == STATUS.NOT_FINISH; }
    }

    /// <summary>
    /// ステップ。
    /// </summary>
    public int Step
    {
        get { return step; }
        set { step = value; }
    }

    /// <summary>
    /// ガチャテーマID。
    /// </summary>
    public int GachaThemeId
    {
        get { return gachaThemeId; }
        set { gachaThemeId = value; }
    }

    /// <summary>
    /// チュートリアルガチャ中か。
    /// </summary>
    public bool IsTutorialGacha
    {
        // Constant false; it reads neither status, step nor gachaThemeId.
        get { return false; }
    }

    /// <summary>
    /// ニックネームの進捗。
    /// </summary>
    public bool nickname { get; set; }

    /// <summary>
    /// マルチバトルの進捗。
    /// </summary>
    public bool multiplay { get; set; }

    /// <summary>
    /// 進化チュートリアルの進捗。
    /// </summary>
    public bool evolution { get; set; }

    /// <summary>
    /// 限界突破チュートリアルの進捗。
    /// </summary>
    public bool unlockability { get; set; }

    /// <summary>
    /// 合成チュートリアルの進捗。
    /// </summary>
    public bool fusion { get; set; }

    /// <summary>
    /// パーティ編成チュートリアルの進捗。
    /// </summary>
    public bool party { get; set; }

    /// <summary>
    /// ソウル強化チュートリアルの進捗。
    /// </summary>
    public bool soul { get; set; }

    /// <summary>
    /// 泉チュートリアルの進捗。
    /// </summary>
    public bool fountain { get; set; }

    /// <summary>
    /// 進化の欠片チュートリアルの進捗
    /// </summary>
    public bool evolutionPiece { get; set; }

    /// <summary>
    /// ソウルの欠片チュートリアルの進捗
    /// </summary>
    public bool soulPiece { get; set; }

    /// <summary>
    /// Same kind of plain get/set progress flag as those above, false by default.
    /// </summary>
    public bool dailyEvent { get; set; }

    public bool myMonsterMission { get; set; }

    public bool myMonsterMission2 { get; set; }

    //8-11 PvPブラウザゲーム挿入
    public bool PVPTutoWebView { get; set; }
    //チュートリアル第2召喚の追加
    public bool secondGacha { get; set; }

    /// <summary>
	/// マルチバトル（倍率ゲーム）で挨拶チュートリアル済みフラグ.
	/// </summary>
	public bool multiAdventKick { get; set; }
    #endregion // Properties



    #region Methods
    /// <summary>
    /// ログ出力（Debug用）。
    /// </summary>
    public void DumpLog()
    {
    }
    #endregion // Methods
}
