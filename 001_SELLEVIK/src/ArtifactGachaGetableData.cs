/*
 * Parses one entry of the obtainable-artifact list in the gacha detail from JSON and resolves its
 * ribbon label once, at construction. The ribbon type decides whether RibbonVal is a suffix for a
 * localization key or the message text itself. IsValid is false when the JSON was null or had no
 * positive afId.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;


	/** 
 * ガチャディテールのArtifactGachaGetableProbabilityListのList部分の
 * データに使う
 */
public class ArtifactGachaGetableData {

    public enum RIBBON_TYPE
    {
        NONE = 0,
        NORMAL_MSG_REF = 1,
        NORMAL_DIRECT_MSG = 2,
    }

	private ArtifactGachaGetableData() {
	}
	public ArtifactGachaGetableData(JSONObject json) {

        // This returns before SetRibbonMessage runs, so RibbonMsg stays null for a null JSON.
        if (json == null) {
            this.ArtifactId = 0;
            return;
        }

        this.ArtifactId = json.GetInt("afId", 0);
        this.RibbonType = json.GetInt("ribType", 0);
        this.RibbonVal = json.GetString("ribVal", string.Empty);

        SetRibbonMessage();
	}

	public int ArtifactId { get; private set; }
    public int RibbonType { get; private set; }
    public string RibbonVal { get; private set; }
    public string RibbonMsg { get; private set; } // 上記を元に出力されるメッセージ

    public int Order { get; set; }

	// 受け取ったJSONから生成できたかどうかのチェックに使う
	public bool IsValid {
		get {
            return ArtifactId > 0;
        }
	}

    /// <summary>
    /// Runs only from the constructor, after RibbonType and RibbonVal are set. For NONE or an
    /// unknown type, RibbonMsg stays null.
    /// </summary>
    private void SetRibbonMessage()
    {
        switch (this.RibbonType)
        {
            case (int)RIBBON_TYPE.NONE:
                break;
            case (int)RIBBON_TYPE.NORMAL_MSG_REF:
                // RibbonVal is appended unchanged; for example, "3" gives the key
                // ARTIFACT_CAMPAIGN_PICKUP_RIBBON_3.
                string refKey = "ARTIFACT_CAMPAIGN_PICKUP_RIBBON_" + RibbonVal;
                RibbonMsg = UIManager.LocalizeKey(refKey, " "); // 設定がなかった場合は" "
                break;
            case (int)RIBBON_TYPE.NORMAL_DIRECT_MSG:
                RibbonMsg = RibbonVal;
                break;
            default:
                Debug.LogError("unsupport RibbonType=" + RibbonType);
                break;
        }
    }
    #region Debug Log

    [Conditional("DEBUG_ARTIFACT_GACHA_GETABLE_DATA")]
    private static void _DebugLog(object message)
    {
        Debug.Log("<color=lightblue>[AfGachaGetable]" + message + "</color>");
    }

    #endregion

}
