/// <summary>
/// Exposes the C# userData type to Lua scripts run by UniLua. OpenLib registers a table of static
/// wrappers: one per userData method, a Get_/Set_ pair per property (only Get_ for read-only ones),
/// and New. It then makes that table its own __index. Each wrapper reads arguments from fixed stack
/// slots, converts them with the ILuaState To* calls, calls the matching userData member and pushes
/// at most one result. Instance wrappers expect the receiver table in slot 1, as Lua's colon syntax
/// supplies, and turn it back into a userData with CpLuaStackControl.ToInstance; the three static
/// ones read plain arguments from slot 1. Objects made by New or returned by GetDiff go back to Lua
/// through CpLuaStackControl.PushInstance under the type name "UserData", while array, JSON and
/// other reference-typed properties travel as light userdata.
/// </summary>
public sealed class LuaBind_userData : SELLEVIK.Chopin.Script.ICpLuaModule
{

    /// <summary>
    /// Holds no state; every Lua entry point below is static and works only on the ILuaState it is
    /// handed.
    /// </summary>
    public LuaBind_userData() { }

    /// <summary>
    /// Module name; the same "UserData" literal is the type name passed to PushInstance in __New
    /// and __GetDiff, so these strings have to change together.
    /// </summary>
    public string Name { get { return "UserData"; } }

    /// <summary>
    /// Ties this module to the C# type whose members the wrappers below forward to.
    /// </summary>
    public System.Type OriginalType { get { return typeof(userData); } }

    /// <summary>
    /// Builds the library table, sets its __index and leaves exactly that table on the stack as the
    /// single value the caller receives.
    /// </summary>
    public int OpenLib(UniLua.ILuaState lua)
    {

    		// Each pair binds a Lua-visible key to a static wrapper below; a script can call
    		// obj:AddItem(5, 2) only because the key "AddItem" appears here, so renaming a key or
    		// wrapper means updating both. Properties become explicit Get_X/Set_X functions rather
    		// than fields. Members with only a Get_ entry, for example GuildId, NowExp or
    		// StaminaRecovery, cannot be assigned from Lua. New sits last and is the only entry
    		// that builds an instance.
    		UniLua.NameFuncPair[] reg = new UniLua.NameFuncPair[]
        {
				//-- functions		
        new UniLua.NameFuncPair("CalcPartyGrpIdxByTotalPartyIdx", new UniLua.CSharpFunctionDelegate(__CalcPartyGrpIdxByTotalPartyIdx)),
        new UniLua.NameFuncPair("ConvertTotalPartyIdxToByGrp", new UniLua.CSharpFunctionDelegate(__ConvertTotalPartyIdxToByGrp)),
        new UniLua.NameFuncPair("IsSamePartyGroup", new UniLua.CSharpFunctionDelegate(__IsSamePartyGroup)),
        new UniLua.NameFuncPair("ConvertPartyIdxByGrpToTotal", new UniLua.CSharpFunctionDelegate(__ConvertPartyIdxByGrpToTotal)),
        new UniLua.NameFuncPair("GetItemCount", new UniLua.CSharpFunctionDelegate(__GetItemCount)),
        new UniLua.NameFuncPair("AddItem", new UniLua.CSharpFunctionDelegate(__AddItem)),
        new UniLua.NameFuncPair("DoesItemExist", new UniLua.CSharpFunctionDelegate(__DoesItemExist)),
        new UniLua.NameFuncPair("GetDiff", new UniLua.CSharpFunctionDelegate(__GetDiff)),
        new UniLua.NameFuncPair("DumpLog", new UniLua.CSharpFunctionDelegate(__DumpLog)),
        new UniLua.NameFuncPair("FixTimeForStaminaRecovery", new UniLua.CSharpFunctionDelegate(__FixTimeForStaminaRecovery)),
        new UniLua.NameFuncPair("UpdateOnClient", new UniLua.CSharpFunctionDelegate(__UpdateOnClient)),
        new UniLua.NameFuncPair("SetLocalPush", new UniLua.CSharpFunctionDelegate(__SetLocalPush)),
        new UniLua.NameFuncPair("AddExtraInfo", new UniLua.CSharpFunctionDelegate(__AddExtraInfo)),
        new UniLua.NameFuncPair("ResetExtraInfo", new UniLua.CSharpFunctionDelegate(__ResetExtraInfo)),
        new UniLua.NameFuncPair("AddTitleInfo", new UniLua.CSharpFunctionDelegate(__AddTitleInfo)),
        new UniLua.NameFuncPair("CopyExtrasFromOther", new UniLua.CSharpFunctionDelegate(__CopyExtrasFromOther)),
        new UniLua.NameFuncPair("GetLowestRankInCurrentZone", new UniLua.CSharpFunctionDelegate(__GetLowestRankInCurrentZone)),
        new UniLua.NameFuncPair("GetHighestRankInCurrentZone", new UniLua.CSharpFunctionDelegate(__GetHighestRankInCurrentZone)),
        //-- properties
				new UniLua.NameFuncPair("Get_UserId", new UniLua.CSharpFunctionDelegate(__Get_UserId)),
				new UniLua.NameFuncPair("Set_UserId", new UniLua.CSharpFunctionDelegate(__Set_UserId)),
				new UniLua.NameFuncPair("Get_UserCode", new UniLua.CSharpFunctionDelegate(__Get_UserCode)),
				new UniLua.NameFuncPair("Set_UserCode", new UniLua.CSharpFunctionDelegate(__Set_UserCode)),
				new UniLua.NameFuncPair("Get_Lv", new UniLua.CSharpFunctionDelegate(__Get_Lv)),
				new UniLua.NameFuncPair("Set_Lv", new UniLua.CSharpFunctionDelegate(__Set_Lv)),
				new UniLua.NameFuncPair("Get_FrameId", new UniLua.CSharpFunctionDelegate(__Get_FrameId)),
				new UniLua.NameFuncPair("Set_FrameId", new UniLua.CSharpFunctionDelegate(__Set_FrameId)),
				new UniLua.NameFuncPair("Get_TitleId", new UniLua.CSharpFunctionDelegate(__Get_TitleId)),
				new UniLua.NameFuncPair("Set_TitleId", new UniLua.CSharpFunctionDelegate(__Set_TitleId)),
				new UniLua.NameFuncPair("Get_HoldingTitles", new UniLua.CSharpFunctionDelegate(__Get_HoldingTitles)),
				new UniLua.NameFuncPair("Set_HoldingTitles", new UniLua.CSharpFunctionDelegate(__Set_HoldingTitles)),
				new UniLua.NameFuncPair("Get_HoldingTitlesCount", new UniLua.CSharpFunctionDelegate(__Get_HoldingTitlesCount)),
				new UniLua.NameFuncPair("Set_HoldingTitlesCount", new UniLua.CSharpFunctionDelegate(__Set_HoldingTitlesCount)),
				new UniLua.NameFuncPair("Get_GuildId", new UniLua.CSharpFunctionDelegate(__Get_GuildId)),
				new UniLua.NameFuncPair("Get_IsInGuild", new UniLua.CSharpFunctionDelegate(__Get_IsInGuild)),
				new UniLua.NameFuncPair("Get_GuildName", new UniLua.CSharpFunctionDelegate(__Get_GuildName)),
				new UniLua.NameFuncPair("Get_GuildRoomId", new UniLua.CSharpFunctionDelegate(__Get_GuildRoomId)),
				new UniLua.NameFuncPair("Get_GuildRole", new UniLua.CSharpFunctionDelegate(__Get_GuildRole)),
				new UniLua.NameFuncPair("Get_Name", new UniLua.CSharpFunctionDelegate(__Get_Name)),
				new UniLua.NameFuncPair("Set_Name", new UniLua.CSharpFunctionDelegate(__Set_Name)),
				new UniLua.NameFuncPair("Get_Description", new UniLua.CSharpFunctionDelegate(__Get_Description)),
				new UniLua.NameFuncPair("Set_Description", new UniLua.CSharpFunctionDelegate(__Set_Description)),
				new UniLua.NameFuncPair("Get_StarPiece", new UniLua.CSharpFunctionDelegate(__Get_StarPiece)),
				new UniLua.NameFuncPair("Set_StarPiece", new UniLua.CSharpFunctionDelegate(__Set_StarPiece)),
				new UniLua.NameFuncPair("Get_Stamina", new UniLua.CSharpFunctionDelegate(__Get_Stamina)),
				new UniLua.NameFuncPair("Set_Stamina", new UniLua.CSharpFunctionDelegate(__Set_Stamina)),
				new UniLua.NameFuncPair("Get_StaminaMax", new UniLua.CSharpFunctionDelegate(__Get_StaminaMax)),
				new UniLua.NameFuncPair("Set_StaminaMax", new UniLua.CSharpFunctionDelegate(__Set_StaminaMax)),
				new UniLua.NameFuncPair("Get_RecoverySec", new UniLua.CSharpFunctionDelegate(__Get_RecoverySec)),
				new UniLua.NameFuncPair("Set_RecoverySec", new UniLua.CSharpFunctionDelegate(__Set_RecoverySec)),
				new UniLua.NameFuncPair("Get_Exp", new UniLua.CSharpFunctionDelegate(__Get_Exp)),
				new UniLua.NameFuncPair("Set_Exp", new UniLua.CSharpFunctionDelegate(__Set_Exp)),
				new UniLua.NameFuncPair("Get_LeaderMonsterId", new UniLua.CSharpFunctionDelegate(__Get_LeaderMonsterId)),
				new UniLua.NameFuncPair("Set_LeaderMonsterId", new UniLua.CSharpFunctionDelegate(__Set_LeaderMonsterId)),
				new UniLua.NameFuncPair("Get_LeaderMonsterAwakend", new UniLua.CSharpFunctionDelegate(__Get_LeaderMonsterAwakend)),
				new UniLua.NameFuncPair("Set_LeaderMonsterAwakend", new UniLua.CSharpFunctionDelegate(__Set_LeaderMonsterAwakend)),
				new UniLua.NameFuncPair("Get_LeaderMonsterLevel", new UniLua.CSharpFunctionDelegate(__Get_LeaderMonsterLevel)),
				new UniLua.NameFuncPair("Set_LeaderMonsterLevel", new UniLua.CSharpFunctionDelegate(__Set_LeaderMonsterLevel)),
				new UniLua.NameFuncPair("Get_LeaderMonsterSouls", new UniLua.CSharpFunctionDelegate(__Get_LeaderMonsterSouls)),
				new UniLua.NameFuncPair("Set_LeaderMonsterSouls", new UniLua.CSharpFunctionDelegate(__Set_LeaderMonsterSouls)),
				new UniLua.NameFuncPair("Get_CustomParameters", new UniLua.CSharpFunctionDelegate(__Get_CustomParameters)),
				new UniLua.NameFuncPair("Set_CustomParameters", new UniLua.CSharpFunctionDelegate(__Set_CustomParameters)),
				new UniLua.NameFuncPair("Get_Gamemoney", new UniLua.CSharpFunctionDelegate(__Get_Gamemoney)),
				new UniLua.NameFuncPair("Set_Gamemoney", new UniLua.CSharpFunctionDelegate(__Set_Gamemoney)),
				new UniLua.NameFuncPair("Get_RealGamemoney", new UniLua.CSharpFunctionDelegate(__Get_RealGamemoney)),
				new UniLua.NameFuncPair("Get_FriendPoint", new UniLua.CSharpFunctionDelegate(__Get_FriendPoint)),
				new UniLua.NameFuncPair("Set_FriendPoint", new UniLua.CSharpFunctionDelegate(__Set_FriendPoint)),
				new UniLua.NameFuncPair("Get_UnitLimitMax", new UniLua.CSharpFunctionDelegate(__Get_UnitLimitMax)),
				new UniLua.NameFuncPair("Set_UnitLimitMax", new UniLua.CSharpFunctionDelegate(__Set_UnitLimitMax)),
				new UniLua.NameFuncPair("Get_FriendLimitMax", new UniLua.CSharpFunctionDelegate(__Get_FriendLimitMax)),
				new UniLua.NameFuncPair("Set_FriendLimitMax", new UniLua.CSharpFunctionDelegate(__Set_FriendLimitMax)),
				new UniLua.NameFuncPair("Get_PartyCostMax", new UniLua.CSharpFunctionDelegate(__Get_PartyCostMax)),
				new UniLua.NameFuncPair("Set_PartyCostMax", new UniLua.CSharpFunctionDelegate(__Set_PartyCostMax)),
				new UniLua.NameFuncPair("Get_Vip", new UniLua.CSharpFunctionDelegate(__Get_Vip)),
				new UniLua.NameFuncPair("Set_Vip", new UniLua.CSharpFunctionDelegate(__Set_Vip)),
				new UniLua.NameFuncPair("Get_UserArenaFreePass", new UniLua.CSharpFunctionDelegate(__Get_UserArenaFreePass)),
				new UniLua.NameFuncPair("Set_UserArenaFreePass", new UniLua.CSharpFunctionDelegate(__Set_UserArenaFreePass)),
				new UniLua.NameFuncPair("Get_ClassId", new UniLua.CSharpFunctionDelegate(__Get_ClassId)),
				new UniLua.NameFuncPair("Set_ClassId", new UniLua.CSharpFunctionDelegate(__Set_ClassId)),
				new UniLua.NameFuncPair("Get_ClassName", new UniLua.CSharpFunctionDelegate(__Get_ClassName)),
				new UniLua.NameFuncPair("Set_ClassName", new UniLua.CSharpFunctionDelegate(__Set_ClassName)),
				new UniLua.NameFuncPair("Get_StraightWinCount", new UniLua.CSharpFunctionDelegate(__Get_StraightWinCount)),
				new UniLua.NameFuncPair("Set_StraightWinCount", new UniLua.CSharpFunctionDelegate(__Set_StraightWinCount)),
				new UniLua.NameFuncPair("Get_MaxClassId", new UniLua.CSharpFunctionDelegate(__Get_MaxClassId)),
				new UniLua.NameFuncPair("Set_MaxClassId", new UniLua.CSharpFunctionDelegate(__Set_MaxClassId)),
				new UniLua.NameFuncPair("Get_MaxClassName", new UniLua.CSharpFunctionDelegate(__Get_MaxClassName)),
				new UniLua.NameFuncPair("Set_MaxClassName", new UniLua.CSharpFunctionDelegate(__Set_MaxClassName)),
				new UniLua.NameFuncPair("Get_MaxStraightWinCount", new UniLua.CSharpFunctionDelegate(__Get_MaxStraightWinCount)),
				new UniLua.NameFuncPair("Set_MaxStraightWinCount", new UniLua.CSharpFunctionDelegate(__Set_MaxStraightWinCount)),
				new UniLua.NameFuncPair("Get_TotalWinCount", new UniLua.CSharpFunctionDelegate(__Get_TotalWinCount)),
				new UniLua.NameFuncPair("Set_TotalWinCount", new UniLua.CSharpFunctionDelegate(__Set_TotalWinCount)),
				new UniLua.NameFuncPair("Get_TotalBattleCount", new UniLua.CSharpFunctionDelegate(__Get_TotalBattleCount)),
				new UniLua.NameFuncPair("Set_TotalBattleCount", new UniLua.CSharpFunctionDelegate(__Set_TotalBattleCount)),
				new UniLua.NameFuncPair("Get_MaterialBonusRatio", new UniLua.CSharpFunctionDelegate(__Get_MaterialBonusRatio)),
				new UniLua.NameFuncPair("Get_ClearEventCount", new UniLua.CSharpFunctionDelegate(__Get_ClearEventCount)),
				new UniLua.NameFuncPair("Set_ClearEventCount", new UniLua.CSharpFunctionDelegate(__Set_ClearEventCount)),
				new UniLua.NameFuncPair("Get_MaxClearEventCount", new UniLua.CSharpFunctionDelegate(__Get_MaxClearEventCount)),
				new UniLua.NameFuncPair("Set_MaxClearEventCount", new UniLua.CSharpFunctionDelegate(__Set_MaxClearEventCount)),
				new UniLua.NameFuncPair("Get_ClearEventCountDetail", new UniLua.CSharpFunctionDelegate(__Get_ClearEventCountDetail)),
				new UniLua.NameFuncPair("Set_ClearEventCountDetail", new UniLua.CSharpFunctionDelegate(__Set_ClearEventCountDetail)),
				new UniLua.NameFuncPair("Get_LeagueLevelType", new UniLua.CSharpFunctionDelegate(__Get_LeagueLevelType)),
				new UniLua.NameFuncPair("Get_TrophyCount", new UniLua.CSharpFunctionDelegate(__Get_TrophyCount)),
				new UniLua.NameFuncPair("Set_TrophyCount", new UniLua.CSharpFunctionDelegate(__Set_TrophyCount)),
				new UniLua.NameFuncPair("Get_MaxTrophyCount", new UniLua.CSharpFunctionDelegate(__Get_MaxTrophyCount)),
				new UniLua.NameFuncPair("Set_MaxTrophyCount", new UniLua.CSharpFunctionDelegate(__Set_MaxTrophyCount)),
				new UniLua.NameFuncPair("Get_TrophyCountDetail", new UniLua.CSharpFunctionDelegate(__Get_TrophyCountDetail)),
				new UniLua.NameFuncPair("Set_TrophyCountDetail", new UniLua.CSharpFunctionDelegate(__Set_TrophyCountDetail)),
				new UniLua.NameFuncPair("Get_ChallengeStarCount", new UniLua.CSharpFunctionDelegate(__Get_ChallengeStarCount)),
				new UniLua.NameFuncPair("Set_ChallengeStarCount", new UniLua.CSharpFunctionDelegate(__Set_ChallengeStarCount)),
				new UniLua.NameFuncPair("Get_MaxChallengeStarCount", new UniLua.CSharpFunctionDelegate(__Get_MaxChallengeStarCount)),
				new UniLua.NameFuncPair("Set_MaxChallengeStarCount", new UniLua.CSharpFunctionDelegate(__Set_MaxChallengeStarCount)),
				new UniLua.NameFuncPair("Get_ChallengeStarCountDetail", new UniLua.CSharpFunctionDelegate(__Get_ChallengeStarCountDetail)),
				new UniLua.NameFuncPair("Set_ChallengeStarCountDetail", new UniLua.CSharpFunctionDelegate(__Set_ChallengeStarCountDetail)),
				new UniLua.NameFuncPair("Get_SoulMaxCount", new UniLua.CSharpFunctionDelegate(__Get_SoulMaxCount)),
				new UniLua.NameFuncPair("Set_SoulMaxCount", new UniLua.CSharpFunctionDelegate(__Set_SoulMaxCount)),
				new UniLua.NameFuncPair("Get_MaxSoulMaxCount", new UniLua.CSharpFunctionDelegate(__Get_MaxSoulMaxCount)),
				new UniLua.NameFuncPair("Set_MaxSoulMaxCount", new UniLua.CSharpFunctionDelegate(__Set_MaxSoulMaxCount)),
				new UniLua.NameFuncPair("Get_SoulMaxCountDetail", new UniLua.CSharpFunctionDelegate(__Get_SoulMaxCountDetail)),
				new UniLua.NameFuncPair("Set_SoulMaxCountDetail", new UniLua.CSharpFunctionDelegate(__Set_SoulMaxCountDetail)),
				new UniLua.NameFuncPair("Get_SoloTowerClearCount", new UniLua.CSharpFunctionDelegate(__Get_SoloTowerClearCount)),
				new UniLua.NameFuncPair("Set_SoloTowerClearCount", new UniLua.CSharpFunctionDelegate(__Set_SoloTowerClearCount)),
				new UniLua.NameFuncPair("Get_SoloTowerMaxClearCount", new UniLua.CSharpFunctionDelegate(__Get_SoloTowerMaxClearCount)),
				new UniLua.NameFuncPair("Set_SoloTowerMaxClearCount", new UniLua.CSharpFunctionDelegate(__Set_SoloTowerMaxClearCount)),
				new UniLua.NameFuncPair("Get_CanChallengeChampionship", new UniLua.CSharpFunctionDelegate(__Get_CanChallengeChampionship)),
				new UniLua.NameFuncPair("Set_CanChallengeChampionship", new UniLua.CSharpFunctionDelegate(__Set_CanChallengeChampionship)),
				new UniLua.NameFuncPair("Get_ChampionshipInfo", new UniLua.CSharpFunctionDelegate(__Get_ChampionshipInfo)),
				new UniLua.NameFuncPair("Get_ExtraInfoTimeSinceUpdate", new UniLua.CSharpFunctionDelegate(__Get_ExtraInfoTimeSinceUpdate)),
				new UniLua.NameFuncPair("Get_missionNum", new UniLua.CSharpFunctionDelegate(__Get_missionNum)),
				new UniLua.NameFuncPair("Set_missionNum", new UniLua.CSharpFunctionDelegate(__Set_missionNum)),
				new UniLua.NameFuncPair("Get_AddDeckNum", new UniLua.CSharpFunctionDelegate(__Get_AddDeckNum)),
				new UniLua.NameFuncPair("Set_AddDeckNum", new UniLua.CSharpFunctionDelegate(__Set_AddDeckNum)),
				new UniLua.NameFuncPair("Get_DeckNumMax", new UniLua.CSharpFunctionDelegate(__Get_DeckNumMax)),
				new UniLua.NameFuncPair("Get_CurrentDeckNumByGrp", new UniLua.CSharpFunctionDelegate(__Get_CurrentDeckNumByGrp)),
				new UniLua.NameFuncPair("Get_CurrentPartyGroupIdx", new UniLua.CSharpFunctionDelegate(__Get_CurrentPartyGroupIdx)),
				new UniLua.NameFuncPair("Get_CurrentPartyGroupIconId", new UniLua.CSharpFunctionDelegate(__Get_CurrentPartyGroupIconId)),
				new UniLua.NameFuncPair("Get_ArtifactSlotNum", new UniLua.CSharpFunctionDelegate(__Get_ArtifactSlotNum)),
				new UniLua.NameFuncPair("Set_ArtifactSlotNum", new UniLua.CSharpFunctionDelegate(__Set_ArtifactSlotNum)),
				new UniLua.NameFuncPair("Get_NowExp", new UniLua.CSharpFunctionDelegate(__Get_NowExp)),
				new UniLua.NameFuncPair("Get_ExpForNextLevel", new UniLua.CSharpFunctionDelegate(__Get_ExpForNextLevel)),
				new UniLua.NameFuncPair("Get_NextExp", new UniLua.CSharpFunctionDelegate(__Get_NextExp)),
				new UniLua.NameFuncPair("Get_LevelExp", new UniLua.CSharpFunctionDelegate(__Get_LevelExp)),
				new UniLua.NameFuncPair("Get_TimeForRecovery", new UniLua.CSharpFunctionDelegate(__Get_TimeForRecovery)),
				new UniLua.NameFuncPair("Set_TimeForRecovery", new UniLua.CSharpFunctionDelegate(__Set_TimeForRecovery)),
				new UniLua.NameFuncPair("Get_StaminaRecovery", new UniLua.CSharpFunctionDelegate(__Get_StaminaRecovery)),
				new UniLua.NameFuncPair("Get_TimeForRecoveryRestText", new UniLua.CSharpFunctionDelegate(__Get_TimeForRecoveryRestText)),
				new UniLua.NameFuncPair("Get_TimeForRecoveryRestMessage", new UniLua.CSharpFunctionDelegate(__Get_TimeForRecoveryRestMessage)),
				//-- Special
				new UniLua.NameFuncPair("New", new UniLua.CSharpFunctionDelegate(__New)),
        };

         //-- library and set the metatable
        lua.L_NewLib(reg);
        // L_NewLib leaves the new library table on top of the stack; this copies it so the
        // SetField that follows can consume the copy and the original stays.
        lua.PushValue(-1);
        // Stores the table under its own __index key, so wherever this table acts as a metatable,
        // a key missing on the object is looked up among the registered functions; afterwards the
        // stack again holds just the library table.
        lua.SetField(-2, "__index");
        // One result: the library table left on the stack by the two steps above.
        return 1;
    }




 	//===========Constructor===============
     //-- Special
    public static int __New(UniLua.ILuaState lua)
    {
			    // Reads no arguments, so both UserData.New() and UserData:New() work. A fresh
			    // userData is wrapped by PushInstance under "UserData", the same literal Name
			    // returns, and that single pushed value is what New returns.
			    SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance(lua, "UserData",  new userData());
				return 1;
    }

	//==============================Functions======================

	//-- for func
	//-- for fun
	private static int __CalcPartyGrpIdxByTotalPartyIdx(UniLua.ILuaState lua)
	{
		// Static wrapper with no receiver, so the index comes from slot 1; a colon call would put
		// the library table in slot 1 instead, and that table, not the intended number, would be
		// converted.
		int partyIdx = lua.ToInteger(1);

		//-- pop the stack
		lua.SetTop(0);

		// The stack was emptied just before, so once the integer is pushed it is the only value,
		// and returning 1 hands exactly that value back to the script.
		var retVal = userData.CalcPartyGrpIdxByTotalPartyIdx(partyIdx);
				lua.PushInteger(retVal);
		return 1;
	}

	//-- for fun
	private static int __ConvertTotalPartyIdxToByGrp(UniLua.ILuaState lua)
	{
		// The single argument, named partyGrpIdx here, is taken from slot 1 and passed to the
		// static ConvertTotalPartyIdxToByGrp; any extra arguments are thrown away by the SetTop(0)
		// that follows.
		int partyGrpIdx = lua.ToInteger(1);

		//-- pop the stack
		lua.SetTop(0);

		// The integer result becomes the wrapper's only return value, pushed onto a stack that is
		// already empty.
		var retVal = userData.ConvertTotalPartyIdxToByGrp(partyGrpIdx);
				lua.PushInteger(retVal);
		return 1;
	}

	//-- for fun
	private static int __IsSamePartyGroup(UniLua.ILuaState lua)
	{
		// Two integers from slots 1 and 2. Every wrapper reads its arguments before SetTop(0)
		// clears the stack, because once it is cleared those slots hold nothing.
		int from = lua.ToInteger(1);
		int to = lua.ToInteger(2);

		//-- pop the stack
		lua.SetTop(0);

		var retVal = userData.IsSamePartyGroup(from, to);
				// PushBoolean hands Lua a real boolean, so a script can test the result directly
				// in an if without comparing against a number.
				lua.PushBoolean(retVal);
		return 1;
	}

	//-- for func
	private static int __ConvertPartyIdxByGrpToTotal(UniLua.ILuaState lua)
	{
		// Instance wrappers need slot 1 to be a table, which obj:ConvertPartyIdxByGrpToTotal(i)
		// supplies. The dot form UserData.ConvertPartyIdxByGrpToTotal(i) puts the number i in slot
		// 1 and raises the error below instead.
		if (!lua.IsTable(1))
		{
			// L_Error raises a Lua error carrying this text back to the calling script; writing it
			// as a return follows the usual Lua API idiom for error calls.
			return lua.L_Error("ConvertPartyIdxByGrpToTotal is function not static.");
		}
		// ToInstance maps the receiver table back to its C# object; the as-cast yields null when
		// that object is not a userData, and the member call further down then throws a
		// NullReferenceException.
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		// Slot 2 holds the first real argument, because the colon call placed the receiver in slot
		// 1.
		int partyGrpIdx = lua.ToInteger(2);

		//-- pop the stack
		lua.SetTop(0);

		// Runs after the stack was cleared, so the result pushed next is the only value left for
		// Lua to take.
		var retVal = self.ConvertPartyIdxByGrpToTotal(partyGrpIdx);
				lua.PushInteger(retVal);
		return 1;
	}

	//-- for func
	private static int __GetItemCount(UniLua.ILuaState lua)
	{
		// Same receiver check as the other instance wrappers. The item id is read from slot 2, and
		// the count is handed back as a Lua integer.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetItemCount is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		int itemID = lua.ToInteger(2);

		//-- pop the stack
		lua.SetTop(0);

		var retVal = self.GetItemCount(itemID);
				lua.PushInteger(retVal);
		return 1;
	}

	//-- for func
	private static int __AddItem(UniLua.ILuaState lua)
	{
		// Receiver check first. A non-table in slot 1 stops the call before any item is added, so
		// a dot call never changes the inventory.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("AddItem is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		// The id comes from slot 2 and the count from slot 3. If the script leaves out count, slot
		// 3 holds nothing and, as in the Lua C API, ToInteger yields 0, so AddItem receives a
		// count of 0.
		int id = lua.ToInteger(2);
		int count = lua.ToInteger(3);

		//-- pop the stack
		lua.SetTop(0);

		self.AddItem(id, count);
		// Returns 0 because AddItem has no result; the stack was already emptied, so nothing is
		// left over for Lua to misread.
		return 0;
	}

	//-- for func
	private static int __DoesItemExist(UniLua.ILuaState lua)
	{
		// Receiver check; the id comes from slot 2 and the outcome is pushed as a Lua boolean, not
		// as 0 or 1.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("DoesItemExist is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		int itemID = lua.ToInteger(2);

		//-- pop the stack
		lua.SetTop(0);

		var retVal = self.DoesItemExist(itemID);
				lua.PushBoolean(retVal);
		return 1;
	}

	//-- for func
	private static int __GetDiff(UniLua.ILuaState lua)
	{
		// Needs two instances: the receiver in slot 1 and the object to compare against in slot 2.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetDiff is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		// Unlike self, the argument uses a direct cast. A table wrapping some other C# type throws
		// InvalidCastException instead of becoming null, and a null from ToInstance passes through
		// to GetDiff unchanged.
		var old = (userData)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 2);

		//-- pop the stack
		lua.SetTop(0);

		var retVal = self.GetDiff(old);
			    // The returned object is wrapped as a new "UserData" instance, the same way New
			    // does it, so the script can call methods on it; which fields it holds is decided
			    // inside userData.GetDiff.
			    SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance(lua, "UserData",  retVal);
		return 1;
	}

	//-- for func
	private static int __DumpLog(UniLua.ILuaState lua)
	{
		// Takes only the receiver; what gets logged is decided entirely by userData.DumpLog.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("DumpLog is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

		//-- pop the stack
		lua.SetTop(0);

		// No result is pushed, and returning 0 tells Lua the call produced nothing.
		self.DumpLog();
		return 0;
	}

	//-- for func
	private static int __FixTimeForStaminaRecovery(UniLua.ILuaState lua)
	{
		// Receiver-only wrapper; the stack is cleared before the call so that nothing is returned
		// to Lua.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("FixTimeForStaminaRecovery is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

		//-- pop the stack
		lua.SetTop(0);

		// Returns nothing; any change happens inside the userData object itself.
		self.FixTimeForStaminaRecovery();
		return 0;
	}

	//-- for func
	private static int __UpdateOnClient(UniLua.ILuaState lua)
	{
		// Receiver check comes first; the elapsed time is taken from slot 2.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("UpdateOnClient is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		// ToNumber returns a double that is narrowed to float here, so a delta of 0.1 reaches
		// UpdateOnClient as the nearest float, about 0.100000001.
		float deltaTime = (float)lua.ToNumber(2);

		//-- pop the stack
		lua.SetTop(0);

		self.UpdateOnClient(deltaTime);
		return 0;
	}

	//-- for func
	private static int __SetLocalPush(UniLua.ILuaState lua)
	{
		// Receiver-only wrapper: no arguments and no result.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("SetLocalPush is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

		//-- pop the stack
		lua.SetTop(0);

		self.SetLocalPush();
		return 0;
	}

	//-- for func
	private static int __AddExtraInfo(UniLua.ILuaState lua)
	{
		// Receiver check; this wrapper then reads two more arguments, a JSON object and a flag.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("AddExtraInfo is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		// ToObject returns whatever C# object slot 2 carries, and the direct cast throws
		// InvalidCastException if that object is some other type rather than a JSONObject.
		var json = (JSONObject)lua.ToObject(2);
		// ToBoolean follows Lua truthiness: only nil and false give false. Leaving out the third
		// argument therefore means false, while passing 0 still means true.
		var bNotifyToServer = lua.ToBoolean(3);

		//-- pop the stack
		lua.SetTop(0);

		self.AddExtraInfo(json, bNotifyToServer);
		return 0;
	}

	//-- for func
	private static int __ResetExtraInfo(UniLua.ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("ResetExtraInfo is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

		//-- pop the stack
		lua.SetTop(0);

		self.ResetExtraInfo();
		return 0;
	}

	//-- for func
	private static int __AddTitleInfo(UniLua.ILuaState lua)
	{
		// Same shape as AddExtraInfo but without the notify flag; only slot 2 is read.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("AddTitleInfo is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		// Direct cast again, so slot 2 has to carry a JSONObject or the cast throws.
		var Json = (JSONObject)lua.ToObject(2);

		//-- pop the stack
		lua.SetTop(0);

		self.AddTitleInfo(Json);
		return 0;
	}

	//-- for func
	private static int __CopyExtrasFromOther(UniLua.ILuaState lua)
	{
		// Copies from the object in slot 2 into the receiver in slot 1; the order of the arguments
		// decides which object is changed.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("CopyExtrasFromOther is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;
		// Direct cast as in GetDiff: a mismatched type throws, while null is passed on to
		// CopyExtrasFromOther as it is.
		var From = (userData)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 2);

		//-- pop the stack
		lua.SetTop(0);

		self.CopyExtrasFromOther(From);
		return 0;
	}

	//-- for func
	private static int __GetLowestRankInCurrentZone(UniLua.ILuaState lua)
	{
		// Receiver-only query; the result comes back to Lua as an integer.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetLowestRankInCurrentZone is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

		//-- pop the stack
		lua.SetTop(0);

		// Result is pushed onto the emptied stack, so the single value returned is this rank.
		var retVal = self.GetLowestRankInCurrentZone();
				lua.PushInteger(retVal);
		return 1;
	}

	//-- for func
	private static int __GetHighestRankInCurrentZone(UniLua.ILuaState lua)
	{
		// Mirrors GetLowestRankInCurrentZone, with the receiver as the only input.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetHighestRankInCurrentZone is function not static.");
		}
		var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

		//-- pop the stack
		lua.SetTop(0);

		// The integer rank is the only value on the stack when the wrapper returns.
		var retVal = self.GetHighestRankInCurrentZone();
				lua.PushInteger(retVal);
		return 1;
	}


	//==============================Properties======================

    //-- for property
    private static int __Get_UserId (UniLua.ILuaState lua)
    {
        // Property getters use the same receiver check but do not clear the stack. The value is
        // pushed above the receiver, and returning 1 makes Lua take only that top value.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_UserId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        // UserId is read and pushed as a Lua integer.
        var ret_value = self.UserId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_UserId (UniLua.ILuaState lua)
    {
        // Setters read the new value from slot 2, as obj:Set_UserId(v) supplies it; nothing is
        // pushed, so the script gets no result.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_UserId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        // Read from slot 2 as an integer and assigned as it is, with no checks in this wrapper.
        var ret_value = lua.ToInteger(2);
        self.UserId = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_UserCode (UniLua.ILuaState lua)
    {
        // String getters map a C# null to Lua nil rather than an empty string, so a script can
        // test the result against nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_UserCode is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.UserCode == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.UserCode);
            }

        return 1;
    }

    //-- for property
    private static int __Set_UserCode (UniLua.ILuaState lua)
    {
        // Receiver check for the string setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_UserCode is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        // In the Lua API, ToString turns a number into its text, so 123 is stored as "123"; nil in
        // slot 2 gives null, which is stored without change.
        var ret_value = lua.ToString(2);
        self.UserCode = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_Lv (UniLua.ILuaState lua)
    {
        // Integer getter for Lv; the receiver remains on the stack below the pushed value, and Lua
        // ignores it.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_Lv is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.Lv;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_Lv (UniLua.ILuaState lua)
    {
        // The level is assigned directly; this wrapper does not check its range.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_Lv is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.Lv = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_FrameId (UniLua.ILuaState lua)
    {
        // Integer getter for FrameId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_FrameId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.FrameId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_FrameId (UniLua.ILuaState lua)
    {
        // Slot 2 is converted with ToInteger and assigned to FrameId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_FrameId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.FrameId = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_TitleId (UniLua.ILuaState lua)
    {
        // Integer getter for TitleId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TitleId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.TitleId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_TitleId (UniLua.ILuaState lua)
    {
        // The new TitleId comes from slot 2; no check is made against HoldingTitles here.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_TitleId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.TitleId = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_HoldingTitles (UniLua.ILuaState lua)
    {
        // Arrays are pushed as light userdata, an opaque value a script can keep and pass back to
        // Set_HoldingTitles; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_HoldingTitles is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.HoldingTitles == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.HoldingTitles);
            }

        return 1;
    }

    //-- for property
    private static int __Set_HoldingTitles (UniLua.ILuaState lua)
    {
        // Slot 2 goes through ToObject and an as-cast to int[].
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_HoldingTitles is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // Anything that ToObject does not return as an int[], including nil, makes the as-cast
        // store null instead of raising an error.
        self.HoldingTitles = p as int[];
        return 0;
    }

    //-- for property
    private static int __Get_HoldingTitlesCount (UniLua.ILuaState lua)
    {
        // Same light-userdata handling as HoldingTitles, with null pushed as nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_HoldingTitlesCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.HoldingTitlesCount == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.HoldingTitlesCount);
            }

        return 1;
    }

    //-- for property
    private static int __Set_HoldingTitlesCount (UniLua.ILuaState lua)
    {
        // Receiver check for the counts array setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_HoldingTitlesCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // The as-cast turns a value of the wrong type into null, so a bad argument clears the
        // array instead of failing.
        self.HoldingTitlesCount = p as int[];
        return 0;
    }

    //-- for property
    private static int __Get_GuildId (UniLua.ILuaState lua)
    {
        // Read-only from Lua: no Set_GuildId is registered, so this value can change only on the
        // C# side.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_GuildId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.GuildId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_IsInGuild (UniLua.ILuaState lua)
    {
        // Boolean getter with no setter registered.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_IsInGuild is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.IsInGuild;
        lua.PushBoolean(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_GuildName (UniLua.ILuaState lua)
    {
        // Read-only string; a null guild name reaches Lua as nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_GuildName is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.GuildName == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.GuildName);
            }

        return 1;
    }

    //-- for property
    private static int __Get_GuildRoomId (UniLua.ILuaState lua)
    {
        // String-valued despite its name; null is pushed as nil, and no setter is registered.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_GuildRoomId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.GuildRoomId == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.GuildRoomId);
            }

        return 1;
    }

    //-- for property
    private static int __Get_GuildRole (UniLua.ILuaState lua)
    {
        // Read-only integer.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_GuildRole is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.GuildRole;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_Name (UniLua.ILuaState lua)
    {
        // Reads userData.Name, not this class's Name property, which returns "UserData".
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_Name is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.Name == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.Name);
            }

        return 1;
    }

    //-- for property
    private static int __Set_Name (UniLua.ILuaState lua)
    {
        // Sets userData.Name from slot 2 through ToString, with the same number-to-text and
        // nil-to-null behaviour as Set_UserCode.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_Name is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToString(2);
        self.Name = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_Description (UniLua.ILuaState lua)
    {
        // String getter; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_Description is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.Description == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.Description);
            }

        return 1;
    }

    //-- for property
    private static int __Set_Description (UniLua.ILuaState lua)
    {
        // Description is replaced by the text in slot 2, or by null if slot 2 is nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_Description is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToString(2);
        self.Description = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_StarPiece (UniLua.ILuaState lua)
    {
        // Integer getter for StarPiece.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_StarPiece is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.StarPiece;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_StarPiece (UniLua.ILuaState lua)
    {
        // The integer from slot 2 replaces StarPiece; it is not added to the current value.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_StarPiece is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.StarPiece = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_Stamina (UniLua.ILuaState lua)
    {
        // Integer getter for Stamina.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_Stamina is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.Stamina;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_Stamina (UniLua.ILuaState lua)
    {
        // Receiver check for the stamina setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_Stamina is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        // Assigned directly; this wrapper does not clamp it against StaminaMax.
        var ret_value = lua.ToInteger(2);
        self.Stamina = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_StaminaMax (UniLua.ILuaState lua)
    {
        // Integer getter for StaminaMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_StaminaMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.StaminaMax;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_StaminaMax (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new StaminaMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_StaminaMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.StaminaMax = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_RecoverySec (UniLua.ILuaState lua)
    {
        // Integer getter for RecoverySec.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_RecoverySec is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.RecoverySec;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_RecoverySec (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new RecoverySec.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_RecoverySec is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.RecoverySec = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_Exp (UniLua.ILuaState lua)
    {
        // Integer getter for Exp.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_Exp is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.Exp;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_Exp (UniLua.ILuaState lua)
    {
        // Replaces Exp with the integer from slot 2; any level-related values derived in userData
        // are computed there, not here.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_Exp is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.Exp = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_LeaderMonsterId (UniLua.ILuaState lua)
    {
        // Integer getter for LeaderMonsterId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_LeaderMonsterId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.LeaderMonsterId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_LeaderMonsterId (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new LeaderMonsterId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_LeaderMonsterId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.LeaderMonsterId = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_LeaderMonsterAwakend (UniLua.ILuaState lua)
    {
        // Boolean property, pushed as a Lua boolean.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_LeaderMonsterAwakend is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.LeaderMonsterAwakend;
        lua.PushBoolean(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_LeaderMonsterAwakend (UniLua.ILuaState lua)
    {
        // Receiver check for the flag setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_LeaderMonsterAwakend is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        // ToBoolean follows Lua truthiness, so Set_LeaderMonsterAwakend(0) stores true; only nil
        // or false store false.
        var ret_value = lua.ToBoolean(2);
        self.LeaderMonsterAwakend = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_LeaderMonsterLevel (UniLua.ILuaState lua)
    {
        // Integer getter for LeaderMonsterLevel.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_LeaderMonsterLevel is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.LeaderMonsterLevel;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_LeaderMonsterLevel (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new LeaderMonsterLevel.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_LeaderMonsterLevel is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.LeaderMonsterLevel = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_LeaderMonsterSouls (UniLua.ILuaState lua)
    {
        // Integer getter for LeaderMonsterSouls.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_LeaderMonsterSouls is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.LeaderMonsterSouls;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_LeaderMonsterSouls (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new LeaderMonsterSouls.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_LeaderMonsterSouls is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.LeaderMonsterSouls = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_CustomParameters (UniLua.ILuaState lua)
    {
        // A JSONObject pushed as light userdata; the script can hand it back but does not receive
        // a Lua table. Null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_CustomParameters is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.CustomParameters == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.CustomParameters);
            }

        return 1;
    }

    //-- for property
    private static int __Set_CustomParameters (UniLua.ILuaState lua)
    {
        // Receiver check for the JSON setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_CustomParameters is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // The as-cast turns anything that is not a JSONObject into null, which clears
        // CustomParameters.
        self.CustomParameters = p as JSONObject;
        return 0;
    }

    //-- for property
    private static int __Get_Gamemoney (UniLua.ILuaState lua)
    {
        // Integer getter for Gamemoney.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_Gamemoney is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.Gamemoney;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_Gamemoney (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new Gamemoney.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_Gamemoney is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.Gamemoney = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_RealGamemoney (UniLua.ILuaState lua)
    {
        // Read-only integer: there is no Set_RealGamemoney, so scripts can change only Gamemoney.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_RealGamemoney is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.RealGamemoney;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_FriendPoint (UniLua.ILuaState lua)
    {
        // Integer getter for FriendPoint.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_FriendPoint is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.FriendPoint;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_FriendPoint (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new FriendPoint.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_FriendPoint is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.FriendPoint = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_UnitLimitMax (UniLua.ILuaState lua)
    {
        // Integer getter for UnitLimitMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_UnitLimitMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.UnitLimitMax;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_UnitLimitMax (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new UnitLimitMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_UnitLimitMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.UnitLimitMax = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_FriendLimitMax (UniLua.ILuaState lua)
    {
        // Integer getter for FriendLimitMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_FriendLimitMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.FriendLimitMax;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_FriendLimitMax (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new FriendLimitMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_FriendLimitMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.FriendLimitMax = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_PartyCostMax (UniLua.ILuaState lua)
    {
        // Integer getter for PartyCostMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_PartyCostMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.PartyCostMax;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_PartyCostMax (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new PartyCostMax.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_PartyCostMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.PartyCostMax = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_Vip (UniLua.ILuaState lua)
    {
        // A VipData object pushed as light userdata; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_Vip is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.Vip == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.Vip);
            }

        return 1;
    }

    //-- for property
    private static int __Set_Vip (UniLua.ILuaState lua)
    {
        // Receiver check for the VipData setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_Vip is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // A value that is not a VipData becomes null through the as-cast and is stored that way.
        self.Vip = p as VipData;
        return 0;
    }

    //-- for property
    private static int __Get_UserArenaFreePass (UniLua.ILuaState lua)
    {
        // Light-userdata getter for the free-pass object; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_UserArenaFreePass is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.UserArenaFreePass == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.UserArenaFreePass);
            }

        return 1;
    }

    //-- for property
    private static int __Set_UserArenaFreePass (UniLua.ILuaState lua)
    {
        // Receiver check for the free-pass setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_UserArenaFreePass is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // A mismatched type stores null instead of raising an error.
        self.UserArenaFreePass = p as UserArenaFreePassData;
        return 0;
    }

    //-- for property
    private static int __Get_ClassId (UniLua.ILuaState lua)
    {
        // Integer getter for ClassId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ClassId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.ClassId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_ClassId (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new ClassId; ClassName is separate and is not updated here.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_ClassId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.ClassId = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_ClassName (UniLua.ILuaState lua)
    {
        // String getter; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ClassName is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.ClassName == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.ClassName);
            }

        return 1;
    }

    //-- for property
    private static int __Set_ClassName (UniLua.ILuaState lua)
    {
        // ClassName comes from slot 2 through ToString.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_ClassName is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToString(2);
        self.ClassName = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_StraightWinCount (UniLua.ILuaState lua)
    {
        // Integer getter for StraightWinCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_StraightWinCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.StraightWinCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_StraightWinCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new StraightWinCount; MaxStraightWinCount is not compared or updated
        // here.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_StraightWinCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.StraightWinCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaxClassId (UniLua.ILuaState lua)
    {
        // Integer getter for MaxClassId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaxClassId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.MaxClassId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_MaxClassId (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new MaxClassId.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_MaxClassId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.MaxClassId = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaxClassName (UniLua.ILuaState lua)
    {
        // String getter; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaxClassName is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.MaxClassName == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.MaxClassName);
            }

        return 1;
    }

    //-- for property
    private static int __Set_MaxClassName (UniLua.ILuaState lua)
    {
        // MaxClassName comes from slot 2 through ToString.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_MaxClassName is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToString(2);
        self.MaxClassName = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaxStraightWinCount (UniLua.ILuaState lua)
    {
        // Integer getter for MaxStraightWinCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaxStraightWinCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.MaxStraightWinCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_MaxStraightWinCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new MaxStraightWinCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_MaxStraightWinCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.MaxStraightWinCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_TotalWinCount (UniLua.ILuaState lua)
    {
        // Integer getter for TotalWinCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TotalWinCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.TotalWinCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_TotalWinCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new TotalWinCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_TotalWinCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.TotalWinCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_TotalBattleCount (UniLua.ILuaState lua)
    {
        // Integer getter for TotalBattleCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TotalBattleCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.TotalBattleCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_TotalBattleCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new TotalBattleCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_TotalBattleCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.TotalBattleCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaterialBonusRatio (UniLua.ILuaState lua)
    {
        // Read-only, and unlike the integer getters it is pushed with PushNumber.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaterialBonusRatio is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.MaterialBonusRatio;
        // PushNumber takes a double, so a fractional ratio such as 1.5 reaches Lua intact instead
        // of being truncated.
        lua.PushNumber(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_ClearEventCount (UniLua.ILuaState lua)
    {
        // Integer getter for ClearEventCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ClearEventCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.ClearEventCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_ClearEventCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new ClearEventCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_ClearEventCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.ClearEventCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaxClearEventCount (UniLua.ILuaState lua)
    {
        // Integer getter for MaxClearEventCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaxClearEventCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.MaxClearEventCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_MaxClearEventCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new MaxClearEventCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_MaxClearEventCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.MaxClearEventCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_ClearEventCountDetail (UniLua.ILuaState lua)
    {
        // int[] pushed as light userdata; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ClearEventCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.ClearEventCountDetail == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.ClearEventCountDetail);
            }

        return 1;
    }

    //-- for property
    private static int __Set_ClearEventCountDetail (UniLua.ILuaState lua)
    {
        // Receiver check for the detail-array setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_ClearEventCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // Anything that is not an int[] is stored as null.
        self.ClearEventCountDetail = p as int[];
        return 0;
    }

    //-- for property
    private static int __Get_LeagueLevelType (UniLua.ILuaState lua)
    {
        // Read-only, and converted before pushing.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_LeagueLevelType is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        // The cast to int means Lua receives the numeric value of LeagueLevelType, not a name.
        var ret_value = (int)self.LeagueLevelType;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_TrophyCount (UniLua.ILuaState lua)
    {
        // Integer getter for TrophyCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TrophyCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.TrophyCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_TrophyCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new TrophyCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_TrophyCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.TrophyCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaxTrophyCount (UniLua.ILuaState lua)
    {
        // Integer getter for MaxTrophyCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaxTrophyCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.MaxTrophyCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_MaxTrophyCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new MaxTrophyCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_MaxTrophyCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.MaxTrophyCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_TrophyCountDetail (UniLua.ILuaState lua)
    {
        // int[] pushed as light userdata; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TrophyCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.TrophyCountDetail == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.TrophyCountDetail);
            }

        return 1;
    }

    //-- for property
    private static int __Set_TrophyCountDetail (UniLua.ILuaState lua)
    {
        // Receiver check for the trophy detail setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_TrophyCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // The as-cast stores null for any value that is not an int[].
        self.TrophyCountDetail = p as int[];
        return 0;
    }

    //-- for property
    private static int __Get_ChallengeStarCount (UniLua.ILuaState lua)
    {
        // Integer getter for ChallengeStarCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ChallengeStarCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.ChallengeStarCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_ChallengeStarCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new ChallengeStarCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_ChallengeStarCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.ChallengeStarCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaxChallengeStarCount (UniLua.ILuaState lua)
    {
        // Integer getter for MaxChallengeStarCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaxChallengeStarCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.MaxChallengeStarCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_MaxChallengeStarCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new MaxChallengeStarCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_MaxChallengeStarCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.MaxChallengeStarCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_ChallengeStarCountDetail (UniLua.ILuaState lua)
    {
        // int[] pushed as light userdata; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ChallengeStarCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.ChallengeStarCountDetail == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.ChallengeStarCountDetail);
            }

        return 1;
    }

    //-- for property
    private static int __Set_ChallengeStarCountDetail (UniLua.ILuaState lua)
    {
        // Receiver check for the challenge-star detail setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_ChallengeStarCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // The as-cast stores null for any value that is not an int[].
        self.ChallengeStarCountDetail = p as int[];
        return 0;
    }

    //-- for property
    private static int __Get_SoulMaxCount (UniLua.ILuaState lua)
    {
        // Integer getter for SoulMaxCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_SoulMaxCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.SoulMaxCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_SoulMaxCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new SoulMaxCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_SoulMaxCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.SoulMaxCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_MaxSoulMaxCount (UniLua.ILuaState lua)
    {
        // Integer getter for MaxSoulMaxCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_MaxSoulMaxCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.MaxSoulMaxCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_MaxSoulMaxCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new MaxSoulMaxCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_MaxSoulMaxCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.MaxSoulMaxCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_SoulMaxCountDetail (UniLua.ILuaState lua)
    {
        // int[] pushed as light userdata; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_SoulMaxCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.SoulMaxCountDetail == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.SoulMaxCountDetail);
            }

        return 1;
    }

    //-- for property
    private static int __Set_SoulMaxCountDetail (UniLua.ILuaState lua)
    {
        // Receiver check for the soul detail setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_SoulMaxCountDetail is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        object p;
              p = lua.ToObject(2);
        // The as-cast stores null for any value that is not an int[].
        self.SoulMaxCountDetail = p as int[];
        return 0;
    }

    //-- for property
    private static int __Get_SoloTowerClearCount (UniLua.ILuaState lua)
    {
        // Integer getter for SoloTowerClearCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_SoloTowerClearCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.SoloTowerClearCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_SoloTowerClearCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new SoloTowerClearCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_SoloTowerClearCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.SoloTowerClearCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_SoloTowerMaxClearCount (UniLua.ILuaState lua)
    {
        // Integer getter for SoloTowerMaxClearCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_SoloTowerMaxClearCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.SoloTowerMaxClearCount;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_SoloTowerMaxClearCount (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new SoloTowerMaxClearCount.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_SoloTowerMaxClearCount is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.SoloTowerMaxClearCount = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_CanChallengeChampionship (UniLua.ILuaState lua)
    {
        // Boolean getter, pushed as a real Lua boolean.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_CanChallengeChampionship is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.CanChallengeChampionship;
        lua.PushBoolean(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_CanChallengeChampionship (UniLua.ILuaState lua)
    {
        // Receiver check for the championship flag setter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_CanChallengeChampionship is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        // Lua truthiness again: 0 or an empty string count as true, and only nil or false clear
        // the flag.
        var ret_value = lua.ToBoolean(2);
        self.CanChallengeChampionship = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_ChampionshipInfo (UniLua.ILuaState lua)
    {
        // Read-only object pushed as light userdata; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ChampionshipInfo is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.ChampionshipInfo == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushLightUserData(self.ChampionshipInfo);
            }

        return 1;
    }

    //-- for property
    private static int __Get_ExtraInfoTimeSinceUpdate (UniLua.ILuaState lua)
    {
        // Read-only and pushed with PushInteger, so Lua receives a whole number.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ExtraInfoTimeSinceUpdate is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.ExtraInfoTimeSinceUpdate;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_missionNum (UniLua.ILuaState lua)
    {
        // The lower-case property name carries over to the Lua key Get_missionNum, so scripts must
        // match that case exactly.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_missionNum is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.missionNum;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_missionNum (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new missionNum, through the key Set_missionNum.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_missionNum is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.missionNum = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_AddDeckNum (UniLua.ILuaState lua)
    {
        // Integer getter for AddDeckNum.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_AddDeckNum is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.AddDeckNum;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_AddDeckNum (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new AddDeckNum; the read-only DeckNumMax is computed by userData, not
        // here.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_AddDeckNum is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.AddDeckNum = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_DeckNumMax (UniLua.ILuaState lua)
    {
        // Read-only: no setter is registered, so scripts change deck capacity only through
        // Set_AddDeckNum.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_DeckNumMax is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.DeckNumMax;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_CurrentDeckNumByGrp (UniLua.ILuaState lua)
    {
        // Read-only integer.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_CurrentDeckNumByGrp is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.CurrentDeckNumByGrp;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_CurrentPartyGroupIdx (UniLua.ILuaState lua)
    {
        // Read-only integer; the party-index helpers registered as functions above work on these
        // indexes.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_CurrentPartyGroupIdx is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.CurrentPartyGroupIdx;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_CurrentPartyGroupIconId (UniLua.ILuaState lua)
    {
        // Read-only integer.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_CurrentPartyGroupIconId is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.CurrentPartyGroupIconId;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_ArtifactSlotNum (UniLua.ILuaState lua)
    {
        // Integer getter for ArtifactSlotNum.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ArtifactSlotNum is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.ArtifactSlotNum;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_ArtifactSlotNum (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new ArtifactSlotNum.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_ArtifactSlotNum is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.ArtifactSlotNum = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_NowExp (UniLua.ILuaState lua)
    {
        // Read-only integer; scripts change experience through Set_Exp instead.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_NowExp is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.NowExp;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_ExpForNextLevel (UniLua.ILuaState lua)
    {
        // Read-only integer.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_ExpForNextLevel is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.ExpForNextLevel;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_NextExp (UniLua.ILuaState lua)
    {
        // Read-only integer.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_NextExp is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.NextExp;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_LevelExp (UniLua.ILuaState lua)
    {
        // Read-only integer.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_LevelExp is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.LevelExp;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Get_TimeForRecovery (UniLua.ILuaState lua)
    {
        // Integer getter for TimeForRecovery.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TimeForRecovery is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = self.TimeForRecovery;
        lua.PushInteger(ret_value);

        return 1;
    }

    //-- for property
    private static int __Set_TimeForRecovery (UniLua.ILuaState lua)
    {
        // Slot 2 becomes the new TimeForRecovery; FixTimeForStaminaRecovery is a separate call and
        // is not made here.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Set_TimeForRecovery is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        var ret_value = lua.ToInteger(2);
        self.TimeForRecovery = ret_value;
        return 0;
    }

    //-- for property
    private static int __Get_StaminaRecovery (UniLua.ILuaState lua)
    {
        // Read-only string; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_StaminaRecovery is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.StaminaRecovery == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.StaminaRecovery);
            }

        return 1;
    }

    //-- for property
    private static int __Get_TimeForRecoveryRestText (UniLua.ILuaState lua)
    {
        // Read-only string; null becomes nil.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TimeForRecoveryRestText is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.TimeForRecoveryRestText == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.TimeForRecoveryRestText);
            }

        return 1;
    }

    //-- for property
    private static int __Get_TimeForRecoveryRestMessage (UniLua.ILuaState lua)
    {
        // Read-only string and the last registered getter; null becomes nil, as in every string
        // getter.
        if (!lua.IsTable(1))
            {
                return lua.L_Error("Get_TimeForRecoveryRestMessage is function not static.");
            }
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as userData;

        if (self.TimeForRecoveryRestMessage == null)
            {
                lua.PushNil();
            }
        else
            {
                lua.PushString(self.TimeForRecoveryRestMessage);
            }

        return 1;
    }

}//sealed class
