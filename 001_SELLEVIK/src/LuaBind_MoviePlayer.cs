/*
 * Binds the MoviePlayer component to Lua as module MoviePlayer. New attaches a fresh component to
 * a GameObject and GetComponent fetches an existing one, and both push it as a wrapped instance.
 * The other three entries call static members of MoviePlayer, so they take no instance. Those
 * entries clear the Lua stack before the call and either return the folder string or nothing.
 */
using System;
using UniLua;
using UnityEngine;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_MoviePlayer : ICpLuaModule
{
    public string Name
    {
        get { return "MoviePlayer"; }
    }
    public Type OriginalType
    {
        get { return typeof(MoviePlayer); }
    }
    public int OpenLib(ILuaState lua)
    {
        var reg = new NameFuncPair[]
        {
			new NameFuncPair("GetMovieFolder", GetMovieFolder),
			new NameFuncPair("ClearVideoCache", ClearVideoCache),
			new NameFuncPair("PlayMovieLua", PlayMovieLua),
			new NameFuncPair("New", __New),
			new NameFuncPair("GetComponent", __GetComponent),
        };

        lua.L_NewLib(reg);

        lua.PushValue(-1);
        lua.SetField(-2, "__index");

        return 1;
    }
    
    /// <summary>
    /// The GameObject arrives in slot 1 as a raw object, not a wrapped table. Each call attaches
    /// another MoviePlayer to it.
    /// </summary>
    private static int __New(ILuaState lua) 
    {
        // 有AddComponent的应该都是GameObject
        GameObject go = lua.ToObject(1) as GameObject;
        // 先new一个对象。
        MoviePlayer mp = go.AddComponent<MoviePlayer>();
        CpLuaStackControl.PushInstance(lua, "MoviePlayer", mp);
        return 1;
    }
    /// <summary>
    /// Unity's GetComponent returns null when no MoviePlayer is attached, and that null is what
    /// reaches PushInstance.
    /// </summary>
    public static int __GetComponent(ILuaState lua)
    {
        GameObject go = lua.ToObject(1) as GameObject;

        MoviePlayer mp = go.GetComponent<MoviePlayer>();
        CpLuaStackControl.PushInstance(lua, "MoviePlayer", mp);
        return 1;
    }
    private static int GetMovieFolder(ILuaState lua)
    {
        // Any arguments are discarded, so the single value returned is the one pushed below.
        lua.SetTop(0);

        string ret =  MoviePlayer.GetMovieFolder();

        if (ret == null) {
            lua.PushNil();
        } else {
            lua.PushString(ret);
        }
        return 1;
    }
    private static int ClearVideoCache(ILuaState lua)
    {
        lua.SetTop(0);
        MoviePlayer.ClearVideoCache();
        return 0;
    }
    private static int PlayMovieLua(ILuaState lua)
    {
        // All seven arguments are read by position before SetTop(0) clears them. Moving the clear
        // earlier would leave these slots empty.
        string path = lua.ToString(1);
        string filePath = lua.ToString(2);
        // Slot 3 must hold a CpLuaSandbox, because the hard cast throws for any other non-null
        // object.
        CpLuaSandbox table = (CpLuaSandbox)lua.ToObject(3);
        string successFunctionName = lua.ToString(4);
        string errorFunctionName = lua.ToString(5);
        string cancelFunctionName = lua.ToString(6);
        // A missing or non-numeric seventh argument converts to 0.
        int canRetryFlg = lua.ToInteger(7);
        lua.SetTop(0);

      MoviePlayer.PlayMovieLua(path, filePath, table, successFunctionName, errorFunctionName, cancelFunctionName, canRetryFlg);
        return 0;
    }
    
    

	
}
