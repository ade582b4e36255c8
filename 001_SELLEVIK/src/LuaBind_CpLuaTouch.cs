/// <summary>
/// Exposes CpLuaTouch objects to Lua under the name UnityTouch, with a New constructor,
/// per-instance getters and a TouchPhase constant table. OpenLib builds the method table, makes it
/// its own __index and nests the phase names inside it. Each getter expects the instance as its
/// first argument and gets the C# CpLuaTouch back through CpLuaStackControl.ToInstance. It then
/// clears the stack and pushes the getter's result, returning position arrays as several values.
/// </summary>
public sealed class LuaBind_CpLuaTouch : SELLEVIK.Chopin.Script.ICpLuaModule {
 public string Name
 { get { return "UnityTouch"; } }
 public System.Type OriginalType
 { get { return typeof(SELLEVIK.Chopin.Script.CpLuaTouch); } }

 public int OpenLib(UniLua.ILuaState lua)
 {
  UniLua.NameFuncPair[] funcSet = new[]
  {
   new UniLua.NameFuncPair("GetDeltaPosition", GetDeltaPosition),
   new UniLua.NameFuncPair("GetDeltaTime", GetDeltaTime),
   new UniLua.NameFuncPair("GetFingerId", GetFingerId),
   new UniLua.NameFuncPair("GetPhase", GetPhase),
   new UniLua.NameFuncPair("GetPosition", GetPosition),
   new UniLua.NameFuncPair("GetTapCount", GetTapCount),
   new UniLua.NameFuncPair("New", __New),
  };
  lua.L_NewLib(funcSet);
  // The table becomes its own __index, so lookups through it, when it serves as a metatable, fall
  // back to these functions.
  lua.PushValue(-1);
  lua.SetField(-2, "__index");
  // A nested table maps phase names to integers: Began is 0, Moved 1, Stationary 2, Ended 3 and
  // Canceled 4.
  lua.NewTable();
  lua.PushInteger(0);
  lua.SetField(-2, "Began");
  lua.PushInteger(1);
  lua.SetField(-2, "Moved");
  lua.PushInteger(2);
  lua.SetField(-2, "Stationary");
  lua.PushInteger(3);
  lua.SetField(-2, "Ended");
  lua.PushInteger(4);
  lua.SetField(-2, "Canceled");
  // The phase table is on top and the library table sits below it, so this stores the phase table
  // as the library's TouchPhase field and pops it. That leaves the library table as the single
  // returned value.
  lua.SetField(-2, "TouchPhase");

  return 1;
 }

 #region constructor_functions

 /// <summary>
 /// Registered as New, it ignores any arguments and pushes a fresh CpLuaTouch wrapped as a
 /// UnityTouch instance.
 /// </summary>
 public static int __New(UniLua.ILuaState lua)
 {
  SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance(lua, "UnityTouch", new SELLEVIK.Chopin.Script.CpLuaTouch());
  return 1;
 }

 #endregion // constructor_functions

 #region lua_functions

 private static int GetDeltaPosition(UniLua.ILuaState lua)
 {
  // Getters must be called with colon syntax so the instance table sits at index 1. A call without
  // it raises a Lua error with this message, and every getter below makes the same check.
  if (lua.IsTable(1) == false)
  {
   return lua.L_Error("GetDeltaPosition is function not static.");
  }
  SELLEVIK.Chopin.Script.CpLuaTouch self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as SELLEVIK.Chopin.Script.CpLuaTouch;
  // The instance has already been read into self, so clearing the stack leaves only the returned
  // values on it.
  lua.SetTop(0);
  float[] ret_value = self.GetDeltaPosition();
  // A null array gives one nil. Otherwise each element is a separate return value, so a
  // two-element array returns two numbers.
  if (ret_value == null)
  {
   lua.PushNil();
   return 1;
  }
  int ret_count = ret_value.Length;
  for (int i = 0; i < ret_count; ++i)
  {
   SELLEVIK.Chopin.Script.CpLuaStackControl.PushValue(lua, ret_value[i]);
  }
  return ret_count;
 }

 private static int GetDeltaTime(UniLua.ILuaState lua)
 {
  if (lua.IsTable(1) == false)
  {
   return lua.L_Error("GetDeltaTime is function not static.");
  }
  SELLEVIK.Chopin.Script.CpLuaTouch self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as SELLEVIK.Chopin.Script.CpLuaTouch;
  lua.SetTop(0);
  float ret_value = self.GetDeltaTime();
  lua.PushNumber(ret_value);
  return 1;
 }

 private static int GetFingerId(UniLua.ILuaState lua)
 {
  if (lua.IsTable(1) == false)
  {
   return lua.L_Error("GetFingerId is function not static.");
  }
  SELLEVIK.Chopin.Script.CpLuaTouch self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as SELLEVIK.Chopin.Script.CpLuaTouch;
  lua.SetTop(0);
  int ret_value = self.GetFingerId();
  lua.PushInteger(ret_value);
  return 1;
 }

 private static int GetPhase(UniLua.ILuaState lua)
 {
  if (lua.IsTable(1) == false)
  {
   return lua.L_Error("GetPhase is function not static.");
  }
  SELLEVIK.Chopin.Script.CpLuaTouch self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as SELLEVIK.Chopin.Script.CpLuaTouch;
  lua.SetTop(0);
  SELLEVIK.Chopin.Script.CpLuaTouch.TouchPhase ret_value = self.GetPhase();
  // The enum is pushed as its integer value, the same form as the entries of the TouchPhase table,
  // so scripts compare the result against those entries.
  lua.PushInteger((int)ret_value);
  return 1;
 }

 private static int GetPosition(UniLua.ILuaState lua)
 {
  if (lua.IsTable(1) == false)
  {
   return lua.L_Error("GetPosition is function not static.");
  }
  SELLEVIK.Chopin.Script.CpLuaTouch self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as SELLEVIK.Chopin.Script.CpLuaTouch;
  lua.SetTop(0);
  // Null handling and the one-return-value-per-element rule match GetDeltaPosition.
  float[] ret_value = self.GetPosition();
  if (ret_value == null)
  {
   lua.PushNil();
   return 1;
  }
  int ret_count = ret_value.Length;
  for (int i = 0; i < ret_count; ++i)
  {
   SELLEVIK.Chopin.Script.CpLuaStackControl.PushValue(lua, ret_value[i]);
  }
  return ret_count;
 }

 private static int GetTapCount(UniLua.ILuaState lua)
 {
  if (lua.IsTable(1) == false)
  {
   return lua.L_Error("GetTapCount is function not static.");
  }
  SELLEVIK.Chopin.Script.CpLuaTouch self = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as SELLEVIK.Chopin.Script.CpLuaTouch;
  lua.SetTop(0);
  int ret_value = self.GetTapCount();
  lua.PushInteger(ret_value);
  return 1;
 }

 #endregion // lua_functions
}
