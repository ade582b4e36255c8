/*
 * Declares two listener contracts: INpCloud gets connection events, responses, found users and
 * exceptions, and INpChat gets room joins, leaves, room lists and messages.
 */
using Valvador.Common.Exception;
using Valvador.Common.Log;
using Valvador.Vrmp;
using System.Collections.Generic;


namespace Valvador.Cloud {
	public interface INpCloud
	{
		/// <summary>
		/// NpCloudSystem calls this for responses whose result code is neither success nor
		/// sharding.
		/// </summary>
		void RequestException( NpVrmpResponse response );

		void Response( NpVrmpResponse response );

		void OnConnect();
		void OnDisconnect(NpException ex);
		void OnFindUser(NpVrmpFindUser response);

		void OnException( NpException ex );
	}


	public interface INpChat
	{
		void OnJoinRoom( NpChatJoinData response );
		void OnLeaveRoom( NpChatLeaveData response );
		void OnGetRoomList( List<NpChatRoomData> response );
		void OnMessage( List<NpChatMessageData> response );
	}
}
