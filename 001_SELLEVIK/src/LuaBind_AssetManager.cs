/*
 * Exposes the AssetManager component to Lua scripts as a library table named "AssetManager".
 * OpenLib registers the callable functions, makes the table its own __index, and adds nested
 * integer tables for the Bundle, SystemSpec and ErrorType enums. Each bound function reads its
 * arguments by stack position, clears the stack, calls the matching AssetManager member and pushes
 * at most one result; a null result becomes nil, and Unity objects go to Lua as light userdata.
 * GetTexture, SetTexture, GetWeaponIconAssetBundle, AddWeaponIcon, ReleaseAllWeaponCaches and
 * ReleaseWeaponBundles act on an instance, so they need colon syntax. The remaining functions call
 * static members and read argument 1 as their first parameter, so a colon call would shift every
 * argument by one.
 */
using System;
using SELLEVIK.Chopin.Script;
using UniLua;

using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------
// Asset管理クラスバインド
//--------------------------------------------------
#pragma warning disable 1591
public sealed class LuaBind_AssetManager : ICpLuaModule
{
  #region ICpLuaModule members
  public LuaBind_AssetManager()
  {
  }

  /// <summary>
  /// Module name reported to the host; New and GetComponent push their instances under this same
  /// string "AssetManager".
  /// </summary>
  public string Name
  {
    get { return "AssetManager"; }
  }

  /// <summary>
  /// The C# type that this module wraps for Lua.
  /// </summary>
  public Type OriginalType
  {
    get { return typeof(AssetManager); }
  }

  /// <summary>
  /// Leaves exactly one value, the finished library table, on the stack and reports it with the
  /// return value 1.
  /// </summary>
  public int OpenLib(ILuaState lua)
  {
    // The strings here are the names Lua scripts call, so renaming one breaks every script that
    // uses the old name; each handler is a static method of this class.
    NameFuncPair[] methods = {
      new NameFuncPair("IsSafeMode", IsSafeMode),
      new NameFuncPair("GetSystemSpec", GetSystemSpec),
      new NameFuncPair("LoadTexture", LoadTexture),
      new NameFuncPair("IsImageExists", IsImageExists),
      new NameFuncPair("OpenAssetBundle", OpenAssetBundle),
      new NameFuncPair("LoadGameObject", LoadGameObject),
      new NameFuncPair("LoadAllGameObject", LoadAllGameObject),
      new NameFuncPair("HashCheck", HashCheck),
      new NameFuncPair("HashCheckFile", HashCheckFile),
      new NameFuncPair("SavPath", SavPath),
      new NameFuncPair("UnLoad", UnLoad),
      new NameFuncPair("SetItemTexture", SetItemTexture),
      new NameFuncPair("GetItemTexture", GetItemTexture),
      new NameFuncPair("SetGeneralTexture", SetGeneralTexture),
      new NameFuncPair("GetGeneralTexture", GetGeneralTexture),
      new NameFuncPair("SetGeneralIcon", SetGeneralIcon),
      new NameFuncPair("GetGeneralIcon", GetGeneralIcon),
      new NameFuncPair("GetShopBannerTexture", GetShopBannerTexture),
      new NameFuncPair("GetGimmickIcon", GetGimmickIcon),
      new NameFuncPair("GetGimmickIconSmall", GetGimmickIconSmall),
      new NameFuncPair("GetArtifactIconTexture", GetArtifactIconTexture),
      new NameFuncPair("SetArtifactIconTexture", SetArtifactIconTexture),
      new NameFuncPair("GetArtifactGachaBgTexture", GetArtifactGachaBgTexture),
      new NameFuncPair("GetArtifactGachaTopTexture", GetArtifactGachaTopTexture),
      new NameFuncPair("GetArtifactGachaCharaTexture", GetArtifactGachaCharaTexture),
      new NameFuncPair("GetArtifactBoxTexture", GetArtifactBoxTexture),
      new NameFuncPair("GetArtifactGachaTexture", GetArtifactGachaTexture),
      new NameFuncPair("SetArtifactBoxTexture", SetArtifactBoxTexture),
      new NameFuncPair("SetArtifactGachaCharaTexture", SetArtifactGachaCharaTexture),
      new NameFuncPair("GetEventBannerTexture", GetEventBannerTexture),
      new NameFuncPair("SetEventBannerTexture", SetEventBannerTexture),
      new NameFuncPair("SetPvPBg", SetPvPBg),
      new NameFuncPair("IsWeaponTextureExist", IsWeaponTextureExist),
      new NameFuncPair("SetWeaponTexture", SetWeaponTexture),
      new NameFuncPair("SetWeaponIconTexture", SetWeaponIconTexture),
      new NameFuncPair("GetTexture", GetTexture),
      new NameFuncPair("SetTexture", SetTexture),
      new NameFuncPair("GetWeaponIconAssetBundle", GetWeaponIconAssetBundle),
      new NameFuncPair("AddWeaponIcon", AddWeaponIcon),
      new NameFuncPair("ReleaseAllWeaponCaches", ReleaseAllWeaponCaches),
      new NameFuncPair("ReleaseWeaponBundles", ReleaseWeaponBundles),

      new NameFuncPair("New" , __New),
      new NameFuncPair("GetComponent" , __GetComponent),
    };
    // Creates a new table filled with these functions and pushes it, so the library sits at index
    // -1 for the steps below.
    lua.L_NewLib(methods);

    // stack -> ライブラリ
    // stack -> ライブラリ, ライブラリ
    lua.PushValue(-1);

    // stack -> ライブラリ, ライブラリ.__index
    // stack -> ライブラリ, ライブラリ.__index, ライブラリ
    lua.SetField(-2, "__index");

    // enum
    lua.NewTable();
    // A fresh table for Bundle was pushed just above, so the library is now at -2. Each constant
    // is pushed and then stored with SetField(-2, name), which pops the integer into that nested
    // table. Lua compares against these underlying enum numbers, not names.
    lua.PushInteger((int)AssetManager.Bundle.Emotions);
    lua.SetField(-2, "Emotions");  // 表情セル
    lua.PushInteger((int)AssetManager.Bundle.GachaBg);
    lua.SetField(-2, "GachaBg");  // ガチャ背景
    lua.PushInteger((int)AssetManager.Bundle.GeneralIcons);
    lua.SetField(-2, "GeneralIcons");  // その他アイコン
    lua.PushInteger((int)AssetManager.Bundle.PvP);
    lua.SetField(-2, "PvP");  // PvP
    lua.PushInteger((int)AssetManager.Bundle.Title);
    lua.SetField(-2, "Title");  // タイトル
    lua.PushInteger((int)AssetManager.Bundle.Tutorial);
    lua.SetField(-2, "Tutorial");  // チュートリアル
    lua.PushInteger((int)AssetManager.Bundle.Underground);
    lua.SetField(-2, "Underground");  // 地下迷宮
    // Pops the finished Bundle table into the library, which is back at -2 here; GetTexture and
    // SetTexture expect one of these integers as their second argument.
    lua.SetField(-2, "Bundle");

    // Same push-then-SetField pattern; GetSystemSpec returns one of these three integers.
    lua.NewTable();
    lua.PushInteger((int)AssetManager.SystemSpec.Low);
    lua.SetField(-2, "Low");
    lua.PushInteger((int)AssetManager.SystemSpec.Medium);
    lua.SetField(-2, "Medium");
    lua.PushInteger((int)AssetManager.SystemSpec.High);
    lua.SetField(-2, "High");
    lua.SetField(-2, "SystemSpec");

    // Error codes returned as integers by HashCheck and HashCheckFile, so scripts compare them
    // against this table, e.g. result == AssetManager.ErrorType.HASH_FAIL.
    lua.NewTable();
    lua.PushInteger((int)AssetManager.ErrorType.NONE);
    lua.SetField(-2, "NONE");
    lua.PushInteger((int)AssetManager.ErrorType.FILE_SIZE);
    lua.SetField(-2, "FILE_SIZE");
    lua.PushInteger((int)AssetManager.ErrorType.OTHER);
    lua.SetField(-2, "OTHER");
    lua.PushInteger((int)AssetManager.ErrorType.HASH_FAIL);
    lua.SetField(-2, "HASH_FAIL");
    lua.PushInteger((int)AssetManager.ErrorType.UNZIP_FAIL);
    lua.SetField(-2, "UNZIP_FAIL");
    lua.SetField(-2, "ErrorType");

    // stack -> lua, LuaBind_xxx
    return 1;
  }
  #endregion

  /// <summary>
  /// Called with dot syntax as New(gameObject). It attaches a new AssetManager to that GameObject
  /// and returns the wrapped instance, which the instance-style functions below accept as their
  /// receiver.
  /// </summary>
  private static int __New(ILuaState lua)
  {
    // 生成
    GameObject obj = lua.ToObject(1) as GameObject;
    AssetManager instance = obj.AddComponent<AssetManager>();

    // 戻り値
    CpLuaStackControl.PushInstance(lua, "AssetManager", instance);
    return 1;
  }

  /// <summary>
  /// Unlike New, this looks up an AssetManager already attached to the GameObject instead of adding
  /// one.
  /// </summary>
  public static int __GetComponent(ILuaState lua)
  {
    GameObject obj = lua.ToObject(1) as GameObject;
    AssetManager instance = obj.GetComponent<AssetManager>();
    CpLuaStackControl.PushInstance(lua, "AssetManager", instance);
    return 1;
  }

  /// <summary>
  /// 何かしらの事情でリソースが登録されていないか？
  /// </summary>
  #region C# <=> Lua method
  private static int IsSafeMode(ILuaState lua)
  {
    // 引数チェック --------------------
    lua.SetTop(0);

    // メソッド
    bool ret = AssetManager.IsSafeMode();

    // 戻り値
    lua.PushBoolean(ret);
    // The returned count tells Lua how many pushed values form the result; here that is the single
    // boolean.
    return 1;
  }
  #endregion

  /// <summary>
  /// 現在のプラットフォーム環境
  /// </summary>
  #region C# <=> Lua method
  private static int GetSystemSpec(ILuaState lua)
  {
    // 引数チェック --------------------
    lua.SetTop(0);

    // メソッド
    AssetManager.SystemSpec ret = AssetManager.GetSystemSpec();

    // 戻り値
    lua.PushInteger ((int)ret);
    // The enum is sent as its integer value, matching the Low, Medium and High entries of the
    // SystemSpec table.
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Reads arguments 1 to 6 as a path string, two integers, a texture format number and two
  /// booleans. Omitted trailing arguments read as 0 or false, as in the standard Lua API.
  /// </summary>
  private static int LoadTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    int param1 = lua.ToInteger(2);
    int param2 = lua.ToInteger(3);
    // An integer-to-enum cast has no range check, so any number becomes a TextureFormat value; no
    // format table is registered here, so scripts pass the raw number.
    TextureFormat param3 = (UnityEngine.TextureFormat)lua.ToInteger(4);
    bool param4 = lua.ToBoolean(5);
    bool param5 = lua.ToBoolean(6);
    // The stack is cleared only after every argument has been read, so the result pushed next is
    // the only value left on it.
    lua.SetTop(0);

    // メソッド
    Texture ret = AssetManager.LoadTexture(param0, param1, param2, param3, param4, param5);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      // A light userdata carries the object reference, and scripts hold it as an opaque value to
      // hand back to functions that read with ToObject, such as UnLoad.
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int IsImageExists(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    lua.SetTop(0);

    // メソッド
    bool ret = AssetManager.IsImageExists(param0);

    // 戻り値
    lua.PushBoolean(ret);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// The bundle returned here is the kind of value that LoadGameObject and LoadAllGameObject read
  /// as their last argument.
  /// </summary>
  private static int OpenAssetBundle(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    bool param1 = lua.ToBoolean(2);
    bool param2 = lua.ToBoolean(3);
    lua.SetTop(0);

    // メソッド
    AssetBundle ret = AssetManager.OpenAssetBundle(param0, param1, param2);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Takes eight arguments: two strings, a System.Type object, four booleans and an AssetBundle.
  /// Arguments 3 and 8 use direct casts, so an object of another type throws InvalidCastException
  /// instead of becoming null.
  /// </summary>
  private static int LoadGameObject(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    string param1 = lua.ToString(2);
    System.Type param2 = (System.Type)lua.ToObject(3);
    bool param3 = lua.ToBoolean(4);
    bool param4 = lua.ToBoolean(5);
    bool param5 = lua.ToBoolean(6);
    bool param6 = lua.ToBoolean(7);
    AssetBundle param7 = (AssetBundle)lua.ToObject(8);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Object ret = AssetManager.LoadGameObject(param0, param1, param2, param3, param4, param5, param6, param7);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Takes the same arguments as LoadGameObject without the second string, so the Type moves to
  /// position 2 and the bundle to position 7.
  /// </summary>
  private static int LoadAllGameObject(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    System.Type param1 = (System.Type)lua.ToObject(2);
    bool param2 = lua.ToBoolean(3);
    bool param3 = lua.ToBoolean(4);
    bool param4 = lua.ToBoolean(5);
    bool param5 = lua.ToBoolean(6);
    AssetBundle param6 = (AssetBundle)lua.ToObject(7);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Object[] ret = AssetManager.LoadAllGameObject(param0, param1, param2, param3, param4, param5, param6);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
      return 1;
    }
    // The loaded objects reach Lua through CpLuaStackControl.PushArray rather than as light
    // userdata.
    CpLuaStackControl.PushArray(lua, ret);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Argument 1 is a Lua table of numbers, which this function turns into a byte array before
  /// calling the hash check against the string in argument 2.
  /// </summary>
  private static int HashCheck(ILuaState lua)
  {
    // 引数チェック --------------------
    byte[] param0 = null;
    object[] tmpParam0 = CpLuaStackControl.ToArray(lua, 1);
    // The byte array has one slot per element that ToArray returned, so an empty table gives an
    // empty array.
    param0 = new byte[tmpParam0.Length];
    for (int i = 0; i < tmpParam0.Length; i++) {
      // Convert.ChangeType rounds a fractional number to the nearest integer, so 3.7 becomes 4.
      // Values below 0 or above 255, such as 256, throw OverflowException.
      param0[i] = (byte)Convert.ChangeType(tmpParam0[i], typeof(byte));
    }
    string param1 = lua.ToString(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.ErrorType ret = AssetManager.HashCheck(param0, param1);

    // 戻り値
    lua.PushInteger((int)ret);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Takes two strings in the same order as HashCheck's data and string, and returns the same kind
  /// of ErrorType integer.
  /// </summary>
  private static int HashCheckFile(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    string param1 = lua.ToString(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.ErrorType ret = AssetManager.HashCheckFile(param0, param1);

    // 戻り値
    lua.PushInteger((int)ret);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int SavPath(ILuaState lua)
  {
    // 引数チェック --------------------
    lua.SetTop(0);

    // メソッド
    string ret = AssetManager.SavPath();

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushString(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Argument 1 must be a Unity object, such as a texture or bundle that an earlier call handed out
  /// as light userdata. The result 0 means the call yields nothing in Lua.
  /// </summary>
  private static int UnLoad(ILuaState lua)
  {
    // 引数チェック --------------------
    UnityEngine.Object param0 = (UnityEngine.Object)lua.ToObject(1);
    bool param1 = lua.ToBoolean(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.UnLoad(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Setters take a key and a UITexture and pass both to the static AssetManager member. They
  /// return 0, so Lua gets no value back.
  /// </summary>
  private static int SetItemTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    UITexture param1 = (UITexture)lua.ToObject(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetItemTexture(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Getters with an integer key, like this one, read argument 1 with ToInteger, so a string
  /// argument that is not numeric reads as 0.
  /// </summary>
  private static int GetItemTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetItemTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int SetGeneralTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    UITexture param1 = (UITexture)lua.ToObject(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetGeneralTexture(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// The general texture and icon functions are keyed by a string name, unlike the item and
  /// artifact functions, which use integers.
  /// </summary>
  private static int GetGeneralTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetGeneralTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int SetGeneralIcon(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    UITexture param1 = (UITexture)lua.ToObject(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetGeneralIcon(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetGeneralIcon(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetGeneralIcon(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetShopBannerTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetShopBannerTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// GetGimmickIcon takes an integer key, but GetGimmickIconSmall below takes a string.
  /// </summary>
  private static int GetGimmickIcon(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetGimmickIcon(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetGimmickIconSmall(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetGimmickIconSmall(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetArtifactIconTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetArtifactIconTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int SetArtifactIconTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    UITexture param1 = (UITexture)lua.ToObject(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetArtifactIconTexture(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetArtifactGachaBgTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetArtifactGachaBgTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetArtifactGachaTopTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetArtifactGachaTopTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetArtifactGachaCharaTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetArtifactGachaCharaTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Box textures are keyed by two integers, and SetArtifactBoxTexture expects the same two
  /// integers in the same order before its UITexture.
  /// </summary>
  private static int GetArtifactBoxTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    int param1 = lua.ToInteger(2);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetArtifactBoxTexture(param0, param1);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetArtifactGachaTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetArtifactGachaTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int SetArtifactBoxTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    int param1 = lua.ToInteger(2);
    UITexture param2 = (UITexture)lua.ToObject(3);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetArtifactBoxTexture(param0, param1, param2);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int SetArtifactGachaCharaTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    UITexture param1 = (UITexture)lua.ToObject(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetArtifactGachaCharaTexture(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetEventBannerTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    string param0 = lua.ToString(1);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = AssetManager.GetEventBannerTexture(param0);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// The argument order here is reversed from SetGeneralTexture: the UITexture comes first and the
  /// name string second.
  /// </summary>
  private static int SetEventBannerTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    UITexture param0 = (UITexture)lua.ToObject(1);
    string param1 = lua.ToString(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetEventBannerTexture(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Argument 2 is a raw integer cast to PvPInfomation.RoundType; no table for that enum is
  /// registered in this library.
  /// </summary>
  private static int SetPvPBg(ILuaState lua)
  {
    // 引数チェック --------------------
    UITexture param0 = (UITexture)lua.ToObject(1);
    PvPInfomation.RoundType param1 = (PvPInfomation.RoundType)lua.ToInteger(2);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetPvPBg(param0, param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int IsWeaponTextureExist(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    lua.SetTop(0);

    // メソッド
    bool ret = AssetManager.IsWeaponTextureExist(param0);

    // 戻り値
    lua.PushBoolean(ret);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// The third argument is a boolean passed straight through; if it is omitted it reads as false.
  /// </summary>
  private static int SetWeaponTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    UITexture param1 = (UITexture)lua.ToObject(2);
    bool param2 = lua.ToBoolean(3);
    lua.SetTop(0);

    // メソッド
    AssetManager.SetWeaponTexture(param0, param1, param2);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// Of the static setters, only this one returns a value: the boolean result from AssetManager.
  /// </summary>
  private static int SetWeaponIconTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    int param0 = lua.ToInteger(1);
    UITexture param1 = (UITexture)lua.ToObject(2);
    lua.SetTop(0);

    // メソッド
    bool ret = AssetManager.SetWeaponIconTexture(param0, param1);

    // 戻り値
    lua.PushBoolean(ret);
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  /// <summary>
  /// An instance function called as manager:GetTexture(bundle, name), with the receiver table at
  /// index 1 and the rest of the arguments after it.
  /// </summary>
  private static int GetTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      // Calling with dot syntax or on a non-table raises a Lua error with this message instead of
      // continuing.
      return lua.L_Error("GetTexture is function not static.");
    }
    // The as cast yields null when the wrapped object is not an AssetManager.
    AssetManager __obj = CpLuaStackControl.ToInstance(lua, 1) as AssetManager;
    // Argument 2 is expected to be a value from the Bundle table, such as
    // AssetManager.Bundle.GachaBg.
    AssetManager.Bundle param1 = (AssetManager.Bundle)lua.ToInteger(2);
    string param2 = lua.ToString(3);
    lua.SetTop(0);

    // メソッド
    UnityEngine.Texture ret = __obj.GetTexture(param1, param2);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int SetTexture(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("SetTexture is function not static.");
    }
    AssetManager __obj = CpLuaStackControl.ToInstance(lua, 1) as AssetManager;
    AssetManager.Bundle param1 = (AssetManager.Bundle)lua.ToInteger(2);
    // Argument order after the receiver is bundle, target UITexture, then asset name.
    UITexture param2 = (UITexture)lua.ToObject(3);
    string param3 = lua.ToString(4);
    lua.SetTop(0);

    // メソッド
    __obj.SetTexture(param1, param2, param3);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int GetWeaponIconAssetBundle(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("GetWeaponIconAssetBundle is function not static.");
    }
    AssetManager __obj = CpLuaStackControl.ToInstance(lua, 1) as AssetManager;
    int param1 = lua.ToInteger(2);
    lua.SetTop(0);

    // メソッド
    AssetBundle ret = __obj.GetWeaponIconAssetBundle(param1);

    // 戻り値
    if (ret == null) {
      lua.PushNil();
    }
    else {
      lua.PushLightUserData(ret);
    }
    return 1;
  }
  #endregion

  #region C# <=> Lua method
  private static int AddWeaponIcon(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("AddWeaponIcon is function not static.");
    }
    AssetManager __obj = CpLuaStackControl.ToInstance(lua, 1) as AssetManager;
    int param1 = lua.ToInteger(2);
    // Argument 3 must already be a Texture object, such as a light userdata returned by
    // GetItemTexture; a value of another type makes the cast throw InvalidCastException.
    UnityEngine.Texture param2 = (UnityEngine.Texture)lua.ToObject(3);
    lua.SetTop(0);

    // メソッド
    __obj.AddWeaponIcon(param1, param2);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int ReleaseAllWeaponCaches(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("ReleaseAllWeaponCaches is function not static.");
    }
    AssetManager __obj = CpLuaStackControl.ToInstance(lua, 1) as AssetManager;
    // The boolean is passed unchanged to the instance method; if it is omitted it reads as false.
    bool param1 = lua.ToBoolean(2);
    lua.SetTop(0);

    // メソッド
    __obj.ReleaseAllWeaponCaches(param1);

    // 戻り値
    return 0;
  }
  #endregion

  #region C# <=> Lua method
  private static int ReleaseWeaponBundles(ILuaState lua)
  {
    // 引数チェック --------------------
    if (!lua.IsTable(1)) {
      return lua.L_Error("ReleaseWeaponBundles is function not static.");
    }
    // Takes no arguments besides the receiver, and SetTop(0) discards anything extra.
    AssetManager __obj = CpLuaStackControl.ToInstance(lua, 1) as AssetManager;
    lua.SetTop(0);

    // メソッド
    __obj.ReleaseWeaponBundles();

    // 戻り値
    return 0;
  }
  #endregion
}
#pragma warning restore 1591
