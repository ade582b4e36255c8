/*
 * Carries one success or failure state to lobby callbacks; the state is fixed in the constructor
 * and read back through STATE.
 */
namespace RumbleData.RumbleBattle
{
	/// <summary>
	/// ロビー関連のコールバック時に使われる引数
	/// </summary>
	public class LobbyCallBackArg
	{
		public enum CallBackState
		{
			/// <summary>
			/// NONE is the enum's zero value, so it is also what an unset CallBackState holds.
			/// </summary>
			NONE = 0,
			SUCCESS,
			FAILUER,
		}
		
		CallBackState m_state;
		
		public LobbyCallBackArg(CallBackState _state)
		{
			m_state = _state;
		}
		
		/// <summary>
		/// AddMax系のコールバックに使われる、成功状態判定
		/// </summary>
		public CallBackState STATE
		{
			get{
				return m_state;
			}
		}
	}

}
