/*
 * Holds one player's battle state: profile and ranking data, unit, helper and guardian data, board
 * piece counts, ability and weapon effect values, NPC AI settings and relic data. The constructor
 * allocates the fixed-size arrays. The methods keep four things: the per-turn list of used skills,
 * piece-call weights per colour, stocked dark pieces, and board-heal points with their effect
 * flag. Per-colour arrays have five slots and are indexed by gb2Puzzle._PZL_TYPE values, so those
 * values must be 0..4.
 */
using UnityEngine;
using System.Collections.Generic;

public class battlePlayerData
{
	// NPCのAI定数
	public enum npcAiType
	{
		skillNone = 0,			// 未設定
		skillLevel1 = 1,		// スキル優先度１を優先
		skillLevel2 = 2,		// スキル優先度２を優先
		skillLevel3 = 3,		// スキル優先度３を優先
	}

	public int							playerUserId;			// ユーザーID
	public string						playerName;				// 名前
	public int							playerTitleId;			// 称号
	public int							playerFrameId;			// フレーム
	public int							playerRanking;			// ランキング
	public int							playerWinNum;			// 連勝データ
	public int							playerWeaklyPoint;		// 弱体ポイント
	public int							playerRoomId;			// プレイヤールームID
	public int							playerArenaClassId;		// アリーナクラスID
	public int							playerNoSelectCount;	// ユニット選択未感知
	public bool							playerFlag;				// プレイヤーフラグ

	public int							rumbleTargetUserId;		// 対戦相手ユーザーID
	public int							rumbleTargetUnitIndex;	// 対戦相手ユニットインデックス
	public int							rumbleSeed;				// バトル開始時乱数シード値
	public int							rumbleHpPercent;		// バトル開始時残りHP(%)

	/// <summary>
	/// The constructor does not assign these three references, so they start as null.
	/// </summary>
	public gb2PlayerUnit[]				unitData;				// プレイヤーユニットデータ
	public battlePlayerSubUnit[]		subUnitData;			// プレイヤー助っ人データ
	public battlePlayerGuardian			guardianData;			// ガーディアンデータ
	public int[]						pieceDeleteNum;			// 連続で消した回数
	public int[]						boardPieceNum;			// ボード上のピースの数
	public int[]						boardCoreNum;			// ボード上のピースコアの数
	public int[]						boardPieceStatusNum;	// ボード上のピースステータスの数
	public int							pzlMatch;				// ピース消した手数(盤面生成関連)
	public int							beforeTurnComboNum;		// 前のターンでのコンボ数

	public int[]						abilityCallLot;				// パズル属性値
	public float						abilityTimeExtensionValue;	// アビリティ効果：制限時間延長
	public float						abilityTimeReductionValue;	// アビリティ効果：制限時間短縮
	public List<battleMain.MAGIC_HAND_DATA> magicHandDataList;		// パズル混乱・ソート・操作スキル
	public int[]						abilityCoreBreakerPoint;	// アビリティ効果：コアブレイカー発動率
	public int[]						abilityPieceGuardLot;		// アビリティ効果：パズル強化発動率
	public bool[]						abilityPieceGuardJudge;		// アビリティ効果：パズル強化判定
	public int							abilityAllAttackDefense;	// アビリティ効果：与ダメ、被ダメ、属性値共通化、回復量、被回復量
	public bool							abilityBadConditionBrainWashingAttack;	// アビリティ効果：異常状態時にかき乱す攻撃
	public bool							abilityParalysPieceMove;	// アビリティ効果：異常状態時にかき乱す攻撃
	public int							abilityNormalAttackGuard;	// アビリティ効果：通常攻撃ダメージ軽減（起動スキルランダム選択）
	public int							abilityHardModeAttackUp;	// アビリティ効果：HARDモード時の攻撃力上昇
	
	// TD4限定
	public int							pvpActionUnitNum;		// PVPポジションチェンジ後に行動出来るユニット数.
	public bool							pvpReversal;			// PVP側攻撃属性反転フラグ
	public bool							pvpInvocationReversal;	// PVP側属性耐性反転フラグ
	public List<int>					turnUseSkillIdList;		// ターン中に使用済みのスキルID
	public battlePlayerArtifactData		artifactData;				// レリックデータ

	public bool m_isNpc;	// NPCフラグ
	public int m_npcAiType; // NPCのAIタイプ
	public int m_npcAiSkillPriorityIndex;	// NPCのAI　次に使用するスキルの優先度

	public int[] m_weaponCallLot;	// ピースコール: 呼び出される確率(1バトル限定の武器効果)
	public int m_weaponStockPieceDarkness;	// 溜められたダークピース数(パ`プ`ル武器専用)
	public int m_weaponHealBoardPoint;	// 盤面回復用ポイント
	public bool m_weaponHealEffectFlag;	// 回復エフェクトを表示するフラグ
	public int[] m_pieceSealedLot;	// 封印ピース数


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public battlePlayerData () 
	{
		pvpReversal				= false;
		pvpInvocationReversal	= false;
		abilityParalysPieceMove = false;
		playerNoSelectCount		= 0;
		abilityAllAttackDefense	= 0;

		// The array sizes are fixed here. Code that indexes them must stay within these bounds: 5
		// for piece colours, 7 and 3 for the others.
		pieceDeleteNum			= new int[5] ;
		boardPieceNum			= new int[5] ;
		boardCoreNum			= new int[7] ;
		boardPieceStatusNum		= new int[3];

		abilityCallLot			= new int[5];
		// New int arrays already hold 0, so this loop and the two like it leave the values
		// unchanged.
		for( int i = 0; i < abilityCallLot.Length; ++i) {
			abilityCallLot[i] = 0;
		}

		magicHandDataList		= new List<battleMain.MAGIC_HAND_DATA>();
		abilityCoreBreakerPoint	= new int[7] ;
		abilityPieceGuardLot	= new int[3] ;
		abilityPieceGuardJudge	= new bool[3];

		turnUseSkillIdList		= new List<int>();
		// The list was just created, so Clear has nothing to remove.
		turnUseSkillIdList.Clear();

		artifactData = new battlePlayerArtifactData();

		// NPC関連
		m_isNpc = false;
		m_npcAiType = 0;
		m_npcAiSkillPriorityIndex = 0;

		// 2015.01.09 TD5-339 対応□
		abilityNormalAttackGuard = 0;

		// ARENA HARD 2015.05.20
		abilityHardModeAttackUp = 0;

		// TD5 用
		abilityTimeReductionValue	= 0.0f;

		m_weaponCallLot				= new int[5];
		for( int i = 0; i < m_weaponCallLot.Length; ++i) {
			m_weaponCallLot[i] = 0;
		}

		m_weaponStockPieceDarkness	= 0;
		m_weaponHealBoardPoint		= 0;
		m_weaponHealEffectFlag		= false;

		m_pieceSealedLot			= new int[5];
		for( int i = 0; i < m_pieceSealedLot.Length; ++i) {
			m_pieceSealedLot[i] = 0;
		}
	}

	/// <summary>
	/// ターン終了時の処理
	/// </summary>
	public void turnEnd() {
		//毎ターンリセット
		turnUseSkillIdList.Clear();
	}

    /// <summary>
    /// 使用スキルの登録
    /// </summary>
	public void setTurnUseSkillId(int _skillId) {
		// The Contains check keeps the list free of duplicates. Registering the same id twice
		// leaves one entry until turnEnd clears the list.
		if(turnUseSkillIdList.Contains(_skillId) == false) {
			turnUseSkillIdList.Add(_skillId);
		}
	}    

    /// <summary>
    /// 使用スキルのチェック
    /// </summary>
	public bool checkTurnUseSkillId(int _skillId) {
		// True for any id registered since the last turnEnd.
		return turnUseSkillIdList.Contains(_skillId);
	}

	// パズルコール アビリティ・武器を厘汐
	public int getCallLot(int _color) {
		// Ability weight plus weapon weight minus the sealed count for that colour. Example: 10 +
		// 20 − 5 = 25. _color must be 0..4 for all three arrays.
		return abilityCallLot[_color] + m_weaponCallLot[_color] - m_pieceSealedLot[_color];
	}

	// パズルコール 武器を登h
	public void setWeaponCall(int _callAttribute, int _callValue) {
		// -1 means no colour matched. Any attribute other than the five listed leaves the array
		// unchanged.
		int colorIndex = -1;
		if( _callAttribute == (int)BattleEquipWeaponEffectCalc.PieceType.PIECE_FIRE) {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_RED;
		}
		else if( _callAttribute == (int)BattleEquipWeaponEffectCalc.PieceType.PIECE_WATER)   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE;
		}
		else if( _callAttribute == (int)BattleEquipWeaponEffectCalc.PieceType.PIECE_WOOD)   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN;
		}
		else if( _callAttribute == (int)BattleEquipWeaponEffectCalc.PieceType.PIECE_LIGHT)   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW;
		}
		else if( _callAttribute == (int)BattleEquipWeaponEffectCalc.PieceType.PIECE_DARK)   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE;
		}
		// Keeps the highest value per colour rather than summing: calls of 10, 30 and then 20
		// leave 30.
		if( colorIndex != -1 && m_weaponCallLot[colorIndex] < _callValue ) {
			m_weaponCallLot[colorIndex] = _callValue;
		}
	}

	// パ`プ`ル武器使用分のダークピース数
	public int getStockPieceDarkness() {
		return m_weaponStockPieceDarkness;
	}

	public void clearStockPieceDarkness() {
		m_weaponStockPieceDarkness = 0;
	}
	/// <summary>
	/// The stock only grows through this method until clearStockPieceDarkness sets it back to 0.
	/// </summary>
	public void addPieceDarkness(int _num) {
		m_weaponStockPieceDarkness += _num;
	}

	// 盤面回復アビリティ
	public void addHealBoardPoint(int _point) {
		//bf cf c.f~ff
		m_weaponHealBoardPoint += _point;
		// Every add raises the effect flag, even when _point is 0. Only clearHealBoardPoint lowers
		// it again.
		m_weaponHealEffectFlag = true;
	}
	public int getHealBoardPoint() {
		//bf cfifb
		return m_weaponHealBoardPoint;
	}
	public void clearHealBoardPoint() {
		//bf c_cfc~ff
		m_weaponHealBoardPoint = 0;
		// Points and flag are reset together, so after a clear no effect is pending.
		m_weaponHealEffectFlag = false;
	}

	// 封印ピースの登録
	public void setPieceSealedLot(gb2Puzzle._PZL_TYPE _sealedPieceType, int _sealedValue) {
		// Each listed colour maps to its own int value, so colorIndex ends up as
		// (int)_sealedPieceType for these five types. Any other type is ignored.
		int colorIndex = -1;
		if( _sealedPieceType == gb2Puzzle._PZL_TYPE._PZL_TYPE_RED) {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_RED;
		}
		else if( _sealedPieceType == gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE )   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE;
		}
		else if( _sealedPieceType == gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN )   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN;
		}
		else if( _sealedPieceType == gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW )   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW;
		}
		else if( _sealedPieceType == gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE )   {
			colorIndex = (int)gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE;
		}
		if( colorIndex != -1 ) {
			// Sealed values add up instead of taking the maximum: 3 and then 2 gives 5.
			m_pieceSealedLot[colorIndex] += _sealedValue;
		}
	}

	// 封印ピースのクリア
	public void clearPieceSealedLot() {
		// Resets only the sealed counts. Ability and weapon call weights are left as they are.
		for( int i = 0; i < m_pieceSealedLot.Length; ++i) {
			m_pieceSealedLot[i] = 0;
		}
	}

}
