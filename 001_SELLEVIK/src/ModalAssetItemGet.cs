/*
 * Shows one or two acquired assets in a modal, with either a one-box or a two-box layout.
 * Initialize accepts two input forms: a full form keyed by asset_1 with titles, message, count and
 * ribbon settings, or a short form with only a category id and value that builds one asset and
 * hides its name and count. SetupObject then fills each box by finding named child objects and
 * enabling the parts that match the asset's category. The sound plays only when one of the layouts
 * was shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModalAssetItemGet : UIWindow
{
    /// <summary>
    /// ribbon_color values are cast to these members; 0 means no ribbon.
    /// </summary>
    public enum RIBBON_COL
    {
        NONE = 0,	//!< ぬる
        RAINBOW,	//!< にじ
        GOLD,		//!< きん
        SILVER,		//!< しろ
        RED			//!< あか
    }

    [SerializeField]
    private UILabel m_title1;//何を獲得したか
    [SerializeField]
    private UILabel m_title2;//タイトル（「人件を獲得しました」等）
    [SerializeField]
    private UILabel m_message;

    [SerializeField]
    private GameObject m_oneBox;
    [SerializeField]
    private GameObject m_twoBox;
    [SerializeField]
    private GameObject[] m_oneBoxObjects;
    [SerializeField]
    private GameObject[] m_twoBoxObjects;

    /// <summary>
    /// Picks the layout. Only 1 or 2 show anything; any other value returns before the sound.
    /// </summary>
    private int itemCnt = 0;
    private AssetData asset1;
    private AssetData asset2;
    private int ribbonColor = 0;
    private string ribbonText;

    /// <summary>
    /// Set before SetupObject runs, so in the short form the box hides the name, the count and the
    /// X mark.
    /// </summary>
    private bool notShowCnt = false;
    private bool notShowName = false;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        //基底クラスの初期化
        base.Initialize(data, cb);

        AssetData.CATEGORY category;
        int assetValue;
        // In the full form itemCnt stays 0 unless given, so the caller must pass itemCnt for
        // anything to appear.
        if (data.ContainsKey("asset_1") == true)
        {
            if (data.ContainsKey("asset_1") == true)
            {
                asset1 = (AssetData)data["asset_1"];
            }

            if (data.ContainsKey("asset_2") == true)
            {
                asset2 = (AssetData)data["asset_2"];
            }

            if (data.ContainsKey("itemCnt") == true)
            {
                itemCnt = (int)data["itemCnt"];
            }

            if (data.ContainsKey("title_1") == true)
            {
                m_title1.text = (string)data["title_1"];
            }

            if (data.ContainsKey("title_2") == true)
            {
                m_title2.text = (string)data["title_2"];
            }

            if (data.ContainsKey("message") == true)
            {
                m_message.text = (string)data["message"];
            }

            if (data.ContainsKey("ribbon_color") == true)
            {
                ribbonColor = (int)data["ribbon_color"];
            }

            if (data.ContainsKey("ribbon_text") == true)
            {
                ribbonText = (string)data["ribbon_text"];
            }

            notShowCnt = false;
            notShowName = false;
        }
        else
        {
            // Missing keys fall back to category NONE and value 0. The asset gets count 1, and its
            // name becomes the message text.
            category = AssetData.CATEGORY.NONE;
            assetValue = 0;

            if (data.ContainsKey("asset_category_id") == true)
            {
                category = (AssetData.CATEGORY)((int)data["asset_category_id"]);
            }

            if (data.ContainsKey("asset_value") == true)
            {
                assetValue = (int)data["asset_value"];
            }

            asset1 = new AssetData(category, assetValue, 1);
            m_title1.text = string.Empty;
            m_title2.text = UIManager.LocalizeKey("RESULT_GET_TITLE");
            m_message.text = asset1.AssetName;

            itemCnt = 1;
            notShowCnt = true;
            notShowName = true;
        }

        if (itemCnt == 1)
        {
            m_oneBox.SetActive(true);
            // Index 0 of the box arrays holds the first asset and index 1 the second.
            this.SetupObject(m_oneBoxObjects[0], asset1);
        }
        else if (itemCnt == 2)
        {
            m_twoBox.SetActive(true);
            this.SetupObject(m_twoBoxObjects[0], asset1);
            this.SetupObject(m_twoBoxObjects[1], asset2);
        }
        else
        {
            return;
        }

        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_LIGHT_MOVE);
    }

    private void SetupObject(GameObject obj, AssetData assetData)
    {
        // These child names are required in each box. A missing one makes Find return null and the
        // access throw, whereas the crystal, mana, border and free-pass parts below are
        // null-checked.
        if (notShowName == false)
        {
            obj.transform.Find("Reward_name").gameObject.SetActive(true);
            obj.transform.Find("Reward_name").GetComponent<UILabel>().text = assetData.AssetName;
        }

        if (notShowCnt == false)
        {
            // The "n0" format adds group separators and no decimals; for example, 12345 becomes
            // 12,345 under an English culture.
            obj.transform.Find("Reward_number").GetComponent<UILabel>().text = assetData.AssetNum.ToString("n0");
            obj.transform.Find("Reward_number").gameObject.SetActive(true);
            obj.transform.Find("Reward_X").gameObject.SetActive(true);
        }

        // Categories not listed here leave only the name and count visible.
        switch (assetData.AssetCategoryId)
        {
            case AssetData.CATEGORY.STAR_PIECE:
                UnityEngine.Transform crystal = obj.transform.Find("Reward_crystal");
                if (null != crystal)
                {
                    crystal.gameObject.SetActive(true);
                }
                break;
            case AssetData.CATEGORY.GAME_MONEY:
                UnityEngine.Transform mana = obj.transform.Find("Reward_mana");
                if (null != mana)
                {
                    mana.gameObject.SetActive(true);
                }
                break;
            // Object categories share the Reward_obj texture. Each category's own loader chooses
            // the texture from AssetValue.
            case AssetData.CATEGORY.TREASURE_EVENT:
                obj.transform.Find("Reward_obj").gameObject.SetActive(true);
                TreasureEventInfo.SetEventItemTexture(assetData.AssetValue, obj.transform.Find("Reward_obj").GetComponent<UITexture>());
                break;
            case AssetData.CATEGORY.MONSTER:
                UnityEngine.Transform obj1 = obj.transform.Find("Reward_border");
                if (null != obj1)
                {
                    obj1.gameObject.SetActive(true);
                }

                obj.transform.Find("Reward_obj").gameObject.SetActive(true);
                MonsterManager.SetMonsterIconTexture(assetData.AssetValue, obj.transform.Find("Reward_obj").GetComponent<UITexture>());
                break;
            case AssetData.CATEGORY.MATERIAL:
                obj.transform.Find("Reward_obj").gameObject.SetActive(true);
                MonsterManager.SetEvolutionMaterialIconTexture(assetData.AssetValue, obj.transform.Find("Reward_obj").GetComponent<UITexture>());
                break;
            case AssetData.CATEGORY.ITEM:
                obj.transform.Find("Reward_obj").gameObject.SetActive(true);
                UserItemData.SetItemTexture(assetData.AssetValue, obj.transform.Find("Reward_obj").GetComponent<UITexture>());
                break;
            case AssetData.CATEGORY.ARENA_FREE_PASS:
                UnityEngine.Transform free = obj.transform.Find("Reward_shop2");
                if (null != free)
                {
                    free.gameObject.SetActive(true);
                }

                // The ribbon appears only for free-pass assets with a nonzero ribbon_color. The
                // label on the same object gets ribbon_text when one was given.
                UISprite ribbon = obj.transform.Find("card_ribbon").GetComponent<UISprite>();
                if (null != ribbon && ribbonColor != 0)
                {
                    ribbon.gameObject.SetActive(true);
                    ribbon.spriteName = getRibbonSprite(ribbonColor);
                    UILabel label = ribbon.transform.GetComponent<UILabel>();
                    if (null != label && ribbonText != null)
                    {
                        label.text = ribbonText;
                    }
                }
                break;
        }
    }


    /// <summary>
    /// Empty override, so the base OnBack is not called.
    /// </summary>
    public override void OnBack()
    {
    }

    /// <summary>
    /// Converts a ribbon color to a sprite name; NONE and values outside the enum give an empty
    /// name.
    /// </summary>
    private string getRibbonSprite(int _col)
    {
        string sprName = string.Empty;

        switch ((RIBBON_COL)_col)
        {
            case RIBBON_COL.RAINBOW:
                sprName = "rainbow_ribbon";
                break;
            case RIBBON_COL.GOLD:
                sprName = "gold_ribbon";
                break;
            case RIBBON_COL.SILVER:
                sprName = "silver_ribbon";
                break;
            case RIBBON_COL.RED:
                sprName = "Event_Title_001";
                break;
            default:
                sprName = "";
                break;
        }

        return sprName;
    }
}
