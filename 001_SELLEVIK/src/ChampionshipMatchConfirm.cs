/*
 * Parses a championship match result response: result type, text and popup, seed update,
 * knocked-down monsters, reward list, login stamp rewards, extra artifact rewards and the users
 * ranked below. GetRewardAssetData and GetArtifactRewardData flatten these into AssetData lists
 * for display, each item carrying a localized description.
 */
using System.Collections.Generic;

public class ChampionshipMatchConfirm
{
	public int GameResultType { get; private set; } // 対戦結果タイプ
	public string GameResultText { get; private set; } // 対戦結果テキスト
	public bool ShowRanking { get; private set;} // 順位を表示するかどうか
	/// <summary>
	/// Null when the response has no helpPopUpType field.
	/// </summary>
	public HelpPopupType? PopupType { get; private set;} // 表示するポップアップのタイプ
	/// <summary>
	/// Null when the response carries no updateSeedRoundType.
	/// </summary>
	public PvPInfomation.RoundType? UpdateSeedRoundType { get; private set; } // シード更新されたラウンドタイプ
	public int[] KnockDownMonsterIDArray { get; private set; } // 倒したモンスターのID

	public ChampionshipRewardData RewardData { get; private set; } // 報酬データ

	/// <summary>
	/// Numbering starts at 1, so GameResultType 0, left when resultType is absent, matches no
	/// member.
	/// </summary>
	public enum ResultType
	{
		RESULT_TYPE_WIN = 1,	// 勝利
		RESULT_TYPE_END,		// 健闘
		RESULT_TYPE_FAILED,		// 予選敗北
		RESULT_TYPE_WIN_SECOND,	// 準決勝勝利
		RESULT_TYPE_THROUGH,	// 決勝進出
	}
	public enum HelpPopupType
	{
		QualifyingFirstWin = 1,	// 予選初勝利
		SemifinalFirstWin = 2,	// 準決初勝利
		QualifyingLose = 11,	// 予選負け
		SemifinalLose = 12,		// 準決負け
	}

	public int  ToOpenBoxNum{ get; private set; }			// 勝利時獲得BOX
	public int  AlreadyMonsterNum { get; private set; }		// 重複モンスター数
	public int	AddBoxNum { get; private set; }				// 重複Box数(コレクションケース拡張に失敗した場合)
	public int	GetArtifactNum { get; private set; }		// 重複Rarityから変換されたアーティファクト数

	public int AddArtifactNumByClassUp { get; private set; }		// 重複Rarityから変換されたアーティファクト数
	public ExtraRewardOverall ExtraReward { get; private set; } // 追加報酬

	//** スタンプ
	public bool IsGetStamp { get; private set; } // スタンプを獲得したかどうか

	/// <summary>
	/// ログインボーナス。
	/// </summary>
	public List<ChampionshipCalendarStampRewardItem> LoginRewardList { get; private set; }	// ログインボーナス獲得報酬リスト
	public ExtraRewardOverall ExtraRewardForStamp{ get; private set; }						// 獲得報酬による追加報酬（アーティファクト）
	//** 自分以下のUI表示に使用
	public List<ChampionshipResultBattleUser> ResultBattleUserList { get; private set; }

	public ChampionshipMatchConfirm(JSONObject json)
	{
		JSONObject rewardJson = json.GetJSONObject("rewardList");
		// RewardData is null when rewardList is missing, which GetRewardAssetData treats as having
		// no main rewards.
		this.RewardData = rewardJson != null ? new ChampionshipRewardData(rewardJson) : null;

		// Each of these fields is set only when present; otherwise it keeps its default of 0, null
		// or false.
		if( json.HasField("resultType")) { GameResultType = json.GetInt("resultType"); }
		if( json.HasField("resultText")) { GameResultText = json.GetString("resultText"); }
		if( json.HasField("resultShowRankFlg")) { ShowRanking = json.GetInt("resultShowRankFlg")>0; }
		if( json.HasField("helpPopUpType")) { PopupType = (HelpPopupType)json.GetInt("helpPopUpType");}
		if( json.HasField("updateSeedRoundType")) { UpdateSeedRoundType = (PvPInfomation.RoundType)json.GetInt("updateSeedRoundType"); }
		if( json.HasField("knockDownMonsters")) { KnockDownMonsterIDArray = json.GetIntArray("knockDownMonsters"); }

		//スタンプの設定
		IsGetStamp = json.GetInt("isStamp") == 1;

		//スタンプ獲得報酬リストの設定
		if(json.HasField("loginReward"))
		{
			JSONObject stampGetRewardJson = json.GetJSONObject("loginReward");
			// A missing or non-array loginReward leaves LoginRewardList null.
			if(stampGetRewardJson != null && stampGetRewardJson.IsArray)
			{
				LoginRewardList = new List<ChampionshipCalendarStampRewardItem>();
				for( var i = 0; i < stampGetRewardJson.Count; i++ )
				{
					// The element's index is passed as the reward ID.
					ChampionshipCalendarStampRewardItem targetData = new ChampionshipCalendarStampRewardItem( i, stampGetRewardJson[ i ] );
					if( targetData != null )
					{
						LoginRewardList.Add( targetData );
					}
				}
			}
		}

		//スタンプボーナスで獲得したアーティファクトの追加報酬の設定
		if(json.HasField("loginGachaResult"))
		{
			// Artifacts won through the stamp bonus come from loginGachaResult and are kept apart
			// from ExtraReward, so GetArtifactRewardData can label them with a different
			// description key.
			ExtraRewardForStamp = ExtraRewardOverall.CreateExtraRewardsByJson(json.GetJSONObject("loginGachaResult"));
		}

		//JSONから値を取得します。
		ToOpenBoxNum		= json.GetInt("openBoxNum");
		AlreadyMonsterNum	= json.GetInt("alreadyNum");
		AddBoxNum			= json.GetInt("addBoxNum");
		GetArtifactNum		= json.GetInt("getArtifactNum");
		AddArtifactNumByClassUp	= json.GetInt("addArtifactClassUp");
		// Unlike the stamp extras, this reward is built from the whole response object.
		ExtraReward = ExtraRewardOverall.CreateExtraRewardsByJson(json);

		//自分以下の順位情報表示に関しての情報を格納する
		if(json.HasField("battleUserList"))
		{
			JSONObject battleUserListObj = json.GetJSONObject("battleUserList");
			// A missing or non-array battleUserList leaves ResultBattleUserList null.
			if(battleUserListObj != null && battleUserListObj.IsArray)
			{
				ResultBattleUserList = new List<ChampionshipResultBattleUser>();
				for(var i = 0; i < battleUserListObj.Count; i++)
				{
					ChampionshipResultBattleUser targetData = new ChampionshipResultBattleUser( battleUserListObj[ i ] );
					if( targetData != null )
					{
						ResultBattleUserList.Add( targetData );
					}
				}
			}
		}
	}

	/// <summary>
	/// 報酬リストをもらえるアイテムのリストにして返す
	/// </summary>
	/// <returns>The reward asset data.</returns>
	public List<AssetData> GetRewardAssetData()
	{
		// Main rewards come first, then login rewards, each converted to AssetData with its
		// category, value and count.
		var returnDataList = new List<AssetData>();

		// nullだったら抜ける
		if(RewardData == null || RewardData.RewardList == null) return returnDataList;

		// 報酬リストの分ループ
		for(var i = 0; i < RewardData.RewardList.Count; i++)
		{
			var reward = RewardData.RewardList[i];
			AssetData addReward = new AssetData((AssetData.CATEGORY)reward.AssetCategoryId, reward.AssetValue, reward.AssetNum);
			// The reward's own text wins; the localized common description is used only when the
			// reward has none.
			string desc = reward.RewardText;
			if(string.IsNullOrEmpty(desc)) desc = UIManager.LocalizeKey("CHAMPIONSHIP_REWARD_LIST_DISC", string.Empty);
			// When both texts are empty, the description is left as AssetData set it.
			if(!string.IsNullOrEmpty(desc)) addReward.Description = desc;
			returnDataList.Add(addReward);
		}

		if(LoginRewardList != null && LoginRewardList.Count > 0)
		{
			for(var i = 0; i < LoginRewardList.Count; i++)
			{
				// A login reward of asset category 11 whose item master entry has Type 22 is not
				// added to this list.
				var alternativeFlag = false;

				//独立しないとならないchankの場合は独立を行う
				if(LoginRewardList[i].AssetCategoryId == 11)
				{
					ItemTable.ItemData targetItemData = MasterDataAssets.GetItemData(LoginRewardList[i].AssetValue);
					if(targetItemData.Type == 22)	alternativeFlag = true;
				}
				if(!alternativeFlag)
				{
					//返却リストに追加
					var addReward = new AssetData((AssetData.CATEGORY)LoginRewardList[i].AssetCategoryId, LoginRewardList[i].AssetValue, LoginRewardList[i].AssetNum);
					// Login rewards in this branch get the login reward description, without
					// checking for a text of their own.
					addReward.Description = UIManager.LocalizeKey("CHAMPIONSHIP_LOGIN_REWARD_LIST_DISC");
					returnDataList.Add(addReward);
				}
			}
		}
		return returnDataList;
	}

	/// <summary>
	/// 追加報酬の表示用アーティファクトリストをもらえるAssetDataのリストにして返す
	/// </summary>
	/// <returns>The artifact reward data.</returns>
	public List<AssetData> GetArtifactRewardData()
	{
		// League box artifacts come before stamp artifacts, and an empty list is returned when
		// neither extra reward exists.
		var returnDataList = new List<AssetData>();

		if(ExtraReward == null && ExtraRewardForStamp == null) return returnDataList;

		//しかるべきアーティファクトデータを返す
		if(ExtraReward != null)				returnDataList.AddRange(ArtifactList_2_AssetList(ExtraReward.artifactList, "CHAMPIONSHIP_REWARD_DESC_LEAGUE_BOX"));
		if(ExtraRewardForStamp != null)		returnDataList.AddRange(ArtifactList_2_AssetList(ExtraRewardForStamp.artifactList, "CHAMPIONSHIP_REWARD_DESC_STAMP_ARTI_BOX"));
		return returnDataList;
	}

	/// <summary>
	/// ExtraRewardArtifactをAssetDataのリストに変換
	/// </summary>
	private List<AssetData> ArtifactList_2_AssetList(List<ExtraRewardArtifact> _artiList, string _descKey = "")
	{
		List<AssetData> retList = new List<AssetData>();
		if(_artiList == null || _artiList.Count == 0)	return retList;

		for(var i = 0; i < _artiList.Count; i++)
		{
			// Each artifact becomes one unit of its afterArtifactId.
			var addReward = new AssetData(AssetData.CATEGORY.ARTIFACT, _artiList[i].afterArtifactId, 1);
			// An empty key leaves the description unset.
			if(!string.IsNullOrEmpty(_descKey))	addReward.Description = UIManager.LocalizeKey(_descKey);
			retList.Add(addReward);
		}
		return retList;
	}

	/// <summary>
	/// MemberwiseClone copies fields only, so the copy shares RewardData and all lists with this
	/// object.
	/// </summary>
	public ChampionshipMatchConfirm ShallowCopy(){
		return (ChampionshipMatchConfirm)this.MemberwiseClone();
	}
}
