/*
 * Keeps the world stage master as serialized rows in a ScriptableObject asset. Unity fills
 * data_list from the asset, and GetAllData hands out that array. WorldStageMasterData is built
 * from one WorldStageData row; it copies a subset of the columns and turns some of them into
 * bools, a list or an enum. Each row keeps a column in a public snake_case field, which Unity
 * serializes, and returns it through a read-only property named after the column. WORLD_STAGE_TYPE
 * names a few stage type numbers as int constants.
 */
using UnityEngine;

using SELLEVIK.Chopin.Script;

/// <summary>
/// Holds world stage rows (the stage master): area, boss, stamina, floors, music and force-open columns.
/// </summary>
public class WorldStageTable : ScriptableObject
{
	/// <summary>
	/// Protected with SerializeField so Unity saves it without making it public; because of the
	/// empty array initializer, a new, unloaded table yields zero rows rather than null.
	/// </summary>
	[SerializeField]
	protected WorldStageData[] data_list = new WorldStageData[]{};

	/// <summary>
	/// Returns the stored array itself, so a change to an element, or to a row's public field, is
	/// seen by every other reader of this table.
	/// </summary>
	public WorldStageData[] GetAllData { get { return this.data_list; } }

	/// <summary>
	/// The stage types of the Type column, as the quest flow tells them apart.
	/// </summary>
	public static class WORLD_STAGE_TYPE
	{
		/// <summary>
		/// These are plain int constants, so they compare directly with int columns; the numbers 5
		/// to 11 have no name here.
		/// </summary>
		public const int WORLD_STAGE_TYPE_MAIN_QUEST = 1;			// メインクエスト
		public const int WORLD_STAGE_TYPE_EVENT_QUEST = 2;			// イベントクエスト
		public const int WORLD_STAGE_TYPE_GIRL_QUEST = 3;			// 姫クエスト
		public const int WORLD_STAGE_TYPE_MAIN_QUEST_NO_SAVE = 4;	// メインクエスト（セーブ不可）
		public const int WORLD_STAGE_TYPE_GACHA = 12;				// ガチャクエスト
		public const int WORLD_STAGE_TYPE_POINT_QUEST = 13;			// ポイントクエスト
	}

	/// <summary>
	/// Serializable lets Unity store each row inside data_list, so the fields stay public for that
	/// serializer; code that reads only the properties below cannot change the row.
	/// </summary>
	[System.Serializable]
	[CpLuaClass("WorldStageData")]
	public class WorldStageData
	{
		/// <summary>
		/// The comment after each field names its column, and the property of the same name returns
		/// the field unchanged.
		/// </summary>
		public int world_stage_id_ = 0;		// WorldStageId
		public int world_area_id_ = 0;		// WorldAreaId
		public string name_ = string.Empty;		// Name
		public string description_ = string.Empty;		// Description
		public int rare_ = 0;		// Rare
		/// <summary>
		/// Holds one stage id in an int; WorldStageMasterData copies it unchanged, and its comment
		/// there gives 0 as no prerequisite.
		/// </summary>
		public int prerequisite_stage_ids_ = 0;		// PrerequisiteStageIds
		public int difficulty_ = 0;		// Difficulty
		public int difficulty_level_ = 0;		// DifficultyLevel
		public int type_ = 0;		// Type
		public int multiplay_type_ = 0;		// MultiplayType
		public int view_stage_ids_ = 0;		// ViewStageIds
		public int attribute_ = 0;		// Attribute
		public int boss_monster_id_ = 0;		// BossMonsterId
		public int boss_attribute_ = 0;		// BossAttribute
		public string boss_message_ = string.Empty;		// BossMessage
		/// <summary>
		/// Comma-separated text of sub boss ids. WorldStageMasterData splits it on commas, trims
		/// each part and keeps only positive integers, so "12, 0,x,7" becomes the list [12, 7].
		/// </summary>
		public string sub_boss_monster_ids_ = string.Empty;		// SubBossMonsterIds
		public int continuous_ = 0;		// Continuous
		public int prize_group_id_ = 0;		// PrizeGroupId
		public int floor_num_ = 0;		// FloorNum
		public int min_floor_num_ = 0;		// MinFloorNum
		public int max_floor_num_ = 0;		// MaxFloorNum
		public int weather_type_stage_ = 0;		// WeatherTypeStage
		public int weather_type_boss_ = 0;		// WeatherTypeBoss
		public int drop_puzzle_type_ = 0;		// DropPuzzleType
		public string puzzle_board_form_ = string.Empty;		// PuzzleBoardForm
		public int need_stamina_ = 0;		// NeedStamina
		public int min_orb_ = 0;		// MinOrb
		public int max_orb_ = 0;		// MaxOrb
		public int min_user_exp_ = 0;		// MinUserExp
		public int max_user_exp_ = 0;		// MaxUserExp
		public int min_monster_exp_ = 0;		// MinMonsterExp
		public int max_monster_exp_ = 0;		// MaxMonsterExp
		public int material_id_ = 0;		// MaterialId
		public int get_material_lot_ = 0;		// GetMaterialLot
		public int clear_turn_border_ = 0;		// ClearTurnBorder
		public int playable_user_level_ = 0;		// PlayableUserLevel
		public int refund_stamina_flg_ = 0;		// RefundStaminaFlg
		public int encount_rate1_ = 0;		// EncountRate1
		public int encount_rate2_ = 0;		// EncountRate2
		public int encount_rate3_ = 0;		// EncountRate3
		public int encount_rate4_ = 0;		// EncountRate4
		public int bgm_ = 0;		// Bgm
		public int bgm_intro_flg_ = 0;		// BgmIntroFlg
		public int boss_bgm_ = 0;		// BossBgm
		public int boss_bgm_intro_flg_ = 0;		// BossBgmIntroFlg
		public string background_ = string.Empty;		// Background
		public int background_texture_ = 0;		// BackgroundTexture
		public int world_stage_group_id_ = 0;		// WorldStageGroupId
		public int world_series_id_ = 0;		// WorldSeriesId
		public int special_flg_ = 0;		// SpecialFlg
		/// <summary>
		/// Date as text, not parsed here; WorldStageMasterData passes it on as a string.
		/// </summary>
		public string can_force_open_time_ = string.Empty;		// CanForceOpenTime
		/// <summary>
		/// Stored as an int; WorldStageMasterData reads any value above 0 as true, so 1 and 2 both
		/// give CanForceOpenFlg true, while 0 or a negative gives false.
		/// </summary>
		public int can_force_open_flg_ = 0;		// CanForceOpenFlg
		/// <summary>
		/// WorldStageMasterData casts this to RANKING_STATUS without a check, so a value such as 2
		/// becomes an unnamed enum value instead of an error.
		/// </summary>
		public int ranking_status_ = 0;		// RankingStatus
		public int version_ = 0;		// Version

		/// <summary>
		/// These are getters only, so code that holds a WorldStageData can change it only through
		/// the public fields.
		/// </summary>
		public int WorldStageId { get { return this.world_stage_id_; } }
		public int WorldAreaId { get { return this.world_area_id_; } }
		public string Name { get { return this.name_; } }
		public string Description { get { return this.description_; } }
		public int Rare { get { return this.rare_; } }
		public int PrerequisiteStageIds { get { return this.prerequisite_stage_ids_; } }
		public int Difficulty { get { return this.difficulty_; } }
		public int DifficultyLevel { get { return this.difficulty_level_; } }
		/// <summary>
		/// The raw type number, which WorldStageMasterData copies unchanged as an int.
		/// </summary>
		public int Type { get { return this.type_; } }
		public int MultiplayType { get { return this.multiplay_type_; } }
		public int ViewStageIds { get { return this.view_stage_ids_; } }
		public int Attribute { get { return this.attribute_; } }
		public int BossMonsterId { get { return this.boss_monster_id_; } }
		public int BossAttribute { get { return this.boss_attribute_; } }
		public string BossMessage { get { return this.boss_message_; } }
		/// <summary>
		/// Returns the raw comma-separated text; WorldStageMasterData does the parsing into ids.
		/// </summary>
		public string SubBossMonsterIds { get { return this.sub_boss_monster_ids_; } }
		public int Continuous { get { return this.continuous_; } }
		public int PrizeGroupId { get { return this.prize_group_id_; } }
		public int FloorNum { get { return this.floor_num_; } }
		public int MinFloorNum { get { return this.min_floor_num_; } }
		public int MaxFloorNum { get { return this.max_floor_num_; } }
		public int WeatherTypeStage { get { return this.weather_type_stage_; } }
		public int WeatherTypeBoss { get { return this.weather_type_boss_; } }
		public int DropPuzzleType { get { return this.drop_puzzle_type_; } }
		public string PuzzleBoardForm { get { return this.puzzle_board_form_; } }
		public int NeedStamina { get { return this.need_stamina_; } }
		public int MinOrb { get { return this.min_orb_; } }
		public int MaxOrb { get { return this.max_orb_; } }
		public int MinUserExp { get { return this.min_user_exp_; } }
		public int MaxUserExp { get { return this.max_user_exp_; } }
		public int MinMonsterExp { get { return this.min_monster_exp_; } }
		public int MaxMonsterExp { get { return this.max_monster_exp_; } }
		public int MaterialId { get { return this.material_id_; } }
		public int GetMaterialLot { get { return this.get_material_lot_; } }
		public int ClearTurnBorder { get { return this.clear_turn_border_; } }
		public int PlayableUserLevel { get { return this.playable_user_level_; } }
		public int RefundStaminaFlg { get { return this.refund_stamina_flg_; } }
		public int EncountRate1 { get { return this.encount_rate1_; } }
		public int EncountRate2 { get { return this.encount_rate2_; } }
		public int EncountRate3 { get { return this.encount_rate3_; } }
		public int EncountRate4 { get { return this.encount_rate4_; } }
		public int Bgm { get { return this.bgm_; } }
		public int BgmIntroFlg { get { return this.bgm_intro_flg_; } }
		public int BossBgm { get { return this.boss_bgm_; } }
		public int BossBgmIntroFlg { get { return this.boss_bgm_intro_flg_; } }
		public string Background { get { return this.background_; } }
		public int BackgroundTexture { get { return this.background_texture_; } }
		public int WorldStageGroupId { get { return this.world_stage_group_id_; } }
		public int WorldSeriesId { get { return this.world_series_id_; } }
		public int SpecialFlg { get { return this.special_flg_; } }
		public string CanForceOpenTime { get { return this.can_force_open_time_; } }
		public int CanForceOpenFlg { get { return this.can_force_open_flg_; } }
		public int RankingStatus { get { return this.ranking_status_; } }
		/// <summary>
		/// Version is kept per row; nothing in this file reads it beyond this getter.
		/// </summary>
		public int Version { get { return this.version_; } }
	}
}
