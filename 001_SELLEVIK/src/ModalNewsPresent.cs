/*
 * Plays back the rewards held in the user's etc data as a chain of modals. Initialize adds a news
 * list view, groups prize monsters by id, collects chunks, drop items and extra artifacts and
 * weapons, then starts the chain. Each modal's callback starts the next step: one soul animation
 * per monster, then the chunk modal, then one item modal per drop entry, walking the drop list
 * from its end. The fields m_dropItemIndex, m_dropArtifactIndex and m_dropWeaponIndex carry the
 * chain's position between callbacks. CheckToCloseButton decides whether closing switches to the
 * gacha screen, shows a coin-full popup or hides the modal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// モーダルプレゼント情報画面.
/// </summary>
public class ModalNewsPresent : UIWindow {

	[SerializeField] private GameObject goListViewObject;
	/// <summary>
	/// Header taken from the WindowIndicator window when one exists; OnFinal turns its blur back on
	/// only if it was found.
	/// </summary>
	private Header m_header;
	/// <summary>
	/// Reset to zero before the chain starts and increased once for each monster shown in
	/// AnimationMonster.
	/// </summary>
	private int animationIndex;
	[SerializeField] private UILabel	labelClose;

	// Use this for initialization
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		base.Initialize(data, cb);
		
		// Blur on the shared header is turned off while this modal is open; OnFinal restores it
		// and clears the icon animation flag.
		WindowIndicator window = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if(window != null){
			m_header = window.header;
			m_header.ToggleBlur(false);
			Header.CanAnimateIcon = true;
		}
		
		Transform wrap = transform.FindChild("Wrap");
		// Falls back to this object when there is no child named Wrap, so the list view always
		// gets a parent.
		GameObject parent = wrap != null ? wrap.gameObject : gameObject;

		GameObject go = NGUITools.AddChild(parent, this.goListViewObject);
		ListViewNewsPresent listView = go.GetComponent<ListViewNewsPresent>();
		listView.Load();
		// The list panel's depth is set relative to this window with offset 1, and its whole
		// subtree is moved to the no-blur layer.
		SetPanelDepthByParent(listView.GetUIPanel(), 1);
		UIUtil.RecursiveLayerChange(go.transform, UIManager.LayerNoBlur);

		//ユーザーデータを取得
		UserEtcData etcSatateInfo = masterDataManager.Instance.userEtcData;
		//チャンクデータ展開
		if(etcSatateInfo.prizeMonster.Count <= 0)
		{
			// With no prize monsters the modal hides before the detail items are read, so no
			// animation chain starts, even if detail items exist.
			Hide();
			return;
		}
		
		foreach(PrizeMonster prizeMonster in etcSatateInfo.prizeMonster){
			//チャンク追加
			foreach(DungeonDropChunkData data2 in prizeMonster.monsterChunk){
				
				// Each chunk becomes a ResultItem for the chunk modal; only the chunk id and count
				// differ between entries.
				DungeonRewardData dungeonRewardData = new DungeonRewardData(1,100,7,data2.monsterChunkId,data2.chunkNum,0,0,0);
				ResultItem resultItem = new ResultItem(dungeonRewardData);
				this.chunkList.Add(resultItem);
			}
			//新規モンスター追加
			foreach(GachaResultData data3 in prizeMonster.newMonster){
				// Only the first result item of each new-monster entry is read.
				this.AddMonsterData(data3.GachaResultItems[0].MonsterMasterId,GachaData.ResultType.New,data3.GachaResultItems[0].Souls);
			}
			//魂アップ
			foreach(GachaLimiteBreakData data4 in prizeMonster.soulMonster){
				this.AddMonsterData(data4.HitMonsterId,GachaData.ResultType.Soul,data4.HitSouls);
			}
			//追加魂アップ
			foreach(GachaLimiteBreakData data5 in prizeMonster.soulAddMonster){
				// Added souls use the same Soul type as the loop above, so both merge into one
				// entry per monster id.
				this.AddMonsterData(data5.HitMonsterId,GachaData.ResultType.Soul,data5.HitSouls);
			}
			//魂の指輪アップ
			foreach(GachaMonster data6 in prizeMonster.orbMonster){
				this.AddMonsterData(data6.monsterId,GachaData.ResultType.Mana,data6.addSouls);
			}
		}
		// dropitem アドアイテム生成
		if(etcSatateInfo.infoPrizeExtraOverallList != null){
			// Extras are appended in list order and consumed by a rising index, while the drop
			// list is walked from its end, so the first weapon shown takes the first extra weapon.
			foreach(ExtraRewardOverall element in etcSatateInfo.infoPrizeExtraOverallList) {
				var artifacts = element.artifactList;
				if(artifacts != null){
					m_exRewardArtifacts.AddRange(artifacts);
				}
				var weapons = element.weaponList;
				if(weapons != null){
					m_exRewardWeapons.AddRange(weapons);
				}
			}
		}

		foreach(informationDetailItem detailItem in  masterDataManager.Instance.userEtcData.informationDetailListItems)
		{
			DropItem item = null;

			// 取得素材やアイテム
			switch((AssetData.CATEGORY)detailItem.assetCategoryId)
			{
			// Monster assets add nothing here; monsters come from prizeMonster above.
			case AssetData.CATEGORY.MONSTER:
				break;
			case AssetData.CATEGORY.ITEM:
				item	= new DropItem(DropItem.ConvertAssetCategoryToDropType(detailItem.assetCategoryId, 0), detailItem.assetValue, string.Empty, DropItem.ITEM_STATE.NONE, 0);
				m_dropItemList.Add(item);
				
				ItemTable.ItemData itemData = MasterDataAssets.GetItemData(detailItem.assetValue);
				if (itemData != null && itemData.Type == 7) {		// ガチャチケット
					isToGacha = true;
				}
				if (itemData != null && itemData.ItemId == 12) {	// 金貨
					isGetLoginCoin = true;
				}
				break;
			case AssetData.CATEGORY.TREASURE_EVENT :
			case AssetData.CATEGORY.MATERIAL :
			case AssetData.CATEGORY.MATERIAL_CHUNK :
			case AssetData.CATEGORY.SOUL_CHUNK :
			case AssetData.CATEGORY.SOUL_BERRY :
			case AssetData.CATEGORY.ARTIFACT :
			case AssetData.CATEGORY.WEAPON :
				item	= new DropItem(DropItem.ConvertAssetCategoryToDropType(detailItem.assetCategoryId, 0), detailItem.assetValue, string.Empty, DropItem.ITEM_STATE.NONE, 0);
				m_dropItemList.Add(item);
				// アドアイテム生成
				if(detailItem.assetCategoryId == (int)AssetData.CATEGORY.ARTIFACT){
					// These counts only feed the artifact consistency log below.
					m_dropArtifactMax++;
				}else
				if(detailItem.assetCategoryId == (int)AssetData.CATEGORY.WEAPON){
					m_dropWeaponMax++; // アドアイテム生成
				}break;
			}
		}
		// ガチャチケット取得ボタン
		m_dropItemIndex = m_dropItemList.Count;
		if(isToGacha){			
			// The close button label changes when a ticket item was found, and CheckToCloseButton
			// then also switches screens.
			labelClose.text = string.Format("{0}", UIManager.LocalizeKey("INFO_TO_GACHA_BUTTON_TEXT"));
		}
		if(m_data != null){
			// Only the key's presence matters, not its value; the flag lets a skip result from the
			// chunk modal end the chain.
			if(m_data.ContainsKey("isLoginBounus")){
				isLoginBounus = true;
			}
		}
		// アドアイテム
		if(m_dropArtifactMax > m_exRewardArtifacts.Count){
			// エラー「ID間違い」
			Debug.LogError("artifact err: extra情報数とprizeのaf数が合っていません " + m_dropArtifactMax +"!="+m_exRewardArtifacts.Count);
		}
		// The drop index starts at the list count and counts down, while the artifact and weapon
		// indexes count up from zero.
		m_dropArtifactIndex = 0;
		m_dropWeaponIndex = 0;
		// モンスターのアニメーション
		animationIndex = 0;
			

		// Starts the chain; every later step is started from a modal callback.
		AnimationMonster();
	}
	
	public override void OnFinal() {
		if(m_header != null) {
			m_header.ToggleBlur(true);
		}
		Header.CanAnimateIcon = false;
		
		base.OnFinal();
	}

	/// <summary>
	/// チャンクアニメーション開始
	/// </summary>
	private void AnimationChink()
	{
		var modalParam = new Dictionary<string, object>();
		modalParam.Add("DefaultSounds",false);
		UIBase modal = UIManager.ShowModal("ModalMonsterPiece", modalParam, (dic) => {
			// For a login bonus, an isSkipAnim result from the chunk modal skips the item
			// animations; otherwise they run.
			if(dic.ContainsKey("isSkipAnim") && this.isLoginBounus){
			}else{
				StartCoroutine(this.AnimationOtherItem());
			}
			return;
		});

		ModalMonsterFragment dropItemInfo = modal.GetComponent<ModalMonsterFragment>();
		// The modal is shown first and then filled with the collected chunk list.
		dropItemInfo.Init(this.chunkList,null);
	}

	/// <summary>
	/// モンスタープレゼントリストを作る
	/// </summary>
	private void AnimationMonster()
	{
		// An empty list means all monster animations are done, so the chunk modal follows.
		if(this.monsterList.Count <= 0)
		{
			this.AnimationChink();
			return;
		}

		GachaMonster gachaMonster  = null;
		// Takes whichever key the dictionary enumerates first; Dictionary gives no fixed order, so
		// the order of monsters is not guaranteed.
		foreach (int id  in this.monsterList.Keys)
		{
			gachaMonster = this.monsterList[id];
			break;
		}

		if(gachaMonster == null){
			this.AnimationChink();
			return;
		}

		//モンスターリミテッドマスター
		monsterMasterData basemonsterMasterData = masterDataManager.Instance.getMonsterMasterData(gachaMonster.monsterId);
		//ユーザーデータ
		userMonsterData umdBase = masterDataManager.Instance.userMonster.getMonsterByCategory(basemonsterMasterData.MonsterCategoryId);

		//------------------------------
		//保持数を取得　マナリングアニメーション用
		int oldCount = 0;
		// Finds the previous soul count by mapping each cached user monster to the first evolution
		// stage of its category and matching that id against the gacha monster; no match leaves 0.
		Dictionary<int,userMonsterData> cacheDic = masterDataManager.Instance.userMonster.GetUserMonsterCacheDataList();
		foreach (int key  in cacheDic.Keys)
		{
			userMonsterData umd = cacheDic[key];
			monsterMasterData pmd = masterDataManager.Instance.getMonsterMasterData(umd.MonsterId);
			pmd = masterDataManager.Instance.getEvolutionMonsterMasterData(pmd.MonsterCategoryId,1);
			
			if(pmd.MonsterId == gachaMonster.monsterId){
				oldCount = umd.Souls;
				break;
			}
		}
		
		//------------------------------
		this.animationIndex++;

		int animeSouls = umdBase.Souls;
		int getSoul    = gachaMonster.addSouls;
		int monsterSoulNum = masterDataManager.Instance.getSoulLimit(gachaMonster.monsterId);

		//魂上限を超える場合
		int manaSoul = 0;
		// Example: old 8, added 5, limit 10 gives 13 >= 10, so manaSoul 3, getSoul 2 and
		// animeSouls 10; a total exactly at the limit gives manaSoul 0 but still sets animeSouls
		// to the limit.
		if( (oldCount + getSoul) >= monsterSoulNum ){
			manaSoul = (oldCount + getSoul) - monsterSoulNum;
			getSoul -= manaSoul;
			animeSouls = monsterSoulNum;
		}

		this.ShowSoulAnim(gachaMonster.monsterId,getSoul,animeSouls,manaSoul);
		
		// Removing the shown entry lets the callback's next AnimationMonster call reach another
		// monster or, once the list is empty, the chunk modal.
		this.monsterList.Remove(gachaMonster.monsterId);
	}

	/// <summary>
	/// Shows the soul animation.
	/// </summary>
	/// <param name="monsterId">モンスターID.</param>
	/// <param name="addSouls">加算魂の量.</param>
	/// <param name="maxSouls">最大魂量.</param>
	private void ShowSoulAnim(int monsterId, int addSouls, int maxSouls, int manaSoul=0)
	{
		var animParam = new Dictionary<string, object>();
		animParam.Add("MonsterBaseId",monsterId);
		animParam.Add("SoulNum",addSouls);
		animParam.Add("MaxSoul",maxSouls);
		// ManaSoul is passed only when some souls went over the limit.
		if(manaSoul > 0)
		{
			animParam.Add("ManaSoul",manaSoul);
		}

		UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", animParam, (dic) => {
			this.AnimationMonster();
			return;
		});
	}

	private Dictionary<int,GachaMonster> monsterList = new Dictionary<int,GachaMonster>();

	/// <summary>
	/// モンスターデータから解放モンスターを追加する.
	/// </summary>
	/// <param name="monsterId">Monster id.</param>
	/// <param name="resultType">Result type.</param>
	/// <param name="addSouls">Added souls.</param>
	private void AddMonsterData(int monsterId, GachaData.ResultType resultType, int addSouls = 1)
	{
		// A repeated id adds its souls to the entry and takes the latest result type; isCollection
		// is set only when the entry is created.
		if(this.monsterList.ContainsKey(monsterId))
		{
			GachaMonster gachaMonster = this.monsterList[monsterId];
			gachaMonster.monsterId = monsterId;
			gachaMonster.resultType = resultType;
			gachaMonster.addSouls += addSouls;

			// Writing the value back keeps the change whether GachaMonster is a class or a struct.
			this.monsterList[monsterId] = gachaMonster;
		}else{
			
			GachaMonster gachaMonster = new GachaMonster();
			gachaMonster.monsterId = monsterId;
			gachaMonster.isCollection = true;
			gachaMonster.resultType = resultType;
			gachaMonster.addSouls = addSouls;
			
			this.monsterList.Add(monsterId,gachaMonster);
		}

	}
	
	/// <summary>
	/// 取得モンスター(魂)以外のアイテムアニメーション.
	/// </summary>
	/// <returns>The item get animation.</returns>
	private System.Collections.IEnumerator AnimationOtherItem() {
		// Waits frame by frame until ItemGetAnimation calls back at the end of the whole item
		// chain.
		bool _finished = false;
		StartCoroutine(this.ItemGetAnimation(() => {
			_finished = true;
		}));
		while(!_finished) {
			yield return null;
		}
	}
	
	/// <summary>
	/// Dropのアニメーション処理.
	/// </summary>
	private System.Collections.IEnumerator ItemGetAnimation(Action _act = null) {
		
		if(m_dropItemIndex == 0) {
			if(_act != null) { _act(); }
			//close出来るパラメータ
			yield break;
		}
		
		// The current entry is m_dropItemIndex - 1, so items are shown from the last entry toward
		// the first.
		if (m_dropItemList[m_dropItemIndex - 1].Type == DropItem.DROPTYPE.WEAPON )
		{
			var param = new Dictionary<string, object>();
			param.Add("extraRewardWeapon", m_exRewardWeapons[m_dropWeaponIndex]);
			param.Add("getType", ModalWeaponGetAnimation.GET_TYPE.PRESENT);
			param.Add("isHideInfo", true);
			param.Add("enableButton", true);
			UIBase modalLvUp = UIManager.ShowModalNoBgmFade("ModalWeaponGetAnimation", param, (dic) => {
				this.ItemGetAnimation_WeaponGetNext(_act);
				return;
			});
		}
		else
		{
			// 表示するアイテムの情報をpush
			var modalParam = new Dictionary<string, object>();
			modalParam.Add("IsTreasure", false);
			UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearItemGet", modalParam, (dic) => {
				// An artifact first shows the generic item modal, then the artifact animation with
				// the next extra artifact, and only after that steps the indexes.
				if(m_dropItemList[m_dropItemIndex - 1].Type == DropItem.DROPTYPE.ARTIFACT) {
					var param = new Dictionary<string, object>();
					param.Add("extraRewardArtifact", m_exRewardArtifacts[m_dropArtifactIndex]);
					param.Add("getNum", 1);
					param.Add("getType", ModalArtifactGetAnimation.GET_TYPE.PRESENT);
					UIBase modalLvUp = UIManager.ShowModalNoBgmFade("ModalArtifactGetAnimation", param, (dic2) => {
						m_dropArtifactIndex++;
						m_dropItemIndex -= 1;
						if(m_dropItemIndex <= 0) {
							_act();
						} else {
							StartCoroutine(ItemGetAnimation(_act));
						}
					});
				} else {
					m_dropItemIndex -= 1;
					if(m_dropItemIndex <= 0) {
						_act();
					} else {
						StartCoroutine(ItemGetAnimation(_act));
					}
				}
			});
			// The item modal is filled after it is shown, and only when the entry is not null.
			if(m_dropItemList[m_dropItemIndex - 1] != null) {
				ModalStageClearItemGet itemInfo = modal.GetComponent<ModalStageClearItemGet>();
				itemInfo.InitDropItem(m_dropItemList[m_dropItemIndex - 1]);
			}
		}
		yield return null;
	}

	public void ItemGetAnimation_WeaponGetNext(Action _act = null)
	{
		// Moves to the next extra weapon and the previous drop entry, then either finishes or
		// starts the next item.
		m_dropWeaponIndex++;
		m_dropItemIndex -= 1;
		// The weapon chain stops once no drop items remain.
		if(m_dropItemIndex <= 0) {
			_act();
		} else {
			StartCoroutine(ItemGetAnimation(_act));
		}
	}
	
	public void CheckToCloseButton() {
		// The screen change runs before the coin check, and Hide still runs afterwards unless the
		// popup is shown.
		if(isToGacha){
			ChangeToGachaScreen();
		}
		bool isShowDialog = false;
		if (this.isGetLoginCoin)
		{
			int nowHas = masterDataManager.Instance.userDataInfo.GetItemCount(12);
			ItemTable.ItemData itemData = MasterDataAssets.GetItemData(12);
			// The popup appears only when the coin count is at or above the item's MaxNum and the
			// PlayerPrefs flag is still below 1; storing 1 stops later popups on this path.
			if( itemData != null && nowHas >= itemData.MaxNum ){
				
				//１日１回限定にする
				int alertflg = PlayerPrefs.GetInt("KEY_LOGIN_BONUS_COIN_USE_ALERTFLG",0);
				if (alertflg < 1)
				{
					//ポップアップ
					isShowDialog = true;
					var modalParam = new Dictionary<string, object>();
					DropItem drop = new DropItem(DropItem.ConvertAssetCategoryToDropType((int)AssetData.CATEGORY.ITEM, 0), 12, string.Empty, DropItem.ITEM_STATE.NONE, 0f);
					drop.Owned = nowHas;
					drop.IconID = 12;
					modalParam.Add("DropItem", drop);
					modalParam.Add("ToExchangeId", (int)ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_LOGIN_COIN);
					modalParam.Add("UpdateDescription", UIManager.LocalizeKey("DESC_ITEM_FULL_COIN"));
					
					UIManager.ShowModal("PopupItemListDetail", modalParam, (param) => {});
					
					PlayerPrefs.SetInt("KEY_LOGIN_BONUS_COIN_USE_ALERTFLG",1); //フラグON
				}
			}
		}
		
		// While the popup is shown the modal stays open.
		if(!isShowDialog)
		{
			Hide();
		}
	}
	
	/// <summary>
	/// ガチャボタン押下処理.
	/// </summary>
	public void ChangeToGachaScreen() {
		// During the tutorial the button does nothing, not even the sound.
		if(TutorialManager.Instance.IsTutorial) {
			// 召喚機能解放チュートリアル
			return;
		}
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
		UIManager.ChangeScreen("ScreenGachaTop");
	}
	/// <summary>
	/// Count of drop entries still to show; 0 ends the item chain.
	/// </summary>
	private int m_dropItemIndex = 0;
	private int m_dropArtifactIndex = 0;
	private int m_dropArtifactMax = 0;	// アドアイテム数
	private int m_dropWeaponIndex = 0;
	private int m_dropWeaponMax = 0;	// アドアイテム数

	private List<DropItem> m_dropItemList   = new List<DropItem>();
	private List<ExtraRewardArtifact>	m_exRewardArtifacts	= new List<ExtraRewardArtifact>();
	private List<ExtraRewardWeapon>		m_exRewardWeapons	= new List<ExtraRewardWeapon>();
	private List<ResultItem> chunkList = new List<ResultItem>();

	private bool isLoginBounus = false;	//ログイン預り品の場合に使われるフラグ
	private bool isToGacha = false;		// チケットゲットして召還に飛ばすやつ
	private bool isGetLoginCoin = false;	//ログインボーナスで金貨を受け取った
}
