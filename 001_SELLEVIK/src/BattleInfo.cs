using System.Collections.Generic;

/*
 * ダンジョン情報
 * One battle's dungeon settings, copied from the dungeon start data by BattleData.
 */
public class BattleInfo
{
	private string puzzle_board_form;
	private int[] puzzle_board_form_array = new int[0];

	public int DungeonId { get; set; }
	public int arenaBattleId { get; set; }
	public string StageName { get; set; }
	public int ClearBorderTurn { get; set; }
	public int Continuous { get; set; }
	public bool Treasure { get; set; }
	public int ExpView { get; set; }
	public bool SendLog { get; set; }
	public int RandomSeed { get; set; }
	public int FloorMax { get; set; }

	public int BgmId { get; set; }
	public float BgmStart { get; set; }
	public float BgmLoop { get; set; }
	public int BossBgmId { get; set; }
	public float BossBgmStart { get; set; }
	public float BossBgmLoop { get; set; }
	public int BossLastBgmId { get; set; }
	public float BossLastBgmStart { get; set; }
	public float BossLastBgmLoop { get; set; }
	public int BossLastBgmBorder { get; set; }
	public int EpisodeBossBgmId { get; set; }
	public float EpisodeBossBgmStart { get; set; }
	public float EpisodeBossBgmLoop { get; set; }

	public int AnimationType { get; set; }
	public int ContinueDropRatio { get; set; }
	public int EventItemUse { get; set; }
	public int WeatherType { get; set; }
	public int BossWeatherType { get; set; }
	public Dictionary<int, List<int>> DungeonEnemySkill { get; set; }
	public int StageLimitTurn { get; set; }
	public int StageLimitAlertTurn { get; set; }
	public int StageSave { get; set; }
	public BattleStageSaveInfo StageSaveInfo { get; set; }
	public int CtrlStageSettingBf { get; set; }
	public int CtrlBossSettingBf { get; set; }
	public int ExtraEpisodeMonsterCategoryId { get; set; }

	// 合体魔法生成情報（使用可能ドロップ）
	public int CallFire { get; set; }
	public int CallWater { get; set; }
	public int CallGlass { get; set; }
	public int CallLight { get; set; }
	public int CallDark { get; set; }

	// 兄弟魔法
	public int BrotherAbility { get; set; }
	public string BrotherAbilityName { get; set; }
	public int[] BrotherAbilityIdList { get; set; }
	public string GameOverHint { get; set; }

	// PvP・ランブル
	public int TurnLimit { get; set; }
	public int PieceCoefficient { get; set; }
	public int ComboCoefficient { get; set; }
	public int AttackCoefficientNormal { get; set; }
	public int AttackCoefficientBad { get; set; }
	public int AttackCoefficientGood { get; set; }
	public int TurnChangeType { get; set; }
	public int FirstRefresh { get; set; }
	public int FirstRefreshBoarderNum { get; set; }
	public int FirstRefreshNum { get; set; }
	public int BattleLimitTurn { get; set; }
	public int Reversal { get; set; }
	public int ReversalValue1 { get; set; }
	public int ReversalValue2 { get; set; }
	public int AbilityHpCoefficient { get; set; }
	public int BackgroundId { get; set; }
	public string Background { get; set; }
	public int StageAttribute { get; set; }
	public int StageAttributeValue { get; set; }

	/// <summary>
	/// The board form as the server writes it ("0_1_0_..."); setting it also sets
	/// Puzzle_board_form_Array.
	/// </summary>
	public string Puzzle_board_form
	{
		get { return puzzle_board_form; }
		set
		{
			puzzle_board_form = value;
			puzzle_board_form_array = BattleFloorList.ParseBoardForm(value);
		}
	}

	/// <summary>
	/// The board form, one number a cell.
	/// </summary>
	public int[] Puzzle_board_form_Array
	{
		get { return puzzle_board_form_array; }
	}

	/// <summary>
	/// Call after the start data is copied: a battle without stage save data gets an empty save
	/// (no saved wave), so the save code can read it whether the server sent one or not.
	/// </summary>
	public void FixData()
	{
		if (StageSaveInfo == null)
		{
			StageSaveInfo = new BattleStageSaveInfo();
		}
	}
}
