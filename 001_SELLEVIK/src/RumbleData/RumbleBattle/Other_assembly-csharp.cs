/*
 * Shared data shapes for multiplayer lobbies, rumble battles, gacha visuals, scrolling and
 * championship screens, declared as plain structs, enums, constants and interfaces with no method
 * bodies. Monster data nests: DeckData holds a MultiUserMonsterData, which holds a
 * MultiBrotherMonster and a BattleWeaponData. Both monster structs carry asset bundle info in a
 * string-keyed dictionary. UserStr collects string constants for field names, many in both a long
 * and a short spelling. The championship interfaces pair a screen with sub screens: each sub
 * screen is initialized with the screen and a parameter dictionary, and is entered and left
 * through coroutine enumerators.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two bounds with no check between them; a default instance has both at zero, and nothing here
/// keeps min no greater than max.
/// </summary>
internal struct Range
{
	public float min;

	public float max;
}

public enum DeviceGradeVal
{
	NONE,
	NORMAL,
	SAFEMODE
}

public struct DeckData
{
	public int userMonsterId;

	public MultiUserMonsterData userMonserData;
}

public struct SelectMonster
{
	public List<int> UserID;

	public List<int> position;

	public List<int> userMonsterId;
}

public interface MonsterAuraEffectUser
{
	void SetupMonsterAura();
}

public struct UserStatus
{
	public enum BRO_STAT_DISP_BF
	{
		MISSION_CLEARABLE = 1
	}

	/// <summary>
	/// Reserved values for distance are -2, -1 and 0; a default UserStatus has distance 0, the same
	/// value as DISTANCE_VALUE_OVER_COUNT.
	/// </summary>
	public const int DISTANCE_VALUE_GPS_ERROR = -2;

	public const int DISTANCE_VALUE_NONE = -1;

	public const int DISTANCE_VALUE_OVER_COUNT = 0;

	public int userId;

	public int arenaClassId;

	public string nickName;

	public int frameId;

	public int titleId;

	public int distance;

	public bool IsExistBrother;

	/// <summary>
	/// Null in a default instance, and nothing here ties its contents to IsExistBrother, so check
	/// both before reading it.
	/// </summary>
	public int[] BrotherIDList;

	public int broStatDispBf;
}

/// <summary>
/// A struct, so assignment copies every field, but the string, the assetData dictionary and the
/// dictionary inside BrotherMonterData stay shared references; in a default instance they are null.
/// </summary>
public struct MultiUserMonsterData
{
	public int userMonsterId;

	public int userId;

	public int monsterId;

	public int level;

	public int levelLimitPlus;

	public int ex;

	public int levelEx;

	public int nextLevelEx;

	public int hp;

	public int attack;

	public int actionSkillId;

	public int abilityUnlockFlg1;

	public bool ExAbilityUnlock;

	public int souls;

	public int statusFlgs;

	public string secretAbilityPercent;

	public Dictionary<string, AssetBundleVersionInfo> assetData;

	public MultiBrotherMonster BrotherMonterData;

	public BattleWeaponData weaponData;
}

public struct MultiBrotherMonster
{
	public int UpGradeMonsterID;

	public int UpGradeAttack;

	public int UpGradeHP;

	public int UpGradeLv;

	public Dictionary<string, AssetBundleVersionInfo> assetData;
}

public static class UserStr
{
	public const string ERROR_CODE = "errorCode";

	public const string NOTICE = "notice";

	public const string ROOM_DETAIL = "roomUserListDetail";

	public const string BEGINNER_FLAG = "beginner";

	public const string STATUS = "status";

	public const string DECK_DATA = "deckData";

	public const string USER_MULTI_STATUS = "userMultiPlayStatusId";

	public const string USER_ID = "userId";

	public const string DECK_NUM = "deckNum";

	public const string LAST_ROOM_ID = "lastRoomId";

	public const string NICK_NAME = "nickName";

	public const string FRAME_ID = "frameId";

	public const string TITLE_ID = "titleId";

	public const string ARENA_CLASS_ID = "arenaClassId";

	public const string MATCHING_STATUS = "matchingStatus";

	public const string RESET_KICK_COUNT = "restKickCnt";

	public const string LINE_BONUS = "positionBonusFlg";

	public const string EVENT_ID = "eventId";

	public const string POSITION = "position";

	public const string USER_MONSTER_ID = "userMonsterId";

	public const string USER_MONSTER_DATA = "userMonsterData";

	public const string MONSTER_ID = "monsterId";

	public const string LEVEL = "level";

	public const string LEVEL_LIMIT_PLUS = "levelLimitPlus";

	public const string EX = "ex";

	public const string LEVEL_EX = "levelEx";

	public const string NEXT_LEVEL_EX = "nextLevelEx";

	public const string HP = "hp";

	public const string ATTACK = "attack";

	public const string ABILITY_UNLOCK_FLAG = "abilityUnlockFlg1";

	public const string SOULS = "souls";

	public const string STATUS_FLAGS = "statusFlgs";

	public const string ASSET_DATA = "assetData";

	public const string ROOM_LIST = "roomList";

	public const string STAGE_ID = "stageId";

	public const string STAGE_NAME = "stageName";

	public const string LEADER_USER_ID = "leaderUserId";

	public const string ROOM_USER_COUNT = "roomUserCnt";

	public const string MULTI_ROOM_ID = "multiPlayRoomId";

	public const string ROOM_ID = "roomId";

	public const string MOOD = "mood";

	public const string PREFERENCE = "preference";

	public const string ROOM_TYPE = "roomType";

	public const string GUILD_ROOM = "gdRoomFlg";

	public const string TARGET_ROOM_ID = "targetRoomId";

	public const string NEW_ROOM_FLAG = "newRoomFlg";

	public const string BOSS_MONSTER_ID = "bossMonsterId";

	public const string ERROR_MESSAGE = "errorMsg";

	public const string ACTIVITY_ID = "activityId";

	public const string LAT = "lat";

	public const string LNG = "lng";

	public const string WEB_SOCKET_INDEX = "wsNo";

	public const string CLOSE_TYPE = "closeType";

	public const string SEED_ID = "seedId";

	public const string LOCK = "lock";

	public const string PASSWORD = "pass";

	public const string RESULT = "result";

	public const string USE_LIFE = "useStamina";

	public const string BET_NUM = "betNum";

	/// <summary>
	/// Some short keys equal long ones: LATITUDE_SHORT and LAT are both "lat", and LONGITUDE_SHORT
	/// and LNG are both "lng", so either name gives the same key.
	/// </summary>
	public const string DECK_DATA_SHORT = "dd";

	public const string STATUS_SHORT = "st";

	public const string NICK_NAME_SHORT = "nm";

	public const string ARENA_CLASS_ID_SHORT = "ac";

	public const string USER_MONSTER_DATA_SHORT = "umd";

	public const string USER_MONSTER_ID_SHORT = "um";

	public const string MONSTER_ID_SHORT = "m";

	public const string LEVEL_SHORT = "lv";

	public const string ATTACK_SHORT = "at";

	public const string ABILITY_UNLOCK_FLAG_SHORT = "ul";

	public const string SOULS_SHORT = "so";

	public const string ROOM_DETAIL_SHORT = "ruld";

	public const string ROOM_USER_COUNT_SHORT = "ruc";

	public const string ASSET_DATA_SHORT = "as";

	public const string USER_ID_SHORT = "ui";

	public const string LATITUDE_SHORT = "lat";

	public const string LONGITUDE_SHORT = "lng";

	public const string USER_DISTANCE_STATUS_SHORT = "nb";

	public const string BROTHER_MONSTER_SHORT = "bd";

	public const string BROTHER_FLAG = "bf";

	public const string BROTHER_LIST_SHORT = "bl";

	public const string FRAME_ID_SHORT = "fi";

	public const string TITLE_ID_SHORT = "ti";

	public const string BROTHER_STAT_BF_SHORT = "bbf";

	public const string ARTIFACT_DECK_SHORT = "ad";

	public const string ASSET_BUNDLE_HASH_SHORT = "hs";

	public const string ASSET_BUNDLE_HASH_ANDROID = "hsa";

	public const string ASSET_BUNDLE_HASH_IOS = "hsi";

	public const string ASSET_BUNDLE_VERSION_SHORT = "vr";

	public const string CHAT_ROOM_ID = "cId";

	public const string EX_ABILITY_UNLOK_SHORT = "ule";
}

public enum GachaBallShape
{
	BALL,
	BOX
}

public enum GachaBallEffect
{
	None,
	Thunder
}

public enum GachaBallType
{
	Normal,
	Silver,
	Gold,
	Rainbow,
	RareRainbow,
	SuperRainbow,
	/// <summary>
	/// Not a real type: as the last member it equals 6, the count of the members before it, so it
	/// fits as a size for per-type arrays; add new types above it.
	/// </summary>
	BALL_TYPE_COUNT
}

public struct LobbyData
{
	public int LobbyID;

	public int HostID;

	public int StageID;

	public int wsNo;

	public int LobbyUserNum;

	public int mood;

	public int preference;

	public int MainAttribute;

	public string StageName;

	public string HostName;

	public int frameId;

	public int titleId;

	public string Message;

	public bool IsBeginner;

	public bool IsNewRoom;

	public WorldStageMasterData StageData;

	public int PriorityPoint;

	public string ChatRoomId;
}

public struct BasicData
{
	public int DungeonID;

	public int GameMode;

	public int tutorialSequence;

	public int StageEventType;
}

namespace RumbleData.RumbleBattle
{
	/// <summary>
	/// Each of these four state enums begins with NONE at 0, so an unassigned field or a default
	/// struct member reads as NONE.
	/// </summary>
	public enum RumbleMainState
	{
		NONE,
		LOBBY,
		MATCHING,
		PARTY_SELECT,
		GAME
	}

	public enum RumbleLobbyState
	{
		NONE,
		PREPARE_CREATE_LOBBY,
		PREPARE_ENTRY,
		WAIT_MATCHING,
		SELECT_PARTY,
		BATTLE_READY,
		FINISH_LOBBY
	}

	public enum RumbleGameState
	{
		NONE,
		LOADING,
		LOAD_FINISH
	}

	public enum RumbleUserType
	{
		NONE,
		LEADER,
		MEMBER
	}

	public interface RumbleDataCommon
	{
		void ResetData();
	}
}

internal enum ScrollState
{
	Idle,
	SpeedUp,
	Constant,
	SlowDown,
	Stop
}

internal enum StopScrollRequest
{
	None,
	Stop,
	SuddenStop
}

/// <summary>
/// Being a struct, an element read into a local or taken from a List is a copy; changing start on
/// that copy leaves the stored element unchanged until it is written back.
/// </summary>
internal struct Ground
{
	public Transform tr;

	public UISprite sprite;

	public Point start;
}

internal enum FadingState
{
	Idle,
	Fading
}

/// <summary>
/// IsButtonPressed and IsEntry have setters, so any holder of this interface, including sub screens
/// given it in Initialize, can change them.
/// </summary>
public interface IScreenChampionship
{
	UIScreen UI
	{
		get;
	}

	PvPInfomation.RoundType CurrentRound
	{
		get;
	}

	ScreenChampionship.SubScreen CurrentSubScreen
	{
		get;
	}

	ScreenChampionship.ChampionshipDisplayInfo DisplayInfo
	{
		get;
	}

	bool IsButtonPressed
	{
		get;
		set;
	}

	bool IsChangingSubScreen
	{
		get;
	}

	bool IsEntry
	{
		get;
		set;
	}

	void CallTopAPI();

	/// <summary>
	/// The false default for isRefresh is applied at compile time from the type the call goes
	/// through, so a call on the concrete class uses that class's own default.
	/// </summary>
	void ChangeSubScreen(ScreenChampionship.SubScreen targetSubScreen, bool isRefresh = false);

	void OnBack();

	void OnBack(bool isRefresh);
}

/// <summary>
/// The lowercase gameObject matches Unity's Component property, so a MonoBehaviour implementer
/// satisfies it with its inherited member.
/// </summary>
public interface IChampionshipSubScreen
{
	GameObject gameObject
	{
		get;
	}

	bool CanUpdate
	{
		get;
	}

	void Initialize(IScreenChampionship screen, Dictionary<string, object> param);

	/// <summary>
	/// Both transitions return IEnumerator so they can run as coroutines; the callback is optional
	/// and null by default.
	/// </summary>
	IEnumerator EnterSubScreen(System.Action callback = null);

	IEnumerator LeaveSubScreen(System.Action callback = null);
}

public interface IRewardItem
{
	EventCompletionRewardData.RewardStatus Status
	{
		get;
	}

	string Title
	{
		get;
	}

	string Message
	{
		get;
	}

	int AssetCategoryId
	{
		get;
	}

	int AssetValue
	{
		get;
	}

	int AssetNum
	{
		get;
	}

	int RequiredAssetNum
	{
		get;
	}

	string DisplayRequiredNum
	{
		get;
	}
}

public interface IMissionRewardMonster
{
	userMonsterData BaseMonster
	{
		get;
	}

	int HitMonsterId
	{
		get;
	}

	int HitSouls
	{
		get;
	}

	/// <summary>
	/// This is the only settable member here, so this list can be replaced after the object is
	/// built.
	/// </summary>
	List<AssetData> SoulOverItems
	{
		get;
		set;
	}
}

public enum SendCategory
{
	VIA_SERVER,
	FROM_SENDER,
	FROM_RECEIVER,
	SEND_ONCE,
	CONTINUOUS
}

/// <summary>
/// NONE is -1, so the other members run from 0 to 3, and a default-initialized value is FOR_MULTI,
/// not NONE.
/// </summary>
public enum SOCKET_INDEX_TYPE
{
	NONE = -1,
	FOR_MULTI,
	FOR_PVP,
	FOR_RUMBLE,
	FOR_CHAMPIONSHIP
}

public enum UserType
{
	NONE,
	HOST,
	GUEST
}

public enum WAV_HEADER_INFO
{
	CHANNELS,
	SAMPLES
}
