/*
 * Holds one solo tower event parsed from server JSON: countdowns, stamina, messages, banner
 * images, floors with their bosses and abilities, and ranking rewards. UpdateData copies whichever
 * fields are present and registers each floor monster's asset bundle in the shared user temporary
 * data. It then stamps the moment of parsing. The time queries subtract the seconds elapsed since
 * that stamp from the server's countdowns, so they depend on the last UpdateData call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoloTowerInfo
{
	public SoloTowerInfo (JSONObject json)
	{
		UpdateData(json);
	}

	/// <summary>
	/// Counts down to whichever ends first, the term or the event. Example: with
	/// termRemainingSecond 600, remainingSecond 900 and 100 seconds since parsing, min(600, 900) −
	/// 100 = 500; negative results become 0. Both readings use DateTime.Now, so only their
	/// difference matters.
	/// </summary>
	public int GetSpeedClearRemainingSec () {
		TimeSpan ts = DateTime.Now-new DateTime(1970,1,1);
		int now = (int)ts.TotalSeconds;
		int elapsed = now - creationTimeStamp; // now - when we created this Info
		int closeTime = termRemainingSecond < remainingSecond ? termRemainingSecond : remainingSecond;
		int remaining = closeTime - elapsed;
		remaining = remaining < 0 ? 0 : remaining;
		return remaining;
	}

	/// <summary>
	/// True as soon as one reward is classed by ResultItem.GetRewardType as a score-clear reward.
	/// </summary>
	public bool HasScoreRankingReward () {
		for (int i = 0; i < rankingRewardList.Count; i++) {
			if (ResultItem.GetRewardType(rankingRewardList[i].prizeCategory, rankingRewardList[i].prizeId) == ResultItem.REWARD_TYPE.REWARD_SCORE_CLEAR) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the score-clear rewards in list order, or an empty list when there are none.
	/// </summary>
	public List<RankingRewardData> GetScoreRankingRewrd () {
		List<RankingRewardData> retVal = new List<RankingRewardData>();

		for (int i = 0; i < rankingRewardList.Count; i++) {
			if (ResultItem.GetRewardType(rankingRewardList[i].prizeCategory, rankingRewardList[i].prizeId) == ResultItem.REWARD_TYPE.REWARD_SCORE_CLEAR) {
				retVal.Add(rankingRewardList[i]);
			}
		}
		return retVal;
	}

	/// <summary>
	/// Applies the same filter to speed-clear rewards.
	/// </summary>
	public List<RankingRewardData> GetSpeedReward () {
		List<RankingRewardData> retVal = new List<RankingRewardData>();
		for (int i = 0; i < rankingRewardList.Count; i++) {
			if (ResultItem.GetRewardType(rankingRewardList[i].prizeCategory, rankingRewardList[i].prizeId) == ResultItem.REWARD_TYPE.REWARD_SPEED_CLEAR) {
				retVal.Add(rankingRewardList[i]);
			}
		}
		return retVal;
	}

	/// <summary>
	/// True while fewer seconds have passed since parsing than remainingSecond held. A
	/// remainingSecond of 0 gives false at once.
	/// </summary>
	public bool IsValid {
		get {
			TimeSpan ts = DateTime.Now-new DateTime(1970,1,1);
			int now = (int)ts.TotalSeconds;
			int elapsed = now - creationTimeStamp;
			if (elapsed < remainingSecond) {
				return true;
			} else {
				return false;
			}
		}
	}

	/// <summary>
	/// Not clamped, so it turns negative once the event has closed.
	/// </summary>
	public int TimeTillClose {
		get {
			TimeSpan ts = DateTime.Now-new DateTime(1970,1,1);
			int now = (int)ts.TotalSeconds;
			int elapsed = now - creationTimeStamp;
			return remainingSecond - elapsed;
		}
	}
	
	// worldScoreEventId
    public int worldScoreEventId;
	
	// worldStageId
	public int worldStageId;

	// worldPositionId
	public int worldPositionId;
	
	// openTime
    public int openTime;

	// closeTime
    public int closeTime;

	// remainingSecond
    public int remainingSecond;

	// neededStamina
	public int needStamina;
	
	//  informationId
	public int informationId;

	//  message
	public string message;
	
    //ActionFlg
    public int actionFlg;

	//  dropItemList
	public List<DropItem> dropItemList;
	
	//  List of monsters in this map's asset bundles
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> monsterAssets;

	//  Floors
	public List<DungeonFloorData> floorDataList;
	
	//  SlotIndex
	public int slotIndex;
	
	//  AssetUlr
	public string assetbundlePath;
	
	//  AcessPath
    public string accessPath;
	
	//  DetailBanner
	public DownloadImageData detailBannerImageData;

	//  PrizeBanner
	public DownloadImageData prizeBannerImageData;

	//  EventlistImageData
	public DownloadImageData eventlistImageData;
	
	//  TopBannerImageData
	public DownloadImageData topBannerImageData;

	//  hintUrl
	public string hintUrl;
	
	//  PlayableFlg
	public bool isPlayable;
	
	//  PlayableMessage
	public string unplayableMessage;
	
	//  topBannerFlg
	public bool isUseTopBanner;
	
	//  topBannerNum
	public int topBannerNum;

    public string CountMessage;

	//  speedClear start
	private int creationTimeStamp; // see:GetSpeedClearRemainingSec
	/// <summary>
	/// Seconds left in the term at parsing; GetSpeedClearRemainingSec uses the smaller of this and
	/// remainingSecond.
	/// </summary>
	public int termRemainingSecond;

	//  rankingInfo
	public RankingScoreData rankingScore;
	private int requiredRank; // UserLevel required to play the game

	// prizeInfo
	public List<RankingRewardData> rankingRewardList = new List<RankingRewardData>();

	public int RequiredRank
	{
		set{ requiredRank = value; }
		get{ return requiredRank; }
	}

    /// <summary>
    /// Fields are overwritten only when their key is present, so a later call keeps older values
    /// for absent keys. The exceptions are isPlayable, which is reset to true first, and
    /// requiredRank, which is set to -1 when absent. rankingRewardList is cleared on every call,
    /// and creationTimeStamp is renewed even for a null json.
    /// </summary>
    public void UpdateData(JSONObject json)
    {
        if (json != null)
        {
            if (json.HasField("worldScoreEventId"))
            {
                worldScoreEventId = json.GetInt("worldScoreEventId", 0);
            }

			if (json.HasField("worldStageId"))
			{
				worldStageId = json.GetInt("worldStageId", 0);
			}

            if (json.HasField("openTime"))
            {
                openTime = json.GetInt("openTime", 0);
            }
            
            if (json.HasField("closeTime"))
            {
                closeTime = json.GetInt("closeTime", 0);
            }

            if (json.HasField("termRemainingSecond")) 
			{
				termRemainingSecond = json.GetInt("termRemainingSecond", 0);
			}

			if (json.HasField("remainingSecond"))
			{
				remainingSecond = json.GetInt("remainingSecond", 0);
			}

			if (json.HasField("needStamina"))
			{
				needStamina = json.GetInt("needStamina", 0);
			}

            if (json.HasField("informationId"))
            {
                informationId = json.GetInt("informationId", 0);
            }

            if (json.HasField("message"))
            {
                message = json.GetString("message", "");
            }

			if (json.HasField("hintUrl")) {
				hintUrl = json.GetString("hintUrl", "");
			}
			
			if (json.HasField("actionFlg"))
            {
                actionFlg = json.GetInt("actionFlg", 0);
            }

            if (json.HasField("worldPositionId"))
            {
                worldPositionId = json.GetInt("worldPositionId", 0);
            }

            // Playable unless the server sends a playableFlg of 0 or less.
            isPlayable = true;
            if(json.HasField("playableFlg"))
            {
				isPlayable = (json.GetInt("playableFlg", 0) > 0);
            }

            if(json.HasField("playableMessage"))
            {
                unplayableMessage = json.GetString("playableMessage", "");
            }

            if (json.HasField("topBannerFlg")) {
				isUseTopBanner = (json.GetInt("topBannerFlg", 0) > 0);
			}

            if (json.HasField("topBannerNum"))
            {
                topBannerNum = json.GetInt("topBannerNum", 0);
            }

            if (json.HasField("countMessage"))
			{
				CountMessage = json.GetString("countMessage", "");
			}


			requiredRank = json.GetInt("playableUserLevel", -1);

			// Top banner
			JSONObject jsonTopBanner = json.GetJSONObject("topBanner");
            if (jsonTopBanner != null)
            {
                topBannerImageData = new DownloadImageData(jsonTopBanner);
            }

			// Detail banner
			JSONObject jsonDetailBanner = json.GetJSONObject("detailBanner");
			if (jsonDetailBanner != null)
			{
				detailBannerImageData = new DownloadImageData(jsonDetailBanner);
			}

			// Icon
            JSONObject jsonAssetBundle = json.GetJSONObject("assetbundle");
			// A missing "assetbundle" only logs a warning and keeps the previous image data.
			if (jsonAssetBundle != null)
			{
	            eventlistImageData = new DownloadImageData(jsonAssetBundle);
			} else {
				Debug.LogWarning("eventlistImageData is NULL");
			}

			// Prize banner
			JSONObject jsonBanner = json.GetJSONObject("prizeBanner");
			if (jsonBanner != null)
			{
				prizeBannerImageData = new DownloadImageData(jsonBanner);
			}

			// Floor Data
			JSONObject jsonMons = json.GetJSONObject("monsterList");
			// Floors and asset lists are rebuilt only when "monsterList" is a non-null object with
			// keys. Each key is a floor number and each value describes that floor's boss, added
			// in the order of jsonMons.keys.
			if(jsonMons != null && !jsonMons.IsNull && jsonMons.keys != null)
			{
				floorDataList = new List<DungeonFloorData>();
				monsterAssets = new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();
				foreach(string key in jsonMons.keys)
				{
					int floorNum = 0;
					try{
						// A key that is not a number leaves floorNum at 0.
						floorNum = int.Parse(key);
					}catch{}
					JSONObject monsterJson = jsonMons.GetJSONObject(key);
					DungeonFloorData data = new DungeonFloorData();
					floorDataList.Add(data);
					data.FloorNum = floorNum;
					data.BossMonsterId = monsterJson.GetInt("monsterId", 0);

					JSONObject abilityJson = monsterJson.GetJSONObject("ability");
					data.UpdateAbilityData(abilityJson);
					// ここでAssetBundle情報を詰める
					response_GET_ASSET_BUNDLE_INFO_ITEM monsterAsset = new response_GET_ASSET_BUNDLE_INFO_ITEM(monsterJson.GetJSONObject("assetbundle"),false,0);
					monsterAssets.Add(monsterAsset);
				}
			}

			// モンスターのアセットバンドル情報をuserTempに登録
			UserTemporary userTemp = masterDataManager.Instance.userTemporary;
			// Creates the shared dictionary on first use.
			if(userTemp.m_oDictAssetBundleInfo == null)
			{
				userTemp.m_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
			}
			// Uses monsterAssets from this call or an earlier one; if "monsterList" has never
			// appeared it is null and nothing is registered.
			if(monsterAssets != null)
			{
				for(int i = 0;i < monsterAssets.Count;++i)
				{
					AssetBundleVersionInfo assetBundleInfo = monsterAssets[i].CreateAssetBundleVersionInfo();
					// The first entry for a file name is kept; later ones with the same FileName,
					// from this event or others, are skipped.
					if(!userTemp.m_oDictAssetBundleInfo.ContainsKey(assetBundleInfo.FileName))
					{
						userTemp.m_oDictAssetBundleInfo.Add(assetBundleInfo.FileName,assetBundleInfo);
					}
				}
			}



			// Ranking Rewards
			JSONObject jsonPrizeList = json.GetJSONObject("prizeList");
			// Cleared even when "prizeList" is absent, so such a response leaves no rewards.
			this.rankingRewardList.Clear();

			// Filled only when IsProperArray("prizeCategory") accepts the JSON, with each element
			// becoming one RankingRewardData in order.
			if (jsonPrizeList != null && jsonPrizeList.IsProperArray("prizeCategory"))
            {
				this.rankingRewardList = new List<RankingRewardData>();
                for (int i = 0; i < jsonPrizeList.Count; i++)
                {
					RankingRewardData item = new RankingRewardData(jsonPrizeList[i]);
					
					this.rankingRewardList.Add(item);
                }
            }

			// Ranking info
            JSONObject jsonRankingInfo = json.GetJSONObject("rankingInfo");
            if (jsonRankingInfo != null)
            {
				rankingScore = new RankingScoreData(jsonRankingInfo);
            }
        }

		// Reference point for the countdown queries. It is taken even when json is null, which
		// restarts every countdown from the old server values.
		TimeSpan ts = DateTime.Now-new DateTime(1970,1,1);
		creationTimeStamp = (int)ts.TotalSeconds;
	}


}
