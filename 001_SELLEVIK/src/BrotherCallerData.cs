/*
 * Holds the profile of another player who sent a notification, read once in the constructor from a
 * server JSON reply and read-only afterwards through private-set properties.
 */
using UnityEngine;

/// <summary>
/// 通知を出した他紋様の情報
/// </summary>
public class BrotherCallerData {

	public BrotherCallerData(JSONObject json, string reqUserCode)
	{
		// Without a userData field nothing is assigned, so every property keeps its default (0,
		// false or null) and only an error is logged.
		if ( json != null && json.HasField( "userData" ) )
		{
			JSONObject jsUser = json.GetJSONObject("userData");

			UserId 					= jsUser.GetInt("leaderUserId", 0 );
			Nickname 				= jsUser.GetString("nickName", "" );
			Level 					= jsUser.GetInt("level", 0 );
            LeadMonsterId           = jsUser.GetInt( "monsterId", 0 );
            // isSecretAbility is an integer flag: 1 or 2 gives true, while 0 or a missing field
            // gives false.
            IsLeadMonsterAwake      = jsUser.GetInt( "isSecretAbility", 0 ) > 0;
			ArenaClassId 			= jsUser.GetInt("arenaClassId", 0 );
			FrameId 				= jsUser.GetInt("frameId", 0 );
			TitleId 				= jsUser.GetInt("titleId" ,0);
			
			// roomData is optional; when it is absent StageId stays 0, which IsRoomDataEmpty
			// reports as no room.
			JSONObject jsRoom = json.GetJSONObject("roomData");
			StageId = 0;
			if ( jsRoom != null )
			{
				StageId 				= jsRoom.GetInt(      "stageId", 0);
			}

			// UserCode comes from the caller's argument, not from the JSON.
			UserCode = reqUserCode;
		}
		else
		{
			Debug.LogError("BrotherCallerData constra invalid json");
		}
	}

	public int 	UserId 						{ get; private set; }
	public string  Nickname 				{ get; private set; } 
	public int 	Level		 				{ get; private set; } 
    public int LeadMonsterId                { get; private set; }
    public bool IsLeadMonsterAwake          { get; private set; }
	public int 	ArenaClassId 				{ get; private set; } 
	public int StageId 						{ get; private set;  }
	public string UserCode 					{ get; private set;  }
	public int FrameId  					{ get; private set;  }
	public int TitleId  					{ get; private set;  }
	public bool IsRoomDataEmpty
	{
		get
		{
			// Any stage id of zero or below counts as empty, including the 0 set when roomData is
			// missing.
			return StageId <= 0;
		}
	}
}
