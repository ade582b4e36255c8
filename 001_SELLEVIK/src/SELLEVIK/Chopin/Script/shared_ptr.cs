/*
 * Plain records describing Lua state through UniLua types: function prototypes with instruction,
 * constant, local and upvalue lists, plus stack slots and table entries that pair a LuaType with a
 * boxed value. ICpLua runs code from a path, source text or bytecode and calls named functions,
 * each taking a rets array and reporting success as a bool.
 */
namespace SELLEVIK.Chopin.Script
{
	public struct CpLuaConstantInfo
	{
		public int Number;

		public UniLua.LuaType Type;

		public object Value;
	}

	public struct CpLuaFunctionInfo
	{
		public string Source;

		public string Name;

		public bool IsVarArg;

		public int StartAddress;

		public int EndAddress;

		public int StackSize;

		public int NestedFunctionNum;

		public int ParameterNum;

		public CpLuaInstructionInfo[] InstructionList;

		public CpLuaConstantInfo[] ConstantList;

		public CpLuaLocalInfo[] LocalList;

		public CpLuaUpvalueInfo[] UpvalueList;
	}

	public struct CpLuaInstructionInfo
	{
		public string Code;

		public int Address;
	}

	public struct CpLuaLocalInfo
	{
		public string Name;

		public int RegisterNumber;

		public int LifeStartAddress;

		public int LifeEndAddress;
	}

	public struct CpLuaStackInfo
	{
		public int Index;

		/// <summary>
		/// Lua also addresses stack slots from the top with negative numbers, -1 being the top;
		/// this field keeps that form beside Index.
		/// </summary>
		public int NegativeIndex;

		public UniLua.LuaType Type;

		public object Value;
	}

	public struct CpLuaUpvalueInfo
	{
		public string Name;

		public int Number;

		public bool InStack;

		public int Index;
	}

	public struct DictionaryTableInfo
	{
		public int Index;

		public string Name;

		public UniLua.LuaType Type;

		public object Value;
	}

	public interface ICpLua
	{
		bool IsYield
		{
			get;
		}

		string LastErrorMessage
		{
			get;
		}

		object this[string name]
		{
			get;
			set;
		}

		bool DoFile(string file_path, object[] rets);

		bool DoString(string lua_code, object[] rets);

		bool DoBytes(byte[] lua_bytecode, object[] rets);

		bool CallLuaFunction(string name, object[] rets, object[] args);

		bool CallLuaResume(string name, object[] rets, object[] args);
	}
	public interface ICpLuaModule
	{
		string Name
		{
			get;
		}

		System.Type OriginalType
		{
			get;
		}

		/// <summary>
		/// Returns an int, as Lua library openers do: the count of values left on the stack.
		/// </summary>
		int OpenLib(UniLua.ILuaState lua_state);
	}
}
