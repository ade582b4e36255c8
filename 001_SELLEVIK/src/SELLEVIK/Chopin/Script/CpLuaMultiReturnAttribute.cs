using System;

namespace SELLEVIK.Chopin.Script
{
	/// <summary>
	/// 戻り値が 複数出来るメソッドにつける属性Table/Multiで指定するもの
	/// </summary>
	[AttributeUsage(AttributeTargets.Method,AllowMultiple = false)]
	public sealed class CpLuaMultiReturnAttribute : System.Attribute
	{
		public CpLuaMultiReturnAttribute ()
		{
		}
	}
}
