/*
 * Holds a player's PvP class state read from a server JSON object and turns it into display text
 * and icon sprite names. The JSON constructor fills the eight integer fields, using 0 for each
 * missing key. The text properties read the up and down rule types and thresholds, pick a
 * localized template and insert the threshold. The static icon helpers cast a class number to
 * PvPUserData.PvPClass and build a sprite name from the enum member.
 */
using UnityEngine;

public class PvPUserClassInfo
{
	private int pvpClass;
	private int pvpMaxClass;
	private int classUpType;
	private int classUpCondition;
	private int classDownType;
	private int classDownCondition;
	private int classWinCount;
	private int classPoint;
	
	/// <summary>
	/// These values match what ClassUpType and ClassDownType hold; any value other than 1 or 2
	/// produces no text.
	/// </summary>
	public enum PvPClassChangeType
	{
		NONE	= 0,
		RANK	= 1,
		WIN_LOSE= 2,
	};
	
	public PvPUserClassInfo()
	{
		pvpClass = 0;
		pvpMaxClass = 0;
		classUpType = 0;
		classUpCondition = 0;
		classDownType = 0;
		classDownCondition = 0;
		classWinCount = 0;
		classPoint = 0;
	}
	
	public PvPUserClassInfo(JSONObject json)
	{
		// This log call runs before the null check; a null json is logged as empty text.
		Debug.Log("<color=green>"+json+"</color>");
		// A null or JSON-null argument leaves every field at 0, the same as the parameterless
		// constructor.
		if(json != null && !json.IsNull)
		{
			pvpClass = json.GetInt("arenaClassId", 0);
			pvpMaxClass = json.GetInt("maxClass", 0);
			classUpType = json.GetInt("classUpType", 0);
			classUpCondition = json.GetInt("classUpCondition", 0);
			classDownType = json.GetInt("classDownType", 0);
			classDownCondition = json.GetInt("classDownCondition", 0);
			classWinCount = json.GetInt("classWinCnt", 0);
			classPoint = json.GetInt("classPoint", 0);
		}
	}
	
	public int PvpClass
	{
		get{ return pvpClass; }
		set{ pvpClass = value; }
	}
	public int PvpMaxClass
	{
		get{ return pvpMaxClass; }
		set{ pvpMaxClass = value; }
	}
	public int ClassUpType
	{
		get{ return classUpType; }
		set{ classUpType = value; }
	}
	public int ClassUpCondition
	{
		get{ return classUpCondition; }
		set{ classUpCondition = value; }
	}
	public int ClassDownType
	{
		get{ return classDownType; }
		set{ classDownType = value; }
	}
	public int ClassDownCondition
	{
		get{ return classDownCondition; }
		set{ classDownCondition = value; }
	}
	public int ClassWinCount
	{
		get{ return classWinCount; }
		set{ classWinCount = value; }
	}
	public int ClassPoint
	{
		get{ return classPoint; }
		set{ classPoint = value; }
	}
	
	public string UserClassUpText
	{
		get{
			string st_text = string.Empty;
			string key = string.Empty;
			// Example: type 2 with condition 1500 picks the win template and inserts "1,500"; the
			// n0 format takes its group separator from the current culture.
			switch((PvPClassChangeType)ClassUpType)
			{
			case PvPClassChangeType.RANK:
				key = UIManager.LocalizeKey("PVP_USER_CLASS_UP_TYPE_RANK");
				break;
			case PvPClassChangeType.WIN_LOSE:
				key = UIManager.LocalizeKey("PVP_USER_CLASS_UP_TYPE_WIN");
				break;
			}
			// The result needs both a known type and a positive threshold, so a type with a 0
			// condition gives an empty string.
			if(!string.IsNullOrEmpty(key) && ClassUpCondition > 0)
			{
				st_text = string.Format(key,string.Format("{0:n0}",ClassUpCondition));
			}
			return st_text;
		}
	}
	public string UserClassDownText
	{
		get{
			string st_text = string.Empty;
			string key = string.Empty;
			switch((PvPClassChangeType)ClassDownType)
			{
			case PvPClassChangeType.RANK:
				key = UIManager.LocalizeKey("PVP_USER_CLASS_DOWN_TYPE_RANK");
				break;
			case PvPClassChangeType.WIN_LOSE:
				key = UIManager.LocalizeKey("PVP_USER_CLASS_DOWN_TYPE_LOSE");
				break;
			}
			if(!string.IsNullOrEmpty(key) && ClassDownCondition > 0)
			{
				st_text = string.Format(key,string.Format("{0:n0}",ClassDownCondition));
			}
			return st_text;
		}
	}
	public string UserStatusChangeText
	{
		get{
			string st_up = UserClassUpText;
			string st_down = UserClassDownText;
			string st_ret = string.Empty;
			// The slash depends on the types, not the texts. Up "A" and down "B" give "A/B", and
			// an up rule alone gives "A".
			if(ClassUpType != 0 && ClassDownType != 0)
			{
				st_ret = st_up+"/"+st_down;
			}
			else
			{
				st_ret = st_up+st_down;
			}
			return st_ret;
		}
	}
	
	#region Helper:
	public void SetupOwnClassIcon(UISprite ClassIcon)
	{
		SetupClassIcon( ClassIcon,PvpClass );
	}
	/// <summary>
	/// Example: Class 3 casts to PvPClass.S and sets "rank_S". A number with no enum member is
	/// written as digits, as in "rank_12".
	/// </summary>
	public static void SetupClassIcon(UISprite ClassIcon, int Class)
	{
		string name = ((PvPUserData.PvPClass)Class).ToString();
		ClassIcon.spriteName = "rank_"+name;
	}
	
	/// <summary>
	/// Uses the same naming as SetupClassIcon, for callers that need the name without a sprite.
	/// </summary>
	public static string GetClassIconSpriteName(int Class)
	{
		return "rank_"+((PvPUserData.PvPClass)Class).ToString();
	}
	#endregion
}
