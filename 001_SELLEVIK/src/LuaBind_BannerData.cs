/*
 * Exposes BannerTable.BannerData to Lua as a "BannerData" library whose table is also its own
 * __index. New creates a default BannerData. Each Get_ accessor checks that argument 1 is a table,
 * unwraps the instance and pushes one field as an integer or a string.
 */
using System;
using SELLEVIK.Chopin.Script;
using UniLua;

//--------------------------------------------------
// バナー定義バインドクラス
//--------------------------------------------------

#pragma warning disable 1591
public sealed class LuaBind_BannerData : ICpLuaModule
{

  #region ICpLuaModule members
  public LuaBind_BannerData()
  {
  }
  public string Name
  {
    get { return "BannerData"; }
  }
  public Type OriginalType
  {
    // The C# type wrapped by this module; instances are unwrapped back to this type with an as
    // cast.
    get { return typeof(BannerTable.BannerData); }
  }

  public int OpenLib(ILuaState lua)
  {
    // Only getters are registered, so Lua can read these fields through this module but has no
    // function here to assign them.
    NameFuncPair[] methods = {

      new NameFuncPair("Get_BannerId", Get_BannerId),
      new NameFuncPair("Get_Type", Get_Type),
      new NameFuncPair("Get_ManageId", Get_ManageId),
      new NameFuncPair("Get_DlPath", Get_DlPath),
      new NameFuncPair("Get_Version", Get_Version),

      new NameFuncPair("New" , __New),
    };
    // The library table becomes the metatable-style lookup for instances by pointing its own
    // __index field at itself.
    lua.L_NewLib(methods);

    // stack -> ライブラリ
    // stack -> ライブラリ, ライブラリ
    lua.PushValue(-1);

    // stack -> ライブラリ, ライブラリ.__index
    // stack -> ライブラリ, ライブラリ.__index, ライブラリ
    lua.SetField(-2, "__index");

    // stack -> lua, LuaBind_xxx
    return 1;
  }
  #endregion

  #region C# <=> Lua static method
  /// <summary>
  /// Takes no arguments and pushes a default-constructed BannerData under the name "BannerData",
  /// the same name this module reports.
  /// </summary>
  public static int __New(ILuaState lua)
  {
    // 戻り値
    CpLuaStackControl.PushInstance(lua, "BannerData", new BannerTable.BannerData());
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int Get_BannerId(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      // Calling with dot syntax or on a non-table raises a Lua error carrying this message instead
      // of reading a field.
      return lua.L_Error("Get_BannerId is function not static.");
    }
    BannerTable.BannerData __obj = CpLuaStackControl.ToInstance(lua, 1) as BannerTable.BannerData;

    // 戻り値
    lua.PushInteger(__obj.BannerId);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int Get_Type(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("Get_Type is function not static.");
    }
    BannerTable.BannerData __obj = CpLuaStackControl.ToInstance(lua, 1) as BannerTable.BannerData;

    // 戻り値
    lua.PushInteger(__obj.Type);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int Get_ManageId(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("Get_ManageId is function not static.");
    }
    BannerTable.BannerData __obj = CpLuaStackControl.ToInstance(lua, 1) as BannerTable.BannerData;

    // 戻り値
    lua.PushInteger(__obj.ManageId);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int Get_DlPath(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("Get_DlPath is function not static.");
    }
    BannerTable.BannerData __obj = CpLuaStackControl.ToInstance(lua, 1) as BannerTable.BannerData;

    // 戻り値
    if (__obj.DlPath == null) {
      lua.PushNil();
    }
    else {
      lua.PushString(__obj.DlPath);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int Get_Version(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("Get_Version is function not static.");
    }
    BannerTable.BannerData __obj = CpLuaStackControl.ToInstance(lua, 1) as BannerTable.BannerData;

    // 戻り値
    lua.PushInteger(__obj.Version);
    return 1;
  }
  #endregion

}
#pragma warning restore 1591
