/*
 * Exposes the fields of an APIAccessParameter instance to Lua scripts through static get and set
 * functions that follow Lua's C-function convention. Each function expects the owning Lua table at
 * stack slot 1, turns it into the C# instance with CpLuaStackControl.ToInstance, and then reads or
 * writes one field directly. Getters push exactly one value and return 1, while setters read slot
 * 2 and return 0. Integer and boolean fields cross as Lua numbers and booleans, and Int32[] fields
 * cross as light userdata handles or nil. The functions keep no state of their own, so scripts may
 * call them in any order, and each call acts only on the instance it is given.
 */
using System;
using UniLua;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Lua bind class for APIAccessParameter..
/// </summary>
public sealed partial class LuaBind_APIAccessParameter : ICpLuaModule
{
	/// <summary>
	/// Setter called from Lua as instance:Set_m_nWorldDungeonClearBorderTurnFlg(value), with the
	/// instance table in slot 1 and the new value in slot 2. Every setter below takes these same
	/// steps.
	/// </summary>
	private static int Set_m_nWorldDungeonClearBorderTurnFlg(ILuaState lua)
	{
		// A colon call puts the table in slot 1. A dot call such as
		// instance.Set_m_nWorldDungeonClearBorderTurnFlg(5) puts 5 there instead, so IsTable fails
		// and the call stops before any field is touched.
		if (!lua.IsTable(1)) {
			// Uses the usual Lua pattern of returning the error call: L_Error raises a Lua error
			// with this message, and the int return only satisfies the function shape.
			return lua.L_Error("Set_m_nWorldDungeonClearBorderTurnFlg is function not static.");
		}
		// ToInstance maps the Lua table back to its C# object. If that object is not an
		// APIAccessParameter, the as-cast gives null and the assignment on the next line throws
		// NullReferenceException.
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// ToInteger converts slot 2 the way Lua does. A numeric string such as "3" stores 3, while
		// a missing argument or a non-numeric value such as a table stores 0.
		cs_self.m_nWorldDungeonClearBorderTurnFlg = lua.ToInteger(2);
		// Returning 0 tells Lua that no results were pushed, so a script that reads the setter's
		// return value gets nil.
		return 0;
	}
	
	/// <summary>
	/// Getter for one integer field. It needs the same instance table in slot 1 and ignores any
	/// further arguments.
	/// </summary>
	private static int Get_m_nWorldDungeonNoContinueFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonNoContinueFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The value is read at the moment of the call, so two reads around a C# change to the
		// field return different numbers.
		lua.PushInteger(cs_self.m_nWorldDungeonNoContinueFlg);
		// Returning 1 hands exactly the one pushed value back to the Lua caller.
		return 1;
	}

	private static int Set_m_nWorldDungeonNoContinueFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonNoContinueFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// No range check is made: -1 or 7 is stored unchanged, just like 0 or 1.
		cs_self.m_nWorldDungeonNoContinueFlg = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonUnhurtFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonUnhurtFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Reads the live field on each call, since this class keeps no copy of any value between
		// calls.
		lua.PushInteger(cs_self.m_nWorldDungeonUnhurtFlg);
		return 1;
	}

	private static int Set_m_nWorldDungeonUnhurtFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonUnhurtFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		cs_self.m_nWorldDungeonUnhurtFlg = lua.ToInteger(2);
		return 0;
	}
	
	/// <summary>
	/// Each getter and setter pair reaches a single field. Setting one field never changes another,
	/// so scripts may assign fields in any order.
	/// </summary>
	private static int Get_m_nWorldDungeonAutoFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonAutoFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonAutoFlg);
		return 1;
	}

	private static int Set_m_nWorldDungeonAutoFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonAutoFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Like every integer setter here, this overwrites the old value outright with no toggling,
		// so setting 1 twice still leaves 1.
		cs_self.m_nWorldDungeonAutoFlg = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonLoadCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonLoadCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The count is returned exactly as stored. Nothing in this class increments it.
		lua.PushInteger(cs_self.m_nWorldDungeonLoadCount);
		return 1;
	}

	private static int Set_m_nWorldDungeonLoadCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonLoadCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The count is only ever replaced. To add one, a script reads it with the getter, adds,
		// and writes it back: for example, it reads 3 and writes 4.
		cs_self.m_nWorldDungeonLoadCount = lua.ToInteger(2);
		return 0;
	}
	
	/// <summary>
	/// Getter for an Int32[] field. Unlike the integer getters, it has to choose between two kinds
	/// of Lua value.
	/// </summary>
	private static int Get_m_naWorldDungeonLogCounts(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_naWorldDungeonLogCounts is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// A null array becomes nil, so a script can test the result with == nil, and
		// PushLightUserData only ever receives a non-null array.
		if (cs_self.m_naWorldDungeonLogCounts == null) {
			lua.PushNil();
		} else {
			// Lua receives a light userdata rather than a table. The elements are not turned into
			// Lua values, so a script can hold the handle or pass it back, but cannot read the
			// elements as table entries.
			lua.PushLightUserData(cs_self.m_naWorldDungeonLogCounts);
		}
		return 1;
	}

	private static int Set_m_naWorldDungeonLogCounts(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_naWorldDungeonLogCounts is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// ToObject reads slot 2, and anything that is not an Int32[] becomes null through the
		// as-cast. That includes nil, a number, or a Lua table such as {1,2,3}, so a wrong value
		// clears the field rather than raising an error.
		cs_self.m_naWorldDungeonLogCounts = lua.ToObject(2) as System.Int32[];
		return 0;
	}
	
	private static int Get_m_naWorldDungeonLogScores(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_naWorldDungeonLogScores is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Follows the same null-to-nil rule as the log counts getter, so nil from this getter
		// means the C# field holds null.
		if (cs_self.m_naWorldDungeonLogScores == null) {
			lua.PushNil();
		} else {
			lua.PushLightUserData(cs_self.m_naWorldDungeonLogScores);
		}
		return 1;
	}

	private static int Set_m_naWorldDungeonLogScores(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_naWorldDungeonLogScores is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// A handle obtained from Get_m_naWorldDungeonLogScores comes back through ToObject as an
		// Int32[] and is stored as a reference, not a copy.
		cs_self.m_naWorldDungeonLogScores = lua.ToObject(2) as System.Int32[];
		return 0;
	}
	
	private static int Get_m_naWorldDungeonNervous(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_naWorldDungeonNervous is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The array handle pushed here is the field's own array, so changes made to it on the C#
		// side are visible the next time Lua passes the handle back.
		if (cs_self.m_naWorldDungeonNervous == null) {
			lua.PushNil();
		} else {
			lua.PushLightUserData(cs_self.m_naWorldDungeonNervous);
		}
		return 1;
	}

	private static int Set_m_naWorldDungeonNervous(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_naWorldDungeonNervous is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// To clear the field from Lua, call this setter with nil or with no second argument. The
		// getter then returns nil.
		cs_self.m_naWorldDungeonNervous = lua.ToObject(2) as System.Int32[];
		return 0;
	}
	
	private static int Get_m_bWorldDungeonMultiFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_bWorldDungeonMultiFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Pushed as a Lua boolean rather than a number, so scripts compare it with true and false,
		// not with 1 and 0.
		lua.PushBoolean(cs_self.m_bWorldDungeonMultiFlg);
		return 1;
	}

	private static int Set_m_bWorldDungeonMultiFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_bWorldDungeonMultiFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// ToBoolean follows Lua truth rules: only nil and false give false. So
		// instance:Set_m_bWorldDungeonMultiFlg(0) stores true, and a missing value stores false.
		cs_self.m_bWorldDungeonMultiFlg = lua.ToBoolean(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonRoomID(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonRoomID is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonRoomID);
		return 1;
	}

	private static int Set_m_nWorldDungeonRoomID(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonRoomID is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// A missing argument stores 0, as in the other integer setters, so from this field alone
		// an id of 0 cannot be told apart from an omitted one.
		cs_self.m_nWorldDungeonRoomID = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_naWorldDungeonClearUserList(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_naWorldDungeonClearUserList is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		if (cs_self.m_naWorldDungeonClearUserList == null) {
			lua.PushNil();
		} else {
			// Returns the field's array handle when it is set. Lua gets nil only when the field is
			// null.
			lua.PushLightUserData(cs_self.m_naWorldDungeonClearUserList);
		}
		return 1;
	}

	private static int Set_m_naWorldDungeonClearUserList(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_naWorldDungeonClearUserList is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Only the reference is replaced. The previous array is left as it was, so any C# code
		// still holding it keeps the old contents.
		cs_self.m_naWorldDungeonClearUserList = lua.ToObject(2) as System.Int32[];
		return 0;
	}
	
	private static int Get_m_nWorldDungeonGuestSingleMode(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonGuestSingleMode is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Any integer stored by the setter comes back unchanged. This layer does not map the
		// number to named modes.
		lua.PushInteger(cs_self.m_nWorldDungeonGuestSingleMode);
		return 1;
	}

	private static int Set_m_nWorldDungeonGuestSingleMode(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonGuestSingleMode is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		cs_self.m_nWorldDungeonGuestSingleMode = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDeckNoForHint(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDeckNoForHint is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDeckNoForHint);
		return 1;
	}

	private static int Set_m_nWorldDeckNoForHint(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDeckNoForHint is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Slot 2 is read even if the caller passes extra arguments. Anything after slot 2 is
		// ignored.
		cs_self.m_nWorldDeckNoForHint = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldEventId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldEventId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldEventId);
		return 1;
	}

	private static int Set_m_nWorldEventId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldEventId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Like the other id setters, this accepts any integer without checking it against a list
		// of known ids.
		cs_self.m_nWorldEventId = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nItemId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nItemId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nItemId);
		return 1;
	}

	private static int Set_m_nItemId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nItemId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Replacing the id does not reset any other field, so values set earlier for a previous
		// item stay in place until a script overwrites them.
		cs_self.m_nItemId = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nBoostFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nBoostFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nBoostFlg);
		return 1;
	}

	private static int Set_m_nBoostFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nBoostFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Any nonzero integer, not just 1, is stored as given. A script reading it back with the
		// getter receives the exact number written.
		cs_self.m_nBoostFlg = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldAreaId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldAreaId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldAreaId);
		return 1;
	}

	private static int Set_m_nWorldAreaId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldAreaId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The area id and the dungeon id are set by separate calls. Nothing here ties the two
		// together or checks that they match.
		cs_self.m_nWorldAreaId = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonId);
		return 1;
	}

	private static int Set_m_nWorldDungeonId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Setting the dungeon id leaves the per-dungeon counters and arrays of this instance
		// untouched.
		cs_self.m_nWorldDungeonId = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nSubId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nSubId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nSubId);
		return 1;
	}

	private static int Set_m_nSubId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nSubId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Follows the same steps as the other integer setters. If slot 2 is absent, the field
		// becomes 0.
		cs_self.m_nSubId = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonStoneMoveFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonStoneMoveFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonStoneMoveFlg);
		return 1;
	}

	private static int Set_m_nWorldDungeonStoneMoveFlg(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonStoneMoveFlg is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// A Lua boolean is not a number to ToInteger, so passing true here stores 0, not 1.
		cs_self.m_nWorldDungeonStoneMoveFlg = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonClearTurnNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonClearTurnNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonClearTurnNum);
		return 1;
	}

	private static int Set_m_nWorldDungeonClearTurnNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonClearTurnNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The turn count is stored as given. Nothing here compares it with the border-turn value
		// or any other field.
		cs_self.m_nWorldDungeonClearTurnNum = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonSeed(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonSeed is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonSeed);
		return 1;
	}

	private static int Set_m_nWorldDungeonSeed(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonSeed is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Only the stored number changes here. This setter does not itself start or reseed any
		// random generator.
		cs_self.m_nWorldDungeonSeed = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonPoisonPieceNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonPoisonPieceNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonPoisonPieceNum);
		return 1;
	}

	private static int Set_m_nWorldDungeonPoisonPieceNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonPoisonPieceNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The poison, paralysis and confusion piece counts each have their own setter. Writing one
		// of them leaves the other two unchanged.
		cs_self.m_nWorldDungeonPoisonPieceNum = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonParalysisPieceNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonParalysisPieceNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonParalysisPieceNum);
		return 1;
	}

	private static int Set_m_nWorldDungeonParalysisPieceNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonParalysisPieceNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The count is not checked against the other piece counts. A negative number is stored as
		// given.
		cs_self.m_nWorldDungeonParalysisPieceNum = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonConfusionPieceNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonConfusionPieceNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonConfusionPieceNum);
		return 1;
	}

	private static int Set_m_nWorldDungeonConfusionPieceNum(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonConfusionPieceNum is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Setting 0 explicitly and omitting the argument both store 0.
		cs_self.m_nWorldDungeonConfusionPieceNum = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonFinalWaveTurnCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonFinalWaveTurnCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonFinalWaveTurnCount);
		return 1;
	}

	private static int Set_m_nWorldDungeonFinalWaveTurnCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonFinalWaveTurnCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The turn count is replaced, not accumulated. Writing 2 after 5 leaves 2.
		cs_self.m_nWorldDungeonFinalWaveTurnCount = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonUnitTotalDamage(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonUnitTotalDamage is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The total is pushed as a Lua number, so scripts can add to it or compare it directly.
		lua.PushInteger(cs_self.m_nWorldDungeonUnitTotalDamage);
		return 1;
	}

	private static int Set_m_nWorldDungeonUnitTotalDamage(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonUnitTotalDamage is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// The total is replaced, not added to: writing 500 after 300 leaves 500. Accumulating
		// damage therefore takes a read, an add and a write.
		cs_self.m_nWorldDungeonUnitTotalDamage = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_WorldSingleEventId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_WorldSingleEventId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_WorldSingleEventId);
		return 1;
	}

	private static int Set_m_WorldSingleEventId(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_WorldSingleEventId is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Stored independently of m_nWorldEventId. Setting one of these event ids does not change
		// the other.
		cs_self.m_WorldSingleEventId = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonRecoverSkillCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonRecoverSkillCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonRecoverSkillCount);
		return 1;
	}

	private static int Set_m_nWorldDungeonRecoverSkillCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonRecoverSkillCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Like the other counters, this count changes only by whole assignment from Lua or by C#
		// code that writes the field.
		cs_self.m_nWorldDungeonRecoverSkillCount = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonAllCoreBreakPieceCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonAllCoreBreakPieceCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonAllCoreBreakPieceCount);
		return 1;
	}

	private static int Set_m_nWorldDungeonAllCoreBreakPieceCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonAllCoreBreakPieceCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// A script that wants to raise this count by one reads it with the getter first. For
		// example, it reads 4 and writes 5.
		cs_self.m_nWorldDungeonAllCoreBreakPieceCount = lua.ToInteger(2);
		return 0;
	}
	
	private static int Get_m_nWorldDungeonAllRefreshPieceCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_m_nWorldDungeonAllRefreshPieceCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		lua.PushInteger(cs_self.m_nWorldDungeonAllRefreshPieceCount);
		return 1;
	}

	private static int Set_m_nWorldDungeonAllRefreshPieceCount(ILuaState lua)
	{
		if (!lua.IsTable(1)) {
			return lua.L_Error("Set_m_nWorldDungeonAllRefreshPieceCount is function not static.");
		}
		var cs_self = CpLuaStackControl.ToInstance(lua, 1) as global::APIAccessParameter;
		// Same contract as every integer setter here: instance table in slot 1, value in slot 2,
		// nothing returned to Lua.
		cs_self.m_nWorldDungeonAllRefreshPieceCount = lua.ToInteger(2);
		return 0;
	}
}
