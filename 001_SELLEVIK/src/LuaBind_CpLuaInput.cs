/// <summary>
/// Exposes the static input queries of CpLuaInput to Lua scripts as a library named UnityInput.
/// OpenLib registers one C# callback per query and makes the library table its own __index. Each
/// callback reads its arguments from the Lua stack, clears the stack, calls the matching CpLuaInput
/// method, pushes the result and returns how many values it pushed. Array results come back either
/// as several return values or as one array value. Touch objects are pushed as instances under
/// UnityTouch, the name LuaBind_CpLuaTouch also uses.
/// </summary>
public sealed class LuaBind_CpLuaInput : SELLEVIK.Chopin.Script.ICpLuaModule {
 public string Name
 { get { return "UnityInput"; } }
 public System.Type OriginalType
 { get { return typeof(SELLEVIK.Chopin.Script.CpLuaInput); } }

 public int OpenLib(UniLua.ILuaState lua)
 {
  UniLua.NameFuncPair[] funcSet = new[]
  {
   new UniLua.NameFuncPair("GetButton", GetButton),
   new UniLua.NameFuncPair("GetButtonDown", GetButtonDown),
   new UniLua.NameFuncPair("GetButtonUp", GetButtonUp),
   new UniLua.NameFuncPair("GetKey", GetKey),
   new UniLua.NameFuncPair("GetKeyDown", GetKeyDown),
   new UniLua.NameFuncPair("GetKeyUp", GetKeyUp),
   new UniLua.NameFuncPair("GetMouseButton", GetMouseButton),
   new UniLua.NameFuncPair("GetMouseButtonDown", GetMouseButtonDown),
   new UniLua.NameFuncPair("GetMouseButtonUp", GetMouseButtonUp),
   new UniLua.NameFuncPair("GetAxis", GetAxis),
   new UniLua.NameFuncPair("GetAnyKey", GetAnyKey),
   new UniLua.NameFuncPair("GetAnyKeyDown", GetAnyKeyDown),
   new UniLua.NameFuncPair("GetMousePosition", GetMousePosition),
   new UniLua.NameFuncPair("GetTouchCount", GetTouchCount),
   new UniLua.NameFuncPair("GetTouch", GetTouch),
   new UniLua.NameFuncPair("GetTouchAll", GetTouchAll),
  };
  // L_NewLib builds a table holding every name and function pair above and leaves that table on
  // top of the stack.
  lua.L_NewLib(funcSet);
  // Duplicating the table and storing the copy as its own __index field means that lookups through
  // it, when it serves as a metatable, fall back to these functions.
  lua.PushValue(-1);
  lua.SetField(-2, "__index");
  // The single value left on the stack, the library table, is the result.
  return 1;
 }

 #region lua_functions

 private static int GetButton(UniLua.ILuaState lua)
 {
  string buttonName = lua.ToString(1);
  // Clearing the stack after reading the argument leaves only the values pushed below, so the
  // return count of 1 names exactly the result. Every callback here follows this read, clear,
  // call, push order.
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetButton(buttonName);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetButtonDown(UniLua.ILuaState lua)
 {
  string buttonName = lua.ToString(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetButtonDown(buttonName);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetButtonUp(UniLua.ILuaState lua)
 {
  string buttonName = lua.ToString(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetButtonUp(buttonName);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetKey(UniLua.ILuaState lua)
 {
  string name = lua.ToString(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetKey(name);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetKeyDown(UniLua.ILuaState lua)
 {
  string name = lua.ToString(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetKeyDown(name);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetKeyUp(UniLua.ILuaState lua)
 {
  string name = lua.ToString(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetKeyUp(name);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetMouseButton(UniLua.ILuaState lua)
 {
  // Mouse buttons are passed as an integer index rather than a name.
  int button = lua.ToInteger(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetMouseButton(button);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetMouseButtonDown(UniLua.ILuaState lua)
 {
  int button = lua.ToInteger(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetMouseButtonDown(button);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetMouseButtonUp(UniLua.ILuaState lua)
 {
  int button = lua.ToInteger(1);
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetMouseButtonUp(button);
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetAxis(UniLua.ILuaState lua)
 {
  string axisName = lua.ToString(1);
  lua.SetTop(0);
  float ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetAxis(axisName);
  // The float axis value is widened to a Lua number.
  lua.PushNumber(ret_value);
  return 1;
 }

 private static int GetAnyKey(UniLua.ILuaState lua)
 {
  // No argument is read, so any values a script passes are simply discarded.
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetAnyKey();
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetAnyKeyDown(UniLua.ILuaState lua)
 {
  lua.SetTop(0);
  bool ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetAnyKeyDown();
  lua.PushBoolean(ret_value);
  return 1;
 }

 private static int GetMousePosition(UniLua.ILuaState lua)
 {
  lua.SetTop(0);
  float[] ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetMousePosition();
  // A null array becomes a single nil rather than zero return values.
  if (ret_value == null)
  {
   lua.PushNil();
   return 1;
  }
  int ret_count = ret_value.Length;
  // Each element is pushed as its own return value, so an array of two floats gives the script two
  // numbers, which it can receive with local x, y = ...
  for (int i = 0; i < ret_count; ++i)
  {
   SELLEVIK.Chopin.Script.CpLuaStackControl.PushValue(lua, ret_value[i]);
  }
  // The count of pushed values equals the array length.
  return ret_count;
 }

 private static int GetTouchCount(UniLua.ILuaState lua)
 {
  lua.SetTop(0);
  int ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetTouchCount();
  lua.PushInteger(ret_value);
  return 1;
 }

 private static int GetTouch(UniLua.ILuaState lua)
 {
  int index = lua.ToInteger(1);
  lua.SetTop(0);
  SELLEVIK.Chopin.Script.CpLuaTouch ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetTouch(index);
  // The touch is wrapped under the name UnityTouch, which LuaBind_CpLuaTouch uses as its module
  // Name.
  SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance(lua, "UnityTouch", ret_value);
  return 1;
 }

 private static int GetTouchAll(UniLua.ILuaState lua)
 {
  lua.SetTop(0);
  SELLEVIK.Chopin.Script.CpLuaTouch[] ret_value = SELLEVIK.Chopin.Script.CpLuaInput.GetTouchAll();
  if (ret_value == null)
  {
   lua.PushNil();
   return 1;
  }
  // Unlike GetMousePosition, the whole array goes back as one value, so the return count stays 1.
  SELLEVIK.Chopin.Script.CpLuaStackControl.PushArray(lua, ret_value);
  return 1;
 }

 #endregion // lua_functions
}
