/*
 * Keeps the local player's connection checked by sending a check message over the socket at
 * intervals and noting when the server echoes it. StartPingPongMe reads the intervals from master
 * data, with fallbacks, subscribes am_i_Receive to socket messages and starts a coroutine that
 * sends a check each interval while the socket is connected. While checks are enabled, Update
 * compares the time since the last echo with the timeout. StopPingPongMe turns checks off and
 * stops the coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 生存確認・切断管理クラス
/// </summary>
public class RumbleTimeOutController : MonoBehaviour {
	/// <summary>
	/// -1 means not loaded yet; StartPingPongMe replaces any value of zero or less with a default.
	/// </summary>
	private float m_PingPongTime = -1;
	private float m_TimeOut = -1;
	private float m_BackGroundCloseTime = -1;//バックグラウンドに入ってからサーバ切断コネクション切断までの時間
	
	/// <summary>
	/// Realtime stamp of the last echo; it starts at 0, so until the first echo arrives the timeout
	/// comparison counts from app start.
	/// </summary>
	float m_checkMeStartTime;
	bool m_useTimeOut;
	
	public class RumbleStateKey
	{
		public static string ME_CHECK = "M";
		public static string OTHER_CHECK = "O";
	}
	
	public void StartPingPongMe()
	{
		m_PingPongTime = masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP.HostKeepAliveSec;
		m_TimeOut = masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP.TimeOutSec;
		m_BackGroundCloseTime = masterDataManager.Instance.userTemporary.m_SocketTimeData.PvP.BackGroundLimit;
		//バックグラウンドに入ってからサーバ切断コネクション切断までの時間
		//万が一値取得に失敗していると即切れしてしまいメンテになりえるので
		if(m_BackGroundCloseTime <= 0){
			m_BackGroundCloseTime = 45;
		}
		
		m_useTimeOut = true;
		
		RumbleSystem.Socket.addReceiveAction(am_i_Receive);

		// The defaults are 5 seconds between checks and a 30-second timeout when master data gives
		// zero or less.
		if (m_PingPongTime <= 0) {
			m_PingPongTime = 5;
		}
		if (m_TimeOut <= 0) {
			m_TimeOut = 30;
		}
		
		StartCoroutine("_StartPingPongMe");
	}
	
	public void StopPingPongMe()
	{
		m_useTimeOut = false;
		StopCoroutine("_StartPingPongMe");
	}
	
	IEnumerator _StartPingPongMe()
	{
		// The loop ends on its own once the socket is gone or disconnected; m_useTimeOut only
		// skips the sending and does not end the loop.
		while (RumbleSystem.Socket != null && RumbleSystem.Socket.IsConnected) {
			
			if(m_useTimeOut)
			{
				am_i_connect();
			}
			yield return new WaitForSeconds(m_PingPongTime);
		}
		
	}
	
	#region サーバーからのResponseを待つ
	/// <summary>
	/// 自分の生存確認
	/// </summary>
	/// <param name="data">Data.</param>
	private void am_i_Receive(JSONObject data) 
	{
		if (data == null) 
		{
			return;
		}

		if (data[RumbleStateKey.ME_CHECK] == null) 
		{
			return;
		}
		
		// Only the value 1 under the "M" key refreshes the stamp; a missing key returns early and
		// any other value is ignored.
		if(data.GetInt( RumbleStateKey.ME_CHECK, 0 )==1)
		{
			m_checkMeStartTime = Time.realtimeSinceStartup;
		}
	}
		
	/// <summary>
	/// 自分の生存確認メッセージ送信
	/// </summary>
	private void am_i_connect()
	{
		int user_id = MultiplayerBridgeCode.GetUserIDFromGame();
		
		Message message = new Message(SendCategory.SEND_ONCE, null, null, user_id, SOCKET_INDEX_TYPE.FOR_RUMBLE);

		// The target list holds only this user's ID, and the payload is the "M" key with value 1,
		// the same pair am_i_Receive checks for.
		message.socketAddToList(user_id.ToString());
		message.socketAddDataList(RumbleStateKey.ME_CHECK, 1);
		
		// The encoding follows the shared MessagePack flag that RumbleSystem set for this
		// connection.
		if  (RumbleSystem.BaseInfo.useMessagePack) 
		{
			RumbleSystem.Socket.AddMessage(message.GetByte());
		} 
		else 
		{
			RumbleSystem.Socket.AddMessage(message.GetString());
		}
	}
	
	
	#endregion サーバーからのResponseを待つ
	
	#region TIMEOUT_CHECK
	/// <summary>
	/// 自分の生存チェック
	/// </summary>
	private void CheckMe_TimeOut()
	{
		if (m_useTimeOut) 
		{
			// With m_TimeOut at 30 and the last echo at 100 s, this holds once
			// realtimeSinceStartup passes 130 s.
			if(Time.realtimeSinceStartup - m_checkMeStartTime > m_TimeOut)
			{
			}

		}
		
	}
	#endregion TIMEOUT_CHECK
	
	#region UpDATE
	void Update () 
	{
		
		//自分の生存チェック
		if(m_useTimeOut)
		{
			CheckMe_TimeOut();
		}
	}
	#endregion UpDATE
	
}
