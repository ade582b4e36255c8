/*
 * Turns the dungeon start data held in masterDataManager.Instance.worldQuestData into the battle's
 * own objects: one BattleInfo of settings, player and enemy-player decks, floor and enemy lists,
 * PvP gimmicks, rumble participants and artifact arrays. There is one public Update method per
 * mode: quest, multiplayer quest, PvP and rumble. Each reads the current start data, writes the
 * battleInfo fields it handles and replaces the arrays it builds, leaving every other field as the
 * constructor or an earlier call left it. The quest, multiplayer and PvP paths copy event data
 * first through UpdateForEvent. Every deck monster, floor, enemy, instant monster and guardian
 * built here gets its own FixData call after its fields are filled.
 */
using System;
using UnityEngine;

/// <summary>
/// バトル用データ
/// </summary>
public class BattleData
{
	/// <summary>
	/// Never replaced after construction; the Update methods only overwrite its fields, so values a
	/// mode does not assign stay from whatever call wrote them last.
	/// </summary>
	public BattleInfo					battleInfo;							//ダンジョン情報
	/// <summary>
	/// Rebuilt by UpdateForQuest, UpdateForMultiQuest and UpdateForPvP; UpdateForRumble leaves it
	/// as it was.
	/// </summary>
	public BattlePlayerMonsterList[]	battlePlayerMonsterLists;			//プレイヤーモンスターリスト
	/// <summary>
	/// Assigned only by UpdateForPvP and not allocated by the constructor, so it is null in every
	/// other mode unless a PvP setup ran earlier on this object.
	/// </summary>
	public BattlePlayerMonsterList[]	battleEnemyPlayerMonsterLists;		//ＰｖＰプレイヤー情報(敵側)
	
	/// <summary>
	/// One entry per DungeonFloor, in the same order as startData.Floors, built by the quest and
	/// multiplayer paths only.
	/// </summary>
	public BattleFloorList[]			battleFloorLists;					//フロアー情報リスト
	/// <summary>
	/// Flat list of every floor's monsters, floor by floor; the entry's Floor value tells which
	/// floor it came from.
	/// </summary>
	public BattleEnemyList[]			battleEnemyLists;					//　モンスターリスト
	
	public BattleScoreInfo				battleScoreInfo;					//戦闘成績情報
	
	public BattleEventInfo				battleEventInfo;					// イベントクエスト情報

	/// <summary>
	/// Set only by UpdateForPvP; null otherwise because the constructor does not allocate it.
	/// </summary>
	public BattleGimmickList[]		    battleGimmickLists;                 // ギミックリスト(PVP)

	/// <summary>
	/// Set only by UpdateForRumble, which always makes exactly four entries.
	/// </summary>
	public BattleRumbleUserList[]		battleRumbleUserList;				//ランブルユーザーリスト

	/// <summary>
	/// Holds the same array object as startData.DeckArtifacts, since array assignment copies the
	/// reference, not the elements.
	/// </summary>
	public BattleArtifactData[]			battlePlayerArtifactDatas;			//神器データ
	/// <summary>
	/// Assigned only by UpdateForPvP.
	/// </summary>
	public BattleArtifactData[]			battleEnemyArtifactDatas;			//神器データ(敵側)
	
	public BattleData()
	{
		// Allocates the info objects and zero-length arrays so the player, floor and enemy lists
		// can be looped over before any Update call; the enemy-player, gimmick, rumble and
		// artifact arrays stay null here.
		battleInfo = new BattleInfo();
		battleEventInfo = new BattleEventInfo();
		battlePlayerMonsterLists = new BattlePlayerMonsterList[0];
		battleFloorLists = new BattleFloorList[0];
		battleEnemyLists = new BattleEnemyList[0];
		battleScoreInfo = new BattleScoreInfo();
		
	}

    /*
     * ダンジョンスタート時に取得したデータを更新(イベント時のみに取得するデータ)
     */
    private void UpdateForEvent()
    {
        // Copies the event skill patterns, event id and event settings straight from the start
        // data; the list is the start data's own List object, which replaces the empty one the
        // constructor made.
        DungeonStartData startData = masterDataManager.Instance.worldQuestData.dungeonStartData;

		battleEventInfo.EventSkillPatternList = startData.eventSkillPatternList;

		battleEventInfo.EventId 	  = startData.eventId;
		battleEventInfo.EventSettingData = startData.eventSettingInfoData;
    }

	
	/*
	 * ダンジョンスタート時に取得したデータを更新(通常）
	 */
	public void UpdateForQuest()
	{
		// Builds the full single-player setup: battle settings, player deck with unlocked arousal
		// skills, floors and all floor enemies, combined-magic drop settings and artifacts. Every
		// value is read from the current dungeon start data, except DungeonId from
		// GameManager.instance.SelectDungeonId and AnimationType from
		// worldQuestData.worldStoryFlg.
		DungeonStartData startData = masterDataManager.Instance.worldQuestData.dungeonStartData;
		int worldStoryFlg = masterDataManager.Instance.worldQuestData.worldStoryFlg;

        // イベント専用データの設定更新
        UpdateForEvent();

		//ダンジョンＩＤ
		battleInfo.DungeonId = GameManager.instance.SelectDungeonId;
		battleInfo.ClearBorderTurn = startData.ClearBorderTurn;
		battleInfo.Continuous = startData.Continuous;
		battleInfo.Treasure = startData.treasureBox;
		battleInfo.ExpView = startData.ExpView;
		battleInfo.SendLog = startData.sendLog;
		
		battleInfo.RandomSeed = startData.RandomSeed;
		// FloorMax is the floor count, e.g. 5 floors give 5, the same as the length of
		// battleFloorLists built below.
		battleInfo.FloorMax = startData.Floors.Length;		

		battleInfo.BgmId = startData.bgm.bgmId;
		battleInfo.BgmStart = startData.bgm.start;
		battleInfo.BgmLoop = startData.bgm.loop;

		battleInfo.BossBgmId = startData.bossBgm.bgmId;
		battleInfo.BossBgmStart = startData.bossBgm.start;
		battleInfo.BossBgmLoop = startData.bossBgm.loop;

		battleInfo.BossLastBgmId = startData.bossLastBgm.bgmId;
		battleInfo.BossLastBgmStart = startData.bossLastBgm.start;
		battleInfo.BossLastBgmLoop = startData.bossLastBgm.loop;
		battleInfo.BossLastBgmBorder = startData.BossLastBgmBorder;

		battleInfo.EpisodeBossBgmId = startData.episodeBossBgm.bgmId;
		battleInfo.EpisodeBossBgmStart = startData.episodeBossBgm.start;
		battleInfo.EpisodeBossBgmLoop = startData.episodeBossBgm.loop;

		// AnimationType takes the world story flag, not a value from the start data.
		battleInfo.AnimationType = worldStoryFlg;
		battleInfo.ContinueDropRatio = startData.ContinueDropRatio;
		battleInfo.EventItemUse = startData.EventItemUse;
		battleInfo.WeatherType = startData.WeatherType;
		battleInfo.BossWeatherType = startData.BossWeatherType;

		battleInfo.DungeonEnemySkill = startData.DungeonEnemySkill;
		battleInfo.StageLimitTurn = startData.StageLimitTurn;
		battleInfo.StageLimitAlertTurn = startData.StageLimitAlertTurn;
		battleInfo.StageSave = startData.StageSave;
		battleInfo.StageSaveInfo = startData.StageSaveInfo;
		battleInfo.CtrlStageSettingBf = startData.CtrlStageSettingBf;
		battleInfo.CtrlBossSettingBf = startData.CtrlBossSettingBf;
		battleInfo.ExtraEpisodeMonsterCategoryId = startData.ExtraEpisodeMonsterCategoryId;

		// Runs after all the settings above are copied; the Call*, BrotherAbility and GameOverHint
		// values are assigned further down, after this call.
		battleInfo.FixData();
		
		//プレイヤーデッキのリストを作る
		DungeonDeckMonster[] wDungeonDeckMonsters = startData.DeckMonsters;
		// Sized to the deck and filled in order, so entry i is deck slot i.
		battlePlayerMonsterLists = new BattlePlayerMonsterList[wDungeonDeckMonsters.Length];
		
		
		for ( int i1=0; i1<wDungeonDeckMonsters.Length; i1++ )
		{
			battlePlayerMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(wDungeonDeckMonsters[i1], i1);
		}
		
		// アンロック覚醒スキルリスト
		for(int i1 = 0; i1 < battlePlayerMonsterLists.Length; i1++)
		{
			// Second pass over the finished deck, matching unlockAbilityList by UserMonsterId; the
			// factory sets ArousalSkillId and ArousalSkillLot to 0, so a monster with no entry
			// keeps 0.
			if(startData.unlockAbilityList.ContainsKey(battlePlayerMonsterLists[i1].UserMonsterId))
			{
				battlePlayerMonsterLists[i1].ArousalSkillId = startData.unlockAbilityList[battlePlayerMonsterLists[i1].UserMonsterId].abilityId;
				battlePlayerMonsterLists[i1].ArousalSkillLot = startData.unlockAbilityList[battlePlayerMonsterLists[i1].UserMonsterId].rate;
			}
		}
		
		//敵フロアーリストとエネミーリストを作る
		int wDataSize = 0;
		// First pass only counts monsters so battleEnemyLists can be sized once; e.g. floors with
		// 3, 2 and 4 monsters give wDataSize 9.
		DungeonFloor[] wDungeonFloors = startData.Floors;
		for ( int i1=0; i1<wDungeonFloors.Length; i1++ )
		{
			wDataSize += wDungeonFloors[i1].Monsters.Length;
		}
		
		//エネミーリストを作る		
		battleFloorLists = new BattleFloorList[wDungeonFloors.Length];
		battleEnemyLists = new BattleEnemyList[wDataSize];
		// From here wDataSize is the write index into battleEnemyLists; with the 3, 2, 4 example
		// the second floor's monsters land at 3 and 4, the third floor's at 5 to 8, ending at 9.
		wDataSize = 0;
		
		for ( int i1=0; i1<wDungeonFloors.Length; i1++ )
		{
			battleFloorLists[i1] = new BattleFloorList();
			battleFloorLists[i1].FloorId = wDungeonFloors[i1].FloorId;
			battleFloorLists[i1].FloorType = (int)wDungeonFloors[i1].FloorType;
			battleFloorLists[i1].FloorExp = wDungeonFloors[i1].Exp;
			

			// Defaults to 0 and is replaced only when dungeonProgress has a key for this floor's
			// FloorNo; the lookup uses FloorNo, not FloorId.
			battleFloorLists[i1].FloorProgress = 0;
			if( startData.dungeonProgress.ContainsKey( wDungeonFloors[i1].FloorNo ) )
			{
				battleFloorLists[i1].FloorProgress = startData.dungeonProgress[wDungeonFloors[i1].FloorNo];
				Debug.Log( "battleFloorLists["+i1+"].FloorProgress==="+battleFloorLists[i1].FloorProgress );
			}

			battleFloorLists[i1].Puzzle_board_form =  wDungeonFloors[i1].Puzzle_board_form;
			battleFloorLists[i1].StartMessageIds =  wDungeonFloors[i1].StartMessageIds;
			battleFloorLists[i1].EndMessageIds =  wDungeonFloors[i1].EndMessageIds;
			
			battleFloorLists[i1].StartName = wDungeonFloors[i1].StartName;
			battleFloorLists[i1].StartMessage = wDungeonFloors[i1].StartMessage;
			
			battleFloorLists[i1].EndName = wDungeonFloors[i1].EndName;
			battleFloorLists[i1].EndMessage = wDungeonFloors[i1].EndMessage;
			
			// Called after every floor field is set.
			battleFloorLists[i1].FixData();
			
			
			for ( int i2=0; i2<wDungeonFloors[i1].Monsters.Length; i2++ )
			{
				// The running index is passed as the id, so it counts across all floors, not
				// within one floor.
				battleEnemyLists[wDataSize] = CreateBattleEnemyListFromDungeonFloorMonster(wDungeonFloors[i1].Monsters[i2], wDataSize);
				wDataSize++;
			}
		}
		
		//タワー用：合体魔法生成情報
		battleInfo.CallFire 	= startData.CallFire;			// 使用可能ドロップ
		battleInfo.CallWater 	= startData.CallWater;			// 使用可能ドロップ
		battleInfo.CallGlass 	= startData.CallGlass;			// 使用可能ドロップ
		battleInfo.CallLight 	= startData.CallLight;			// 使用可能ドロップ
		battleInfo.CallDark		= startData.CallDark;			// 使用可能ドロップ
		
		// Quest mode always clears the brother magic flag, whatever the start data holds.
		battleInfo.BrotherAbility = 0;	// 兄弟魔法解放フラグ
		battleInfo.GameOverHint	= startData.GameOverHint;		// ゲームオーバー時のヒント
		
		// Shares the start data's artifact array rather than copying it.
		battlePlayerArtifactDatas = startData.DeckArtifacts;
	}
	
	
	/*
	 * ダンジョンスタート時に取得したデータを更新(マルチプレイ）
	 */
	public void UpdateForMultiQuest()
	{
		// Follows UpdateForQuest with these differences: DungeonId is not set and keeps its
		// earlier value, the stage limit and save fields and ExtraEpisodeMonsterCategoryId are
		// zeroed, StageSaveInfo is nulled, no unlockAbilityList pass runs, so every ArousalSkillId
		// stays 0, and the brother magic fields are copied from the start data.
		DungeonStartData startData = masterDataManager.Instance.worldQuestData.dungeonStartData;
		int worldStoryFlg = masterDataManager.Instance.worldQuestData.worldStoryFlg;

        // イベント専用データの設定更新
        UpdateForEvent();

		battleInfo.ClearBorderTurn = startData.ClearBorderTurn;
		battleInfo.Continuous = startData.Continuous;
		battleInfo.Treasure = startData.treasureBox;
		battleInfo.ExpView = startData.ExpView;
		battleInfo.SendLog = startData.sendLog;
		
		battleInfo.RandomSeed = startData.RandomSeed;
		battleInfo.FloorMax = startData.Floors.Length;		

		battleInfo.BgmId = startData.bgm.bgmId;
		battleInfo.BgmStart = startData.bgm.start;
		battleInfo.BgmLoop = startData.bgm.loop;

		battleInfo.BossBgmId = startData.bossBgm.bgmId;
		battleInfo.BossBgmStart = startData.bossBgm.start;
		battleInfo.BossBgmLoop = startData.bossBgm.loop;

		battleInfo.BossLastBgmId = startData.bossLastBgm.bgmId;
		battleInfo.BossLastBgmStart = startData.bossLastBgm.start;
		battleInfo.BossLastBgmLoop = startData.bossLastBgm.loop;
		battleInfo.BossLastBgmBorder = startData.BossLastBgmBorder;

		battleInfo.EpisodeBossBgmId = startData.episodeBossBgm.bgmId;
		battleInfo.EpisodeBossBgmStart = startData.episodeBossBgm.start;
		battleInfo.EpisodeBossBgmLoop = startData.episodeBossBgm.loop;

		battleInfo.AnimationType = worldStoryFlg;
		battleInfo.ContinueDropRatio = startData.ContinueDropRatio;
		
		battleInfo.EventItemUse = startData.EventItemUse;
		battleInfo.WeatherType = startData.WeatherType;
		battleInfo.BossWeatherType = startData.BossWeatherType;

		battleInfo.DungeonEnemySkill = startData.DungeonEnemySkill;
		// Zeroed whatever the start data says, unlike UpdateForQuest, which copies these values.
		battleInfo.StageLimitTurn = 0;
		battleInfo.StageLimitAlertTurn = 0;
		battleInfo.StageSave = 0;
		battleInfo.StageSaveInfo = null;
		battleInfo.CtrlStageSettingBf = startData.CtrlStageSettingBf;
		battleInfo.CtrlBossSettingBf = startData.CtrlBossSettingBf;
		battleInfo.ExtraEpisodeMonsterCategoryId = 0;
		
		battleInfo.FixData();
		
		//プレイヤーデッキのリストを作る
		DungeonDeckMonster[] wDungeonDeckMonsters = startData.DeckMonsters;
		// Filled in deck order, one entry per deck monster.
		battlePlayerMonsterLists = new BattlePlayerMonsterList[wDungeonDeckMonsters.Length];
		
		
		for ( int i1=0; i1<wDungeonDeckMonsters.Length; i1++ )
		{
			battlePlayerMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(wDungeonDeckMonsters[i1], i1);
		}
		
		//敵フロアーリストとエネミーリストを作る
		int wDataSize = 0;
		DungeonFloor[] wDungeonFloors = startData.Floors;
		for ( int i1=0; i1<wDungeonFloors.Length; i1++ )
		{
			wDataSize += wDungeonFloors[i1].Monsters.Length;
		}
		
		//エネミーリストを作る		
		battleFloorLists = new BattleFloorList[wDungeonFloors.Length];
		// Same two-pass sizing as the quest path: total monsters over all floors, then wDataSize
		// is reset to serve as the write index.
		battleEnemyLists = new BattleEnemyList[wDataSize];
		wDataSize = 0;
		
		for ( int i1=0; i1<wDungeonFloors.Length; i1++ )
		{
			battleFloorLists[i1] = new BattleFloorList();
			battleFloorLists[i1].FloorId = wDungeonFloors[i1].FloorId;
			battleFloorLists[i1].FloorType = (int)wDungeonFloors[i1].FloorType;
			battleFloorLists[i1].FloorExp = wDungeonFloors[i1].Exp;
			
			battleFloorLists[i1].FloorProgress = 0;
			// Progress is looked up by FloorNo and left at 0 when absent.
			if( startData.dungeonProgress.ContainsKey( wDungeonFloors[i1].FloorNo ) )
			{
				battleFloorLists[i1].FloorProgress = startData.dungeonProgress[wDungeonFloors[i1].FloorNo];
				Debug.Log( "battleFloorLists["+i1+"].FloorProgress==="+battleFloorLists[i1].FloorProgress );
			}
			
			battleFloorLists[i1].Puzzle_board_form =  wDungeonFloors[i1].Puzzle_board_form;
			battleFloorLists[i1].StartMessageIds =  wDungeonFloors[i1].StartMessageIds;
			battleFloorLists[i1].EndMessageIds =  wDungeonFloors[i1].EndMessageIds;
			
			battleFloorLists[i1].StartName = wDungeonFloors[i1].StartName;
			battleFloorLists[i1].StartMessage = wDungeonFloors[i1].StartMessage;
			
			battleFloorLists[i1].EndName = wDungeonFloors[i1].EndName;
			battleFloorLists[i1].EndMessage = wDungeonFloors[i1].EndMessage;
			
			battleFloorLists[i1].FixData();
			
			for ( int i2=0; i2<wDungeonFloors[i1].Monsters.Length; i2++ )
			{
				// Enemies are written in floor order, with the running index as id.
				battleEnemyLists[wDataSize] = CreateBattleEnemyListFromDungeonFloorMonster(wDungeonFloors[i1].Monsters[i2], wDataSize);
				wDataSize++;
			}
		}
		
		//合体魔法生成情報
		battleInfo.CallFire 	= startData.CallFire;			// 使用可能ドロップ
		battleInfo.CallWater 	= startData.CallWater;			// 使用可能ドロップ
		battleInfo.CallGlass 	= startData.CallGlass;			// 使用可能ドロップ
		battleInfo.CallLight 	= startData.CallLight;			// 使用可能ドロップ
		battleInfo.CallDark		= startData.CallDark;			// 使用可能ドロップ
		
		// Multiplayer is the only mode here that copies the brother magic flag, name and id list
		// from the start data.
		battleInfo.BrotherAbility = startData.BrotherAbility;	// 兄弟魔法解放フラグ
		battleInfo.BrotherAbilityName = startData.BrotherAbilityName;
		battleInfo.BrotherAbilityIdList = startData.BrotherAbilityIdList;
		battleInfo.GameOverHint	= startData.GameOverHint;		// ゲームオーバー時のヒント
		
		// Shares the start data's artifact array.
		battlePlayerArtifactDatas = startData.DeckArtifacts;
	}
	
	
	/*
	 * ダンジョンスタート時に取得したデータを更新(PvP）
	 */
	public void UpdateForPvP()
	{
		// Builds both PvP decks, the gimmick list and both artifact arrays along with the PvP
		// battle settings. Floors and enemies are not rebuilt, so battleFloorLists and
		// battleEnemyLists keep whatever they held before, and battleInfo.FixData is not called on
		// this path.
		DungeonStartData startData = masterDataManager.Instance.worldQuestData.dungeonStartData;

        // イベント専用データの設定更新
        UpdateForEvent();

		//ダンジョンＩＤ
		battleInfo.DungeonId = GameManager.instance.SelectDungeonId;
		
		// PvP also records the arena battle id, which the other modes do not set.
		battleInfo.arenaBattleId = startData.ArenaBattleId;
		
		//パズルシード値
		battleInfo.RandomSeed = startData.RandomSeed;
		battleInfo.StageName = startData.stageName;
		//タワー用：ターンリミット
		battleInfo.TurnLimit = startData.TurnLimit;
		//ダメージ計算用
		battleInfo.PieceCoefficient = startData.PieceCoefficient;		//パズル数影響度
		battleInfo.ComboCoefficient = startData.ComboCoefficient;		//コンボ影響度
		battleInfo.AttackCoefficientNormal = startData.AttackCoefficientNormal;	//ドロップ比乗算値（通常）
		battleInfo.AttackCoefficientBad = startData.AttackCoefficientBad;		//ドロップ比乗算値（不利）
		battleInfo.AttackCoefficientGood = startData.AttackCoefficientGood;		//ドロップ比乗算値（有利）
		//ターン変更タイプ (0:1ターン=1スキル使用 1:1ターン=2スキル使用 2:2ターン=1スキル使用 3:2ターン=2スキル使用)
		battleInfo.TurnChangeType = startData.TurnChangeType;
		//フィーバー条件
		battleInfo.FirstRefresh = startData.FirstRefresh;
		battleInfo.FirstRefreshBoarderNum = startData.FirstRefreshBoarderNum;
		battleInfo.FirstRefreshNum = startData.FirstRefreshNum;
		
		battleInfo.BattleLimitTurn = startData.BattleLimitTurn;
		
		battleInfo.Reversal = startData.Reversal;
		battleInfo.ReversalValue1 = startData.ReversalValue1;
		battleInfo.ReversalValue2 = startData.ReversalValue2;

		battleInfo.Puzzle_board_form = startData.puzzleBoardForm;

		battleInfo.AbilityHpCoefficient = startData.AbilityHpCoefficient;

		battleInfo.BackgroundId = startData.backgroundId;
		battleInfo.Background = startData.backgroundTexture;

		battleInfo.BgmId = startData.bgm.bgmId;
		battleInfo.BgmStart = startData.bgm.start;
		battleInfo.BgmLoop = startData.bgm.loop;

		battleInfo.WeatherType = startData.WeatherType;

		// Stage limit, save and control settings are all zeroed here, including the two Ctrl
		// values that the quest paths copy.
		battleInfo.StageLimitTurn = 0;
		battleInfo.StageLimitAlertTurn = 0;
		battleInfo.StageSave = 0;
		battleInfo.StageSaveInfo = null;
		battleInfo.CtrlStageSettingBf = 0;
		battleInfo.CtrlBossSettingBf = 0;
		battleInfo.ExtraEpisodeMonsterCategoryId = 0;
		
		//プレイヤーデッキのリストを作る
		DungeonDeckMonster[] wDungeonDeckMonsters = startData.DeckMonsters;
		// Own deck, one entry per deck monster in slot order.
		battlePlayerMonsterLists = new BattlePlayerMonsterList[wDungeonDeckMonsters.Length];
		
		
		for ( int i1=0; i1<wDungeonDeckMonsters.Length; i1++ )
		{
			battlePlayerMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(wDungeonDeckMonsters[i1], i1);
		}
		
		//敵プレイヤーデッキのリストを作る
		DungeonDeckMonster[] wDungeonEnemyDeckMonsters = startData.EnemyDeckMonsters;
		// The opponent's deck goes through the same factory, with indices restarting at 0 so both
		// decks are indexed independently.
		battleEnemyPlayerMonsterLists = new BattlePlayerMonsterList[wDungeonEnemyDeckMonsters.Length];
		
		for ( int i1=0; i1<wDungeonEnemyDeckMonsters.Length; i1++ )
		{
			battleEnemyPlayerMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(wDungeonEnemyDeckMonsters[i1], i1);
		}
		
		//ダメージ計算用
		battleInfo.CallFire 	= startData.CallFire;			// 使用可能ドロップ
		battleInfo.CallWater 	= startData.CallWater;			// 使用可能ドロップ
		battleInfo.CallGlass 	= startData.CallGlass;			// 使用可能ドロップ
		battleInfo.CallLight 	= startData.CallLight;			// 使用可能ドロップ
		battleInfo.CallDark		= startData.CallDark;			// 使用可能ドロップ

		//ランブル専用属性情報
		battleInfo.StageAttribute 		= startData.StageAttribute;
		battleInfo.StageAttributeValue 	= startData.StageAttributeValue;

		//ダメージ計算用：兄弟魔法解放フラグ
		battleInfo.BrotherAbility = 0;
		
		//ギミック情報情報作成
		DungeonGimmickData[] arrGimmick = startData.GimmickData;
		// One gimmick per entry of GimmickData, in the same order.
		battleGimmickLists = new BattleGimmickList[arrGimmick.Length];
		
		
		for ( int i1=0; i1<arrGimmick.Length; i1++ )
		{
			battleGimmickLists[i1] = CreateBattleGimmick(arrGimmick[i1]);
		}
		
		battlePlayerArtifactDatas = startData.DeckArtifacts;
		// Both artifact arrays share the start data's arrays.
		battleEnemyArtifactDatas = startData.EnemyDeckArtifacts;
	}
	
	
	/*
	 * ダンジョンスタート時に取得したデータを更新(ランブル）
	 */
	public void UpdateForRumble()
	{
		// Builds only rumble data: battle settings and a fixed four-entry participant list. It
		// does not call UpdateForEvent, set DungeonId or touch battlePlayerMonsterLists, the floor
		// lists or the enemy lists.
		DungeonStartData startData = masterDataManager.Instance.worldQuestData.dungeonStartData;
		
		//パズルシード値
		battleInfo.RandomSeed = startData.RandomSeed;
		battleInfo.StageName = startData.stageName;
		//タワー用：ターンリミット
		battleInfo.TurnLimit = startData.TurnLimit;
		//ダメージ計算用
		battleInfo.PieceCoefficient = startData.PieceCoefficient;		//パズル数影響度
		battleInfo.ComboCoefficient = startData.ComboCoefficient;		//コンボ影響度
		battleInfo.AttackCoefficientNormal = startData.AttackCoefficientNormal;	//ドロップ比乗算値（通常）
		battleInfo.AttackCoefficientBad = startData.AttackCoefficientBad;		//ドロップ比乗算値（不利）
		battleInfo.AttackCoefficientGood = startData.AttackCoefficientGood;		//ドロップ比乗算値（有利）
		
		battleInfo.BattleLimitTurn = startData.BattleLimitTurn;

		battleInfo.Puzzle_board_form = startData.puzzleBoardForm;

		battleInfo.AbilityHpCoefficient = startData.AbilityHpCoefficient;

		battleInfo.BackgroundId = startData.backgroundId;
		battleInfo.Background = startData.backgroundTexture;

		battleInfo.BgmId = startData.bgm.bgmId;
		battleInfo.BgmStart = startData.bgm.start;
		battleInfo.BgmLoop = startData.bgm.loop;

		battleInfo.WeatherType = startData.WeatherType;

		battleInfo.StageLimitTurn = 0;
		battleInfo.StageLimitAlertTurn = 0;
		battleInfo.StageSave = 0;
		battleInfo.StageSaveInfo = null;
		battleInfo.CtrlStageSettingBf = 0;
		battleInfo.CtrlBossSettingBf = 0;
		battleInfo.ExtraEpisodeMonsterCategoryId = 0;
		
		// 参加者情報を作成(ランブルは4人固定)
		battleRumbleUserList = new BattleRumbleUserList[4];
		
		// ユーザー1
		battleRumbleUserList[0] = new BattleRumbleUserList();
		// The first participant's id comes from NpOAuthController.getUserId(); the other three get
		// the fixed ids 2, 3 and 4, and all four names are fixed strings.
		battleRumbleUserList[0].UserId	= NpOAuthController.getUserId();
		battleRumbleUserList[0].UserName	= "player1";

		DungeonDeckMonster[]	dungeonDeckMonsters	= null;
		dungeonDeckMonsters	= startData.DeckMonsters;
		// Every participant's deck is built from the same startData.DeckMonsters, so the four
		// decks hold equal values but separate objects, because the factory creates a new entry on
		// each call.
		battleRumbleUserList[0].DeckMonsterLists = new BattlePlayerMonsterList[dungeonDeckMonsters.Length];
		
		for ( int i1=0; i1<dungeonDeckMonsters.Length; i1++ )
		{
			battleRumbleUserList[0].DeckMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(dungeonDeckMonsters[i1], i1);
		}

		// ユーザー1 クリティカル魔法
		battleRumbleUserList[0].RumbleInstantDeckMonsterLists = new BattleRumbleInstatMonsterList[1];
		// Each participant gets exactly one instant entry, made from its own UserId; the guardian
		// monster below is built the same way.
		for ( int i1=0; i1<battleRumbleUserList[0].RumbleInstantDeckMonsterLists.Length; i1++ )
		{
			battleRumbleUserList[0].RumbleInstantDeckMonsterLists[i1] = CreateBattleRumbleInstantMonsterListFromDungeonDeckInstantMonster(battleRumbleUserList[0].UserId);
		}

		// ユーザー1 守護モンスター
			battleRumbleUserList[0].RumbleGuardianMonster = CreateBattleRumbleGuardianMonsterFromDungeonDeckGuardianMonster(battleRumbleUserList[0].UserId);
		
		// ユーザー2
		battleRumbleUserList[1] = new BattleRumbleUserList();
		// Fixed id for the second participant; the third and fourth follow as 3 and 4.
		battleRumbleUserList[1].UserId	= 2;
		battleRumbleUserList[1].UserName	= "player2";

		dungeonDeckMonsters	= startData.DeckMonsters;
		// Built from the same deck data as the first participant.
		battleRumbleUserList[1].DeckMonsterLists = new BattlePlayerMonsterList[dungeonDeckMonsters.Length];
		
		for ( int i1=0; i1<dungeonDeckMonsters.Length; i1++ )
		{
			battleRumbleUserList[1].DeckMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(dungeonDeckMonsters[i1], i1);
		}
		
		// ユーザー2 クリティカル魔法
		battleRumbleUserList[1].RumbleInstantDeckMonsterLists = new BattleRumbleInstatMonsterList[1];
		for ( int i1=0; i1<battleRumbleUserList[1].RumbleInstantDeckMonsterLists.Length; i1++ )
		{
			battleRumbleUserList[1].RumbleInstantDeckMonsterLists[i1] = CreateBattleRumbleInstantMonsterListFromDungeonDeckInstantMonster(battleRumbleUserList[1].UserId);
		}
		
		// ユーザー2 守護モンスター
			battleRumbleUserList[1].RumbleGuardianMonster = CreateBattleRumbleGuardianMonsterFromDungeonDeckGuardianMonster(battleRumbleUserList[1].UserId);
		
		// ユーザー3
		battleRumbleUserList[2] = new BattleRumbleUserList();
		battleRumbleUserList[2].UserId	= 3;
		battleRumbleUserList[2].UserName	= "player3";

		dungeonDeckMonsters	= startData.DeckMonsters;
		// Same deck source again for the third participant.
		battleRumbleUserList[2].DeckMonsterLists = new BattlePlayerMonsterList[dungeonDeckMonsters.Length];
		
		for ( int i1=0; i1<dungeonDeckMonsters.Length; i1++ )
		{
			battleRumbleUserList[2].DeckMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(dungeonDeckMonsters[i1], i1);
		}
		
		// ユーザー3 クリティカル魔法
		battleRumbleUserList[2].RumbleInstantDeckMonsterLists = new BattleRumbleInstatMonsterList[1];
		for ( int i1=0; i1<battleRumbleUserList[2].RumbleInstantDeckMonsterLists.Length; i1++ )
		{
			battleRumbleUserList[2].RumbleInstantDeckMonsterLists[i1] = CreateBattleRumbleInstantMonsterListFromDungeonDeckInstantMonster(battleRumbleUserList[2].UserId);
		}
		
		// ユーザー3 守護モンスター
			battleRumbleUserList[2].RumbleGuardianMonster = CreateBattleRumbleGuardianMonsterFromDungeonDeckGuardianMonster(battleRumbleUserList[2].UserId);
		
		// ユーザー4
		battleRumbleUserList[3] = new BattleRumbleUserList();
		battleRumbleUserList[3].UserId	= 4;
		battleRumbleUserList[3].UserName	= "player4";

		dungeonDeckMonsters	= startData.DeckMonsters;
		// Same deck source for the fourth participant.
		battleRumbleUserList[3].DeckMonsterLists = new BattlePlayerMonsterList[dungeonDeckMonsters.Length];
		
		for ( int i1=0; i1<dungeonDeckMonsters.Length; i1++ )
		{
			battleRumbleUserList[3].DeckMonsterLists[i1] = CreateBattlePlayerMonsterListFromDungeonDeckMonster(dungeonDeckMonsters[i1], i1);
		}
		
		// ユーザー4 クリティカル魔法
		battleRumbleUserList[3].RumbleInstantDeckMonsterLists = new BattleRumbleInstatMonsterList[1];
		for ( int i1=0; i1<battleRumbleUserList[3].RumbleInstantDeckMonsterLists.Length; i1++ )
		{
			battleRumbleUserList[3].RumbleInstantDeckMonsterLists[i1] = CreateBattleRumbleInstantMonsterListFromDungeonDeckInstantMonster(battleRumbleUserList[3].UserId);
		}
		
		// ユーザー4 守護モンスター
			battleRumbleUserList[3].RumbleGuardianMonster = CreateBattleRumbleGuardianMonsterFromDungeonDeckGuardianMonster(battleRumbleUserList[3].UserId);
		
	}
	
	
	
	/*
	 * ダンジョンデッキのモンスターからモンスターデータを作る
	 */
	BattlePlayerMonsterList CreateBattlePlayerMonsterListFromDungeonDeckMonster(DungeonDeckMonster data, int id)
	{
		// Copies the deck monster's stats, skills, parameter boosts and weapon data. It resets
		// both arousal skill values to 0, so only the quest path's unlockAbilityList pass sets
		// them. FixData runs last, after every field is in place.
		BattlePlayerMonsterList ret = new BattlePlayerMonsterList();
		ret.OwnerUserId			= data.OwnerUserId;
		ret.UserMonsterId		= data.UserMonsterId;
		ret.MonsterId			= data.MonsterId;
		ret.Soul				= data.Soul;
		ret.Level				= data.Level;
		ret.Brother				= data.Brother;
		ret.Hp					= data.Hp;
		ret.Attack				= data.Attack;
		ret.AbilitySkillId		= data.AbilityId;
		ret.BattleSkillIdList	= data.ActionSkillIdList;
		ret.ArousalSkillId		= 0;
		ret.ArousalSkillLot		= 0;
		ret.ParameterUp			= data.ParameterUp;
		ret.WeaponData = data.WeaponData;
		
		ret.FixData();
		
		return ret;
	}
	
	/*
	 * ダンジョンフロアーのモンスターから敵モンスターデータを作る
	 */
	BattleEnemyList CreateBattleEnemyListFromDungeonFloorMonster(DungeonFloorMonster data, int id)
	{
		// Copies the floor monster's stats, attack timing, size, escape values and boss flag. Drop
		// fields start at 0 and are filled only from drops with a positive AssetNum.
		BattleEnemyList ret = new BattleEnemyList();
		ret.WolrdEnemyId		= data.WorldEnemyId;
		ret.MonsterId			= data.MonsterId;
		ret.MonsterType			= data.MonsterType;
		ret.Floor				= data.FloorNo;
		ret.Hp					= data.Hp;
		ret.Attack				= data.Attack;
		ret.Deffence			= data.Defense;
		ret.AttackTargetType	= data.AttackTargetType;
		ret.FirstAttackTern		= data.InitAttackInterval;
		ret.AttackTern			= data.AttackInterval;
		ret.Scale				= data.Size;
		ret.Escape_trun			= data.Escape_trun;
		ret.Escape				= data.Escape;
		ret.DropMonsterId		= 0;
		ret.DropMana			= 0;
		ret.DropExp				= 0;
		ret.Boss				= data.isBoss;
		
		// A drop with AssetNum 0 or less is skipped, and a category other than the three checked
		// is ignored.
		for ( int i1=0; i1<data.Drops.Length; i1++ )
		{
			if ( data.Drops[i1].AssetNum > 0 )
			{
				// A monster drop overwrites the earlier one, so the last positive monster drop
				// wins; mana and experience instead add up, e.g. money drops of 50 and 30 give
				// DropMana 80.
				if ( data.Drops[i1].AssetCategoryId == AssetData.CATEGORY.MONSTER )
				{
					ret.DropMonsterId = data.Drops[i1].AssetValue;
				}
				else if ( data.Drops[i1].AssetCategoryId == AssetData.CATEGORY.GAME_MONEY )
				{
					ret.DropMana += data.Drops[i1].AssetNum;
				}
				else if ( data.Drops[i1].AssetCategoryId == AssetData.CATEGORY.MONSTER_EXP )
				{
					ret.DropExp += data.Drops[i1].AssetNum;
				}
			}
		}
		
		// Replaces the default AI object that the BattleEnemyList constructor created.
		ret.AiData = data.AI;
		
		// Called after MonsterId is set, since the lookup of attribute and the other values
		// depends on it.
		ret.FixData();
		
		return ret;
	}


	/*
	 * ギミックデータを作る
	 */
	BattleGimmickList CreateBattleGimmick(DungeonGimmickData data)
	{
		// Copies the four gimmick values only; unlike the other factories, it makes no FixData
		// call.
		BattleGimmickList ret = new BattleGimmickList();
		
		ret.Type		= data.Type;
		ret.Num			= data.Num;
		ret.Point		= data.Point;
		ret.Turn		= data.Turn;
		
		return ret;
	}


	/*
	 * ダンジョンデッキのクリティカル魔法
	 */
	BattleRumbleInstatMonsterList CreateBattleRumbleInstantMonsterListFromDungeonDeckInstantMonster(int _userId)
	{
		// Every value except the owner id is fixed, with UserMonsterId 0 and MonsterId and SkillId
		// 1, independent of the start data.
		BattleRumbleInstatMonsterList ret = new BattleRumbleInstatMonsterList();
		ret.OwnerUserId			= _userId;
		ret.UserMonsterId		= 0;
		ret.MonsterId			= 1;
		ret.SkillId				= 1;
		
		ret.FixData();
		
		return ret;
	}
	/*
	 * ダンジョンデッキの守護モンスター
	 */
		BattleRumbleGuardianMonster CreateBattleRumbleGuardianMonsterFromDungeonDeckGuardianMonster(int _userId)
	{
		// Like the instant entry, only the owner varies; MonsterId, AbilityId and the
		// underscore-separated BoardForm string are the same for every participant.
		BattleRumbleGuardianMonster ret = new BattleRumbleGuardianMonster();
		ret.OwnerUserId			= _userId;
		ret.UserMonsterId		= 0;
		ret.MonsterId			= 1;
		ret.AbilityId			= 1;
		ret.BoardForm			= "0_0_0_0_0_0_0_0_1_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0";
		
		ret.FixData();
		
		return ret;
	}
}
