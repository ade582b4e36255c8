/*
 * Holds the state of a battle session: a dictionary of user data keyed by user ID, plus the lobby
 * info and game info objects built by InitializeLobby and InitializeGame. The constructor resets,
 * creates the dictionary and adds an entry for the local player. That player's ID is fetched
 * lazily and fetched again on each read while it is negative. The reset methods call ResetData on
 * each child before dropping the reference to it.
 */
using System.Collections.Generic;

namespace RumbleData.RumbleBattle
{
	public class RumbleKey
	{

	}
	
	public class RumbleSocketAccessKey
	{
		public const string CREATE_RUMBLE_ROOM = "";
		public const string SINGLE_ENTRY_RUMBLE = "";
		public const string ENTRY_RUMBLE = "";
	}
	
	/// <summary>
	/// Rumbleデータ
	/// </summary>
	public class RumbleBattleData : RumbleDataCommon
	{
		Dictionary<int, RumbleBattleUserData> m_UserDataDict;
		public Dictionary<int, RumbleBattleUserData> UserDataDict {
            get { return this.m_UserDataDict; }
        }
		
		RumbleBattleLobbyInfo m_LobbyInfo;
		public RumbleBattleLobbyInfo LobbyInfo {
            get { return this.m_LobbyInfo; }
        }
		
		RumbleBattleGameInfo m_GameInfo;
		public RumbleBattleGameInfo GameInfo {
            get { return this.m_GameInfo; }
        }
		
		/// <summary>
		/// -1 means the ID has not been obtained yet; the getter below retries the lookup on every
		/// read while the value stays negative.
		/// </summary>
		int m_MyUserID = -1;
		public int MyUserID {
            get { 
				if (m_MyUserID < 0) {
					//	IDの取得に失敗していたら再度取得する
					m_MyUserID = MultiplayerBridgeCode.GetUserIDFromGame();
				}
				return this.m_MyUserID;
			}
        }
		
		public RumbleBattleData ()
		{
			// This runs before the dictionary exists, so ResetUserData stops at its null check and
			// only the lobby and game info are cleared here.
			ResetData();
			
			//	データの初期化
			m_UserDataDict = new Dictionary<int, RumbleBattleUserData>();
			
			//	自分のデータを生成しておく
			RumbleBattleUserData temp = new RumbleBattleUserData(MyUserID, masterDataManager.Instance.userDataInfo.Name);
			// The dictionary was just created, so this Add cannot meet a duplicate key.
			m_UserDataDict.Add(MyUserID, temp);
		}
		
		public void InitializeLobby()
		{
			// The old lobby info is reset before it is replaced; the new object gets this instance
			// as its back-reference.
			if(m_LobbyInfo != null)
			{
				m_LobbyInfo.ResetData();
				m_LobbyInfo = null;
			}
			
			//	ロビーデータの初期化
			m_LobbyInfo = new RumbleBattleLobbyInfo(this);
		}
		
		public void InitializeGame()
		{
			if(m_GameInfo != null)
			{
				m_GameInfo.ResetData();
				m_GameInfo = null;
			}
			
			//	ゲームシーンのデータを初期化
			m_GameInfo = new RumbleBattleGameInfo(this);
		}
		
		/// <summary>
		/// ユーザーデータを全てリセット
		/// </summary>
		public void ResetUserData()
		{
			if(m_UserDataDict == null)
			{
				return;
			}
			
			// The loop only calls ResetData on the values and does not change the dictionary, so
			// enumerating Keys stays valid; removal happens after the loop.
			foreach(int temp in m_UserDataDict.Keys)
			{
				if(m_UserDataDict[temp] != null)
				{
					m_UserDataDict[temp].ResetData();
				}
			}
			
			m_UserDataDict.Clear();
			// Once this is null, GetUserData and GetMyData return null for every ID; only the
			// constructor creates the dictionary.
			m_UserDataDict = null;
		}
		
		/// <summary>
		/// ユーザーの指定IDのデータを取得
		/// </summary>
		/// <returns>The user data.</returns>
		/// <param name="_userID">User identifier.</param>
		public RumbleBattleUserData GetUserData(int _userID)
		{
			// Null comes back both after ResetUserData has dropped the dictionary and when the ID
			// is simply absent.
			if(m_UserDataDict == null || !m_UserDataDict.ContainsKey(_userID))
			{
				return null;
			}
			return m_UserDataDict[_userID];
		}
		
		/// <summary>
		/// 自分のデータを取得
		/// </summary>
		public RumbleBattleUserData GetMyData()
		{
			return GetUserData(MyUserID);
		}
		
		/// <summary>
		/// RumbleDataの初期化（ロビーシーンに初期化する）
		/// </summary>
		public void ResetData()
		{
			if(m_LobbyInfo != null)
			{
				m_LobbyInfo.ResetData();
				m_LobbyInfo = null;
			}
			
			if(m_GameInfo != null)
			{
				m_GameInfo.ResetData();
				m_GameInfo = null;
			}
			
			// This also discards all user data, including the local player's own entry.
			ResetUserData();
		}
	}
}//RumbleData namespace
