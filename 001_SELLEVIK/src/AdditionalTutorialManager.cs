/*
 * Records which additional tutorials have been shown as bits in one long value, kept in step with
 * PlayerPrefs and sent to the server. Each TUTORIAL_STEP is a distinct power of two. Saving first
 * merges whatever PlayerPrefs holds into memory, then ORs in the new step and writes the result
 * back. A flag set through these methods therefore stays set across restarts and server loads.
 */
using UnityEngine;

public sealed class AdditionalTutorialManager : MonoBehaviour
{

    #region ---Define---
    public enum TUTORIAL_STEP
    {
        SYSTEM_RESERVED = 1,                   // =2^0 値として回避しています。
        EditDeck5 = 2,                         // 儀仗兵D獲得時一回だけの拠点基地
        GiantGacha = 4,                        // 儀仗G武器ガチャの説明   HintEnd
        GiantGacha2 = 8,                       // アクセサリーの説明   HintEnd
        EditDeck6 = 16,                        // 儀仗武器が開放された時の説明

        QuestDropWidgetHint = 32,              // クエストドロップ画面にWidgetを足したので、以前と大幅に違うので、説明。

        ChampionshipFirstTutorial = 64,        // セクレタリーからのコメント
        ChampionshipHint = 128,                // 最初の２チームの説明。

        ArenaNPCBattle = 256,                  // NPC戦BATTLE START説明
        ArenaExchange = 512,                   // 商品交換ボタンを押した時の説明。

        TransSkillTutorial = 1024,            // 「トランススキルを上に引っ張って使う説明」BATTLE START説明

        // 地下迷宮
        UndergroundOpen = 2048,               // 戦場Barにて地下迷宮が解放された直後のチュートリアル
        UndergroundFirst = 4096,              // 最初の地下迷宮説明
        UndergroundFirstClear = 8192,         // 最初の地下迷宮をクリアした時の森長さんの説明
        UndergroundSecond = 16384,            // 一回ボロ負けした時の説明
        UndergroundHelpDisp = 32768,          // Help画面の説明

    };

    #endregion ---Define---
    #region ---Value---
    static private AdditionalTutorialManager instance;

    /// <summary>
    /// Starts at 0 in each new instance until PlayerPrefs bits are merged in or a server value is
    /// loaded.
    /// </summary>
    long AdditionalTutorialStep;
    #endregion ---Value---

    #region ---Instance---
    public static AdditionalTutorialManager Instance
    {
        get
        {
            if (instance == null)
            {
                CreateNewInstance();
            }
            return instance;
        }
    }
    #endregion ---Instance---

    #region ---Method---

    // 使われているか判定する
    public bool IsFlgOn(TUTORIAL_STEP step)
    {
        // Tests a single bit. For example, with a stored value of 34 (2 | 32),
        // IsFlgOn(QuestDropWidgetHint) is true and IsFlgOn(GiantGacha), which is 4, is false.
        return (AdditionalTutorialStep & (int)step) != 0;

    }
    /// <summary>
    /// 外部から呼び出すメソッド。サーバに追加チュートリアル表示フラグを送信する。
    /// </summary>
    public void SaveAndRequestTutorialStep(TUTORIAL_STEP step)
    {
        // 保存する。
        SaveAdditionalTutorialStep(step);
        
        APIAccessParameter parameter = new APIAccessParameter();
        // Saving happens first, so the request carries the whole merged bit set including the new
        // step, not just that step.
        parameter.m_nAdditionalTutorialStep = (ulong)AdditionalTutorialStep;
        APIAgent.Instance.Access(APIAccessId.ID.ADDITIONAL_TUTORIAL_SET_STEP,
                                 this, null, null, parameter, false);

    }
    
    /// <summary>
    /// The server value becomes the base, then SaveAdditionalTutorialStep merges in the PlayerPrefs
    /// bits. The result is the union of server and local flags; for example, server 6 and local 32
    /// give 38.
    /// </summary>
    public void LoadAdditionalTutorialStepFromServer(long step)
    {
        AdditionalTutorialStep = step;

        SaveAdditionalTutorialStep((TUTORIAL_STEP)step);
    }


    void LoadAdditionalTutorialStep()
    {
        long tempAdditionalTutorialStep = 0;
        // A missing key makes GetString return an empty string, which long.Parse rejects; the
        // empty catch leaves the value at 0.
        try
        {
            tempAdditionalTutorialStep = long.Parse(PlayerPrefs.GetString("AdditionalTutorialStep"));
        }
        catch
        {
        }

        // Zero means nothing usable was stored, so the in-memory value is written out instead of
        // being merged.
        if (tempAdditionalTutorialStep == 0)
        {
            // 更新できなかったら、保存する。
            PlayerPrefs.SetString("AdditionalTutorialStep", AdditionalTutorialStep.ToString());
            PlayerPrefs.Save();
        }
        else
        {
            // 起動中に追加された場合は加えていく
            AdditionalTutorialStep |= tempAdditionalTutorialStep;
        }
    }

    // TUTORIAL_STEP Step を AdditionalTutorialStep に加えた値で保存
    public void SaveAdditionalTutorialStep(TUTORIAL_STEP Step)
    {
        // ディスクから読み込んでおいて、足りなかったら
        LoadAdditionalTutorialStep();

        // For example, a current value of 2 ORed with ArenaExchange (512) gives 514.
        AdditionalTutorialStep |= (uint)Step;

        PlayerPrefs.SetString("AdditionalTutorialStep", AdditionalTutorialStep.ToString());
        // Flushes to disk right away instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    #endregion ---Method---
    #region ---System---

    void Awake()
    {
        // Any later-awakened instance replaces the stored one; no duplicate check is made here.
        instance = this;
    }
    private static void CreateNewInstance()
    {
        var obj = new GameObject("SINGLETON::AdditionalTutorialManager");
        instance = obj.AddComponent<AdditionalTutorialManager>();
    }
    #endregion ---System---
}
