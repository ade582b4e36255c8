/*
 * Declares shared enums for ability display states, groups, attributes and effect size, each
 * member carrying an explicit integer value.
 */
using UnityEngine; 
using System;
 
public enum AbilityState
{
	HIDDEN 	 = 0,
	INACTIVE = 1,
	ACTIVATE = 2,
	ACTIVE   = 3
}

public enum Group
{
	GRP_BEAST  = 0,
	GRP_SPIRIT = 1,
	GRP_DRAGON = 2,
	GRP_DEVIL  = 3,
	GRP_GOD    = 4
}

public enum Attribute
{
	ATT_FIRE   = 0,
	ATT_WATER  = 1,
	ATT_WOOD   = 2,
	ATT_LIGHT  = 3,
	ATT_DARK   = 4
}

public enum EffectSize
{
	REGULAR = 0, //通常
	LARGE 	= 1	 //大きいエフェクト
}
