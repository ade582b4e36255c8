/*
 * Parses one stage of a special adventure from JSON and adds lazy lookups on top: world stage
 * master data supplies the name, description, area, stamina, difficulty and default boss, and
 * monster master data supplies the boss's name, attributes and tribe. When the JSON carries a drop
 * table, the constructor also registers those drops with the world quest data under the stage's
 * world id, and DropItemList later reads drops through QuestManager by that id. Every
 * master-backed property falls back to 0 or an empty string when the lookup finds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特殊冒険 ステージ情報基底クラス
/// </summary>
public abstract class AdditionalWorldStageInfo
{
	public AdditionalWorldStageInfo(JSONObject json, int stageNumber)
	{
		// StageNumber is set before the null check, so it survives null JSON; status and ids then
		// stay 0, leaving every flag false.
		StageNumber = stageNumber;

		if(json == null)
		{
			return;
		}

		WorldStageId = json.GetInt("stageId", 0);
		Status = json.GetInt("status", 0);
		BossMaxHp = json.GetInt("maxHp", 0);
		BattleMaxTurn = json.GetInt("maxTurn", 0);

		AdviceSkillName = json.GetStringArray("abiName");
		// The icon and HP-range advice arrays are left null here; only their public setters fill
		// them.
		AdviceSkillIcon = null;
		AdviceHpRange = null;

		BranchNumber = json.GetInt("branchIdx", 0);

		// ドロップ情報取得
		if(json.HasField("drop"))
		{
			int[][] insert = json.GetIntArray2D("drop");
			// Drops are registered only for a positive world stage id whose master data exists;
			// otherwise the constructor returns without touching quest data.
			if(insert != null && WorldStageId > 0)
			{
				WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(WorldStageId);
				if(worldStageMasterData == null)
				{
					return;
				}

				UserStageData nestStageData = new UserStageData(worldStageMasterData);

				List<DropItem> dropItemList = new List<DropItem>();

				for(int i = 0; i < insert.Length; ++i)
				{
					// Rows that DropItem cannot turn into an item come back null and are skipped,
					// so the list may be shorter than the JSON table.
					DropItem insertItem = DropItem.CreateDropItemFromIntArray(insert[i], 0);
					if(insertItem != null)
					{
						dropItemList.Add(insertItem);
					}
				}

				nestStageData.m_dropItemList = dropItemList;

				var insertData = new Dictionary<int, UserStageData>();
				insertData.Add(WorldStageId, nestStageData);

				masterDataManager.Instance.worldQuestData.InsertUserStageData(WorldStageId, insertData, new Dictionary<int, int[]>());
			}
		}
	}

	private enum StageStatus
	{
		None = 0x0000,
		Open = 0x0001, // 開放されているか
		New = 0x0002, // 新規開放か
		Cleared = 0x0004, // クリア済みか
		Branch = 0x0008, // 現在分岐可能か
	}

	public abstract AdditionalWorldUtil.EventType EventType { get; }

	/// <summary>
	/// 1～
	/// </summary>
	public int StageNumber { get; private set; }
	public int WorldStageId { get; private set; }
	private int Status { get; set; }
	public bool IsOpen { get { return (Status & (int)StageStatus.Open) > 0; } }
	public bool IsNew { get { return (Status & (int)StageStatus.New) > 0; } }
	public bool IsCleared { get { return (Status & (int)StageStatus.Cleared) > 0; } }
	/// <summary>
	/// 現在分岐可能か
	/// 分岐持ちステージのみtrue
	/// </summary>
	public bool IsBranch { get { return ((Status & (int)StageStatus.Branch) > 0) && (!(BranchNumber > 0)); } }

	/// <summary>
	/// 最大HP
	/// 0の場合は最初の体力で表示する
	/// </summary>
	public int BossMaxHp { get; private set; }
	/// <summary>
	/// 最大ターン数
	/// 0の場合は制限ターンなし
	/// </summary>
	public int BattleMaxTurn { get; private set; }

	/// <summary>
	/// 攻略アドバイス情報
	/// アビリティ名称文字列
	/// </summary>
	public string[] AdviceSkillName { get; private set; }
	/// <summary>
	/// 攻略アドバイス情報
	/// アビリティアイコンタイプ
	/// </summary>
	public int[] AdviceSkillIcon { get; set; }
	/// <summary>
	/// 攻略アドバイス情報
	/// 消滅するコア数配列の配列（一要素につき一配列で持つ）
	/// </summary>
	public int[][] AdviceHpRange { get; set; }

	/// <summary>
	/// ドロップアイテム情報配列
	/// </summary>
	public List<DropItem> DropItemList { get { return QuestManager.Instance.GetDropItemList(WorldStageId, 0, false, false); } }
	/// <summary>
	/// 分岐状態
	/// 0は分岐状態ではない（もしくは分岐持ちではない）
	/// 1は初期分岐ステージ
	/// 2,3など現在ステージを増減させる数値
	/// </summary>
	public int BranchNumber { get; private set; }

	protected WorldStageMasterData StageMasterData
	{
		get
		{
			// The lookup result is cached only when non-null, so a stage whose master data is
			// missing is looked up again on every access.
			if(_StageMasterData == null)
			{
				_StageMasterData = masterDataManager.Instance.getWorldStageMasterData(WorldStageId);
			}

			return _StageMasterData;
		}
	}

	public int WorldAreaId { get { return StageMasterData != null ? StageMasterData.WorldAreaID : 0; } }
	/// <summary>
	/// ステージ名称文字列
	/// </summary>
	public string StageName { get { return StageMasterData != null ? StageMasterData.Name : string.Empty; } }
	private WorldStageMasterData _StageMasterData = null;

	/// <summary>
	/// ステージ説明文字列
	/// </summary>
	public string StageDescription { get { return StageMasterData != null ? StageMasterData.Description : string.Empty; } }

	/// <summary>
	/// ボスモンスターID
	/// </summary>
	public int BossMonsterId
	{
		get
		{
			// A value given through the setter wins; otherwise the master's boss id is used, or 0
			// when there is no master data.
			return _BossMonsterId ?? (StageMasterData != null ? StageMasterData.bossMonsterID : 0);
		}
		set
		{
			_BossMonsterId = value;
		}
	}
	private int? _BossMonsterId = null;

	/// <summary>
	/// スタミナ消費量
	/// </summary>
	public int NeedStamina { get { return StageMasterData != null ? StageMasterData.NeedStamina : 0; } }

	/// <summary>
	/// 難易度補正値
	/// </summary>
	public int Difficulty { get { return StageMasterData != null ? StageMasterData.difficulty : 0; } }

	protected monsterMasterData BossMasterData
	{
		get
		{
			// The first boss master found is kept, so setting BossMonsterId afterwards does not
			// change the name, attributes or tribe already cached.
			if(_BossMasterData == null)
			{
				_BossMasterData = masterDataManager.Instance.getMonsterMasterData(BossMonsterId);
			}

			return _BossMasterData;
		}
	}
	private monsterMasterData _BossMasterData = null;

	/// <summary>
	/// ボスモンスター名称文字列
	/// </summary>
	public string BossMonsterName { get { return BossMasterData != null ? BossMasterData.MonsterName : string.Empty; } }
	/// <summary>
	/// ボス属性情報
	/// </summary>
	public int BossAttribute { get { return BossMasterData != null ? BossMasterData.Attribute : 0; } }
	/// <summary>
	/// ボス属性２
	/// </summary>
	public int BossAttributeSub { get { return BossMasterData != null ? BossMasterData.AttributeSub : 0; } }
	/// <summary>
	/// ボス部族情報
	/// </summary>
	public int BossTribe { get { return BossMasterData != null ? BossMasterData.Tribe : 0; } }
}

/// <summary>
/// コラボ特殊冒険 ステージ情報クラス
/// </summary>
public class CollaboStageInfo : AdditionalWorldStageInfo
{
	public CollaboStageInfo(JSONObject json, int stageNumber)
		: base(json, stageNumber)
	{
	}

	public override AdditionalWorldUtil.EventType EventType { get { return AdditionalWorldUtil.EventType.Collabo; } }
}
