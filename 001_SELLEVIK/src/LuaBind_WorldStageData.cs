/*
 * Exposes WorldStageTable.WorldStageData records to Lua scripts through UniLua as a read-only
 * object module. OpenLib builds one library table holding a getter for each exposed field plus a
 * New constructor, and makes that table its own __index so it can act as a metatable for
 * instances. A script obtains an instance from New and calls getters with colon syntax. Each
 * getter checks that argument 1 is a table, gets the C# record back through
 * CpLuaStackControl.ToInstance, and pushes one field as an integer or a string, with nil for a
 * null string. The only shared state is the Lua stack passed into each call.
 */
using System;
using SELLEVIK.Chopin.Script;
using UniLua;

/// <summary>
/// The class holds no fields. OpenLib is its only instance method, and every callback it registers
/// is static, working only from the ILuaState it receives.
/// </summary>
public sealed class LuaBind_WorldStageData : ICpLuaModule
{
	#region metatable name.

	/// <summary>
	/// This literal is also passed to CpLuaStackControl.PushInstance in __New, so the two strings
	/// have to stay identical when either one is renamed.
	/// </summary>
	public string Name { get { return "WorldStageData"; } }
	/// <summary>
	/// Reports the nested record type that every getter below casts its instance to with `as`.
	/// </summary>
	public Type OriginalType { get { return typeof(WorldStageTable.WorldStageData); } }

	#endregion

	#region open lib

	/// <summary>
	/// Builds the module table and leaves it as the single value returned to Lua. The function
	/// pointers are registered here, and nothing is pushed for instances until New is called.
	/// </summary>
	public int OpenLib (ILuaState lua) 
	{
		// Each pair's string is the key a script uses, for example obj:Get_Rare(). Only New is
		// exposed under a name that differs from its C# method (__New).
		var define = new NameFuncPair[] 
		{ 
			new NameFuncPair("Get_WorldStageId", Get_WorldStageId),
			new NameFuncPair("Get_WorldAreaId", Get_WorldAreaId),
			new NameFuncPair("Get_Name", Get_Name),
			new NameFuncPair("Get_Description", Get_Description),
			new NameFuncPair("Get_Rare", Get_Rare),
			new NameFuncPair("Get_PrerequisiteStageIds", Get_PrerequisiteStageIds),
			new NameFuncPair("Get_Difficulty", Get_Difficulty),
			new NameFuncPair("Get_DifficultyLevel", Get_DifficultyLevel),
			new NameFuncPair("Get_Type", Get_Type),
			new NameFuncPair("Get_MultiplayType", Get_MultiplayType),
			new NameFuncPair("Get_ViewStageIds", Get_ViewStageIds),
			new NameFuncPair("Get_Attribute", Get_Attribute),
			new NameFuncPair("Get_BossMonsterId", Get_BossMonsterId),
			new NameFuncPair("Get_BossAttribute", Get_BossAttribute),
			new NameFuncPair("Get_BossMessage", Get_BossMessage),
			new NameFuncPair("Get_SubBossMonsterIds", Get_SubBossMonsterIds),
			new NameFuncPair("Get_Continuous", Get_Continuous),
			new NameFuncPair("Get_PrizeGroupId", Get_PrizeGroupId),
			new NameFuncPair("Get_FloorNum", Get_FloorNum),
			new NameFuncPair("Get_MinFloorNum", Get_MinFloorNum),
			new NameFuncPair("Get_MaxFloorNum", Get_MaxFloorNum),
			new NameFuncPair("Get_WeatherTypeStage", Get_WeatherTypeStage),
			new NameFuncPair("Get_WeatherTypeBoss", Get_WeatherTypeBoss),
			new NameFuncPair("Get_DropPuzzleType", Get_DropPuzzleType),
			new NameFuncPair("Get_PuzzleBoardForm", Get_PuzzleBoardForm),
			new NameFuncPair("Get_NeedStamina", Get_NeedStamina),
			new NameFuncPair("Get_MinOrb", Get_MinOrb),
			new NameFuncPair("Get_MaxOrb", Get_MaxOrb),
			new NameFuncPair("Get_MinUserExp", Get_MinUserExp),
			new NameFuncPair("Get_MaxUserExp", Get_MaxUserExp),
			new NameFuncPair("Get_MinMonsterExp", Get_MinMonsterExp),
			new NameFuncPair("Get_MaxMonsterExp", Get_MaxMonsterExp),
			new NameFuncPair("Get_MaterialId", Get_MaterialId),
			new NameFuncPair("Get_GetMaterialLot", Get_GetMaterialLot),
			new NameFuncPair("Get_ClearTurnBorder", Get_ClearTurnBorder),
			new NameFuncPair("Get_PlayableUserLevel", Get_PlayableUserLevel),
			new NameFuncPair("Get_RefundStaminaFlg", Get_RefundStaminaFlg),
			new NameFuncPair("Get_EncountRate1", Get_EncountRate1),
			new NameFuncPair("Get_EncountRate2", Get_EncountRate2),
			new NameFuncPair("Get_EncountRate3", Get_EncountRate3),
			new NameFuncPair("Get_EncountRate4", Get_EncountRate4),
			new NameFuncPair("Get_Bgm", Get_Bgm),
			new NameFuncPair("Get_BgmIntroFlg", Get_BgmIntroFlg),
			new NameFuncPair("Get_BossBgm", Get_BossBgm),
			new NameFuncPair("Get_BossBgmIntroFlg", Get_BossBgmIntroFlg),
			new NameFuncPair("Get_Background", Get_Background),
			new NameFuncPair("Get_BackgroundTexture", Get_BackgroundTexture),
			new NameFuncPair("Get_WorldStageGroupId", Get_WorldStageGroupId),
			new NameFuncPair("Get_WorldSeriesId", Get_WorldSeriesId),
			new NameFuncPair("Get_SpecialFlg", Get_SpecialFlg),
			new NameFuncPair("Get_CanForceOpenTime", Get_CanForceOpenTime),
			new NameFuncPair("Get_CanForceOpenFlg", Get_CanForceOpenFlg),
			new NameFuncPair("Get_RankingStatus", Get_RankingStatus),
			new NameFuncPair("Get_Version", Get_Version),
			new NameFuncPair("New", __New),
		};
		// Creates a fresh table, stores every pair from the array in it as a named function field,
		// and leaves that table on top of the stack.
		lua.L_NewLib (define);
		// Worked stack trace: after L_NewLib the stack is [T], and after this PushValue it is [T,
		// T], so SetField can consume one copy.
		lua.PushValue (-1);
		// Pops the top copy and assigns T.__index = T, leaving [T]. Any object using T as its
		// metatable then finds the Get_ functions and New by key lookup on T.
		lua.SetField (-2, "__index");
		// Returning 1 tells UniLua that the single value on top, the library table T, is the
		// function's result.
		return 1;
	}

	#endregion

	#region constructor 

	/// <summary>
	/// Reads no arguments. Anything a script passes stays below the new value on the stack and is
	/// ignored, because only the topmost value is returned.
	/// </summary>
	public static int __New (ILuaState lua)
	{
		// The record comes from its parameterless constructor. This binding offers no setters, so
		// its field values are whatever that constructor leaves.
		CpLuaStackControl.PushInstance (lua, "WorldStageData", new WorldStageTable.WorldStageData ());
		// The instance pushed by PushInstance is the one value handed back to the script.
		return 1;
	}

	#endregion

	#region Get_WorldStageId 

	/// <summary>
	/// Template for every getter in this class: validate argument 1, recover the record, push one
	/// field, return 1. The later getters differ only in the field read and in whether it is pushed
	/// as an integer or a string.
	/// </summary>
	private static int Get_WorldStageId (ILuaState lua)
	{
		// With colon syntax, obj:Get_WorldStageId(), obj lands at index 1 and passes this test. A
		// dot call without arguments leaves index 1 empty and fails. Only the Lua type is tested
		// here, not which C# object the table stands for.
		if (!lua.IsTable (1)) {
			// L_Error raises a Lua error whose message is this text, so the script sees it as the
			// error reason.
			return lua.L_Error ("Get_WorldStageId is function not static.");
		}
		// The `as` cast yields null when ToInstance returns an object of another type. The
		// property read on the next line then throws NullReferenceException instead of raising a
		// Lua error.
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// The value goes to Lua as an integer, so scripts receive a number and never nil from this
		// getter.
		lua.PushInteger (self.WorldStageId);
		// One value is returned: the integer just pushed.
		return 1;
	}

	#endregion

	#region Get_WorldAreaId 

	private static int Get_WorldAreaId (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_WorldAreaId is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Same shape as Get_WorldStageId: an integer field with no null case.
		lua.PushInteger (self.WorldAreaId);
		return 1;
	}

	#endregion

	#region Get_Name 

	private static int Get_Name (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Name is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// A null string is pushed as nil, so a script can test `if obj:Get_Name() then`. An empty
		// C# string becomes the empty Lua string "", which Lua treats as true, so that test cannot
		// tell empty apart from present.
		if (self.Name == null) {
			lua.PushNil ();
		} else {
			lua.PushString (self.Name);
		}
		return 1;
	}

	#endregion

	#region Get_Description 

	private static int Get_Description (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Description is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Same nil-for-null rule as Get_Name. Scripts should treat nil as "no text", separate from
		// an empty description.
		if (self.Description == null) {
			lua.PushNil ();
		} else {
			lua.PushString (self.Description);
		}
		return 1;
	}

	#endregion

	#region Get_Rare 

	private static int Get_Rare (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Rare is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Pushed as a plain integer with no range check, so any stored value reaches Lua
		// unchanged.
		lua.PushInteger (self.Rare);
		return 1;
	}

	#endregion

	#region Get_PrerequisiteStageIds 

	private static int Get_PrerequisiteStageIds (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_PrerequisiteStageIds is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Although plural in name, this field is pushed as a single integer, so Lua receives one
		// number here rather than a table or a string.
		lua.PushInteger (self.PrerequisiteStageIds);
		return 1;
	}

	#endregion

	#region Get_Difficulty 

	private static int Get_Difficulty (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Difficulty is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Difficulty and DifficultyLevel are two separate integer fields, each read on its own
		// with no relation enforced between them.
		lua.PushInteger (self.Difficulty);
		return 1;
	}

	#endregion

	#region Get_DifficultyLevel 

	private static int Get_DifficultyLevel (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_DifficultyLevel is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.DifficultyLevel);
		return 1;
	}

	#endregion

	#region Get_Type 

	private static int Get_Type (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Type is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.Type);
		return 1;
	}

	#endregion

	#region Get_MultiplayType 

	private static int Get_MultiplayType (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MultiplayType is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.MultiplayType);
		return 1;
	}

	#endregion

	#region Get_ViewStageIds 

	private static int Get_ViewStageIds (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_ViewStageIds is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Like PrerequisiteStageIds, this comes back as one integer, not a collection.
		lua.PushInteger (self.ViewStageIds);
		return 1;
	}

	#endregion

	#region Get_Attribute 

	private static int Get_Attribute (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Attribute is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.Attribute);
		return 1;
	}

	#endregion

	#region Get_BossMonsterId 

	private static int Get_BossMonsterId (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_BossMonsterId is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.BossMonsterId);
		return 1;
	}

	#endregion

	#region Get_BossAttribute 

	private static int Get_BossAttribute (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_BossAttribute is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.BossAttribute);
		return 1;
	}

	#endregion

	#region Get_BossMessage 

	private static int Get_BossMessage (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_BossMessage is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// A null message reaches Lua as nil. A non-null one is pushed as the stored text with no
		// formatting.
		if (self.BossMessage == null) {
			lua.PushNil ();
		} else {
			lua.PushString (self.BossMessage);
		}
		return 1;
	}

	#endregion

	#region Get_SubBossMonsterIds 

	private static int Get_SubBossMonsterIds (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_SubBossMonsterIds is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		if (self.SubBossMonsterIds == null) {
			lua.PushNil ();
		} else {
			// Unlike the other id getters, this field is pushed as a string. Any splitting into
			// separate monster ids is left to the Lua caller.
			lua.PushString (self.SubBossMonsterIds);
		}
		return 1;
	}

	#endregion

	#region Get_Continuous 

	private static int Get_Continuous (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Continuous is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Integer field pushed as stored. Lua gets a number whether the value is zero or not.
		lua.PushInteger (self.Continuous);
		return 1;
	}

	#endregion

	#region Get_PrizeGroupId 

	private static int Get_PrizeGroupId (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_PrizeGroupId is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.PrizeGroupId);
		return 1;
	}

	#endregion

	#region Get_FloorNum 

	private static int Get_FloorNum (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_FloorNum is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// FloorNum, MinFloorNum and MaxFloorNum are three independent reads. Nothing here relates
		// the count to the min/max pair.
		lua.PushInteger (self.FloorNum);
		return 1;
	}

	#endregion

	#region Get_MinFloorNum 

	private static int Get_MinFloorNum (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MinFloorNum is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Pushed alone, with no check that it does not exceed MaxFloorNum.
		lua.PushInteger (self.MinFloorNum);
		return 1;
	}

	#endregion

	#region Get_MaxFloorNum 

	private static int Get_MaxFloorNum (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MaxFloorNum is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Returned independently of MinFloorNum. A script that needs a valid range has to compare
		// the two values itself.
		lua.PushInteger (self.MaxFloorNum);
		return 1;
	}

	#endregion

	#region Get_WeatherTypeStage 

	private static int Get_WeatherTypeStage (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_WeatherTypeStage is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.WeatherTypeStage);
		return 1;
	}

	#endregion

	#region Get_WeatherTypeBoss 

	private static int Get_WeatherTypeBoss (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_WeatherTypeBoss is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Stage and boss weather are stored and read as separate integers, so neither falls back
		// to the other.
		lua.PushInteger (self.WeatherTypeBoss);
		return 1;
	}

	#endregion

	#region Get_DropPuzzleType 

	private static int Get_DropPuzzleType (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_DropPuzzleType is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.DropPuzzleType);
		return 1;
	}

	#endregion

	#region Get_PuzzleBoardForm 

	private static int Get_PuzzleBoardForm (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_PuzzleBoardForm is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		if (self.PuzzleBoardForm == null) {
			lua.PushNil ();
		} else {
			// The board form is a string field. Null becomes nil, and any other value is passed
			// through as text for the script to interpret.
			lua.PushString (self.PuzzleBoardForm);
		}
		return 1;
	}

	#endregion

	#region Get_NeedStamina 

	private static int Get_NeedStamina (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_NeedStamina is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Integer field with no sign or range check in this binding.
		lua.PushInteger (self.NeedStamina);
		return 1;
	}

	#endregion

	#region Get_MinOrb 

	private static int Get_MinOrb (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MinOrb is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// MinOrb and MaxOrb are separate getters. A script wanting both needs two calls, and
		// nothing guarantees min <= max.
		lua.PushInteger (self.MinOrb);
		return 1;
	}

	#endregion

	#region Get_MaxOrb 

	private static int Get_MaxOrb (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MaxOrb is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.MaxOrb);
		return 1;
	}

	#endregion

	#region Get_MinUserExp 

	private static int Get_MinUserExp (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MinUserExp is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// The four experience getters (user and monster, min and max) follow the same integer
		// pattern. Each is one independent field read.
		lua.PushInteger (self.MinUserExp);
		return 1;
	}

	#endregion

	#region Get_MaxUserExp 

	private static int Get_MaxUserExp (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MaxUserExp is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.MaxUserExp);
		return 1;
	}

	#endregion

	#region Get_MinMonsterExp 

	private static int Get_MinMonsterExp (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MinMonsterExp is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.MinMonsterExp);
		return 1;
	}

	#endregion

	#region Get_MaxMonsterExp 

	private static int Get_MaxMonsterExp (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MaxMonsterExp is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.MaxMonsterExp);
		return 1;
	}

	#endregion

	#region Get_MaterialId 

	private static int Get_MaterialId (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_MaterialId is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.MaterialId);
		return 1;
	}

	#endregion

	#region Get_GetMaterialLot 

	private static int Get_GetMaterialLot (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_GetMaterialLot is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Pushed as an integer, read straight from GetMaterialLot, just like MaterialId above.
		lua.PushInteger (self.GetMaterialLot);
		return 1;
	}

	#endregion

	#region Get_ClearTurnBorder 

	private static int Get_ClearTurnBorder (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_ClearTurnBorder is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.ClearTurnBorder);
		return 1;
	}

	#endregion

	#region Get_PlayableUserLevel 

	private static int Get_PlayableUserLevel (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_PlayableUserLevel is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.PlayableUserLevel);
		return 1;
	}

	#endregion

	#region Get_RefundStaminaFlg 

	private static int Get_RefundStaminaFlg (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_RefundStaminaFlg is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Flags are pushed as integers, not booleans. In Lua, 0 is true in an `if`, so scripts
		// must compare with a number, for example `obj:Get_RefundStaminaFlg() == 1`, not test the
		// value directly.
		lua.PushInteger (self.RefundStaminaFlg);
		return 1;
	}

	#endregion

	#region Get_EncountRate1 

	private static int Get_EncountRate1 (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_EncountRate1 is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// The four encounter rates are exposed as four getters, not a table. They are not summed
		// or normalised here, so a script combining them does its own arithmetic.
		lua.PushInteger (self.EncountRate1);
		return 1;
	}

	#endregion

	#region Get_EncountRate2 

	private static int Get_EncountRate2 (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_EncountRate2 is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.EncountRate2);
		return 1;
	}

	#endregion

	#region Get_EncountRate3 

	private static int Get_EncountRate3 (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_EncountRate3 is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.EncountRate3);
		return 1;
	}

	#endregion

	#region Get_EncountRate4 

	private static int Get_EncountRate4 (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_EncountRate4 is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.EncountRate4);
		return 1;
	}

	#endregion

	#region Get_Bgm 

	private static int Get_Bgm (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Bgm is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Bgm is an integer field, while Background further down is a string. Scripts get
		// different Lua types from these similar-looking settings.
		lua.PushInteger (self.Bgm);
		return 1;
	}

	#endregion

	#region Get_BgmIntroFlg 

	private static int Get_BgmIntroFlg (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_BgmIntroFlg is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Same integer-flag rule as RefundStaminaFlg: a value of 0 still counts as true in a Lua
		// condition.
		lua.PushInteger (self.BgmIntroFlg);
		return 1;
	}

	#endregion

	#region Get_BossBgm 

	private static int Get_BossBgm (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_BossBgm is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.BossBgm);
		return 1;
	}

	#endregion

	#region Get_BossBgmIntroFlg 

	private static int Get_BossBgmIntroFlg (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_BossBgmIntroFlg is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// The boss intro flag is read separately from BgmIntroFlg and follows the same integer
		// convention.
		lua.PushInteger (self.BossBgmIntroFlg);
		return 1;
	}

	#endregion

	#region Get_Background 

	private static int Get_Background (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Background is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Background is a string field, so null becomes nil, while BackgroundTexture below is
		// pushed as an integer.
		if (self.Background == null) {
			lua.PushNil ();
		} else {
			lua.PushString (self.Background);
		}
		return 1;
	}

	#endregion

	#region Get_BackgroundTexture 

	private static int Get_BackgroundTexture (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_BackgroundTexture is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Integer field. It never yields nil, even when Background is nil.
		lua.PushInteger (self.BackgroundTexture);
		return 1;
	}

	#endregion

	#region Get_WorldStageGroupId 

	private static int Get_WorldStageGroupId (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_WorldStageGroupId is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.WorldStageGroupId);
		return 1;
	}

	#endregion

	#region Get_WorldSeriesId 

	private static int Get_WorldSeriesId (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_WorldSeriesId is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		lua.PushInteger (self.WorldSeriesId);
		return 1;
	}

	#endregion

	#region Get_SpecialFlg 

	private static int Get_SpecialFlg (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_SpecialFlg is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Another integer flag. Compare it numerically on the Lua side.
		lua.PushInteger (self.SpecialFlg);
		return 1;
	}

	#endregion

	#region Get_CanForceOpenTime 

	private static int Get_CanForceOpenTime (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_CanForceOpenTime is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		if (self.CanForceOpenTime == null) {
			lua.PushNil ();
		} else {
			// The time is handed over as the raw stored string, with no parsing into a date or
			// number. A null value becomes nil.
			lua.PushString (self.CanForceOpenTime);
		}
		return 1;
	}

	#endregion

	#region Get_CanForceOpenFlg 

	private static int Get_CanForceOpenFlg (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_CanForceOpenFlg is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Integer flag read on its own. Nothing ties it to whether CanForceOpenTime is nil.
		lua.PushInteger (self.CanForceOpenFlg);
		return 1;
	}

	#endregion

	#region Get_RankingStatus 

	private static int Get_RankingStatus (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_RankingStatus is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Pushed as an integer status value with no mapping to names in this binding.
		lua.PushInteger (self.RankingStatus);
		return 1;
	}

	#endregion

	#region Get_Version 

	private static int Get_Version (ILuaState lua)
	{
		if (!lua.IsTable (1)) {
			return lua.L_Error ("Get_Version is function not static.");
		}
		var self = CpLuaStackControl.ToInstance (lua, 1) as WorldStageTable.WorldStageData;
		// Last getter in the registration list, following the same integer pattern as the others.
		lua.PushInteger (self.Version);
		return 1;
	}

	#endregion

}
