/*
 * Parameterless marker attribute for methods; each method may carry it at most once.
 */
using System;

namespace SELLEVIK.Chopin.Script
{
	[AttributeUsage(AttributeTargets.Method,AllowMultiple = false)]
	public sealed class CpLuaDirectBindAttribute : System.Attribute
	{
		public CpLuaDirectBindAttribute ()
		{
		}
	}
}
