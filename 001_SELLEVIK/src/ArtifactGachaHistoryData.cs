/*
 * Parses one gacha history row from JSON laid out as two positional arrays. "base" holds the
 * artifact id, and "strs" holds the gacha name and the confirm time as text. Any shape mismatch
 * logs an error and leaves artifactId at 0, so IsValid is false.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;


	/** 
 * ガチャディテールのArtifactGachaHistoryListのList部分の
 * データに使う
 */
public class ArtifactGachaHistoryData {

    private enum IDX_BASE {
        AF_ID = 0,
		MAX = 1,
	}

    private enum IDX_STRS {
        GACHA_NAME = 0, // 引当時のガチャ名
        UNIXTIME = 1,   // 確定時期
        MAX = 2,
    }

    public ArtifactGachaHistoryData() {
	}
    
	public ArtifactGachaHistoryData(JSONObject json) {

        // Defaults are set first so that every early return leaves a consistent empty row.
        artifactId = 0;
        gachaThemeName = string.Empty;
        createUnixTime = string.Empty;

        // json is dereferenced here, so unlike the other artifact data constructors, a null JSON
        // throws.
        if (json.IsEmpty) {
            return;
        }

        int[] bases = json.GetIntArray("base");
        string[] strs = json.GetStringArray("strs");

        // Each array must have exactly its MAX length; for example, a base of two ints is
        // rejected.
        if (bases.Length != (int)IDX_BASE.MAX) {
            Debug.LogError("irregular format base " + bases.Length);
            return;
        }

        this.artifactId = bases[(int)IDX_BASE.AF_ID];

        if (strs.Length != (int)IDX_STRS.MAX) {
            // The id already read is cleared so that a half-parsed row still counts as invalid.
            this.artifactId = 0;
            Debug.LogError("irregular format strs " + strs.Length);
            return;
        }

        this.gachaThemeName = strs[(int)IDX_STRS.GACHA_NAME];
        this.createUnixTime = strs[(int)IDX_STRS.UNIXTIME];

	}

    public int artifactId { get; private set; }
    public string gachaThemeName { get; private set; }
    public string createUnixTime { get; private set; }

    // 表示順
    public int Order { get; set; }

    // 受け取ったJSONから生成できたかどうかのチェックに使う
	public bool IsValid {
		get {
            return artifactId > 0;
        }
	}

    #region Debug Log

    [Conditional("DEBUG_ARTIFACT_GACHA_HISTORY_DATA")]
    private static void _DebugLog(object message)
    {
        Debug.Log("<color=lightblue>[AfGachaHistory]" + message + "</color>");
    }

    #endregion


}
