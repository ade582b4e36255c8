/*
 * Carries a room-list request: room type, list type, user id, page and limit.
 */
using Valvador.Common.Exception;
using System;


namespace Valvador.Cloud
{
	public struct NpChatGetRoomListData
	{
		public Byte RoomType;
		public Int32 RoomListType;
		public UInt32 UserId;
		public Int32 page;
		public Int32 limit;
	}
}
