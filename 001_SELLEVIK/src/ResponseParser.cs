/*
 * Parses server JSON into response objects and turns them into client data. The dungeon floor
 * monster AI skill, user material and user profile responses each copy named fields from a
 * JSONObject in their constructor and build a client object on request. The material and user
 * responses return early, leaving defaults, when the JSON is null or lacks its id key. A separate
 * behaviour saves screenshots at a fixed capture frame rate while Space is held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using JsonFx;
using JsonFx.Json;

using MAP = System.Collections.Generic.Dictionary<string,object>;
using ARRAY = System.Collections.Generic.List<object>;
using Facebook;

/// <summary>
/// Holds one enemy AI skill as sent by the server, keyed by worldEnemyAiSkillId.
/// </summary>
public class response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER_AI_SKILL : responseBase
{
	public int worldEnemyAiSkillId;
	public string	name;
	public string	description;
	public int type;
	public int attribute;
	public int tribe;
	public int target;
	public int targetNumMin;
	public int targetNumMax;
	public int motionCountMin;
	public int motionCountMax;
	public int effectiveTimeMin;
	public int effectiveTimeMax;
	public int pointMin;
	public int pointMax;
	public int puzzlePieceBefore;
	public int puzzlePieceAfter;
	public int viewFlg;
	public int detailViewFlg;
	public int range_type;
	public int size;
	public int num;
	public int target_type;
	public int target_attribute;
	public int target_detail;
	public int result_type;
	public int result_attribute;
	public int result_detail;
	public int turn;
	public int point;
	public int hp;
	public string puzzleBoardForm;
    public response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER_AI_SKILL( JSONObject json )
    {
        worldEnemyAiSkillId = json.GetInt("worldEnemyAiSkillId");
        name = json.GetString("name");
        description = json.GetString("description");
        type = json.GetInt("type");
        attribute = json.GetInt("attribute");
        tribe = json.GetInt("tribe");
        target = json.GetInt("target");
        targetNumMin = json.GetInt("targetNumMin");
        targetNumMax = json.GetInt("targetNumMax");
        motionCountMin = json.GetInt("motionCountMin");
        motionCountMax = json.GetInt("motionCountMax");
        effectiveTimeMin = json.GetInt("effectiveTimeMin");
        effectiveTimeMax = json.GetInt("effectiveTimeMax");
        pointMin = json.GetInt("pointMin");
        pointMax = json.GetInt("pointMax");
        puzzlePieceBefore = json.GetInt("puzzlePieceBefore");
        puzzlePieceAfter = json.GetInt("puzzlePieceAfter");
        viewFlg = json.GetInt("viewFlg");
        detailViewFlg = json.GetInt("detailViewFlg");
        // From here on, snake_case fields are read from camelCase keys, e.g. range_type from
        // rangeType.
        range_type = json.GetInt("rangeType");
        size = json.GetInt("size");
        num = json.GetInt("num");
        target_type = json.GetInt("targetType");
        target_attribute = json.GetInt("targetAttribute");
        target_detail = json.GetInt("targetDetail");
        result_type = json.GetInt("resultType");
        result_attribute = json.GetInt("resultAttribute");
        result_detail = json.GetInt("resultDetail");
        turn = json.GetInt("turn");
        point = json.GetInt("point");
        hp = json.GetInt("hp");
        puzzleBoardForm = json.GetString("puzzleBoardForm");
    }

    //  master dataに変換
    public DungeonFloorMonsterAISkill CreateDungeonFloorMonsterAISkill( )
    {
        // Only the fields assigned below are carried over; name, description, the view flags and
        // the puzzle piece values remain on this response object.
        DungeonFloorMonsterAISkill	data = new DungeonFloorMonsterAISkill();
        
        data.WorldEnemyAiSkillId = worldEnemyAiSkillId;
        data.Type	= type;
        data.Attribute	= attribute;
        data.Tribe	= tribe;
        data.Target	= target;
        data.TargetNumMin	= targetNumMin;
        data.TargetNumMax	= targetNumMax;
        data.MotionCountMin	= motionCountMin;
        data.MotionCountMax	= motionCountMax;
        data.EffectiveTimeMin	= effectiveTimeMin;
        data.EffectiveTimeMax	= effectiveTimeMax;
        data.PointMin	= pointMin;
        data.PointMax	= pointMax;
        data.Range_type	= range_type;
        data.Size	= size;
        data.Num	= num;
        data.Target_type	= target_type;
        data.Target_attribute	= target_attribute;
        data.Target_detail	= target_detail;
        data.Result_type	= result_type;
        data.Result_attribute	= result_attribute;
        data.Result_detail	= result_detail;
        data.Turn	= turn;
        data.Point	= point;
        data.Hp	= hp;
        data.PuzzleBoardForm	= puzzleBoardForm;

        return	data;
    }
}

public class response_MATERIAL_DATA : responseBase {
    public int			material_id;
	public int			material_code;
	public int		    user_material_id;
	public int			material_num;

    public response_MATERIAL_DATA(JSONObject json)
    {
		// jsonは素のデータのみ
        if (json == null || !json.HasField("userMaterialId"))
        {
			// Returning early leaves every field at 0, so CreateUserMaterialData then builds an
			// object of zeros.
			return;
        }
		
        user_material_id = json.GetInt("userMaterialId");
        material_id = json.GetInt("materialId");
        material_code = json.GetInt("materialCode");
        material_num = json.GetInt("materialNum");
    }

    /// <summary>
    /// Can be called whether or not parsing succeeded; it copies the four fields as they stand.
    /// </summary>
    public userMaterialData CreateUserMaterialData() {
        return new userMaterialData() {
            UserMaterialId = user_material_id,
            MaterialId = material_id,
            MaterialCode = material_code,
            MaterialNum = material_num
        };
    }
}

public class response_USER_DATA : responseBase
{
    public int userId;
    public string userCode;
    public int level;
    public string nickname;
    public string description;
    public string lastLoginTime;
    public string loginTime;
    public int loginTimeSort;
    public int starPiece;
    public int stamina;
    public int staminaMax;
    public int recovery;
    public int exp;
    public int gamemoney;
    public int friendPoint;
    public int unitLimitMax;
    public int friendLimitMax;
    public int deckMaxCost;
    public int gemePlayTime;
    public int loginCount;
    public int frameId;
    private int missionNum;
    /// <summary>
    /// Maps item id to count; filled only when the JSON has an itemList field.
    /// </summary>
    private Dictionary<int, int> itemList = new Dictionary<int, int>(); // アイテム保持状態

    public response_USER_DATA(JSONObject json)
    {
        if (json == null || !json.HasField("userId"))
        {
            // An early return leaves numbers at 0, strings null and itemList empty.
            return;
        }

        userId = json.GetInt("userId");
        userCode = json.GetString("userCode");
        level = json.GetInt("level");
        nickname = json.GetString("nickname");
        description = json.GetString("description");
        lastLoginTime = json.GetString("lastLoginTime");
        loginTime = json.GetString("loginTime");
        loginTimeSort = json.GetInt("loginTimeSort");
        starPiece = json.GetInt("starPiece");
        stamina = json.GetInt("stamina");
        staminaMax = json.GetInt("staminaMax");
        recovery = json.GetInt("recovery");
        exp = json.GetInt("exp");
        gamemoney = json.GetInt("gamemoney");
        friendPoint = json.GetInt("friendPoint");
        unitLimitMax = json.GetInt("unitLimitMax");
        friendLimitMax = json.GetInt("friendLimitMax");
        deckMaxCost = json.GetInt("deckMaxCost");
        gemePlayTime = json.GetInt("gemePlayTime");
        loginCount = json.GetInt("loginCount");
        missionNum = json.GetInt("missionNum");
        frameId = json.GetInt("frameId");
        
        // 所持アイテムデータ
        if (json.HasField("itemList"))
        {
            JSONObject itemListJson = json.GetJSONObject("itemList");

            // itemList is walked by index, with each entry giving itemId and num. A repeated
            // itemId makes Dictionary.Add throw ArgumentException, which ends the constructor.
            for (int i = 0; i < itemListJson.Count; i++)
            {
                int itemId = itemListJson[i].GetInt("itemId");
                int num = itemListJson[i].GetInt("num");
                itemList.Add(itemId, num);
            }
        }
    }

    /// <summary>
    /// Builds the client userData from the parsed values; lastLoginTime, loginTime, loginTimeSort,
    /// gemePlayTime and loginCount are not copied.
    /// </summary>
    public userData CreateUserData()
    {
        userData _user = new userData();
        _user.UserId = userId;
        _user.UserCode = userCode;
        _user.Lv = level;
        _user.Name = nickname;
        _user.Description = description;
        _user.StarPiece = starPiece;
        _user.Stamina = stamina;
        _user.StaminaMax = staminaMax;
        _user.RecoverySec = recovery;
        _user.Exp = exp;
        _user.Gamemoney = gamemoney;
        _user.FriendPoint = friendPoint;
        _user.UnitLimitMax = unitLimitMax;
        _user.FriendLimitMax = friendLimitMax;
        // deckMaxCost becomes PartyCostMax, the cap that CheckDataForMarquee's cost check reads.
        _user.PartyCostMax = deckMaxCost;
        _user.ItemList = itemList;
        _user.missionNum = missionNum;
        _user.FrameId = frameId;
        // Called last, after every value, including stamina and recovery, is set on _user.
        _user.FixTimeForStaminaRecovery();
        return _user;
    }
}

/// <summary>
/// Saves PNG screenshots into folderName while Space is held.
/// </summary>
public class CaptureScreenshotManager : MonoBehaviour
{

    public int framerate = 30;
    public int scale = 1;
    public string folderName = "CapturedScreenshots";

    // Use this for initialization
    void Start()
    {
        // Setting captureFramerate makes game time advance by 1/framerate per frame regardless of
        // real time, so a value of 30 gives steps of about 0.033 seconds between captures.
        Time.captureFramerate = framerate;

        // CreateDirectory makes the folder relative to the working directory and does nothing if
        // it already exists.
        System.IO.Directory.CreateDirectory(folderName);
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, so one screenshot is requested per frame,
        // not one per press.
        if (Input.GetKey(KeyCode.Space))
        {
            // The timestamp runs from a two-digit year down to milliseconds, with the hour on a
            // 12-hour clock.
            string filename = folderName + "/Screenshot" + System.DateTime.Now.ToString("yyMMdd-hhmmssfff") + ".png";
            // scale is passed as the supersize factor, so a value of 2 saves an image at twice the
            // screen resolution.
            Application.CaptureScreenshot(filename, scale);

        }
    }
}
