using UnityEngine;

/// <summary>
/// バトルメイン
/// </summary>
public partial class battleMain: MonoBehaviour {
	#region 列挙型
	/// <summary>
	/// アーティファクトカットイン
	/// </summary>
	public enum _SEQ_ARTIFACT_CUTIN: int {
		/// <summary>
		/// The steps count up from 0 in the order the cut-in plays. Each *_INIT value comes
		/// directly before the step it prepares, so advancing by one moves from setup to the
		/// running phase.
		/// </summary>
		INIT = 0,           // 初期化
		PLAY_MAIN_ANIME_INIT,	// メインアニメーション初期化
		PLAY_MAIN_ANIME,		// メインアニメーション
		PLAY_EFFECT_ANIME_INIT,		// エフェクトアニメーション
		PLAY_EFFECT_ANIME,		// エフェクトアニメーション
		PLAY_EFFECT_VALUE_ANIME_INIT,		// エフェクト内数値アニメーション
		PLAY_EFFECT_VALUE_ANIME,		// エフェクト内数値アニメーション
		PLAY_END_ANIME_INIT,		// エンドアニメーション
		PLAY_END_ANIME,		// エンドアニメーション
		END                 // 終了
	};
	/// <summary>
	/// ユニット攻撃終了のチェック
	/// </summary>
	public enum _SEQ_CHECK_UNIT_ATTACK_END: int {
		/// <summary>
		/// The values start at 0 and increase by one in declaration order. Adding a member in the
		/// middle shifts every value after it.
		/// </summary>
		INIT = 0,	// 初期化
		ATTACK_CHECK,	// 攻撃チェック
		WAIT,	// 待ち
		END	// 終了
	};
	/// <summary>
	/// 敵コア効果
	/// </summary>
	public enum _SEQ_ENEMY_CORE_EFFECT:int {
		/// <summary>
		/// Healing comes before the armour colour change here. Swapping the members swaps their
		/// numeric order as well.
		/// </summary>
		_SEQ_ENEMY_CORE_EFFECT_INIT = 0,
		_SEQ_ENEMY_CORE_EFFECT_HEAL_INIT,  // 敵ＨＰ回復初期化
		_SEQ_ENEMY_CORE_EFFECT_HEAL,		// 敵ＨＰ回復
		_SEQ_ENEMY_CORE_EFFECT_COLOR_CHANGE_INIT,	// 敵鎧色変更初期化
		_SEQ_ENEMY_CORE_EFFECT_COLOR_CHANGE,	// 敵鎧色変更
		_SEQ_ENEMY_CORE_EFFECT_END,	//	敵コア効果終了
	}
	/// <summary>
	/// 敵脱出
	/// </summary>
	public enum _SEQ_ENEMY_ESCAPE:int {
		/// <summary>
		/// There are three steps: setup, the escape itself, and the end.
		/// </summary>
		_SEQ_ENEMY_ESCAPE_INIT = 0,		// 初期化
		_SEQ_ENEMY_ESCAPE_MAIN,			// 逃走する
		_SEQ_ENEMY_ESCAPE_END,			// 終了
	}
	/// <summary>
	/// 敵スキル破壊
	/// </summary>
	public enum _SEQ_ENEMY_SKILL_DESTRUCT: int {
		/// <summary>
		/// The enemy takes damage before the player does, and the enemy death check runs only after
		/// both. Reordering the members changes that sequence.
		/// </summary>
		_SEQ_ENEMY_SKILL_DESTRUCT_INIT = 0,		// 初期化
		_SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DAMAGE_INIT,	// 敵ダメージ初期化
		_SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DAMAGE,	// 敵ダメージ
		_SEQ_ENEMY_SKILL_DESTRUCT_PLAYER_DAMAGE_INIT,	// プレイヤーダメージ初期化
		_SEQ_ENEMY_SKILL_DESTRUCT_PLAYER_DAMAGE,	// プレイヤーダメージ
		_SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DEAD_CHECK_INIT,	// 敵死亡チェック初期化
		_SEQ_ENEMY_SKILL_DESTRUCT_ENEMY_DEAD_CHECK,	// 敵死亡チェック
		_SEQ_ENEMY_SKILL_DESTRUCT_END,			// 終了
	}
	/// <summary>
	/// 敵スキル変身
	/// </summary>
	public enum _SEQ_ENEMY_SKILL_TRANSFORM: int {
		/// <summary>
		/// The actual transformation sits between the start and end effects. Each effect has its
		/// own INIT step just before it.
		/// </summary>
		INIT = 0,			// 初期化
		START_EFFECT_INIT,		// 開始エフェクト初期化
		START_EFFECT,		// 開始エフェクト
		TRANSFORM,		// 変身
		END_EFFECT_INIT,		// 終了エフェクト初期化
		END_EFFECT,		// 終了エフェクト
		END,		// 終了
	}
	/// <summary>
	/// エクストラデバフ
	/// </summary>
	public enum _SEQ_EXTRA_DEBUFF: int {
		/// <summary>
		/// The unit effects bracket the enemy effect. The unit end effect follows the enemy effect,
		/// so the enemy effect plays while the unit effect is still open.
		/// </summary>
		INIT = 0,			// 初期化
		START_WAIT,		// 開始待ち
		UNIT_START_EFFECT_INIT, //ユニット開始エフェクト初期化
		UNIT_START_EFFECT,		// ユニット開始エフェクト
		UNIT_EFFECT_WAIT, //ユニットエフェクト待ち
		ENEMY_EFFECT_INIT, //敵エフェクト初期化
		ENEMY_EFFECT,		// 敵エフェクト
		UNIT_END_EFFECT_INIT, //ユニット終了エフェクト初期化
		UNIT_END_EFFECT,		// ユニット終了エフェクト
		END,		// 終了
	}
	/// <summary>
	/// エクストラエピソード
	/// </summary>
	public enum _SEQ_EXTRA_EPISODE: int {
		INIT = 0,		// 初期化
		CUTIN_INIT,		// カットイン初期化
		CUTIN,		// カットイン
		CUTIN_END,		// カットイン終了
		END,		// 終了
	}
	/// <summary>
	/// フィールド効果
	/// </summary>
	public enum _SEQ_FIELD_EFFECT: int {
		/// <summary>
		/// The effect is loaded before it plays. The caption shown afterwards has its own INIT/run
		/// pair after EFFECT_END.
		/// </summary>
		INIT=0,	// 初期化
		EFFECT_INIT,	//エフェクト初期化
		EFFECT_LOAD,	// エフェクト読み込み
		EFFECT,	// エフェクト
		EFFECT_END,	// エフェクト終了
		TIPS_INIT,	//テロップ初期化
		TIPS,		//テロップ
		END,	// 終了
	}
	/// <summary>
	/// There are three steps in fixed order, starting at 0.
	/// </summary>
	public enum _SEQ_GAME_OVER: int {
		_SEQ_GAME_OVER_INIT=0,
		_SEQ_GAME_OVER,
		_SEQ_GAME_OVER_END,
	}
	/// <summary>
	/// ギミックターン終了
	/// </summary>
	public enum _SEQ_GIMMICK_TURN_END: int {
		_SEQ_GIMMICK_TURN_END_INIT = 0,
		_SEQ_GIMMICK_TURN_END_PIECE_CHANGE_INIT,	// ピースチェンジ初期化
		_SEQ_GIMMICK_TURN_END_PIECE_CHANGE,		// ピースチェンジ
		_SEQ_GIMMICK_TURN_END_END,	// 終了
	}
	/// <summary>
	/// 全滅ターン開始
	/// </summary>
	public enum _SEQ_LIMIT_TURN_START: int {
		INIT=0,	// 初期化
		TURN_DISP,	// ターン表示
		END,	// 終了
	}
	/// <summary>
	/// This enum has no END member. The last value is a wait step.
	/// </summary>
	public enum _SEQ_MULTI_PLAYER_OFFLINE: int {
		_SEQ_MULTI_PLAYER_OFFLINE_INIT = 0,
		_SEQ_MULTI_PLAYER_OFFLINE,
		_SEQ_MULTI_PLAYER_OFFLINE_WAIT,
	}
	/// <summary>
	/// パーティーカウンター
	/// </summary>
	public enum _SEQ_PARTY_COUNTER: int {
		/// <summary>
		/// COUNTER_CHECK runs before any unit is chosen. The sealed cut-in has its own INIT/run
		/// pair after the normal cut-in. ATTACK_NEXT_UNIT comes after ATTACK_END, so each unit
		/// finishes its whole attack before the next one starts.
		/// </summary>
		INIT = 0,			// 初期化
		COUNTER_CHECK,		// カウンターチェック
		ATTACK_UNIT_CHECK,		// カウンターユニットチェック
		CUTIN_INIT,		// カットイン初期化
		CUTIN,		// カットイン
		SEALED_CUTIN_INIT,		// 封印カットイン初期化
		SEALED_CUTIN,		// 封印カットイン
		ATTACK_INIT,		// 攻撃初期化
		ATTACK_EFFECT,		// 攻撃エフェクト
		ATTACK,		// 攻撃
		ATTACK_END_CHECK,		// 攻撃終了チェック
		ATTACK_END_WAIT,		// 攻撃終了待ち
		ATTACK_END,		// 攻撃終了
		ATTACK_NEXT_UNIT,		// 次のユニット攻撃
		END,		// 終了
	}
	/// <summary>
	/// The abnormal-state and damage steps run before the skill steps. The enemy final-action check
	/// comes before the enemy damage steps, and the PvP death-ability check is the last step before
	/// END.
	/// </summary>
	public enum _SEQ_PLAYER_COUNTER: int {
		_SEQ_PLAYER_COUNTER_INIT = 0,			// 初期化
		_SEQ_PLAYER_COUNTER_ABNORMAL_STATE_INIT,		// 異常状態初期化
		_SEQ_PLAYER_COUNTER_ABNORMAL_STATE,		// 異常状態
		_SEQ_PLAYER_COUNTER_DAMAGE_INIT,		// ダメージ初期化
		_SEQ_PLAYER_COUNTER_DAMAGE,		// ダメージ
		_SEQ_PLAYER_COUNTER_SKILL_INIT,		// スキル初期化
		_SEQ_PLAYER_COUNTER_SKILL,		// スキル
		_SEQ_PLAYER_COUNTER_SKILL_WAIT,		// スキル待ち
		_SEQ_PLAYER_COUNTER_PARTY,		// パーティ
		_SEQ_PLAYER_COUNTER_ENEMY_FINAL_ACTION_CHECK, //敵最終アクションチェック
		_SEQ_PLAYER_COUNTER_ENEMY_DAMAGE_INIT,		// 敵ダメージ初期化	
		_SEQ_PLAYER_COUNTER_ENEMY_DAMAGE,		// 敵ダメージ
		_SEQ_PLAYER_COUNTER_PVP_ENEMY_DEAD_ABILITY_CHECK, //PvP敵死亡アビリティチェック
		_SEQ_PLAYER_COUNTER_END,		// 終了
	}
	/// <summary>
	/// プレイヤーカットイン
	/// </summary>
	public enum _SEQ_PLAYER_CUTIN: int {
		INIT=0,	// 初期化
		MAIN,	// メイン
		END,	// 終了
	}
	/// <summary>
	/// プレイヤー最初能力
	/// </summary>
	public enum _SEQ_PLAYER_FIRST_ABILITY: int {
		_SEQ_PLAYER_FIRST_ABILITY_INIT=0,
		_SEQ_PLAYER_FIRST_ABILITY_PIECE_CHANGE_INIT,	// ピースチェンジ初期化
		_SEQ_PLAYER_FIRST_ABILITY_PIECE_CHANGE,		// ピースチェンジ
		_SEQ_PLAYER_FIRST_ABILITY_END,	// 終了
	}
	/// <summary>
	/// プレイヤーターンヒール・ボード回復
	/// </summary>
	public enum _SEQ_PLAYER_HEAL_BOARD_RECOVER: int {
		INIT=0,	// 初期化
		WAIT,	// 待ち
		END,	// 終了
	}
	public enum _SEQ_PLAYER_PIECE_DARKNESS: int {
		INIT=0,	// 初期化
		EFFECT_LOAD_INIT,	// エフェクト読込初期化
		EFFECT_LOAD,	// エフェクト読込
		EFFECT,	// エフェクト再生
		CHANGE_DARKNESS,	// 暗闇変換
		END,	// 終了
	}
	/// <summary>
	/// プレイヤーピース凍結解除演出
	/// </summary>
	public enum _SEQ_PLAYER_PIECE_FREEZE_TRANS: int {
		INIT = 0,	// 初期化
		TRANS,	// トランス
		END,	//終了
	}
	/// <summary>
	/// Top-level battle step list. Members from here to the end take no explicit value, so each one
	/// is one more than the member above it. Inserting or reordering a member renumbers every later
	/// step. Any code that compares these steps numerically or keeps them as int will then see
	/// different values.
	/// </summary>
	public enum _SEQ_PUZZLE: int {
		/// <summary>
		/// -1 sits below every real step, so it cannot be mistaken for the first load step at 0.
		/// </summary>
		_SEQ_PUZZLE_NONE = -1,		// 未使用
		/// <summary>
		/// Steps 0 through 9 are pinned by hand. They keep their numbers even if members are added
		/// among the later steps.
		/// </summary>
		_SEQ_PUZZLE_RESOURCES_LOAD = 0,
		_SEQ_PUZZLE_STAGE_TITLE = 1,
		_SEQ_PUZZLE_PVP_CUTIN = 2, //PVPタイトルカットイン
		_SEQ_PUZZLE_NEXT_STAGE_CHECK = 3, //次ステージチェック
		_SEQ_PUZZLE_SCORE_EVENT_RESULT_MAIN = 4, //スコアイベントリザルト本読み
		_SEQ_PUZZLE_SCORE_EVENT_LAST_RESULT_MAIN = 5, //スコアイベント最終リザルト本読み
		_SEQ_PUZZLE_NEXT_FLOOR_MAIN = 6, //次のフロアの本呼び出し
		_SEQ_PUZZLE_WEATHER_EFFECT = 7, // 天気エフェクト
		_SEQ_PUZZLE_TUTORIAL1 = 8, // チュートリアル1
		_SEQ_PUZZLE_TUTORIAL2 = 9, // チュートリアル2
		/// <summary>
		/// This is the first implicit value after the pinned 9, so it is 10. The next one is 11,
		/// and so on in declaration order.
		/// </summary>
		_SEQ_UNIT_FIRST_ABILITY_CHECK,		// ユニット最初能力チェック
		_SEQ_UNIT_FIRST_ATTACK_CHECK,		// ユニット先制攻撃チェック
		_SEQ_ENEMY_FIRST_ATTACK_CHECK,	// 敵先制攻撃チェック
		_SEQ_PUZZLE_MULTI_TURN_DECISION, //ターン配分を決定する
		_SEQ_PUZZLE_MULTI_TURN_DECISION_WAIT, //ターン配分を決定するウェイト
		_SEQ_PUZZLE_MULTI_TURN_GUEST_COST_PAYMENT,		//ターン配分を獲得するGuest旨味ゲージ支払い
		_SEQ_PUZZLE_MULTI_TURN_START_INIT,		//ヘルパー待機飛ばし前段階初期化
		_SEQ_PUZZLE_MULTI_TURN_START,		//ヘルパー待機飛ばし前段階
		_SEQ_PUZZLE_UNIT_AROUSAL, // ユニット覚醒
		_SEQ_PUZZLE_UNIT_ABILITY_TURN_START,		// ユニットアビリティターン開始
		_SEQ_PUZZLE_PVP_TURN_EVALUATION,			// ターン評価
		_SEQ_PUZZLE_PVP_FINAL_TURN, //最終ターン
		_SEQ_PUZZLE_PVP_TURN_PLAYER_SET, //プレイヤーセット
		_SEQ_PUZZLE_PVP_TURN_START_CHECK, //ターン開始待ちがあるかどうか
		_SEQ_PUZZLE_PVP_TURN_START_INIT, //プレイヤーターン開始演出前段階初期化
		_SEQ_PUZZLE_PVP_TURN_START,		// プレイヤーターン開始演出前段階
		_SEQ_PUZZLE_RUMBLE_TURN_START, //ランブルターン開始
		_SEQ_PUZZLE_SELECT_INIT,		// 敵ルーム選択初期化
		_SEQ_PUZZLE_LIMIT_TURN_START,		// 全滅ターン開始
		_SEQ_PUZZLE_PVP_FIRST_BOARD_REFRESH, // PVPの最初のボードリフレッシュ演出
		_SEQ_PUZZLE_ARENA_FIRST_ABILITY_CHECK, //まだ1ターンも経過してないPVPで始めに動くアビリティチェック
		_SEQ_PUZZLE_PVP_STAGE_GIMMICK, //PvPステージギミック
		/// <summary>
		/// Every setup, cut-in and first-ability step that runs before the main loop is declared
		/// above this member. Moving a step across it changes which side of the main step its
		/// number falls on.
		/// </summary>
		_SEQ_PUZZLE_MAIN,
		_SEQ_PUZZLE_RUMBLE_BATTLE_START, //乱戦バトル開始演出
		_SEQ_PUZZLE_PLAYER_TERN,
		_SEQ_PUZZLE_PVP_BATTLE_MAIN,		// PVPターンメイン
		_SEQ_PUZZLE_RUMBLE_BATTLE_MAIN, //ランブルバトルメイン
		_SEQ_PUZZLE_ENEMY_TERN,
		_SEQ_PUZZLE_ENEMY_TERN_ATTACK,		// 敵攻撃
		_SEQ_PUZZLE_ENEMY_TERN_ATTACK_MAIN,		// 敵攻撃メイン
		_SEQ_PUZZLE_PLAYER_COUNTER, // プレイヤーカウンター
		_SEQ_PUZZLE_ENEMY_CORE_EFFECT,		// 敵コア効果
		_SEQ_PUZZLE_PLAYER_CORE_EFFECT,		// プレイヤーコア効果
		_SEQ_PUZZLE_PLAYER_ABILITY_TURN_END, // プレイヤーアビリティターン終了
		_SEQ_PUZZLE_ENEMY_ESCAPE,		// 敵脱出
		_SEQ_PUZZLE_GIMMICK_TURN_END, // ギミックターン終了
		_SEQ_PUZZLE_TURN_END, // ターン終了
		_SEQ_PUZZLE_TUTORIAL_TURNEND1, //使わない
		_SEQ_PUZZLE_TUTORIAL_TURNEND2, // チュートリアルターンエンド2
		_SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR1_END, // 使わない
		_SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR2_END, //使わない
		_SEQ_PUZZLE_GAME_END, //ゲーム終了
		_SEQ_PUZZLE_PVP_RESULT, // PvPリザルト
		_SEQ_PUZZLE_GAME_END_FADE_OUT,
		_SEQ_PUZZLE_MENU_INIT,
		_SEQ_PUZZLE_MENU,
		_SEQ_PUZZLE_GAMEOVER_CHECK,
		_SEQ_PUZZLE_CONTINUE_INIT,
		_SEQ_PUZZLE_CONTINUE,
		_SEQ_PUZZLE_CONTINUE_CONECT,		// コンティニュー接続確認
		_SEQ_PUZZLE_CONTINUE_CONECT_WAIT,		// コンティニュー接続確認待ち
		_SEQ_PUZZLE_CONTINUE_END,
		_SEQ_PUZZLE_CONTINUE_MULTI_STAND_BY,
		_SEQ_PUZZLE_CONTINUE_PIECE_REFRESH_INIT,
		_SEQ_PUZZLE_CONTINUE_PIECE_REFRESH,
		_SEQ_PUZZLE_GAMEOVER_EFFECT,
		_SEQ_PUZZLE_SHOP_INIT,
		_SEQ_PUZZLE_SHOP,
		_SEQ_PUZZLE_MULTI_ROOM_OUT_WAIT,		// ルーム退出待ち
		_SEQ_PUZZLE_MULTI_ROOM_OUT_END,		// ルーム退出終了
		_SEQ_PUZZLE_PVP_DISCONNECT, //通信を誰かが切った
	}
	/// <summary>
	/// PVPバトル
	/// </summary>
	public enum _SEQ_PVP_BATTLE: int {
		/// <summary>
		/// Within one unit's action, the skill steps come before the attack steps. Enemy damage
		/// precedes the enemy-dead step, and the death-triggered ability check comes before the
		/// counter. Piece-state damage is declared after DECISION, so its value is higher than the
		/// decision step.
		/// </summary>
		_SEQ_PVP_BATTLE_INIT = 0,
		_SEQ_PVP_BATTLE_PLAYER_TURN_CHANGE, // プレイヤーターン切り替え
		_SEQ_PVP_BATTLE_UNIT_TURN_CHECK,	// ユニットターン切り替えチェック
		_SEQ_PVP_BATTLE_UNIT_ACTION_SKILL_INIT,		// ユニットアクションスキル初期化
		_SEQ_PVP_BATTLE_UNIT_ACTION_SKILL,		// ユニットアクションスキル
		_SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_INIT,		// ユニットアクション攻撃初期化
		_SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_EFFECT,		// ユニットアクション攻撃エフェクト
		_SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK,		// ユニットアクション攻撃
		_SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_END_CHECK,		// 攻撃終了チェック
		_SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_ENEMY_DAMAGE,		// ユニットアクション攻撃敵ダメージ
		_SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_ENEMY_DEAD,	// ユニットアクション攻撃敵死亡
		_SEQ_PVP_BATTLE_UNIT_ACTION_WEAPON_SLASH,	// 武器斬撃
		_SEQ_PVP_BATTLE_UNIT_ACTION_WAIT,	// ユニットアクションウエイト
		_SEQ_PVP_BATTLE_DEAD_ABILITY_CHECK, // 死んだ瞬間発動するアビリティの判定
		_SEQ_PVP_BATTLE_UNIT_ACTION_COUNTER_INIT,	// ユニットアクションカウンター初期化
		_SEQ_PVP_BATTLE_UNIT_ACTION_COUNTER,		// ユニットアクションカウンター
		_SEQ_PVP_BATTLE_ENEMY_PLAYER_LOSE_CHECK, // 相手プレイヤーが負けるかどうか
		_SEQ_PVP_BATTLE_TURN_CHANGE,		// ターン切り替え
		_SEQ_PVP_BATTLE_DECISION,		// 決着
		_SEQ_PVP_BATTLE_UNIT_PIECE_STATE_DAMAGE, // ユニットピースステートダメージ
		_SEQ_PVP_BATTLE_END,		// 終了
	}
	/// <summary>
	/// プレイヤーターン終了
	/// </summary>
	public enum _SEQ_PLAYER_ABILITY_TURN_END: int {
		_SEQ_PLAYER_ABILITY_TURN_END_INIT = 0,
		_SEQ_PLAYER_ABILITY_TURN_END_EFFECT, // ユニットアビリティターン終了演出
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE_INIT,	// ピースチェンジ初期化
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE,		// ピースチェンジ
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE_WAIT,		// ピースチェンジウェイト
		_SEQ_PLAYER_ABILITY_TURN_END_FEW_PIECE_CHANGE_MANY_PIECE_INIT, // 少数ピース大量変函初期化
		_SEQ_PLAYER_ABILITY_TURN_END_FEW_PIECE_CHANGE_MANY_PIECE, // 少数ピース大量変函
		_SEQ_PLAYER_ABILITY_TURN_END_BOARD_REFRESH_INIT, // ボード入れ替え演出初期化
		_SEQ_PLAYER_ABILITY_TURN_END_BOARD_REFRESH, // ボード入れ替え演出
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_CHANGE_INIT,		// ピースステート変更初期化
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_CHANGE,		// ピースステート変更
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_REFRESH_INIT,		// ピース状態表示更新初期化
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_REFRESH,		// ピース状態表示更新
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_MOVE_INIT,		// ピース移動初期化
		_SEQ_PLAYER_ABILITY_TURN_END_PIECE_MOVE,		// ピース移動
		_SEQ_PLAYER_ABILITY_TURN_END_DESTRUCT_INIT,		// 破壊初期化
		_SEQ_PLAYER_ABILITY_TURN_END_DESTRUCT,		// 破壊
		_SEQ_PLAYER_ABILITY_TURN_END_SACRIFICE_INIT,		// 犠牲初期化
		_SEQ_PLAYER_ABILITY_TURN_END_SACRIFICE,		// 犠牲
		_SEQ_PLAYER_ABILITY_TURN_END_CONTINUE_DAMAGE, //持続ダメージ
		_SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_EFFECT_INIT, // 天候毒演出初期化
		_SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_EFFECT, // 天候毒演出
		_SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_INIT, //天候毒初期化
		_SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON, //天候毒
		_SEQ_PLAYER_ABILITY_TURN_END_END,	// 終了
	}
	/// <summary>
	/// プレイヤー能力ターン開始
	/// </summary>
	public enum _SEQ_PLAYER_ABILITY_TURN_START: int {
		_SEQ_PLAYER_ABILITY_TURN_START_INIT=0,
		_SEQ_PLAYER_ABILITY_TURN_START_EFFECT,
		_SEQ_PLAYER_ABILITY_TURN_START_END,
	}
	/// <summary>
	/// プレイヤー攻撃
	/// </summary>
	public enum _SEQ_PLAYER_ATTACK: int {
		/// <summary>
		/// The skill steps, including the weapon slash and enemy counter, come before the normal
		/// unit attack. The enemy final-action check precedes the death check, and poison is
		/// applied only after the end check.
		/// </summary>
		_SEQ_PLAYER_ATTACK_INIT=0,	// 初期化
		_SEQ_PLAYER_ATTACK_SKILL_CHECK,	// スキルチェック
		_SEQ_PLAYER_ATTACK_SKILL,	// スキル
		_SEQ_PLAYER_ATTACK_SKILL_WEAPON_SLASH,	// スキル武器斬撃
		_SEQ_PLAYER_ATTACK_SKILL_ENEMY_COUNTER, //スキル敵反撃
		_SEQ_PLAYER_ATTACK_SKILL_END_CHECK,	// スキル終了チェック
		_SEQ_PLAYER_ATTACK_SKILL_WAIT,	// スキル待ち
		_SEQ_PLAYER_ATTACK_ATTACK_UPDATE,	// 攻撃アップデート
		_SEQ_PLAYER_ATTACK_ATTACK_ABILITY_ATTACK_UP_EFFECT, //アタックアビリティアタックアップ演出
		_SEQ_PLAYER_ATTACK_UNIT_ATTACK_INIT,	// ユニット攻撃初期化	
		_SEQ_PLAYER_ATTACK_UNIT_ATTACK_SET,	// ユニット攻撃ピースステートチェック
		_SEQ_PLAYER_ATTACK_UNIT_ATTACK,	// ユニット攻撃
		_SEQ_PLAYER_ATTACK_UNIT_ATTACK_WEAPON_SLASH,	// ユニット攻撃武器斬撃
		_SEQ_PLAYER_ATTACK_UNIT_ATTACK_ENEMY_COUNTER, //ユニット攻撃敵反撃
		_SEQ_PLAYER_ATTACK_EFFECT,	// エフェクト
		_SEQ_PLAYER_ATTACK_ENEMY_DAMAGE,	// 敵ダメージ
		_SEQ_PLAYER_ATTACK_ENEMY_FINAL_ACTION_CHECK, //敵最終アクションチェック
		_SEQ_PLAYER_ATTACK_ENEMY_DEAD_CHECK,	// 敵死亡チェック
		_SEQ_PLAYER_ATTACK_ENEMY_DEAD_END, // 敵死亡終了
		_SEQ_PLAYER_ATTACK_END_CHECK,	// 終了チェック
		_SEQ_PLAYER_ATTACK_POISON_INIT,		// 毒効果初期化
		_SEQ_PLAYER_ATTACK_POISON,	// 毒効果	
		_SEQ_PLAYER_ATTACK_END,	// 終了
	}
	/// <summary>
	/// プレイヤーコア効果
	/// </summary>
	public enum _SEQ_PLAYER_CORE_EFFECT: int {
		_SEQ_PLAYER_CORE_EFFECT_INIT = 0,
		_SEQ_PLAYER_CORE_EFFECT_HEAL_INIT,  // プレイヤーＨＰ回復初期化
		_SEQ_PLAYER_CORE_EFFECT_HEAL,		// プレイヤーＨＰ回復
		_SEQ_PLAYER_CORE_EFFECT_TURN_DAMAGE_INIT, //プレイヤーターンダメージ初期化
		_SEQ_PLAYER_CORE_EFFECT_TURN_DAMAGE,		// プレイヤーターンダメージ
		_SEQ_PLAYER_CORE_EFFECT_ADD_PIECE_INIT, //追加でピースを出す初期化
		_SEQ_PLAYER_CORE_EFFECT_ADD_PIECE, // 追加でピースを出す
		_SEQ_PLAYER_CORE_EFFECT_END,	//	プレイヤーコア効果終了
	}
	/// <summary>
	/// PVPボードリフレッシュ演出
	/// </summary>
	public enum _SEQ_PVP_BOARD_REFRESH: int {
		_SEQ_PVP_BOARD_REFRESH_INIT = 0, //初期化
		_SEQ_PVP_BOARD_REFRESH_TEXT, //テキスト初期化
		_SEQ_PVP_BOARD_REFRESH_PIECE_REFRESH, // 全てのピースが新しいカラーに変化
		_SEQ_PVP_BOARD_REFRESH_PIECE_DELETE, // ピースが消えていく
		_SEQ_PVP_BOARD_REFRESH_PIECE_DROP, // ピースが溜まる演出
		_SEQ_PVP_BOARD_REFRESH_END, //終了演出
	}
	/// <summary>
	/// PVPカットイン
	/// </summary>
	public enum _SEQ_PVP_CUTIN: int {
		_SEQ_PVP_CUTIN_INIT = 0,	// 初期化
		_SEQ_PVP_CUTIN_MAIN,		// メイン
		_SEQ_PVP_CUTIN_ARTIFACT_INIT,   // アーティファクト初期化
		_SEQ_PVP_CUTIN_ARTIFACT,		    // アーティファクト
		_SEQ_PVP_CUTIN_COIN_TOSS_INIT, //コイントス初期化
		_SEQ_PVP_CUTIN_COIN_TOSS, //コイントス
		_SEQ_PVP_CUTIN_STAGE_ATTRIBUTE_INIT, //StageAttribute初期化
		_SEQ_PVP_CUTIN_STAGE_ATTRIBUTE,		//StageAttribute
		_SEQ_PVP_CUTIN_WEAPON_START,	// 武器開始演出
		_SEQ_PVP_TUTORIAL_INIT,		// チュートリアル初期化
		_SEQ_PVP_TUTORIAL,			// チュートリアル
		_SEQ_PVP_CUTIN_END	// 終了
	}
	/// <summary>
	/// PVP通信が切断された場合
	/// </summary>
	public enum _SEQ_PVP_DISCONNECT: int {
		_SEQ_PVP_DISCONNECT_INIT = 0, //初期化
		_SEQ_PVP_DISCONNECT_ALERT_WAIT, //同時回線切断警告ウエイト
		_SEQ_PVP_DISCONNECT_ALERT_INIT, //切断警告アラート初期化
		_SEQ_PVP_DISCONNECT_ALERT, // 切断警告アラート
		_SEQ_PVP_DISCONNECT_END, // 終了
	}
	/// <summary>
	/// PVP最終ターン
	/// </summary>
	public enum _SEQ_PVP_FINAL_TURN: int {
		_SEQ_PVP_FINAL_TURN_INIT = 0, // 初期化
		_SEQ_PVP_FINAL_TURN, // 最終ターン
		_SEQ_PVP_FINAL_TURN_END, // 終了
	}
	/// <summary>
	/// PvPリザルト
	/// </summary>
	public enum _SEQ_PVP_RESULT: int {
		_SEQ_PVP_RESULT_INIT=0,
		_SEQ_PVP_RESULT_EFFECT_INIT, // エフェクト初期化
		_SEQ_PVP_RESULT_EFFECT, // エフェクト
		_SEQ_PVP_RESULT_CONNECT_INIT, //通信接続初期化
		_SEQ_PVP_RESULT_CONNECT, // 通信接続
		_SEQ_PVP_RESULT_REWARD_INIT, //報酬取得初期化
		_SEQ_PVP_RESULT_REWARD, //報酬取得
		_SEQ_PVP_RESULT_END,	// 終了
	}
	/// <summary>
	/// PVPターン評価
	/// </summary>
	public enum _SEQ_PVP_TURN_EVALUATION: int {
		_SEQ_PVP_TURN_EVALUATION_INIT=0,
		_SEQ_PVP_TURN_EVALUATION_COMBO_INIT,	//連撃初期化
		_SEQ_PVP_TURN_EVALUATION_COMBO,		//連撃
		_SEQ_PVP_TURN_EVALUATION_COMBO_WAIT,	//連撃ウエイト
		_SEQ_PVP_TURN_EVALUATION_REVERSAL_INIT,	//大逆転初期化
		_SEQ_PVP_TURN_EVALUATION_REVERSAL,		//大逆転
		_SEQ_PVP_TURN_EVALUATION_END,	//終了
	}
	/// <summary>
	/// 乱戦バトル
	/// </summary>
	private enum _SEQ_RUMBLE_BATTLE: int {
		/// <summary>
		/// This enum is private, so only code inside battleMain can name it. The instant-move skill
		/// runs before the player turn check.
		/// </summary>
		_SEQ_RUMBLE_BATTLE_INIT = 0,
		_SEQ_RUMBLE_BATTLE_INSTANT_SKILL,	// 瞬間移動スキル
		_SEQ_RUMBLE_BATTLE_PLAYER_TURN_CHECK, // プレイヤーターンチェック
		_SEQ_RUMBLE_BATTLE_PLAYER_ATTACK,	//プレイヤー攻撃
		_SEQ_RUMBLE_BATTLE_END	// 終了
	}
	/// <summary>
	/// 乱戦バトル攻撃
	/// </summary>
	private enum _SEQ_RUMBLE_BATTLE_ATTACK: int {
		/// <summary>
		/// This enum is private to battleMain. The skill steps come before the unit attack, and the
		/// enemy counter follows the unit attack end check. Poison is last before END.
		/// </summary>
		_SEQ_RUMBLE_BATTLE_ATTACK_INIT = 0,
		_SEQ_RUMBLE_BATTLE_ATTACK_SKILL_CHECK,	// スキルチェック
		_SEQ_RUMBLE_BATTLE_ATTACK_SKILL,	// スキル
		_SEQ_RUMBLE_BATTLE_ATTACK_SKILL_END_CHECK,	// スキル終了チェック
		_SEQ_RUMBLE_BATTLE_ATTACK_SKILL_WAIT,	// スキル待ち
		_SEQ_RUMBLE_BATTLE_ATTACK_ATTACK_UPDATE,	// 攻撃アップデート
		_SEQ_RUMBLE_BATTLE_ATTACK_ABILITY_ATTACK_UP_EFFECT, //アビリティ攻撃アップ演出
		_SEQ_RUMBLE_BATTLE_ATTACK_UNIT_ATTACK_INIT,	// ユニット攻撃初期化	
		_SEQ_RUMBLE_BATTLE_ATTACK_UNIT_ATTACK_SET,	// ユニット攻撃ピースステートチェック
		_SEQ_RUMBLE_BATTLE_ATTACK_UNIT_ATTACK,	// ユニット攻撃
		_SEQ_RUMBLE_BATTLE_ATTACK_UNIT_ATTACK_WAIT,	// ユニット攻撃待ち
		_SEQ_RUMBLE_BATTLE_ATTACK_UNIT_ATTACK_END,	// ユニット攻撃終了
		_SEQ_RUMBLE_BATTLE_ATTACK_UNIT_ATTACK_END_CHECK,	// ユニット攻撃終了チェック
		_SEQ_RUMBLE_BATTLE_ATTACK_ENEMY_COUNTER,	// 敵反撃
		_SEQ_RUMBLE_BATTLE_ATTACK_POISON_INIT,		//毒効果初期化
		_SEQ_RUMBLE_BATTLE_ATTACK_POISON,	// 毒効果
		_SEQ_RUMBLE_BATTLE_ATTACK_END	// 終了
	};
	/// <summary>
	/// 乱戦バトル開始
	/// </summary>
	private enum _SEQ_RUMBLE_BATTLE_START: int {
		/// <summary>
		/// This enum is private to battleMain. The connect pair comes before TURN_SET, so the turn
		/// is set only after the connection step.
		/// </summary>
		_SEQ_RUMBLE_BATTLE_START_INIT = 0,
		_SEQ_RUMBLE_BATTLE_START_CONNECT_INIT, // 接続初期化
		_SEQ_RUMBLE_BATTLE_START_CONNECT, //接続
		_SEQ_RUMBLE_BATTLE_START_TURN_SET, // ターンセット
		_SEQ_RUMBLE_BATTLE_START_TURN_EFFECT_INIT, //ターン終了演出初期化
		_SEQ_RUMBLE_BATTLE_START_TURN_EFFECT, //ターン終了演出
		_SEQ_RUMBLE_BATTLE_START_END	// 終了
	}
	/// <summary>
	/// 乱戦ターン開始
	/// </summary>
	private enum _SEQ_RUMBLE_TURN_START: int {
		/// <summary>
		/// This enum is private to battleMain. Connection and the pre-turn judge come before target
		/// player selection, and the monster appears only after a target is selected. The board
		/// effect is the final step.
		/// </summary>
		_SEQ_RUMBLE_TURN_START_INIT = 0, //初期化
		_SEQ_RUMBLE_TURN_START_BATTLE_CUTIN_INIT, // バトルカットイン初期化
		_SEQ_RUMBLE_TURN_START_BATTLE_CUTIN, // バトルカットイン
		_SEQ_RUMBLE_TURN_START_ENEMY_MONSTER_BACK_INIT, //モンスターの武器が引っ込む初期化
		_SEQ_RUMBLE_TURN_START_ENEMY_MONSTER_BACK, // モンスターの武器が引っ込む
		_SEQ_RUMBLE_TURN_START_CONNECT_INIT,	// 接続初期化
		_SEQ_RUMBLE_TURN_START_CONNECT,	// 接続
		_SEQ_RUMBLE_TURN_START_BEFORE_TURN_JUDGE_INIT, // 前段階ターンジャッジ初期化
		_SEQ_RUMBLE_TURN_START_BEFORE_TURN_JUDGE, // 前段階ターンジャッジ
		_SEQ_RUMBLE_TURN_START_TARGET_PLAYER_SELECT_INIT, //ターゲットプレイヤー選定初期化
		_SEQ_RUMBLE_TURN_START_TARGET_PLAYER_SELECT, // ターゲットプレイヤー選定
		_SEQ_RUMBLE_TURN_START_ENEMY_MONSTER_APPEAR_INIT,	// モンスター出現初期化
		_SEQ_RUMBLE_TURN_START_ENEMY_MONSTER_APPEAR,	// モンスター出現
		_SEQ_RUMBLE_TURN_START_CHANGE_BOARD_INIT, //盤面演出初期化
		_SEQ_RUMBLE_TURN_START_CHANGE_BOARD,	// 盤面演出
		_SEQ_RUMBLE_TURN_START_END	// 終了
	}
	/// <summary>
	/// 特別スコアイベント結果演出
	/// </summary>
	public enum _SEQ_SCORE_EVENT_RESULT: int{
		_SEQ_SCORE_EVENT_RESULT_INIT = 0,
		_SEQ_SCORE_EVENT_RESULT_SCORE_INIT, // スコア初期化
		_SEQ_SCORE_EVENT_RESULT_SCORE, // スコア
		_SEQ_SCORE_EVENT_RESULT_END
	}
	/// <summary>
	/// 持続ダメージ
	/// </summary>
	public enum _SEQ_SKILL_CONTINUE_DAMAGE: int {
		/// <summary>
		/// Meteor damage is handled before poison. Each has an enemy final-action step placed just
		/// before its hit, so the final action is resolved before the damage lands. Meteor has two
		/// load/effect pairs: one to load the effect and one to play it.
		/// </summary>
		_SEQ_SKILL_CONTINUE_DAMAGE_INIT = 0,	// 初期化
		_SEQ_SKILL_CONTINUE_DAMAGE_TURNEND_MAGIC,	// ターン終了
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_INIT,	// メテオ初期化
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_LOAD_INIT,	// メテオエフェクト初期化
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_LOAD,	// メテオエフェクト
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_INIT,	// メテオエフェクト初期化
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT,	// メテオエフェクト
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_HIT_INIT,	// メテオヒット初期化
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_ENEMY_FINAL_ACTION, // メテオの持続ダメージ用敵最終アクション
		_SEQ_SKILL_CONTINUE_DAMAGE_METEOR_HIT,	// メテオヒット
		_SEQ_SKILL_CONTINUE_DAMAGE_POISON_INIT,	// ポイズン初期化
		_SEQ_SKILL_CONTINUE_DAMAGE_POISON,	// ポイズン
		_SEQ_SKILL_CONTINUE_DAMAGE_POISON_ENEMY_FINAL_ACTION, // ポイズンの持続致ダメージ用敵最終アクション
		_SEQ_SKILL_CONTINUE_DAMAGE_POISON_HIT,	// ポイズンヒット
		_SEQ_SKILL_CONTINUE_DAMAGE_END	// 終了
	}
	/// <summary>
	/// スキルターン終了
	/// </summary>
	public enum _SEQ_SKILL_TURN_END_MAGIC: int {
		/// <summary>
		/// The skill effect is loaded before it plays. The enemy final action comes after SKILL_END
		/// but before the damage hit, and a wait step holds until the damage has finished.
		/// </summary>
		INIT=0, //初期化
		SKILL_CHECK, // スキルチェック
		SKILL_EFFECT_LOAD_INIT, //スキルエフェクト読み込み初期化
		SKILL_EFFECT_LOAD, //スキルエフェクト読み込み
		SKILL_EFFECT,	// スキルエフェクト
		SKILL,	// スキル
		SKILL_END,	// スキル終了
		SKILL_ENEMY_FINAL_ACTION, // スキルをくらった敵の最終アクション
		SKILL_DAMAGE_HIT, //スキルダメージ
		SKILL_DAMAGE_WAIT, // スキルダメージ完了ウエイト
		END	// 終了
	}
	/// <summary>
	/// ステージセーブ結果情報
	/// </summary>
	public enum _SEQ_STAGE_SAVE_RESULT_INFO: int {
		INIT = 0,		// 初期化
		FADE,		// フェード
		INFO_INIT,		// 情報初期化
		INFO,		// 情報
		END,		// 終了
	}
	/// <summary>
	/// ステージタイトル
	/// </summary>
	public enum _SEQ_STAGE_TITLE: int {
		/// <summary>
		/// There are three steps, starting at 0. The middle member reuses the enum's own name.
		/// </summary>
		_SEQ_STAGE_TITLE_INIT = 0,
		_SEQ_STAGE_TITLE,
		_SEQ_STAGE_TITLE_END,
	}
	#endregion
}
