using UnityEngine;

// ==========
//	兄弟情報を格納するデータクラス
public class BrotherData
{
    public BrotherData() { }
    public BrotherData( JSONObject json,bool needFollowType = false )
    {
        if( json != null && json.HasField( "userId" ) ) {
            UserId					= json.GetInt( "userId",0 );						// ユーザーID
            Nickname				= json.GetString( "name",string.Empty );			// ニックネーム
            Level					= json.GetInt( "lv",0 );							// レベル
            LeadMonsterId			= json.GetInt( "mId",0 );							// リーダーモンスター
            IsLeadMonsterAwake		= json.GetInt( "isAbi" ) > 0 ? true : false;		// リーダーモンスター限界突破
            ArenaClassId			= json.GetInt( "aId",0 );							// アリーナクラスID
            EventClrCnt				= json.GetInt( "eCnt" );							// イベントクリア数
            MonsterCnt              = json.GetInt( "mCnt" );                            // 所持モンスター数
            TrophyCnt               = json.GetInt( "tCnt" );                            // トロフィー数
            FrameId                 = json.GetInt( "frameId" );                         // 枠ID
            TitleId                 = json.GetInt( "titleId" );                         // 称号ID
            isNew					= json.GetInt( "isN" ) > 0 ? true : false;	// NEW！存在判定

            LoginTime				= json.GetString( "lt",string.Empty );				// 最終ログイン
            LoginMinutes			= json.GetInt( "ltNum" );							// 最終ログイン（分）
            IsLeadMonsterExUnlock   = json.GetInt( "exUnlock" ) > 0 ? true : false;     // 覚醒解放モンスター限界突破

            if (needFollowType)
            {
                FollowType = (json.GetInt("isF") > 0) ? FOLLOW_TYPE.FOLLOW : FOLLOW_TYPE.FOLLOWER; // フォロー状態
            }
            else
            {
                FollowType = FOLLOW_TYPE.NONE; // フォロー状態
            }

            DisCallReasonType = json.GetInt("dcrt");    // 呼び出し不可理由
        }
        else {
            Debug.LogError( "BrotherData constra invalid json" );
        }
    }

    // ==========

    public int UserId				{ get; private set; }	// ユーザーID
    public string Nickname			{ get; private set; }	// ニックネーム
    public int Level				{ get; private set; }	// レベル
    public int LeadMonsterId		{ get; private set; }	// リーダーモンスター
    public bool IsLeadMonsterAwake  { get; private set; }   // リーダーモンスター限界突破

    public int ArenaClassId			{ get; private set; }	// アリーナクラスID
    public int EventClrCnt			{ get; private set; }	// イベントクリア数
    public FOLLOW_TYPE FollowType	{ get; private set; }	// フォロー状態
    public bool isNew				{ get; private set; }	// NEW！存在判定
    public string LoginTime			{ get; private set; }	// 最終ログイン
    public int LoginMinutes			{ get; private set; }	// 最終ログイン（分）
    public int MonsterCnt           { get; private set; }   // 所持モンスター数
    public int TrophyCnt            { get; private set; }   // トロフィー数
    public int DisCallReasonType    { get; private set; }   // 呼び出し不可理由
    public int FrameId              { get; private set; }   // 枠ID
    public int TitleId              { get; private set; }   // 称号ID
    public bool IsLeadMonsterExUnlock { get; private set; } // リーダーモンスター覚醒解放

    public struct SetInfo {
        public int UserId;
        public int LeadMonsterId;
        public bool IsLeadMonsterAwake;
        public bool IsLeadMonsterExUnlock;
    }

    public void SetData( SetInfo _info ) {
        UserId					= _info.UserId;
        LeadMonsterId			= _info.LeadMonsterId;
        IsLeadMonsterAwake		= _info.IsLeadMonsterAwake;
        IsLeadMonsterExUnlock   = _info.IsLeadMonsterExUnlock;
    }

    public void Dump() {
#if DEBUG_BROTHER_DATA
		string log = "BrotherData -----" +
			"\nUserId:" + UserId +
			"\nLevel:" + Level +
			"\nLeadMonsterId:" + LeadMonsterId +
			"\nIsLeadMonsterAwake:" + IsLeadMonsterAwake +
			"\nIsLeadMonsterExUnlock:" + IsLeadMonsterExUnlock +
			"\nArenaClassId:" + ArenaClassId +
			"\nEventClrCnt:" + EventClrCnt +
			"\nFollowType:" + FollowType +
			"\nisNew:" + isNew +
			"\nLoginTime:" + LoginTime +
			"\nLoginMinutes:" + LoginMinutes +
            "\nMonsterCnt:" + MonsterCnt +
            "\nTrophyCnt:" + TrophyCnt +
			"\nDisCallReasonType:" + DisCallReasonType;
	
		Debug.Log( log );
#endif
    }

    // ==========

    public enum FOLLOW_TYPE
    {
        NONE,
        FOLLOW,
        FOLLOWER
    };

    public enum DISCALL_REASON_TYPE
    {
        NONE = 0,
        PUSH_OFF,                                   // プッシュ通知未許可
        PLAY_STAGE_LIMIT_OVER                       // 現在クエスト・ゲスト挑戦可能数超過
    };
}
