/// <summary>
/// Exposes CpLuaVector2 to Lua as a library named Vector2. OpenLib builds a table of static
/// handlers. Each handler reads its arguments from the Lua stack, calls the matching CpLuaVector2
/// member and pushes one result back, or none for the setters. Vector values cross the boundary
/// through CpLuaStackControl.ToInstance and through PushInstance tagged "Vector2", while plain
/// numbers go through ToNumber and PushNumber as floats. Most handlers read every argument first
/// and only then clear the stack with SetTop(0), so the result becomes the only stack entry.
/// Handlers named like instance members need a table in slot 1, which colon-call syntax supplies,
/// and raise a Lua error otherwise.
/// </summary>
public sealed class LuaBind_CpLuaVector2 : SELLEVIK.Chopin.Script.ICpLuaModule
{
    /// <summary>
    /// Module name reported to the caller; it is the same "Vector2" string that every PushInstance
    /// call in this class uses as its tag.
    /// </summary>
    public string Name
    {
        get
        {
            return "Vector2";
        }
    }

    /// <summary>
    /// Reports CpLuaVector2 as the wrapped C# type, paired with Name.
    /// </summary>
    public System.Type OriginalType
    {
        get
        {
            return typeof(SELLEVIK.Chopin.Script.CpLuaVector2);
        }
    }

    public int OpenLib(UniLua.ILuaState lua)
    {
        // Each string is the key Lua scripts call and the delegate is the handler behind it.
        // Renaming a string changes the script-facing API, while renaming the C# method does not.
        var funcs = new UniLua.NameFuncPair[]
        {
            new UniLua.NameFuncPair( "Create", Create ),
            new UniLua.NameFuncPair( "CreateFromXY", CreateFromXY ),
            new UniLua.NameFuncPair( "CreateFromVector3", CreateFromVector3 ),
            new UniLua.NameFuncPair( "one", one ),
            new UniLua.NameFuncPair( "right", right ),
            new UniLua.NameFuncPair( "up", up ),
            new UniLua.NameFuncPair( "zero", zero ),
            new UniLua.NameFuncPair( "Angle", Angle ),
            new UniLua.NameFuncPair( "ClampMagnitude", ClampMagnitude ),
            new UniLua.NameFuncPair( "Distance", Distance ),
            new UniLua.NameFuncPair( "Dot", Dot ),
            new UniLua.NameFuncPair( "Lerp", Lerp ),
            new UniLua.NameFuncPair( "Max", Max ),
            new UniLua.NameFuncPair( "Min", Min ),
            new UniLua.NameFuncPair( "MoveTowards", MoveTowards ),
            new UniLua.NameFuncPair( "Scale", Scale ),
            new UniLua.NameFuncPair( "SmoothDamp", SmoothDamp ),
            new UniLua.NameFuncPair( "Add", Add ),
            new UniLua.NameFuncPair( "Subtract", Subtract ),
            new UniLua.NameFuncPair( "Multiply", Multiply ),
            new UniLua.NameFuncPair( "Divide", Divide ),
            new UniLua.NameFuncPair( "Compare", Compare ),
            new UniLua.NameFuncPair( "GetX", GetX ),
            new UniLua.NameFuncPair( "GetY", GetY ),
            new UniLua.NameFuncPair( "SetX", SetX ),
            new UniLua.NameFuncPair( "SetY", SetY ),
            new UniLua.NameFuncPair( "GetMagnitude", GetMagnitude ),
            new UniLua.NameFuncPair( "GetSqrMagnitude", GetSqrMagnitude ),
            new UniLua.NameFuncPair( "GetNormalized", GetNormalized ),
            new UniLua.NameFuncPair( "Get_OriginalVector2", Get_OriginalVector2 ),
        };

        // L_NewLib creates a table holding every pair and leaves it on top of the stack.
        lua.L_NewLib(funcs);
        // Duplicating the table and storing the copy as its own __index field means that, when
        // this table serves as a metatable, failed lookups on an instance fall through to these
        // functions; for example, v:GetX() finds GetX here.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        // The single result is the library table, still on top of the stack.
        return 1;
    }

    /// <summary>
    /// Ignores any arguments, because SetTop(0) drops them before the instance is pushed, so
    /// Vector2.Create(1, 2) behaves like Vector2.Create().
    /// </summary>
    private static int Create(UniLua.ILuaState lua)
    {
        lua.SetTop(0);

        var arg0 = SELLEVIK.Chopin.Script.CpLuaVector2.Create();

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", arg0 );
        return 1;
    }

    /// <summary>
    /// Slots 1 and 2 hold x and y. ToNumber yields a double that is narrowed to float, so 0.1 is
    /// stored as the nearest float, not the exact double.
    /// </summary>
    private static int CreateFromXY(UniLua.ILuaState lua)
    {
        var arg0 = (float)lua.ToNumber(1);
        var arg1 = (float)lua.ToNumber(2);
        // The clear must come after the reads, because reading after SetTop(0) would find empty
        // slots.
        lua.SetTop(0);

        var arg2 = SELLEVIK.Chopin.Script.CpLuaVector2.CreateFromXY(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", arg2 );
        return 1;
    }

    private static int CreateFromVector3(UniLua.ILuaState lua)
    {
        // Slot 1 must hold a boxed UnityEngine.Vector3 object, not a Vector2 instance table. The
        // unboxing cast throws for any other type, including null.
        var arg0 = (UnityEngine.Vector3)lua.ToObject(1);
        lua.SetTop(0);

        var arg1 = SELLEVIK.Chopin.Script.CpLuaVector2.CreateFromVector3(arg0);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", arg1 );
        return 1;
    }

    /// <summary>
    /// Takes no arguments and clears the stack, so the pushed vector is the only return value. The
    /// right, up and zero handlers below follow the same shape.
    /// </summary>
    private static int one(UniLua.ILuaState lua)
    {
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.one();

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    private static int right(UniLua.ILuaState lua)
    {
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.right();

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    private static int up(UniLua.ILuaState lua)
    {
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.up();

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    private static int zero(UniLua.ILuaState lua)
    {
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.zero();

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Static handler called as Vector2.Angle(a, b) with no receiver check. Slots 1 and 2 are the
    /// two vectors, and the float result goes back as a Lua number rather than an instance.
    /// </summary>
    private static int Angle(UniLua.ILuaState lua)
    {
        // The direct cast throws when ToInstance yields a non-null object of another type, unlike
        // the as casts in the instance handlers below.
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Angle(arg0, arg1);

        lua.PushNumber(ret0);
        return 1;
    }

    /// <summary>
    /// Slot 1 is the vector and slot 2 is the limit, read as a float. The clamped result is pushed
    /// as a Vector2 instance.
    /// </summary>
    private static int ClampMagnitude(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (float)lua.ToNumber(2);
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.ClampMagnitude(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Returns a plain Lua number, computed from the two vector instances in slots 1 and 2.
    /// </summary>
    private static int Distance(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Distance(arg0, arg1);

        lua.PushNumber(ret0);
        return 1;
    }

    /// <summary>
    /// Returns the dot product result as a Lua number, not an instance.
    /// </summary>
    private static int Dot(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Dot(arg0, arg1);

        lua.PushNumber(ret0);
        return 1;
    }

    /// <summary>
    /// Argument order is from-vector, to-vector, then the factor in slot 3, passed through as a
    /// float.
    /// </summary>
    private static int Lerp(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        var arg2 = (float)lua.ToNumber(3);
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Lerp(arg0, arg1, arg2);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Pushes the CpLuaVector2.Max result for the vectors in slots 1 and 2 as a Vector2 instance.
    /// Min below mirrors this.
    /// </summary>
    private static int Max(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Max(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    private static int Min(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Min(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Slot 3 is the step length, narrowed to float before the call.
    /// </summary>
    private static int MoveTowards(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        var arg2 = (float)lua.ToNumber(3);
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.MoveTowards(arg0, arg1, arg2);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Both operands are vector instances, unlike Multiply, which takes a vector and a number.
    /// </summary>
    private static int Scale(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Scale(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Takes six arguments: three vector instances in slots 1 to 3 and three numbers in slots 4 to
    /// 6, forwarded in that order. Only the returned vector is pushed back to Lua.
    /// </summary>
    private static int SmoothDamp(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        var arg2 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 3 );
        var arg3 = (float)lua.ToNumber(4);
        var arg4 = (float)lua.ToNumber(5);
        var arg5 = (float)lua.ToNumber(6);
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.SmoothDamp(arg0, arg1, arg2, arg3, arg4, arg5);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Operands keep their slot order, which matters for Subtract below: Vector2.Subtract(a, b)
    /// passes a as the first argument.
    /// </summary>
    private static int Add(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Add(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    private static int Subtract(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Subtract(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// Slot 2 is a scalar number, not a vector instance.
    /// </summary>
    private static int Multiply(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (float)lua.ToNumber(2);
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Multiply(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// The divisor comes from slot 2 as a float and is passed to CpLuaVector2.Divide unchanged,
    /// including 0.
    /// </summary>
    private static int Divide(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (float)lua.ToNumber(2);
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Divide(arg0, arg1);

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// The comparison result reaches Lua as a boolean.
    /// </summary>
    private static int Compare(UniLua.ILuaState lua)
    {
        var arg0 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 );
        var arg1 = (SELLEVIK.Chopin.Script.CpLuaVector2)SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 2 );
        lua.SetTop(0);

        var ret0 = SELLEVIK.Chopin.Script.CpLuaVector2.Compare(arg0, arg1);

        lua.PushBoolean(ret0);
        return 1;
    }

    /// <summary>
    /// Instance handler for colon syntax. v:GetX() puts v in slot 1, while calling Vector2.GetX()
    /// without a table there raises a Lua error instead of reading the value.
    /// </summary>
    private static int GetX(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "GetX is function not static." );
        }

        // The as cast gives null when the stored instance is not a CpLuaVector2, and the call that
        // follows then throws NullReferenceException.
        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;
        lua.SetTop(0);

        var ret0 = self.GetX();

        lua.PushNumber(ret0);
        return 1;
    }

    /// <summary>
    /// Same receiver check and read path as GetX, pushing the float that GetY returns.
    /// </summary>
    private static int GetY(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "GetY is function not static." );
        }

        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;
        lua.SetTop(0);

        var ret0 = self.GetY();

        lua.PushNumber(ret0);
        return 1;
    }

    /// <summary>
    /// Reads the receiver and the new value before clearing the stack. It calls SetX on the
    /// receiver and returns 0, so the Lua call yields no values.
    /// </summary>
    private static int SetX(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "SetX is function not static." );
        }

        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;
        var arg0 = (float)lua.ToNumber(2);
        lua.SetTop(0);

        self.SetX(arg0);
        return 0;
    }

    /// <summary>
    /// Same as SetX, but forwards the number to SetY.
    /// </summary>
    private static int SetY(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "SetY is function not static." );
        }

        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;
        var arg0 = (float)lua.ToNumber(2);
        lua.SetTop(0);

        self.SetY(arg0);
        return 0;
    }

    /// <summary>
    /// Pushes GetMagnitude's float result as a Lua number.
    /// </summary>
    private static int GetMagnitude(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "GetMagnitude is function not static." );
        }

        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;
        lua.SetTop(0);

        var ret0 = self.GetMagnitude();

        lua.PushNumber(ret0);
        return 1;
    }

    /// <summary>
    /// Pushes GetSqrMagnitude's float result as a Lua number.
    /// </summary>
    private static int GetSqrMagnitude(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "GetSqrMagnitude is function not static." );
        }

        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;
        lua.SetTop(0);

        var ret0 = self.GetSqrMagnitude();

        lua.PushNumber(ret0);
        return 1;
    }

    /// <summary>
    /// Unlike the magnitude getters, this pushes its result as a Vector2 instance rather than a
    /// number.
    /// </summary>
    private static int GetNormalized(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "GetNormalized is function not static." );
        }

        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;
        lua.SetTop(0);

        var ret0 = self.GetNormalized();

        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "Vector2", ret0 );
        return 1;
    }

    /// <summary>
    /// The only handler that never clears the stack. Returning 1 still hands back only the new
    /// value, because Lua takes returned values from the top of the stack.
    /// </summary>
    private static int Get_OriginalVector2(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_OriginalVector2 is function not static." );
        }

        var self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as SELLEVIK.Chopin.Script.CpLuaVector2;

        // OriginalVector2 goes to Lua through PushLightUserData rather than being wrapped by
        // PushInstance.
        lua.PushLightUserData(self.OriginalVector2);
        return 1;
    }
}
