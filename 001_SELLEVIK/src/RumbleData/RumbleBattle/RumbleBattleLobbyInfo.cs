/*
 * Lobby-scene info that keeps a lobby ID and a back-reference to the RumbleBattleData that owns
 * it; ResetData sets the ID to -1 and drops the back-reference.
 */
namespace RumbleData.RumbleBattle
{
	/// <summary>
	/// ロビーシーンに入っとき、作られる、ロビー情報格納クラス
	/// </summary>
	public class RumbleBattleLobbyInfo : RumbleDataCommon
	{
		/// <summary>
		/// Stays 0 until ResetData sets it to -1; nothing in this class assigns any other value.
		/// </summary>
		int m_lobbyID;
		public int LobbyID {
            get { return this.m_lobbyID; }
        }
		
		RumbleBattleData m_BattleData;
		
		public RumbleBattleLobbyInfo(RumbleBattleData _commonData)
		{
			m_BattleData = _commonData;
		}
		
		public void ResetData()
		{
			m_lobbyID = -1;
			if(m_BattleData != null)
			{
				m_BattleData = null;
			}
		}
	}
}
