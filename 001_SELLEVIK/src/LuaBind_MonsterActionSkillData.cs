/// <summary>
/// Exposes the fields of a MonsterActionSkillTable.MonsterActionSkillData record to UniLua scripts
/// as a library of getter functions plus a constructor. OpenLib registers every handler in one
/// table under its Lua name and makes that table its own __index, so the same table can act as the
/// method table for instances. New pushes a fresh default-constructed record through
/// CpLuaStackControl.PushInstance under the same text that the Name property returns. Each getter
/// expects the instance in stack slot 1, as a colon call supplies it, recovers the record with
/// CpLuaStackControl.ToInstance, pushes one field and reports one result. Integer fields go out
/// through PushInteger, while the four string fields turn null into nil.
/// </summary>
public sealed class LuaBind_MonsterActionSkillData : SELLEVIK.Chopin.Script.ICpLuaModule {
  /// <summary>
  /// Returns the same literal that __New passes to PushInstance, so the module name and the
  /// instance tag read identically.
  /// </summary>
  public string Name{ get{ return "MonsterActionSkillData" ; }}
  /// <summary>
  /// The wrapped record type; every getter casts the recovered instance to this same type before
  /// reading a member.
  /// </summary>
  public System.Type OriginalType{ get{ return typeof(MonsterActionSkillTable.MonsterActionSkillData) ; } }
  
  /// <summary>
  /// Builds the library table and leaves it on the Lua stack as the single result.
  /// </summary>
  public int OpenLib (UniLua.ILuaState lua) {
    // Pairs each Lua-visible name with its handler. Every getter uses its C# method name as its
    // Lua name; only the constructor differs, exposed as New while the method is __New. A member
    // added to the record needs both a handler below and an entry here before scripts can reach
    // it.
    var l_nameFuncs = new UniLua.NameFuncPair[]{
      new UniLua.NameFuncPair( "Get_MonsterActionSkillId", Get_MonsterActionSkillId )
      , new UniLua.NameFuncPair( "Get_Name", Get_Name )
      , new UniLua.NameFuncPair( "Get_Description", Get_Description )
      , new UniLua.NameFuncPair( "Get_SkillLargeGroupId", Get_SkillLargeGroupId )
      , new UniLua.NameFuncPair( "Get_SkillGroupId", Get_SkillGroupId )
      , new UniLua.NameFuncPair( "Get_IconId", Get_IconId )
      , new UniLua.NameFuncPair( "Get_IconText", Get_IconText )
      , new UniLua.NameFuncPair( "Get_CutinType", Get_CutinType )
      , new UniLua.NameFuncPair( "Get_AnimationId", Get_AnimationId )
      , new UniLua.NameFuncPair( "Get_AnimationLevel", Get_AnimationLevel )
      , new UniLua.NameFuncPair( "Get_Type", Get_Type )
      , new UniLua.NameFuncPair( "Get_SkillAttribute", Get_SkillAttribute )
      , new UniLua.NameFuncPair( "Get_TargetType", Get_TargetType )
      , new UniLua.NameFuncPair( "Get_Width", Get_Width )
      , new UniLua.NameFuncPair( "Get_Height", Get_Height )
      , new UniLua.NameFuncPair( "Get_PuzzleParam", Get_PuzzleParam )
      , new UniLua.NameFuncPair( "Get_ChargeTurn", Get_ChargeTurn )
      , new UniLua.NameFuncPair( "Get_LimitNum", Get_LimitNum )
      , new UniLua.NameFuncPair( "Get_Num", Get_Num )
      , new UniLua.NameFuncPair( "Get_TargetAttribute", Get_TargetAttribute )
      , new UniLua.NameFuncPair( "Get_SubTargetAttribute", Get_SubTargetAttribute )
      , new UniLua.NameFuncPair( "Get_TargetTribe", Get_TargetTribe )
      , new UniLua.NameFuncPair( "Get_ResultAttribute", Get_ResultAttribute )
      , new UniLua.NameFuncPair( "Get_ResultDetail", Get_ResultDetail )
      , new UniLua.NameFuncPair( "Get_Turn", Get_Turn )
      , new UniLua.NameFuncPair( "Get_Rate", Get_Rate )
      , new UniLua.NameFuncPair( "Get_Point", Get_Point )
      , new UniLua.NameFuncPair( "Get_ChainAddPoint", Get_ChainAddPoint )
      , new UniLua.NameFuncPair( "Get_SpecialConditionType", Get_SpecialConditionType )
      , new UniLua.NameFuncPair( "Get_SpecialConditionValue", Get_SpecialConditionValue )
      , new UniLua.NameFuncPair( "Get_OptionTargetType", Get_OptionTargetType )
      , new UniLua.NameFuncPair( "Get_OptionTargetAttribute", Get_OptionTargetAttribute )
      , new UniLua.NameFuncPair( "Get_OptionTargetTribe", Get_OptionTargetTribe )
      , new UniLua.NameFuncPair( "Get_OptionResultAttribute", Get_OptionResultAttribute )
      , new UniLua.NameFuncPair( "Get_OptionTurn", Get_OptionTurn )
      , new UniLua.NameFuncPair( "Get_OptionRate", Get_OptionRate )
      , new UniLua.NameFuncPair( "Get_OptionPoint", Get_OptionPoint )
      , new UniLua.NameFuncPair( "Get_OptionChainAddPoint", Get_OptionChainAddPoint )
      , new UniLua.NameFuncPair( "Get_ArenaPoint", Get_ArenaPoint )
      , new UniLua.NameFuncPair( "Get_ArenaChainAddPoint", Get_ArenaChainAddPoint )
      , new UniLua.NameFuncPair( "Get_ArenaOptionPoint", Get_ArenaOptionPoint )
      , new UniLua.NameFuncPair( "Get_ArenaOptionChainAddPoint", Get_ArenaOptionChainAddPoint )
      , new UniLua.NameFuncPair( "Get_SearchGroup1", Get_SearchGroup1 )
      , new UniLua.NameFuncPair( "Get_SearchGroup2", Get_SearchGroup2 )
      , new UniLua.NameFuncPair( "Get_MonsterActionSkillPuzzleParamGroupId", Get_MonsterActionSkillPuzzleParamGroupId )
      , new UniLua.NameFuncPair( "Get_Version", Get_Version )
      , new UniLua.NameFuncPair( "New", __New ) 
    } ;
    
    // Creates a fresh table, stores each name/function pair in it and leaves the table on top of
    // the stack.
    lua.L_NewLib( l_nameFuncs ) ;
    // Duplicates the table reference because SetField pops the value it stores. Stack trace: after
    // L_NewLib it is [T], after this call [T, T], and after SetField it is [T] again, so exactly
    // one table remains for the return.
    lua.PushValue( -1 ) ;
    // Stores T.__index = T, so a value whose metatable is this table resolves obj:Get_Name() by
    // looking the name up in this same table.
    lua.SetField( -2, "__index" ) ;
    
    // One result: the library table left on top by the three calls above.
    return 1;
  }

  /// <summary>
  /// Public, unlike the getters, and registered under the Lua name New. It reads no arguments and
  /// builds the record with its parameterless constructor, so every field starts at whatever that
  /// constructor sets.
  /// </summary>
  public static int __New( UniLua.ILuaState lua) {
    // Wraps the new record under the string "MonsterActionSkillData", the same text the Name
    // property returns, and pushes the wrapper.
    SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance(lua, "MonsterActionSkillData", new MonsterActionSkillTable.MonsterActionSkillData());
    // Reports the one pushed instance as the call's only result.
    return 1 ;
  }
  /// <summary>
  /// Template for every getter below: check the receiver, recover the record, push one member,
  /// return 1. Lua code reaches it as obj:Get_MonsterActionSkillId(), which places obj in slot 1.
  /// </summary>
  private static int Get_MonsterActionSkillId( UniLua.ILuaState lua) {
    // A dot call without a receiver, such as MonsterActionSkillData.Get_MonsterActionSkillId(),
    // leaves slot 1 empty or non-table and lands here. The message names the function, so the
    // script author can see which call was made without an instance.
    if( !lua.IsTable(1) ) {
      // L_Error raises a Lua error with this message; the return only satisfies the int signature,
      // and execution does not continue to the lines after it.
      return lua.L_Error("Get_MonsterActionSkillId is function not static.");
    }
    // ToInstance reads the C# object attached to the table in slot 1, and the cast narrows it to
    // the record type this module wraps.
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    // Pushes the id as a Lua integer; the 1 returned next tells Lua that exactly one value was
    // pushed.
    lua.PushInteger( self.MonsterActionSkillId );
    return 1;
  }
  /// <summary>
  /// Same receiver check as Get_MonsterActionSkillId, but for a string member, which needs the null
  /// branch below.
  /// </summary>
  private static int Get_Name( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Name is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    // A null string on the C# side becomes nil here, so a script can test the result with a plain
    // if instead of comparing against a string.
    if( self.Name == null ) {
      lua.PushNil();
    } else {
      lua.PushString( self.Name );
    }
    // Each branch pushes exactly one value, so the count is 1 in both cases.
    return 1;
  }
  /// <summary>
  /// Second string getter; it follows Get_Name step for step, with Description in place of Name.
  /// </summary>
  private static int Get_Description( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Description is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    if( self.Description == null ) {
      lua.PushNil();
    } else {
      lua.PushString( self.Description );
    }
    return 1;
  }
  /// <summary>
  /// Integer getter on the Get_MonsterActionSkillId pattern. SkillLargeGroupId and the SkillGroupId
  /// below are read by separate calls, and nothing here ties one value to the other.
  /// </summary>
  private static int Get_SkillLargeGroupId( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SkillLargeGroupId is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SkillLargeGroupId );
    return 1;
  }
  private static int Get_SkillGroupId( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SkillGroupId is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SkillGroupId );
    return 1;
  }
  /// <summary>
  /// IconId is an integer, while the IconText getter that follows is a string with its own null
  /// branch; a script wanting both makes two calls.
  /// </summary>
  private static int Get_IconId( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_IconId is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.IconId );
    return 1;
  }
  /// <summary>
  /// String getter: a null IconText reaches Lua as nil, and any other value arrives as a Lua
  /// string.
  /// </summary>
  private static int Get_IconText( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_IconText is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    if( self.IconText == null ) {
      lua.PushNil();
    } else {
      lua.PushString( self.IconText );
    }
    return 1;
  }
  /// <summary>
  /// Pushes CutinType as the raw integer stored on the record; this getter does no mapping or range
  /// check on it.
  /// </summary>
  private static int Get_CutinType( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_CutinType is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.CutinType );
    return 1;
  }
  /// <summary>
  /// AnimationId and AnimationLevel come from separate getters, so a script needing both makes two
  /// calls, each repeating the receiver check.
  /// </summary>
  private static int Get_AnimationId( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_AnimationId is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.AnimationId );
    return 1;
  }
  private static int Get_AnimationLevel( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_AnimationLevel is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.AnimationLevel );
    return 1;
  }
  /// <summary>
  /// Reads the record's own Type member, not the System.Type that the OriginalType property
  /// returns; Lua sees it as Get_Type.
  /// </summary>
  private static int Get_Type( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Type is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.Type );
    return 1;
  }
  /// <summary>
  /// SkillAttribute is pushed unchanged; this getter never compares it with the TargetAttribute or
  /// ResultAttribute values below.
  /// </summary>
  private static int Get_SkillAttribute( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SkillAttribute is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SkillAttribute );
    return 1;
  }
  /// <summary>
  /// The first of the targeting getters. Its Option-prefixed counterpart, Get_OptionTargetType,
  /// reads a different member of the same record.
  /// </summary>
  private static int Get_TargetType( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_TargetType is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.TargetType );
    return 1;
  }
  /// <summary>
  /// Width and Height come back through two independent calls and nothing here combines them. A
  /// script computing an area multiplies the two results itself, so values 3 and 2 give 6.
  /// </summary>
  private static int Get_Width( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Width is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.Width );
    return 1;
  }
  private static int Get_Height( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Height is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.Height );
    return 1;
  }
  /// <summary>
  /// Last string getter; PuzzleParam reaches Lua unparsed, as the whole string or as nil.
  /// </summary>
  private static int Get_PuzzleParam( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_PuzzleParam is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    if( self.PuzzleParam == null ) {
      lua.PushNil();
    } else {
      lua.PushString( self.PuzzleParam );
    }
    return 1;
  }
  /// <summary>
  /// Pushes ChargeTurn as stored; no turn counting or comparison happens in this module.
  /// </summary>
  private static int Get_ChargeTurn( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ChargeTurn is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ChargeTurn );
    return 1;
  }
  /// <summary>
  /// LimitNum and the Num getter below are separate members, each pushed unchanged; any relation
  /// between them is left to the script.
  /// </summary>
  private static int Get_LimitNum( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_LimitNum is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.LimitNum );
    return 1;
  }
  private static int Get_Num( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Num is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.Num );
    return 1;
  }
  /// <summary>
  /// TargetAttribute and the SubTargetAttribute that follows are read independently, and a script
  /// receives two integers from two calls.
  /// </summary>
  private static int Get_TargetAttribute( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_TargetAttribute is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.TargetAttribute );
    return 1;
  }
  private static int Get_SubTargetAttribute( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SubTargetAttribute is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SubTargetAttribute );
    return 1;
  }
  /// <summary>
  /// TargetTribe has an Option-prefixed counterpart further down; each getter reads only its own
  /// member.
  /// </summary>
  private static int Get_TargetTribe( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_TargetTribe is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.TargetTribe );
    return 1;
  }
  /// <summary>
  /// ResultAttribute and ResultDetail are separate members, each exposed by its own getter on the
  /// same pattern.
  /// </summary>
  private static int Get_ResultAttribute( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ResultAttribute is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ResultAttribute );
    return 1;
  }
  private static int Get_ResultDetail( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ResultDetail is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ResultDetail );
    return 1;
  }
  /// <summary>
  /// Turn, Rate, Point and ChainAddPoint form the primary effect values. Each is pushed exactly as
  /// stored, with no scaling, so a Rate of 50 reaches Lua as 50.
  /// </summary>
  private static int Get_Turn( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Turn is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.Turn );
    return 1;
  }
  private static int Get_Rate( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Rate is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.Rate );
    return 1;
  }
  private static int Get_Point( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Point is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.Point );
    return 1;
  }
  private static int Get_ChainAddPoint( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ChainAddPoint is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ChainAddPoint );
    return 1;
  }
  /// <summary>
  /// SpecialConditionType and SpecialConditionValue are exposed as a pair of calls; this module
  /// never interprets the value according to the type.
  /// </summary>
  private static int Get_SpecialConditionType( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SpecialConditionType is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SpecialConditionType );
    return 1;
  }
  private static int Get_SpecialConditionValue( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SpecialConditionValue is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SpecialConditionValue );
    return 1;
  }
  /// <summary>
  /// The Option getters mirror the primary TargetType, TargetAttribute, TargetTribe,
  /// ResultAttribute, Turn, Rate, Point and ChainAddPoint getters one for one, each reading its own
  /// Option-prefixed member.
  /// </summary>
  private static int Get_OptionTargetType( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionTargetType is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionTargetType );
    return 1;
  }
  private static int Get_OptionTargetAttribute( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionTargetAttribute is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionTargetAttribute );
    return 1;
  }
  private static int Get_OptionTargetTribe( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionTargetTribe is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionTargetTribe );
    return 1;
  }
  private static int Get_OptionResultAttribute( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionResultAttribute is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionResultAttribute );
    return 1;
  }
  private static int Get_OptionTurn( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionTurn is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionTurn );
    return 1;
  }
  /// <summary>
  /// Like Get_Rate, this pushes the stored integer unchanged, so OptionRate and Rate can differ on
  /// the same record.
  /// </summary>
  private static int Get_OptionRate( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionRate is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionRate );
    return 1;
  }
  private static int Get_OptionPoint( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionPoint is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionPoint );
    return 1;
  }
  private static int Get_OptionChainAddPoint( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_OptionChainAddPoint is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.OptionChainAddPoint );
    return 1;
  }
  /// <summary>
  /// The Arena getters read members separate from Point, ChainAddPoint, OptionPoint and
  /// OptionChainAddPoint; a script picks which set to use.
  /// </summary>
  private static int Get_ArenaPoint( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ArenaPoint is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ArenaPoint );
    return 1;
  }
  private static int Get_ArenaChainAddPoint( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ArenaChainAddPoint is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ArenaChainAddPoint );
    return 1;
  }
  /// <summary>
  /// ArenaOptionPoint pairs with ArenaOptionChainAddPoint below, just as OptionPoint pairs with
  /// OptionChainAddPoint above.
  /// </summary>
  private static int Get_ArenaOptionPoint( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ArenaOptionPoint is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ArenaOptionPoint );
    return 1;
  }
  private static int Get_ArenaOptionChainAddPoint( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_ArenaOptionChainAddPoint is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.ArenaOptionChainAddPoint );
    return 1;
  }
  /// <summary>
  /// SearchGroup1 and SearchGroup2 are two separate integer members, each with its own getter.
  /// </summary>
  private static int Get_SearchGroup1( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SearchGroup1 is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SearchGroup1 );
    return 1;
  }
  private static int Get_SearchGroup2( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_SearchGroup2 is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.SearchGroup2 );
    return 1;
  }
  /// <summary>
  /// An integer member, distinct from the PuzzleParam string returned by Get_PuzzleParam.
  /// </summary>
  private static int Get_MonsterActionSkillPuzzleParamGroupId( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_MonsterActionSkillPuzzleParamGroupId is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    lua.PushInteger( self.MonsterActionSkillPuzzleParamGroupId );
    return 1;
  }
  /// <summary>
  /// Last getter in the registration table before New; it pushes the record's Version member as an
  /// integer.
  /// </summary>
  private static int Get_Version( UniLua.ILuaState lua) {
    if( !lua.IsTable(1) ) {
      return lua.L_Error("Get_Version is function not static.");
    }
    MonsterActionSkillTable.MonsterActionSkillData self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua , 1) as MonsterActionSkillTable.MonsterActionSkillData ;
    // Version is pushed as stored, with no comparison against any other value in this module.
    lua.PushInteger( self.Version );
    return 1;
  }
}
