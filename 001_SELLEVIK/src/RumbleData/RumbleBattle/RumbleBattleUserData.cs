/*
 * Per-user battle record: an ID and a nickname fixed at construction, lobby and game state values,
 * and two nested holders for per-phase data. LobbyData and GameData are created on first read, and
 * the Initialize methods reset and replace them. ResetData tears both holders down, so the next
 * read builds fresh, empty ones.
 */
using System.Collections.Generic;

namespace RumbleData.RumbleBattle
{
	public class RumbleBattleUserData : RumbleDataCommon
	{
		RumbleUserType m_UserType;
		public RumbleUserType UserType {
            get { return this.m_UserType; }
        }
		
		RumbleGameState m_GameState;
		public RumbleGameState GameState {
            get { return this.m_GameState; }
			set { m_GameState = value; }
        }
		
		RumbleLobbyState m_LobbyState;
		public RumbleLobbyState LobbyState {
            get { return this.m_LobbyState; }
			set { m_LobbyState = value; }
        }
		
		int m_UserID;
		public int UserID {
            get { return this.m_UserID; }
        }
		
		ForLobbyData m_LobbyData;
		public ForLobbyData LobbyData {
            get { 
				// A null holder is rebuilt here, whether it was never built or was dropped by
				// ResetData, so this getter does not return null.
				if(m_LobbyData == null)
				{
					InitializeLobbyData();
				}
				return this.m_LobbyData; }
        }
		
		ForGameData m_GameData;
		public ForGameData GameData {
            get { 
				if(m_GameData == null)
				{
					InitializeGameData();
				}
				return this.m_GameData; }
        }
		
		string m_NickName = string.Empty;
		public string NickName {
            get { return this.m_NickName; }
        }
		
		public RumbleBattleUserData (int _userID, string _nickName)
		{
			m_UserID = _userID;
			m_NickName = _nickName;
			
		}
		
		/// <summary>
		/// ユーザーデータの初期化を実施
		/// </summary>
		public void ResetData()
		{
			// Each holder is reset before it is dropped, so the lazy getters create new, empty
			// holders on the next access.
			if(m_LobbyData != null)
			{
				m_LobbyData.ResetData();
				m_LobbyData = null;
			}
			
			if(m_GameData != null)
			{
				m_GameData.ResetData();
				m_GameData = null;
			}
		}
		
		/// <summary>
		/// ロビーに入ったときの、ユーザー用のデータを作る
		/// </summary>
		public void InitializeLobbyData()
		{
			// The old holder is reset first, which empties its lists even for callers that still
			// hold a reference to them.
			if(m_LobbyData != null)
			{
				m_LobbyData.ResetData();
				m_LobbyData = null;
			}
			
			m_LobbyData = new ForLobbyData();
		}
		
		/// <summary>
		/// ゲーム開始時の、ユーザー用のデータを作る
		/// </summary>
		public void InitializeGameData()
		{
			if(m_GameData != null)
			{
				m_GameData.ResetData();
				m_GameData = null;
			}
			
			m_GameData = new ForGameData();
		}
		
		#region ネストクラス
		/// <summary>
		///バトルシーンに入ったとき、作られる、ユーザー用のデータ格納クラス
		/// </summary>
		public class ForGameData : RumbleDataCommon
		{
			public ForGameData()
			{
				
			}
			
			public void ResetData()
			{
			}
		}
		
		/// <summary>
		/// ロビーシーンに入ったとき、作られる、ユーザー用のデータ格納クラス
		/// </summary>
		public class ForLobbyData : RumbleDataCommon
		{
			
			/// <summary>
			/// A list of lists; ResetData empties each inner list and then the outer one, and
			/// finally sets it to null, so DeckMonsterList returns null after a reset on the same
			/// object.
			/// </summary>
			List<List<userMonsterData>> m_DeckMonsterList;
			
			public List<List<userMonsterData>> DeckMonsterList {
				get { return this.m_DeckMonsterList; }
			}
			
			public ForLobbyData()
			{
				m_DeckMonsterList = new List<List<userMonsterData>>();
			}
			
			public void ResetData()
			{
				if(m_DeckMonsterList != null)
				{
					for(int i=0; i<m_DeckMonsterList.Count; i++)
					{
						m_DeckMonsterList[i].Clear();
					}
					m_DeckMonsterList.Clear();
					m_DeckMonsterList = null;
				}
			}
		}
		#endregion
	}
}//RumbleData namespace
