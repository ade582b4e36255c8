/*
 * Lua binary operator kinds; NOBINOPR follows all the real operators.
 */
namespace UniLua
{
	public enum BinOpr
	{
		ADD,
		SUB,
		MUL,
		DIV,
		MOD,
		POW,
		CONCAT,
		EQ,
		LT,
		LE,
		NE,
		GT,
		GE,
		AND,
		OR,
		NOBINOPR
	}
}
