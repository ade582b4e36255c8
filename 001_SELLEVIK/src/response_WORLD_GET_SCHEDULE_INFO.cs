using System;
using System.Collections.Generic;
using UnityEngine;



	public class response_WORLD_TOWER_EVENT_DATA{


		public int eventId;
		public int eventType;
		public string eventTitle;
		public string backgroundTheme;
		public int worldPositionId;
		public int openTime;
		public string closeTime;
		public int remainingSecond;
		private int[] informationIds;

		private int slotIndex;
		private string assetbundlePath;
        private string accessPath;

		private int inner_slotIndex;
		private string inner_assetbundlePath;
		private string inner_accessPath;

		public response_GET_ASSET_BUNDLE_INFO_ITEM assetBundleInfoImage;
		public response_GET_ASSET_BUNDLE_INFO_ITEM assetBundleInfoData;
		public response_GET_ASSET_BUNDLE_INFO_ITEM assetBundleInfoBgm;
		public response_GET_ASSET_BUNDLE_INFO_ITEM assetBundleInfoBoss;

		public int actionFlg;
		public int pushRecivedFlg;
		public int pushId;
		public int pushBaseSecond;
		public string pushMessage;

		public int red;
		public int green;
		public int blue;

		public int feverStartTime;
		public int feverEndTime;
		public int specialItemId;
		public int specialItemUseCount;
		public bool useAvatarBonusFlag;
		public int feverCount;

		public bool useEventBalloon;
		public int eventBalloonMonsterId;
		public int eventTribe;
		public int requiredRank;

		public bool isRanking;

		[System.Diagnostics.Conditional("DEBUG_WORLD_TOWER_EVENT_DATA")]
		private void _DebugLog(System.Object message )
		{
			Debug.Log("<color=orange>WORLD_TOWER_EVENT_DATA["+message+"]</color>");
		}



		public response_WORLD_TOWER_EVENT_DATA(JSONObject json)
		{
			if(json != null)
			{
				//【イベントデータパース】
				eventId			= json.GetInt("eventId", 0);
				_DebugLog("eventId = "+eventId);

				eventType			=json.GetInt("eventType", 0);
				_DebugLog("eventType = "+eventType);

				eventTitle = json.GetString("eventTitle", "");
				_DebugLog("eventTitle = "+eventTitle);

				worldPositionId = json.GetInt("worldPositionId", 0);
				_DebugLog("worldPositionId = "+worldPositionId);

				openTime			=json.GetInt("openTime", 0);
				_DebugLog("openTime = "+openTime);

				closeTime			=json.GetString("closeTime", "");
				_DebugLog("closeTime = "+closeTime);

				remainingSecond		=json.GetInt("remainingSecond", 0);
				_DebugLog("remainingSecond = "+remainingSecond);

				informationIds = json.GetIntArray( "informationIds" );

				actionFlg = json.GetInt("actionFlg", 0);
				_DebugLog("actionFlg = "+actionFlg);

				pushRecivedFlg	=json.GetInt("pushRecivedFlg", 0);
				_DebugLog("pushRecivedFlg = "+pushRecivedFlg);

				pushId = json.GetInt("pushId", 0);
				pushBaseSecond	=json.GetInt("basePushSecond", 0);

				red = json.GetInt("effectColorR", 0);
				green = json.GetInt("effectColorG", 0);
				blue = json.GetInt("effectColorB", 0);

				backgroundTheme = json.GetString( "backgroundTheme", "" );

				isRanking = json.GetInt("rankingFlg", 0) > 0;

				pushMessage = json.GetString("pushMessage", "");
				
				useEventBalloon = json.GetInt("useEventBalloon", 0) == 1;
				eventBalloonMonsterId =json.GetInt("eventBalloonMonsterId", 0);

				eventTribe = json.GetInt("eventTribe", 0);

				requiredRank				=json.GetInt("playableUserLevel", -1);

				JSONObject assetbundleBannerJson = json.GetJSONObject( "assetbundleBanner" );
				if( assetbundleBannerJson != null && !assetbundleBannerJson.IsNull )
				{
					assetbundlePath = assetbundleBannerJson.GetString( "assetbundlePath", "" );
					accessPath = assetbundleBannerJson.GetString( "accessPath", "" );
					slotIndex = assetbundleBannerJson.GetInt( "slotIndex", 0 );
				}

				JSONObject assetbundleBannerInnerJson = json.GetJSONObject( "assetbundleBannerInner" );
				if( assetbundleBannerInnerJson != null && !assetbundleBannerInnerJson.IsNull )
				{
					inner_assetbundlePath = assetbundleBannerInnerJson.GetString( "assetbundlePath", "" );
					inner_accessPath = assetbundleBannerInnerJson.GetString( "accessPath", "" );
					inner_slotIndex = assetbundleBannerInnerJson.GetInt( "slotIndex", 0 );
				}

				//アセットバンドルを取得させる
				var aset_assetbundleJson = json.GetJSONObject( "assetbundleImage" );
				if( aset_assetbundleJson != null && !aset_assetbundleJson.IsNull )
				{
					assetBundleInfoImage = new response_GET_ASSET_BUNDLE_INFO_ITEM( aset_assetbundleJson  , false,0);
				}

				JSONObject aset_assetbundleDataJson = json.GetJSONObject( "assetbundleData" );
				if( aset_assetbundleDataJson != null && !aset_assetbundleDataJson.IsNull )
				{
					assetBundleInfoData = new response_GET_ASSET_BUNDLE_INFO_ITEM( aset_assetbundleDataJson  , false,0);
				}

				JSONObject tower_bgmJson = json.GetJSONObject( "assetbundleBgm" );
				if( tower_bgmJson != null && !tower_bgmJson.IsNull )
	                {
					JSONObject aset_assetbundleBgmJson = tower_bgmJson.GetJSONObject( "assetbundle" );
					if( aset_assetbundleBgmJson != null && !aset_assetbundleBgmJson.IsNull )
					{
						assetBundleInfoBgm = new response_GET_ASSET_BUNDLE_INFO_ITEM( aset_assetbundleBgmJson  , false,0);
					}
				}

				JSONObject aset_assetbundleBossJson = json.GetJSONObject( "assetbundleBoss" );
				if( aset_assetbundleBossJson != null && !aset_assetbundleBossJson.IsNull )
				{
					assetBundleInfoBoss = new response_GET_ASSET_BUNDLE_INFO_ITEM( aset_assetbundleBossJson  , false,0);
				}
			}
		}

		public WorldTowerEventInfo CreateWorldTowerEventData()
		{
			//パースで受け取ったイベントデータ情報から生成
			WorldTowerEventInfo eventInfo = new WorldTowerEventInfo();
			eventInfo.WorldTowerEventId = eventId;	
			eventInfo.WorldTowerEventType = eventType;
			eventInfo.WorldTowerEventTitle = eventTitle;

			eventInfo.WorldPositionId = worldPositionId;
			
			eventInfo.OpenTime = openTime;
			eventInfo.CloseTime = closeTime;
			eventInfo.RemainingSecond = remainingSecond;
			eventInfo.BackgroundTheme = backgroundTheme;
			eventInfo.SlotIndex = slotIndex;
			eventInfo.BannerImagePath = assetbundlePath;

            eventInfo.AccessURL = accessPath;
			
			eventInfo.IsRanking = isRanking;

			eventInfo.MapEffectColorR = red;
			eventInfo.MapEffectColorG = green;
			eventInfo.MapEffectColorB = blue;
			eventInfo.UseEventBalloon = useEventBalloon;
			eventInfo.EventBalloonMonsterId = eventBalloonMonsterId;
			eventInfo.EventTribe = eventTribe;
			
			eventInfo.RequiredRank = requiredRank;

			eventInfo.FeverStartTime = feverStartTime;
			eventInfo.FeverEndTime = feverEndTime;

			eventInfo.SpecialItemId = specialItemId;
			eventInfo.SpecialItemUseCount = specialItemUseCount;

			eventInfo.UseAvatarBonusFlag = useAvatarBonusFlag;
			eventInfo.FeverCount = feverCount;

            // バナーの情報
			eventInfo.InnerSlotIndex = inner_slotIndex;
			eventInfo.InnerBannerImagePath = inner_assetbundlePath;
			eventInfo.InnerAccessURL = inner_accessPath;

			eventInfo.InformationIds = informationIds;
			
			eventInfo.PushId = pushId;
			eventInfo.PushBaseSecond = pushBaseSecond;
			eventInfo.PushMessage = pushMessage;
			eventInfo.ActionFlag = actionFlg==1?true:false;
			eventInfo.PushRecivedFlg = pushRecivedFlg==1?true:false;


			// ActionFlagがtrueの時はチュートリアル状態とみなしHPボタンの位置を調整する
			if( eventInfo.ActionFlag==true )
			{
				PlayerPrefs.SetInt("TowerForceHowTo", 1);
				PlayerPrefs.Save();
			}
			
			eventInfo.DownLoadBannerImage();
			eventInfo.DownLoadBannerInnerImage();
			return eventInfo;
		}

		public Dictionary<string, AssetBundleVersionInfo> CreateAssetBundleVersionInfoDict()
		{
			var output = new Dictionary<string, AssetBundleVersionInfo>();

			if( assetBundleInfoImage != null )
			{
                Debug.LogWarning("assetbundleImage CreateAssetBundleVersionInfoDict");
				var bannerAssetBundleInfo = assetBundleInfoImage.CreateAssetBundleVersionInfo();
				if( !output.ContainsKey( bannerAssetBundleInfo.FileName ) )
				{
					output.Add( bannerAssetBundleInfo.FileName, bannerAssetBundleInfo );
				}
			}

			if( assetBundleInfoData != null )
			{
				var dataAssetBundleInfo = assetBundleInfoData.CreateAssetBundleVersionInfo();
				if( !output.ContainsKey( dataAssetBundleInfo.FileName ) )
				{
					output.Add( dataAssetBundleInfo.FileName, dataAssetBundleInfo );
				}
			}

			if( assetBundleInfoBgm != null )
			{
				var bgmAssetBundleInfo = assetBundleInfoBgm.CreateAssetBundleVersionInfo();
				if( !output.ContainsKey( bgmAssetBundleInfo.FileName ) )
				{
					output.Add( bgmAssetBundleInfo.FileName, bgmAssetBundleInfo );
				}
			}

			if( assetBundleInfoBoss != null )
			{
				var bossAssetBundleInfo = assetBundleInfoBoss.CreateAssetBundleVersionInfo();
				if( !output.ContainsKey( bossAssetBundleInfo.FileName ) )
				{
					output.Add( bossAssetBundleInfo.FileName, bossAssetBundleInfo );
				}
			}
			return output;
		}
	}



	/// <summary>
	/// ワールドマップイベント情報のレスポンスデータ　getWorldMapScheduleInfo
	/// </summary>
	public class response_WORLD_GET_EVENTN_DATA{

		/// <summary>
		/// イベントID
		/// </summary>
		public int worldEventId;
		public int worldStageId;
		public int worldStageType;

	    public int eventType;
		public int worldPositionId;
		public int extraWorldPositionId;
		/// <summary>
		/// 難易度
		/// </summary>
		public int difficulity;
		
		public int openTime;
		public string closeTime;
		public int remainingSecond;

		/// <summary>
		/// 初回出現フラグ。0:毎日ループ、1：初回のみ出現
		/// </summary>
		public int oneTimeFlg;


		/// <summary>
		/// 必要スタミナ値
		/// </summary>
		public int needStamina;

		/// <summary>
		/// 属性フラグ
		/// </summary>
		public int attribute;

		/// <summary>
		/// 武者修行バナー封印フラグ。0：封印されていない、1：封印されている
		/// </summary>
		public int actionFlg;

		public int ExchangeNum;

		/// <summary>
		/// プッシュ受信フラグ
		/// </summary>
		public int pushRecivedFlg;

		/// <summary>
		/// 最終獲得スコア
		/// </summary>
		public int totalScore;

		/// <summary>
		/// 最高ランク
		/// </summary>
		public int rank;

		/// <summary>
		/// 武者修行開催時間追加タイプ
		/// </summary>
		public int exType;

		/// <summary>
		/// 武者修行開催時間追加値
		/// </summary>
		public int exValue;

		/// <summary>
		/// プッシュ通知用ID。
		/// </summary>
		public int pushId;

		/// <summary>
		/// プッシュ通知用基本値。
		/// </summary>
		public int pushBaseSecond;

		/// <summary>
		/// ステージID：一般は0
		/// ランキングイベントはステージIDがかぶっていることがあるのでこちらも使ってください。
		/// </summary>
		public int bonusId;

		/// <summary>
		/// プッシュ通知に使われるメッセージ
		/// </summary>
		public string pushMessage;

		/// <summary>
		/// シナジーモンスターアドバイスのボタンを押下できるかどうか
		/// </summary>
		public bool SynergyMonsterAdviceButtonFlg;
		
		public JSONObject difficultyJsonData;


		public JSONObject bannerInfo;

		public string bannerPath;


		public string message;

		#region ForceOpendStage

		public bool IsForceOpen;
		public bool positionBonusFlg;

		public bool forceGPSFlg;

		public bool forceBrotherFlg;

		// 推奨ステージに関する情報 
		public int SpecialPriorityValue;	 // 推奨ステージの優先度
		public string SpecialPriorityMsg;	 // 推奨ステージの文字列(使われている現場を見つけれてない)


		public int WorldEventThemeId;
		public int EventThemeType;	// 1:参加型, 2:武者修行イベント
		public string EventThemeName;
		public string EventThemeShortName;//追加
		public int BannerIconPriority; // バナーアイコン
		
		public int KeyItemId;
		public bool HasKeyFlg;
		public bool ForceOpenRepaymentFlg = false;

		public int  ForceExpireTime = 0;

		#endregion

		private int[] m_KillerMonsters;

		#region EpisodeMonsters

		private int[] m_EpisodeMonsters;

		#endregion
		

		public response_GET_ASSET_BUNDLE_INFO_ITEM assetBundleInfo;
		public WorldEventInfo.MAP_SIZE mapSize;
		public int requiredRank = -1;
		public response_WORLD_GET_EVENTN_DATA( JSONObject json )
		{
			if(json != null && json.HasField("worldEventId")){
				worldEventId		=json.GetInt("worldEventId", 0);
				if( worldEventId == ForceStageInfo.FORCE_OPENED_EVENT_ID )
				{
					IsForceOpen = true;
					ForceExpireTime = json.GetInt("expireTime",0);
				}
				
				worldStageId		=json.GetInt("worldStageId", 0);
				eventType			=json.GetInt("eventType", 7);
				worldStageType		=json.GetInt("worldStageType", 0);

				worldPositionId		=json.GetInt("worldPositionId", 0);
				extraWorldPositionId =json.GetInt("exWorldPositionId", 0);
				
				bonusId				=json.GetInt("bonusId", 0);
				openTime			=json.GetInt("openTime", 0);
				closeTime			=json.GetString("closeTime", "");
				remainingSecond		=json.GetInt("remainingSecond", 0);
				oneTimeFlg			=json.GetInt("firstTimeOnlyFlg", 0);
				needStamina			=json.GetInt("needStamina", 0);
				attribute			=json.GetInt("attribute", 0);
				actionFlg			=json.GetInt("actionFlg", 0);
				pushRecivedFlg		=json.GetInt("pushRecivedFlg", 0);
				totalScore			=json.GetInt("totalScore", 0);
				rank				=json.GetInt("rank", 0);
				exType 				=json.GetInt("exType", 1);
				exValue 			=json.GetInt("exValue", 0);
				forceGPSFlg 		=json.GetInt("forceGPS", 0)==0?false:true;
				forceBrotherFlg 	=json.GetInt("forceBrother", 0)==0?false:true;
				message				=json.GetString("ballonText","");
				requiredRank		=json.GetInt("playableUserLevel",-1);
				SpecialPriorityValue = json.GetInt("recommendPriority", 0);
				SpecialPriorityMsg	 = json.GetString("infoMessage","");
				WorldEventThemeId	 = json.GetInt("worldEventThemeId", 0);
				EventThemeType		 = json.GetInt("worldEventThemeType", 0);
				EventThemeName		 = json.GetString("worldEventThemeName", "");
				EventThemeShortName  = json.GetString("worldEventThemeShortName", "");
				BannerIconPriority	 = json.GetInt("bannerIconPriority",0);
				KeyItemId			 = json.GetInt("keyItemId", 0);
				ExchangeNum			 = json.GetInt("exchangeNum", 0);
				HasKeyFlg			 = json.GetInt("hasKeyFlg", 0)>0?true:false;
				ForceOpenRepaymentFlg = json.GetInt("repaymentFlg",0)>0?true:false;
				mapSize = (WorldEventInfo.MAP_SIZE)(json.GetInt("mapSize", 0));
				m_KillerMonsters	 = json.GetIntArray("killerList");
				m_EpisodeMonsters	 = json.GetIntArray("episodeList");

		        if( exValue > 4 || exValue < 2 )
		        {
		            exValue = 2; // 範囲外の値が来た場合はデフォルトに指定しておく
		        }


				pushId				=json.GetInt("pushId", 0);
				pushBaseSecond		=json.GetInt("basePushSecond", 0);
				pushMessage			=json.GetString("pushMessage", UIManager.LocalizeKey("PUSH_MESSAGE_TEXT"));
				
				positionBonusFlg	=json.GetInt("positionBonusFlg",0)==0?false:true;

				JSONObject adviceJson =json.GetJSONObject("advice");
				if(adviceJson!=null){
					SynergyMonsterAdviceButtonFlg=adviceJson.GetInt("viewStatus", 0)>0?true:false;
				}

				difficultyJsonData =json.GetJSONObject("difficultyRelatedData");

				JSONObject assetBundleJson = json.GetJSONObject( "assetbundle" );
				if( assetBundleJson != null )
				{
					assetBundleInfo = new response_GET_ASSET_BUNDLE_INFO_ITEM( assetBundleJson, false, 0 );
				}

				bannerInfo =json.GetJSONObject("bannerAssetbundle");
			}
		}

		public WorldEventInfo CreateWorldEventData( int _index = -1 )
		{
			WorldEventInfo eventInfo = new WorldEventInfo ();
			//パースで受け取った限定モンスターのパラメータから生成
			eventInfo.WorldEventId = worldEventId;
			eventInfo.WorldStageId = worldStageId;
			eventInfo.WorldStageType = worldStageType;

			eventInfo.EventType = eventType;
			eventInfo.WorldPositionId = worldPositionId;
			eventInfo.ExtraWorldPositionId = extraWorldPositionId;
			eventInfo.RequiredRank = requiredRank;
			eventInfo.MapSize = mapSize;
			eventInfo.BonusId = bonusId;
			
			eventInfo.OpenTime = openTime;
			eventInfo.CloseTime = closeTime;
			eventInfo.RemainingSecond = remainingSecond;
			eventInfo.OneTimeFlag = oneTimeFlg==1?true:false;
			eventInfo.NeedStamina = needStamina;
			eventInfo.Attribute = attribute;
			eventInfo.ActionFlag = actionFlg==1?true:false;
			eventInfo.PushRecivedFlg = pushRecivedFlg==1?true:false;
			eventInfo.SynergyMonsterAdviceButtonFlg=SynergyMonsterAdviceButtonFlg;
			
			eventInfo.ExType = exType;
			eventInfo.ExValue = exValue;

			eventInfo.HasPositionBonus = positionBonusFlg;

			eventInfo.IsForceGPS = forceGPSFlg;
			eventInfo.IsForceBrother = forceBrotherFlg;
			
			
			eventInfo.Message = message;
			
			eventInfo.PushId = pushId;
			eventInfo.PushBaseSecond = pushBaseSecond;
			eventInfo.PushMessage = pushMessage;

			eventInfo.SynergyMonsterAdviceButtonFlg = SynergyMonsterAdviceButtonFlg;
			eventInfo.RecommendPriority=-1;
			eventInfo.SpecialPriority = SpecialPriorityValue;
			eventInfo.SpecialPriorityMsg = SpecialPriorityMsg;
			eventInfo.WorldEventThemeId = WorldEventThemeId;
			eventInfo.EventThemeType = EventThemeType;
			eventInfo.EventThemeName = EventThemeName;
			eventInfo.EventThemeShortName = EventThemeShortName;
			eventInfo.BannerIconPriority = BannerIconPriority;
			eventInfo.IsForceOpend = IsForceOpen;
			eventInfo.ForceExpireTime = ForceExpireTime;
			eventInfo.KeyItemId = KeyItemId;
			eventInfo.HasKey =HasKeyFlg;
			eventInfo.ForceOpenRepaymentFlg = ForceOpenRepaymentFlg;
			eventInfo.ExchangeNum = ExchangeNum;

			eventInfo.KillerMonsters = m_KillerMonsters;;
			eventInfo.EpisodeMonsters = m_EpisodeMonsters;

			// バナー画像のファイルパス生成
			WorldEventInfo eInfo = masterDataManager.Instance.getWorldEventInfoForBanner( worldStageId );
			if( eInfo != null )
			{
				eventInfo.BannerFilePath = eInfo.BannerFilePath;
			}
			
			else if(bannerInfo != null && _index >= 0 )
			{
				eventInfo.BannerFilePath = masterDataManager.Instance.shirenBannerFilePath;
				string _bannerPath = masterDataManager.Instance.shirenBannerAccessPath;
				int version = bannerInfo.GetInt("version",0);
				if( !string.IsNullOrEmpty( eventInfo.BannerFilePath ) && !string.IsNullOrEmpty( _bannerPath ) )
				{
					eventInfo.BannerFilePath = UIUtil.Format( eventInfo.BannerFilePath, _index );
					string strMonsterId = eventInfo.MonsterId1.ToString("D4");
					_bannerPath = UIUtil.Format( _bannerPath, strMonsterId,version );
					eventInfo.DownLoadBannerImage(eventInfo.BannerFilePath, _bannerPath , _index);
				}
			}


			// 難易度別情報を追加
			if(difficultyJsonData != null && difficultyJsonData.IsProperArray("difficulty")){
				for(int i=0;i<difficultyJsonData.Count;i++)
				{
					WorldEventDifficultyInfo diffInfo = new WorldEventDifficultyInfo();
					diffInfo.WorldStageId = difficultyJsonData[i].GetInt("worldStageId", 0);
					diffInfo.AbsoluteDifficulty = difficultyJsonData[i].GetInt("difficultyLevel", 0);
					diffInfo.Difficulty = difficultyJsonData[i].GetInt("difficulty", 0);
					diffInfo.NeedStamina = difficultyJsonData[i].GetInt("needStamina", 0);
					diffInfo.Rank = difficultyJsonData[i].GetInt("rank", 0);
					diffInfo.TotalScore = difficultyJsonData[i].GetInt("totalScore", 0);
					diffInfo.HasSingleChallenged = difficultyJsonData[i].GetInt("singleChallengedFlg", 0)==0?false:true;
					diffInfo.HasMultiChallenged = difficultyJsonData[i].GetInt("multiChallengedFlg", 0)==0?false:true;
					diffInfo.IsClear = difficultyJsonData[i].GetInt("clearFlg", 0)==0?false:true;
					diffInfo.IsNew = difficultyJsonData[i].GetInt("newFlg", 0) == 0 ? false : true;
					diffInfo.IsComplete = difficultyJsonData[i].GetInt("completeFlg", 0) == 0 ? false : true;

					JSONObject clearInfoJson = difficultyJsonData[i].GetJSONObject("averageClearInfo");

					if (clearInfoJson != null) {
						diffInfo.AverageRank = clearInfoJson.GetInt ("rank", 0);
						diffInfo.AverageMonsterLevel = clearInfoJson.GetInt("level", 0);
						diffInfo.AverageSouls = clearInfoJson.GetInt("souls", 0);
					}

					eventInfo.AddDifficultyInfo(diffInfo);
				}
			}
			if( assetBundleInfo != null )
			{
				AssetBundleVersionInfo assetBundleVersionInfo = assetBundleInfo.CreateAssetBundleVersionInfo();
				if( assetBundleVersionInfo != null )
				{
					string path = assetBundleVersionInfo.FileName;
					eventInfo.FilePath = System.IO.Path.GetDirectoryName(path) + "/" + System.IO.Path.GetFileNameWithoutExtension( path );
				}
			}

			eventInfo.SetRocommendPriority();
			return eventInfo;
		}
	}


/// <summary>
/// ワールドマップイベントのレスポンスデータ　getWorldMapScheduleInfo
/// </summary>
public class response_WORLD_GET_SCHEDULE_INFO : responseBase{

    public bool borgRibbonFlg { get; private set; }

	private List<response_WORLD_GET_EVENTN_DATA> worldEventList;
	private Dictionary<int, WorldSeedEventInfo> worldSeedEventList;
	private List<TreasureEventInfo> treasureEventList;
	private response_WORLD_TOWER_EVENT_DATA towerEventData;

	public bool m_soulgateWebViewFlg = false;

	public response_WORLD_GET_SCHEDULE_INFO( JSONObject json )
	{
		worldEventList = new List<response_WORLD_GET_EVENTN_DATA>();
		worldSeedEventList = new Dictionary<int, WorldSeedEventInfo>();
		treasureEventList = new List<TreasureEventInfo>();

		//現在開催されているイベント一覧
		JSONObject list = json.GetJSONObject("worldEventInfo");
		if(list != null && list.IsProperArray("worldEventId"))
		{
			for(int i = 0; i < list.Count; ++i)
			{
				worldEventList.Add(new response_WORLD_GET_EVENTN_DATA(list[i]));
			}
		}

		//現在開催中の魂魔界デイリーダンジョン一覧
		var dailyDungeonJson = json.GetJSONObject( "dailyDungeonInfo" );
		if( dailyDungeonJson != null )
		{
			var dungeonListJson = dailyDungeonJson.GetJSONObject( "dungeonList" );
			if( dungeonListJson != null && dungeonListJson.IsProperArray( "worldDailyDungeonId" ) )
			{
				for( int i=0; i<dungeonListJson.Count; i++ )
				{
	 				var info = new WorldSeedEventInfo( dungeonListJson[i] );
	 				if( worldSeedEventList.ContainsKey( info.WorldSeedEventId ) )
					{
						Debug.LogWarning("try add same key!! WorldSeedEventId === "+info.WorldSeedEventId);
					}
					else
					{
						worldSeedEventList.Add( info.WorldSeedEventId, info );
					}
				}
			}

			var webViewJson = dailyDungeonJson.GetJSONObject( "dungeonData" );
			if( webViewJson != null )
			{
				m_soulgateWebViewFlg = (webViewJson.GetInt( "webviewFlg", 0 ) > 0);
			}
		}

		//現在開催中のワールドトレジャー一覧
		JSONObject treasureJson = json.GetJSONObject( "treasureEventInfo" );
		if( treasureJson != null )
		{
			if( treasureJson.IsProperArray( "informationId" ) )
			{
				for( int i=0; i<treasureJson.Count; i++ )
				{
					treasureEventList.Add( new TreasureEventInfo( treasureJson[i] ) );
				}
			}
		}
		JSONObject towerJson = json.GetJSONObject( "towerEventInfo" );
		if( towerJson != null )
		{
			towerEventData = new response_WORLD_TOWER_EVENT_DATA( towerJson );
		}
		else
		{
			towerEventData = null;
		}
	}

	/// <summary>
	/// パースで受け取ったデータから生成
	/// </summary>
	/// <returns></returns>
	public Dictionary<int, WorldEventInfo> CreateWorldEventScheduleInfo()
	{
		Dictionary<int, WorldEventInfo> infoList = new Dictionary<int, WorldEventInfo>();
        
		foreach( response_WORLD_GET_EVENTN_DATA data in worldEventList )
		{
			WorldEventInfo eventInfo = data.CreateWorldEventData(-1);
			infoList[eventInfo.WorldPositionId] = eventInfo;
		}

		return infoList;
	}

	/// <summary>
	/// パースで受け取ったデータから生成
	/// </summary>
	/// <returns></returns>
	public Dictionary<int, WorldSeedEventInfo> CreateWorldSeedEventInfo()
	{
		return worldSeedEventList;
	}

	/// <summary>
	/// パースで受け取ったデータから生成
	/// </summary>
	/// <returns></returns>
	public List<TreasureEventInfo> CreateWorldTreasureEventInfo()
	{
		return treasureEventList;
	}
	public WorldTowerEventInfo CreateWorldTowerEventInfo()
	{
		if( towerEventData != null )
		{
			return towerEventData.CreateWorldTowerEventData();
		}
		return null;
	}
}




//-------------------------------------------------------------------
/*ワールドマップアクションをレスポンスデータ

*/
public class response_WORLD_MAP_ACTION_INFO : responseBase{

    public Dictionary<int, WorldMapActionInfo> worldActionDataList = new Dictionary<int, WorldMapActionInfo>();
    public Dictionary<int, int> worldMapDataList = new Dictionary<int, int>();

    public response_WORLD_MAP_ACTION_INFO(JSONObject json) {
       
        if (json == null) return ; 

        JSONObject worldMapActionInfoJson = json.GetJSONObject("worldMapActionInfo");
        if (worldMapActionInfoJson == null) worldMapActionInfoJson = json;

        int worldId = worldMapActionInfoJson.GetInt("worldId", 1);
        if (worldId == 1) // ワールドクエスト
        {
            JSONObject actionData = worldMapActionInfoJson.GetJSONObject("ActionData");
            if (actionData != null && actionData.keys!=null){
                foreach (string key in actionData.keys)
                {
                    if (string.IsNullOrEmpty(key)) continue;

                    var data = new response_WORLD_MAP_ACTION_DATA(actionData.GetJSONObject(key));
                    worldActionDataList.Add(int.Parse(key), data.CreateMapActionData());
                }
            }

            JSONObject mapData = worldMapActionInfoJson.GetJSONObject("MapData");
            if (mapData != null && mapData.keys!=null) {
                foreach (string key in mapData.keys) {
                    worldMapDataList.Add(int.Parse(key), mapData.GetInt(key, 0));
                }
            }

            WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
            worldQuestData.mapActionInfo = worldActionDataList;
            worldQuestData.mapDataInfo = worldMapDataList;
        }

		else if(worldId == 2)
		{
			TowerMapDataManager.Instance.LoadMapDataFromJson(worldMapActionInfoJson);
		}
    }
}

public class response_WORLD_MAP_ACTION_DATA
{
	public int	actionID;
	public int	currentCount;
	public int	lastTimeStamp;
	public int	extraValue;

    public response_WORLD_MAP_ACTION_DATA(JSONObject json) {

		if(json != null && json.HasField("ActionID"))
		{
			actionID		=json.GetInt("ActionID", 0);
			currentCount 	=json.GetInt("CurrentCount", 0);
			lastTimeStamp 	=json.GetInt("LastTimeStamp", 0 );
			extraValue 		=json.GetInt("ExtraValue", 0);
        } 
    }

    public WorldMapActionInfo CreateMapActionData() {
        
        // 新たに情報クラスを用意しそこへ情報を移し替え
        WorldMapActionInfo data = new WorldMapActionInfo(); 
        data.ActionID = actionID;
        data.CurrentCount = currentCount;
        data.LastTimeStamp = lastTimeStamp;
        data.ExtraValue = extraValue;

        return data;
    }
}
