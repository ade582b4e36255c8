/*
 * Exposes the fields of an APIAccessParameter object to Lua scripts as static get/set functions,
 * plus a constructor function. __New builds a fresh instance and hands it to
 * CpLuaStackControl.PushInstance. Every accessor expects a table in stack slot 1 and asks
 * CpLuaStackControl.ToInstance for the C# object behind it. Getters push one value and return 1;
 * setters read stack slot 2, write the field and return 0, following the Lua convention that a C
 * function returns how many results it pushed. String and array fields turn a C# null into Lua
 * nil, and arrays reach Lua as light userdata rather than as Lua tables.
 */
using System;
using UniLua;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Lua binding class.
/// </summary>
public sealed partial class LuaBind_APIAccessParameter : ICpLuaModule
{
	/// <summary>
	/// Reads nothing from the stack: it creates a default-constructed APIAccessParameter and
	/// registers it under the type name "APIAccessParameter".
	/// </summary>
	public static int __New( ILuaState lua )
	{
		CpLuaStackControl.PushInstance( lua, "APIAccessParameter", new APIAccessParameter() );

		// Returning 1 makes Lua take the top stack value, the one just pushed for the new
		// instance, as the function's single result.
		return 1;
	}

	/// <summary>
	/// Argument 1 must be the instance table, which Lua's colon-call syntax supplies. A call with
	/// no receiver or a non-table first argument stops with a Lua error instead of reading a field.
	/// </summary>
	static int Get_m_oStrNewPlayerName ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			// L_Error raises a Lua error carrying this message; the return only satisfies the int
			// signature.
			return lua.L_Error( "Get_m_oStrNewPlayerName is function not static." );
		}

		// ToInstance maps the table in slot 1 back to its C# object, and the as-cast views it as
		// an APIAccessParameter.
		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Comparing through System.Object makes this a plain reference test for null, independent
		// of any operator overloads.
		if ( (System.Object)oInstance.m_oStrNewPlayerName == null )
		{
			// A null field becomes Lua nil, which scripts see as false in a condition; the early
			// return keeps PushString from running.
			lua.PushNil();
			return 1;
		}

		lua.PushString( oInstance.m_oStrNewPlayerName );

		return 1;
	}

	/// <summary>
	/// Setter contract: argument 1 is the instance table and argument 2 the new value. Nothing is
	/// pushed, so the function reports 0 results.
	/// </summary>
	static int Set_m_oStrNewPlayerName ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrNewPlayerName is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		// Whatever ToString gives for slot 2 is stored unchecked. Under Lua's C API rules a number
		// is converted to text, so passing 42 stores "42", and a nil comes back through the getter
		// as nil.
		oInstance.m_oStrNewPlayerName = lua.ToString( 2 );

		return 0;
	}

	/// <summary>
	/// Integer getter: the field goes out through PushInteger, so there is no nil branch and Lua
	/// always receives a number.
	/// </summary>
	static int Get_m_nItemIdForConsume ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nItemIdForConsume is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nItemIdForConsume );

		return 1;
	}

	/// <summary>
	/// Writes the integer taken from slot 2 into m_nItemIdForConsume.
	/// </summary>
	static int Set_m_nItemIdForConsume ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nItemIdForConsume is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		// ToInteger follows the Lua C API, where a slot that cannot be read as a number, nil
		// included, yields 0 and is stored as 0.
		oInstance.m_nItemIdForConsume = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Integer getter for m_nItemNumForConsume; it follows the same slot-1 contract as the getters
	/// above.
	/// </summary>
	static int Get_m_nItemNumForConsume ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nItemNumForConsume is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nItemNumForConsume );

		return 1;
	}

	/// <summary>
	/// Integer setter for m_nItemNumForConsume; a non-numeric slot 2 is stored as 0.
	/// </summary>
	static int Set_m_nItemNumForConsume ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nItemNumForConsume is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nItemNumForConsume = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nInformationId as a Lua integer.
	/// </summary>
	static int Get_m_nInformationId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nInformationId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nInformationId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nInformationId through ToInteger.
	/// </summary>
	static int Set_m_nInformationId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nInformationId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nInformationId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nPresentRecieveType as a Lua integer.
	/// </summary>
	static int Get_m_nPresentRecieveType ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nPresentRecieveType is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nPresentRecieveType );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nPresentRecieveType through ToInteger.
	/// </summary>
	static int Set_m_nPresentRecieveType ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nPresentRecieveType is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nPresentRecieveType = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Array getter: a null array becomes nil, and any other array is pushed with
	/// PushLightUserData. Lua then holds a handle that refers to the C# Int32[], not a Lua table.
	/// </summary>
	static int Get_m_naPresentRecieveIds ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naPresentRecieveIds is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( oInstance.m_naPresentRecieveIds == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushLightUserData( oInstance.m_naPresentRecieveIds );

		return 1;
	}

	/// <summary>
	/// Array setter paired with the getter above; the handle that getter pushes can be handed back
	/// here as argument 2.
	/// </summary>
	static int Set_m_naPresentRecieveIds ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_naPresentRecieveIds is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		// Only a value that ToObject resolves to an Int32[] is kept. Anything else, such as a Lua
		// table or nil, fails the as-cast and sets the field to null, which the getter then
		// reports as nil.
		oInstance.m_naPresentRecieveIds = lua.ToObject( 2 ) as System.Int32[];

		return 0;
	}

	/// <summary>
	/// Pushes m_nAlbumPresentRewardId as a Lua integer.
	/// </summary>
	static int Get_m_nAlbumPresentRewardId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nAlbumPresentRewardId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nAlbumPresentRewardId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nAlbumPresentRewardId through ToInteger.
	/// </summary>
	static int Set_m_nAlbumPresentRewardId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nAlbumPresentRewardId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nAlbumPresentRewardId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// String getter with the same null-to-nil rule as Get_m_oStrNewPlayerName.
	/// </summary>
	static int Get_m_oStrTransferCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrTransferCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( (System.Object)oInstance.m_oStrTransferCode == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushString( oInstance.m_oStrTransferCode );

		return 1;
	}

	/// <summary>
	/// String setter; the slot-2 value goes through ToString, so a number such as 7 is stored as
	/// "7".
	/// </summary>
	static int Set_m_oStrTransferCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrTransferCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_oStrTransferCode = lua.ToString( 2 );

		return 0;
	}

	/// <summary>
	/// String getter for m_oStrTransferUserCode; a null field reads as nil.
	/// </summary>
	static int Get_m_oStrTransferUserCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrTransferUserCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( (System.Object)oInstance.m_oStrTransferUserCode == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushString( oInstance.m_oStrTransferUserCode );

		return 1;
	}

	/// <summary>
	/// String setter for m_oStrTransferUserCode, storing ToString of slot 2 unchecked.
	/// </summary>
	static int Set_m_oStrTransferUserCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrTransferUserCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_oStrTransferUserCode = lua.ToString( 2 );

		return 0;
	}

	/// <summary>
	/// String getter for m_oStrPreRegisterCode; a null field reads as nil.
	/// </summary>
	static int Get_m_oStrPreRegisterCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrPreRegisterCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( (System.Object)oInstance.m_oStrPreRegisterCode == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushString( oInstance.m_oStrPreRegisterCode );

		return 1;
	}

	/// <summary>
	/// String setter for m_oStrPreRegisterCode, storing ToString of slot 2 unchecked.
	/// </summary>
	static int Set_m_oStrPreRegisterCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrPreRegisterCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_oStrPreRegisterCode = lua.ToString( 2 );

		return 0;
	}

	/// <summary>
	/// String getter for m_oStrCampaignCode; a null field reads as nil.
	/// </summary>
	static int Get_m_oStrCampaignCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrCampaignCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( (System.Object)oInstance.m_oStrCampaignCode == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushString( oInstance.m_oStrCampaignCode );

		return 1;
	}

	/// <summary>
	/// String setter for m_oStrCampaignCode, storing ToString of slot 2 unchecked.
	/// </summary>
	static int Set_m_oStrCampaignCode ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrCampaignCode is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_oStrCampaignCode = lua.ToString( 2 );

		return 0;
	}

	/// <summary>
	/// Boolean getter: pushes true or false and never nil.
	/// </summary>
	static int Get_m_reloadInfo ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_reloadInfo is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushBoolean( oInstance.m_reloadInfo );

		return 1;
	}

	/// <summary>
	/// Boolean setter for m_reloadInfo.
	/// </summary>
	static int Set_m_reloadInfo ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_reloadInfo is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		// ToBoolean applies Lua truthiness: only nil and false store false. Passing 0 therefore
		// stores true, and calling with no second argument stores false.
		oInstance.m_reloadInfo = lua.ToBoolean( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nTransferUserId as a Lua integer.
	/// </summary>
	static int Get_m_nTransferUserId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nTransferUserId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nTransferUserId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nTransferUserId through ToInteger.
	/// </summary>
	static int Set_m_nTransferUserId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nTransferUserId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nTransferUserId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nMonsterTargetId as a Lua integer.
	/// </summary>
	static int Get_m_nMonsterTargetId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nMonsterTargetId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nMonsterTargetId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nMonsterTargetId through ToInteger.
	/// </summary>
	static int Set_m_nMonsterTargetId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nMonsterTargetId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nMonsterTargetId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nMonsterId as a Lua integer.
	/// </summary>
	static int Get_m_nMonsterId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nMonsterId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nMonsterId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nMonsterId through ToInteger.
	/// </summary>
	static int Set_m_nMonsterId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nMonsterId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nMonsterId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nMonsterIdForFusionPartner as a Lua integer.
	/// </summary>
	static int Get_m_nMonsterIdForFusionPartner ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nMonsterIdForFusionPartner is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nMonsterIdForFusionPartner );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nMonsterIdForFusionPartner through ToInteger.
	/// </summary>
	static int Set_m_nMonsterIdForFusionPartner ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nMonsterIdForFusionPartner is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nMonsterIdForFusionPartner = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Array getter: a null m_naMonsterIdsForConsume becomes nil, and otherwise Lua receives a
	/// light-userdata handle to the Int32[].
	/// </summary>
	static int Get_m_naMonsterIdsForConsume ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naMonsterIdsForConsume is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( oInstance.m_naMonsterIdsForConsume == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushLightUserData( oInstance.m_naMonsterIdsForConsume );

		return 1;
	}

	/// <summary>
	/// Array setter: slot 2 is kept only if ToObject yields an Int32[]; otherwise the field becomes
	/// null.
	/// </summary>
	static int Set_m_naMonsterIdsForConsume ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_naMonsterIdsForConsume is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_naMonsterIdsForConsume = lua.ToObject( 2 ) as System.Int32[];

		return 0;
	}

	/// <summary>
	/// Array getter for m_naMonsterIdsForSynergyMonster, with the same nil and light-userdata
	/// handling.
	/// </summary>
	static int Get_m_naMonsterIdsForSynergyMonster ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naMonsterIdsForSynergyMonster is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( oInstance.m_naMonsterIdsForSynergyMonster == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushLightUserData( oInstance.m_naMonsterIdsForSynergyMonster );

		return 1;
	}

	/// <summary>
	/// Array setter for m_naMonsterIdsForSynergyMonster; a value that is not an Int32[] clears the
	/// field to null.
	/// </summary>
	static int Set_m_naMonsterIdsForSynergyMonster ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_naMonsterIdsForSynergyMonster is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_naMonsterIdsForSynergyMonster = lua.ToObject( 2 ) as System.Int32[];

		return 0;
	}

	/// <summary>
	/// Pushes m_nMonsterAlbumUserId as a Lua integer.
	/// </summary>
	static int Get_m_nMonsterAlbumUserId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nMonsterAlbumUserId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nMonsterAlbumUserId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nMonsterAlbumUserId through ToInteger.
	/// </summary>
	static int Set_m_nMonsterAlbumUserId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nMonsterAlbumUserId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nMonsterAlbumUserId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nMonsterPartyDefaultNo as a Lua integer.
	/// </summary>
	static int Get_m_nMonsterPartyDefaultNo ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nMonsterPartyDefaultNo is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nMonsterPartyDefaultNo );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nMonsterPartyDefaultNo through ToInteger.
	/// </summary>
	static int Set_m_nMonsterPartyDefaultNo ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nMonsterPartyDefaultNo is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nMonsterPartyDefaultNo = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Array getter for m_naMonsterPartyNos; a null array reads as nil.
	/// </summary>
	static int Get_m_naMonsterPartyNos ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naMonsterPartyNos is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( oInstance.m_naMonsterPartyNos == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushLightUserData( oInstance.m_naMonsterPartyNos );

		return 1;
	}

	/// <summary>
	/// Array setter for m_naMonsterPartyNos; a value that is not an Int32[] clears the field to
	/// null.
	/// </summary>
	static int Set_m_naMonsterPartyNos ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_naMonsterPartyNos is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_naMonsterPartyNos = lua.ToObject( 2 ) as System.Int32[];

		return 0;
	}

	/// <summary>
	/// Jagged-array getter: the outer Int32[][] is pushed as one light-userdata handle, or as nil
	/// when it is null.
	/// </summary>
	static int Get_m_naaMonsterIdsForPartys ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naaMonsterIdsForPartys is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		if ( oInstance.m_naaMonsterIdsForPartys == null )
		{
			lua.PushNil();
			return 1;
		}

		lua.PushLightUserData( oInstance.m_naaMonsterIdsForPartys );

		return 1;
	}

	/// <summary>
	/// Setter for the jagged array m_naaMonsterIdsForPartys.
	/// </summary>
	static int Set_m_naaMonsterIdsForPartys ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_naaMonsterIdsForPartys is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		// The cast requires an Int32[][]. A flat Int32[] handle, such as one from
		// Get_m_naMonsterPartyNos, fails the cast and sets the field to null.
		oInstance.m_naaMonsterIdsForPartys = lua.ToObject( 2 ) as System.Int32[][];

		return 0;
	}

	/// <summary>
	/// Pushes m_nMonsterFavoriteFlag as a Lua integer, not a boolean, so scripts compare it
	/// numerically.
	/// </summary>
	static int Get_m_nMonsterFavoriteFlag ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nMonsterFavoriteFlag is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nMonsterFavoriteFlag );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nMonsterFavoriteFlag through ToInteger. Lua true is not a number, so
	/// passing it stores 0.
	/// </summary>
	static int Set_m_nMonsterFavoriteFlag ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nMonsterFavoriteFlag is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nMonsterFavoriteFlag = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nSphereId as a Lua integer.
	/// </summary>
	static int Get_m_nSphereId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nSphereId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nSphereId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nSphereId through ToInteger.
	/// </summary>
	static int Set_m_nSphereId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nSphereId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nSphereId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nSecretAbilityId as a Lua integer.
	/// </summary>
	static int Get_m_nSecretAbilityId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nSecretAbilityId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nSecretAbilityId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nSecretAbilityId through ToInteger.
	/// </summary>
	static int Set_m_nSecretAbilityId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nSecretAbilityId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nSecretAbilityId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nUseCrystals as a Lua integer.
	/// </summary>
	static int Get_m_nUseCrystals ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nUseCrystals is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nUseCrystals );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nUseCrystals through ToInteger, with no range check, so any integer the
	/// script passes is written as given.
	/// </summary>
	static int Set_m_nUseCrystals ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nUseCrystals is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nUseCrystals = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nExtendDeckNum as a Lua integer.
	/// </summary>
	static int Get_m_nExtendDeckNum ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nExtendDeckNum is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nExtendDeckNum );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nExtendDeckNum through ToInteger.
	/// </summary>
	static int Set_m_nExtendDeckNum ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nExtendDeckNum is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nExtendDeckNum = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nSoulNum as a Lua integer.
	/// </summary>
	static int Get_m_nSoulNum ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nSoulNum is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nSoulNum );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nSoulNum through ToInteger.
	/// </summary>
	static int Set_m_nSoulNum ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nSoulNum is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nSoulNum = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nSoulBerryId as a Lua integer.
	/// </summary>
	static int Get_m_nSoulBerryId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nSoulBerryId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nSoulBerryId );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nSoulBerryId through ToInteger.
	/// </summary>
	static int Set_m_nSoulBerryId ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nSoulBerryId is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nSoulBerryId = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Pushes m_nKyoukaAddMonsterExp as a Lua integer.
	/// </summary>
	static int Get_m_nKyoukaAddMonsterExp ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nKyoukaAddMonsterExp is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( oInstance.m_nKyoukaAddMonsterExp );

		return 1;
	}

	/// <summary>
	/// Stores slot 2 as m_nKyoukaAddMonsterExp through ToInteger.
	/// </summary>
	static int Set_m_nKyoukaAddMonsterExp ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nKyoukaAddMonsterExp is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;
		oInstance.m_nKyoukaAddMonsterExp = lua.ToInteger( 2 );

		return 0;
	}

	/// <summary>
	/// Jagged-array getter for m_naaPvpMyFloorUserMonsterIds. It follows the same slot-1 table
	/// check as every accessor here.
	/// </summary>
	static int Get_m_naaPvpMyFloorUserMonsterIds ( ILuaState lua )
	{
		if ( false == lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naaPvpMyFloorUserMonsterIds is function not static." );
		}

		APIAccessParameter oInstance = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The null check comes first so that Lua sees nil rather than a handle to a missing array.
		if ( oInstance.m_naaPvpMyFloorUserMonsterIds == null )
		{
			lua.PushNil();
			return 1;
		}

		// The whole Int32[][] goes out as a single light-userdata handle, so the inner arrays
		// never reach Lua as separate values.
		lua.PushLightUserData( oInstance.m_naaPvpMyFloorUserMonsterIds );

		return 1;
	}

}
