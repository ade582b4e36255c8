/*
 * Unlocks platform achievements when particular stages are cleared, and opens the achievement
 * list, through a component reached as a lazily created singleton. StageClear rejects non-positive
 * stage IDs and requires a signed-in player via CloudDataManager. It then maps the stage ID to an
 * achievement ID and passes that to the game service with success and failure callbacks. Because
 * the failure callback gets only an error code, StageClear first stores the ID in
 * m_lastAchievementId so the failure log can name it.
 */
using UnityEngine;

public sealed class AchievementManager : MonoBehaviour
{
    #region --- Define ---

    #region --- Achievement IDs ---
    //ステージクリア(みらくるステージ 火1）
    private const string AID_STAGE_CLEAR_40_FIRE = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_40_FIRE";

    //ステージクリア(みらくるステージ 水1）
    private const string AID_STAGE_CLEAR_40_WATER = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_40_WATER";

    //ステージクリア(みらくるステージ 木1）
    private const string AID_STAGE_CLEAR_40_WOOD = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_40_WOOD";

    //ステージクリア(みらくるステージ 光1）
    private const string AID_STAGE_CLEAR_40_SHINE = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_40_SHINE";

    //ステージクリア(みらくるステージ 闇1）
    private const string AID_STAGE_CLEAR_40_DARK = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_40_DARK";

    //ステージクリア(EX 火1）
    private const string AID_STAGE_CLEAR_MIRAGE_FIRE = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_MIRAGE_FIRE";

    //ステージクリア(EX 水1）
    private const string AID_STAGE_CLEAR_MIRAGE_WATER = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_MIRAGE_WATER";

    //ステージクリア(EX 木1）
    private const string AID_STAGE_CLEAR_MIRAGE_WOOD = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_MIRAGE_WOOD";

    //ステージクリア(EX 光1）
    private const string AID_STAGE_CLEAR_MIRAGE_SHINE = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_MIRAGE_SHINE";

    //ステージクリア(EX 闇1）
    private const string AID_STAGE_CLEAR_MIRAGE_DARK = "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_MIRAGE_DARK";
    #endregion //--- Achievement IDs ---

    #endregion //--- Define ---
    #region ---Valiable---
    /// <summary>
    /// Set just before each unlock request so cbUnlockFail, which receives only an error code, can
    /// report which achievement failed; it holds the ID of the most recent request.
    /// </summary>
    private string m_lastAchievementId = null;
    #endregion ---Valiable---
    #region ---Instance---

    #region ---Singleton---
    private static AchievementManager instance;
    /// <summary>
    /// Both Awake and CreateNewInstance assign the backing field, so the AchievementManager that
    /// awoke most recently is the one returned.
    /// </summary>
    public static AchievementManager Instance
    {
        get
        {
            // なければ生成する;
            if (instance == null)
            {
                // AddComponent runs Awake on the new component at once, so instance is already
                // assigned when CreateNewInstance assigns it again.
                CreateNewInstance();
            }

            return instance;
        }
    }

    #endregion

    #endregion ---Instance---
    #region ---Method---

    void Awake()
    {
        instance = this;
    }

    private static void CreateNewInstance()
    {
        var obj = new GameObject("SINGLETON::AchievementManager");
        instance = obj.AddComponent<AchievementManager>();
    }

    //ステージをクリアした
    public void StageClear(int stageId)
    {
        // Zero and negative stage IDs return here, before any sign-in check or service call.
        if (0 >= stageId)
        {
            return;
        }

        //未認証ならここで終了
        if (!Singleton<CloudDataManager>.Instance.IsSignedIn())
        {
            // A clear made while signed out is dropped: nothing is stored to retry later.
            return;
        }

        //アチーブメントを達成するクエストか？
        var aid = string.Empty;
        // Only ten stage IDs earn achievements: 211 to 215 map to the EX achievements, and 410,
        // 420, 430, 440 and 450 map to the miracle-stage ones. For example, stageId 430 selects
        // AID_STAGE_CLEAR_40_WOOD, while 216 or 400 fall to default and leave aid empty.
        switch (stageId)
        {
            //ステージクリア(EX 火1）
            case 211:
                aid = AID_STAGE_CLEAR_MIRAGE_FIRE; break;

            //ステージクリア(EX 水1）
            case 212:
                aid = AID_STAGE_CLEAR_MIRAGE_WATER; break;

            //ステージクリア(EX 木1）
            case 213:
                aid = AID_STAGE_CLEAR_MIRAGE_WOOD; break;

            //ステージクリア(EX 光1）
            case 214:
                aid = AID_STAGE_CLEAR_MIRAGE_SHINE; break;

            //ステージクリア(EX 闇1）
            case 215:
                aid = AID_STAGE_CLEAR_MIRAGE_DARK; break;

            //ステージクリア(みらくるステージ 火1）
            case 410:
                aid = AID_STAGE_CLEAR_40_FIRE; break;

            //ステージクリア(みらくるステージ 水1）
            case 420:
                aid = AID_STAGE_CLEAR_40_WATER; break;

            //ステージクリア(みらくるステージ 木1）
            case 430:
                aid = AID_STAGE_CLEAR_40_WOOD; break;

            //ステージクリア(みらくるステージ 光1）
            case 440:
                aid = AID_STAGE_CLEAR_40_SHINE; break;

            //ステージクリア(みらくるステージ 闇1）
            case 450:
                aid = AID_STAGE_CLEAR_40_DARK; break;

            default:
                break;
        }

        // An empty aid means the stage has no achievement, so no service call is made.
        if (!string.IsNullOrEmpty(aid))
        {
            this.m_lastAchievementId = aid;
            var npGameService = NpSingleton<Valvador.GameService.NpGameService>.Instance;
            npGameService.UnlockAchievements(aid, cbUnlockSuccess, cbUnlockFail);
        }
    }

    private void cbUnlockSuccess()
    {
    }
    private void cbUnlockFail(string errCode)
    {
        // The failure is logged only when the master data enables the achievement-send-error
        // report flag; otherwise it passes without output.
        if (masterDataManager.Instance.isEnableFastConfReport(masterDataManager.FC_SB_REPORT_BF.ACHIEVE_SEND_ERROR)) {
            var errMsg = "ACHIEVE_UNLOCK errCode:" + errCode + " aId:" + m_lastAchievementId;
            Debug.LogError(errMsg);
        }
    }
    /// <summary>アチーブメント一覧の表示</summary>
    public void ShowAchievementUI()
    {
        // Opens the game service's own achievement list; unlike StageClear, this makes no sign-in
        // check first.
        var npGameService = NpSingleton<Valvador.GameService.NpGameService>.Instance;
        npGameService.ShowAchievements();
    }
    #endregion ---Method---
    #region debug
    /// <summary> アチーブメントデバッグログ </summary>
    [System.Diagnostics.Conditional("DEBUG_ACHIEVEMENT")]
    private void _DebugLogACHIEVEMENT(object message)
    {
        // Because of the Conditional attribute, calls to this method, including the evaluation of
        // their arguments, are compiled out unless DEBUG_ACHIEVEMENT is defined.
        Debug.Log("<color=orange>ACHIEVEMENT " + message + "</color>");
    }
    #endregion //--- debug
}
