using UnityEngine;
using System.Security.Cryptography;
using JsonFx.Json;

//============================================================
// クラス: APIAccessId
// 目的: API管理アクティベートID
//============================================================
public class APIAccessId {
	/// <summary>
	/// Members after TEST take implicit sequential values, so inserting, removing or reordering an
	/// entry shifts the number of every entry below it; add new entries only at the end if these
	/// numbers are stored or sent anywhere.
	/// </summary>
	public enum ID {
		/// <summary>
		/// NON is the only explicit negative value and sits outside the sequential range, so it can
		/// mark "no request" without colliding with a real entry.
		/// </summary>
		NON = -1,

		/// <summary>
		/// Numbering starts at 1, so SYSTEM_START is 2, SYSTEM_GET_USER_PROFILE_INFO is 3, and so
		/// on down the list.
		/// </summary>
		TEST = 1,						// テスト
		SYSTEM_START,					// ゲーム開始
		SYSTEM_GET_USER_PROFILE_INFO,	// ユーザー情報取得
		SYSTEM_GET_MONSTER_INFO,		// モンスター取得
		SYSTEM_SET_OPTION,				// オプション設定
		SYSTEM_SET_USER_NAME,			// ユーザー名変更
		SYSTEM_SET_USER_COMMENT,		// ユーザーコメント変更
		SYSTEM_SET_USER_LEADER,			// ユーザーリーダー変更
		SYSTEM_SET_USER_PROFILE,		// ユーザー名・リーダー モンスター 一括変更
		SYSTEM_LOGIN,					// ゲームログイン
		GET_SYSTEM_CONF,				// 制限値などのシステムに関する設定値を取得する
		SYSTEM_GET_GLOBAL_ANNOUNCEMENT,	// 全体お知らせ取得
		SYSTEM_ACCEPT_GLOBAL_ANNOUNCEMENT,	// 全体お知らせ既読
		SYSTEM_RESERVE_USER_REPAYMENT,	// 引き継ぎ処理追加
		SYSTEM_GET_INFORMATION_LIST,	// お知らせ情報リスト取得
		SYSTEM_PRESENT_CAMPAIGN_RECEIVE,
		SYSTEM_PRESENT_CAMPAIGN_LOG,
		SYSTEM_GET_MASTER_DATA_INFO,	// マスターデータ確認
		SYSTEM_GET_ASSET_BUNDLE_INFO,	// アセットバンドル確認
		SYSTEM_RECOVER_STAMINA_ALL,
		SYSTEM_GET_TRANSFER_CODE,		// 引き継ぎコード取得
		SYSTEM_SEND_TRANSFER_CODE,		// 引き継ぎコード使用
		SAVE_USER_MAIL_ADDRESS,			// パスワードなしメアド登録
		SEND_ADDRESS_TRANSFER_CODE,		// アドレス引き継ぎを受け取った時・メアド設定時のAPIアクセス
		GET_ANY_USERINFO,				// 他プレイヤーの情報取得
		GET_USER_ITEM_DATA,				// 所持アイテム情報取得
		SAVE_LATEST_USER_DEVICE,  		// ユーザー情報更新
		SAVE_ONCE_STATUS,				// ユーザーの一回限りの状態値を作成/更新する
		SAVE_ACTION_STATUS,				// チュートリアルの状態を更新する
		SYSTEM_GET_STAR_PIECE_INFO,		// ユーザーの母カケラ所持状況取得
		SYSTEM_GET_COMPASS_SUPPORT_URL, // コンパスのサポートURL取得
		SYSTEM_GET_TRANSFER_DESCRIPTION_URL,
		SYSTEM_GET_SOKET_SERVER_URL,	// ソケットサーバのURL取得
		INFORMATION_GET_PRESENT,		// 取得したお知らせ情報からプレゼントを受け取る
		SYSTEM_GET_RECORD_INFO,			// ユーザーの経過情報を取得する
		SYSTEM_REPORT_GENERAL_LOG,					// ユーザーのログを送信する
		SYSTEM_REPORT_SYSTEM_INFO,			// ユーザーのシステム関連情報を送信する
		SYSTEM_GET_FASTEST_CONF,		// アプリ起動時に必須なデータの通信を行う
		SYSTEM_GET_EVENT_LIST_ITEM,
		SYSTEM_GET_USER_COMPLETION_DATA,
		SYSTEM_GET_USER_COMPLETION_REWARD_DATA,
		SYSTEM_GET_USER_COMPLETION_MONSTER,
		SYSTEM_GET_USER_COMPLETION_REWARD,
		SYSTEM_GET_USER_COMPLETION_SERIES_REWARD,
		SYSTEM_PRESENT_INFO_ITEM_RECEIVE,
		
		/// <summary>
		/// Blank lines and group comments only aid reading; numbering continues straight on from
		/// SYSTEM_PRESENT_INFO_ITEM_RECEIVE.
		/// </summary>
		MONSTER_POWER_UP,	// モンスター強化
		MONSTER_EVOLUTION,			// モンスター進化
		MONSTER_EVOLUTION_SOUL,		// モンスターソウル進化
		MONSTER_STONE_EXCHANGE,		// 進化宝玉->モンスター変換
		MONSTER_SEED_EXCHANGE,		// 種->モンスター変換
		MONSTER_BERRY_EXCHANGE,		// きのみ->モンスター変換
		MONSTER_ABILITY_UNLOC,	// エピソードの解除
		MONSTER_ABILITY_UNLOC_NEED_POINT,	//ものがたり記憶解放に必要なアビリティポイント
		MONSTER_SEARCH_MATERIAL,	// モンスター使用素材取得
		MONSTER_SET_PARTY_ALL, 
		MONSTER_SET_DECK_EXTEND, 
		MONSTER_ASSETBUNDLE,
		MONSTER_SYNERGY_MONSTER_PARTY_LIST,

		MONSTER_SET_DECK_GROUP,		// デッキ切替
		MONSTER_SEND_WATCH_COUNT,


		SEASONAL_MONSTER_LIST_EX,
		SEASONAL_EVENT_LIST,
		
		WORLD_DUNGEON_START,			// ダンジョン進入
		WORLD_DUNGEON_RESULT,			// ダンジョンリザルト
		WORLD_DUNGEON_RESULT_RETIRE,	// ダンジョンリザルト(リタイア)
		WORLD_FILLING,					// ダンジョン補充
		WORLD_DUNGEON_CONTINUE,			// ダンジョンコンティニュー
		WORLD_MAP_ACTION_UPDATE,
		WORLD_GET_EVENT_INFO, 	// イベント情報
		WORLD_GET_SUCHEDULE_EVENT_INFO,
		WORLD_GET_STAGE_HINT,	// ステージ攻略情報
		WORLD_UNLOCK_SOLO_EVENT,
		WORLD_SECRET_SHOP_PURCHASE,		// 隠れ里購入
		WORLD_GET_RESUME_INFO,
		WORLD_GET_GACHA_MERCHANT_INFO,
		WORLD_GET_TOWER_MAP_INFO,
		WORLD_UNLOCK_GATE,
		WORLD_GET_DAILY_EVENT_INFO,
		WORLD_DROP_ITEM_PRIZE_INFO,
		WORLD_ACTIVITY_LOG,
		WORLD_SOLO_TOWER_INFO,
		WORLD_EVENT_SCHEDULE_PUSH_RESERVATION,
		WORLD_GET_EVENT_SINGLE_DETAIL,
		WORLD_UNDERGROUND_STAGE_INFO,

		GACHA_GET_LIST,					// ガチャリスト
		GACHA_PLAY,						// ガチャプレイ
		GACHA_REPLAY,					// ガチャ再試行
		GACHA_GET_HISTORY_LIST,			// ガチャ履歴
		GACHA_GET_MONSTER_LIST,			// ガチャモンスターリスト
		GACHA_FUJIWARA_MERCHANT,		// 藤原商人チケット実行
		/// <summary>
		/// Shares its comment with the entry above but is a separate identifier with its own value.
		/// </summary>
		GACHA_FUJIWARA_MERCHANT_SECOND_CHECK,	// 藤原商人チケット実行

		AFGACHA_GET_LIST,				// 降魔ガチャリスト取得
		AFGACHA_PLAY,					// 降魔ガチャプレイ
		AFGACHA_GET_HISTORY_LIST,		// 降魔ガチャ履歴
		AFGACHA_GET_ARTIFACT_LIST,		// 降魔ガチャモンスターリスト
		// アーカイブ
		GACHA_GET_ARCHIVE_LIST,				// ガチャアーカイブリスト
		/// <summary>
		/// Shares its comment with GACHA_GET_ARCHIVE_LIST but is a separate identifier with its own
		/// value.
		/// </summary>
		GACHA_GET_ARCHIVE_GACHA_INFO,		// ガチャアーカイブリスト

		GACHA_FORCE_INFO_OPEN,	// 藤原のガチャ情報表示済み送信
		
		SHOP_GET_LIST,					// ショップリスト
		SHOP_DUMMY_PURCHASE,			// ショップアイテム購入-ダミー
		SHOP_EXCHANGE,					// ショップアイテム交換
		SHOP_FORCING_EXCHANGE,			// ショップアイテム強制交換
		SHOP_GACHA_EXCHANGE,			// ガチャ券付きショップアイテム交換
		SHOP_GET_BONUS_CRYSTAL,			// ボーナス火球配布
		SHOP_RESERVE_ITEM,				// 通常ID課金アイテム保留送信
		SHOP_VIPCARD_MERCHANT,			// ショップのVIPカード商人
		SHOP_MERCHANT_POPUP_VIEW,		// ショップ商人の条件ポップアップ
		SHOP_PURCHASE_AU,				// auポイント消費ショップ購入
		SHOP_RECOMMEND_NOTICE,			// おススメのテキスト
		SHOP_PURCHASE_CHECK,			// 購入可能かのチェック
		GET_PURCHASE_CARD_INFO,		// 月額とVIPカードを購入可能かどうかの情報取得
		SHOP_CHECK_AGE,					// Ageショップ購入
		SHOP_STAGE_INFO,				// ifショップのステージ

		USER_GACHA_DATA,				// ユーザーガチャでくじ目を取得しておく

		MISSION_LIST,					// ミッションリスト
		MISSION_PRIZE_RECEIVE,			// ミッション報酬受取
		MISSION_NEW_RESERVED,				// ミッションNew確認を予約する
		MISSION_LIST_WINDOW_NEW_READ,			// ミッションNew確認する
		MISSION_CLEAR,						// クリアした時に送信
		MISSION_TUTORIAL_CHECK,				// チュートリアルのため
		MISSION_REWARD_SELECT_LIST,			// ミッション選択可能リスト取得
		MISSION_REWARD_SELECT_SUBMIT,		// ミッション選択型報酬受取
		MISSION_LIST_AND_RESULT,		// ミッションリスト+獲得できるミッションポイントの算出

		EXCHANGE_TOP,					// 交換トップ
		EXCHANGE_REWARD,				// 交換報酬受けとり
		SOCIAL_FACEBOOK_FRIEND_LIST,			// Facebookの友達リスト
		SOCIAL_FACEBOOK_FRIEND_FETCH,			// Facebook情報再取得
		SOCIAL_INVITE_REGIST,			// 招待コード登録
		SOCIAL_INVITE_COMPLETE,			// 招待コード登録完了
		SOCIAL_FRIEND_INVITE,			// 友達招待
		SOCIAL_FRIEND_INVITE_TOP,		// 友達招待(展開時リスト更新)
		SOCIAL_SEND_CAMPAIGN_CODE,		// ギフトコードの送信
		SOCIAL_REWARD_CODE_REGIST,
        SOCIAL_LOBI_LOGIN_GET,       // Lobi取得
		SOCIAL_LOBI_SET_RECORDING,       // Lobi記憶
		SOCIAL_LOBI_SET_SHARE,       // Lobiシェア
		SOCIAL_LINE_URLSCHEME_INFO,
		SOCIAL_COMMUNITY_INFO,


        TUTORIAL_SET_STEP,				// チュートリアル結果送信
		ADDITIONAL_TUTORIAL_SET_STEP,	// 追加チュートリアル結果送信
		TUTORIAL_END,					// チュートリアル強制終了
		TUTORIAL_CHECK_ACTION,			// チュートリアルのアクション更新

		API_SEND_MULTI_PLAY,			// 救援要請を送信
		API_MULTI_SOCKET_INDEX,			// マルチプレイソケットインデックス受信
		API_PASS_MULTI_ROOM,			// マルチルームパスワード
		MULTI_PLAY_USER_BLOCK,

		GUEST_PAY_LIFE,					// ゲスト救援の回復処理

		WORLD_MAP_SHORT_CUT,

		BROTHER_LIST,
		BROTHER_APPLY,
		BROTHER_APPROVE,
		BROTHER_DENY,
		BROTHER_DEVIATE,
		BROTHER_SEARCH,
		BROTHER_UPDATE_MARK,
		BROTHER_GET_NEW,
		BROTHER_PUSH_MULTI_CALL,
		BROTHER_GET_MULTI_CALLER,

		/// <summary>
		/// Debug entries sit mid-list, so removing them would renumber every entry that follows.
		/// </summary>
		DEBUG_API_LIFE,					// debug
		DEBUG_API_MONSTER,				// debug
		DEBUG_API_WORLD,				// debug
		DEBUG_API_SOUL,					// debug
		DEBUG_API_MAX_STAT_MONSTER,		// debug

		API_RANKING_LIST,
		API_RANKING_RATE_LIST,
		API_RANKING_BORDER_LIST,

		API_ArenaUserInfo,		//アリーナユーザー情報
		API_ArenaTop,			//アリーナトップ
		ARENA_USER_BATTLE_HISTORY,
		ARENA_BATTLE_DETAIL_HISTORY,
		API_ArenaEventInfo,		// アリーナイベント情報
		API_ArenaFriendRoomInfo,	// 合言葉フレンド対戦
		ARENA_BATTLE_RESULT, 	// アリーナの戦闘結果を送信する


		// ロビー
		ARENA_LOBBY,

		ANARIZE_FRIEND_INVITE,
		SCHEME_REFERER,
		
		// デイリーイベント育成大会
		CHAMPIONSHIP_TOP,
		CHAMPIONSHIP_MATCH_ENTRY,	// 育成大会：エントリー
		CHAMPIONSHIP_MATCH_STATUS,	// 育成大会：試合状態
		CHAMPIONSHIP_ROUND_CONFIRM,	// 育成大会：ラウンド
		CHAMPIONSHIP_BATTLE_RESULT,	// 育成大会：対戦結果
		CHAMPIONSHIP_BATTLE_HISTORY,	// 育成大会：対戦成績
		CHAMPIONSHIP_SCHEDULE,		// 育成大会：スケジュール
		CHAMPIONSHIP_ADVICE,		// 育成大会：アドバイス
		CHAMPIONSHIP_SEED_USER,		// 育成大会：優勝者
		CHAMPIONSHIP_HEADING,		// 育成大会：決勝戦
		CHAMPIONSHIP_CALENDAR_INFO,	// 育成大会：カレンダー
		CHAMPIONSHIP_CALENDAR_STAMP_UPDATE,	// 育成大会：カレンダー更新
		CHAMPIONSHIP_COIN_LIST,		// 育成大会：交換所

		ARTIFACT_DECK_EDIT,	// 降魔装備
		
		// 地底世界
		UNDERGROUND_INFO,

		WEAPON_SOULUP,	// 武器強化
		WEAPON_EQUIP,	// 装備変更
		WEAPON_ASSETBUNDLE, // 武器3dモデル取得

		//モンスターあつまれ
		CHAT_GET_LIST,			// チャットの内容を取得
		CHAT_SEND_MESSAGE,		// メッセージを送信
		CHAT_ROOM_LIST,			// ルーム一覧
		
		//ギルド
		GUILD_INFO,				// ギルド情報取得
		GUILD_LIST,				// ギルドリスト情報取得
		GUILD_CREATE,			// ギルド作成
		GUILD_UPDATE_INFO,		// ギルド情報更新
		GUILD_JOIN_REQUEST,		// 参加申請
		GUILD_JOIN_REPLY,		// 参加申請への返信
		GUILD_JOIN_CANCEL,		// 参加申請キャンセル
		GUILD_MEMBER_LIST,		// メンバーリスト取得 
		GUILD_RECRUIT_LIST,		// 自分が送っている参加申請リストを取得
		GUILD_USER_INVITE_LIST,	// 自分に送られてきているユーザーの招待リストを取得
        GUILD_USER_RECRUIT,		// ギルドからユーザーへの招待
        GUILD_SEARCH_MEMBER_CANDIDATE,	// ユーザーを招待できるかチェック
        GUILD_EXPEL,			// ギルドメンバーの追放
        GUILD_BREAK_UP,			// ギルドを解散する
        GUILD_LEAVE,			// ギルドを脱退する
        GUILD_INVITE_REQUEST,	// ギルドに参加する
        GUILD_INVITE_REPLY,		// 参加申請への返信
        GUILD_INVITE_CANCEL,	// ギルドに参加キャンセル
		GUILD_UPDATE_MEMBER_ROLE,	// ギルドメンバー権限更新

        GUILD_MULTI_PLAYER_LIST,// ギルド救援リスト

		GUILD_USER_ACTIVE_PROFILE,
	}
}
