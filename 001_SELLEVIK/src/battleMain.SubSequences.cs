using UnityEngine;

public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// Steps of the awakening sequence. Members have implicit values from 0 in declaration order,
	/// so inserting one renumbers every later step.
	/// </summary>
	public enum _SEQ_UNIT_AROUSAL {
		_SEQ_UNIT_AROUSAL_INIT,					// 初期化
		_SEQ_UNIT_AROUSAL_CONFIRMED_INVOCATION,		// 覚醒時カットイン
		_SEQ_UNIT_AROUSAL_CONFIRMED_INVOCATION_EFFECT_INIT,		// 覚醒時カットイン 演出リソース読み込み開始
		_SEQ_UNIT_AROUSAL_CONFIRMED_INVOCATION_EFFECT,		// 覚醒時カットイン 演出リソース読み込み
		_SEQ_UNIT_AROUSAL_CONFIRMED_INVOCATION_ANIME_INIT,		// 覚醒時カットイン アニメ
		_SEQ_UNIT_AROUSAL_CONFIRMED_INVOCATION_ANIME,		// 覚醒時カットイン アニメ

		_SEQ_UNIT_AROUSAL_LEARN,						// スキル習得アニメ
		_SEQ_UNIT_AROUSAL_TUTORIAL1_INIT,				// おぼえた！系 態 チュートリアル！
		_SEQ_UNIT_AROUSAL_TUTORIAL1,					// おぼえた！系 態 チュートリアル！
		_SEQ_UNIT_AROUSAL_END,							// 終了
	}

	/// <summary>
	/// Steps of the first-attack sequence. As with the other enums here, values follow declaration
	/// order, so a step added in the middle shifts the values of all steps after it.
	/// </summary>
	public enum _SEQ_UNIT_FIRST_ATTACK {
		INIT,										// 初期化
		FIRST_ATTACK_PVP_TURN_CHANGE,				// PVPモード時ターン変更演出
		FIRST_ATTACK_CHECK,							// 先制攻撃、PVP時の先攻の判定
		ATTACK_INIT,								// 攻撃演出 演出リソース読み込み
		ATTACK_EFFECT,								// 攻撃演出 演出リソース読み込み
		ATTACK,										// 攻撃演出
		ATTACK_END_CHECK,
		ATTACK_END_WAIT,							// 終了待ち
		ATTACK_END,									// 終了
		COUNTER_INIT,								// カウンター攻撃演出 演出リソース読み込み
		COUNTER,									// カウンター攻撃演出
		/// <summary>
		/// Reached when a PVP unit is lost; the party front is swapped only while PVP uses remain.
		/// </summary>
		PVP_LOSE_CHECK,								// PVP可能数が残っていれば味方の先頭を入れ替え
		ATTACK_ENEMY_FINAL_ACTION,					// PVP最終行動演出
		ATTACK_ENEMY_DAMAGE,						// 源達ダメージ演出
		ATTACK_ENEMY_DEAD,							// 敵が死亡した時の処理
		ATTACK_PVP_ENEMY_DEAD,						// PVP敵が死亡した時の処理
		FIRST_ATTACK_END,
		END,										// 終了
	}

	/// <summary>
	/// Damage dealt by piece states (poison, then whirlwind), each split into a resource-load step
	/// and a play step.
	/// </summary>
	public enum _SEQ_UNIT_PIECE_STATE_DAMAGE {
		INIT,										// 初期化
		POISON_INIT,								// 毒ダメージ演出 演出リソース読み込み
		POISON,										// 毒ダメージ演出
		WHIRLWIND_INIT,								// ふきとばし演出 演出リソース読み込み
		WHIRLWIND,									// ふきとばし演出
		END,										// 終了
	}

	/// <summary>
	/// Silence sequence; the effect gets its own init step ahead of the play step, as in the other
	/// sequences here.
	/// </summary>
	public enum _SEQ_UNIT_SILENCE {
		_SEQ_UNIT_SILENCE_INIT,					// 初期化
		_SEQ_UNIT_SILENCE_EFFECT_INIT,
		_SEQ_UNIT_SILENCE_EFFECT,				// 演出
		_SEQ_UNIT_SILENCE_END,					// 終了
	}

	/// <summary>
	/// Transform sequence: the start effect plays before TRANSFORM and the end effect after it.
	/// </summary>
	public enum _SEQ_UNIT_SKILL_TRANSFORM {
		INIT,							// 初期化
		START_EFFECT_INIT,				// 変化演出 演出リソース読み込み
		START_EFFECT,					// 変化演出
		TRANSFORM,						// 変化
		END_EFFECT_INIT,				// 変化演出終了リソース読み込み
		END_EFFECT,						// 変化演出終了
		END,							// 終了
	}

	public enum _SEQ_WEAPON_CUTIN {
		INIT,							// 初期化
		MAIN,							// 演出
		END,							// 終了
	}

	public enum _SEQ_WEAPON_PUZZLE_START {
		INIT,						// 初期化
		FREEZE_TRANS,				// トリックスキル発動演出
		PIECE_DARKNESS,				// トリックスキル発動演出
		END,						// 終了
	}

	public enum _SEQ_WEAPON_SKILL_EFFECT {
		INIT,							// 初期化
		LOAD,							// 演出リソース読み込み
		MAIN,							// 演出
		END,							// 終了
	}

	/// <summary>
	/// Piece delete and drop after a weapon skill. It mirrors the delete, drop and heal-recover
	/// steps of _SUB_SEQ_PLAY_PUZZLE.
	/// </summary>
	public enum _SEQ_WEAPON_SKILL_PIECE_DROP {
		INIT,						// 初期化
		PIECE_DELETE_CHECK,			// 行動終了後
		PIECE_DELETE,				// 演出リソース読み込み
		PIECE_DELETE_ANIME_END_CHECK,
		PIECE_DROP,					// 演出
		PIECE_DROP_CHECK,
		HEAL_BOARD_RECOVER,			// ヒールスキル発動演出
		END,						// 終了
	}

	public enum _SEQ_WEAPON_SLASH {
		INIT,						// 初期化
		WAIT,						// 待機
		EFFECT_INIT,				// 演出初期化
		EFFECT,						// 演出
		ATTACK,						// 攻撃
		ATTACK_WAIT,				// 攻撃終了待ち
		END,						// 終了
	}

	
	public enum _SEQ_WEAPON_START {
		INIT,							// 初期化
		EFFECT,							// 演出
		END,							// 終了
	}

	/// <summary>
	/// Board relocation sub-sequence, entered from the next-floor relocation steps.
	/// </summary>
	public enum _SUB_SEQ_BOARD_RELOCATION {
		_SUB_SEQ_BOARD_RELOCATION_INIT,				// 初期化
		_SUB_SEQ_BOARD_RELOCATION_PIECE_BLOCK_INIT,
		_SUB_SEQ_BOARD_RELOCATION_PIECE_BLOCK,				// 演出
		_SUB_SEQ_BOARD_RELOCATION_END,				// 終了
	}

	/// <summary>
	/// Enemy action sub-sequence. The end check that tests whether the own party has died comes
	/// after the end wait, so the final motion finishes before that check.
	/// </summary>
	public enum _SUB_SEQ_ENEMY_ACT {
		_SUB_SEQ_ENEMY_ACT_INIT,					// 初期化
		_SUB_SEQ_ENEMY_ACT_CHECK,					// 敵行動内容判別
		_SUB_SEQ_ENEMY_ACT_SKILL_NAME_INIT,
		_SUB_SEQ_ENEMY_ACT_SKILL_NAME,
		_SUB_SEQ_ENEMY_ACT_SKILL_START_INIT,
		_SUB_SEQ_ENEMY_ACT_SKILL_START,
		_SUB_SEQ_ENEMY_ACT_ACTION,					// 行動演出
		_SUB_SEQ_ENEMY_ACT_ATTACK_INIT,
		_SUB_SEQ_ENEMY_ACT_ATTACK,
		_SUB_SEQ_ENEMY_ACT_PIECE_CHANGE_INIT,		// ステータス異常
		_SUB_SEQ_ENEMY_ACT_PIECE_CHANGE,			// ステータス異常
		_SUB_SEQ_ENEMY_ACT_PIECE_CHANGE_END,		// ステータス異常
		_SUB_SEQ_ENEMY_ACT_TUTORIAL_PIECE_CONDITION1_INIT,		// おぼえた！系 態 チュートリアル！
		_SUB_SEQ_ENEMY_ACT_TUTORIAL_PIECE_CONDITION1,			// おぼえた！系 態 チュートリアル！
		_SUB_SEQ_ENEMY_ACT_TUTORIAL_PIECE_CONDITION2_INIT,		// おぼえた！系 態 チュートリアル！
		_SUB_SEQ_ENEMY_ACT_TUTORIAL_PIECE_CONDITION2,			// おぼえた！系 態 チュートリアル！
		_SUB_SEQ_ENEMY_ACT_TUTORIAL_GIMMICK_HELP_INIT,		// おぼえた！系 態 チュートリアル！
		_SUB_SEQ_ENEMY_ACT_TUTORIAL_GIMMICK_HELP,			// おぼえた！系 態 チュートリアル！
		_SUB_SEQ_ENEMY_ACT_DESTRUCT,				// 自爆演出
		_SUB_SEQ_ENEMY_ACT_CALL_END,				// 仲間を呼ぶ演出
		_SUB_SEQ_ENEMY_ACT_TRANSFORM,				// 変身演出
		_SUB_SEQ_ENEMY_ACT_WEATHER,					// 天候変化演出
		_SUB_SEQ_ENEMY_ACT_CUTIN_INIT,				// 貫録ガチャカットイン
		_SUB_SEQ_ENEMY_ACT_CUTIN,					// 貫録ガチャカットイン
		_SUB_SEQ_ENEMY_ACT_END_WAIT,				// 終了所作待ち
		_SUB_SEQ_ENEMY_ACT_END_CHECK,				// 自軍パーティ死亡判定
		_SUB_SEQ_ENEMY_ACT_ENEMY_DAMAGE_INIT,		// 敵ダメージ受ける演出 爆発演出
		_SUB_SEQ_ENEMY_ACT_ENEMY_DAMAGE,			// 敵ダメージ受ける演出
		_SUB_SEQ_ENEMY_ACT_END,						// 終了
	}
	

	/// <summary>
	/// Enemy attack sub-sequence. Effect resources are loaded before the effect and move steps
	/// play.
	/// </summary>
	public enum _SUB_SEQ_ENEMY_ATTACK {
		_SUB_SEQ_ENEMY_ATTACK_INIT,				// 初期化
		_SUB_SEQ_ENEMY_ATTACK_EFFECT_LOAD_INIT,			// 演出読み込み開始
		_SUB_SEQ_ENEMY_ATTACK_EFFECT_LOAD,				// 演出
		_SUB_SEQ_ENEMY_ATTACK_EFFECT_INIT,				// 演出
		_SUB_SEQ_ENEMY_ATTACK_EFFECT,				    // 演出
		_SUB_SEQ_ENEMY_ATTACK_MOVE_INIT,				// 演出
		_SUB_SEQ_ENEMY_ATTACK_MOVE,				    	// 演出
		_SUB_SEQ_ENEMY_ATTACK_CHECK,
		_SUB_SEQ_ENEMY_ATTACK_PLAYER,
		_SUB_SEQ_ENEMY_ATTACK_PARTY,
		_SUB_SEQ_ENEMY_ATTACK,							// 攻撃
		_SUB_SEQ_ENEMY_ATTACK_BACK_INIT,
		_SUB_SEQ_ENEMY_ATTACK_BACK,
		_SUB_SEQ_ENEMY_ATTACK_ANIMATION_WAIT,
		_SUB_SEQ_ENEMY_ATTACK_END,						// 終了
	}
	 
	public enum _SUB_SEQ_ENEMY_COUNTER {
		_SUB_SEQ_ENEMY_COUNTER_INIT,						// 初期化
		_SUB_SEQ_ENEMY_COUNTER_CHECK,
		_SUB_SEQ_ENEMY_COUNTER_MAIN,
		_SUB_SEQ_ENEMY_COUNTER_END,						// 終了
	}
	
	public enum _SUB_SEQ_ENEMY_FINAL_ACTION {
		_SUB_SEQ_ENEMY_FINAL_ACTION_INIT,						// 初期化
		_SUB_SEQ_ENEMY_FINAL_ACTION_CHECK,
		_SUB_SEQ_ENEMY_FINAL_ACTION_MAIN,
		_SUB_SEQ_ENEMY_FINAL_ACTION_END,						// 終了
	}

	/// <summary>
	/// _NONE is set to -1 so that _RETIRE stays 0 and "no game-end step" can be told apart from
	/// every real step.
	/// </summary>
	public enum _SUB_SEQ_GAME_END {
		_NONE = -1,
		_RETIRE,						// リタイヤ
		_RETIRE_LOBI_STOP_INIT,			// リタイヤ
		_RETIRE_LOBI_STOP,				// リタイヤ
		_GAME_CLEAR_INIT,				// 演出初期化
		_GAME_CLEAR_EFFECT_WAIT,		// 演出終了待ち
		_GAME_CLEAR,					// ゲームクリア
		/// <summary>
		/// Result sending has separate send, retry-on-failure and success-wait steps.
		/// </summary>
		_GAME_RESULT_CONNECT_INIT,		// ゲームリザルト情報送信
		_GAME_RESULT_CONNECT,			// ゲームリザルト情報送信中
		_GAME_RESULT_CONNECT_RETRY,		// ゲームリザルト情報送信 失敗リトライ
		_GAME_RESULT_CONNECT_WAIT,		// ゲームリザルト情報送信成功
		_GAME_RESULT_STORY_FADEOUT_INIT,// フェードアウト開始
		_GAME_RESULT_STORY_FADEOUT,		// フェードアウト中
		_GAME_RESULT_STORY_FADEIN_INIT,	// フェードイン開始
		_GAME_RESULT_STORY_FADEIN,		// フェードイン中
		_GAME_RESULT_STORY_INIT,		// ストーリー読み込み
		_GAME_RESULT_STORY,				// ストーリー読み込み中
		_GAME_RESULT_MULTI_CONNECT_STAND_BY,	// マルチ送信待機
		_GAME_RESULT_SCORE_INIT,		// ゲームリザルトスコアカウント前初期化処理
		_GAME_RESULT_SCORE_TOTAL_SCORE,	// ゲームリザルトスコアカウント
		_GAME_RESULT_MONSTER_EVOLVE,	// モンスター進化演出
		_GAME_RESULT_TIPS_INIT,			// チップス2初期化
		_GAME_RESULT_TIPS,				// チップス2
		_GAME_RESULT_ALL_TIPS_INIT,		// 全積みチップス初期化
		_GAME_RESULT_ALL_TIPS,			// 全積みチップス
		_GAME_RESULT_SCORE_DROP_INIT,	// ゲームリザルトスコアアイテムドロップ演出初期化
		_GAME_RESULT_SCORE_DROP,		// ゲームリザルトスコアアイテムドロップ演出
		_GAME_RESULT_STAGE_SAVE_INFO,	// ステージセーブ情報の送信
		_GAME_END,						// 終了
	}

	/// <summary>
	/// _SEQ_NONE is written as 0 explicitly, so a field left at its default value reads as "not
	/// running".
	/// </summary>
	public enum _SUB_SEQ_MULTI_GUEST_SINGLE_MODE {
		_SEQ_NONE = 0,
		_SEQ_SINGLE_MODE_INIT,
		_SEQ_CHECK_PAYMENT_LIFE,
		_SEQ_CHECK_PAYMENT_LIFE_WAIT,
		_SEQ_CHECK_PAYMENT_LIFE_END,
		_SEQ_SINGLE_MODE_FINISH,
		_SEQ_GOTO_SIGNLE_MODE,
		_SEQ_SINGLE_MODE_END,
	}

	/// <summary>
	/// Next-floor sub-sequence, covering scroll, encounter, cut-ins, boss alert, relocation and
	/// enemy appearance.
	/// </summary>
	public enum _SUB_SEQ_NEXT_FLOOR {
		_SUB_SEQ_NEXT_FLOOR_INIT,						// 初期化
		_SUB_SEQ_NEXT_FLOOR_MAP_MOVE_INIT,				// マップスクロール初期化
		_SUB_SEQ_NEXT_FLOOR_MAP_MOVE,					// マップスクロール
		_SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_ALERT_INIT,		// 敵遭遇演出初期化
		_SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_ALERT,			// 敵遭遇演出
		_SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_EFFECT_INIT,		// 敵遭遇演出初期化
		_SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_EFFECT,			// 敵遭遇演出
		_SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP,				// マップスクロールストップ
		_SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_NEXT_SEQ_CHECK,	// マップ移動後の条件確認
		_SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_WAIT,
		_SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_INIT,			// 兄弟チェック カットイン演出 初期化
		_SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN,				// 兄弟チェック カットイン演出
		_SUB_SEQ_NEXT_FLOOR_BROTHER_EFFECT_INIT,			// 兄弟チェック カットイン演出エフェクト リソース読み込み初期化
		_SUB_SEQ_NEXT_FLOOR_BROTHER_EFFECT,				// 兄弟チェック カットイン演出エフェクト リソース読み込み
		_SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_END_INIT,		// 兄弟チェック カットイン演出
		_SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_END,			// 兄弟チェック カットイン演出
		_SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN_INIT,		// 貫録ガチャカットイン演出 初期化
		_SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN,				// 貫録ガチャカットイン演出
		_SUB_SEQ_NEXT_FLOOR_WEAPON_START_INIT,			// 武器スキル発動演出初期化
		_SUB_SEQ_NEXT_FLOOR_WEAPON_START,				// 武器スキル発動演出
		_SUB_SEQ_NEXT_FLOOR_MAP_AROUSAL_NOTICE_INIT,		// 「助っ人」到着演出初期化
		_SUB_SEQ_NEXT_FLOOR_MAP_AROUSAL_NOTICE,			// 「助っ人」到着演出
		_SUB_SEQ_NEXT_FLOOR_BOSS_ALERT_INIT,				// ボス警告演出初期化
		_SUB_SEQ_NEXT_FLOOR_BOSS_ALERT,					// ボス警告演出
		_SUB_SEQ_NEXT_FLOOR_BOARD_RELOCATION_INIT,		//リロケーション初期化
		_SUB_SEQ_NEXT_FLOOR_BOARD_RELOCATION,				//リロケーション演出
		_SUB_SEQ_NEXT_FLOOR_ENEMY_APPEARANCE_INIT,			// 敵出現演出初期化
		_SUB_SEQ_NEXT_FLOOR_ENEMY_APPEARANCE,				// 敵出現演出
		_SUB_SEQ_NEXT_FLOOR_EXTRA_EPISODE,				// エクストラなどる
		_SUB_SEQ_NEXT_FLOOR_EXTRA_DEBUFF,
		_SUB_SEQ_NEXT_FLOOR_EVENT_ITEM_USE_INIT,
		_SUB_SEQ_NEXT_FLOOR_EVENT_ITEM_USE,
		_SUB_SEQ_NEXT_FLOOR_CLEAR_MOVE_INIT,			// クリア時マップスクロール初期化
		_SUB_SEQ_NEXT_FLOOR_CLEAR_MOVE,					// クリア時マップスクロール
		_SUB_SEQ_NEXT_FLOOR_END,						// 終了
	}

	/// <summary>
	/// Main puzzle sub-sequence, from the turn limit and selection through delete, drop and combo
	/// evaluation to the end check.
	/// </summary>
	public enum _SUB_SEQ_PLAY_PUZZLE {
		_SUB_SEQ_PLAY_PUZZLE_INIT,					// 初期化
		_SUB_SEQ_PLAY_PUZZLE_LIMIT_TURN,			// 制限ターン
		_SUB_SEQ_PLAY_WEAPON_PUZZLE_START,			// 武器パズルスキルの発動演出
		_SUB_SEQ_PLAY_PUZZLE_SELECT,				// 選択処理
		_SUB_SEQ_PLAY_PUZZLE_SILENCE_CHECK,			// 沈黙演出
		_SUB_SEQ_PLAY_PUZZLE_SKILL_CHANGE_COLOR,	// Aスキル演出
		_SUB_SEQ_PLAY_PUZZLE_TUTORIAL_TRANS,
		_SUB_SEQ_PLAY_PUZZLE_SKILL_CHECK,			// 解魔法陣発動判定
		_SUB_SEQ_PLAY_PUZZLE_DELETE_CHECK,			// 削除演出読み込み
		_SUB_SEQ_PLAY_PUZZLE_DELETE,				// 削除演出
		_SUB_SEQ_PLAY_PUZZLE_DELETE_ANIME_END_CHECK,				// 削除アニメ演出
		_SUB_SEQ_PLAY_PUZZLE_DROP_INIT,				// ドロップ演出 読み込み開始
		_SUB_SEQ_PLAY_PUZZLE_DROP,					// ドロップ演出
		_SUB_SEQ_PLAY_PUZZLE_DROP_CHECK,			// ドロップ演出
		_SUB_SEQ_PLAY_PUZZLE_DECISION,				// 確定後の処理
		_SUB_SEQ_PLAY_PUZZLE_RETRY,					// リトライ処理
		_SUB_SEQ_PLAY_PUZZLE_HEAL_BOARD_RECOVER,	// ヒールスキル発動
		_SUB_SEQ_PLAY_PUZZLE_CHECK_NO_PIECE_SKILL,	// 無パズル可能スキル判定
		_SUB_SEQ_PLAY_PUZZLE_CHECK_NO_PIECE_SKILL_WAIT,	// 無パズル可能スキル判定 終了待ち
		_SUB_SEQ_PLAY_PUZZLE_ABILITY_COMBO_PLUS_INIT,			// アビリティコンボ数増加
		_SUB_SEQ_PLAY_PUZZLE_ABILITY_COMBO_PLUS,				// アビリティコンボ数増加
		_SUB_SEQ_PLAY_PUZZLE_WEAPON,					// 武器コンボ演出
		_SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION_INIT,		// コンボの評価演出
		_SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION,			// コンボの評価演出
		_SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION_ADD_POINT,	// コンボの評価演出
		_SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION_END,		// コンボの評価演出
		_SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION_TUTORIAL,	// コンボの評価演出
		_SUB_SEQ_PLAY_PUZZLE_END_CHECK,				// 完了判定
		_SUB_SEQ_PLAY_PUZZLE_END,					// 終了
	}
	
	/// <summary>
	/// Auto-play steps. Select, move, drop and drop-wait repeat for each piece chosen.
	/// </summary>
	public enum _SUB_SEQ_PUZZLE_AUTO {
		_SUB_SEQ_PUZZLE_AUTO_INIT,					// 初期化
		_SUB_SEQ_PUZZLE_AUTO_START_WAIT,			// オートスタート待ち
		_SUB_SEQ_PUZZLE_AUTO_SELECT_TUTORIAL,		// オートモード解説
		_SUB_SEQ_PUZZLE_AUTO_SELECT,				// pieceをランダムに名前選択
		_SUB_SEQ_PUZZLE_AUTO_MOVE,					// 範囲内のランダムな位置にpieceを移動
		_SUB_SEQ_PUZZLE_AUTO_DROP,					// pieceをドロップさせる
		_SUB_SEQ_PUZZLE_AUTO_DROP_WAIT,				// 次の名前選択までのWAIT
		_SUB_SEQ_PUZZLE_AUTO_TUTORIAL_MATCH_WAIT,	// コンボチュートリアル終了後のWAIT
		_SUB_SEQ_PUZZLE_AUTO_TUTORIAL_END_WAIT,		// ボスパズル終了後のWAIT
		_SUB_SEQ_PUZZLE_AUTO_END,					// 終了
	}

	public enum _SUB_SEQ_PUZZLE_DROP {
		_SUB_SEQ_PUZZLE_DROP_INIT,					// 初期化
		_SUB_SEQ_PUZZLE_DROP_FALL_INIT,
		_SUB_SEQ_PUZZLE_DROP_FALL,
		_SUB_SEQ_PUZZLE_DROP_END,					// 終了
	}

	/// <summary>
	/// Puzzle selection steps. The numbered tutorial members are not in numeric order (TUTORIAL3
	/// comes after MULTI_STAND_BY), so their values do not match their numbers.
	/// </summary>
	public enum _SUB_SEQ_PUZZLE_SELECT {
		_SUB_SEQ_PUZZLE_SELECT_INIT,				// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL1,					// 初回チュートリアル
		_SUB_SEQ_PUZZLE_TUTORIAL2,					// チュートリアル：態の説明
		_SUB_SEQ_PUZZLE_TUTORIAL4,					// チュートリアル：解魔法陣の説明
		_SUB_SEQ_PUZZLE_TUTORIAL5,					// チュートリアル：オートモード
		_SUB_SEQ_PUZZLE_TUTORIAL6,					// チュートリアル：bossパズルのおわり
		_SUB_SEQ_PUZZLE_TUTORIAL_TRANS_FORCE_SELECT,	// チュートリアルトランス強制選択
		_SUB_SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR2_START,	// チュートリアルトランスフロア2開始
		_SUB_SEQ_PUZZLE_SELECT_SELECT,				// 指先が置いてある位置のチップ選定
		_SUB_SEQ_PUZZLE_SELECT_SELECT_TARGET,		// 選択中のpieceに移動させてあるpieceを割り当てる
		_SUB_SEQ_PUZZLE_SELECT_AUTO,				// 自動プレイ
		_SUB_SEQ_PUZZLE_MULTI_STAND_BY,				// マルチ待機
		_SUB_SEQ_PUZZLE_TUTORIAL3,					// チュートリアル：オート禁止詠唱可能スキルを発動させたときのチュートリアル
		_SUB_SEQ_PUZZLE_SELECT_END_WAIT,			// 確定判定所作終了待ち
		_SUB_SEQ_PUZZLE_SELECT_END,					// 確定判定
	}
	
	public enum _SUB_SEQ_PUZZLE_TUTORIAL1 {
		_SUB_SEQ_PUZZLE_TUTORIAL1_INIT,				// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL1_SKILL_TUTORIAL_INIT,	// 音声・吹き出し表示
		_SUB_SEQ_PUZZLE_TUTORIAL1_SKILL_TUTORIAL,	// 音声終了待ち
		_SUB_SEQ_PUZZLE_TUTORIAL1_END,				// 終了
	}
	
	public enum _SUB_SEQ_PUZZLE_TUTORIAL2 {
		_SUB_SEQ_PUZZLE_TUTORIAL2_INIT,				// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL2_ATTACK_BUTTON_TUTORIAL_INIT,	// 音声・吹き出し表示
		_SUB_SEQ_PUZZLE_TUTORIAL2_ATTACK_BUTTON_TUTORIAL,	// 音声終了待ち
		_SUB_SEQ_PUZZLE_TUTORIAL2_END,				// 終了
	}
	
	public enum _SUB_SEQ_PUZZLE_TUTORIAL3 {
		_SUB_SEQ_PUZZLE_TUTORIAL3_INIT,				// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL3_SKILL_END_TUTORIAL_INIT,	// 音声・吹き出し表示
		_SUB_SEQ_PUZZLE_TUTORIAL3_SKILL_END_TUTORIAL,	// 音声終了待ち
		_SUB_SEQ_PUZZLE_TUTORIAL3_AUTO_TUTORIAL_INIT,	// 音声・吹き出し表示
		_SUB_SEQ_PUZZLE_TUTORIAL3_AUTO_TUTORIAL,	// 音声終了待ち
		_SUB_SEQ_PUZZLE_TUTORIAL3_END,				// 終了
	}
	
	public enum _SUB_SEQ_PUZZLE_TUTORIAL4 {
		_SUB_SEQ_PUZZLE_TUTORIAL4_INIT,				// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TUTORIAL_INIT,	// 音声・吹き出し表示
		_SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TUTORIAL,	// 音声終了待ち
		_SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TOUCH_INIT, // 解魔法陣説明
		_SUB_SEQ_PUZZLE_TUTORIAL4_SKILL_INFO_TOUCH,		// 解魔法陣説明
		_SUB_SEQ_PUZZLE_TUTORIAL4_END,				// 終了
	}
	
	public enum _SUB_SEQ_PUZZLE_TUTORIAL5 {
		_SUB_SEQ_PUZZLE_TUTORIAL5_INIT,				// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL_INIT,	// 音声・吹き出し表示
		_SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL,	// 音声終了待ち
		
		_SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL2_INIT,	// 音声・吹き出し表示
		_SUB_SEQ_PUZZLE_TUTORIAL5_AUTO_BUTTON_TUTORIAL2,	// 音声終了待ち
		
		_SUB_SEQ_PUZZLE_TUTORIAL5_END,				// 終了
	}

	public enum _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF {
		INIT,				// 初期化
		AUTO_BUTTON_TUTORIAL_INIT,	// 音声・吹き出し表示
		AUTO_BUTTON_TUTORIAL,	// 音声終了待ち
		ATTACK_EREA_TUTORIAL_INIT,	// 攻撃で開けられる範囲説明
		ATTACK_EREA_TUTORIAL,	// 攻撃で開けられる範囲説明
		END,				// 終了
	}

	public enum _SUB_SEQ_PUZZLE_TUTORIAL_COMBO {
		_SUB_SEQ_PUZZLE_TUTORIAL_COMBO_INIT,			// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL_COMBO,					// 音声終了待ち
		_SUB_SEQ_PUZZLE_TUTORIAL_COMBO_END,				// 終了
	}

	public enum _SUB_SEQ_PUZZLE_TUTORIAL_SKILL {
		_SUB_SEQ_PUZZLE_TUTORIAL_SKILL_INIT,				// 初期化
		_SUB_SEQ_PUZZLE_TUTORIAL_SKILL_DESCRIPTION_INIT,	// 説明の読み込み開始
		_SUB_SEQ_PUZZLE_TUTORIAL_SKILL_DESCRIPTION,		// 説明終了待ち
		_SUB_SEQ_PUZZLE_TUTORIAL_SKILL_END,					// 終了
	}
	
	public enum _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END {
		INIT,						// 初期化
		DESCRIPTION_INIT,			// 説明の読み込み開始
		DESCRIPTION_INIT2,			// 説明の読み込み開始
		DESCRIPTION,				// 説明終了待ち
		END,						// 終了
	}
	
	public enum _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END {
		INIT,						// 初期化
		DESCRIPTION_INIT,			// 説明の読み込み開始
		DESCRIPTION_INIT2,			// 説明の読み込み開始
		DESCRIPTION,				// 説明終了待ち
		END,						// 終了
	}
	
	public enum _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START {
		INIT,						// 初期化
		DESCRIPTION_INIT,			// 説明の読み込み開始
		DESCRIPTION,				// 説明終了待ち
		END,						// 終了
	}
	
	public enum _SUB_SEQ_TUTORIAL_TRANS_SKILL {
		INIT,						// 初期化
		TRANS_DESCRIPTION,			// 説明終了待ち
		END,						// 終了
	}
	
	public enum _SUB_SEQ_TUTORIAL_TRANS_START {
		INIT,						// 初期化
		DESCRIPTION_INIT,			// 説明の読み込み開始
		DESCRIPTION,				// 説明終了待ち
		END,						// 終了
	}
	
	/// <summary>
	/// MAX comes last and equals the number of conditions before it: 12 for NONE through
	/// EXTRA_DEBUFF. A new condition has to go before MAX.
	/// </summary>
	public enum _TUTORIAL_PIECE_CONDITION {
		_TUTORIAL_PIECE_CONDITION_NONE,				// なし
		_TUTORIAL_PIECE_CONDITION_CORE_ATTACK,		// 核攻撃演出
		_TUTORIAL_PIECE_CONDITION_CORE_BARRIER,		// 核バーリア演出
		_TUTORIAL_PIECE_CONDITION_CORE_HEAL,		// 核回復演出
		_TUTORIAL_PIECE_CONDITION_POISON,			// 毒演出
		_TUTORIAL_PIECE_CONDITION_BRAINWASHING,		// サトリ演出
		_TUTORIAL_PIECE_CONDITION_PARALYSIS,		// タラコ演出
		_TUTORIAL_PIECE_CONDITION_CORE_SILENCE,		// 核沈黙
		_TUTORIAL_PIECE_CONDITION_CORE_COLOR_SEALED,
		_TUTORIAL_PIECE_CONDITION_CORE_COLOR_CHANGE,		// 核色変化
		_TUTORIAL_PIECE_CONDITION_GIMMICK_HELP,		// ギミック説明
		_TUTORIAL_PIECE_CONDITION_EXTRA_DEBUFF,		// エキストラデバフ
		_TUTORIAL_PIECE_CONDITION_MAX,				// 最大
		
	}
	
	/// <summary>
	/// Timing for showing a tutorial piece hint: at once, after one second, or after two seconds.
	/// </summary>
	public enum _TUTORIAL_PIECE_STEP {
		_INSTANT,						// 直ぐに出す
		_HINT_1,						// 一秒後に全体をうっすら暗くする
		_HINT_2,						// 二秒後に全体をうっすら暗くする
	}
	
	/// <summary>
	/// A board cell position. Being a struct, it is copied on assignment.
	/// </summary>
	public struct autoSkillPieceData {
		public int x;
		public int y;
	}
}
