/*
 * Restores a gacha result saved locally and shows it once. Initialize checks the saved data and
 * then either resumes the play through the API or goes straight to LoadResult. LoadResult parses
 * the stored JSON, fills gachaMonsterList and hitCount through LoadMonsterData and AddData, then
 * deletes the saved files. isLock is shared by the buttons and modal callbacks so that only one
 * modal opens at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ModalGachaResume : UIWindow
{
	/// <summary>
	/// Set only when exactly one draw was loaded and the item list is not empty; Callback uses it
	/// to chain the prize overview.
	/// </summary>
	private List<AssetData> m_totalSoulOverItems = null;
	//排他制御用
	private bool isLock = false;

	//モンスターカウント
	private Dictionary<int, int> hitCount = new Dictionary<int, int>();
	//ガチャ結果
	private List<GachaMonster> gachaMonsterList = new List<GachaMonster>();

	/// <summary>
	/// 確認ボタン
	/// </summary>
	public void OnConfirmation()
	{
		// Cleared again by Callback when the opened modal closes.
		if (isLock) return;
		isLock = true;

		if (gachaMonsterList.Count > 1)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("playNum", gachaMonsterList.Count);
			//真ん中までだと邪魔なので全部回す
			data.Add("animationCount", gachaMonsterList.Count);
			//モンタマ画面から
			data.Add ("fromResume", true);
			UIManager.ShowModal("ModalGachaResultList", data, Callback ,false);
		}
		else if (gachaMonsterList.Count == 1)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			// The information modal shows the player's owned monster of the drawn monster's
			// category, not the drawn entry itself.
			var monsterMaster = masterDataManager.Instance.getMonsterMasterData(gachaMonsterList[0].monsterId);
			var userMonsterData = masterDataManager.Instance.userMonster.getMonsterByCategory(monsterMaster.MonsterCategoryId);
			if (userMonsterData != null)
			{
				data.Add("monster:userMonsterData", userMonsterData);
				UIManager.ShowModal("ModalMonsterInformation", data, Callback,false);
			}
		}
		else isLock = false;
	}

	public void OnHistory()
	{
		if (isLock) return;
		// Held until the history popup closes.
		isLock = true;
		UIManager.ShowModal("PopupHistory", null, x =>
			{
				isLock = false;
			}, false);
	}


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">モーダル時渡すデータ</param>
	/// <param name="cb">モーダルが閉じた時に返すデータ</param>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data,cb);

		// Both saved keys must exist; otherwise the saved files are removed and the window hides.
		if (!LocalQuestMgr.isExistOtherDataFile() || LocalQuestMgr.Load_OtherFileData("GachaResult") == null || LocalQuestMgr.Load_OtherFileData("GachaThemeId") == null)
		{
			Error();
		}
		else
		{
			var str = (string)LocalQuestMgr.Load_OtherFileData("GachaResult");
			if (str == "Resume")
			{
				APIAccessParameter apiParam = new APIAccessParameter();
				apiParam.m_bResume = true;
				// The API calls back by method name, so renaming LoadResult or Error breaks this
				// path.
				APIAgent.Instance.Access(APIAccessId.ID.GACHA_PLAY, this, "LoadResult", "Error", apiParam, false);
			}
			else LoadResult();
		}

	}
	private void LoadResult()
	{
		// Read again here rather than passed in, because this method is also reached as the API
		// callback.
		var str = (string)LocalQuestMgr.Load_OtherFileData("GachaResult");
		JSONObject js = new JSONObject(str);
		var gr = new response_GACHA_PLAY(js);
		masterDataManager.Instance.gachaData.m_gachaResultList = gr.m_gachaResultList;
		LoadMonsterData(gr.m_gachaResultList);
		//スーパーレアのみに何か入ってる場合だけ個別にする
		m_totalSoulOverItems = null;
		if(gachaMonsterList.Count==1)
		{
			 var itemList = masterDataManager.Instance.gachaData.GetTotalSoulOverItems();
			 if(itemList != null && itemList.Count > 0) m_totalSoulOverItems = itemList;
		}

		// Deleting the saved result makes the resume happen only once.
		LocalQuestMgr.DeleteOtherDataFile();
		LocalQuestMgr.DeleteFileByName("GachaResult");

	}
	/// <summary>
	/// エラー時
	/// </summary>
	private void Error()
	{
		LocalQuestMgr.DeleteOtherDataFile();
		LocalQuestMgr.DeleteFileByName("GachaResult");
		Hide();
	}

	void LoadMonsterData(List<GachaResult> gachaResult)
	{
		foreach (var GR in gachaResult)
		{
			AddData(GR.m_hitMonsterId, (GachaData.ResultType)GR.m_actionType, GR.m_hitMonsterSoul,GR.m_lvUpdateFlg,GR.m_userMonsterId);
		}

		//数の増減があると消滅があったりでおかしくなるから増減を元に戻す処理
		for (int i = 0; i < gachaMonsterList.Count; i++)
		{
			var gacha = gachaMonsterList[i];
			if (gacha.resultType == GachaData.ResultType.Soul)
			{
				var monsterMaster = masterDataManager.Instance.getMonsterMasterData(gacha.monsterId);
				var userMonsterData = masterDataManager.Instance.userMonster.getMonsterByCategory(monsterMaster.MonsterCategoryId);

				if (userMonsterData == null) continue;

				// An entry's hitCount is the running total up to that draw, so this difference is
				// the souls added by later draws of the same monster. For example, three one-soul
				// draws give a total of 3 and the second entry holds 2, so 1 is subtracted from
				// the current Souls.
				var hitCountMonster = hitCount[gacha.monsterId] - gacha.hitCount;//現在の数ではない
				var monsterNow = userMonsterData.Souls - hitCountMonster;

				// If the souls right after this draw equal 99, the entry is shown as SoulMax.
				if (monsterNow == 99)
				{
					gacha.resultType = GachaData.ResultType.SoulMax;
					gachaMonsterList[i] = gacha;
				}
			}
		}
	}


	/// <summary>
	/// ガチャリストに追加する
	/// </summary>
	/// <param name="monster">Monster.</param>
	private void AddData(int monsterId,GachaData.ResultType resultType,int addSouls = 1,bool isLevel = false,int userMonsterId = 0)
	{
		GachaMonster itemData = new GachaMonster();
		itemData.monsterId = monsterId;
		itemData.isCollection = true;
		itemData.resultType = resultType;
		itemData.isMaxLevel = false;
		// Max level is looked up only when the result flags a level update; a missing user monster
		// leaves it false.
		if(isLevel)
		{
			//レベルアップが必要なところのみレベルアップ確認を調べる
			userMonsterData mdata = masterDataManager.Instance.userMonster.getMonsterData(userMonsterId);
			if(mdata != null)
			{
				itemData.isMaxLevel = mdata.IsLevelMax;
			}
		}
		//マナ以外は回数を付ける
		if(resultType != GachaData.ResultType.Mana)
		{
			if (hitCount.ContainsKey(monsterId))
			{
				hitCount[monsterId] += addSouls;
			}
			else
			{
				hitCount[monsterId] = addSouls;
			}
			itemData.hitCount = hitCount[monsterId];
		}
		else if(!hitCount.ContainsKey(monsterId))
		{
			hitCount[monsterId] = 1;
		}

		gachaMonsterList.Add(itemData);
	}
	private void Callback(Dictionary<string,object> x)
	{
		isLock = false;
		//スーパーレアのみに何か入ってる場合だけ個別にする
		if(m_totalSoulOverItems != null)
		{
			// The lock is taken again so that the prize overview must close before the other
			// buttons work.
			isLock = true;
			Dictionary<string ,object> data = new Dictionary<string, object>();
			data.Add ("DataList",m_totalSoulOverItems);
			data.Add("DispType",ModalPrizeOverview.DISP_TYPE.SHORT_TOTAL);
			UIManager.ShowModalNoBgmFade("ModalPrizeOverview",data, cbd => { isLock = false; }, false);
		}
	}

}
