/*
 * Exposes CpLuaVector3 to UniLua scripts as a library table named "Vector3". OpenLib fills that
 * table with static callbacks and makes it its own __index, so the table can also act as a
 * metatable that resolves method names to the same functions. Each callback reads its arguments
 * from stack slots 1 upward, clears the stack with SetTop(0), calls the matching CpLuaVector3
 * member and pushes at most one result. Vectors cross the boundary through
 * CpLuaStackControl.ToInstance and PushInstance, and Lua numbers are read as doubles and narrowed
 * to float. The instance-style functions, from GetX to Get_OriginalVector3, need a table in slot 1
 * and raise a Lua error otherwise.
 */
using System;
using UniLua;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Module descriptor: Name gives the library name, which is the same "Vector3" string passed to
/// every PushInstance call below, and OriginalType names the wrapped C# type.
/// </summary>
public sealed class LuaBind_CpLuaVector3 : ICpLuaModule
{
	public string Name
	{
		get
		{
			return "Vector3";
		}
	}

	public Type OriginalType
	{
		get
		{
			return typeof(CpLuaVector3);
		}
	}

	/// <summary>
	/// L_NewLib leaves the new function table on top of the stack. PushValue(-1) duplicates it, and
	/// SetField(-2, "__index") pops that copy into table.__index. Exactly one table is left, which
	/// is why the method returns 1.
	/// </summary>
	public int OpenLib(ILuaState lua)
	{
		NameFuncPair[] l = new NameFuncPair[]
		{
			new NameFuncPair("Create", Create),
			new NameFuncPair("CreateFromXYZ", CreateFromXYZ),
			new NameFuncPair("CreateFromVector2", CreateFromVector2),
			new NameFuncPair("one", one),
			new NameFuncPair("right", right),
			new NameFuncPair("up", up),
			new NameFuncPair("zero", zero),
			new NameFuncPair("Angle", Angle),
			new NameFuncPair("ClampMagnitude", ClampMagnitude),
			new NameFuncPair("Distance", Distance),
			new NameFuncPair("Dot", Dot),
			new NameFuncPair("Lerp", Lerp),
			new NameFuncPair("Max", Max),
			new NameFuncPair("Min", Min),
			new NameFuncPair("MoveTowards", MoveTowards),
			new NameFuncPair("Scale", Scale),
			new NameFuncPair("SmoothDamp", SmoothDamp),
			new NameFuncPair("Add", Add),
			new NameFuncPair("Subtract", Subtract),
			new NameFuncPair("Multiply", Multiply),
			new NameFuncPair("Divide", Divide),
			new NameFuncPair("Compare", Compare),
			new NameFuncPair("GetX", GetX),
			new NameFuncPair("GetY", GetY),
			new NameFuncPair("GetZ", GetZ),
			new NameFuncPair("SetX", SetX),
			new NameFuncPair("SetY", SetY),
			new NameFuncPair("SetZ", SetZ),
			new NameFuncPair("GetMagnitude", GetMagnitude),
			new NameFuncPair("GetSqrMagnitude", GetSqrMagnitude),
			new NameFuncPair("GetNormalized", GetNormalized),
			new NameFuncPair("Get_OriginalVector3", Get_OriginalVector3)
		};
		lua.L_NewLib(l);
		lua.PushValue(-1);
		lua.SetField(-2, "__index");
		return 1;
	}

	private static int Create(ILuaState lua)
	{
		// Create takes no arguments, so anything Lua passed is discarded. After the push, the
		// stack holds only the new instance, matching the single declared result.
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Create();
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int CreateFromXYZ(ILuaState lua)
	{
		float x = (float)lua.ToNumber(1);
		float y = (float)lua.ToNumber(2);
		float z = (float)lua.ToNumber(3);
		// The three numbers are read before the stack is cleared. Clearing first would leave slots
		// 1 to 3 empty, so the reads would no longer see the caller's values.
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.CreateFromXYZ(x, y, z);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int CreateFromVector2(ILuaState lua)
	{
		// This is an unboxing cast. It throws InvalidCastException if slot 1 holds anything but a
		// boxed Vector2, and NullReferenceException if ToObject yields null.
		UnityEngine.Vector2 xy = (UnityEngine.Vector2)lua.ToObject(1);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.CreateFromVector2(xy);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int one(ILuaState lua)
	{
		// Same pattern as Create: the arguments are ignored and one preset vector is pushed.
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.one();
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int right(ILuaState lua)
	{
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.right();
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int up(ILuaState lua)
	{
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.up();
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int zero(ILuaState lua)
	{
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.zero();
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Angle(ILuaState lua)
	{
		// The explicit cast throws InvalidCastException if slot 1 maps to a different C# type,
		// while a null from ToInstance passes through to Angle unchanged.
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		float value = CpLuaVector3.Angle(a, b);
		// Angle and, below, Distance and Dot return a plain Lua number, not a Vector3 instance.
		lua.PushNumber(value);
		return 1;
	}

	private static int ClampMagnitude(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		// The second argument is a scalar length limit, not a vector.
		float maxLength = (float)lua.ToNumber(2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.ClampMagnitude(a, maxLength);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Distance(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		float value = CpLuaVector3.Distance(a, b);
		lua.PushNumber(value);
		return 1;
	}

	private static int Dot(ILuaState lua)
	{
		CpLuaVector3 lhs = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 rhs = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		float value = CpLuaVector3.Dot(lhs, rhs);
		lua.PushNumber(value);
		return 1;
	}

	private static int Lerp(ILuaState lua)
	{
		CpLuaVector3 cur = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 tgt = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		// The third slot is the interpolation parameter handed to CpLuaVector3.Lerp as is, with no
		// range check here.
		float diff = (float)lua.ToNumber(3);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Lerp(cur, tgt, diff);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Max(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Max(a, b);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Min(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Min(a, b);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int MoveTowards(ILuaState lua)
	{
		CpLuaVector3 cur = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 tgt = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		// maxDistanceDelta is forwarded unchanged; the bound on each step is applied inside
		// CpLuaVector3.MoveTowards, not here.
		float maxDistanceDelta = (float)lua.ToNumber(3);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.MoveTowards(cur, tgt, maxDistanceDelta);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Scale(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Scale(a, b);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int SmoothDamp(ILuaState lua)
	{
		// Expects six arguments in this order: current, target and currentVelocity as vector
		// instances, then smoothTime, maxSpeed and deltaTime as numbers. All six are read before
		// SetTop(0) clears them.
		CpLuaVector3 current = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 target = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		CpLuaVector3 currentVelocity = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 3);
		float smoothTime = (float)lua.ToNumber(4);
		float maxSpeed = (float)lua.ToNumber(5);
		float deltaTime = (float)lua.ToNumber(6);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.SmoothDamp(current, target, currentVelocity, smoothTime, maxSpeed, deltaTime);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Add(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Add(a, b);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Subtract(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Subtract(a, b);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Multiply(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		// Multiply and Divide take a vector and a scalar, unlike Add and Subtract, which take two
		// vectors.
		float d = (float)lua.ToNumber(2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Multiply(a, d);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Divide(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		float d = (float)lua.ToNumber(2);
		lua.SetTop(0);
		CpLuaVector3 cpLuaVector = CpLuaVector3.Divide(a, d);
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector);
		return 1;
	}

	private static int Compare(ILuaState lua)
	{
		CpLuaVector3 a = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 1);
		CpLuaVector3 b = (CpLuaVector3)CpLuaStackControl.ToInstance(lua, 2);
		lua.SetTop(0);
		bool value = CpLuaVector3.Compare(a, b);
		// Compare is the only callback that pushes a boolean.
		lua.PushBoolean(value);
		return 1;
	}

	private static int GetX(ILuaState lua)
	{
		// Method-call syntax such as v:GetX() places v in slot 1, while a dot call with no
		// argument leaves slot 1 empty and fails this check. L_Error raises a script error, and by
		// Lua API idiom its result is what gets returned.
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetX is function not static.");
		}
		// The as operator yields null when the stored object is not a CpLuaVector3, and the GetX
		// call then throws NullReferenceException.
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		lua.SetTop(0);
		float x = cpLuaVector.GetX();
		lua.PushNumber(x);
		return 1;
	}

	private static int GetY(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetY is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		lua.SetTop(0);
		float y = cpLuaVector.GetY();
		lua.PushNumber(y);
		return 1;
	}

	private static int GetZ(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetZ is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		lua.SetTop(0);
		float z = cpLuaVector.GetZ();
		lua.PushNumber(z);
		return 1;
	}

	private static int SetX(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("SetX is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		// The new value comes from slot 2 and must be read before the stack is cleared, as in
		// every setter here.
		float x = (float)lua.ToNumber(2);
		lua.SetTop(0);
		cpLuaVector.SetX(x);
		// Setters return no Lua values; the change is made through the instance's own SetX.
		return 0;
	}

	private static int SetY(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("SetY is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		float y = (float)lua.ToNumber(2);
		lua.SetTop(0);
		cpLuaVector.SetY(y);
		return 0;
	}

	private static int SetZ(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("SetZ is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		float z = (float)lua.ToNumber(2);
		lua.SetTop(0);
		cpLuaVector.SetZ(z);
		return 0;
	}

	/// <summary>
	/// Same guard and lookup as the getters. The difference is the result: the length for
	/// GetMagnitude and the squared length for GetSqrMagnitude.
	/// </summary>
	private static int GetMagnitude(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetMagnitude is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		lua.SetTop(0);
		float magnitude = cpLuaVector.GetMagnitude();
		lua.PushNumber(magnitude);
		return 1;
	}

	private static int GetSqrMagnitude(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetSqrMagnitude is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		lua.SetTop(0);
		float sqrMagnitude = cpLuaVector.GetSqrMagnitude();
		lua.PushNumber(sqrMagnitude);
		return 1;
	}

	private static int GetNormalized(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("GetNormalized is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		lua.SetTop(0);
		// The result of GetNormalized is pushed as its own Vector3 instance rather than written
		// back into the vector in slot 1.
		CpLuaVector3 cpLuaVector2 = cpLuaVector.GetNormalized();
		CpLuaStackControl.PushInstance(lua, "Vector3", cpLuaVector2);
		return 1;
	}

	private static int Get_OriginalVector3(ILuaState lua)
	{
		if (!lua.IsTable(1))
		{
			return lua.L_Error("Get_OriginalVector3 is function not static.");
		}
		CpLuaVector3 cpLuaVector = CpLuaStackControl.ToInstance(lua, 1) as CpLuaVector3;
		// Unlike every other callback, this one does not clear the stack first. The light userdata
		// is pushed above the arguments, and because the method returns 1, Lua receives only that
		// top value.
		lua.PushLightUserData(cpLuaVector.OriginalVector3);
		return 1;
	}
}
