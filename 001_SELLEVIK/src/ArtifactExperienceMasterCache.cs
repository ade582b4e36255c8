/*
 * Holds one row of the artifact experience table as a read-only value. makeInstance copies the
 * experience type, level and cumulative experience from an ArtifactExperienceTable row. The
 * private constructor leaves makeInstance as the only way to build one.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;


	/**
     * ArtifactExperienceMasterのキャッシュクラス
     * テーブルからはこちらの値を参照する
     */

public class ArtifactExperienceMasterCache {

	private ArtifactExperienceMasterCache() {
	}

	public int ExpType { get; private set; }
	public int Level { get; private set; }
	public int TotalExp { get; private set; }


	/// <summary>
	/// The row is read without a null check, so a null data throws a NullReferenceException.
	/// </summary>
	public static ArtifactExperienceMasterCache makeInstance(ArtifactExperienceTable.ArtifactExperienceData data) {
		return new ArtifactExperienceMasterCache() {
			ExpType = data.ArtifactExperienceType,
			Level = data.Level,
			TotalExp = data.ExperienceNum,
		};
	}

    [Conditional("DEBUG_AF_EXP_MASTER_CACHE")]
    private static void _DebugLog(object message) {
        Debug.Log("<color=lightblue>[AfExpMasterCache]" + message + "</color>");
    }

}
