/*
 * Collects everything a finished dungeon run reports: money and experience totals, arena points,
 * reward and drop lists, event and score data, unlock results and the users who played. The static
 * response_WORLD_END_DUNGEON builds one instance from the server's JSON reply. It reads each key
 * with a default of 0 or empty, so absent keys leave zero values, and it groups rewards by asset
 * category. It also saves the stage id to ElestPrefs when the run is a first clear. The nested
 * UserData struct holds one player's summary for the result screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonResultData
{
	public DungeonResultData ()
	{
		totalMoney = 0;
		TotalExp = 0;
		TotalMonsterExp = 0;
		monsterExpList = new Dictionary<int, int>();
		AbilityDropList = new Dictionary<int, int>();
		RewardList = new Dictionary<int, List<DungeonRewardData>>();
		eventDropDataList = new List<DungeonEventDropData>();
		refundStamina = 0;
		// -1 marks that no mirage unlock came back; the parser overwrites both values only when a
		// mirageUnlock object is present.
		mirageUnlockMonster = -1;
		mirageStageId = -1;
        PlayUserList = new List<UserData>();
	}
	
	public int totalMoney {get; set;}
	
	public int TotalExp {get; set;}

	public int TotalMonsterExp {get; set;}

	public int arenaBeforePt {get; set;}

	public int arenaAddArenaPt {get; set;}

	public int arenaWinBonusPt {get; set;}

	public int rankingFlg {get; set;}

	public Dictionary<int, int> monsterExpList {get; set;}

	public Dictionary<int, int> AbilityDropList {get; set;}

	public float afterSecretAbilityPercent {get; set;}

	public int bonusAbilityPercent {get; set;}

	public int highScore {get; set;}

	public int[] ChallengeComplete {get; set;}

	public int eventBonusRate {get; set;}

	public int refundStamina {get; set;}
	
	//途中で無敵解除し全滅したリザルトかどうか
	public bool IsTimeOutGame {get; set;}
	public string CutBackMsg {get; set;}

	public int StageId {get; set;}

	public bool FirstClearFlg {get; set;}

	/// <summary>
	/// The constructor does not set this, so it is null until response_WORLD_END_DUNGEON assigns a
	/// fresh list.
	/// </summary>
	public List<ScoreData> scoreDataList {get; set;}

	public Dictionary<int, List<DungeonRewardData>> RewardList { get; set; }

	public ExtraRewardOverall extraRewardOverall { get; set; }

	public List<DungeonEventDropData> eventDropDataList { get; set; }

	public int unlockArtifactSlotNum {get; set;}

	public int mirageUnlockMonster {get; set;}

	public int mirageStageId { get; set; }

	public int mirageUnlockLayer {get; set;}

    public int UnLockExAbilityID { get; set; }

    public int UnlockExAbilityMonsterCategoryId { get; set; }

    public bool BonusInfoFlg { get; set; }

    public List<UserData> PlayUserList { get; private set; }

	/// <summary>
	/// Scans the event drops for any entry whose prizeCategory equals the DP prize category and
	/// stops at the first match; an empty list gives false.
	/// </summary>
	public bool HasEventResult()
	{
		for( int i = 0; i < eventDropDataList.Count; i++ ) {
			if( eventDropDataList[i].prizeCategory == (int)EventDropData.PRIZE_CATEGORY.DP ) {
				return true;
			}
		}
		return false;
	}

	public bool HasAdviceResult { get; set; }

	public int[] adviceResultData {get; set;}

    public static DungeonResultData response_WORLD_END_DUNGEON( JSONObject json )
    {
        // A null reply logs a warning and returns null, so callers must check the result before
        // use.
        if( json == null ) { 
			Debug.LogWarning( "in the world end dungeon. json is null!!" );
			return null;
		}

        var result = new DungeonResultData();
        result.totalMoney 				  = json.GetInt( "totalMoney", 0 );
		result.TotalExp 				  = json.GetInt( "totalExp", 0 );
		result.TotalMonsterExp 			  = json.GetInt( "totalMonsterExp", 0 );
		result.arenaBeforePt			  = json.GetInt( "beforePt", 0 );
		result.arenaAddArenaPt			  = json.GetInt( "addPt", 0 );
		result.arenaWinBonusPt			  = json.GetInt( "winBonusPt", 0 );
		result.eventBonusRate			  = json.GetInt( "eventBonusRate", 0 );
		result.ChallengeComplete		  = json.GetIntArray( "challengeStatusList" );
		result.HasAdviceResult		      = json.GetInt("winAdviceFlg", 0) > 0;
		result.adviceResultData		      = json.GetIntArray("winAdviceList");
		result.afterSecretAbilityPercent  = json.GetFloat( "afterSecretAbilityPercent", 0 );
        result.bonusAbilityPercent = json.GetInt( "bonusAbilityPercent", 0 );
        result.rankingFlg = json.GetInt( "rankingFlg", 0 );
        result.refundStamina = json.GetInt("refundStamina", 0);
        // Only the exact value 1 counts here, whereas the first-clear and advice flags accept any
        // value above 0.
        result.IsTimeOutGame = json.GetInt( "isTimeOutGame", 0 ) == 1;
        result.CutBackMsg = json.GetString( "cutBackMsg", string.Empty );
        result.StageId = json.GetInt("stageId", 0);
        result.FirstClearFlg = json.GetInt("firstClearFlg", 0) > 0;
        result.UnLockExAbilityID = json.GetInt( "unlockExAbilityId", 0 );
        result.UnlockExAbilityMonsterCategoryId = json.GetInt( "unlockExMonsterCategory", 0 );
        // A first clear records this stage id in ElestPrefs and saves it at once, so the write
        // happens during parsing, before any caller sees the result.
        if( result.FirstClearFlg ) {
            ElestPrefs.SetInt("FIRST_CLEAR_STAGE_ID", result.StageId);
            ElestPrefs.Save();
        }

		var mirageUnlockJson = json.GetJSONObject( "mirageUnlock" );
		if ( mirageUnlockJson != null ) {
			result.mirageUnlockMonster = mirageUnlockJson.GetInt( "monsterId", 0 );
			result.mirageUnlockLayer = mirageUnlockJson.GetInt( "layerId", 0 );
			result.mirageStageId = mirageUnlockJson.GetInt( "stageId", 0 );
		}
		JSONObject eventDropJson = json.GetJSONObject( "eventDropList" );
		if( eventDropJson != null ) {
			// Entries are read only when IsProperArray accepts the list for the named key;
			// otherwise the event drops stay empty.
			if( eventDropJson.IsProperArray( "eventType" ) ) {
				for( int i = 0; i < eventDropJson.Count; i++ ) {
					result.eventDropDataList.Add( new DungeonEventDropData( eventDropJson[i] ) );
				}
			}
		}

		var abilityDropJson = json.GetJSONObject("abilityDropList");
		if( abilityDropJson != null ) {
			if( abilityDropJson.IsProperArray( "userMonsterId" ) ) {
				for(int i = 0; i < abilityDropJson.Count; i++ ) {
					var userMonsterId = abilityDropJson[i].GetInt( "userMonsterId", 0 );
					var abilityId = abilityDropJson[i].GetInt("abilityId",0);
					// The dictionary is keyed by user monster id, so two drops for the same id
					// throw from Dictionary.Add and stop the parse.
					result.AbilityDropList.Add( userMonsterId, abilityId );
				}
			}
		}
		result.extraRewardOverall = ExtraRewardOverall.CreateExtraRewardsByJson(json);

		JSONObject json_prizes = json.GetJSONObject( "prizeList" );
		if( json_prizes != null ) {
			if( json_prizes.IsProperArray( "prizeCategory" ) ) {
				for( int i = 0; i < json_prizes.Count; i++ ) {
					// Groups rewards by assetCategory in arrival order. For example, categories 3,
					// 5, 3 give key 3 holding the first and third rewards and key 5 holding the
					// second.
					var inst = new DungeonRewardData( json_prizes[i] );

					if (result.RewardList.ContainsKey(inst.assetCategory)) {
						result.RewardList[inst.assetCategory].Add(inst);
					} else {
						var instlist = new List<DungeonRewardData>();
						instlist.Add(inst);
						result.RewardList.Add( inst.assetCategory, instlist);
					}
				}
			}
		}

		JSONObject json_monsterExpList = json.GetJSONObject( "monsterExpList" );
		if( json_monsterExpList != null ) {
			if( json_monsterExpList.keys != null ) {
				// Object keys are monster ids as text; int.Parse throws on a key that is not a
				// whole number.
				foreach (string key in json_monsterExpList.keys) result.monsterExpList.Add(int.Parse(key), json_monsterExpList.GetInt(key,0));
			}
		}

		// Without the field, highScore keeps its default of 0.
		if( json.HasField("highScore") ) {
			result.highScore = json.GetInt("highScore",0);
		}

		result.scoreDataList = new List<ScoreData> ();
		JSONObject jsonScore = json.GetJSONObject ("scoreEventData");
		if (jsonScore != null) {
			for(int i = 0; i < jsonScore.Count; i++) {
				var newData = new ScoreData();
				// Each entry is read as a pair: element 0 is the message key and element 1 is the
				// score. The score may arrive as a numeric string or as a number, and any other
				// kind leaves Score unassigned.
				if( jsonScore[i][1].IsString ) {
					newData.Score = int.Parse(jsonScore[i][1].str);
				}
				else if( jsonScore[i][1].IsNumber ) {
					// A JSON number is cast to int, which drops any fractional part; for example,
					// 12.9 becomes 12.
					newData.Score = (int)jsonScore[i][1].n;
				}

				newData.MessageKey = jsonScore[i][0].str;
				result.scoreDataList.Add( newData );
			}
		}
		result.unlockArtifactSlotNum = json.GetInt("unlockedAfSlotCnt", 0);
		result.BonusInfoFlg = json.GetInt( "bonusInfoFlg", 0 ) > 0;

        // Each entry of userList becomes one UserData, appended to the list created in the
        // constructor.
        if( json.HasField( "userList" ) ) {
            var userList = json.GetJSONObject( "userList" );
            if( userList != null ) {
                for( int i = 0; i < userList.Count; i++ ) {
                    result.PlayUserList.Add( new DungeonResultData.UserData( userList[i] ) );
                }
            }
        }
        return result;
    }

    /// <summary>
    /// リザルトに表示するユーザー情報
    /// </summary>
    public struct UserData
	{
        /// <summary>
        /// Missing keys give 0 or an empty nickname. The properties have private setters, so the
        /// values are fixed once built.
        /// </summary>
        public UserData( JSONObject json )
        {
            UserId = json.GetInt("userId", 0);
            Level = json.GetInt("level", 0);
            NickName = json.GetString("nickname", string.Empty);
            FrameId = json.GetInt("frameId", 0);
            PlayMonsId = json.GetInt("playMonsterId", 0);
            MStatBf = json.GetInt("mStatBf", 0);
            GuildId = json.GetInt("guildId", 0);
            TrophyNum = json.GetInt("trophy", 0);
        }

        public int UserId { get; private set; }

        public int Level { get; private set; }

        public string NickName { get; private set; }

        public int FrameId { get; private set; }

        public int PlayMonsId { get; private set; }

        public int MStatBf { get; private set; }

        public int GuildId { get; private set; }

        public int TrophyNum { get; private set; }

        public void Dump()
        {
            Debug.Log( "<color=orange>UserId:" + UserId + " Level:" + Level +
                " NickName:" + NickName + " FrameId:" + FrameId +
                " PlayMonsId:" + PlayMonsId + " MStatBf:" + MStatBf + " GuildId:" + GuildId + "</color>" );
        }
    }
}
