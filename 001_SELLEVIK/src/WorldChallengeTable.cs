/*
 * Holds a stage's challenge rows in a Unity asset: each row ties a challenge id to a stage, with
 * three challenge pattern slots of id, name and value and two prize slots of category, value and
 * count. GetAllData returns the stored array itself, not a copy, so any change made to its rows
 * shows in every later read.
 */
using UnityEngine;

using SELLEVIK.Chopin.Script;

/// <summary>
/// Holds the stage challenge rows: up to three challenge patterns of a stage and the prizes for meeting them.
/// </summary>
public class WorldChallengeTable : ScriptableObject
{
	[SerializeField]
	protected WorldChallengeData[] data_list = new WorldChallengeData[]{};

	public WorldChallengeData[] GetAllData { get { return this.data_list; } }

	/// <summary>
	/// Serializable lets Unity store each row inside data_list as part of the asset.
	/// </summary>
	[System.Serializable]
	[CpLuaClass("WorldChallengeData")]
	public class WorldChallengeData
	{
		public int world_challenge_id_ = 0;		// WorldChallengeId
		public int world_stage_id_ = 0;		// WorldStageId
		public int world_challenge_pattern_id1_ = 0;		// WorldChallengePatternId1
		public string world_challenge_pattern_name1_ = string.Empty;		// WorldChallengePatternName1
		/// <summary>
		/// Pattern values are kept as text, so code that reads a number from one has to parse it
		/// itself.
		/// </summary>
		public string world_challenge_pattern_value1_ = string.Empty;		// WorldChallengePatternValue1
		public int world_challenge_pattern_id2_ = 0;		// WorldChallengePatternId2
		public string world_challenge_pattern_name2_ = string.Empty;		// WorldChallengePatternName2
		public string world_challenge_pattern_value2_ = string.Empty;		// WorldChallengePatternValue2
		public int world_challenge_pattern_id3_ = 0;		// WorldChallengePatternId3
		public string world_challenge_pattern_name3_ = string.Empty;		// WorldChallengePatternName3
		public string world_challenge_pattern_value3_ = string.Empty;		// WorldChallengePatternValue3
		/// <summary>
		/// Each prize slot is three ints, and all of them start at zero until the asset supplies
		/// values.
		/// </summary>
		public int prize_category1_ = 0;		// PrizeCategory1
		public int prize_value1_ = 0;		// PrizeValue1
		public int prize_num1_ = 0;		// PrizeNum1
		public int prize_category2_ = 0;		// PrizeCategory2
		public int prize_value2_ = 0;		// PrizeValue2
		public int prize_num2_ = 0;		// PrizeNum2
		public int version_ = 0;		// Version

		/// <summary>
		/// Each getter returns its field unchanged and takes the name given in that field's
		/// trailing comment.
		/// </summary>
		public int WorldChallengeId { get { return this.world_challenge_id_; } }
		public int WorldStageId { get { return this.world_stage_id_; } }
		public int WorldChallengePatternId1 { get { return this.world_challenge_pattern_id1_; } }
		public string WorldChallengePatternName1 { get { return this.world_challenge_pattern_name1_; } }
		public string WorldChallengePatternValue1 { get { return this.world_challenge_pattern_value1_; } }
		public int WorldChallengePatternId2 { get { return this.world_challenge_pattern_id2_; } }
		public string WorldChallengePatternName2 { get { return this.world_challenge_pattern_name2_; } }
		public string WorldChallengePatternValue2 { get { return this.world_challenge_pattern_value2_; } }
		public int WorldChallengePatternId3 { get { return this.world_challenge_pattern_id3_; } }
		public string WorldChallengePatternName3 { get { return this.world_challenge_pattern_name3_; } }
		public string WorldChallengePatternValue3 { get { return this.world_challenge_pattern_value3_; } }
		public int PrizeCategory1 { get { return this.prize_category1_; } }
		public int PrizeValue1 { get { return this.prize_value1_; } }
		public int PrizeNum1 { get { return this.prize_num1_; } }
		public int PrizeCategory2 { get { return this.prize_category2_; } }
		public int PrizeValue2 { get { return this.prize_value2_; } }
		public int PrizeNum2 { get { return this.prize_num2_; } }
		public int Version { get { return this.version_; } }
	}
}
