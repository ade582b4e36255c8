/*
 * Exposes a MonsterTable.MonsterData record to UniLua scripts as a library table with a New
 * constructor and one read-only getter per listed field, in the same pattern as the
 * MonsterChunkData binding. OpenLib registers the functions and makes the table its own __index.
 * __New wraps a fresh record via CpLuaStackControl.PushInstance. Each getter takes the wrapped
 * instance as argument 1, recovers the C# object with ToInstance and pushes a single field.
 * Strings go back as Lua strings or nil, and every other field as a Lua integer. No setter is
 * registered, so scripts can read records through this module but not change them.
 */
using UnityEngine;
using System;
using SELLEVIK.Chopin.Script;
using UniLua;
using UnityEngine.UI;
using UnityEngine.UI;

public sealed class LuaBind_MonsterData : ICpLuaModule
{
	/// <summary>
	/// Name this module reports through ICpLuaModule. __New passes the same literal to
	/// PushInstance, so the two strings have to be changed together.
	/// </summary>
	public string Name
	{
		get { return "MonsterData"; }
	}

	/// <summary>
	/// The C# type this module reads. Every getter casts ToInstance's result to this same type, so
	/// changing it means changing those casts as well.
	/// </summary>
	public System.Type	OriginalType
	{
		get { return typeof(MonsterTable.MonsterData); }
	}

	public int	OpenLib(ILuaState lua)
	{
		// Each pair maps a Lua key to a C# function. The key, not the method name, is what scripts
		// call, as New shows by mapping to __New. A new field on MonsterData stays invisible to
		// Lua until a getter and a pair for it are added here.
		NameFuncPair[] funcs = {
			new NameFuncPair("Get_MonsterId", Get_MonsterId),
			new NameFuncPair("Get_MonsterCollectionId", Get_MonsterCollectionId),
			new NameFuncPair("Get_MonsterCategoryId", Get_MonsterCategoryId),
			new NameFuncPair("Get_MonsterName", Get_MonsterName),
			new NameFuncPair("Get_MonsterDescription", Get_MonsterDescription),
			new NameFuncPair("Get_RebirthStageId", Get_RebirthStageId),
			new NameFuncPair("Get_EvolutionStep", Get_EvolutionStep),
			new NameFuncPair("Get_MaterialId", Get_MaterialId),
			new NameFuncPair("Get_DropPosition", Get_DropPosition),
			new NameFuncPair("Get_Rare", Get_Rare),
			new NameFuncPair("Get_BaseRare", Get_BaseRare),
			new NameFuncPair("Get_MaxLevel", Get_MaxLevel),
			new NameFuncPair("Get_Attribute", Get_Attribute),
			new NameFuncPair("Get_AttributeSub", Get_AttributeSub),
			new NameFuncPair("Get_Tribe", Get_Tribe),
			new NameFuncPair("Get_Gender", Get_Gender),
			new NameFuncPair("Get_MonsterActionSkillId1", Get_MonsterActionSkillId1),
			new NameFuncPair("Get_MonsterActionSkillId2", Get_MonsterActionSkillId2),
			new NameFuncPair("Get_MonsterActionSkillId3", Get_MonsterActionSkillId3),
			new NameFuncPair("Get_Hp", Get_Hp),
			new NameFuncPair("Get_HpMax", Get_HpMax),
			new NameFuncPair("Get_Attack", Get_Attack),
			new NameFuncPair("Get_AttackMax", Get_AttackMax),
			new NameFuncPair("Get_ExperienceType", Get_ExperienceType),
			new NameFuncPair("Get_Price", Get_Price),
			new NameFuncPair("Get_MonsterEvolutionUltimateId", Get_MonsterEvolutionUltimateId),
			new NameFuncPair("Get_AbilityId", Get_AbilityId),
			new NameFuncPair("Get_SoulAbilityGroupId", Get_SoulAbilityGroupId),
			new NameFuncPair("Get_SecretAbilityId1", Get_SecretAbilityId1),
			new NameFuncPair("Get_SecretAbilityRate1", Get_SecretAbilityRate1),
			new NameFuncPair("Get_SecretAbilityPrice", Get_SecretAbilityPrice),
			new NameFuncPair("Get_ExAbilityId", Get_ExAbilityId),
			new NameFuncPair("Get_RebirthAbilityId", Get_RebirthAbilityId),
			new NameFuncPair("Get_SoulPieceGroupId", Get_SoulPieceGroupId),
			new NameFuncPair("Get_SoulBerryGroupId", Get_SoulBerryGroupId),
			new NameFuncPair("Get_Size", Get_Size),
			new NameFuncPair("Get_ShadowSize", Get_ShadowSize),
			new NameFuncPair("Get_FocusPointX", Get_FocusPointX),
			new NameFuncPair("Get_FocusPointY", Get_FocusPointY),
			new NameFuncPair("Get_Version", Get_Version),
			new NameFuncPair("Get_ReleaseFlg", Get_ReleaseFlg),
			new NameFuncPair("New", __New),
		};

		// L_NewLib creates a table filled from funcs and leaves it at the top of the stack (-1).
		lua.L_NewLib(funcs);
		// Duplicates the table so the next call can consume the copy while the original stays
		// behind as the return value.
		lua.PushValue(-1);
		// SetField pops the copy and stores it in the table below it (at -2), giving table.__index
		// = table, and leaves only the table on the stack. Without this, an instance using this
		// table as its metatable could not find the Get_ functions through a colon call.
		lua.SetField(-2, "__index");

		// Returns the one table left on the stack as the module's value.
		return 1;
	}

	/// <summary>
	/// Ignores any arguments and pushes a record built by the parameterless constructor, so its
	/// fields hold whatever that constructor sets. It returns 1 for the single instance pushed.
	/// </summary>
	public static int	__New(ILuaState lua)
	{
		CpLuaStackControl.PushInstance(lua, "MonsterData", new MonsterTable.MonsterData());
		return 1;
	}

	private static int Get_MonsterId(ILuaState lua)
	{
		// For m:Get_MonsterId(), Lua passes m as argument 1 and the check passes. For
		// MonsterData.Get_MonsterId(), argument 1 is absent, IsTable(1) is false, and L_Error
		// raises a Lua error instead of returning normally.
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterId is function not static.");
		}

		// ToInstance yields the C# object held behind the Lua table, and the cast gives it the
		// record type needed to read the field.
		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// PushInteger puts the field on the stack as a Lua integer. The returned 1 tells Lua that
		// one result was pushed.
		lua.PushInteger(val.MonsterId);
		return 1;
	}

	private static int Get_MonsterCollectionId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterCollectionId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MonsterCollectionId);
		return 1;
	}

	private static int Get_MonsterCategoryId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterCategoryId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MonsterCategoryId);
		return 1;
	}

	private static int Get_MonsterName(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterName is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// A null name is pushed as nil, not as an empty string, so scripts test it with == nil.
		// Any non-null string, including an empty one, comes back as a string.
		if(val.MonsterName == null)
			{ lua.PushNil(); }
		else
			{ lua.PushString(val.MonsterName); }
		return 1;
	}

	private static int Get_MonsterDescription(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterDescription is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// Same null-to-nil rule as Get_MonsterName.
		if(val.MonsterDescription == null)
			{ lua.PushNil(); }
		else
			{ lua.PushString(val.MonsterDescription); }
		return 1;
	}

	private static int Get_RebirthStageId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_RebirthStageId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.RebirthStageId);
		return 1;
	}

	private static int Get_EvolutionStep(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_EvolutionStep is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.EvolutionStep);
		return 1;
	}

	private static int Get_MaterialId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MaterialId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MaterialId);
		return 1;
	}

	private static int Get_DropPosition(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_DropPosition is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.DropPosition);
		return 1;
	}

	private static int Get_Rare(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Rare is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// Rare and BaseRare are separate fields with separate getters, and neither is derived from
		// the other here.
		lua.PushInteger(val.Rare);
		return 1;
	}

	private static int Get_BaseRare(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_BaseRare is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.BaseRare);
		return 1;
	}

	private static int Get_MaxLevel(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MaxLevel is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MaxLevel);
		return 1;
	}

	private static int Get_Attribute(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Attribute is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.Attribute);
		return 1;
	}

	private static int Get_AttributeSub(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_AttributeSub is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.AttributeSub);
		return 1;
	}

	private static int Get_Tribe(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Tribe is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.Tribe);
		return 1;
	}

	private static int Get_Gender(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Gender is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.Gender);
		return 1;
	}

	private static int Get_MonsterActionSkillId1(ILuaState lua)
	{
		// The three numbered skill ids each have their own getter. There is no indexed accessor,
		// so scripts call Get_MonsterActionSkillId1 to 3 by name.
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterActionSkillId1 is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MonsterActionSkillId1);
		return 1;
	}

	private static int Get_MonsterActionSkillId2(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterActionSkillId2 is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MonsterActionSkillId2);
		return 1;
	}

	private static int Get_MonsterActionSkillId3(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterActionSkillId3 is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MonsterActionSkillId3);
		return 1;
	}

	private static int Get_Hp(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Hp is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// Returns the Hp field unchanged. Nothing here compares or clamps it against HpMax.
		lua.PushInteger(val.Hp);
		return 1;
	}

	private static int Get_HpMax(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_HpMax is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.HpMax);
		return 1;
	}

	private static int Get_Attack(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Attack is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.Attack);
		return 1;
	}

	private static int Get_AttackMax(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_AttackMax is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.AttackMax);
		return 1;
	}

	private static int Get_ExperienceType(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_ExperienceType is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.ExperienceType);
		return 1;
	}

	private static int Get_Price(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Price is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.Price);
		return 1;
	}

	private static int Get_MonsterEvolutionUltimateId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterEvolutionUltimateId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.MonsterEvolutionUltimateId);
		return 1;
	}

	private static int Get_AbilityId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_AbilityId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.AbilityId);
		return 1;
	}

	private static int Get_SoulAbilityGroupId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_SoulAbilityGroupId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.SoulAbilityGroupId);
		return 1;
	}

	private static int Get_SecretAbilityId1(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_SecretAbilityId1 is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.SecretAbilityId1);
		return 1;
	}

	private static int Get_SecretAbilityRate1(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_SecretAbilityRate1 is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// Only the first secret ability id and rate have getters in this module.
		lua.PushInteger(val.SecretAbilityRate1);
		return 1;
	}

	private static int Get_SecretAbilityPrice(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_SecretAbilityPrice is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.SecretAbilityPrice);
		return 1;
	}

	private static int Get_ExAbilityId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_ExAbilityId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// Pushes the bare id. Any lookup of the ability it refers to happens outside this module.
		lua.PushInteger(val.ExAbilityId);
		return 1;
	}

	private static int Get_RebirthAbilityId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_RebirthAbilityId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.RebirthAbilityId);
		return 1;
	}

	private static int Get_SoulPieceGroupId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_SoulPieceGroupId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.SoulPieceGroupId);
		return 1;
	}

	private static int Get_SoulBerryGroupId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_SoulBerryGroupId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.SoulBerryGroupId);
		return 1;
	}

	private static int Get_Size(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Size is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// Because PushInteger is used, Size, ShadowSize and the focus point coordinates reach Lua
		// as integers, not floats.
		lua.PushInteger(val.Size);
		return 1;
	}

	private static int Get_ShadowSize(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_ShadowSize is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.ShadowSize);
		return 1;
	}

	private static int Get_FocusPointX(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_FocusPointX is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.FocusPointX);
		return 1;
	}

	private static int Get_FocusPointY(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_FocusPointY is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		lua.PushInteger(val.FocusPointY);
		return 1;
	}

	private static int Get_Version(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Version is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// MonsterChunkData registers its own Get_Version in its own table, so the two functions
		// never clash.
		lua.PushInteger(val.Version);
		return 1;
	}

	private static int Get_ReleaseFlg(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_ReleaseFlg is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterTable.MonsterData;
		// ReleaseFlg is pushed as a number, not a boolean. In Lua 0 is truthy, so if
		// m:Get_ReleaseFlg() then holds for 0 as well, and scripts have to compare the value with
		// a number instead.
		lua.PushInteger(val.ReleaseFlg);
		return 1;
	}

}
