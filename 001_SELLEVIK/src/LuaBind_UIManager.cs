/*
 * Exposes UIManager to Lua scripts as a library table. OpenLib registers one C# function per name,
 * makes the table its own __index, and adds two nested tables of integer constants copied from
 * UIManager's enums. Most wrappers call static UIManager members: each reads its arguments by
 * stack position, clears the stack, calls through, and pushes at most one result, with null mapped
 * to nil and objects pushed as light userdata. FindActiveWebView, CheckOverlayDepth and the Get_
 * accessors instead act on an instance, which must be argument 1, as colon call syntax supplies.
 * New and GetComponent produce such instances from a GameObject.
 */
using System;
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;
public sealed class LuaBind_UIManager : ICpLuaModule
{
    public LuaBind_UIManager() { }
    /// <summary>
    /// Fixed to "UIManager", the same string that New and GetComponent pass to
    /// CpLuaStackControl.PushInstance, so the two should stay in step.
    /// </summary>
    public string Name
    {
        get{ return "UIManager";}
    }
    /// <summary>
    /// Reports global::UIManager as the wrapped type; the global:: prefix keeps the reference on
    /// the top-level UIManager even if a namespace in scope declares a type of the same name.
    /// </summary>
    public Type OriginalType
    {
        get{ return typeof(global::UIManager);}
    }
    /// <summary>
    /// Builds the library table and leaves it as the single return value. The stack goes from lib,
    /// to lib plus a copy, back to lib, then to lib plus each constant table until that table is
    /// stored in lib.
    /// </summary>
    public int OpenLib(ILuaState lua)
    {
        // Each pair maps a Lua-visible name to a wrapper below; only New and GetComponent differ
        // from the method names, mapping to __New and __GetComponent. A wrapper not listed here
        // cannot be reached from Lua.
        var reg = new NameFuncPair[]
        {
            new NameFuncPair("CurrentScreen", CurrentScreen),
            new NameFuncPair("NextScreen", NextScreen),
            new NameFuncPair("PreviousScreen", PreviousScreen),
            new NameFuncPair("IsPreloading", IsPreloading),
            new NameFuncPair("ChangeScreenLua", ChangeScreenLua),
            new NameFuncPair("ShowCommonWindowLua", ShowCommonWindowLua),
            new NameFuncPair("GetWindow", GetWindow),
            new NameFuncPair("GetWindowLike", GetWindowLike),
            new NameFuncPair("GetActiveWebViewWindow", GetActiveWebViewWindow),
            new NameFuncPair("UnloadCachedWindow", UnloadCachedWindow),
            new NameFuncPair("UnloadAllCachedWindows", UnloadAllCachedWindows),
            new NameFuncPair("UnloadInactiveMeshesOnScreenChange", UnloadInactiveMeshesOnScreenChange),
            new NameFuncPair("UnloadMonsterImagesOnScreenChange", UnloadMonsterImagesOnScreenChange),
            new NameFuncPair("PreloadWindowAtScreenChange", PreloadWindowAtScreenChange),
            new NameFuncPair("ShowModalLua", ShowModalLua),
            new NameFuncPair("ShowOverlayLua", ShowOverlayLua),
            new NameFuncPair("CloseOverlay", CloseOverlay),
            new NameFuncPair("IsActiveOverlay", IsActiveOverlay),
            new NameFuncPair("LoadCommonWidgetLua", LoadCommonWidgetLua),
            new NameFuncPair("GetTopModal", GetTopModal),
            new NameFuncPair("GetModalCount", GetModalCount),
            new NameFuncPair("IsInTransition", IsInTransition),
            new NameFuncPair("ToggleScreenBlur", ToggleScreenBlur),
            new NameFuncPair("LocalizeKey", LocalizeKey),
            new NameFuncPair("LocalizeTitleKey", LocalizeTitleKey),
            new NameFuncPair("LocalizeFont", LocalizeFont),
            new NameFuncPair("RefreshLocalization", RefreshLocalization),
            new NameFuncPair("HideAllModals", HideAllModals),
            new NameFuncPair("AddGlobalAnnouncement", AddGlobalAnnouncement),
            new NameFuncPair("GetRenderQueueUnderPanel", GetRenderQueueUnderPanel),
            new NameFuncPair("GetRenderQueueOnPanel", GetRenderQueueOnPanel),
            new NameFuncPair("FindActiveWebView", FindActiveWebView),
            new NameFuncPair("CheckOverlayDepth", CheckOverlayDepth),
            new NameFuncPair("Get_MainCanvas", Get_MainCanvas),
            new NameFuncPair("Get_Root", Get_Root),
            new NameFuncPair("Get_LuaScriptEngine", Get_LuaScriptEngine),
            new NameFuncPair("Get_Modals", Get_Modals),
            new NameFuncPair("Get_Windows", Get_Windows),
            new NameFuncPair("Get_Screens", Get_Screens),
            new NameFuncPair("Get_Transitions", Get_Transitions),
            new NameFuncPair("Get_Backgrounds", Get_Backgrounds),
            new NameFuncPair("Get_TransitionManager", Get_TransitionManager),
            new NameFuncPair("New", __New),
            new NameFuncPair("GetComponent", __GetComponent),
        };
        // Creates a table holding every function from reg and pushes it, so it sits at index -1.
        lua.L_NewLib(reg);
        // Duplicates the table and stores the copy as its own __index field, which pops the copy;
        // a table used as the metatable of an instance then resolves missing keys, such as method
        // names, through these functions.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        // CACHE_SATE
        lua.NewTable();
        // Each PushInteger and SetField(-2) pair writes one entry into the new table at -2 and
        // pops the integer. The values are read from the enum at registration, so scripts see
        // whatever integers the C# enum currently assigns.
        lua.PushInteger((int)global::UIManager.CACHE_STATE.NONE);
        lua.SetField(-2, "NONE");
        lua.PushInteger((int)global::UIManager.CACHE_STATE.RESOURCE_LOAD);
        lua.SetField(-2, "RESOURCE_LOAD");
        lua.PushInteger((int)global::UIManager.CACHE_STATE.INSTANTIATE);
        lua.SetField(-2, "INSTANTIATE");
        // Stores the constant table in the library table under the key "CACHE_SATE" and pops it,
        // leaving only the library table; scripts must use this exact key.
        lua.SetField(-2, "CACHE_SATE");
        // AutoBlur
        lua.NewTable();
        lua.PushInteger((int)global::UIManager.AUTO_BLUR_STATE.NONE);
        lua.SetField(-2, "NONE");
        lua.PushInteger((int)global::UIManager.AUTO_BLUR_STATE.SCREEN_ONLY);
        lua.SetField(-2, "SCREEN_ONLY");
        lua.PushInteger((int)global::UIManager.AUTO_BLUR_STATE.ALL_WINDOWS);
        lua.SetField(-2, "ALL_WINDOWS");
        // Same pattern as the block above: attaches the AUTO_BLUR_STATE constants as lib.AutoBlur
        // and returns the stack to just the library table.
        lua.SetField(-2, "AutoBlur");
        // One result: the library table, the only value left on the stack.
        return 1;
    }
    /// <summary>
    /// Adds a new UIManager component to the GameObject given as argument 1 and pushes it wrapped
    /// as a "UIManager" instance. For an argument that is not a GameObject the as cast yields null,
    /// and the AddComponent call then throws a NullReferenceException.
    /// </summary>
    static int __New(ILuaState lua)
    {
        GameObject owner = lua.ToObject( 1 ) as GameObject;
        global::UIManager obj = owner.AddComponent<global::UIManager>();
        CpLuaStackControl.PushInstance(lua, "UIManager", obj);
        return 1;
    }
    /// <summary>
    /// Like New, but looks up an existing UIManager component instead of adding one. When none is
    /// attached, Unity's GetComponent returns null, and that null is passed on to PushInstance.
    /// </summary>
    public static int __GetComponent(ILuaState lua)
    {
        GameObject owner = lua.ToObject( 1 ) as GameObject;
        global::UIManager obj = owner.GetComponent<global::UIManager>();
        CpLuaStackControl.PushInstance(lua, "UIManager", obj);
        return 1;
    }
    static int CurrentScreen(ILuaState lua)
    {
        // Static wrappers without parameters clear the stack first, so the value pushed below is
        // the only one present when the single result is returned.
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.CurrentScreen();
        // Null becomes nil; any other UIBase is pushed as light userdata, an opaque reference that
        // scripts can pass back to wrappers that read arguments with ToObject.
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int NextScreen(ILuaState lua)
    {
        lua.SetTop( 0 );
        string ret = global::UIManager.NextScreen();
        // A null screen name becomes nil rather than an empty string, so scripts can test the
        // result against nil.
        if( ret == null)
            lua.PushNil();
        else
            lua.PushString( ret );
        return 1;
    }
    static int PreviousScreen(ILuaState lua)
    {
        lua.SetTop( 0 );
        string ret = global::UIManager.PreviousScreen();
        if( ret == null)
            lua.PushNil();
        else
            lua.PushString( ret );
        return 1;
    }
    static int IsPreloading(ILuaState lua)
    {
        lua.SetTop( 0 );
        bool ret = global::UIManager.IsPreloading();
        lua.PushBoolean( ret );
        return 1;
    }
    static int ChangeScreenLua(ILuaState lua)
    {
        // Arguments are read by position before SetTop(0), because clearing the stack first would
        // discard them. For example, ChangeScreenLua("Home", {...}, "OnDone") yields screenName
        // "Home", the table converted by ToTable, and callback "OnDone".
        string screenName = lua.ToString( 1 );
        DictionaryTable param = CpLuaStackControl.ToTable(lua, 2);
        string callback = lua.ToString( 3 );
        lua.SetTop( 0 );
        global::UIManager.ChangeScreenLua( screenName, param, callback );
        // Returning 0 makes the Lua call yield no values.
        return 0;
    }
    static int ShowCommonWindowLua(ILuaState lua)
    {
        string windowName = lua.ToString( 1 );
        // The parameter table at index 2 is turned into a DictionaryTable by
        // CpLuaStackControl.ToTable while it is still on the stack.
        DictionaryTable param = CpLuaStackControl.ToTable(lua, 2);
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.ShowCommonWindowLua( windowName, param );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int GetWindow(ILuaState lua)
    {
        string windowName = lua.ToString( 1 );
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.GetWindow( windowName );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int GetWindowLike(ILuaState lua)
    {
        string windowName = lua.ToString( 1 );
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.GetWindowLike( windowName );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int GetActiveWebViewWindow(ILuaState lua)
    {
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.GetActiveWebViewWindow();
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int UnloadCachedWindow(ILuaState lua)
    {
        string windowName = lua.ToString( 1 );
        lua.SetTop( 0 );
        global::UIManager.UnloadCachedWindow( windowName );
        return 0;
    }
    static int UnloadAllCachedWindows(ILuaState lua)
    {
        lua.SetTop( 0 );
        global::UIManager.UnloadAllCachedWindows();
        return 0;
    }
    static int UnloadInactiveMeshesOnScreenChange(ILuaState lua)
    {
        lua.SetTop( 0 );
        global::UIManager.UnloadInactiveMeshesOnScreenChange();
        return 0;
    }
    static int UnloadMonsterImagesOnScreenChange(ILuaState lua)
    {
        lua.SetTop( 0 );
        global::UIManager.UnloadMonsterImagesOnScreenChange();
        return 0;
    }
    static int PreloadWindowAtScreenChange(ILuaState lua)
    {
        string windowName = lua.ToString( 1 );
        lua.SetTop( 0 );
        global::UIManager.PreloadWindowAtScreenChange( windowName );
        return 0;
    }
    static int ShowModalLua(ILuaState lua)
    {
        string windowName = lua.ToString( 1 );
        DictionaryTable param = CpLuaStackControl.ToTable(lua, 2);
        // The explicit cast throws InvalidCastException if argument 3 holds an object of another
        // type, while a null result passes through as a null sandbox.
        CpLuaSandbox sandbox = (CpLuaSandbox)lua.ToObject( 3 );
        // The callback comes from index 4, after the sandbox, so the argument order differs from
        // ChangeScreenLua, where the callback is third.
        string callback = lua.ToString( 4 );
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.ShowModalLua( windowName, param, sandbox, callback );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int ShowOverlayLua(ILuaState lua)
    {
        string overlayName = lua.ToString( 1 );
        DictionaryTable param = CpLuaStackControl.ToTable(lua, 2);
        lua.SetTop( 0 );
        // Unlike the window wrappers, this returns the overlay's GameObject rather than a UIBase;
        // it is still pushed as light userdata, or as nil for null.
        GameObject ret = global::UIManager.ShowOverlayLua( overlayName, param );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int CloseOverlay(ILuaState lua)
    {
        string overlayName = lua.ToString( 1 );
        lua.SetTop( 0 );
        global::UIManager.CloseOverlay( overlayName );
        return 0;
    }
    static int IsActiveOverlay(ILuaState lua)
    {
        string overlayName = lua.ToString( 1 );
        lua.SetTop( 0 );
        // Always pushes a boolean, so the result is never nil.
        bool ret = global::UIManager.IsActiveOverlay( overlayName );
        lua.PushBoolean( ret );
        return 1;
    }
    static int LoadCommonWidgetLua(ILuaState lua)
    {
        string widgetName = lua.ToString( 1 );
        DictionaryTable param = CpLuaStackControl.ToTable(lua, 2);
        // The parent Transform is cast from argument 3, with the same null and wrong-type
        // behaviour as the sandbox argument of ShowModalLua.
        Transform parent = (Transform)lua.ToObject( 3 );
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.LoadCommonWidgetLua( widgetName, param, parent );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int GetTopModal(ILuaState lua)
    {
        lua.SetTop( 0 );
        UIBase ret = global::UIManager.GetTopModal();
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int GetModalCount(ILuaState lua)
    {
        lua.SetTop( 0 );
        // The count is pushed as a Lua integer, so scripts can compare it directly with numbers
        // such as 0.
        int ret = global::UIManager.GetModalCount();
        lua.PushInteger( ret );
        return 1;
    }
    static int IsInTransition(ILuaState lua)
    {
        lua.SetTop( 0 );
        bool ret = global::UIManager.IsInTransition();
        lua.PushBoolean( ret );
        return 1;
    }
    static int ToggleScreenBlur(ILuaState lua)
    {
        // Lua truthiness applies here: nil and false give false, and any other value, including 0,
        // gives true.
        bool blur = lua.ToBoolean( 1 );
        lua.SetTop( 0 );
        global::UIManager.ToggleScreenBlur( blur );
        return 0;
    }
    static int LocalizeKey(ILuaState lua)
    {
        string localPath = lua.ToString( 1 );
        string key = lua.ToString( 2 );
        lua.SetTop( 0 );
        string ret = global::UIManager.LocalizeKey( localPath, key );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushString( ret );
        return 1;
    }
    static int LocalizeTitleKey(ILuaState lua)
    {
        string localPath = lua.ToString( 1 );
        string key = lua.ToString( 2 );
        lua.SetTop( 0 );
        string ret = global::UIManager.LocalizeTitleKey( localPath, key );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushString( ret );
        return 1;
    }
    static int LocalizeFont(ILuaState lua)
    {
        // A non-Font object in argument 1 makes the cast throw; a null passes through to
        // UIManager.LocalizeFont.
        Font font = (Font)lua.ToObject( 1 );
        lua.SetTop( 0 );
        Font ret = global::UIManager.LocalizeFont( font );
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int RefreshLocalization(ILuaState lua)
    {
        lua.SetTop( 0 );
        global::UIManager.RefreshLocalization();
        return 0;
    }
    static int HideAllModals(ILuaState lua)
    {
        lua.SetTop( 0 );
        global::UIManager.HideAllModals();
        return 0;
    }
    static int AddGlobalAnnouncement(ILuaState lua)
    {
        // The announcement object is cast from argument 1 in the same way, so scripts must pass
        // back a reference that holds a UIGlobalAnnouncement.
        UIGlobalAnnouncement announcement = (UIGlobalAnnouncement)lua.ToObject( 1 );
        lua.SetTop( 0 );
        global::UIManager.AddGlobalAnnouncement( announcement );
        return 0;
    }
    static int GetRenderQueueUnderPanel(ILuaState lua)
    {
        // GetRenderQueueUnderPanel and GetRenderQueueOnPanel read the same single UIPanel argument
        // and differ only in the UIManager method they call; both push the resulting int.
        UIPanel behindPanel = (UIPanel)lua.ToObject( 1 );
        lua.SetTop( 0 );
        int ret = global::UIManager.GetRenderQueueUnderPanel( behindPanel );
        lua.PushInteger( ret );
        return 1;
    }
    static int GetRenderQueueOnPanel(ILuaState lua)
    {
        UIPanel behindPanel = (UIPanel)lua.ToObject( 1 );
        lua.SetTop( 0 );
        int ret = global::UIManager.GetRenderQueueOnPanel( behindPanel );
        lua.PushInteger( ret );
        return 1;
    }
    static int FindActiveWebView(ILuaState lua)
    {
        // Instance wrappers require argument 1 to be a table, which is what
        // obj:FindActiveWebView() passes. A dot call without the instance raises a Lua error with
        // this message instead of reaching the C# method.
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "FindActiveWebView is function not static.");
        }
        // ToInstance recovers the C# object behind that table. The as cast gives null if it holds
        // something other than a UIManager, and the call on self below then throws.
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        lua.SetTop( 0 );
        UIBase ret = self.FindActiveWebView();
        if( ret == null)
            lua.PushNil();
        else
            lua.PushLightUserData( ret );
        return 1;
    }
    static int CheckOverlayDepth(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "CheckOverlayDepth is function not static.");
        }
        // Called only for its effect, so the wrapper returns no values.
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        lua.SetTop( 0 );
        self.CheckOverlayDepth();
        return 0;
    }
    static int Get_MainCanvas(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_MainCanvas is function not static.");
        }
        // Getters skip SetTop(0), so the instance table stays below the pushed value. Returning 1
        // still hands Lua only the topmost value, the property.
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        // Reads the property twice, once for the null test and once to push it, with the same
        // null-to-nil rule as the static wrappers.
        if( self.MainCanvas == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.MainCanvas );
        return 1;
    }
    static int Get_Root(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Root is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        if( self.Root == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.Root );
        return 1;
    }
    static int Get_LuaScriptEngine(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_LuaScriptEngine is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        if( self.LuaScriptEngine == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.LuaScriptEngine );
        return 1;
    }
    static int Get_Modals(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Modals is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        // Collections such as Modals are pushed as a single light userdata reference and are not
        // converted into Lua tables.
        if( self.Modals == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.Modals );
        return 1;
    }
    static int Get_Windows(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Windows is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        if( self.Windows == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.Windows );
        return 1;
    }
    static int Get_Screens(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Screens is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        if( self.Screens == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.Screens );
        return 1;
    }
    static int Get_Transitions(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Transitions is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        if( self.Transitions == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.Transitions );
        return 1;
    }
    static int Get_Backgrounds(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Backgrounds is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        if( self.Backgrounds == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.Backgrounds );
        return 1;
    }
    static int Get_TransitionManager(ILuaState lua)
    {
        if( !lua.IsTable(1) )
        {
            return lua.L_Error( "Get_TransitionManager is function not static.");
        }
        global::UIManager self = CpLuaStackControl.ToInstance(lua, 1) as global::UIManager;
        // Same pattern as the other getters: checks the instance, then pushes TransitionManager,
        // or nil for null.
        if( self.TransitionManager == null)
            lua.PushNil();
        else
            lua.PushLightUserData( self.TransitionManager );
        return 1;
    }
}
