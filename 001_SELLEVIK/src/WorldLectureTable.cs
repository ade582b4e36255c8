/*
 * A ScriptableObject asset keeps its rows in one serialized array and hands that array out through
 * GetAllData. Each row ties a lecture id and a stage id to eight fixed slots of a monster id and a
 * level, read through getter-only properties.
 */
using UnityEngine;

using SELLEVIK.Chopin.Script;

/// <summary>
/// Holds the lecture rows: the sample party (up to eight monsters and their levels) shown for a stage.
/// </summary>
public class WorldLectureTable : ScriptableObject
{
	/// <summary>
	/// Starts as an empty array rather than null, so an asset with no rows still gives callers an
	/// array to loop over.
	/// </summary>
	[SerializeField]
	protected WorldLectureData[] data_list = new WorldLectureData[]{};

	/// <summary>
	/// Returns the array reference itself, not a copy, so changing an element changes the rows for
	/// every later reader.
	/// </summary>
	public WorldLectureData[] GetAllData { get { return this.data_list; } }

	/// <summary>
	/// Serializable lets Unity save each row as part of data_list.
	/// </summary>
	[System.Serializable]
	[CpLuaClass("WorldLectureData")]
	public class WorldLectureData
	{
		/// <summary>
		/// Unity serializes these public fields; the properties below read them under the names in
		/// the trailing comments.
		/// </summary>
		public int world_lecture_id_ = 0;		// WorldLectureId
		public int stage_id_ = 0;		// StageId
		/// <summary>
		/// MonsterIdN goes with LevelN; a slot the data does not fill keeps its default of 0.
		/// </summary>
		public int monster_id1_ = 0;		// MonsterId1
		public int level1_ = 0;		// Level1
		public int monster_id2_ = 0;		// MonsterId2
		public int level2_ = 0;		// Level2
		public int monster_id3_ = 0;		// MonsterId3
		public int level3_ = 0;		// Level3
		public int monster_id4_ = 0;		// MonsterId4
		public int level4_ = 0;		// Level4
		public int monster_id5_ = 0;		// MonsterId5
		public int level5_ = 0;		// Level5
		public int monster_id6_ = 0;		// MonsterId6
		public int level6_ = 0;		// Level6
		public int monster_id7_ = 0;		// MonsterId7
		public int level7_ = 0;		// Level7
		public int monster_id8_ = 0;		// MonsterId8
		public int level8_ = 0;		// Level8

		public int WorldLectureId { get { return this.world_lecture_id_; } }
		public int StageId { get { return this.stage_id_; } }
		public int MonsterId1 { get { return this.monster_id1_; } }
		public int Level1 { get { return this.level1_; } }
		public int MonsterId2 { get { return this.monster_id2_; } }
		public int Level2 { get { return this.level2_; } }
		public int MonsterId3 { get { return this.monster_id3_; } }
		public int Level3 { get { return this.level3_; } }
		public int MonsterId4 { get { return this.monster_id4_; } }
		public int Level4 { get { return this.level4_; } }
		public int MonsterId5 { get { return this.monster_id5_; } }
		public int Level5 { get { return this.level5_; } }
		public int MonsterId6 { get { return this.monster_id6_; } }
		public int Level6 { get { return this.level6_; } }
		public int MonsterId7 { get { return this.monster_id7_; } }
		public int Level7 { get { return this.level7_; } }
		public int MonsterId8 { get { return this.monster_id8_; } }
		public int Level8 { get { return this.level8_; } }
	}
}
