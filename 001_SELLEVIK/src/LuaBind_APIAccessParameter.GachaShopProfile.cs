/*
 * Exposes the fields of an APIAccessParameter instance to Lua scripts as pairs of static getter
 * and setter functions. Each function follows the Lua C-function convention: it reads its
 * arguments from the stack and returns how many results it pushed. Every accessor first requires
 * stack slot 1 to be a table and turns it into the C# instance through
 * CpLuaStackControl.ToInstance. Getters then push one value and return 1, while setters convert
 * slot 2, store it in the field and return 0. Integers, booleans and strings map onto the matching
 * Lua types, null strings come back as nil, and int[] fields travel as light userdata. The
 * functions share no state beyond the instance itself, so they can be called in any order, and a
 * getter called after a setter sees whatever value the setter converted and stored.
 */
using SELLEVIK.Chopin.Script;
using UnityEngine;
using UnityEngine.UI;
using UniLua;

public sealed partial class LuaBind_APIAccessParameter : ICpLuaModule
{
	// m_layerId
	private static int Get_m_layerId( ILuaState lua )
	{
		// Slot 1 must hold the object table, as it does when Lua calls with colon syntax,
		// obj:Get_m_layerId(). A dot call that leaves out the object puts nothing or a non-table
		// in slot 1 and stops here with an error.
		if ( !lua.IsTable( 1 ) )
		{
			// The message is raised as a Lua error in the style of the C API's luaL_error, and the
			// return statement follows that API's idiom, so nothing is pushed.
			return lua.L_Error( "Get_m_layerId is function not static." );
		}
		// Each call looks the instance up again from slot 1, so this one static function serves
		// every APIAccessParameter table passed to it. The as cast leaves o null when ToInstance
		// yields any other type.
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// This pushes a single integer result. The 1 returned below tells the Lua runtime how many
		// stack values to hand back to the calling script.
		lua.PushInteger( o.m_layerId );

		return 1;
	}
	private static int Set_m_layerId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_layerId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Slot 2 holds the new value. For example, obj:Set_m_layerId(3) puts obj in slot 1 and 3
		// in slot 2, so m_layerId becomes 3. Following the Lua C API, a value that is not a number
		// converts to 0.
		o.m_layerId = lua.ToInteger( 2 );

		// Returning 0 means the setter gives the script no result, so the assignment is its only
		// effect.
		return 0;
	}

	// m_nPlayType
	private static int Get_m_nPlayType( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nPlayType is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// No range check is applied here, so any integer a script stored through Set_m_nPlayType
		// comes back unchanged.
		lua.PushInteger( o.m_nPlayType );

		return 1;
	}
	private static int Set_m_nPlayType( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nPlayType is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The previous play type is overwritten by whatever integer slot 2 converts to, including
		// 0 when the argument is nil.
		o.m_nPlayType = lua.ToInteger( 2 );

		return 0;
	}

	// m_nLobiRecStatus
	private static int Get_m_nLobiRecStatus( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nLobiRecStatus is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// This getter uses the same integer mapping as the fields above.
		lua.PushInteger( o.m_nLobiRecStatus );

		return 1;
	}
	private static int Set_m_nLobiRecStatus( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nLobiRecStatus is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Calling obj:Set_m_nLobiRecStatus() with no second argument reads an empty slot. That
		// converts to 0 and resets the status to 0.
		o.m_nLobiRecStatus = lua.ToInteger( 2 );

		return 0;
	}

	// m_oStrLobiMessage
	private static int Get_m_oStrLobiMessage( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrLobiMessage is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A null string is pushed as nil, not as an empty string, so Lua code can tell an unset
		// message from "" by testing for nil.
		if ( o.m_oStrLobiMessage == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString( o.m_oStrLobiMessage );
		}

		return 1;
	}
	private static int Set_m_oStrLobiMessage( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrLobiMessage is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// ToString follows Lua's string conversion: a string is taken as is and a number such as
		// 42 becomes "42". A nil argument gives null, which the getter above reports as nil.
		o.m_oStrLobiMessage = lua.ToString( 2 );

		return 0;
	}

	// m_nWorldDungeonSoloFlag
	private static int Get_m_nWorldDungeonSoloFlag( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nWorldDungeonSoloFlag is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Although the name has an n prefix, the field is a bool and is pushed as a Lua boolean.
		// Scripts therefore receive true or false, not 0 or 1.
		lua.PushBoolean( o.m_nWorldDungeonSoloFlag );

		return 1;
	}
	private static int Set_m_nWorldDungeonSoloFlag( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nWorldDungeonSoloFlag is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// ToBoolean uses Lua truthiness, where only nil and false become false. Passing 0
		// therefore sets the flag to true.
		o.m_nWorldDungeonSoloFlag = lua.ToBoolean( 2 );

		return 0;
	}

	// m_nGachaId
	private static int Get_m_nGachaId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nGachaId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The gacha id is returned as a plain Lua integer.
		lua.PushInteger( o.m_nGachaId );

		return 1;
	}
	private static int Set_m_nGachaId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nGachaId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// For example, obj:Set_m_nGachaId(1001) stores 1001. A nil argument stores 0 instead of
		// leaving the old id in place.
		o.m_nGachaId = lua.ToInteger( 2 );

		return 0;
	}

	// m_nGachaPlayNum
	private static int Get_m_nGachaPlayNum( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nGachaPlayNum is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// This returns whatever count was last stored, either by C# code or by
		// Set_m_nGachaPlayNum.
		lua.PushInteger( o.m_nGachaPlayNum );

		return 1;
	}
	private static int Set_m_nGachaPlayNum( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nGachaPlayNum is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Trace: obj:Set_m_nGachaPlayNum(10) leaves 10 in slot 2, so m_nGachaPlayNum becomes 10. A
		// later obj:Get_m_nGachaPlayNum() pushes 10 and returns 1.
		o.m_nGachaPlayNum = lua.ToInteger( 2 );

		return 0;
	}

	// m_nGachaThemeId
	private static int Get_m_nGachaThemeId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nGachaThemeId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		lua.PushInteger( o.m_nGachaThemeId );

		return 1;
	}
	private static int Set_m_nGachaThemeId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nGachaThemeId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The theme id is converted like the other integer fields, with non-numbers becoming 0.
		o.m_nGachaThemeId = lua.ToInteger( 2 );

		return 0;
	}

	// m_bFree
	private static int Get_m_bFree( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_bFree is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The value reaches the script as a Lua boolean.
		lua.PushBoolean( o.m_bFree );

		return 1;
	}
	private static int Set_m_bFree( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_bFree is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Set_m_bFree(nil) and Set_m_bFree() both store false, because an empty slot converts like
		// nil. Any string, even "false", stores true.
		o.m_bFree = lua.ToBoolean( 2 );

		return 0;
	}

	// m_bResume
	private static int Get_m_bResume( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_bResume is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The value is pushed as a Lua boolean.
		lua.PushBoolean( o.m_bResume );

		return 1;
	}
	private static int Set_m_bResume( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_bResume is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The same truthiness rule as m_bFree applies, so only nil or false clears the flag.
		o.m_bResume = lua.ToBoolean( 2 );

		return 0;
	}

	// m_nBindType
	private static int Get_m_nBindType( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nBindType is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The bind type is pushed as an integer.
		lua.PushInteger( o.m_nBindType );

		return 1;
	}
	private static int Set_m_nBindType( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nBindType is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The bind type is overwritten with the converted integer from slot 2.
		o.m_nBindType = lua.ToInteger( 2 );

		return 0;
	}

	// m_naCampaignList
	private static int Get_m_naCampaignList( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naCampaignList is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A null array becomes nil. Otherwise the array is handed to Lua as light userdata, an
		// opaque value rather than a Lua table of numbers.
		if ( o.m_naCampaignList == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushLightUserData( o.m_naCampaignList );
		}

		return 1;
	}
	private static int Set_m_naCampaignList( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_naCampaignList is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// ToObject reads slot 2 back as a C# object. The as int[] cast stores the array only when
		// that object is an int[], and any other value, nil included, sets the field to null. A
		// value obtained from Get_m_naCampaignList is accepted back this way.
		o.m_naCampaignList = lua.ToObject( 2 ) as int[];

		return 0;
	}

	// m_cost
	private static int Get_m_cost( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_cost is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The cost is pushed as an integer.
		lua.PushInteger( o.m_cost );

		return 1;
	}
	private static int Set_m_cost( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_cost is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The cost is stored without a sign or range check, so a negative number from Lua is kept
		// as given.
		o.m_cost = lua.ToInteger( 2 );

		return 0;
	}

	// m_reloadGacha
	private static int Get_m_reloadGacha( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_reloadGacha is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The value is pushed as a Lua boolean.
		lua.PushBoolean( o.m_reloadGacha );

		return 1;
	}
	private static int Set_m_reloadGacha( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_reloadGacha is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Lua truthiness decides the flag: nil or false clears it, and every other value sets it.
		o.m_reloadGacha = lua.ToBoolean( 2 );

		return 0;
	}

	// m_nFriendTargetUserId
	private static int Get_m_nFriendTargetUserId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nFriendTargetUserId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The single target user id is pushed as an integer.
		lua.PushInteger( o.m_nFriendTargetUserId );

		return 1;
	}
	private static int Set_m_nFriendTargetUserId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nFriendTargetUserId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A missing argument converts to 0 and is stored as the target user id.
		o.m_nFriendTargetUserId = lua.ToInteger( 2 );

		return 0;
	}

	// m_naFriendTargetUserIds
	private static int Get_m_naFriendTargetUserIds( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_naFriendTargetUserIds is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// As with m_naCampaignList, null maps to nil and an array maps to light userdata.
		if ( o.m_naFriendTargetUserIds == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushLightUserData( o.m_naFriendTargetUserIds );
		}

		return 1;
	}
	private static int Set_m_naFriendTargetUserIds( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_naFriendTargetUserIds is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Passing the result of one instance's Get_m_naFriendTargetUserIds to another instance's
		// setter carries the array across. A value that is not an int[] clears the field to null.
		o.m_naFriendTargetUserIds = lua.ToObject( 2 ) as int[];

		return 0;
	}

	// m_oStrFriendCodeForSearch
	private static int Get_m_oStrFriendCodeForSearch( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrFriendCodeForSearch is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A null search code returns nil, so scripts can test for nil to see whether a code has
		// been set.
		if ( o.m_oStrFriendCodeForSearch == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString( o.m_oStrFriendCodeForSearch );
		}

		return 1;
	}
	private static int Set_m_oStrFriendCodeForSearch( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrFriendCodeForSearch is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A numeric argument such as 12345 is stored as the string "12345" through Lua's string
		// conversion. Because the value is kept as text, a code is never treated as an integer
		// field.
		o.m_oStrFriendCodeForSearch = lua.ToString( 2 );

		return 0;
	}

	// m_inviteDialogBgId
	private static int Get_m_inviteDialogBgId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_inviteDialogBgId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The background id is pushed as an integer.
		lua.PushInteger( o.m_inviteDialogBgId );

		return 1;
	}
	private static int Set_m_inviteDialogBgId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_inviteDialogBgId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The background id is overwritten with slot 2 converted to an integer.
		o.m_inviteDialogBgId = lua.ToInteger( 2 );

		return 0;
	}

	// m_nShopAssetIdForPurchase
	private static int Get_m_nShopAssetIdForPurchase( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nShopAssetIdForPurchase is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The purchase asset id is pushed as an integer.
		lua.PushInteger( o.m_nShopAssetIdForPurchase );

		return 1;
	}
	private static int Set_m_nShopAssetIdForPurchase( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nShopAssetIdForPurchase is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A nil argument stores 0 as the asset id.
		o.m_nShopAssetIdForPurchase = lua.ToInteger( 2 );

		return 0;
	}

	// m_nShopAssetIdForExchange
	private static int Get_m_nShopAssetIdForExchange( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nShopAssetIdForExchange is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The exchange asset id is kept separately from the purchase asset id above, each in its
		// own field.
		lua.PushInteger( o.m_nShopAssetIdForExchange );

		return 1;
	}
	private static int Set_m_nShopAssetIdForExchange( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nShopAssetIdForExchange is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The exchange asset id uses the same integer conversion as the purchase asset id.
		o.m_nShopAssetIdForExchange = lua.ToInteger( 2 );

		return 0;
	}

	// m_nShopAgeType
	private static int Get_m_nShopAgeType( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nShopAgeType is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The age type is pushed as an integer.
		lua.PushInteger( o.m_nShopAgeType );

		return 1;
	}
	private static int Set_m_nShopAgeType( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nShopAgeType is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Any integer is accepted, and no check against a set of allowed age types happens here.
		o.m_nShopAgeType = lua.ToInteger( 2 );

		return 0;
	}

	// m_nPurchaseNum
	private static int Get_m_nPurchaseNum( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nPurchaseNum is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The purchase count is pushed as an integer.
		lua.PushInteger( o.m_nPurchaseNum );

		return 1;
	}
	private static int Set_m_nPurchaseNum( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nPurchaseNum is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// For example, obj:Set_m_nPurchaseNum(5) stores 5, while a non-numeric string stores 0.
		o.m_nPurchaseNum = lua.ToInteger( 2 );

		return 0;
	}

	// m_nShopExchangeIdForStage
	private static int Get_m_nShopExchangeIdForStage( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nShopExchangeIdForStage is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The stage exchange id is pushed as an integer.
		lua.PushInteger( o.m_nShopExchangeIdForStage );

		return 1;
	}
	private static int Set_m_nShopExchangeIdForStage( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nShopExchangeIdForStage is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The stage exchange id is overwritten with slot 2 converted to an integer.
		o.m_nShopExchangeIdForStage = lua.ToInteger( 2 );

		return 0;
	}

	// m_nShopSaleCrystalItemId
	private static int Get_m_nShopSaleCrystalItemId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nShopSaleCrystalItemId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The crystal item id is pushed as an integer.
		lua.PushInteger( o.m_nShopSaleCrystalItemId );

		return 1;
	}
	private static int Set_m_nShopSaleCrystalItemId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nShopSaleCrystalItemId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// This follows the same integer setter pattern as the other shop ids.
		o.m_nShopSaleCrystalItemId = lua.ToInteger( 2 );

		return 0;
	}

	// m_productId
	private static int Get_m_productId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_productId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A null product id maps to nil.
		if ( o.m_productId == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString( o.m_productId );
		}

		return 1;
	}
	private static int Set_m_productId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_productId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The product id is stored as a string, and a number passed from Lua is turned into its
		// text form.
		o.m_productId = lua.ToString( 2 );

		return 0;
	}

	// m_receiptData
	private static int Get_m_receiptData( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_receiptData is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A null receipt maps to nil, so an empty receipt string and a missing one stay
		// distinguishable in Lua.
		if ( o.m_receiptData == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString( o.m_receiptData );
		}

		return 1;
	}
	private static int Set_m_receiptData( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_receiptData is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The receipt text is stored exactly as ToString returns it, and nothing here checks its
		// content.
		o.m_receiptData = lua.ToString( 2 );

		return 0;
	}

	// m_signature
	private static int Get_m_signature( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_signature is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A null signature is pushed as nil.
		if ( o.m_signature == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString( o.m_signature );
		}

		return 1;
	}
	private static int Set_m_signature( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_signature is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The signature is assigned on its own, and nothing here relates it to m_receiptData, so a
		// script sets each field separately.
		o.m_signature = lua.ToString( 2 );

		return 0;
	}

	// m_nProfileTargetUserId
	private static int Get_m_nProfileTargetUserId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nProfileTargetUserId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The profile target user id is pushed as an integer.
		lua.PushInteger( o.m_nProfileTargetUserId );

		return 1;
	}
	private static int Set_m_nProfileTargetUserId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nProfileTargetUserId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A nil argument converts to 0 and is stored as the profile target user id.
		o.m_nProfileTargetUserId = lua.ToInteger( 2 );

		return 0;
	}

	// m_nProfileTargetMonsterId
	private static int Get_m_nProfileTargetMonsterId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nProfileTargetMonsterId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The monster id is pushed as an integer.
		lua.PushInteger( o.m_nProfileTargetMonsterId );

		return 1;
	}
	private static int Set_m_nProfileTargetMonsterId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nProfileTargetMonsterId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The monster id is stored separately from the user monster id below.
		o.m_nProfileTargetMonsterId = lua.ToInteger( 2 );

		return 0;
	}

	// m_nProfileTargetUserMonsterId
	private static int Get_m_nProfileTargetUserMonsterId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_nProfileTargetUserMonsterId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The user monster id is pushed as an integer.
		lua.PushInteger( o.m_nProfileTargetUserMonsterId );

		return 1;
	}
	private static int Set_m_nProfileTargetUserMonsterId( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_nProfileTargetUserMonsterId is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The user monster id is overwritten with slot 2 converted to an integer.
		o.m_nProfileTargetUserMonsterId = lua.ToInteger( 2 );

		return 0;
	}

	// m_oStrProfileMessage
	private static int Get_m_oStrProfileMessage( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrProfileMessage is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// A null profile message is returned as nil.
		if ( o.m_oStrProfileMessage == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString( o.m_oStrProfileMessage );
		}

		return 1;
	}
	private static int Set_m_oStrProfileMessage( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrProfileMessage is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// Passing nil clears the message to null, and the getter then reports it as nil.
		o.m_oStrProfileMessage = lua.ToString( 2 );

		return 0;
	}

	// m_oStrProfileComment
	private static int Get_m_oStrProfileComment( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Get_m_oStrProfileComment is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The comment uses the same null-to-nil mapping as the profile message.
		if ( o.m_oStrProfileComment == null )
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString( o.m_oStrProfileComment );
		}

		return 1;
	}
	private static int Set_m_oStrProfileComment( ILuaState lua )
	{
		if ( !lua.IsTable( 1 ) )
		{
			return lua.L_Error( "Set_m_oStrProfileComment is function not static." );
		}
		APIAccessParameter o = CpLuaStackControl.ToInstance( lua, 1 ) as APIAccessParameter;

		// The comment is converted like the other string fields: a string as is, a number as text,
		// and nil as null.
		o.m_oStrProfileComment = lua.ToString( 2 );

		return 0;
	}
}
