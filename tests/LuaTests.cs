/*
 * Exercises the Chopin script layer from C#: a data class bound as a Lua module, sandbox global
 * isolation, a coroutine resumed once per stepped frame, error text after a yield, and how
 * CpLuaStackControl maps instances and plain tables. Engine tests get a CpScriptEngine from
 * NewEngine after EngineHost.Reset, and frames advance only through EngineHost.Step.
 */
using SELLEVIK.Chopin.Script;
using UnityEngine;
using Xunit;

public class LuaTests
{
    static CpScriptEngine NewEngine()
    {
        EngineHost.Reset();
        return new GameObject("ScriptEngine").AddComponent<CpScriptEngine>();
    }

    [Fact]
    public void ScriptUsesTheValueABoundModuleReturns()
    {
        var sandbox = NewEngine().GetNewSandbox();
        var data = new GenreGrepTable.GenreGrepData { name_ = "Relics", sort_ = 7 };
        var rets = new object[1];

        Assert.True(sandbox.DoString("local G = require 'GenreGrepData'\nfunction Describe(d) return d:Get_Name() .. '#' .. d:Get_Sort() * 2 end", null), sandbox.LastErrorMessage);
        Assert.True(sandbox.CallLuaFunction("Describe", rets, new object[] { data }), sandbox.LastErrorMessage);
        // Sort 7 doubled is 14, and Lua's .. operator joins it to the name, so a C# string comes
        // back.
        Assert.Equal("Relics#14", rets[0]);
    }

    [Fact]
    public void SandboxKeepsItsGlobalsFromOtherScripts()
    {
        var engine = NewEngine();
        var owner = engine.GetNewSandbox();
        var other = engine.GetNewSandbox();
        var rets = new object[2];

        Assert.True(owner.DoString("secret = 'owner only'\nfunction Reveal() return secret end", null), owner.LastErrorMessage);
        // The second sandbox reads secret as nil but still has string.format, so builtins are
        // shared and script globals are not.
        Assert.True(other.DoString("return secret, type(string.format)", rets), other.LastErrorMessage);
        Assert.Null(rets[0]);
        Assert.Equal("function", rets[1]);
        Assert.False(other.CallLuaFunction("Reveal", rets, null));
        Assert.True(owner.CallLuaFunction("Reveal", rets, null), owner.LastErrorMessage);
        Assert.Equal("owner only", rets[0]);
        Assert.Null(other["secret"]);
    }

    [Fact]
    public void ScriptCoroutineRunsAcrossFramesOnItsThread()
    {
        var engine = NewEngine();
        var sandbox = engine.GetNewSandbox();
        sandbox.OwnerThread = engine.GetNewThread();
        Assert.True(sandbox.DoString("local Unity = require 'Unity'\nfunction Update(frames)\n  local first = Unity.GetFrameCount()\n  while Unity.GetFrameCount() - first < frames do coroutine.yield() end\n  return Unity.GetFrameCount() - first\nend", null), sandbox.LastErrorMessage);

        var rets = new object[1];
        object[] args = new object[] { 3 };
        int resumes = 0;
        do
        {
            Assert.True(sandbox.CallLuaResume("Update", rets, args), sandbox.LastErrorMessage);
            // Only the first resume passes frames = 3; later calls continue the suspended Update.
            args = null;
            EngineHost.Step(1f / 30f);
            resumes++;
        } while (sandbox.IsYield);

        // Trace: the first three resumes see 0, 1 and 2 frames passed and yield. The fourth sees 3
        // and returns, and Lua's number arrives as the double 3.0.
        Assert.Equal(4, resumes);
        Assert.Equal(3.0, rets[0]);
    }

    [Fact]
    public void ScriptErrorIsReportedWithItsPlace()
    {
        var engine = NewEngine();
        var thread = engine.GetNewThread();
        Assert.True(thread.DoString("function Update()\n  coroutine.yield()\n  local target = nil\n  return target.name\nend", null), thread.LastErrorMessage);

        Assert.True(thread.CallLuaResume("Update", null, null), thread.LastErrorMessage);
        EngineHost.Step(1f / 30f);
        Assert.False(thread.CallLuaResume("Update", null, null));

        Assert.Contains(":4: attempt to index a nil value (local 'target')", thread.LastErrorMessage);
        // The same message must also appear in the dump of the thread's Lua stack.
        Assert.Contains(thread.LastErrorMessage, CpLuaDebug.DumpStack(thread.LuaState));
    }

    [Fact]
    public void StackControlPushesInstancesUnderTheirModuleAndRefusesOthers()
    {
        var lua = CpLua.Create();
        var state = lua.LuaState;
        var data = new GenreGrepTable.GenreGrepData();

        CpLuaStackControl.PushValue(state, data);
        // Before its module is required, an instance is pushed as nil.
        Assert.Equal(UniLua.LuaType.LUA_TNIL, state.Type(-1));
        state.Pop(1);

        var rets = new object[2];
        Assert.True(lua.DoString("GenreGrepData = require 'GenreGrepData'", null), lua.LastErrorMessage);
        lua["data"] = data;
        Assert.Same(data, lua["data"]);
        // select(2, pcall(...)) keeps the error text from calling an instance method with 5 in
        // place of an instance.
        Assert.True(lua.DoString("return getmetatable(data) == GenreGrepData, select(2, pcall(GenreGrepData.Get_Name, 5))", rets), lua.LastErrorMessage);
        Assert.Equal(true, rets[0]);
        Assert.Equal("Get_Name is function not static.", rets[1]);

        Assert.True(lua.DoString("plain = { this_is = 'not an instance' }", null), lua.LastErrorMessage);
        // A plain Lua table is read back as a DictionaryTable, not as a bound object.
        Assert.IsType<DictionaryTable>(lua["plain"]);
    }
}
