// Stands in for UniLua's NameFuncPair: one named C# function of a library that L_NewLib builds.
namespace UniLua
{
	public struct NameFuncPair
	{
		public string Name;
		public CSharpFunctionDelegate Func;

		public NameFuncPair(string name, CSharpFunctionDelegate func)
		{
			Name = name;
			Func = func;
		}
	}
}
