/// <summary>
/// プロフィールの履歴項目
/// </summary>
public class ProfileStackItem {

	bool				is_player;						// プレイヤー本人かどうか
	int					type;							// 画面タイプ
	int					user_id;						// ユーザー ID
	ProfileDetailData	detail_data;					// 詳細情報
	ProfilePlayData		play_data;						// プレイ情報


	//----------------------------

	public ProfileStackItem() {
		// A default-built item has null detail_data and play_data, so both must be assigned before
		// Update is called on it.
		is_player 	= false;
		type		= 0;
		user_id		= 0;
		detail_data	= null;
		play_data	= null;
	}


	/// <summary>
	/// プロフィールにアクセスした時の情報を保持する。
	/// 再アクセス用。
	/// </summary>
	public ProfileStackItem(
		bool _isPlayer,
		int _type,
		ProfileDetailData _detail,
		ProfilePlayData _play )
	{
		is_player	= _isPlayer;
		// Reads _detail.UserId before anything else, so _detail must be non-null even for the
		// player.
		user_id		= _detail.UserId;
		type		= _type;

		if( is_player == true ){
			//プレイヤーの場合は、自分の状態が変化している可能性があるので保持しない
			detail_data = null;
		} else {
			detail_data	= new ProfileDetailData( _detail );
		}
		// play_data is built through the copy constructor for both player and non-player entries,
		// unlike detail_data.
		play_data	= new ProfilePlayData( _play );
	}


	//----------------------------

	/// <summary>
	/// プレーヤー用フラグ
	/// </summary>
	public bool IsPlayer {
		get { return is_player; }
		set { is_player = value; }
	}

	/// <summary>
	/// 画面タイプ
	/// </summary>
	public int Type {
		get { return type; }
		set { type = value; }
	}

	/// <summary>
	/// ユーザー ID
	/// </summary>
	public int UserId {
		get { return user_id; }
		set { user_id = value; }
	}

	/// <summary>
	/// 詳細情報のデータ
	/// </summary>
	public ProfileDetailData DetailData {
		get { return detail_data; }
		set { detail_data = value; }
	}

	/// <summary>
	/// プレイ情報のデータ
	/// </summary>
	public ProfilePlayData PlayData {
		get { return play_data; }
		set { play_data = value; }
	}

	/// <summary>
	/// 自分の状態が変化したタイミングに、戻れるプロフィールを更新し直す。
	/// </summary>
	public void Update( ProfileDetailData _detail, ProfilePlayData _play ){
        // Does nothing when the ids differ. For a non-player entry it copies into the existing
        // detail_data object in place, so any reference to it already handed out sees the new
        // values.
        if (user_id == _detail.UserId) {
            if( is_player == false ){
                detail_data.Copy( _detail ) ;
            }
            play_data.Copy( _play ) ;
        }
	}
}
