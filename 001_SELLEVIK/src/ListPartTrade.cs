/*
 * Builds one row of a trade list: Initialize reads the reward, exchange type, cost asset and two
 * format strings from a dictionary, wraps the reward in a DropItem, then InitDropItem draws its
 * icon and name panel and BuildCostUI sets the trade button, cost and limit labels. IsExchangable
 * and GetNeedItemNum both read the cost from the reward's needAssetGroup, choosing entries by the
 * exchange type, and compare it with the user's holdings. OnExchange opens a confirm modal and, on
 * success, uses the parent popup set through SetParentTradeWindow to finish the tutorial or
 * rebuild the list. Initialize can run again on the same row and reuses the widgets it created
 * earlier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// タグ情報
/// </summary>
public class ListPartTrade : UICommonWidget
{
    //アイコンになるゲームオブジェクト
    [SerializeField]
    private GameObject GO_Icon;

    //名前等を記しているゲームオブジェクト＞特殊アイテム・魔晶核用
    [SerializeField]
    private GameObject GO_ITEM;

    //名前等を記しているゲームオブジェクト＞魔物用
    [SerializeField]
    private GameObject GO_Monster;

    //名前等を記しているゲームオブジェクト＞素材用
    [SerializeField]
    private GameObject GO_Material;

    //名前等を記しているゲームオブジェクト＞魔晶、魔力用
    [SerializeField]
    private GameObject GO_ManaAndCrystal;

    //交換ボタンのゲームオブジェクト
    [SerializeField]
    private GameObject GO_TradeBtn;
    
    //個別交換時必要なアイテム枚数
    [SerializeField]
    private UILabel L_CONSUMPTION_NUM;

    //交換残り回数
    [SerializeField]
    private UILabel L_REMAINING_NUM;

    //残り時間制限表示
    [SerializeField]
    private UILabel m_remainingTimeLimit;

    //交換に必要なアイテム画像
    [SerializeField]
    private UITexture textureUseItem;

    //交換リストに表示するItem
    DropItem m_dropItem=null;

    //ドロップアイテムオブジェクト
    ExchangeRewardData m_exchangeRewardData;

    //アセット管理用(強化ダンジョン、育成ステージ用)
    AssetData m_assetData=null;

    //DropItemObject
    DropItemObject m_dropItemObj = null;

    // 利用するチケットID
    int useItemId = 0;

    /// <summary>
    /// Parent popup: OnExchange asks it whether an API call is pending, and the success callback
    /// calls it to finish the tutorial or reload the list.
    /// </summary>
    private PopupTrade m_parentTradeWindow;

    /// <summary>
    /// Created on the first monster display and only updated afterwards, so re-initializing the row
    /// does not stack a second rarity widget under the Rarity node.
    /// </summary>
    WidgetMonsterRarity m_rarelity = null;

    /// <summary>
    /// m_isTutorial is set when the data has tutorialMonsterID; m_isTutorialDisable is true when
    /// this row's reward is not that monster, so its button stays grey during the tutorial.
    /// </summary>
    private bool m_isTutorial = false;
    private bool m_isTutorialDisable = false;

    /// <summary>
    /// Hand cursor placed under the trade button in the tutorial; the first press in OnExchange
    /// destroys it.
    /// </summary>
    private GameObject m_TutorialCursor;

    // 交換タイプ(Default：魔力交換)
    private int m_exchangeType = (int)EXCHANGE_ITEMID.MAGIC;

    /// <summary>
    /// Format patterns passed to string.Format with the count as {0}; each is taken only from the
    /// first Initialize that supplies it, because later calls skip it once it is non-empty.
    /// </summary>
    private string m_tradeListLimitText = string.Empty;
    private string m_itemNumText = string.Empty;

    /// <summary>
    /// データ初期化
    /// </summary>
    /// <param name="data"></param>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        // Base initialization runs first; OnExchange later reads the ExchangeAction entry from
        // m_data.
        base.Initialize(data, cb);

        // Without ExchangeRewardData, m_dropItem keeps its earlier value (null on a first call),
        // so the display step at the end is skipped.
        if ((data != null) && data.ContainsKey ("ExchangeRewardData"))
        {
            m_exchangeRewardData = ((ExchangeRewardData)data["ExchangeRewardData"]);
            // The reward's category id becomes a drop type and its asset value the item id; the
            // count comes from assetNum.
            m_dropItem = new DropItem(DropItem.ConvertAssetCategoryToDropType(m_exchangeRewardData.assetCategoryId), m_exchangeRewardData.assetValue);
            m_dropItem.Num = m_exchangeRewardData.assetNum;

            if (data.ContainsKey ("tutorialMonsterID")) {
                // チュートリアル、魔物交換の場合
                m_isTutorialDisable = (UIUtil.GetData<int> (data, "tutorialMonsterID", -1) != m_exchangeRewardData.assetValue);
                m_isTutorial = true;
            }
            
        }

        // Absent Type keeps the current value, MAGIC on a fresh row, and decides which holdings
        // IsExchangable and GetNeedItemNum use.
        if ((data != null) && data.ContainsKey("Type"))
        {
            m_exchangeType = (int)data["Type"];
        }

        if ((data != null) && data.ContainsKey("NeedAssetGroup"))
        {
            // The cost asset's id drives the cost icon texture in BuildCostUI and is forwarded to
            // the confirm dialog.
            m_assetData = ((AssetData)data["NeedAssetGroup"]);
            useItemId = m_assetData.AssetValue;
        }

        if ((data != null) && data.ContainsKey("TextItemNum") && m_itemNumText == string.Empty)
        {
            m_itemNumText = (string)data["TextItemNum"];
        }

        if ((data != null) && data.ContainsKey("TextTradeLimit") && m_tradeListLimitText == string.Empty)
        {
            m_tradeListLimitText = (string)data["TextTradeLimit"];
        }

        if (m_dropItem != null )
        { 
            InitDropItem();
            
            BuildCostUI();
        }
    }

    public void SetParentTradeWindow(PopupTrade parent)
    {
        m_parentTradeWindow = parent;
    }

    /// <summary>
    /// ドロップアイテムオブジェクト初期化
    /// </summary>
    private void InitDropItem()
    {
        // Options for the shared DropItemObject widget; the same dictionary is used for the first
        // load and for later updates.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("DropItem", m_dropItem);
        param.Add("IsUseText", false);      
        param.Add("IsMonsterInfoRebirthTab", true);
        param.Add("IsWeaponSkillPattern", true);

        // The icon is loaded once under GO_Icon and refreshed with UpdateData afterwards; touch on
        // it is disabled during the tutorial.
        if (m_dropItemObj==null)
        {
            // アイテムアイコン
            UIBase w = UIManager.LoadCommonWidget("DropItemObject", param, GO_Icon.transform);
            m_dropItemObj = w.transform.GetComponent<DropItemObject>();
            m_dropItemObj.setTouchenabled (m_isTutorial ? false : true);
        }
        else
        {
            m_dropItemObj.UpdateData(param);
        }

        // Every listed case except a SOUL_BERRY with no data turns on exactly one of the four name
        // panels and turns off the rest; TITLE reuses the material panel, and a type not listed
        // leaves the panels as they were.
        switch (m_dropItem.Type)
        {
            case DropItem.DROPTYPE.MATERIAL://素材
                GO_Material.SetActive(true);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_ITEM.SetActive(false);
                UILabel labelMaterial = GO_Material.transform.FindChild("Title").GetComponent<UILabel>();
                if (labelMaterial != null)
                {
                    labelMaterial.text = DataAgent.Instance.GetMaterialName(m_dropItem.IconID);
                }
                break;
            case DropItem.DROPTYPE.MONSTER://魔物
                GO_Monster.SetActive(true);
                GO_ManaAndCrystal.SetActive(false);
                GO_ITEM.SetActive(false);
                GO_Material.SetActive(false);
                UILabel labelMonster = GO_Monster.transform.FindChild("Title").GetComponent<UILabel>();
                // The name comes from monster master data; rarity gets the same value as max and
                // min, so the widget shows one fixed rarity.
                monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(m_dropItem.IconID);
                if (monsterData != null)
                {
                    UIUtil.SetText(labelMonster, monsterData.MonsterName);
                }
                Transform parent = GO_Monster.transform.FindChild("Rarity");
                Dictionary<string, object> rarityData = new Dictionary<string, object>();
                rarityData.Add("max", monsterData.Rare);
                rarityData.Add("min", monsterData.Rare);
                if (m_rarelity==null) {
                    m_rarelity = (WidgetMonsterRarity)UIManager.LoadCommonWidget("WidgetMonsterRarity", rarityData, parent);
                }
                else {
                    m_rarelity.UpdateData(rarityData);
                }
                break;
            case DropItem.DROPTYPE.CRYSTAL://魔晶
                GO_ManaAndCrystal.SetActive(true);
                GO_Monster.SetActive(false);
                GO_ITEM.SetActive(false);
                GO_Material.SetActive(false);
                UILabel labelCrystal = GO_ManaAndCrystal.transform.FindChild("Title").GetComponent<UILabel>();
                if (labelCrystal != null)
                {
                    // Crystal uses the generic drop type name as its title, with the count shown
                    // separately through m_itemNumText.
                    labelCrystal.text = DropItem.getDropTypeName(m_dropItem.Type);
                }
                UILabel labelNum = GO_ManaAndCrystal.transform.FindChild("Num").GetComponent<UILabel>();
                if (labelNum != null)
                {
                    labelNum.text = string.Format(m_itemNumText, m_dropItem.Num);
                }

                break;

            case DropItem.DROPTYPE.TREASURE://宝箱
            case DropItem.DROPTYPE.ARENA_COIN: //アリーナコイン
                GO_ITEM.SetActive(true);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_Material.SetActive(false);
                UILabel labelItem = GO_ITEM.transform.FindChild("Title").GetComponent<UILabel>();
                labelItem.text = m_dropItem.Info;
                GO_ITEM.transform.FindChild("ItemNum").GetComponent<UILabel>().text = string.Format(m_itemNumText, m_dropItem.Num);
                break;
            case DropItem.DROPTYPE.CHUNK://魔物のカケラ
                GO_ITEM.SetActive(true);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_Material.SetActive(false);
                UILabel labelChunk = GO_ITEM.transform.FindChild("Title").GetComponent<UILabel>();
                labelChunk.text = m_dropItem.ChunkData.Name;
                // A localized suffix keyed by SortId is appended to the name, e.g. SortId 3 reads
                // key MONSTER_PIECE_NUMBER_NAME_3.
                labelChunk.text += UIManager.LocalizeKey( "MONSTER_PIECE_NUMBER_NAME_" + m_dropItem.ChunkData.SortId ); 
                GO_ITEM.transform.FindChild("ItemNum").GetComponent<UILabel>().text = string.Format(m_itemNumText, m_dropItem.Num);
                break;
            case DropItem.DROPTYPE.MATERIAL_CHUNK://練成素材
                GO_ITEM.SetActive(true);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_Material.SetActive(false);
                UILabel labelMChunk = GO_ITEM.transform.FindChild("Title").GetComponent<UILabel>();
                labelMChunk.text = m_dropItem.MaterialStone.Name;
                GO_ITEM.transform.FindChild("ItemNum").GetComponent<UILabel>().text = string.Format(m_itemNumText, m_dropItem.Num);
                break;
            case DropItem.DROPTYPE.SOUL_SEED://魔物ソウル
                GO_ITEM.SetActive(true);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_Material.SetActive(false);
                UILabel labelSoul = GO_ITEM.transform.FindChild("Title").GetComponent<UILabel>();
                labelSoul.text = m_dropItem.SoulSeed.Name;
                GO_ITEM.transform.FindChild("ItemNum").GetComponent<UILabel>().text = string.Format(m_itemNumText, m_dropItem.Num);
                break;
            case DropItem.DROPTYPE.SOUL_BERRY://魔物ソウルベリー
                MonsterSoulBerryTable.MonsterSoulBerryData berryData = m_dropItem.SoulBerry;
                if (berryData != null)
                { 
                    GO_ITEM.SetActive(true);
                    GO_Monster.SetActive(false);
                    GO_ManaAndCrystal.SetActive(false);
                    GO_Material.SetActive(false);
                    UILabel labelBerry = GO_ITEM.transform.FindChild("Title").GetComponent<UILabel>();
                    labelBerry.text = berryData.Name;
                    GO_ITEM.transform.FindChild("ItemNum").GetComponent<UILabel>().text = string.Format(m_itemNumText, m_dropItem.Num);
                }
                break;
            case DropItem.DROPTYPE.ITEM://アイテム
                GO_ITEM.SetActive(true);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_Material.SetActive(false);
                UILabel labelItem2 = GO_ITEM.transform.FindChild("Title").GetComponent<UILabel>();
                labelItem2.text = AssetData.GetAssetName( AssetData.CATEGORY.ITEM, m_dropItem.IconID ); 
                GO_ITEM.transform.FindChild("ItemNum").GetComponent<UILabel>().text = string.Format(m_itemNumText, m_dropItem.Num);
                break;
            case DropItem.DROPTYPE.TITLE: // データ上は「二つ名」
                GO_ITEM.SetActive(false);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_Material.SetActive(true);
                TitleTable.TitleData title = MasterDataAssets.GetTitleById(m_dropItem.IconID);
                UILabel labelTitle = GO_Material.transform.FindChild("Title").GetComponent<UILabel>();
                // The localized TEXT_COMMON1 pattern receives the title name as {0} and the
                // ASSET_TITLE_NAME text, with its own placeholder filled by an empty string, as
                // {1}.
                string label1 = UIManager.LocalizeKey("TEXT_COMMON1", "{0}");
                string label2 = string.Format(UIManager.LocalizeKey("ASSET_TITLE_NAME", "{0}"), string.Empty);
                labelTitle.text = string.Format(label1, title.Name, label2);
                break;
            case DropItem.DROPTYPE.WEAPON: // 武器
                GO_ITEM.SetActive (true);
                GO_Monster.SetActive(false);
                GO_ManaAndCrystal.SetActive(false);
                GO_Material.SetActive(false);

                // If no weapon master is found, the title and count labels keep whatever text they
                // held before.
                WeaponMasterCache weaponMaster = WeaponManager.Instance.GetWeaponMaster (m_dropItem.IconID);
                if (weaponMaster != null)
                {
                    UILabel labelWeapon = GO_ITEM.transform.FindChild ("Title").GetComponent<UILabel>();
                    labelWeapon.text = weaponMaster.FirstWpnName; 

                    GO_ITEM.transform.FindChild ("ItemNum").GetComponent<UILabel> ().text = string.Format(m_itemNumText, m_dropItem.Num);
                }
                break;
        }
    }

    /// <summary>
    /// 交換に必要な数、素材の制御
    /// </summary>
    private void BuildCostUI()
    {
        // チュートル中も含む交換ボタンの初期化
        GO_TradeBtn.transform.GetComponent<UISprite>().color = Color.gray;
        // The button first becomes disabled (grey sprite, collider off, label alpha 50 of 255) on
        // every rebuild; only the branches below enable it again.
        GO_TradeBtn.transform.GetComponent<BoxCollider>().enabled = false;
        GO_TradeBtn.transform.FindChild("T_Buy").GetComponent<UILabel>().color = new Color32(255,255,255, 50);
        
        ExchangeData ex = masterDataManager.Instance.exchangeData;
        // In the tutorial the exchange list and holdings are not checked; only the row for the
        // tutorial monster is enabled and gets the cursor.
        if (m_isTutorial) {
            // ★チュートリアル
            if (!m_isTutorialDisable) {
                GO_TradeBtn.transform.GetComponent<UISprite>().color = Color.white;
                GO_TradeBtn.transform.GetComponent<BoxCollider>().enabled = true;
                GO_TradeBtn.transform.FindChild("T_Buy").GetComponent<UILabel>().color = Color.white;

                // お手てカーソルを表示する
                var _cursorHolderPrefab = Resources.Load("UIWidgets/CursorHolder") as GameObject;
                // The cursor is a child of the button at local offset (22, -57), so it moves with
                // the row.
                m_TutorialCursor = NGUITools.AddChild(GO_TradeBtn, _cursorHolderPrefab);
                m_TutorialCursor.transform.localPosition = new Vector3(22f, -57f); 
            }
        } else if (ex.exchangeList.ContainsKey(m_exchangeType) && IsExchangable()) {
            // Normal rows are enabled only when the master exchange list has an entry for this
            // type and IsExchangable passes.
            GO_TradeBtn.transform.GetComponent<UISprite>().color = Color.white;
            GO_TradeBtn.transform.GetComponent<BoxCollider>().enabled = true;
            GO_TradeBtn.transform.FindChild("T_Buy").GetComponent<UILabel>().color = Color.white;
        }
        
        // The cost is shown with group separators, e.g. 12500 becomes "12,500" under a culture
        // that uses commas.
        L_CONSUMPTION_NUM.text = string.Format("{0:n0}",GetNeedItemNum());

        // 交換に必要なアイテム画像を取得して設定
        UserItemData.SetItemTexture(useItemId, textureUseItem);

        // limitNum 0 means unlimited: both the remaining count and the description label are
        // hidden; otherwise remainNum goes through m_tradeListLimitText and the description is
        // shown.
        if(m_exchangeRewardData.limitNum == 0) {
            //交換回数制限なし
            L_REMAINING_NUM.gameObject.SetActive(false);
            m_remainingTimeLimit.text = string.Empty;
            m_remainingTimeLimit.gameObject.SetActive(false);
        }
        else {
            //交換回数あり
            L_REMAINING_NUM.gameObject.SetActive(true);
            L_REMAINING_NUM.text = string.Format(m_tradeListLimitText, m_exchangeRewardData.remainNum);
            m_remainingTimeLimit.gameObject.SetActive(true);
            m_remainingTimeLimit.text = m_exchangeRewardData.description;
        }
    }

    /// <summary>
    /// 交換可能判定
    /// </summary>
    /// <returns></returns>
    private bool IsExchangable() {
        // MAGIC compares the user's mana with the cost and MATERIAL_MONSTER_STONE compares the
        // stone count; any other type checks holdings of an ITEM entry in needAssetGroup.
        if (m_exchangeType == (int)EXCHANGE_ITEMID.MAGIC) {
            //魔力交換 
            //魔力数に対して魔力交換に必要な数と見比べる
            if (masterDataManager.Instance.userDataInfo.GetItemCount(DMG_MONEY.MANA) >= GetNeedItemNum()) {
                return true;
            }
        }
        else if (m_exchangeType == (int)EXCHANGE_ITEMID.MATERIAL_MONSTER_STONE) {
            // 進化素材交換
            // 進化素材数に対して進化素材交換に必要な数と見比べる
            if (masterDataManager.Instance.userDataInfo.GetItemCount(DMG_MONEY.MATERIAL_MONSTER_STONE) >= GetNeedItemNum()) {
                return true;
            }

        } else {
            //魔力以外の交換
            int getNum = 0;
            // If several ITEM entries exist, the last one's holdings win; with none, getNum stays
            // 0 and the check passes only when the needed number is 0.
            foreach (AssetData data in m_exchangeRewardData.needAssetGroup) {
                //交換に使うアイテムの所持数
                if (data.AssetCategoryId == AssetData.CATEGORY.ITEM) {
                    getNum = masterDataManager.Instance.userDataInfo.GetItemCount(data.AssetValue);
                }
            }
            // Example: one ITEM entry costing 3, user holds 4, so 4 >= 3 returns true.
            return (getNum >= GetNeedItemNum());
        }
        return false;
    }

    /// <summary>
    /// 交換で必要なアイテム数
    /// </summary>
    /// <returns></returns>
    private int GetNeedItemNum() {
        // For MAGIC or MATERIAL_MONSTER_STONE this returns AssetNum of the first ITEM entry for
        // that currency; for other types it returns the first entry's AssetNum whatever its
        // category. Returns 0 for an empty group or no match.
        foreach (AssetData data in m_exchangeRewardData.needAssetGroup) {
            if (m_exchangeType == (int)EXCHANGE_ITEMID.MAGIC) {
                if (data.AssetCategoryId == AssetData.CATEGORY.ITEM) {
                    if (data.AssetValue == DMG_MONEY.MANA) return data.AssetNum;
                }
            }
            else if (m_exchangeType == (int)EXCHANGE_ITEMID.MATERIAL_MONSTER_STONE) {
                if (data.AssetCategoryId == AssetData.CATEGORY.ITEM) {
                    if (data.AssetValue == DMG_MONEY.MATERIAL_MONSTER_STONE) return data.AssetNum;
                }
            }
            else {
                return data.AssetNum;
            }
        }
        return 0;
    }

    /// <summary>
    /// 交換ボタン処理
    /// </summary>
    public void OnExchange()
    {
        // 多重リクエスト防止
        if (m_parentTradeWindow != null && m_parentTradeWindow.IsWaitingAPI()) {
            // Ignore the press while the parent waits for an API response, so repeated taps do not
            // send a second exchange.
            return;
        }
        // 通信中には、通信Blockを表示するのであれば抜ける
        if (APIAgent.Instance.IsBlockUI()) {
            // Also ignore it while a communication block is on screen.
            return;
        }

        // The cursor is removed on the first press, whether or not the trade later succeeds.
        if (m_TutorialCursor != null) {
            GameObject.Destroy(m_TutorialCursor);
        }


        // Payload for the confirm modal; NeedAssetGroup is added only when Initialize received
        // one.
        Dictionary<string, object> dialogData = new Dictionary<string, object>();

        dialogData.Add("ExchangeRewardData", m_exchangeRewardData);
        dialogData.Add("ExchangeType", m_exchangeType);
        dialogData.Add("isTuto", m_isTutorial);
        if (m_assetData != null)
        {
            dialogData.Add("NeedAssetGroup", m_assetData);
        }

        // リストの親から交換ボタン押下時の追加動作を受け取ってコールする
        if (m_data.ContainsKey("ExchangeAction"))
        {
            // This callback from the row's data runs before the modal opens, so it fires even if
            // the user cancels.
            Action cbResult = (Action)m_data["ExchangeAction"];
            cbResult();  
        }

        // The result dictionary is checked for TradeSuccess; without it nothing else happens.
        UIManager.ShowModal("PopupTradeConfirm", dialogData, (a) =>
        {
            // 交換成功した時
            if (a.ContainsKey("TradeSuccess"))
            {   
                // A tutorial trade only tells the parent to finish the tutorial, skipping the
                // drop-info removal and the list refresh.
                if (m_isTutorial) {
                    // チュートリアル完了
                    m_parentTradeWindow.FinishExchangeTutorial();
                } else {
                    // Only PIECE_DROPINFO rewards are removed from the drop-info list, and only
                    // when that list exists.
                    if(m_exchangeRewardData.assetCategoryId == (int)AssetData.CATEGORY.PIECE_DROPINFO && masterDataManager.Instance.materialDropInfo != null) {
                        // 交換したアイテムが入手ドロップ一覧から入手したモノであれば一覧から削除する
                        // 素材交換から交換したことを考えて、入手ドロップ一覧からの交換のみ削除する
                        masterDataManager.Instance.materialDropInfo.RemoveDropInfoItem(m_exchangeRewardData.assetValue);
                    }
                    // 通常の交換なら、リストを再表示する 再表示時に交換ポイントもリフレッシュする
                    if(a.ContainsKey("exchangeType")){
                        // When the modal reports exchangeType, the parent is reinitialized with
                        // Type and the exchange id for that type and item; otherwise it just calls
                        // UpdateData.
                        Dictionary<string, object> updateData = new Dictionary<string, object>();

                        //更新用データの作成
                        int type = UIUtil.GetData<int>(a, "exchangeType");
                        updateData.Add("Type", type);
                        int itemId = UIUtil.GetData<int>(a, "itemId"); 
                        //魔力交換や魔晶核交換を行った後のアイテム所持数を再取得する
                        int exchangeId = masterDataManager.Instance.exchangeData.GetExchengeIdFromItemID(type, itemId);
                        updateData.Add("ExchangeId", exchangeId);
                        //交換リストのアップデート
                        m_parentTradeWindow.UpdateDataAndInitialize(updateData);
                    }else{
                        m_parentTradeWindow.UpdateData();
                    }
                }
            }
        });
    }

}
