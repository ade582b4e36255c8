/*
 * Shows a confirmation popup listing the items, mana or crystals about to be spent, either to
 * enter a stage or for an item list the caller supplies, and spends them once the player confirms.
 * Initialize picks the layout root that matches the item count and fills each slot through
 * SetReqItem, which also chains a spend-and-animate delegate onto UseEffect. For a stage, OK runs
 * GoQuest, which invokes UseEffect and then runs either the caller's callback or a quest start.
 * That start's CBSuccess moves to the battle screen and its CBError refunds mana and crystals. For
 * an item list, OK locks the popup and WaitEffectEnd waits for the particles, records success, may
 * start a transfer gacha through OnRunGacha, then runs the callback and closes. m_isLock makes OK,
 * Cancel and Hide do nothing, so it must be cleared before each Hide call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ進出時の消費アイテム確認 Popup 制御
/// </summary>
public class PopupUseTicketConfirm : UIWindow
{
	/// <summary>
	/// [SerializeField]生成テキスト
	/// </summary>
	[SerializeField]
	private UILabel m_Title = null;

	/// <summary>
	/// [SerializeField]生成テキスト サブタイトル
	/// </summary>
	[SerializeField]
	private UILabel m_TitleSub = null;

	/// <summary>
	/// アイテム生成ルート リスト
	/// </summary>
	[SerializeField]
	private List<GameObject> ItemRootList = null;

	/// <summary>
	/// ステージ固有 Id
	/// </summary>
	private int m_stageId;
	/// <summary>
	/// 決定の場合のCallback
	/// </summary>
	private Action callback;

	/// <summary>
	/// ブースト要求追加フラグ
	/// </summary>
	private bool useBoost = false;

	/// <summary>
	/// 購入ブーストを使ったかどうかのフラグ
	/// </summary>
	private bool m_usedBooster = false;

	/// <summary>
	/// ステージ マスタデータ
	/// </summary>
	private WorldStageMasterData m_stageData = null;

	/// <summary>
	/// 決定時の消費アイテムのアニメーションエフェクト
	/// </summary>
	private Action UseEffect;

	// 戦闘画面へ遷移しなかった時に備えたフラグ
	/// <summary>
	/// 成功フラグ
	/// </summary>
	private bool m_wasSuccess = false;

	/// <summary>
	/// リクエストアイテム リスト
	/// </summary>
	private List<WorldStageRequirementItem> reqItemList;
	/// <summary>
	/// ロックフラグ
	/// </summary>
	private bool m_isLock = false;

	/// <summary>
	/// 転送ガチャリスト
	/// </summary>
	private GachaList m_gachaList = null;
	/// <summary>
	/// 転送ガチャ実行ID
	/// </summary>
	private int m_gachaIndex = -1;

	/// <summary>
	/// 転送ガチャ実行回数
	/// </summary>
	private int m_gachaPlayCount = 0;

	/// <summary>
	/// エフェクトアニメーション
	/// </summary>
	private List<ParticleSystem> m_effectAnimation = new List<ParticleSystem>();

	/// <summary>
	/// Number of crystal slots with a cost of zero or less; these register no particles, so
	/// WaitEffectEnd pauses for them instead.
	/// </summary>
	private int m_freeItemCount = 0;

	/// <summary>
	/// Initialize
	/// </summary>
	/// <param name='data'>
	/// Data.
	/// </param>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);	// UIWindow.Initialize:コールバック取得の取り決め

		// ステージ ID はこのポップアップ以前に指定されている前提
		if (data.ContainsKey("StageId"))
		{
			// The unbox cast needs StageId stored as a boxed int; any other numeric type throws
			// InvalidCastException.
			m_stageId = (int)data["StageId"];
		}

		if (data.ContainsKey("useBoost"))
		{
			useBoost = (bool)data["useBoost"];
		}

		if (data.ContainsKey("SuccessCallback"))
		{
			callback = (Action)data["SuccessCallback"];
		}
		// The gacha is prepared only when both keys exist; if the id is not in the master gacha
		// table, m_gachaList stays null and WaitEffectEnd skips the gacha.
		if(m_data.ContainsKey("s_GachaId") && m_data.ContainsKey("playNum"))
		{
			m_gachaIndex = UIUtil.GetData<int>(data,"s_GachaId",0);
			m_gachaPlayCount = UIUtil.GetData<int>(data,"playNum",0);
			if(masterDataManager.Instance.gachaData.gachaLists.ContainsKey(m_gachaIndex))
			{
				m_gachaList = masterDataManager.Instance.gachaData.gachaLists[m_gachaIndex];
			}
		}


		// Every layout root starts hidden; only the one matching the item count is shown below.
		foreach(var v in ItemRootList)
		{
			if(v != null)
			{
				v.SetActive(false);
			}
		}
		// Cleared first, so the item-list path shows a subtitle only when one is supplied and the
		// stage path shows none.
		m_TitleSub.text = string.Empty;
		if(m_data.ContainsKey("UseItemList"))
		{
			List<WorldStageRequirementItem> tmpStageReqList = UIUtil.GetData<List<WorldStageRequirementItem>> (data, "UseItemList", null);
			m_Title.text = UIUtil.GetData<string> (data, "Title", string.Empty);
			m_TitleSub.text = UIUtil.GetData<string> (data, "TitleSub", string.Empty);
			if (tmpStageReqList != null && tmpStageReqList.Count > 0)
			{

				// Roots are indexed by item count minus one: one item uses ItemRootList[0] and
				// three items use ItemRootList[2]; a count larger than the list throws
				// ArgumentOutOfRangeException.
				var target			= ItemRootList[tmpStageReqList.Count-1];
				target.SetActive(true);
				for(int i=0; i < tmpStageReqList.Count; i++)
				{
					// 3つの状態
					Transform itemUseTrans = target.transform.FindChild ("ItemUse");
					// Slot names are 1-based with two digits: i = 0 gives Use_Item_Box01 and
					// RefillResult01.
					Transform itemUseBox = itemUseTrans.FindChild (string.Format ("Use_Item_Box{0:D2}", i+1));
					Transform priceTrans		   = target.transform.FindChild ("Price");
					Transform refillResult = priceTrans.transform.FindChild (string.Format ("RefillResult{0:D2}", i+1));
					SetReqItem (tmpStageReqList[i], itemUseBox, refillResult);
					// The question text is set only for a single item; with more items the label
					// keeps its existing text.
					if(tmpStageReqList.Count == 1)
					{
						UILabel label = target.transform.FindChild ("Question").FindChild ("Label_ItemUseQuestion").gameObject.GetComponent<UILabel> ();
						// This branch is entered only with UseItemList present, so the single-item
						// question carrying the item's name is used.
						if(m_data.ContainsKey("UseItemList"))
						{
							label.text = UIUtil.Format(UIManager.LocalizeKey("USE_TICKET_ITEM_QUESTION"),tmpStageReqList[i].Name);
						}
						else
						{
							label.text = UIUtil.Format(UIManager.LocalizeKey("USE_TICKET_MULTIPLE_ITEM_QUESTION"));

						}
					}
				}
			}
		}
		else
		{
			m_usedBooster = false;
			// The stage data is kept for OnFinal, which reads its Type after a successful start.
			m_stageData = masterDataManager.Instance.getWorldStageMasterData(m_stageId);
			// The required items for this stage in the current world; CBError also walks this list
			// to refund.
			reqItemList = QuestManager.Instance.GetNeedItemListForQuest(masterDataManager.Instance.worldQuestData.GetCurrentWorld(), m_stageId);
			if(reqItemList != null && reqItemList.Count > 0)
			{
				var target 			= ItemRootList[reqItemList.Count-1];
				target.SetActive(true);
				for(int i=0; i < reqItemList.Count; i++)
				{
					// 3つの状態
					Transform itemUseTrans = target.transform.FindChild ("ItemUse");
					Transform itemUseBox = itemUseTrans.FindChild (string.Format ("Use_Item_Box{0:D2}", i+1));
					Transform priceTrans		   = target.transform.FindChild ("Price");
					Transform refillResult = priceTrans.transform.FindChild (string.Format ("RefillResult{0:D2}", i+1));
					SetReqItem (reqItemList[i], itemUseBox, refillResult);
					if(reqItemList.Count == 1)
					{
						UILabel label = target.transform.FindChild ("Question").FindChild ("Label_ItemUseQuestion").gameObject.GetComponent<UILabel> ();
						if(m_data.ContainsKey("UseItemList"))
						{
							label.text = UIUtil.Format(UIManager.LocalizeKey("USE_TICKET_ITEM_QUESTION"),reqItemList[i].Name);
						}
						else
						{
							label.text = UIUtil.Format(UIManager.LocalizeKey("USE_TICKET_MULTIPLE_ITEM_QUESTION"));

						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills one item slot and its refill-result entry from reqItem. Each of the three image lists
	/// covers the moving coin, the box, the possession bar and the refill result, and Category
	/// decides which set is visible. A non-free item adds a closure to UseEffect that captures this
	/// slot's labels, animation and particles.
	/// </summary>
	private void SetReqItem(WorldStageRequirementItem reqItem,Transform parent,Transform refillResult)
	{
		Transform boxBG = parent.FindChild ("Item_bg");
		Transform BarBG = parent.FindChild ("Possession_Bg");
		Transform movingCoin = parent.FindChild ("MovingCoin");
		// The flying coin stays hidden until the UseEffect closure shows it.
		movingCoin.gameObject.SetActive (false);
		Transform movingObject = movingCoin.FindChild ("MovingObject");
		UILabel name = parent.FindChild ("ITEM_NAME").gameObject.GetComponent<UILabel> ();
		UILabel numLabel = BarBG.FindChild ("ItemNum").gameObject.GetComponent<UILabel> ();
		UILabel costLabel = refillResult.FindChild ("CrystalNum").gameObject.GetComponent<UILabel> ();
		UILabel movingItemNum = movingObject.FindChild ("ItemNum").gameObject.GetComponent<UILabel> ();
		List<GameObject> MovingItem= new List<GameObject>(){movingObject.FindChild("item1").gameObject,boxBG.FindChild("item2").gameObject,BarBG.FindChild("item3").gameObject,refillResult.FindChild("item1").gameObject};
		List<GameObject> manaImg= new List<GameObject>(){movingObject.FindChild("mana_texture1").gameObject,boxBG.FindChild("mana_texture2").gameObject,BarBG.FindChild("mana_texture").gameObject,refillResult.FindChild("mana_texture").gameObject};
		List<GameObject> crystalImg= new List<GameObject>(){movingObject.FindChild("crystal_texture1").gameObject,boxBG.FindChild("crystal_texture2").gameObject,BarBG.FindChild("crystal_texture").gameObject,refillResult.FindChild("crystal_texture").gameObject};
		Animation anim = movingCoin.gameObject.GetComponent<Animation> ();
		ParticleSystem effect = movingCoin.FindChild ("CoinEffect").gameObject.GetComponent<ParticleSystem> ();
		name.text = reqItem.Name;
		costLabel.text = reqItem.ReqNumString;
		// Shown as a negative amount with group separators: ReqNum 1200 becomes -1,200 under a
		// comma-grouping culture.
		movingItemNum.text = (-reqItem.ReqNum).ToString("n0");
		numLabel.text = reqItem.HasNumString;
		bool isFree = false;
		// Category 4 shows mana icons and category 2 shows crystal icons; any other category puts
		// the item's own texture on all four image slots.
		switch (reqItem.Category)
		{
		case 4:
			foreach(var v in MovingItem){v.SetActive(false);}
			foreach(var v in manaImg){v.SetActive(true);}
			foreach(var v in crystalImg){v.SetActive(false);}
			break;
		case 2:
			foreach(var v in MovingItem){v.SetActive(false);}
			foreach(var v in manaImg){v.SetActive(false);}
			foreach(var v in crystalImg){v.SetActive(true);}
			// A crystal cost of zero or less counts as free: the cost turns green and no spend
			// effect is registered.
			if(reqItem.ReqNum <= 0)
			{
				//緑色
				costLabel.color = new Color(0.58f, 0.9f, 0f,1f);
				isFree = true;
			}
			break;

		default:
			foreach(var v in MovingItem)
			{
				UserItemData.SetItemTexture(reqItem.ItemId,v.GetComponent<UITexture>());
				v.SetActive(true);
			}
			foreach(var v in manaImg){v.SetActive(false);}
			foreach(var v in crystalImg){v.SetActive(false);}
			break;
		}
		if(isFree)
		{
			m_freeItemCount ++;
		}
		else
		{
			// Multicast: each non-free slot appends one delegate, and invoking UseEffect runs them
			// in slot order. Mana (4) and StarPiece (2) are subtracted from the local user data
			// here; other items are only read.
			UseEffect += delegate()
			{
				int preValue = reqItem.ReqNum;
				int myHasNum = 0;
				switch (reqItem.Category)
				{
				case 4:
					myHasNum = masterDataManager.Instance.userDataInfo.Gamemoney;
					masterDataManager.Instance.userDataInfo.Gamemoney -= reqItem.ReqNum;
					break;
				case 2:
					myHasNum = masterDataManager.Instance.userDataInfo.StarPiece;
					masterDataManager.Instance.userDataInfo.StarPiece -= reqItem.ReqNum;
					break;
				default:
					myHasNum = masterDataManager.Instance.userDataInfo.GetItemCount(reqItem.ItemId);
					break;
				}
				// Shows holdings minus the cost: holding 5000 mana against a cost of 1200 shows
				// 3,800.
				numLabel.text = (myHasNum - preValue).ToString("n0");
				movingCoin.gameObject.SetActive (true);
				anim.Play ();
				// Stopping and clearing before Play restarts the burst from empty, even if earlier
				// particles are still alive.
				effect.Stop ();
				effect.Clear ();
				effect.Play ();
				// WaitEffectEnd polls this list to know when every burst has finished.
				m_effectAnimation.Add (effect);
			};
		}
	}
	#region SerializeField関連
	/// <summary>
	/// [SerializeField]はいボタン押下でガチャを実行.
	/// </summary>
	public void OnOK()
	{
		// Taps are ignored during a temporary block or while already locked, so the spending
		// cannot run twice.
		if (DataAgent.Instance.TemporaryBlock) 
		{
			return;
		}
		if (m_isLock) 
		{
			return;
		}

		//アイテム使用時
		if (m_data.ContainsKey ("UseItemList")) 
		{
			// Locking before the coroutine makes OK, Cancel and Hide do nothing until
			// WaitEffectEnd or a gacha error path clears the lock.
			m_isLock = true;
			StartCoroutine (WaitEffectEnd ());
		}
		//クエスト挑戦時.
		else 
		{

			//自然回復スタミナが不足しているかの判定
			bool isLifeBlock = DataAgent.Instance.IsLifeRequire(m_stageId, false) && DataAgent.Instance.Life < DataAgent.Instance.MaxLife;
			if (isLifeBlock)
			{
				GoQuest();
			}
			else
			{
				GoQuest();
			}
		}
	}

	/// <summary>
	/// Gos the quest.
	/// </summary>
	private void GoQuest()
	{
		//クエストへ遷移する直前に消費などのアニメーション処理を開始
		if (UseEffect != null)
		{
			// Spending happens locally before the server request; if the start fails, CBError
			// gives back the mana and crystals.
			this.UseEffect();
		}

		//決定時特別なCallbackが指定されている場合
		if (callback != null)
		{
			// A supplied callback replaces the quest start, so neither CBSuccess nor CBError runs
			// from this path.
			callback();
		}

		//ブーストを使って挑戦する場合
		else if (useBoost)
		{
			ConstantNumberTable.ConstantNumberData costData = MasterDataAssets.GetConstantNumber("BOOSTER_MANA");
			// The booster mana is taken only if the constant exists and the player can afford it.
			// m_usedBooster records this so CBError refunds only a real deduction. The booster
			// start is requested either way.
			if (costData != null && masterDataManager.Instance.userDataInfo.Gamemoney >= costData.Value)
			{
				m_usedBooster = true;
				masterDataManager.Instance.userDataInfo.Gamemoney -= costData.Value;
			}

			//戦闘画面へ
			QuestManager.Instance.QuestStartWithBooster(1, CBSuccess, CBError);
		}
		//通常時
		else
		{

			//戦闘画面へ
			QuestManager.Instance.QuestStartWithCB(CBSuccess, CBError);
		}
	}

	/// <summary>
	/// 戦闘画面へ自然回復スタミナの確認を完了し遷移
	/// </summary>
	public void CBSuccess()
	{
		// 戦闘画面へ遷移する前提になるので true にしている
		m_wasSuccess = true;

		// クエスト開始音再生
		GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_START_QUEST, -1, 0f, 0f, false, true);

		// 戦闘画面へ遷移
		{
			// The transition is a solo-battle fade that waits at least the master-data load time.
			Dictionary<string, object> changeScreenData = new Dictionary<string, object>();
			changeScreenData.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.SOLO_BATTLE);
			changeScreenData.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);

			UIManager.ChangeScreen("ScreenBattle", changeScreenData, "FadeImage", false);
		}
	}

	/// <summary>
	/// Undoes the local spending after a failed quest start: the booster mana if it was taken, then
	/// the ReqNum of each category 4 and 2 entry. Those are the two kinds UseEffect subtracts;
	/// other items were never deducted. It then unlocks and closes.
	/// </summary>
	public void CBError()
	{
		// 戦闘画面へ遷移するのに失敗した場合にアイテムを戻しておく
		if (useBoost && m_usedBooster)
		{
			ConstantNumberTable.ConstantNumberData costData = MasterDataAssets.GetConstantNumber("BOOSTER_MANA");
			if (costData != null)
			{
				masterDataManager.Instance.userDataInfo.Gamemoney += costData.Value;
			}
		}

		foreach (var v in reqItemList)
		{
			switch (v.Category)
			{
			case 4:
				masterDataManager.Instance.userDataInfo.Gamemoney += v.ReqNum;
				break;
			case 2:
				masterDataManager.Instance.userDataInfo.StarPiece += v.ReqNum;
				break;
			}
		}

		// Must be cleared before Hide, which does nothing while locked.
		m_isLock = false;

		//閉じるアニメーション
		this.Hide();
	}

	public void OnCancel()
	{
		if (m_isLock) { return; }

		//閉じるアニメーション
		this.Hide();
	}

	/// <summary>
	/// Makes every close request do nothing while locked, including ones that come through the base
	/// class.
	/// </summary>
	public override void Hide()
	{
		if (m_isLock) { return; }

		base.Hide();
	}
	public override void OnFinal ()
	{
		base.OnFinal ();
		if (m_wasSuccess)
		{
			// After a successful start, a six-battle stage resets the stored last path with -1,
			// -1, while other stages record their own id. m_wasSuccess is set only by CBSuccess,
			// on the stage path where m_stageData was loaded.
			if (m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.SIX_BATTLE)
			{
				WorldMapDataManager.Instance.SetLastPathAndProgress(-1, -1);
			} 
			else
			{
				WorldMapDataManager.Instance.SetLastPathAndProgress(m_stageId);
			}
		}
	}
	#endregion
	#region 内部処理
	/// <summary>
	/// アイテム消費エフェクトの後決定処理
	/// </summary>
	/// <returns>The effect end.</returns>
	private IEnumerator WaitEffectEnd()
	{
		if (this.UseEffect != null)
		{
			this.UseEffect();
		}
		// Seeds the wait loop: with no registered effects this is 0 and the loop is skipped.
		int playingCount = m_effectAnimation.Count;
		// Free items register no particles, so a fixed one-second pause covers their display.
		if(m_freeItemCount > 0)
		{
			yield return new WaitForSeconds(1.0f);
		}
		// Yields a frame, then recounts; the loop ends on the first frame where no collected
		// particle system is still playing.
		while (playingCount > 0)
		{
			playingCount = 0;
			yield return new WaitForEndOfFrame();
			foreach (var anim in m_effectAnimation)
			{
				if (anim.isPlaying)
				{
					playingCount ++;
				}
			}
		}
		// Marks the result returned to the opener as a success before any gacha or callback runs.
		AddToReturnData("Response", "success");

		//転送ガチャがある
		bool gachaWaiting = false;
		if(m_gachaList != null)
		{
			gachaWaiting = true;
			OnRunGacha();
		}
		while (gachaWaiting)
		{
			playingCount = 0;
			yield return new WaitForEndOfFrame();
		}
		//コールバックがある場合は実行
		if (callback != null)
		{
			callback();
		}

		// Unlocks before Hide, since Hide ignores calls while locked.
		m_isLock = false;
		//閉じるアニメーション
		this.Hide();
	}


	/// <summary>
	/// Builds the gacha-play request from the list chosen in Initialize and sends it. The API agent
	/// reports back through methods named by the strings gachaPlaySuccess and gachaPlayError, so
	/// renaming those methods means changing the strings too.
	/// </summary>
	public void OnRunGacha()
	{
		// ガチャを催すリクエスト
		var param = new APIAccessParameter();
		param.m_nGachaId 				= m_gachaList.GachaThemeId;
		// The cost is the unit price times the play count from Initialize: a price of 300 with 10
		// plays gives 3000.
		param.m_cost 					= m_gachaList.Price * m_gachaPlayCount;
		if(m_data.ContainsKey("playNum")){
			param.m_nGachaPlayNum			= (int)m_data["playNum"];
		} else {
			param.m_nGachaPlayNum			= 1;
		}

		param.m_bFree 					= false;
		param.m_naCampaignList			= m_gachaList.campaignIds;

		// 任意10連ガチャは直接演出に飛ばす
		if (param.m_nGachaId == GachaData.GACHA_THEMA_ID_3000MANA && (bool) m_data["isFree"])
		{
			// ガチャIDを演出用(毎回無料なIDに)
			param.m_nGachaId = GachaData.GACHA_THEMA_ID_FREE;
			// In this case the request becomes one free play of the free theme; isFree is read
			// only when the theme matches, and it must be present then.
			param.m_nGachaPlayNum = 1;
			param.m_bFree = true;

		}
		param.m_parameterDictionary		= new Dictionary<string, object>();
		//フラグ追加
		if(m_gachaList.IsSetting(GachaList.GachaSettings.IS_STEPUP_GACHA)){
			param.m_parameterDictionary.Add("isStepupGacha", true);
		}

		//有償（１）、無償(0)： 常に無償を支持
		param.m_nBindType				= 0;

		//ガチャつまみ食い対応.
		LocalQuestMgr.Add_OtherSaveData("GachaThemeId", m_gachaIndex, false);
		// The theme id and a Resume marker are written to local storage before the request goes
		// out; gachaPlayError deletes them when it reloads.
		LocalQuestMgr.Add_OtherSaveData("GachaResult", "Resume", true);
		LocalQuestMgr.Save_OhterFileData();
		APIAgent.Instance.Access(APIAccessId.ID.GACHA_PLAY, this, "gachaPlaySuccess", "gachaPlayError", param, false);
	}

	private void gachaPlaySuccess()
	{
		// Hands the gacha screen the index, play count, list and price, then changes screen with
		// the force flag set.
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("GachaIndex", m_gachaIndex);
		data.Add("playNum", m_gachaPlayCount);
		data.Add("CallBy", "GACHACONFIRM");
		data.Add("GachaList", this.m_gachaList);
		bool forceChange = false;
		if(m_data.ContainsKey("screenForceChange"))
		{
			forceChange = (bool)m_data["screenForceChange"];
		}
		data.Add("Price", m_gachaList.Price);
		UIManager.ChangeScreen("ScreenGachaMachine", data, null, true);
	}
	/// <summary>
	/// When the gacha master data is flagged for reload, the saved resume data is deleted and the
	/// information list is fetched again behind a spinner. Otherwise the popup just unlocks and
	/// closes, and the callback never runs.
	/// </summary>
	private void gachaPlayError()
	{
		//データが更新された場合は再取得してあげる
		if(masterDataManager.Instance.gachaData.isDataReload)
		{
			LocalQuestMgr.DeleteOtherDataFile();
			LocalQuestMgr.DeleteFileByName("GachaResult");
			UIManager.ShowOverlay ("SpinnerBottomLeft");
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST, this, "ReloadSuccess", "ReloadError");
		}
		else
		{
			m_isLock = false;
			//閉じるアニメーション
			this.Hide();
		}
	}
	private void ReloadSuccess()
	{
		// m_data must hold an Action under ErrorCB; it runs before the popup unlocks and closes.
		UIManager.CloseOverlay ("SpinnerBottomLeft");
		((Action)m_data["ErrorCB"]).Invoke();
		m_isLock = false;
		//閉じるアニメーション
		this.Hide();
	}
	private void ReloadError()
	{
		// A failed reload only removes the spinner and closes the popup; ErrorCB does not run.
		UIManager.CloseOverlay ("SpinnerBottomLeft");
		m_isLock = false;
		//閉じるアニメーション
		this.Hide();
	}
	#endregion
}
