using System.Collections.Generic;

/// <summary>
/// One stage of the world: its area, type, boss, stamina and force-open settings, made from the
/// stage master row (WorldStageTable.WorldStageData).
/// </summary>
public class WorldStageMasterData
{
	/// <summary>
	/// Stage types of the Type column.
	/// </summary>
	public enum STAGE_TYPE
	{
		NONE = 0,
		NORMAL = 1,				// 通常
		ORDEAL = 2,				// 試練(ボス)
		EVENT = 3,				// イベント
		SIX_BATTLE = 4,			// 六連戦(チケット)
		CHALLENGE = 5,			// チャレンジ
		DAILY = 6,				// 魂魔界(デイリー)
		SINGLE_EVENT = 7,		// 蜃気楼
		PVP = 8,				// アリーナ
		SOUL_TOWER_STAGE = 9,	// 試練の塔
		NORMAL_TOWER_STAGE = 10,// タワー
		REBIRTH_STAGE = 11,		// 転生
		CHAMPIONSHIP = 12,		// チャンピオンシップ
	}

	/// <summary>
	/// Ranking state of a stage (the RankingStatus column).
	/// </summary>
	public enum RANKING_STATUS
	{
		RANKING_OFF = 0,
		RANKING_ON = 1,
	}

	public WorldStageMasterData(WorldStageTable.WorldStageData data)
	{
		WorldStageID = data.WorldStageId;
		WorldAreaID = data.WorldAreaId;
		Name = data.Name;
		Description = data.Description;
		Rare = data.Rare;
		PrerequisiteStageIds = data.PrerequisiteStageIds;
		difficulty = data.Difficulty;
		difficultyLevel = data.DifficultyLevel;
		Type = data.Type;
		MultiplayType = data.MultiplayType;
		bossMonsterID = data.BossMonsterId;
		NeedStamina = data.NeedStamina;
		CanForceOpenFlg = data.CanForceOpenFlg > 0;
		CanForceOpenTime = data.CanForceOpenTime;
		RankingStatus = (RANKING_STATUS)data.RankingStatus;
		SubBossMonsterIds = new List<int>();
		// The column holds the sub boss ids separated by commas; empty or "0" entries are skipped.
		if (!string.IsNullOrEmpty(data.SubBossMonsterIds))
		{
			foreach (string s in data.SubBossMonsterIds.Split(','))
			{
				int id;
				if (int.TryParse(s.Trim(), out id) && id > 0)
				{
					SubBossMonsterIds.Add(id);
				}
			}
		}
	}

	public int WorldStageID { get; private set; }
	public int WorldAreaID { get; private set; }
	public string Name { get; private set; }
	public string Description { get; private set; }
	public int Rare { get; private set; }
	/// <summary>
	/// The stage that must be cleared before this one opens (0: none).
	/// </summary>
	public int PrerequisiteStageIds { get; private set; }
	public int difficulty { get; private set; }
	public int difficultyLevel { get; private set; }
	/// <summary>
	/// STAGE_TYPE as its number.
	/// </summary>
	public int Type { get; private set; }
	/// <summary>
	/// 0: single and multi, 1: single only, 2: multi only.
	/// </summary>
	public int MultiplayType { get; private set; }
	public int bossMonsterID { get; private set; }
	public List<int> SubBossMonsterIds { get; private set; }
	public int NeedStamina { get; private set; }
	public bool CanForceOpenFlg { get; private set; }
	/// <summary>
	/// From when the stage can be force-opened, as date text.
	/// </summary>
	public string CanForceOpenTime { get; private set; }
	public RANKING_STATUS RankingStatus { get; private set; }
}
