// Stands in for UniLua's ILuaAPI, ILuaAuxLib and ILuaState: the Lua API the game calls, served by LuaState.
namespace UniLua
{
	public interface ILuaAPI
	{
		ThreadStatus Status { get; }
		int GetTop();
		void SetTop(int index);
		void Pop(int n);
		void PushValue(int index);
		void Remove(int index);
		void Replace(int index);
		bool CheckStack(int size);
		LuaType Type(int index);
		string TypeName(LuaType type);
		bool IsTable(int index);
		bool IsFunction(int index);
		void PushNil();
		void PushBoolean(bool b);
		void PushInteger(int n);
		void PushUnsigned(uint n);
		void PushUInt64(ulong n);
		void PushNumber(double n);
		void PushString(string s);
		void PushLightUserData(object o);
		void PushCSharpFunction(CSharpFunctionDelegate f);
		bool ToBoolean(int index);
		int ToInteger(int index);
		ulong ToUInt64(int index);
		double ToNumber(int index);
		string ToString(int index);
		object ToObject(int index);
		ILuaState ToThread(int index);
		void NewTable();
		void GetField(int index, string key);
		void SetField(int index, string key);
		void GetGlobal(string name);
		void SetGlobal(string name);
		void RawGetI(int index, int n);
		void RawSetI(int index, int n);
		int RawLen(int index);
		bool Next(int index);
		void SetMetaTable(int index);
		string SetUpvalue(int funcIndex, int n);
		ILuaState NewThread();
		ThreadStatus PCall(int numArgs, int numResults, int errFunc);
		ThreadStatus Resume(ILuaState from, int numArgs);
	}

	public interface ILuaAuxLib
	{
		void L_OpenLibs();
		void L_NewLib(NameFuncPair[] define);
		ThreadStatus L_LoadString(string s);
		ThreadStatus L_LoadBytes(byte[] bytes, string name);
		ThreadStatus L_LoadFile(string filename);
		int L_Error(string fmt, params object[] args);
	}

	public interface ILuaState : ILuaAPI, ILuaAuxLib
	{
	}
}
