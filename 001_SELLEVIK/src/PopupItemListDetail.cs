/*
 * Shows details for one item: a detail widget, a title, and for some drop prizes a monster list or
 * extra description fetched from the server. Initialize replaces the detail widget, then takes the
 * title from a DropItem through InitDropItem or, when there is none, from the first matching
 * collection key. InitDropItem may call RequestPrizeData, whose API reply arrives in CBSuccess or
 * CBFailed by method name; CBSuccess fills m_monsterList, which ShowMonsterInformation later reads
 * by icon slot. The exchange button leads either to the artifact gacha screen or to a trade popup
 * that closes this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupItemListDetail : UIWindow {

    /// <summary>
    /// Keys for the Initialize data dictionary; the artifact and weapon ids select title branches,
    /// and KEY_CONFIRM feeds m_isShowConfirm.
    /// </summary>
    public static string KEY_ARTIFACT_ID = "artifactId";
    public static string KEY_WEAPON_ID = "weaponId";
    public static string KEY_CONFIRM = "confirm";
    /// <summary>
    /// The drop item being shown, read from the "DropItem" entry; when null, InitDropItem does
    /// nothing and the collection branches in Initialize set the title.
    /// </summary>
    DropItem DataSource;

    [SerializeField]
    UILabel m_titleLabel;
    [SerializeField]
    GameObject m_widgetItemListDetail;
    [SerializeField]
    GameObject m_specialDescription;
    [SerializeField]
    GameObject m_monsterIconHolder;
    [SerializeField]
    Transform[] m_monsterIconLocators;
    [SerializeField]
    UILabel m_monsterMessage;

    [SerializeField]
    UIWidget m_widgetExchangeButton;
    [SerializeField]
    private GameObject m_oneCloseButton;
    [SerializeField]
    UILabel m_labelConfirmBtn;
    /// <summary>
    /// Monster ids from the last successful prize request; stays null until CBSuccess runs.
    /// </summary>
    private int[] m_monsterList;

    /// <summary>
    /// The current detail widget instance, destroyed and replaced on each Initialize and used by
    /// OpenMonsterInformation.
    /// </summary>
    GameObject WILD;

    /// <summary>
    /// Stage id for prize requests; a value of 0 or less stops RequestPrizeData from calling the
    /// API.
    /// </summary>
    int DungeonID = 0;

    bool m_isShowConfirm;

    /// <summary>
    /// Recomputed on every read, so a tap on the exchange button sees the gacha state at tap time.
    /// True only with a nonzero artifact id, the confirm flag set and an ALLOW gacha state.
    /// </summary>
    private bool IsShowArtifactBtn
    {
        get
        {
            if(UIUtil.GetData<int>(m_data, KEY_ARTIFACT_ID, 0) == 0)
            {
				return false;
			}
            
            if(m_isShowConfirm == false)
            {
                // 確認リストから開かれてない場合は非表示
                return false;
            }
            
            ArtifactManager.GACHABLE gachable = ArtifactManager.Instance.CheckGachable();
            if(gachable != ArtifactManager.GACHABLE.ALLOW)
            {
                // ガチャが引ける状態になってない場合は非表示
                return false;
            }
            
            return true;
        }
    }

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        UIUtil.SetActive(m_specialDescription, false);
        UIUtil.SetActive(m_monsterIconHolder, false);

        // Defaults to false when the key is missing, which keeps the artifact button hidden.
        m_isShowConfirm = UIUtil.GetData<bool>(data, KEY_CONFIRM, false);

        // An explicit "DungeonID" must be a boxed int; without it the quest manager's current
        // dungeon is used.
        if (data.ContainsKey("DungeonID"))
        {
            DungeonID = (int)data["DungeonID"];
        }
        else
        {
            DungeonID = QuestManager.Instance.DungeonID;
        }

        // The detail widget is rebuilt on each Initialize call so that it holds the current item's data.
        if (WILD != null)
        {
            UnityEngine.Object.Destroy(WILD);
        }
        WILD = UIManager.LoadCommonWidget("WidgetItemListDetail", data).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_widgetItemListDetail, WILD.gameObject);
        // DataSource must be set before InitDropItem, which reads it.
        DataSource = UIUtil.GetData<DropItem>(data,"DropItem");
        InitDropItem();

        //コレクションから詳細を見る場合の処理
        if(DataSource == null)
        {
            // Only one branch runs, checked in the order seed, berry, stone, artifact, weapon.
            // Within each, a non-null user record is preferred and its id is resolved through the
            // master data; otherwise the master entry is used directly. Example: userSeedData
            // present but null, with SeedMaster set, takes SeedMaster.
            if(data.ContainsKey("userSeedData") || data.ContainsKey("SeedMaster"))
            {
                MonsterSoulPieceTable.MonsterSoulPieceData seedData = null;
                if(data.ContainsKey("userSeedData") && data["userSeedData"] != null)
                {
                    userSeedData userData = (userSeedData)data["userSeedData"];
                    seedData = MasterDataAssets.GetMonsterSeed(userData.SeedID);
                }
                else
                {
                    seedData = data["SeedMaster"] as MonsterSoulPieceTable.MonsterSoulPieceData;
                }

                m_titleLabel.text = seedData.Name;
            }
            else if(data.ContainsKey("userBerryData") || data.ContainsKey("BerryMaster"))
            {
                MonsterSoulBerryTable.MonsterSoulBerryData berryData = null;
                if(data.ContainsKey("userBerryData") && data["userBerryData"] != null)
                {
                    userBerryData userData = (userBerryData)data["userBerryData"];
                    berryData = MasterDataAssets.GetMonsterBerry(userData.BerryID);
                }
                else
                {
                    berryData = data["BerryMaster"] as MonsterSoulBerryTable.MonsterSoulBerryData;
                }

                m_titleLabel.text = berryData.Name;
            }
            else if(data.ContainsKey("userStoneData") || data.ContainsKey("StoneMaster"))
            {
                MonsterEvolutionPieceTable.MonsterEvolutionPieceData stoneData = null;
                if(data.ContainsKey("userStoneData") && data["userStoneData"] != null)
                {
                    userStoneData userData = (userStoneData)data["userStoneData"];
                    stoneData = MasterDataAssets.GetMonsterStone(userData.StoneID);
                }
                else
                {
                    stoneData = data["StoneMaster"] as MonsterEvolutionPieceTable.MonsterEvolutionPieceData;
                }

                m_titleLabel.text = stoneData.Name;
            }
            else if(data.ContainsKey(KEY_ARTIFACT_ID))
            {
                // アーティファクト
                int artifactId = UIUtil.GetData<int>(data, KEY_ARTIFACT_ID, 0) ;
                ArtifactMasterCache artifact = ArtifactManager.Instance.GetArtifactMaster(artifactId);
                m_titleLabel.text = artifact.Name;

                // The button is shown only when IsShowArtifactBtn holds, and only then is its
                // label switched to the gacha text.
                if(m_widgetExchangeButton != null)
                {
                    m_widgetExchangeButton.gameObject.SetActive(IsShowArtifactBtn);
                    if(IsShowArtifactBtn == true)
                    {
                        UIUtil.SetText(m_labelConfirmBtn, UIManager.LocalizeKey(UIStrings.InfoStrings.IDS.INFO_TO_GACHA_BUTTON_TEXT, string.Empty));
                    }
                }
                
            }
            else if(data.ContainsKey(KEY_WEAPON_ID))
            {
                // 武器
                m_oneCloseButton.SetActive (true);

                // The growth master depends on both the weapon id and its soul count, which
                // defaults to 0.
                int weaponId = UIUtil.GetData<int>(data, KEY_WEAPON_ID, 0);
                int weaponSoul = UIUtil.GetData<int>(data, "weaponSoul", 0);
                WeaponGrowthMasterCache weapon = WeaponManager.Instance.GetWeaponGrowthMaster(weaponId, weaponSoul);
                m_titleLabel.text = weapon.WpnName;
            }
        }

        // This runs after every branch, so "ToExchangeId" shows the exchange button even when the
        // artifact check hid it; OnTap_Exchange then reads the same key.
        if(data.ContainsKey("ToExchangeId") == true)
        {
            m_widgetExchangeButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the title from the drop type, then starts a prize request for some prize categories.
    /// NONE and unlisted types leave the title as it was.
    /// </summary>
    private void InitDropItem()
    {
        if(DataSource == null)
        {
            return;
        }

        //Title表記
        switch (DataSource.Type)
        {
            case DropItem.DROPTYPE.TREASURE:
            case DropItem.DROPTYPE.ARENA_COIN:
                m_titleLabel.text = DataSource.Info;
                break;
            case DropItem.DROPTYPE.MATERIAL:
                string matName = DataAgent.Instance.GetMaterialName(DataSource.IconID);
                m_titleLabel.text = matName;
                break;
            case DropItem.DROPTYPE.CHUNK: //もんすたーのかけら繰り返し表示したくせに、かけら持ってると押して２か所で表示・・・
                m_titleLabel.text = UIManager.LocalizeKey(UIStrings.InfoStrings.IDS.MONSTER_PIECE_INFO_TITLE);
                break;
            case DropItem.DROPTYPE.MATERIAL_CHUNK:
                m_titleLabel.text = DataSource.MaterialStone.Name;
                break;
            case DropItem.DROPTYPE.SOUL_SEED:
                m_titleLabel.text = DataSource.SoulSeed.Name;
                break;
            case DropItem.DROPTYPE.SOUL_BERRY:
                m_titleLabel.text = DataSource.SoulBerry.Name;
                break;
            case DropItem.DROPTYPE.MONSTER:
                monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(DataSource.IconID);
                m_titleLabel.text = monsterMasterData.MonsterName;
                break;
            case DropItem.DROPTYPE.CRYSTAL:
                m_titleLabel.text = UIManager.LocalizeKey(UIStrings.InfoStrings.IDS.RESULT_ITEM_CRYSTAL);
                break;
            case DropItem.DROPTYPE.MANA:
                m_titleLabel.text = UIManager.LocalizeKey(UIStrings.InfoStrings.IDS.GACHA_MANA);
                break;
            case DropItem.DROPTYPE.ITEM:
                m_titleLabel.text = AssetData.GetAssetName(AssetData.ASSET_TYPE.ASSET_ITEM_VALUE, DataSource.IconID);
                break;
            case DropItem.DROPTYPE.TITLE:
            {
                TitleTable.TitleData title = MasterDataAssets.GetTitleById(DataSource.IconID);
                m_titleLabel.text = title.Name;
            }
                break;
            case DropItem.DROPTYPE.ARTIFACT:
            {
                ArtifactMasterCache artifact = ArtifactManager.Instance.GetArtifactMaster( DataSource.IconID );
                m_titleLabel.text = artifact.Name;
            }
                break;
            case DropItem.DROPTYPE.WEAPON:
            {
                WeaponMasterCache weapon = WeaponManager.Instance.GetWeaponMaster(DataSource.IconID);
                m_titleLabel.text = weapon.FirstWpnName;
            }
                break;
            case DropItem.DROPTYPE.NONE:
            default:
                break;
        }

        //Dialog情報取得
        if (DataSource.prizeCategory == 6 || DataSource.prizeCategory == 10)
        {
            RequestPrizeData();
        }

        if (DataSource.prizeCategory == 1 && DataSource.prizeId == 12)
        {
            RequestPrizeData();
        }
    }

    /// <summary>
    /// 選択した「もんすたーのかけら」について
    /// </summary>
    public void OpenMonsterInformation(){
        // Passes the tap to the detail widget, which must carry a WidgetItemListDetail component.
        if (WILD != null)
        {
            WILD.transform.GetComponent<WidgetItemListDetail>().OpenBaseMonsterInformation();
        }
    }

    public void RequestPrizeData()
    {
        // Both a positive stage id and a DropItem are needed; otherwise no request is made and
        // neither callback runs.
        if (DungeonID > 0 && DataSource != null)
        {
            APIAccessParameter data = new APIAccessParameter();
			data.m_prizeId = DataSource.prizeId;
			data.m_prizeCategory = DataSource.prizeCategory;
            data.m_stageId = DungeonID;

            // The callbacks are named by string and called on this component.
            APIAgent.Instance.Access(APIAccessId.ID.WORLD_DROP_ITEM_PRIZE_INFO,
                this,
                "CBSuccess", "CBFailed",
                data,
                false
                );
        }
    }

    public void CBSuccess()
    {
        // クエストシーン抜けてしまうと取れないよ
        this.m_monsterList = QuestManager.Instance.getPrizeMonsterList(DataSource.prizeId , DataSource.prizeCategory, DungeonID);

        // A non-empty list shows monster icons and the prize message; a null or empty list shows
        // the message in the special description instead.
        if (this.m_monsterList != null && this.m_monsterList.Length > 0)
        {
            //LIGHT型モンすたーアイコンに張り替え
            if (this.m_monsterIconHolder != null)
            {
                this.m_monsterIconHolder.SetActive(true);
                for (int i = 0; i < m_monsterList.Length; i++)
                {
                    int monsterId = m_monsterList[i];
                    // Ids of 0 or less and positions past the last slot are skipped, but each icon
                    // keeps its list position, so ShowMonsterInformation can use the same index.
                    if (monsterId > 0 && i < m_monsterIconLocators.Length)
                    {
                        MonsterIconLight icon = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, this.m_monsterIconLocators[i]);
                        icon.SetMonster(monsterId);
                    }
                }
                if (this.m_monsterMessage != null)
                {
                    m_monsterMessage.text = QuestManager.Instance.getPrizeGetString(DataSource.prizeId, DataSource.prizeCategory, DungeonID);
                }
            }
        }
        else
        {
            string message = QuestManager.Instance.getPrizeGetString(DataSource.prizeId, DataSource.prizeCategory, DungeonID);

            if (this.m_specialDescription != null)
            {
                // The special description needs a child named "ItemDescription" carrying a
                // UILabel.
                this.m_specialDescription.transform.FindChild("ItemDescription").transform.GetComponent<UILabel>().text = message;
                this.m_specialDescription.SetActive(true);

                // サブアイテム確率UPされたかけらのタイトルを表記するように
                Transform subTitleTransform = m_specialDescription.transform.FindChild("subItemTitle");
                if(subTitleTransform != null)
                {

                    // The sub-title is shown only for categories 6 and 10.
                    if (DataSource.prizeCategory == 6 || DataSource.prizeCategory == 10)
                    {
                        subTitleTransform.gameObject.SetActive(true);
                        
                    }
                    else
                    {
                        subTitleTransform.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A failed request changes nothing; the popup keeps its title and widget without a monster
    /// list.
    /// </summary>
    public void CBFailed()
    {
    }

    /// <summary>
    /// index is an icon slot in m_monsterList; a null list, a slot past its end or a non-positive
    /// id opens nothing.
    /// </summary>
    public void ShowMonsterInformation(int index)
    {
        if (m_monsterList != null && index < m_monsterList.Length && m_monsterList[index] > 0)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("MonsterId", m_monsterList[index]);
            data.Add("GachaTop", true);   // ガチャTopから見られるようにする
            UIManager.ShowModal("ModalMonsterInformation", data);
        }
    }

    /// <summary>
    /// 「精錬場へ」ボタンを押した時の処理
    /// </summary>
    public void OnTap_Exchange()
    {
        if(IsShowArtifactBtn)
        {
            UIManager.ChangeScreen("ScreenArtifactGachaTop");
        }
        else
        {
            Dictionary<string, object> param = new Dictionary<string, object>();

            // Reached when the artifact button does not apply, so "ToExchangeId" must be in the
            // data as a boxed int.
            int exchangeTypeId = (int)m_data["ToExchangeId"];
            param.Add("Type", exchangeTypeId);
            UIManager.ShowModal("PopupTrade", param,
                x =>
                {
                    // This popup closes only when the trade popup's callback fires.
                    base.Hide();
                }
                );
        }
    }

    public void OnTap_Close()
    {
        base.Hide();
    }
}
