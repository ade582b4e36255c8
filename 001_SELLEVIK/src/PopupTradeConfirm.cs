/*
 * A confirmation popup for exchanging one reward, with the number of exchanges chosen by the
 * player. Initialize reads the exchange type and reward record from its data, shows the reward as
 * a drop item, and calls BuildUI to fill the labels and work out how many exchanges the player can
 * afford. The plus and minus handlers keep the count between 1 and that maximum and switch the
 * buttons on and off; Update repeats them while a button is held. Trade sends the request and sets
 * the shared isLock flag, which blocks every other handler until SuccessTrade or FailTrade clears
 * it. On success the ItemGetAnimation coroutine shows one modal per reward and then hides the
 * window with TradeSuccess in its return data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupTradeConfirm : UIWindow {
		
	/// <summary>
	/// Hold-to-repeat timing in seconds: the first repeat waits 0.3, and each repeat shortens the
	/// wait by 0.025 while it is still above 0.05, so the wait drops to about 0.05 after roughly
	/// ten repeats.
	/// </summary>
	private const float STARTING_SPEED = 0.3f;
	private const float MAX_SPEED = 0.05f;
	private const float ACCELERATION = 0.025f;


	[SerializeField] UILabel m_consumeAmountLbl;

	[SerializeField] UILabel m_myOwn;

	[SerializeField] UILabel m_exchangeCountLbl;

	[SerializeField]
	UILabel m_limitCountLbl;

	/// <summary>
	/// 道具の箱
	/// </summary>
	[SerializeField] GameObject m_itemBox;

	[SerializeField] GameObject ConfirmBox;

	[SerializeField] GameObject m_soulCoutionObject;

	
	/// <summary>
	/// 素材アイコン画像
	/// </summary>
	[SerializeField] UITexture[] m_IconList;
	
	/// <summary>
	/// 項目名ラベル一覧
	/// </summary>
	[SerializeField] UILabel[] m_ItemNameList;

	[SerializeField]
	GameObject m_ButtonNo;

	[SerializeField]
	UISprite m_plusCountButton;

	[SerializeField]
	UISprite m_minusCountButton;

	/// <summary>
	/// Default exchange type, replaced when Initialize finds "ExchangeType" in its data.
	/// </summary>
	int m_exchangeType = (int)ExchangeData.EXCHANGE_TYPE.KIZUNA_POINT;
	ExchangeRewardData m_exchangeData;
	DropItem m_dropItem;
	/// <summary>
	/// Placeholder cost of one exchange until BuildUI reads the first need asset; if needAssetGroup
	/// is empty it stays 99999, and the maximum count then works out to 0 for smaller holdings.
	/// </summary>
	int m_needNum = 99999;	/// 交換するぞ！！で必要な値

	bool m_isPressed;
	/// <summary>
	/// 0 repeats OnPlusCount and 1 repeats OnMinusCount; any other value starts the timer but
	/// changes nothing.
	/// </summary>
	int m_fluctuationParam;
	float m_pressedTime;
	float m_upSpeed = STARTING_SPEED;

	/// <summary>
	/// The count starts at 1 and is kept between 1 and m_exchangeMaxCount by the plus and minus
	/// handlers; BuildUI derives the maximum.
	/// </summary>
	int m_exchangeCount = 1;
	int m_exchangeMaxCount = 1;

	/// <summary>
	/// Rewards from the last successful trade, queued per category id; SuccessTrade fills the
	/// queues and the Animation methods drain them one entry at a time.
	/// </summary>
	Dictionary<int, Queue<AssetData>> m_assetData = new Dictionary<int, Queue<AssetData>>();

	/// <summary>
	/// Set while a trade request or a detail modal is pending; Trade, ShowDetail, OnClose, OnBack
	/// and the count handlers return early while it is set.
	/// </summary>
	bool isLock;

	/// <summary>
	/// White at 40% alpha, used to dim a count button whose collider is switched off.
	/// </summary>
	Color m_offColor = new Color(1f, 1f, 1f, 0.4f);

	bool m_isTutorial;

	/// <summary>
	/// Extra rewards returned by the last successful trade; Initialize and Trade reset it to null,
	/// and ItemGetAnimation reads weapons from it.
	/// </summary>
	public ExtraRewardOverall exchangeExtraRewardOverall = null;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void	Initialize(System.Collections.Generic.Dictionary<string, object> data, Action<System.Collections.Generic.Dictionary<string, object>> cb ) {
		
		base.Initialize(data,cb);
		if(data != null)
		{
			if(data.ContainsKey("ExchangeType"))
			{
				m_exchangeType = (int)data["ExchangeType"];
			}
			if(data.ContainsKey("ExchangeRewardData"))
			{
				m_exchangeData = (ExchangeRewardData)data["ExchangeRewardData"];
			}

			m_isTutorial = UIUtil.GetData<bool>(data, "isTuto", false);

			// In the tutorial the No button is disabled, and OnBack also ignores back input, so
			// the player has to confirm the trade.
			UIUtil.SetDisableButtonWithLabel(m_ButtonNo, m_isTutorial, m_isTutorial, 0.6f);
		}

		// Hides the confirm box and the caution object first, so BuildUI can turn the caution back
		// on only for the monster case.
		Clear();

		// The drop type comes from the reward's asset category; Num is set to the amount for a
		// single exchange, and ItemGetAnimation multiplies it by the chosen count.
		m_dropItem = 
			new DropItem( DropItem.ConvertAssetCategoryToDropType(m_exchangeData.assetCategoryId, 0),
			              m_exchangeData.assetValue,
			              string.Empty,
			              DropItem.ITEM_STATE.NONE,
			              0 );

		if( m_dropItem != null )
		{
			m_dropItem.Num = m_exchangeData.assetNum;
			
			Dictionary<string,System.Object> dropData	=	new Dictionary<string,System.Object>();
			dropData.Add( "DropItem", m_dropItem );
			dropData.Add( "IsUseText", true );
			// The reward preview is spawned as a child of m_itemBox and made touchable.
			UIBase modalRes 	=	UIManager	.LoadCommonWidget("DropItemObject",dropData,m_itemBox.transform,true);
			DropItemObject drop	=	modalRes.transform	.GetComponent<DropItemObject>();
			drop.setTouchenabled(true);
		}

		exchangeExtraRewardOverall = null;

		BuildUI();
	}

	/// <summary>
	/// While a count button is held, this accumulates frame time and fires one step each time the
	/// current interval passes. For example, the first step comes after more than 0.3s, the second
	/// after more than 0.275s, and so on down to the minimum.
	/// </summary>
	void Update()
	{
		if(m_isPressed == true)
		{
			m_pressedTime += Time.deltaTime;
			if(m_pressedTime > m_upSpeed)
			{
				m_pressedTime = 0f;
				if(m_upSpeed > MAX_SPEED)
					m_upSpeed -= ACCELERATION;

				if(m_fluctuationParam == 0)
				{
					OnPlusCount();
				}
				else if(m_fluctuationParam == 1)
				{
					OnMinusCount();
				}
			}
		}
	}

	void Clear()
	{
		ConfirmBox.SetActive(false);
		m_soulCoutionObject.SetActive(false);
	}

	void BuildUI () 
	{

		int itemId = 0;
		string assetName = string.Empty;
		// Only the first entry of needAssetGroup is used; the loop breaks after reading it.
		foreach(AssetData data in m_exchangeData.needAssetGroup)
		{
			itemId = data.AssetValue;
			m_needNum = data.AssetNum;
			assetName = data.AssetName;
			break;
		}

		string title = UIManager.LocalizeKey("POPUP_TRADE_CONFIRM", "交換確認");
		string consume = UIManager.LocalizeKey("TRADE_NEED_NUM", "{0}消費数");
		string hasCategory = UIManager.LocalizeKey("TRADE_HAS_NUM", "{0}所持数");
		m_ItemNameList[0].text = UIUtil.Format(title, assetName);
		m_ItemNameList[1].text = UIUtil.Format(consume, assetName);
		m_ItemNameList[2].text = UIUtil.Format(hasCategory, assetName);
		m_ItemNameList[3].text = UIManager.LocalizeKey("POPUP_TRADE_EXCHANGE", "交換数");
		

		switch((AssetData.CATEGORY)m_exchangeData.assetCategoryId)
		{
		case AssetData.CATEGORY.MONSTER:
			MonsterTable.MonsterData monsterData = MasterDataAssets.GetMonsterRecord(m_exchangeData.assetValue);
			// The caution object is shown only for monster rewards whose DropPosition has the
			// NOT_GOT bit set.
			if( monsterData != null && (monsterData.DropPosition & (int)MonsterTable.DROP_POSITION.NOT_GOT) > 0 )
			{
				m_soulCoutionObject.SetActive(true);
			}
			break;
		}
		// This first shows the cost of one exchange; OnPlusCount and OnMinusCount later show the
		// need times the count.
		m_consumeAmountLbl.text = string.Format("{0:n0}", m_needNum);

		// 交換対象のアセットのアイコン設定
		ItemTable.ItemData item;
		item = MasterDataAssets.GetItemData(itemId);
		if(item != null)
		{
			foreach(UITexture tex in m_IconList)
				UserItemData.SetItemTexture(item.ItemId, tex);
		}

		// この交換で所持している数
		int myOwBuf = 0;
		// 仕様上交換の消費はアイテムのみ
		if( m_exchangeType > 0 )
		{
			// The owned amount stays 0 unless the exchange type is positive and maps to a positive
			// item id, which in turn makes the maximum count 0.
			int exchangeItem = masterDataManager.Instance.exchangeData.GetExchangeItemId( (ExchangeData.EXCHANGE_TYPE)m_exchangeType );
			if(exchangeItem > 0)
			{
				myOwBuf = masterDataManager.Instance.userDataInfo.GetItemCount(exchangeItem);
			}
		}
		m_myOwn.text = string.Format("{0:n0}", myOwBuf);

		string limitText = UIManager.LocalizeKey("PVP_TRADE_LIST_LIMIT", null);
		m_limitCountLbl.text = string.Format(limitText, m_exchangeData.remainNum);
		
		/// 残り交換数が無制限
		if( m_exchangeData.limitNum == 0 )
		{
			// With no limit, the maximum is the integer number of exchanges the holdings pay for;
			// for example, owning 250 at a need of 100 gives 2. The remaining-count label is
			// hidden.
			m_exchangeMaxCount = myOwBuf / m_needNum;
			m_limitCountLbl.gameObject.SetActive(false);
		}
		/// 所持数が消費数×残り可能回数を下回ったら所持数分だけ
		/// それ以外は残り可能回数分
		else if(myOwBuf < m_exchangeData.remainNum * m_needNum)
		{
			// With a limit, the smaller of affordability and remaining count wins. For example, at
			// a need of 100 and 5 remaining, owning 250 gives 250 < 500, so the maximum is 2,
			// while owning 600 reaches the else branch and gives 5.
			m_exchangeMaxCount = myOwBuf / m_needNum;
		}
		else
		{
			m_exchangeMaxCount = m_exchangeData.remainNum;
		}
		m_exchangeCountLbl.text = string.Format("{0:n0}", m_exchangeCount);

		// 交換回数減ボタンの色、コライダ切り
		m_minusCountButton.color = m_offColor;
		// Minus starts disabled because a count of 1 cannot go lower.
		m_minusCountButton.collider.enabled = false;

		// ここで持っている数コを確認して～
		if( m_exchangeCount >= m_exchangeMaxCount )
		{
			// 交換回数増ボタンの色、コライダ切り
			m_plusCountButton.color = m_offColor;
			m_plusCountButton.collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Follows EvolutionAfterID recursively until a record has no positive successor, so it returns
	/// the last form in the chain; if any lookup along the way finds nothing, it returns null.
	/// </summary>
	monsterMasterData GetMonsterData( int _id )
	{
		monsterMasterData data  =   masterDataManager.Instance.getMonsterMasterData(_id);
		
		if( data != null )
		{
			if( data.EvolutionAfterID > 0 )
			{
				data    =   GetMonsterData(data.EvolutionAfterID);
			}
		}
		return data;
	}

	public void ShowDetail()
	{
		if( isLock )
			return;

		isLock = true;
		// Every branch that opens no modal releases isLock here, so only a modal's close callback
		// leaves it held.
		if(m_exchangeData.assetCategoryId == 1)
		{
			// The monster detail shows the final evolution form found by GetMonsterData, not the
			// raw assetValue.
			monsterMasterData monsterMaster = GetMonsterData(m_exchangeData.assetValue);
			if( monsterMaster != null )
			{
				Dictionary<string,object> _data	=	new Dictionary<string,object>();
				_data.Add("MonsterId",monsterMaster.MonsterId);
				_data.Add("GachaTop",true);
				
				UIManager.ShowModal("ModalMonsterInformation", _data, delegate (Dictionary<string,object> returnData){
					isLock = false;
					return ;
				});
			}
			else
				isLock = false;
		}
		else if(m_exchangeData.assetCategoryId == 12)
		{
			Dictionary<string, object> _data = new Dictionary<string, object>();
			DropItem dropItem = new DropItem();
			dropItem.Type = DropItem.DROPTYPE.MATERIAL;
			MaterialTable.MaterialData record = MasterDataAssets.GetEvolutionMaterialRecord(m_exchangeData.assetValue);
			if(record != null)
				dropItem.Info = record.Name;
			else
				dropItem.Info = string.Empty;
			dropItem.IconID = m_exchangeData.assetValue;
			_data.Add("DropItem", dropItem);
			
			UIManager.ShowModal("PopupItemListDetail", _data, delegate (Dictionary<string,object> returnData){
				isLock = false;
				return;
			});
		}
		else
			isLock = false;
	}
	
	public void Trade()
	{
		if( isLock )
			return;

		isLock = true;
		exchangeExtraRewardOverall = null;
		APIAccessParameter param = new APIAccessParameter();
		param.m_nShopAssetIdForExchange = m_exchangeData.assetExchangeRewardId;
		// The chosen count is sent as the purchase number, so the server handles all exchanges in
		// one request.
		param.m_nPurchaseNum 			= m_exchangeCount;
		param.m_prizeCategory			= m_exchangeData.assetCategoryId;

		Dictionary<string, object> valueData = new Dictionary<string, object>();
		valueData.Add("assetValue", m_exchangeData.assetValue);
		param.m_parameterDictionary = valueData;

		// モンスター交換場合
		if(m_exchangeData.assetCategoryId == 1)
		{
			monsterMasterData monsterMaster = GetMonsterData(m_exchangeData.assetValue);
			if( monsterMaster != null )
			{
				// When no local image exists for the four-digit zero-padded id (for example, 12
				// becomes "monster_0012"), the final-evolution monster id is added as a consume
				// id.
				if(!AssetManager.IsImageExists("Images/QuestMonster/monster_" + m_exchangeData.assetValue.ToString("D4")))
				{
					List<int> baseMonsterIdList = new List<int>();
					baseMonsterIdList.Add(monsterMaster.MonsterId);

					param.m_naMonsterIdsForConsume			= baseMonsterIdList.ToArray();
				}
			}
		}
		
		// The success and failure handlers are named by string and called on this object; each of
		// them clears isLock.
		APIAgent.Instance.Access(APIAccessId.ID.EXCHANGE_REWARD, this, "SuccessTrade", "FailTrade", param, false);
	}

	void SuccessTrade()
	{
		isLock = false;
		MonsterManager.UpdateMonsterData();
		masterDataManager.Instance.shopData.needRequestShopList = true;
		// Sorts the returned rewards into monster, material and item queues; other categories are
		// not queued.
		foreach( AssetData prize in masterDataManager.Instance.exchangeData.exchangeAssetList )
		{
			if(prize.AssetCategoryId == AssetData.CATEGORY.MONSTER)
			{
				if (!m_assetData.ContainsKey((int)AssetData.CATEGORY.MONSTER))
					m_assetData[(int)AssetData.CATEGORY.MONSTER] = new Queue<AssetData>();
				m_assetData[(int)AssetData.CATEGORY.MONSTER].Enqueue(prize);
			}
			else if(prize.AssetCategoryId == AssetData.CATEGORY.MATERIAL)
			{
				if (!m_assetData.ContainsKey((int)AssetData.CATEGORY.MATERIAL))
					m_assetData[(int)AssetData.CATEGORY.MATERIAL] = new Queue<AssetData>();
				m_assetData[(int)AssetData.CATEGORY.MATERIAL].Enqueue(prize);
			}
			else if(prize.AssetCategoryId == AssetData.CATEGORY.ITEM)
			{
				if (!m_assetData.ContainsKey((int)AssetData.CATEGORY.ITEM))
					m_assetData[(int)AssetData.CATEGORY.ITEM] = new Queue<AssetData>();
				m_assetData[(int)AssetData.CATEGORY.ITEM].Enqueue(prize);
			}
		}

		// The extra-reward data is copied only when the server returned some; otherwise it stays
		// null as set by Trade.
		if(masterDataManager.Instance.exchangeData.extraRewardOverall != null)
		{
			exchangeExtraRewardOverall = masterDataManager.Instance.exchangeData.extraRewardOverall;
		}

		StartCoroutine(ItemGetAnimation());

		/// コイン交換の場合はフラグを戻さないとおかしなことになる
		if(m_exchangeType == (int)ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_LOGIN_COIN)
		{
			// A login-coin exchange resets this stored flag to 0.
			PlayerPrefs.SetInt("KEY_LOGIN_BONUS_COIN_USE_ALERTFLG", 0);
		}

		
	}

	void FailTrade()
	{
		isLock = false;
	}

	/// <summary>
	/// Shows one queued monster per call and calls itself again from the modal's close callback, so
	/// the monsters appear one after another; once the queue is empty, RanAnimation moves on to
	/// another category.
	/// </summary>
	void AnimationGetMonster()
	{
		if(!m_assetData.ContainsKey((int)AssetData.CATEGORY.MONSTER))
		{
			return;
		}
		Queue<AssetData> assetData = m_assetData[(int)AssetData.CATEGORY.MONSTER];
		if(assetData.Count > 0)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PVP_ITEM_EXCHANGE, false, false, (int)GameSoundManager._SOUND_PRIORITY._LEVEL_3);
			AssetData asset = assetData.Dequeue();
			m_assetData[(int)AssetData.CATEGORY.MONSTER] = assetData;
			
			Dictionary<string,System.Object> soulAnimParam = new Dictionary<string, object>();
			soulAnimParam.Add("MonsterBaseId", asset.AssetValue);
			// The soul count scales with the chosen count; for example, 3 per exchange at a count
			// of 2 shows 6.
			soulAnimParam.Add("SoulNum", asset.AssetNum * m_exchangeCount);
			
			UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", soulAnimParam, delegate(Dictionary<string, object> _amData2) {
				AnimationGetMonster();
			});
		}
		else
		{
			RanAnimation();
		}
	}

	/// <summary>
	/// Works like AnimationGetMonster for any category key, and sets only the material texture on
	/// the item-get modal.
	/// </summary>
	void AnimationGetAsset(int _category)
	{
		if(!m_assetData.ContainsKey(_category))
		{
			return;
		}
		Queue<AssetData> assetData = m_assetData[_category];
		if(assetData.Count > 0)
		{
			AssetData asset = assetData.Dequeue();
			m_assetData[_category] = assetData;
			
			Dictionary<string,System.Object> animeparam = new Dictionary<string,System.Object>();
			
			animeparam.Add("IsTreasure", false);
			UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearItemGet", animeparam, delegate(Dictionary<string, object> _amData2) {
				AnimationGetAsset(_category);
			});
			modal.GetComponent<ModalStageClearItemGet>().SetMaterialTexture(asset.AssetValue);
		}
		else
		{
			RanAnimation();
		}
	}

	void AnimationGetItem()
	{
		if(!m_assetData.ContainsKey((int)AssetData.CATEGORY.ITEM))
		{
			return;
		}
		Queue<AssetData> assetData = m_assetData[(int)AssetData.CATEGORY.ITEM];
		if(assetData.Count > 0)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PVP_ITEM_EXCHANGE, false, false, (int)GameSoundManager._SOUND_PRIORITY._LEVEL_3);
			AssetData asset = assetData.Dequeue();
			m_assetData[(int)AssetData.CATEGORY.ITEM] = assetData;
			
			Dictionary<string, object> animeparam = new Dictionary<string, object>();
			
			ItemTable.ItemData itemData = MasterDataAssets.GetItemData(asset.AssetValue);
			animeparam.Add("itemData", itemData);
			// A "name×amount" title is added only when the total is above 1; for example, 1 per
			// exchange at a count of 3 gives "Name×3".
			if( asset.AssetNum * m_exchangeCount > 1 )
			{
				string text = string.Format("{0}×{1}", itemData.Name, asset.AssetNum * m_exchangeCount);
				animeparam.Add("itemTitle", text);
			}
			
			UIManager.ShowModalNoBgmFade("ModalCommonItemGet", animeparam, delegate(Dictionary<string, object> _amData3) {
				AnimationGetItem();
			});
		}
		else
		{
			RanAnimation();
		}
	}

	/// <summary>
	/// Starts the animation for the first category whose queue still has entries, in the
	/// dictionary's key order; when every queue is empty, the window hides.
	/// </summary>
	void RanAnimation()
	{
		foreach( AssetData.CATEGORY category in m_assetData.Keys )
		{
			if(m_assetData[(int)category].Count > 0)
			{
				if(category == AssetData.CATEGORY.MONSTER)
				{
					AnimationGetMonster();
					return;
				}
				if(category == AssetData.CATEGORY.MATERIAL)
				{
					AnimationGetAsset((int)category);
					return;
				}
				if(category == AssetData.CATEGORY.ITEM)
				{
					AnimationGetItem();
					return;
				}
			}
		}
		Hide();
	}

	public void OnClose()
	{
		if( isLock )
			return;

		Hide();
	}

	/// <summary>
	/// Walks the returned rewards in order, opens one modal each, and waits, checking at the end of
	/// every frame, until that modal's callback clears isAnim before going on.
	/// </summary>
	public IEnumerator ItemGetAnimation()
	{
		// isAnim tracks the current modal, and isEnd stays false only while a weapon modal is
		// open.
		bool isAnim = true;
		bool isEnd = true;
		foreach(AssetData asset in masterDataManager.Instance.exchangeData.exchangeAssetList)
		{
			isAnim = true;

			if(asset.AssetCategoryId == AssetData.CATEGORY.MONSTER)
			{
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PVP_ITEM_EXCHANGE, false, false, (int)GameSoundManager._SOUND_PRIORITY._LEVEL_3);
				Dictionary<string,System.Object> soulAnimParam = new Dictionary<string, object>();
				soulAnimParam.Add("MonsterBaseId", asset.AssetValue);
				soulAnimParam.Add("SoulNum", asset.AssetNum * m_exchangeCount);

				
				UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", soulAnimParam, delegate(Dictionary<string, object> _amData) {
					MonsterManager.UpdateMonsterData();
					isAnim = false;
				});
			}
			else if(asset.AssetCategoryId == AssetData.CATEGORY.WEAPON)
			{
				// Each weapon of the extra rewards is shown in turn until NextWeapon returns null:
				// isEnd is false while a weapon's modal is open, and the modal callback sets it back
				// and clears isAnim so the next weapon, then the next reward, follows.
				ExtraRewardWeapon extRewardWp = exchangeExtraRewardOverall.NextWeapon();
				while( extRewardWp != null )
				{
					isEnd					=	false;
					isAnim = true;
					
					Dictionary<string, object> wpAnimParam 	= new Dictionary<string, object>();
					wpAnimParam.Add("extraRewardWeapon",	extRewardWp );
					wpAnimParam.Add("getType", ModalWeaponGetAnimation.GET_TYPE.EXCHANGE );
					UIManager.ShowModalNoBgmFade("ModalWeaponGetAnimation", wpAnimParam, delegate(System.Collections.Generic.Dictionary<string, object> y) {
						isEnd = true;
						isAnim = false;
					});
					while(isAnim)
					{
						yield return new WaitForEndOfFrame();
					}
					extRewardWp = exchangeExtraRewardOverall.NextWeapon();
				}
				isAnim = false;
			}
			else
			{
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PVP_ITEM_EXCHANGE, false, false, (int)GameSoundManager._SOUND_PRIORITY._LEVEL_3);
				System.Collections.Generic.Dictionary<string, object> param = new Dictionary<string,object>();
				param.Add("IsTreasure", false);
				param.Add("fromTrade", true);
				UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearItemGet", param, delegate(System.Collections.Generic.Dictionary<string, object> x) {
					isAnim = false;
					// If the item modal reports an exchange type, it is passed back together with
					// the reward's icon id in this window's return data.
					if(x.ContainsKey("exchangeType"))
					{
						AddToReturnData("exchangeType", (int)x["exchangeType"]);
						AddToReturnData("itemId", m_dropItem.IconID);
					}
				});
				// This branch shows the exchanged reward from m_dropItem rather than the listed
				// asset, scaled by the count; for example, Num 5 at a count of 3 shows 15.
				modal.GetComponent<ModalStageClearItemGet>().InitDropItem((int)m_dropItem.AssetCategory, m_dropItem.IconID, m_dropItem.Num * m_exchangeCount );
			}
			while(isAnim)
			{
				yield return new WaitForEndOfFrame();
			}

			// A MONSTER_CHUNK reward first goes through the item branch above; after that modal
			// closes, the fragment modal also opens, without being waited on, for m_exchangeCount
			// pieces of the reward's chunk.
			if(asset.AssetCategoryId == AssetData.CATEGORY.MONSTER_CHUNK)
			{
				List<ResultItem> chunkList = new List<ResultItem>();
				// 交換モンスターかけら情報をリストに設定
				// 交換モンスターのアイコンタイプは「MONSTER_CHUNK」で入っているので、モンスター交換に変換して扱う
				DungeonRewardData data = new DungeonRewardData(1, 100, (int)AssetData.CATEGORY.MONSTER_CHUNK , m_dropItem.ChunkData.MonsterChunkId, m_exchangeCount, 0, 0, 0 );
				ResultItem item = new ResultItem(data);
				chunkList.Add(item);

				Dictionary<string, object> pieceParam = new Dictionary<string, object>();
				pieceParam.Add("DefaultSounds", false);
				
				
				UIBase modalMonsterPiece = UIManager.ShowModal("ModalMonsterPiece", pieceParam);
				modalMonsterPiece.GetComponent<ModalMonsterFragment>().Init(chunkList);
				
			}
		}

		// アニメーションが全部終了していたら終了
		if(isEnd)
		{
			// Each weapon's close callback sets isEnd back to true before the inner loop
			// continues, so this runs once the last reward's modal has closed.
			AddToReturnData("TradeSuccess", true);
			Hide();
		}
	}
	
	/// <summary>
	/// Raises the count by one up to the maximum and updates the total cost; for example, a need of
	/// 100 going from 2 to 3 shows 300. Plus is disabled on reaching the maximum, and minus is
	/// enabled once the count is above 1.
	/// </summary>
	public void OnPlusCount()
	{
		if( isLock )
			return;

		if( m_exchangeCount < m_exchangeMaxCount )
		{
			++m_exchangeCount;
			m_exchangeCountLbl.text = string.Format("{0:n0}", m_exchangeCount);
			m_consumeAmountLbl.text = string.Format("{0:n0}", m_needNum * m_exchangeCount);

			if( m_exchangeCount >= m_exchangeMaxCount )
			{
				m_plusCountButton.color = m_offColor;
				m_plusCountButton.collider.enabled = false;
			}
			if( m_exchangeCount > 1 )
			{
				m_minusCountButton.color = Color.white;
				m_minusCountButton.collider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Starts a hold. A second press while one is active is ignored, so the other button cannot
	/// take over the repeat.
	/// </summary>
	public void OnPressCountFluctuation(int param)
	{
		if(m_isPressed == true)
			return;

		m_isPressed = true;
		m_pressedTime = 0f;
		m_fluctuationParam = param;
		m_upSpeed = STARTING_SPEED;
	}
	
	public void OnReleaseCountFluctuation(int param)
	{
		if(m_isPressed != true)
			return;

		// A release is honored only from the same button that started the hold.
		if(m_fluctuationParam != param){ return; }

		m_isPressed = false;
		m_pressedTime = 0f;
	}

	/// <summary>
	/// Mirrors OnPlusCount: it lowers the count to no less than 1, disables minus at 1, and
	/// re-enables plus below the maximum.
	/// </summary>
	public void OnMinusCount()
	{
		if( isLock )
			return;

		if( m_exchangeCount > 1 )
		{
			--m_exchangeCount;
			m_exchangeCountLbl.text = string.Format("{0:n0}", m_exchangeCount);
			m_consumeAmountLbl.text = string.Format("{0:n0}", m_needNum * m_exchangeCount);

			if( m_exchangeCount <= 1 )
			{
				m_minusCountButton.color = m_offColor;
				m_minusCountButton.collider.enabled = false;
			}
			if( m_exchangeCount < m_exchangeMaxCount )
			{
				m_plusCountButton.color = Color.white;
				m_plusCountButton.collider.enabled = true;
			}
		}
	}
	
	public override void OnBack()
	{
		// Back input is ignored while a request or modal is pending and during the tutorial.
		if( isLock )
			return;

		if(m_isTutorial)
		{
			return;
		}

		base.OnBack();
	}
}
