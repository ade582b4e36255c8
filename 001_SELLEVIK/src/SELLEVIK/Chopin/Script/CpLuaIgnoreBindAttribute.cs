/*
 * Marker attribute with no data; each field, property or method may carry it once.
 */
using System;

namespace SELLEVIK.Chopin.Script
{
	/// <summary>
	/// Lua に公開しないフィールドを指定する場合に使用する属性です。
	/// アクセサ付属性を使用する場合、フィールド名に「_」を付けてください。
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method,AllowMultiple = false)]
	public sealed class CpLuaIgnoreBindAttribute : System.Attribute
	{
		public CpLuaIgnoreBindAttribute ()
		{
		}
	}
}
