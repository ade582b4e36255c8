using System;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

namespace SELLEVIK.Chopin.Script
{
  public class CpLuaSandbox : ICpLua
  {
    CpLua owner_lua_ = null; // Owner
    bool is_yield_ = false; // For CallResume
    string sandbox_name_ = string.Empty; // The name of sandbox
    string last_error_message_ = string.Empty;
    bool is_deleted_ = false; // Set once the sandbox has been deleted

    // Ctor & Dtor
    CpLuaSandbox() { }
    /// <summary>
    /// The finalizer queues the sandbox for deletion through owner_lua_ (CpLua.DeleteLater); the
    /// queue is run on the next Create or DeleteSandbox call. An instance built without an owner
    /// is not queued.
    /// </summary>
    ~CpLuaSandbox()
    {
      if (is_deleted_ || owner_lua_ == null)
        return;
      var owner_lua = owner_lua_;
      var sandbox_name = sandbox_name_;
      CpLua.DeleteLater(() => CpLuaSandboxManager.DeleteSandbox(owner_lua.LuaState, sandbox_name));
    }

    //------------------------------------------------
    // Properties
    //------------------------------------------------
    /// <summary>
    /// Use this in pcall like function
    /// </summary>
    public CpLua OwnerThread { get { return owner_lua_; } set { owner_lua_ = value != null ? value : owner_lua_; } }
    public string Name { get { return sandbox_name_; } }
    public string LastErrorMessage { get { return last_error_message_; } }
    public bool IsYield { get { return is_yield_; } }

    public object this[string name]
    {
      get { return GetSandboxField(name); }
      set { SetSandboxField(name, value); }
    }

    //------------------------------------------------
    // Create or Delete a Lua state
    //------------------------------------------------
    // Fortunately, Lua Proxy is only a class contain ILuaState, so
    // we don't need to care about multi threaded call at here

    /// <summary>
    /// Create a sandbox on this owner Lua
    /// </summary>
    public static CpLuaSandbox Create(CpLua owner, string name)
    {
      // The result is not checked: the wrapper is returned even if the manager failed to create
      // the sandbox, and later calls then report "Sandbox not found".
      CpLua.FlushDeletes();
      bool result = CpLuaSandboxManager.CreateSandbox(owner.LuaState, name);

      return new CpLuaSandbox()
      {
        owner_lua_ = owner,
        sandbox_name_ = name
      };
    }

    //------------------------------------------------
    // About Lua
    //------------------------------------------------
    public void DeleteSandbox()
    {
      CpLua.FlushDeletes();
      CpLuaSandboxManager.DeleteSandbox(owner_lua_.LuaState, sandbox_name_);
      is_deleted_ = true;
      GC.SuppressFinalize(this);
    }

    public bool DoFile(string file_path, object[] rets)
    {
      if (!CpLuaExecuter.LoadFile(owner_lua_.LuaState, file_path, out last_error_message_))
        return false;

      // The environment is applied after the chunk is loaded and before it is called, so globals
      // the chunk defines go into this sandbox and not the shared state.
      CpLuaSandboxManager.SetEnvironment(owner_lua_.LuaState, sandbox_name_);

      return CpLuaExecuter.CallFunction(owner_lua_.LuaState, out last_error_message_, rets);
    }

    public bool DoString(string lua_code, object[] rets)
    {
      if (!CpLuaExecuter.LoadString(owner_lua_.LuaState, lua_code, out last_error_message_))
        return false;

      CpLuaSandboxManager.SetEnvironment(owner_lua_.LuaState, sandbox_name_);

      return CpLuaExecuter.CallFunction(owner_lua_.LuaState, out last_error_message_, rets);
    }

    public bool DoBytes(byte[] lua_bytecode, object[] rets)
    {
      if (!CpLuaExecuter.LoadBytes(owner_lua_.LuaState, lua_bytecode, out last_error_message_))
        return false;

      CpLuaSandboxManager.SetEnvironment(owner_lua_.LuaState, sandbox_name_);

      return CpLuaExecuter.CallFunction(owner_lua_.LuaState, out last_error_message_, rets);
    }

    public bool CallLuaFunction(string function_name, object[] rets = null, object[] args = null)
    {
      // Sandbox table (front of stack)
      if (!CpLuaSandboxManager.GetSandbox(owner_lua_.LuaState, sandbox_name_))
      {
        last_error_message_ = "Sandbox not found";
        return false;
      }
      
      // GetSandbox leaves the sandbox table on top; the function is pushed above it and the table
      // is removed, so only the function is left for the call.
      owner_lua_.LuaState.GetField(-1, function_name);

      // Remove Sandbox info
      owner_lua_.LuaState.Remove(-2);

      return CpLuaExecuter.CallFunction(owner_lua_.LuaState, out last_error_message_, rets, args, true);
    }

    public bool CallLuaResume(string function_name, object[] rets, object[] args)
    {
      // While a previous call is suspended, function_name is ignored and the same coroutine is
      // resumed with args; is_yield_ is refreshed from each result.
      if (is_yield_)
      {
        //It's a resume call
        return CpLuaExecuter.CallResume(owner_lua_.LuaState, out is_yield_, out last_error_message_, rets, args);
      }

      // Sandbox table (front of stack)
      if (!CpLuaSandboxManager.GetSandbox(owner_lua_.LuaState, sandbox_name_))
      {
        last_error_message_ = "Sandbox not found";
        return false;
      }

      owner_lua_.LuaState.GetField(-1, function_name);

      // Remove Sandbox info
      owner_lua_.LuaState.Remove(-2);

      return CpLuaExecuter.CallResume(owner_lua_.LuaState, out is_yield_, out last_error_message_, rets, args, true);
    }

    // This function only for _index function or _newindex function
    object GetSandboxField(string field_name)
    {
      ILuaState lua_state = owner_lua_.LuaState;

      if (!CpLuaSandboxManager.GetSandbox(lua_state, sandbox_name_))
        return null;

      lua_state.GetField(-1, field_name);

      // The value is converted before popping, because both the field and the sandbox table are
      // popped right after.
      object result = CpLuaStackControl.ToValue(lua_state, -1);

      lua_state.Pop(2);

      return result;
    }

    // This function only for _index function or _newindex function
    void SetSandboxField(string field_name, object value)
    {
      ILuaState lua_state = owner_lua_.LuaState;

      if (!CpLuaSandboxManager.GetSandbox(lua_state, sandbox_name_))
        return;

      CpLuaStackControl.PushValue(lua_state, value);

      // The value sits at -1 and the sandbox table at -2; SetField pops the value, so only the
      // table is left for the final Pop(1).
      lua_state.SetField(-2, field_name);

      lua_state.Pop(1);
    }
  }
} // namespace SELLEVIK.Chopin.Script
