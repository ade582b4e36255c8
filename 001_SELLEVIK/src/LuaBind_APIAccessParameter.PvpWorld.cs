public sealed partial class LuaBind_APIAccessParameter : SELLEVIK.Chopin.Script.ICpLuaModule
{
	/// <summary>
	/// Setter for m_naaPvpMyFloorUserMonsterIds: it expects the instance table at stack index 1 and
	/// the new value at index 2. It returns 0 because a setter leaves no results for the Lua
	/// caller.
	/// </summary>
	private static int Set_m_naaPvpMyFloorUserMonsterIds (UniLua.ILuaState lua)
	{
		// Index 1 must be a table holding the instance, which is what a method-style call
		// supplies. A call that leaves out the instance, or passes a non-table there, stops here
		// with a Lua error before any field is read or written. Every accessor below opens with
		// this same guard.
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_naaPvpMyFloorUserMonsterIds is function not static.");

		// ToInstance maps the Lua table back to its C# object. The explicit cast throws
		// InvalidCastException if that object is not an APIAccessParameter.
		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		// The as-cast never throws: if ToObject yields anything other than an int[][], the field
		// is overwritten with null rather than left unchanged.
		target.m_naaPvpMyFloorUserMonsterIds = lua.ToObject (2) as int[][];
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpUserId: it pushes the field as one Lua integer. The return value 1 tells
	/// the interpreter how many values on top of the stack are results of the call.
	/// </summary>
	private static int Get_m_nPvpUserId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpUserId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpUserId);
		return 1;
	}

	/// <summary>
	/// Overwrites m_nPvpUserId with the number at index 2 as converted by ToInteger. Nothing checks
	/// range or sign, so 0, negatives and any other integer the script passes are stored as they
	/// are.
	/// </summary>
	private static int Set_m_nPvpUserId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpUserId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpUserId = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpDeckNo: after the guard and instance lookup, it pushes the field's current
	/// value and reports one result. The Lua caller receives that number as the call's return
	/// value.
	/// </summary>
	private static int Get_m_nPvpDeckNo (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpDeckNo is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpDeckNo);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpDeckNo. With the instance at index 1 and 3 at index 2, the field becomes 3
	/// and the call returns nothing to Lua. Arguments past index 2 are ignored.
	/// </summary>
	private static int Set_m_nPvpDeckNo (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpDeckNo is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpDeckNo = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpReachFloor: it reads the field from the instance found at index 1 and
	/// pushes it as a single integer result.
	/// </summary>
	private static int Get_m_nPvpReachFloor (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpReachFloor is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpReachFloor);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpReachFloor: it stores whatever ToInteger returns for index 2, with no
	/// bounds check against any floor count.
	/// </summary>
	private static int Set_m_nPvpReachFloor (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpReachFloor is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpReachFloor = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpBeatMonsterNum: it pushes the stored count as one integer result.
	/// </summary>
	private static int Get_m_nPvpBeatMonsterNum (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpBeatMonsterNum is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpBeatMonsterNum);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpBeatMonsterNum: it assigns the index-2 integer directly. The field is
	/// replaced, not added to, so a script that wants to add to the count must read it with the
	/// getter first.
	/// </summary>
	private static int Set_m_nPvpBeatMonsterNum (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpBeatMonsterNum is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpBeatMonsterNum = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for the jagged array m_naaPvpDefeatMonsterFlags. A null field becomes Lua nil so
	/// scripts can test for it; otherwise the array reference itself is pushed.
	/// </summary>
	private static int Get_m_naaPvpDefeatMonsterFlags (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_naaPvpDefeatMonsterFlags is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		if (((target.m_naaPvpDefeatMonsterFlags) == null))
		{
			lua.PushNil ();
		}
		else
		{
			// The array reaches Lua as light userdata rather than as a table, so Lua code cannot
			// index its elements directly. It can only hold the value or hand it back to C#.
			lua.PushLightUserData (target.m_naaPvpDefeatMonsterFlags);
		}
		return 1;
	}

	/// <summary>
	/// Setter for m_naaPvpDefeatMonsterFlags, following the same pattern as the other jagged-array
	/// setter.
	/// </summary>
	private static int Set_m_naaPvpDefeatMonsterFlags (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_naaPvpDefeatMonsterFlags is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		// A value at index 2 that is not an int[][] turns into null through the as-cast, which
		// clears the field.
		target.m_naaPvpDefeatMonsterFlags = lua.ToObject (2) as int[][];
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpAPIType: it pushes the field's integer value as the single result.
	/// </summary>
	private static int Get_m_nPvpAPIType (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpAPIType is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpAPIType);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpAPIType: any integer is accepted and stored without checking it against a
	/// set of known values.
	/// </summary>
	private static int Set_m_nPvpAPIType (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpAPIType is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpAPIType = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpType: it pushes the stored integer and returns one result.
	/// </summary>
	private static int Get_m_nPvpType (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpType is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpType);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpType: it replaces the field with ToInteger of index 2.
	/// </summary>
	private static int Set_m_nPvpType (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpType is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpType = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// String getter for m_nPvpPassword. Unlike the integer getters, it checks for null first, so
	/// Lua sees nil for an unset field and the string otherwise.
	/// </summary>
	private static int Get_m_nPvpPassword (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpPassword is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		if (((target.m_nPvpPassword) == null))
		{
			lua.PushNil ();
		}
		else
		{
			lua.PushString (target.m_nPvpPassword);
		}
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpPassword: it takes index 2 through ToString and assigns the result with no
	/// length or content check.
	/// </summary>
	private static int Set_m_nPvpPassword (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpPassword is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpPassword = lua.ToString (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpBattleId: it pushes the field as one integer result.
	/// </summary>
	private static int Get_m_nPvpBattleId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpBattleId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpBattleId);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpBattleId: it stores the index-2 integer unchanged.
	/// </summary>
	private static int Set_m_nPvpBattleId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpBattleId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpBattleId = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpRoomId: it pushes the stored integer.
	/// </summary>
	private static int Get_m_nPvpRoomId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpRoomId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpRoomId);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpRoomId: it writes the index-2 integer into the field.
	/// </summary>
	private static int Set_m_nPvpRoomId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpRoomId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpRoomId = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpBattleResult: it returns the stored integer to Lua as one value.
	/// </summary>
	private static int Get_m_nPvpBattleResult (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpBattleResult is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpBattleResult);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpBattleResult: it stores the integer as given, and no mapping to named
	/// outcomes happens here.
	/// </summary>
	private static int Set_m_nPvpBattleResult (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpBattleResult is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpBattleResult = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Enum getter. m_nPvpReasonType is a PVP_REASON_TYPE and is cast to int before being pushed,
	/// so scripts see the enum's underlying numeric value.
	/// </summary>
	private static int Get_m_nPvpReasonType (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpReasonType is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger ((int)target.m_nPvpReasonType);
		return 1;
	}

	private static int Set_m_nPvpReasonType (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpReasonType is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		// In C#, casting an int to an enum does not check that the value is a defined member. For
		// example, 7 is stored as (PVP_REASON_TYPE)7 whether or not any member has that value, and
		// the getter later returns 7 unchanged.
		target.m_nPvpReasonType = (APIAccessParameter.PVP_REASON_TYPE)lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpBattleClearTurn: it pushes the stored turn count as a single integer.
	/// </summary>
	private static int Get_m_nPvpBattleClearTurn (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpBattleClearTurn is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpBattleClearTurn);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpBattleClearTurn: it overwrites the field with the index-2 integer.
	/// </summary>
	private static int Set_m_nPvpBattleClearTurn (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpBattleClearTurn is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpBattleClearTurn = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpBattleMaxDamage: it pushes the stored integer value.
	/// </summary>
	private static int Get_m_nPvpBattleMaxDamage (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpBattleMaxDamage is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpBattleMaxDamage);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpBattleMaxDamage: it assigns ToInteger of index 2 directly. No comparison
	/// keeps the larger of the old and new values.
	/// </summary>
	private static int Set_m_nPvpBattleMaxDamage (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpBattleMaxDamage is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpBattleMaxDamage = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nPvpBattleTotalDamage: it pushes the stored total as one result.
	/// </summary>
	private static int Get_m_nPvpBattleTotalDamage (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpBattleTotalDamage is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nPvpBattleTotalDamage);
		return 1;
	}

	/// <summary>
	/// Setter for m_nPvpBattleTotalDamage: it replaces the total rather than adding to it.
	/// </summary>
	private static int Set_m_nPvpBattleTotalDamage (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpBattleTotalDamage is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nPvpBattleTotalDamage = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for the one-dimensional array m_nPvpBattleCrushMonsterIds: it pushes nil when the
	/// field is null and light userdata otherwise.
	/// </summary>
	private static int Get_m_nPvpBattleCrushMonsterIds (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nPvpBattleCrushMonsterIds is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		if (((target.m_nPvpBattleCrushMonsterIds) == null))
		{
			lua.PushNil ();
		}
		else
		{
			lua.PushLightUserData (target.m_nPvpBattleCrushMonsterIds);
		}
		return 1;
	}

	private static int Set_m_nPvpBattleCrushMonsterIds (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nPvpBattleCrushMonsterIds is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		// The cast here is to int[], so a jagged int[][] passed at index 2 does not match and
		// becomes null. The flat-array setters and the jagged-array setters cannot take each
		// other's values.
		target.m_nPvpBattleCrushMonsterIds = lua.ToObject (2) as int[];
		return 0;
	}

	/// <summary>
	/// Getter for m_naPvpBattleClearUserList, a flat int[]: a null field gives nil and a set field
	/// gives light userdata, as for the other array getters.
	/// </summary>
	private static int Get_m_naPvpBattleClearUserList (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_naPvpBattleClearUserList is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		if (((target.m_naPvpBattleClearUserList) == null))
		{
			lua.PushNil ();
		}
		else
		{
			lua.PushLightUserData (target.m_naPvpBattleClearUserList);
		}
		return 1;
	}

	/// <summary>
	/// Setter for m_naPvpBattleClearUserList: only an int[] at index 2 survives the as-cast, and
	/// anything else stores null.
	/// </summary>
	private static int Set_m_naPvpBattleClearUserList (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_naPvpBattleClearUserList is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_naPvpBattleClearUserList = lua.ToObject (2) as int[];
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldId: it pushes the integer held on the instance at index 1.
	/// </summary>
	private static int Get_m_nWorldId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldId);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldId: it writes the index-2 integer and returns no results.
	/// </summary>
	private static int Set_m_nWorldId (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldId is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldId = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonIdForStart: it pushes the stored id.
	/// </summary>
	private static int Get_m_nWorldDungeonIdForStart (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonIdForStart is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonIdForStart);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonIdForStart: it stores the integer from index 2.
	/// </summary>
	private static int Set_m_nWorldDungeonIdForStart (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonIdForStart is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonIdForStart = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldOverrideNeedLife: it pushes the stored integer as the single result.
	/// </summary>
	private static int Get_m_nWorldOverrideNeedLife (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldOverrideNeedLife is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldOverrideNeedLife);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldOverrideNeedLife: it stores the index-2 integer, and 0 and negatives are
	/// accepted like any other value.
	/// </summary>
	private static int Set_m_nWorldOverrideNeedLife (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldOverrideNeedLife is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldOverrideNeedLife = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonIdForResult: it pushes the stored integer.
	/// </summary>
	private static int Get_m_nWorldDungeonIdForResult (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonIdForResult is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonIdForResult);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonIdForResult. It is independent of m_nWorldDungeonIdForStart, and
	/// nothing here keeps the two in step.
	/// </summary>
	private static int Set_m_nWorldDungeonIdForResult (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonIdForResult is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonIdForResult = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDeckNoForStart: it pushes the stored deck number.
	/// </summary>
	private static int Get_m_nWorldDeckNoForStart (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDeckNoForStart is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDeckNoForStart);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDeckNoForStart: it stores the index-2 integer without range checks.
	/// </summary>
	private static int Set_m_nWorldDeckNoForStart (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDeckNoForStart is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDeckNoForStart = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonBattleResult: it pushes the stored integer.
	/// </summary>
	private static int Get_m_nWorldDungeonBattleResult (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonBattleResult is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonBattleResult);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonBattleResult: it replaces the field with the index-2 integer.
	/// </summary>
	private static int Set_m_nWorldDungeonBattleResult (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonBattleResult is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonBattleResult = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonBattleScore: it pushes the stored score as one result.
	/// </summary>
	private static int Get_m_nWorldDungeonBattleScore (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonBattleScore is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonBattleScore);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonBattleScore: it stores the score as given, replacing the previous
	/// value.
	/// </summary>
	private static int Set_m_nWorldDungeonBattleScore (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonBattleScore is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonBattleScore = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonBattleMaxChain: it pushes the stored integer.
	/// </summary>
	private static int Get_m_nWorldDungeonBattleMaxChain (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonBattleMaxChain is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonBattleMaxChain);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonBattleMaxChain: it writes the index-2 integer directly.
	/// </summary>
	private static int Set_m_nWorldDungeonBattleMaxChain (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonBattleMaxChain is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonBattleMaxChain = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonBattleMaxCombo: it pushes the stored integer.
	/// </summary>
	private static int Get_m_nWorldDungeonBattleMaxCombo (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonBattleMaxCombo is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonBattleMaxCombo);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonBattleMaxCombo: it overwrites the field and does not compare
	/// against the old value.
	/// </summary>
	private static int Set_m_nWorldDungeonBattleMaxCombo (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonBattleMaxCombo is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonBattleMaxCombo = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonBattleMaxDamage. It is separate from m_nPvpBattleMaxDamage, and
	/// each getter reads only its own field.
	/// </summary>
	private static int Get_m_nWorldDungeonBattleMaxDamage (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonBattleMaxDamage is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonBattleMaxDamage);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonBattleMaxDamage: it stores the index-2 integer.
	/// </summary>
	private static int Set_m_nWorldDungeonBattleMaxDamage (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonBattleMaxDamage is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonBattleMaxDamage = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonBattleFloorReached: it pushes the stored floor number.
	/// </summary>
	private static int Get_m_nWorldDungeonBattleFloorReached (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonBattleFloorReached is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonBattleFloorReached);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonBattleFloorReached: it stores the integer unchanged.
	/// </summary>
	private static int Set_m_nWorldDungeonBattleFloorReached (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonBattleFloorReached is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonBattleFloorReached = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonIdForRanking: it pushes the stored id.
	/// </summary>
	private static int Get_m_nWorldDungeonIdForRanking (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonIdForRanking is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonIdForRanking);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldDungeonIdForRanking: it writes the index-2 integer.
	/// </summary>
	private static int Set_m_nWorldDungeonIdForRanking (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldDungeonIdForRanking is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldDungeonIdForRanking = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldRewardStarNum: it pushes the stored count.
	/// </summary>
	private static int Get_m_nWorldRewardStarNum (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldRewardStarNum is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldRewardStarNum);
		return 1;
	}

	/// <summary>
	/// Setter for m_nWorldRewardStarNum: it replaces the count with the index-2 integer.
	/// </summary>
	private static int Set_m_nWorldRewardStarNum (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Set_m_nWorldRewardStarNum is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		target.m_nWorldRewardStarNum = lua.ToInteger (2);
		return 0;
	}

	/// <summary>
	/// Getter for m_nWorldDungeonClearBorderTurnFlg: it pushes the field as a Lua integer, not a
	/// boolean, so scripts must compare it numerically rather than test it for truth. In Lua, 0 is
	/// truthy.
	/// </summary>
	private static int Get_m_nWorldDungeonClearBorderTurnFlg (UniLua.ILuaState lua)
	{
		if (!lua.IsTable (1))
			return lua.L_Error ("Get_m_nWorldDungeonClearBorderTurnFlg is function not static.");

		APIAccessParameter target = (APIAccessParameter)(SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance (lua, 1));

		lua.PushInteger (target.m_nWorldDungeonClearBorderTurnFlg);
		return 1;
	}
}
