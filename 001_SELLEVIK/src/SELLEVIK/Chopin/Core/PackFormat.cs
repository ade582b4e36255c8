/*
 * Byte markers of the MessagePack wire format. Fix entries start ranges whose low bits carry a
 * small value or length; for example, FixArray 144 through 159 covers arrays of 0 to 15 items.
 */
namespace SELLEVIK.Chopin.Core
{
	internal enum PackFormat : byte
	{
		PositiveFixInt = 0,
		NegativeFixInt = 224,
		FixMap = 128,
		FixArray = 144,
		FixStr = 160,
		FixExt1 = 212,
		FixExt2 = 213,
		FixExt4 = 214,
		FixExt8 = 215,
		FixExt16 = 216,
		Nil = 192,
		NeverUsed = 193,
		False = 194,
		True = 195,
		Bin8 = 196,
		Bin16 = 197,
		Bin32 = 198,
		Ext8 = 199,
		Ext16 = 200,
		Ext32 = 201,
		Float32 = 202,
		Float64 = 203,
		Uint8 = 204,
		Uint16 = 205,
		Uint32 = 206,
		Uint64 = 207,
		Int8 = 208,
		Int16 = 209,
		Int32 = 210,
		Int64 = 211,
		Str8 = 217,
		Str16 = 218,
		Str32 = 219,
		Array16 = 220,
		Array32 = 221,
		Map16 = 222,
		Map32 = 223
	}
}
