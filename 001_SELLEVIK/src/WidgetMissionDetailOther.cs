/*
 * Shows one reward part, chosen by an AssetData.CATEGORY value passed as Type, with an optional
 * count label. Initialize hides every reward part, then setItem turns on and fills the part
 * matching the type and m_value, and setNum shows or hides the count. SetupShowDetailButton shows
 * a detail button only for the BORG_COIN item. OnTapShowDetail opens an item detail popup for item
 * rewards and keeps the parent popup's collider off while that popup is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetMissionDetailOther : UIWindow
{

    // マナ、クリスタル
    [SerializeField]
    private UILabel numLabel;

    [SerializeField]
    private GameObject manaObj;

    [SerializeField]
    private GameObject crystalObj;

    [SerializeField]
    private GameObject manawellObj;

    [SerializeField]
    private GameObject evoPieceObj;

    [SerializeField]
    private UISprite evoPieceSprite;

    [SerializeField]
    private UITexture evoPieceSpeciesTexture;

    [SerializeField]
    private UILabel evoPieceRibbon;

    [SerializeField]
    private GameObject otherItemObj;

    [SerializeField]
    private UITexture otherItemtexture;

    [SerializeField]
    private UILabel otherItemRibbon;

    [SerializeField]
    private GameObject seedObj;

    [SerializeField]
    private UISprite seedSprite;

    [SerializeField]
    private UILabel seedPieceRibbon;

    [SerializeField]
    private UISprite seedElementSprite;

    [SerializeField]
    private UITexture m_seedTribeTexture;

    [SerializeField]
    private UILabel berrySoulLabel;

    [SerializeField]
    private GameObject borgCoinSP;

    [SerializeField]
    private UITexture borgCoinSPTexture;

    [SerializeField]
    private UITexture manawellSPTexture;

    //親のPopup
    private PopupMissionChallenge m_challengeWindow;
    private WidgetMissionChallengeCollect m_challengeWidget;

    /// <summary>
    /// AssetData.CATEGORY value stored as an int; setItem, SetupShowDetailButton and
    /// OnTapShowDetail all branch on it.
    /// </summary>
    private int m_type;
    /// <summary>
    /// Id within the category, passed on to the item, stone, seed, berry or event item lookups; it
    /// is 0 when Value is absent.
    /// </summary>
    private int m_value;

    //ソウルベリー進化石板のSprite切り替え名
    private string m_SoulBerrySpriteName = "soul_berry_";
    /// <summary>
    /// Each prefix is joined with a rank: rank 3 gives evolve_stone_3 and soul_berry_03, because
    /// the berry rank is padded to two digits.
    /// </summary>
    private string m_MaterialStoneSpriteName = "evolve_stone_";

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        
        // Without Type, the method logs and returns after base.Initialize, so no part is hidden or
        // shown and the count label is left as it was.
        if (data.ContainsKey("Type") == false)
        {
            Debug.LogError("このWidgetにTypeを渡してください");
            return;
        }
        m_type = (int)data["Type"];
        // Num and Value are optional and default to 0, and a num of 0 hides the count label.
        int num = 0;
        if (data.ContainsKey("Num"))
        {
            num = (int)data["Num"];
        }
        m_value = 0;
        if (data.ContainsKey("Value"))
        {
            m_value = (int)data["Value"];
        }

        // The parent popup is optional; a missing or mistyped entry leaves it null, and the tap
        // handler then changes no collider.
        if (data.ContainsKey("PopupMissionChallenge")
            && data["PopupMissionChallenge"] is PopupMissionChallenge)
        {
            m_challengeWindow = data["PopupMissionChallenge"] as PopupMissionChallenge;
        }
        else
        {
            m_challengeWindow = null;
        }

        //設定できる部品OFF
        manaObj.SetActive(false);
        // Every part starts hidden, so setItem shows at most one. A type with no branch in
        // setItem, such as STAR_PIECE, ends with no part shown.
        crystalObj.SetActive(false);
        manawellObj.SetActive(false);
        evoPieceObj.SetActive(false);
        otherItemObj.SetActive(false);
        seedObj.SetActive(false);
        borgCoinSP.SetActive(false);

        // 画像設定
        this.setItem(m_type);
        // 数設定
        this.setNum(num);

        // Runs after the parts are set, and shows or hides the detail button according to m_type
        // and m_value.
        SetupShowDetailButton();
    }


    /// <summary>
    /// 詳細見たいものにボタン出現させたい
    /// </summary>
    public void SetupShowDetailButton()
    {
        // Prefabs without a Detail_btn child skip the whole setup.
        Transform detailBtnTransform = transform.FindChild("Detail_btn");

        if (detailBtnTransform == null)
        {
            return;
        }

        GameObject GO_DetailBtn = detailBtnTransform.gameObject;

        //一旦オフ
        GO_DetailBtn.SetActive(false);

        // The button is hidden first and turned on only for the ITEM category with m_value equal
        // to BORG_COIN; every other type keeps it hidden.
        switch ((AssetData.CATEGORY)m_type)
        {
        case AssetData.CATEGORY.STAR_PIECE:
        case AssetData.CATEGORY.GAME_MONEY:
        case AssetData.CATEGORY.MANA_LEVELUP:
        case AssetData.CATEGORY.MATERIAL_CHUNK:
        case AssetData.CATEGORY.SOUL_CHUNK:
        case AssetData.CATEGORY.SOUL_BERRY:
            break;  // 詳細品物なし
        case AssetData.CATEGORY.ITEM:
            UserItemData.ITEM_ID type = (UserItemData.ITEM_ID)m_value;

            switch (type)
            {
            case UserItemData.ITEM_ID.BORG_COIN:
                GO_DetailBtn.SetActive(true);
                break;

            default:
                //オフので特になし
                break;
            }

            break;
        case AssetData.CATEGORY.TREASURE_EVENT:
            break;    // 特別な物を入れる際は追加してください
        default:
            break;    // 何表示しなくていいか詳細が必要ならば。
        }
    }

    /// <summary>
    /// 詳細見たもの出す
    /// </summary>
    public void OnTapShowDetail()
    {
        // Only the ITEM category opens a popup; every other category returns without any effect.
        switch ((AssetData.CATEGORY)m_type)
        {
        case AssetData.CATEGORY.STAR_PIECE:
        case AssetData.CATEGORY.GAME_MONEY:
        case AssetData.CATEGORY.MANA_LEVELUP:
        case AssetData.CATEGORY.MATERIAL_CHUNK:
        case AssetData.CATEGORY.SOUL_CHUNK:
        case AssetData.CATEGORY.SOUL_BERRY:
            break;  // 詳細品物なし
        case AssetData.CATEGORY.ITEM:

            // Opening is skipped when UIManager.GetWindowLike finds a PopupItemListDetail window,
            // so a repeated tap then does nothing.
            if (UIManager.GetWindowLike("PopupItemListDetail") == null)
            {
                //タップしたらポップアップrとかwidgetのボックスコライダー切る
                if (m_challengeWindow != null)
                {
                    // The popup's collider stays off while the detail popup is open and is turned
                    // back on by its close callback.
                    m_challengeWindow.SetEnabledCollider(false);
                }
                else if (m_challengeWidget != null)
                {
                    m_challengeWidget.SetEnabledCollider(false);
                }

                Dictionary<string, object> modalParams = new Dictionary<string, object>();
                DropItem modalDropItem = new DropItem();

                // The popup receives a DropItem of type ITEM, whose icon id is m_value and whose
                // info is the asset name for the stored type and m_value.
                modalDropItem.Type = DropItem.DROPTYPE.ITEM;
                modalDropItem.Info = AssetData.GetAssetName((int)m_data["Type"], m_value);
                modalDropItem.IconID = m_value;

                modalParams.Add("DropItem", modalDropItem);

                UIManager.ShowModal("PopupItemListDetail", modalParams, (cb) =>
                {
                    //こっちで戻すことでPopup開くときだけ戻せばとりあえずは完成
                    if (m_challengeWindow != null)
                    {
                        m_challengeWindow.SetEnabledCollider(true);
                    }
                    else if (m_challengeWidget != null)
                    {
                        m_challengeWidget.SetEnabledCollider(true);
                    }
                });
            }

            break;

        case AssetData.CATEGORY.TREASURE_EVENT:
            break;    // 特別な物を入れる際は追加してください
        default:
            break;    // 何表示しなくていいか詳細が必要ならば。
        }
    }

    private void setItem(int type)
    {
        // Categories are checked in turn. ITEM splits further on m_value: BORG_COIN gets its own
        // part, and any other item gets the generic item part.
        if ((int)AssetData.CATEGORY.CRYSTAL == type)
        {
            this.setCrystalImage();      //クリスタル
        }
        else if ((int)AssetData.CATEGORY.MANA == type)
        {
            this.setManaImage();         //マナ
        }
        else if ((int)AssetData.CATEGORY.MANAWELL == type)
        {
            this.setManawellImage();     //マナウェル
        }
        else if ((int)AssetData.CATEGORY.MATERIAL_EVOLVE_STONE == type)
        {
            this.setStoneImage();
        }
        else if ((int)AssetData.CATEGORY.MONSTER_SEED == type)
        {
            this.setSeedImage();
        }
        else if ((int)AssetData.CATEGORY.MONSTER_BERRY == type)
        {
            this.setBerryImage();
        }
        else if ((int)AssetData.CATEGORY.ITEM == type)
        {
            if (m_value == (int)UserItemData.ITEM_ID.BORG_COIN)
            {
                this.setBorgSPImage();   //SP限定
            }
            else
            {
                this.setOtherImage();    //アイテム
            }
        }
        else if ((int)AssetData.CATEGORY.TREASURE_EVENT == type)
        {
            this.setEventImage();    //イベント用アイテム
        }
    }

    //SP限定画像
    void setBorgSPImage(){
        // Fixed texture key loaded from AssetManager.Tutorial; m_value is not used here.
        string spriteName = "itemAd_001";

        this.borgCoinSP.SetActive(true);

        this.borgCoinSPTexture.mainTexture = AssetManager.Tutorial.GetTexture(spriteName);
        UIUtil.LocalizeObject(this.borgCoinSP);
    }

    //イベントアイテム
    void setEventImage()
    {
        this.otherItemObj.SetActive(true);
        UIUtil.LocalizeObject(this.otherItemObj);

        this.otherItemRibbon.text = UIManager.LocalizeKey("TREASURE_EVENT_ITEM");
        // The ribbon text comes from a fixed localization key, while the texture comes from the
        // event item id in m_value.
        TreasureEventInfo.SetEventItemTexture(m_value, otherItemtexture);
    }

    //アイテム
    void setOtherImage()
    {
        this.otherItemObj.SetActive(true);
        UIUtil.LocalizeObject(this.otherItemObj);

        //アイテム名取得

        otherItemRibbon.text = AssetData.GetAssetName(((int)m_data["Type"]), m_value);

        // Both the name and the texture come from m_value, and the name also depends on the stored
        // Type.
        UserItemData.SetItemTexture(m_value, otherItemtexture);
    }

    //進化石板
    void setStoneImage(){
        evoPieceObj.SetActive(true);
        UIUtil.LocalizeObject(evoPieceObj);

        // An unknown stone id hides the stone part again and logs a warning, leaving no part
        // shown.
        MonsterEvolutionPieceTable.MonsterEvolutionPieceData stoneData = MasterDataAssets.GetMonsterStone(this.m_value);
        if(stoneData != null){
            evoPieceSprite.spriteName = this.m_MaterialStoneSpriteName + stoneData.Rank.ToString();
            MonsterManager.SetTribeTexture(stoneData.Tribe, evoPieceSpeciesTexture);
            evoPieceRibbon.text = stoneData.Name.ToString();
        }else{
            this.evoPieceObj.SetActive(false);
            Debug.LogWarning("報酬の進化石版のかけらが見つからなかった");
        }
    }

    //シード
    void setSeedImage(){
        seedObj.SetActive(true);
        // The soul label shared with berries is hidden for seeds.
        this.berrySoulLabel.gameObject.SetActive(false);
        UIUtil.LocalizeObject(seedObj);

        // An unknown seed id hides the seed part again and logs a warning.
        MonsterSoulPieceTable.MonsterSoulPieceData seedDate = MasterDataAssets.GetMonsterSeed(this.m_value);
        if(seedDate != null){
            seedPieceRibbon.text = seedDate.Name.ToString();
            MonsterManager.SetSeedImage(seedDate.Rank, seedDate.Attribute, seedDate.Tribe, this.seedSprite, this.seedElementSprite, this.m_seedTribeTexture);
        }else{
            this.seedObj.SetActive(false);
            Debug.LogWarning("報酬のSeedが見つからなかった");
        }
    }
	
    //ソウルベリー
	void setBerryImage(){
		// Berries reuse the seed part, swapping its sprite and adding the soul label.
		seedObj.SetActive(true);

        if (this.berrySoulLabel != null)
        {
            this.berrySoulLabel.gameObject.SetActive(true);
        }
		UIUtil.LocalizeObject(seedObj);

		MonsterSoulBerryTable.MonsterSoulBerryData berryData = MasterDataAssets.GetMonsterBerry( this.m_value );
        if (berryData != null)
        {
            this.seedSprite.spriteName = this.m_SoulBerrySpriteName + berryData.Rank.ToString("D2");
            seedPieceRibbon.text = berryData.Name.ToString();

            if (this.seedElementSprite != null)
            {
                this.seedElementSprite.gameObject.SetActive(true);
                //属性Spriteを変更
                MonsterManager.SetAttributeSprite(berryData.Attribute, seedElementSprite);
            }

            if (this.berrySoulLabel != null)
            {
                string text = string.Empty;
                // With getSoulLimit(0) at 100, a Soul of 99 or more shows MAX, while a Soul of 50
                // shows +50. The Min caps the shown number at 98.
                if (berryData.Soul >= masterDataManager.Instance.getSoulLimit(0) - 1)
                {
                    text = UIManager.LocalizeKey("SOULBERRY_MAX_ADD_TEXT", "MAX");
                    this.berrySoulLabel.text = text;
                }
                else
                {
                    text = UIManager.LocalizeKey("SOULBERRY_ADD_TEXT", "+{0:n0}");
                    this.berrySoulLabel.text = string.Format(text, Mathf.Min(berryData.Soul, masterDataManager.Instance.getSoulLimit(0) - 2));
                }
                this.berrySoulLabel.gameObject.SetActive(true);
            }
        }
        else
        {
            // An unknown berry id hides the shared seed part and logs a warning.
            this.seedObj.SetActive(false);
            Debug.LogWarning("報酬のBerryが見つからなかった");
        }
	}

    //マナウェル
    void setManawellImage(){
        // Fixed texture key, as in setBorgSPImage; m_value is not used here.
        string spriteName = "itemAd_002";

        manawellObj.SetActive(true);
        UIUtil.LocalizeObject(manawellObj);

        manawellSPTexture.mainTexture = AssetManager.Tutorial.GetTexture(spriteName);
    }

    //クリスタル
    void setCrystalImage(){
        // Only the part is shown; the amount is left to setNum.
        crystalObj.SetActive(true);
        UIUtil.LocalizeObject(crystalObj);
    }

    //マナ
    void setManaImage(){
        // Only the part is shown; the amount is left to setNum.
        manaObj.SetActive(true);
        UIUtil.LocalizeObject(manaObj);
    }

    void setNum(int num){
        if (num > 0) {
            numLabel.gameObject.SetActive(true);
            // The n0 format adds group separators and drops decimals; for example, 1234 gives
            // x1,234 under an English culture.
            numLabel.text = "x" + string.Format("{0:n0}", num);
        } else {
            numLabel.gameObject.SetActive(false);
        }
    }
}
