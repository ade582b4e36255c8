/*
 * Gives Lua scripts static access to the tween calls of SELLEVIK.Chopin.CpLuaModuleGalsalorTween
 * and to its EaseType constants. OpenLib registers the functions and adds an EaseType sub-table
 * mapping each ease name to its integer value. Scripts pass those integers back as an argument,
 * where they are cast to the enum. Every tween wrapper reads its arguments by position: the
 * GameObject first, then one or two tables, two floats and the ease, with MoveTo taking an extra
 * boolean. Each wrapper clears the stack, calls the static C# method and returns no values. None
 * of the wrappers check argument types or look up a wrapped instance, so they are called with dot
 * syntax.
 */
using SELLEVIK.Chopin;
using SELLEVIK.Chopin.Script;
using System;
using UniLua;
using UnityEngine;

public sealed class LuaBind_CpLuaModuleGalsalorTween : SELLEVIK.Chopin.Script.ICpLuaModule
{
	public LuaBind_CpLuaModuleGalsalorTween() {}

	/// <summary>
	/// Module name, also the type name __New gives to PushInstance.
	/// </summary>
	public string Name
	{
		get{ return "CpLuaModuleGalsalorTween"; }
	}

	/// <summary>
	/// Reports the wrapped C# tween type to the module registry.
	/// </summary>
	public Type OriginalType
	{
		get{ return typeof(SELLEVIK.Chopin.CpLuaModuleGalsalorTween); }
	}

	/// <summary>
	/// Unlike the data bindings, these functions have no table check on argument 1, because the
	/// tween methods are static and need no instance.
	/// </summary>
	public int OpenLib(ILuaState lua)
	{
		NameFuncPair[] funcs = {
		       new NameFuncPair("LookTo", LookTo),
		       new NameFuncPair("MoveTo", MoveTo),
		       new NameFuncPair("RotateTo", RotateTo),
		       new NameFuncPair("ScaleTo", ScaleTo),
		       new NameFuncPair("ShakePosition", ShakePosition),
		       new NameFuncPair("ShakeRotation", ShakeRotation),
		       new NameFuncPair("ShakeScale", ShakeScale),
		       new NameFuncPair("PunchPosition", PunchPosition),
		       new NameFuncPair("PunchRotation", PunchRotation),
		       new NameFuncPair("PunchScale", PunchScale),
		       new NameFuncPair("Stop", Stop),
		       new NameFuncPair("New", __New),
 		};
		// Leaves the library table at the top of the stack, as the self-indexed module table,
		// before the EaseType table is built above it.
		lua.L_NewLib(funcs);
 		lua.PushValue(-1);
 		lua.SetField(-2, "__index");
		// NewTable pushes the EaseType table above the library table. Each following
		// PushInteger/SetField(-2, name) pair stores one entry into it and pops the integer, so
		// the stack depth stays constant until the final SetField.
		lua.NewTable();
		// Each entry is the enum member cast to int. EaseType.BackIn, for example, is stored under
		// "BackIn" as its integer value, and a script passing
		// CpLuaModuleGalsalorTween.EaseType.BackIn gets that same integer cast back to BackIn by
		// the wrappers.
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BackIn);
		lua.SetField(-2, "BackIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BackInOut);
		lua.SetField(-2, "BackInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BackOut);
		lua.SetField(-2, "BackOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BackOutIn);
		lua.SetField(-2, "BackOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BounceIn);
		lua.SetField(-2, "BounceIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BounceInOut);
		lua.SetField(-2, "BounceInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BounceOut);
		lua.SetField(-2, "BounceOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.BounceOutIn);
		lua.SetField(-2, "BounceOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CircIn);
		lua.SetField(-2, "CircIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CircInOut);
		lua.SetField(-2, "CircInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CircOut);
		lua.SetField(-2, "CircOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CircOutIn);
		lua.SetField(-2, "CircOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CubicIn);
		lua.SetField(-2, "CubicIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CubicInOut);
		lua.SetField(-2, "CubicInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CubicOut);
		lua.SetField(-2, "CubicOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.CubicOutIn);
		lua.SetField(-2, "CubicOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ElasticIn);
		lua.SetField(-2, "ElasticIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ElasticInOut);
		lua.SetField(-2, "ElasticInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ElasticOut);
		lua.SetField(-2, "ElasticOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ElasticOutIn);
		lua.SetField(-2, "ElasticOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ExpoIn);
		lua.SetField(-2, "ExpoIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ExpoInOut);
		lua.SetField(-2, "ExpoInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ExpoOut);
		lua.SetField(-2, "ExpoOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.ExpoOutIn);
		lua.SetField(-2, "ExpoOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.Linear);
		lua.SetField(-2, "Linear");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuadIn);
		lua.SetField(-2, "QuadIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuadInOut);
		lua.SetField(-2, "QuadInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuadOut);
		lua.SetField(-2, "QuadOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuadOutIn);
		lua.SetField(-2, "QuadOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuartIn);
		lua.SetField(-2, "QuartIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuartInOut);
		lua.SetField(-2, "QuartInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuartOut);
		lua.SetField(-2, "QuartOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuartOutIn);
		lua.SetField(-2, "QuartOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuintIn);
		lua.SetField(-2, "QuintIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuintInOut);
		lua.SetField(-2, "QuintInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuintOut);
		lua.SetField(-2, "QuintOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.QuintOutIn);
		lua.SetField(-2, "QuintOutIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.SineIn);
		lua.SetField(-2, "SineIn");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.SineInOut);
		lua.SetField(-2, "SineInOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.SineOut);
		lua.SetField(-2, "SineOut");
		lua.PushInteger((int)SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType.SineOutIn);
		lua.SetField(-2, "SineOutIn");
		// Pops the finished EaseType table into the library table under "EaseType". The library
		// table is then alone on top again, and return 1 hands it to Lua.
		lua.SetField(-2, "EaseType");
		return 1;
	}

	/// <summary>
	/// Creates a wrapped tween object on request. The registered tween functions themselves never
	/// unwrap an instance.
	/// </summary>
	public static int __New(ILuaState lua)
	{
		CpLuaStackControl.PushInstance(lua, "CpLuaModuleGalsalorTween", new SELLEVIK.Chopin.CpLuaModuleGalsalorTween());
		return 1;
	}

	/// <summary>
	/// Expects, in order: a GameObject, a table, two numbers and an ease integer. The sequence
	/// matches the five parameters of the static LookTo.
	/// </summary>
	private static int LookTo(ILuaState lua)
	{


		// The explicit cast throws InvalidCastException if argument 1 holds an object that is not
		// a GameObject. A null value passes through as null.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		// CpLuaStackControl.ToTable converts the Lua table at argument 2 into a DictionaryTable
		// for the C# side.
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		// Lua numbers come back as double and are narrowed to float here.
		float arg2 = (float)lua.ToNumber(3);
		float arg3 = (float)lua.ToNumber(4);
		// The cast from int to an enum does not validate the value. An integer that names no
		// EaseType member is passed on unchanged.
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg4 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(5);

		// All arguments are already copied into locals, so the stack is cleared before the C# call
		// and nothing is left behind for Lua.
		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.LookTo(arg0 , arg1 , arg2 , arg3 , arg4);
		// Returning 0 tells Lua the call produced no results.
		return 0;
	}

	/// <summary>
	/// Same layout as LookTo plus a sixth boolean argument forwarded as the last parameter of
	/// MoveTo.
	/// </summary>
	private static int MoveTo(ILuaState lua)
	{


		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		float arg2 = (float)lua.ToNumber(3);
		float arg3 = (float)lua.ToNumber(4);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg4 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(5);
		// ToBoolean follows Lua truth rules: nil, false or a missing sixth argument give false,
		// and any other value gives true.
		bool arg5 = lua.ToBoolean(6);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.MoveTo(arg0 , arg1 , arg2 , arg3 , arg4 , arg5);
		return 0;
	}

	/// <summary>
	/// Argument layout and conversions are identical to LookTo, only the forwarded method differs.
	/// </summary>
	private static int RotateTo(ILuaState lua)
	{


		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		float arg2 = (float)lua.ToNumber(3);
		float arg3 = (float)lua.ToNumber(4);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg4 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(5);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.RotateTo(arg0 , arg1 , arg2 , arg3 , arg4);
		return 0;
	}

	/// <summary>
	/// Same five-argument layout as RotateTo, forwarded to ScaleTo.
	/// </summary>
	private static int ScaleTo(ILuaState lua)
	{


		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		float arg2 = (float)lua.ToNumber(3);
		float arg3 = (float)lua.ToNumber(4);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg4 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(5);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.ScaleTo(arg0 , arg1 , arg2 , arg3 , arg4);
		return 0;
	}

	/// <summary>
	/// The three Shake wrappers share the five-argument layout of LookTo.
	/// </summary>
	private static int ShakePosition(ILuaState lua)
	{


		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		float arg2 = (float)lua.ToNumber(3);
		float arg3 = (float)lua.ToNumber(4);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg4 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(5);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.ShakePosition(arg0 , arg1 , arg2 , arg3 , arg4);
		return 0;
	}

	private static int ShakeRotation(ILuaState lua)
	{


		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		float arg2 = (float)lua.ToNumber(3);
		float arg3 = (float)lua.ToNumber(4);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg4 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(5);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.ShakeRotation(arg0 , arg1 , arg2 , arg3 , arg4);
		return 0;
	}

	private static int ShakeScale(ILuaState lua)
	{


		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		float arg2 = (float)lua.ToNumber(3);
		float arg3 = (float)lua.ToNumber(4);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg4 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(5);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.ShakeScale(arg0 , arg1 , arg2 , arg3 , arg4);
		return 0;
	}

	/// <summary>
	/// Punch calls take two tables, at arguments 2 and 3, so every later argument shifts one place.
	/// The numbers are read from 4 and 5, and the ease from 6.
	/// </summary>
	private static int PunchPosition(ILuaState lua)
	{




		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		// The second table is converted separately from the first, giving the C# method two
		// DictionaryTable values.
		DictionaryTable arg2 = CpLuaStackControl.ToTable(lua,3);
		float arg3 = (float)lua.ToNumber(4);
		float arg4 = (float)lua.ToNumber(5);
		// Ease sits at argument 6 here, not 5 as in the other tweens.
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg5 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(6);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.PunchPosition(arg0 , arg1 , arg2 , arg3 , arg4 , arg5);
		return 0;
	}

	/// <summary>
	/// Same six-argument layout as PunchPosition.
	/// </summary>
	private static int PunchRotation(ILuaState lua)
	{




		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		DictionaryTable arg2 = CpLuaStackControl.ToTable(lua,3);
		float arg3 = (float)lua.ToNumber(4);
		float arg4 = (float)lua.ToNumber(5);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg5 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(6);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.PunchRotation(arg0 , arg1 , arg2 , arg3 , arg4 , arg5);
		return 0;
	}

	/// <summary>
	/// Same six-argument layout as PunchPosition, forwarded to PunchScale.
	/// </summary>
	private static int PunchScale(ILuaState lua)
	{




		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);
		DictionaryTable arg1 = CpLuaStackControl.ToTable(lua,2);
		DictionaryTable arg2 = CpLuaStackControl.ToTable(lua,3);
		float arg3 = (float)lua.ToNumber(4);
		float arg4 = (float)lua.ToNumber(5);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType arg5 = (SELLEVIK.Chopin.CpLuaModuleGalsalorTween.EaseType)lua.ToInteger(6);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.PunchScale(arg0 , arg1 , arg2 , arg3 , arg4 , arg5);
		return 0;
	}

	/// <summary>
	/// Takes only the GameObject at argument 1 and forwards it to Stop, returning nothing.
	/// </summary>
	private static int Stop(ILuaState lua)
	{


		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)lua.ToObject(1);

		lua.SetTop(0);
		SELLEVIK.Chopin.CpLuaModuleGalsalorTween.Stop(arg0);
		return 0;
	}
}
