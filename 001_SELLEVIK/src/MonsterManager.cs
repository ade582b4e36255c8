using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's monsters and their parties, with the monster images and models it caches. This
/// part holds the kinds, settings and sprite helpers that need nothing but the engine and the UI;
/// MonsterManager.Knot.cs holds the monster lists, parties, images and look-ups.
/// </summary>
public partial class MonsterManager : Singleton<MonsterManager>
{
	// 属性（monsterMasterData.MONSTER_ATTRIBUTEと同じ値）
	public enum MONSTER_ATTRIBUTE
	{
		NONE = 0,
		RED,
		BLUE,
		GREEN,
		YELLOW,
		PURPLE,
	}

	// 足かせ効果の種類（AbilityData.Type）
	public enum ABILITY_KIND_ID
	{
		POWER_UP = 1,	// 体力アップ
		ATK_UP = 2,		// 攻撃アップ
	}

	// パーティ編成画面をどこから開いたか
	public enum FROM_PARTY_EDIT
	{
		FROM_MONSTER_CAMP,
		FROM_QUEST,
	}

	// モンスター一覧の並び順
	public enum MONSTER_SORT_BEHAVIOUR
	{
		NEW,
		LEVEL,
		RARITY,
		ATTRIBUTE,
		HP,
		ATTACK,
		SOUL,
	}

	/// <summary>
	/// Monsters in one party.
	/// </summary>
	public const int MonsterPartyMemberMax = 4;

	/// <summary>
	/// Where the party editor was opened from.
	/// </summary>
	public static FROM_PARTY_EDIT PartyEditFrom = FROM_PARTY_EDIT.FROM_MONSTER_CAMP;

	/// <summary>
	/// Set while the parties are to be rebuilt from the server's even though a party save runs.
	/// </summary>
	public static bool isForceUpdate = false;

	/// <summary>
	/// Set while the monster icons are to ignore taps (a tap that went through to a window behind).
	/// </summary>
	public static bool isIgnoreIconCallbacks = false;

	/// <summary>
	/// The filters the stage force-open list is refined by: souls (1 none, 2 up to the threshold,
	/// 3 above), others (1 trophy left, 2 material left), rarities and attributes.
	/// </summary>
	public static List<int> m_ForceOpenRefineSoulList = new List<int>();
	public static List<int> m_ForceOpenRefineEtcList = new List<int>();
	public static List<int> m_ForceOpenRefineRarityList = new List<int>();
	public static List<int> m_ForceOpenRefineAttrList = new List<int>();

	/// <summary>
	/// The colours of the attributes (index attribute - 1): red, blue, green, yellow, purple.
	/// </summary>
	public static readonly Color[] skillColors =
	{
		new Color(1.0f, 0.3f, 0.25f, 1.0f),
		new Color(0.25f, 0.55f, 1.0f, 1.0f),
		new Color(0.3f, 0.9f, 0.35f, 1.0f),
		new Color(1.0f, 0.9f, 0.3f, 1.0f),
		new Color(0.7f, 0.35f, 1.0f, 1.0f),
	};

	/// <summary>
	/// Releases the cached monster images and models (all of them with fullRelease).
	/// </summary>
	public void ReleaseAllMonsterCaches(bool fullRelease)
	{
		ReleaseMonsterImageCaches(fullRelease);
		Resources.UnloadUnusedAssets();
	}

	// The image caches live with the images (MonsterManager.Knot.cs).
	partial void ReleaseMonsterImageCaches(bool fullRelease);

	/// <summary>
	/// The sprite of a monster gender (MonsterGender_N).
	/// </summary>
	public static string GetGenderIconName(int gender)
	{
		return "MonsterGender_" + gender;
	}

	/// <summary>
	/// Shows the attribute on the sprite (MonsterAttribute_N); a sub attribute goes on its own
	/// sprite, or with no sprite of its own on the same one (MonsterAttribute_N_M).
	/// </summary>
	public static void SetAttributeSprite(int attribute, UISprite sprite, int subAttribute = 0, UISprite subSprite = null)
	{
		if (sprite != null)
		{
			sprite.spriteName = (subAttribute > 0 && subSprite == null)
				? "MonsterAttribute_" + attribute + "_" + subAttribute
				: "MonsterAttribute_" + attribute;
		}
		if (subSprite != null)
		{
			subSprite.gameObject.SetActive(subAttribute > 0);
			subSprite.spriteName = "MonsterAttribute_" + subAttribute;
		}
	}

	public static void SetAttributeSprite(MONSTER_ATTRIBUTE attribute, UISprite sprite, MONSTER_ATTRIBUTE subAttribute = MONSTER_ATTRIBUTE.NONE, UISprite subSprite = null)
	{
		SetAttributeSprite((int)attribute, sprite, (int)subAttribute, subSprite);
	}

	/// <summary>
	/// Shows the rarity on the object's sprite (ReaityIcon_NNNN).
	/// </summary>
	public static void SetRarityIcon(GameObject icon, int rarity)
	{
		UISprite sprite = icon != null ? icon.GetComponent<UISprite>() : null;
		if (sprite != null)
		{
			sprite.spriteName = string.Format("ReaityIcon_{0:D4}", rarity);
		}
	}

	/// <summary>
	/// Counts how often the player looked at the monsters of a category (kept on the device).
	/// </summary>
	public void AddMonsterWatchCount(int monsterCategoryId, int count)
	{
		PlayerPrefs.SetInt(WatchCountKey(monsterCategoryId), GetMonsterWatchCount(monsterCategoryId) + count);
		PlayerPrefs.Save();
	}

	public int GetMonsterWatchCount(int monsterCategoryId)
	{
		return PlayerPrefs.GetInt(WatchCountKey(monsterCategoryId), 0);
	}

	private static string WatchCountKey(int monsterCategoryId)
	{
		return "MonsterWatchCount_" + monsterCategoryId;
	}
}
