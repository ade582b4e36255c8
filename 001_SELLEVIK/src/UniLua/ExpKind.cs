/*
 * Lua expression kinds; the default zero value is VVOID.
 */
namespace UniLua
{
	public enum ExpKind
	{
		VVOID,
		VNIL,
		VTRUE,
		VFALSE,
		VK,
		VKNUM,
		VNONRELOC,
		VLOCAL,
		VUPVAL,
		VINDEXED,
		VJMP,
		VRELOCABLE,
		VCALL,
		VVARARG
	}
}
