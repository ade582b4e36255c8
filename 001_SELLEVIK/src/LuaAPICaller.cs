/*
 * Connects Lua scripts to server API calls. Access stores the Lua success and failure function
 * names and the sandbox in fields, then passes itself to APIAgent with its Success and Fail method
 * names as reply targets; those methods call the stored Lua function. Because the names live in
 * fields, a second Access on the same object replaces the callbacks an earlier reply will call.
 */
using UnityEngine;
using SELLEVIK.Chopin;
using SELLEVIK.Chopin.Script;

using CpLuaClassAttribute = SELLEVIK.Chopin.Script.CpLuaClassAttribute;

[CpLuaClass]
/// <summary>
///   Lua側から使われるAPIコールクラス
/// </summary>
public class LuaAPICaller : MonoBehaviour
{
    private string m_success;
    private string m_fail;
    private CpLuaSandbox m_sandbox = null;

    public void Access(CpLuaSandbox sandbox, int id, APIAccessParameter accessParameter, DictionaryTable parameterTable, string _success, string _fail)
    {
        m_success = _success;
        m_fail = _fail;
        m_sandbox = sandbox;

        // A parameter table alone still needs an object to carry it, so one is created. With both
        // null, the call goes out with a null parameter.
        if (accessParameter == null && parameterTable != null)
        {
            accessParameter = new APIAccessParameter();
        }

        if (parameterTable != null)
        {
            accessParameter.m_parameterDictionary = parameterTable;
        }

        APIAgent.Instance.Access((APIAccessId.ID)id, this, "Success", "Fail", accessParameter);
    }

    void Success()
    {
        DoCallback(this.m_success);
    }

    void Fail()
    {
        DoCallback(this.m_fail);
    }

    private void DoCallback(string callback)
    {
        if (this.gameObject == null)
        {
            return;
        }

        // A Lua call error is logged, not thrown. A missing sandbox or an empty callback name
        // makes the reply do nothing.
        if (m_sandbox != null && !string.IsNullOrEmpty(callback))
        {
            if (!m_sandbox.CallLuaFunction(callback, null, null))
            {
                Debug.LogError(m_sandbox.LastErrorMessage);
            }
        }
    }
}
