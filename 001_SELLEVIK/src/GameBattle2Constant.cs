using UnityEngine;

/// <summary>
/// The battle's fixed rules and tables: how the attributes match up (fire beats wind, wind beats
/// water, water beats fire, light and dark beat each other), the attribute colours, the gender
/// match, and the file and sound of a skill's animation.
/// </summary>
public class GameBattle2Constant
{
	public static GameBattle2Constant instance = new GameBattle2Constant();

	/// <summary>
	/// How an attack's attribute does against the target's.
	/// </summary>
	public enum _ATK_EVALUATION
	{
		_ATK_EVALUATION_NONE = 0,	// どちらかが無属性
		_ATK_EVALUATION_NORMAL,		// 通常
		_ATK_EVALUATION_GOOD,		// 有利
		_ATK_EVALUATION_BAD,		// 不利
	};

	/// <summary>
	/// The attribute each attribute beats (indexed by the attribute: none, fire, water, wind,
	/// light, dark).
	/// </summary>
	private static readonly monsterMasterData.MONSTER_ATTRIBUTE[] strongTarget = new monsterMasterData.MONSTER_ATTRIBUTE[]
	{
		monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE,
		monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN,
		monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED,
		monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE,
		monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE,
		monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW,
	};

	/// <summary>
	/// The five piece colours (red, blue, green, yellow, purple), 0-255.
	/// </summary>
	private static readonly Vector3[] attributeColor = new Vector3[]
	{
		new Vector3(255f, 0f, 0f),
		new Vector3(0f, 140f, 255f),
		new Vector3(30f, 165f, 30f),
		new Vector3(255f, 200f, 0f),
		new Vector3(125f, 0f, 255f),
	};

	private static bool isBattleAttribute(monsterMasterData.MONSTER_ATTRIBUTE _attribute)
	{
		return _attribute >= monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED && _attribute <= monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE;
	}

	/// <summary>
	/// GOOD when the attack's attribute beats the target's, BAD when the target's beats it, NONE
	/// when either has none of the five attributes, NORMAL otherwise.
	/// </summary>
	public _ATK_EVALUATION getAttackEvalution(monsterMasterData.MONSTER_ATTRIBUTE _attack, monsterMasterData.MONSTER_ATTRIBUTE _target)
	{
		if (!isBattleAttribute(_attack) || !isBattleAttribute(_target))
		{
			return _ATK_EVALUATION._ATK_EVALUATION_NONE;
		}
		if (strongTarget[(int)_attack] == _target)
		{
			return _ATK_EVALUATION._ATK_EVALUATION_GOOD;
		}
		if (strongTarget[(int)_target] == _attack)
		{
			return _ATK_EVALUATION._ATK_EVALUATION_BAD;
		}
		return _ATK_EVALUATION._ATK_EVALUATION_NORMAL;
	}

	/// <summary>
	/// Whether a monster of _attribute is weak against _enemyAttribute (the enemy's beats it).
	/// </summary>
	public bool checkWeakAttribute(monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_ATTRIBUTE _enemyAttribute)
	{
		return getAttackEvalution(_enemyAttribute, _attribute) == _ATK_EVALUATION._ATK_EVALUATION_GOOD;
	}

	/// <summary>
	/// Whether _gender matches the condition _condition (BOTH matches male and female).
	/// </summary>
	public bool checkGender(monsterMasterData.MONSTER_GENDER _condition, monsterMasterData.MONSTER_GENDER _gender)
	{
		if (_condition == monsterMasterData.MONSTER_GENDER.BOTH)
		{
			return _gender == monsterMasterData.MONSTER_GENDER.MALE || _gender == monsterMasterData.MONSTER_GENDER.FEMALE || _gender == monsterMasterData.MONSTER_GENDER.BOTH;
		}
		return _condition == _gender;
	}

	/// <summary>
	/// The colour of a piece type with the given alpha (0-255); cores and other types take red.
	/// </summary>
	public Color getAttributeColor(gb2Puzzle._PZL_TYPE _type, float _alpha)
	{
		int index = (int)_type;
		if (index < 0 || index >= attributeColor.Length)
		{
			index = 0;
		}
		return Util.convertColor(attributeColor[index].x, attributeColor[index].y, attributeColor[index].z, _alpha);
	}

	/// <summary>
	/// The sprite of the colour mark a colour-seal core shows (by the sealed piece type).
	/// </summary>
	public string getCoreSealedColorSpriteName(int _pieceType)
	{
		return string.Format("puzzle_core_sealed_{0:D2}", _pieceType + 1);
	}

	/// <summary>
	/// The effect file of a skill animation ("Quest/effect/" + name); null for no animation.
	/// </summary>
	public string getSkillFileName(int _animationId)
	{
		if (_animationId <= 0)
		{
			return null;
		}
		return string.Format("skill_{0:D4}", _animationId);
	}

	/// <summary>
	/// The sound of a skill animation; none for no animation. The files hold no table of each
	/// animation's own sound, so every animation plays the skill attack sound.
	/// </summary>
	public GameSoundManager._SOUND_SE getSkillSeId(int _animationId)
	{
		if (_animationId <= 0)
		{
			return GameSoundManager._SOUND_SE._SOUND_SE_NONE;
		}
		return GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILLATTACK;
	}

	/// <summary>
	/// An effect's special attack sound, numbered from 1 in the order of the named skill sounds
	/// (1: Hades ... Holy Bright large); none outside them.
	/// </summary>
	public GameSoundManager._SOUND_SE getSkillSpecialSeId(int _specialSeId)
	{
		int first = (int)GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_HADES;
		int last = (int)GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_HOLY_BRIGHT_LARGE;
		int se = first + _specialSeId - 1;
		if (_specialSeId <= 0 || se > last)
		{
			return GameSoundManager._SOUND_SE._SOUND_SE_NONE;
		}
		return (GameSoundManager._SOUND_SE)se;
	}
}
