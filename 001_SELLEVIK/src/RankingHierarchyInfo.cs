/*
 * Parses one ranking's settings and its tier list from a server JSON object. The constructor reads
 * the optional "rankingSetting" object into the public fields. It then turns each entry of
 * "rankingList" into a HierarchyInfo value and sorts the entries by idx from high to low. IsValid
 * tells callers whether any tier was loaded.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 各ランキング種類ごとの階層情報
/// Ranking overall hierarchy info
/// </summary>
public class RankingHierarchyInfo {

	/// <summary>
	/// ランキングの簡易情報
	/// </summary>
	public string title;
	public string message;
	public int openTime;
	public int endTime;
	public int rangeType;
	public int rangeId;
	public int point;
	
	/// <summary>
	/// ランキング階層リスト
	/// </summary>
	public List<HierarchyInfo> hierarchyInfoList = new List<HierarchyInfo>();
	
	/// <summary>
	/// ランキング階層コンストラクタ
	/// </summary>
	public RankingHierarchyInfo(JSONObject json){
		//rankingSetting：ランキング設定情報
		if(json.HasField("rankingSetting")){		
			// Every key is checked with HasField first, so an absent key leaves the field at its
			// default (null for strings, 0 for ints), not at the getter's fallback. A missing
			// title is therefore null, not an empty string.
			JSONObject rankingSettingJson = json.GetJSONObject("rankingSetting");
			if(rankingSettingJson != null){
				
				if(rankingSettingJson.HasField("title")){
					this.title = rankingSettingJson.GetString("title", string.Empty);
				}					
				if(rankingSettingJson.HasField("msg")){
					this.message = rankingSettingJson.GetString("msg", string.Empty);
				}					
				if(rankingSettingJson.HasField("startUxTime")){
					this.openTime = rankingSettingJson.GetInt("startUxTime" , 0);
				}					
				if(rankingSettingJson.HasField("endUxTime")){
					this.endTime = rankingSettingJson.GetInt("endUxTime", 0);
				}					
				if(rankingSettingJson.HasField("rangeType")){
					this.rangeType = rankingSettingJson.GetInt("rangeType", 0);
				}					
				// These server keys differ from the field names: myPosIdx is stored in rangeId and
				// myPt in point.
				if(rankingSettingJson.HasField("myPosIdx")){
					this.rangeId = rankingSettingJson.GetInt("myPosIdx", 0);
				}
				if(rankingSettingJson.HasField("myPt")){
					this.point = rankingSettingJson.GetInt("myPt", 0);
				}
			}
		}
		//rankingList：ランキング階層リスト
		if(json.HasField("rankingList")){
			
			JSONObject hierarchyListJson = json.GetJSONObject("rankingList");
			if(hierarchyListJson != null){				
				// The list is replaced only when rankingList is present and non-null. Otherwise
				// the empty list from the field initializer stays, and IsValid returns false.
				this.hierarchyInfoList = new List<HierarchyInfo>();
				
				for(int i = 0; i < hierarchyListJson.Count; i++){
					// HierarchyInfo is a struct, so it is fully filled before Add stores a copy.
					// To change an element later, you must write the changed value back into the
					// list.
					HierarchyInfo hierarchyInfo = new HierarchyInfo();
					
					//表示する順番
					if(hierarchyListJson[i].HasField("idx")){
						hierarchyInfo.idx = hierarchyListJson[i].GetInt("idx", 0);
					}
					//ランキング名
					if(hierarchyListJson[i].HasField("name")){
						hierarchyInfo.name = hierarchyListJson[i].GetString("name", string.Empty);
					}
					//対象先の値
					if(hierarchyListJson[i].HasField("upper")){
						hierarchyInfo.upper = hierarchyListJson[i].GetInt("upper", 0);
					}
					//自身の値
					if(hierarchyListJson[i].HasField("lower")){
						hierarchyInfo.lower = hierarchyListJson[i].GetInt("lower", 0);
					}
					//ランキングに入るために必要なポイント
					if(hierarchyListJson[i].HasField("upperPt")){
						// The upperPt key is stored in the nextPt field.
						hierarchyInfo.nextPt = hierarchyListJson[i].GetInt("upperPt", 0);
					}
					//このランキングの上限ポイント
					if(hierarchyListJson[i].HasField("limitPt")){
						hierarchyInfo.limitPt = hierarchyListJson[i].GetInt("limitPt", 0);
					}
					//残り報酬人数
					if(hierarchyListJson[i].HasField("prizeNum")){
						hierarchyInfo.prizeNum = hierarchyListJson[i].GetInt("prizeNum", 0);
					}
					//公衆場に出すモンスターのid
					if(hierarchyListJson[i].HasField("monsterId")){
						hierarchyInfo.monsterId = hierarchyListJson[i].GetInt("monsterId", 0);
					}
					this.hierarchyInfoList.Add(hierarchyInfo);
				}
				// The sort is descending by idx: entries with idx 1, 3 and 2 end up in the order
				// 3, 2, 1.
				this.hierarchyInfoList.Sort((a ,b) => b.idx - a.idx);
			}
		}
	}
	
	public RankingHierarchyInfo(){
		//Do nothing
	}
	
	/// <summary>
	/// このオブジェクトにランキング階層情報が入っているか確認
	/// </summary>
	public bool IsValid(){
		// Returns true once at least one tier entry has been parsed. The parameterless constructor
		// leaves the list empty, so it returns false there.
		return this.hierarchyInfoList.Count > 0;
	}
	
	#region Hierarchy Info
	/// <summary>
	/// ランキング階層情報
	/// </summary>
	public struct HierarchyInfo{
		/// <summary>
		/// 表示する順番
		/// </summary>
		public int idx;
		/// <summary>
		/// ランキング名
		/// </summary>
		public string name;
		/// <summary>
		/// 対象の値
		/// </summary>
		public int upper;
		/// <summary>
		/// 自身の値
		/// </summary>
		public int lower;
		/// <summary>
		/// このランキングの上限ポイント
		/// </summary>
		public int limitPt;
		/// <summary>
		/// ランキングに入るために必要なポイント
		/// </summary>
		public int nextPt;
		/// <summary>
		/// 残り報酬数
		/// </summary>
		public int prizeNum;
		/// <summary>
		/// 公衆場に出すモンスターのid
		/// </summary>
		public int monsterId;
	}
	#endregion
}
