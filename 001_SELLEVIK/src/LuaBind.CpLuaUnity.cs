/*
 * Exposes CpLuaUnity's static members to Lua as a library named "Unity". OpenLib builds a table of
 * name/function pairs. Each function reads its arguments from the Lua stack by position, clears
 * the stack, calls the matching CpLuaUnity member, and pushes any results back. The int each
 * function returns tells Lua how many values it pushed. New is the only entry that creates a
 * CpLuaUnity instance; every other entry calls a static member.
 */
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_CpLuaUnity : ICpLuaModule
{
    public LuaBind_CpLuaUnity()
    {
    }

    public string Name
    {
        get
        {
            return "Unity";
        }
    }

    public System.Type OriginalType
    {
        get
        {
            return typeof(SELLEVIK.Chopin.Script.CpLuaUnity);
        }
    }

    public int OpenLib(UniLua.ILuaState lua)
    {
        UniLua.NameFuncPair[] lib = new UniLua.NameFuncPair[]
        {
            new UniLua.NameFuncPair("GetRunningTime", GetRunningTime),
            new UniLua.NameFuncPair("GetFrameTime", GetFrameTime),
            new UniLua.NameFuncPair("GetFrameCount", GetFrameCount),
            new UniLua.NameFuncPair("GetPhysicsFrameTime", GetPhysicsFrameTime),
            new UniLua.NameFuncPair("GameStop", GameStop),
            new UniLua.NameFuncPair("ChangeScene", ChangeScene),
            new UniLua.NameFuncPair("CleanMemory", CleanMemory),
            new UniLua.NameFuncPair("GetScreenSize", GetScreenSize),
            new UniLua.NameFuncPair("PlayerPrefs_SetString", PlayerPrefs_SetString),
            new UniLua.NameFuncPair("PlayerPrefs_SetInt", PlayerPrefs_SetInt),
            new UniLua.NameFuncPair("PlayerPrefs_SetFloat", PlayerPrefs_SetFloat),
            new UniLua.NameFuncPair("PlayerPrefs_GetString", PlayerPrefs_GetString),
            new UniLua.NameFuncPair("PlayerPrefs_GetInt", PlayerPrefs_GetInt),
            new UniLua.NameFuncPair("PlayerPrefs_GetFloat", PlayerPrefs_GetFloat),
            new UniLua.NameFuncPair("New", __New),
        };

        // L_NewLib leaves the new table on top of the stack, and the next two steps work on it
        // through relative indices.
        lua.L_NewLib(lib);
        // Pushes a second copy of the table. SetField(-2, "__index") then pops that copy and
        // stores it as table.__index = table. That leaves exactly one table on the stack, which is
        // why OpenLib returns 1.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        return 1;
    }

// [LUA DOCUMENT]
// module:CpLuaUnity
// What:カスタムLua用の共通基幹モジュール
public static int __New(UniLua.ILuaState lua)
{
    // Wraps a fresh CpLuaUnity object and pushes it under the "Unity" name. It returns 1 because
    // exactly one value was pushed.
    CpLuaStackControl.PushInstance(lua, "Unity", new SELLEVIK.Chopin.Script.CpLuaUnity());
    return 1;
}
// [LUA DOCUMENT]
// func:GetRunningTime
// what:ゲームが起動してから現在までの経過時間（timeScale非依存）
// ret1:Time      :number:経過時間（秒数）
// option:FromScript
private static int GetRunningTime(UniLua.ILuaState lua)
{
    // Any arguments a script passes are discarded, so the only value left on the stack is the
    // pushed result.
    lua.SetTop(0);
    var ret_Time = CpLuaUnity.GetRunningTime();
    lua.PushNumber(ret_Time);
    return 1;
}
// [LUA DOCUMENT]
// func:GetFrameTime
// what:ゲームの現在フレームの経過時間（timeScale非依存）
// ret1:Time:number:経過時間（秒数）
// option:FromScript
private static int GetFrameTime(UniLua.ILuaState lua)
{
    lua.SetTop(0);
    var ret_Time = CpLuaUnity.GetFrameTime();
    lua.PushNumber(ret_Time);
    return 1;
}
// [LUA DOCUMENT]
// func:GetFrameCount
// what:ゲームの起動から現在までのフレーム回数
// ret1:Count:number:フレーム回数
// option:FromScript
private static int GetFrameCount(UniLua.ILuaState lua)
{
    lua.SetTop(0);
    var ret_Count = CpLuaUnity.GetFrameCount();
    // The frame count is pushed as an integer, while the time getters push it as a number.
    lua.PushInteger(ret_Count);
    return 1;
}
// [LUA DOCUMENT]
// func:GetPhysicsFrameTime
// what:物理演算処理の1フレーム時間
// ret1:Time:number:経過時間（秒数）
// option:FromScript
private static int GetPhysicsFrameTime(UniLua.ILuaState lua)
{
    lua.SetTop(0);
    var ret_Time = CpLuaUnity.GetPhysicsFrameTime();
    lua.PushNumber(ret_Time);
    return 1;
}
// [LUA DOCUMENT]
// func:GameStop
// what:ゲームを終了させる
// option:FromScript
private static int GameStop(UniLua.ILuaState lua)
{
    lua.SetTop(0);
    CpLuaUnity.GameStop();
    return 0;
}
// [LUA DOCUMENT]
// func:ChangeScene
// what:シーンを切り替える
// arg1:SceneName:string :次のシーン名
// option:FromScript
private static int ChangeScene(UniLua.ILuaState lua)
{
    // Arguments are always read before SetTop(0). Clearing the stack first would drop them, and
    // the calls would see empty slots.
    var arg_SceneName = lua.ToString(1);
    // Reads a second argument that the header above does not list. ToBoolean yields false when it
    // is omitted or nil, so a one-argument call passes false.
    var opt = lua.ToBoolean(2);
    lua.SetTop(0);
    CpLuaUnity.ChangeScene(arg_SceneName, opt);
    return 0;
}
// [LUA DOCUMENT]
// func:CleanMemory
// what:未使用メモリの解放処理
// option:FromScript
private static int CleanMemory(UniLua.ILuaState lua)
{
    lua.SetTop(0);
    CpLuaUnity.CleanMemory();
    return 0;
}
// [LUA DOCUMENT]
// func:GetScreenSize
// what:スクリーンのサイズ取得（ピクセル単位）
// ret1:Width:number or null:画面横幅
// ret2:Height:number or null:画面縦幅
// option:FromScript
private static int GetScreenSize(UniLua.ILuaState lua)
{
    lua.SetTop(0);
    var arg = CpLuaUnity.GetScreenSize();
    // A null result becomes a single nil return. Otherwise every element is pushed in order: a
    // two-element array gives the script two values (width, height), and an empty array gives
    // zero.
    if(arg == null)
    {
        lua.PushNil();
        return 1;
    }
    var count = arg.Length;
    for(var i = 0; i < count; i++)
    {
        CpLuaStackControl.PushValue(lua, arg[i]);
    }
    return count;
}
// [LUA DOCUMENT]
// func:PlayerPrefs_SetString
// what:プレイヤー環境にデータを保存する
// arg1:Key  :string:キー
// arg2:Value:string:データ
// option:FromScript
private static int PlayerPrefs_SetString(UniLua.ILuaState lua)
{
    var arg_Key = lua.ToString(1);
    // A missing key or value reaches PlayerPrefs_SetString as whatever ToString yields for an
    // absent slot; nothing is checked here.
    var arg_Value = lua.ToString(2);
    lua.SetTop(0);
    CpLuaUnity.PlayerPrefs_SetString(arg_Key, arg_Value);
    return 0;
}
// [LUA DOCUMENT]
// func:PlayerPrefs_SetInt
// what:プレイヤー環境にデータを保存する
// arg1:Key  :string:キー
// arg2:Value:number:データ
// option:FromScript
private static int PlayerPrefs_SetInt(UniLua.ILuaState lua)
{
    var arg_Key = lua.ToString(1);
    // ToInteger converts the Lua value to an integer before it is stored.
    var arg_Value = lua.ToInteger(2);
    lua.SetTop(0);
    CpLuaUnity.PlayerPrefs_SetInt(arg_Key, arg_Value);
    return 0;
}
// [LUA DOCUMENT]
// func:PlayerPrefs_SetFloat
// what:プレイヤー環境にデータを保存する
// arg1:Key  :string:キー
// arg2:Value:number:データ
// option:FromScript
private static int PlayerPrefs_SetFloat(UniLua.ILuaState lua)
{
    var arg_Key = lua.ToString(1);
    // ToNumber returns a double that is narrowed to float here, so values needing more precision
    // than float is rounded when stored.
    var arg_Value = (float)lua.ToNumber(2);
    lua.SetTop(0);
    CpLuaUnity.PlayerPrefs_SetFloat(arg_Key, arg_Value);
    return 0;
}
// [LUA DOCUMENT]
// func:PlayerPrefs_GetString
// what:プレイヤー環境からデータを取得する
// arg1:Key     :string:キー
// arg2:Default :string:無ければこの値を返す
// ret1:Value:string    :値
// option:FromScript
private static int PlayerPrefs_GetString(UniLua.ILuaState lua)
{
    var arg_Key = lua.ToString(1);
    var arg_Default = lua.ToString(2);
    lua.SetTop(0);
    var ret_Value = CpLuaUnity.PlayerPrefs_GetString(arg_Key, arg_Default);
    // A null string is mapped to Lua nil rather than being passed to PushString.
    if(ret_Value == null)
    {
        lua.PushNil();
    }
    else
    {
        lua.PushString(ret_Value);
    }
    return 1;
}
// [LUA DOCUMENT]
// func:PlayerPrefs_GetInt
// what:プレイヤー環境からデータを取得する
// arg1:Key     :string:キー
// arg2:Default :number:無ければこの値を返す
// ret1:Value:number    :値
// option:FromScript
private static int PlayerPrefs_GetInt(UniLua.ILuaState lua)
{
    var arg_Key = lua.ToString(1);
    var arg_Default = lua.ToInteger(2);
    lua.SetTop(0);
    var ret_Value = CpLuaUnity.PlayerPrefs_GetInt(arg_Key, arg_Default);
    // No null check is needed here or in PlayerPrefs_GetFloat, because both calls return value
    // types.
    lua.PushInteger(ret_Value);
    return 1;
}
// [LUA DOCUMENT]
// func:PlayerPrefs_GetFloat
// what:プレイヤー環境からデータを取得する
// arg1:Key:string     :キー
// arg2:Default:number :無ければこの値を返す
// ret1:Value:number   :値
// option:FromScript
private static int PlayerPrefs_GetFloat(UniLua.ILuaState lua)
{
    var arg_Key = lua.ToString(1);
    // The default is narrowed to float just as in PlayerPrefs_SetFloat, so a returned default may
    // differ slightly from the number the script passed.
    var arg_Default = (float)lua.ToNumber(2);
    lua.SetTop(0);
    var ret_Value = CpLuaUnity.PlayerPrefs_GetFloat(arg_Key, arg_Default);
    lua.PushNumber(ret_Value);
    return 1;
}
}
