/*
 * Shows one gacha result card for either a monster or a weapon, taking the entry from the widget
 * data under "GachaMonster" and filling one of two parallel UI slots chosen by its asset category.
 * OnUpdateData and RevealGacha both go through SetUpData, which shows only the matching wrap and
 * fills that slot's name, skill, icons, rarity, campaign ribbon and set marker. For the summon
 * sequence, ShowEmpty hides every wrap first. RevealGacha then fills the card, scales it from 1.3x
 * back to 1 and, when the tween ends, calls any "ModalHide" callback found in the data. OnInfo and
 * OnGachaSetList open modals about the shown entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ガチャのモンスター/武器表示ウィジェット.
/// </summary>
public class WidgetGachaList : DRVColumn
{
    // UI用のカテゴリタイプ.
    // SetActiveする時などに使用
    private enum UICategoryIndex
    {
        /// <summary>
        /// These values double as indexes into the per-category serialized lists (wraps, icons,
        /// texts, campaign and set markers), so each of those lists must hold the monster slot at
        /// index 0 and the weapon slot at index 1.
        /// </summary>
        MONSTER = 0,        // モンスター(レア)
        WEAPON = 1,         // 武器
    };

    [SerializeField] private List<GameObject> m_wrapList;               // ラップ
    [SerializeField] private List<UITexture> m_assetIconList;           // アイコンテクスチャ
    [SerializeField] private List<GameObject> m_rarityIconList;         // レアリティ画像
    [SerializeField] private List<UISprite> m_skillIconList;            // スキルアイコンのSprite
    [SerializeField] private List<UILabel> m_skillIconTextList;         // スキルアイコンのテキスト
    [SerializeField] private List<UILabel> m_nameTextList;              // 名前テキスト
    [SerializeField] private List<UILabel> m_skillTextList;             // スキル名テキスト
    [SerializeField] private List<UILabel> m_skillDescTextList;         // スキル説明文テキスト
    /// <summary>
    /// SetUpData writes this label only for monster entries and leaves it untouched for weapons.
    /// </summary>
    [SerializeField] private UILabel m_monsterNumber;                   // No：テキスト
    /// <summary>
    /// Both star lists are indexed by star position rather than by category; SetUpData turns on the
    /// first GetRarity() stars of whichever list matches the entry's category.
    /// </summary>
    [SerializeField] private List<GameObject> m_monsterRarityStars;     // レアリティの星
    [SerializeField] private List<GameObject> m_weaponRarityStars;      // 武器のレアリティの星
    [SerializeField] private List<GameObject> m_campaignIconList;       // キャンペーン中のを示すアイコン
    [SerializeField] private List<GameObject> m_setMonsterList;         // セット情報があることを示すアイコン

    /// <summary>
    /// Null until SetUpData finds a "GachaMonster" entry; while it is null, CategoryIndex falls
    /// back to MONSTER and OnInfo opens nothing.
    /// </summary>
    private GachaMonster m_gachaMonster; // 現在表示しているデータ.

    /// <summary>
    /// 合成パターン設定アイコンの印が付いているかどうか.
    /// </summary>
    private bool isSetbase;

    private bool isEmpty;

    /// <summary>
    /// 召喚演出用フラグ.
    /// </summary>
    public bool isShowGachaBall
    {
        get; private set;
    }
    /// <summary>
    /// Cleared by ShowEmpty and set only once the reveal scale tween has finished in OnRevealEnd.
    /// </summary>
    private bool isEndBall;

    /// <summary>
    /// 現在表示しているデータから、使用するカテゴリを求める.
    /// </summary>
    private UICategoryIndex CategoryIndex
    {
        get
        {
            // No entry yet, or any category other than MONSTER or WEAPON, falls through to
            // MONSTER, so the monster slot is the default target for list indexing.
            if (m_gachaMonster != null)
            {
                switch (m_gachaMonster.assetCategory)
                {
                    case AssetData.CATEGORY.MONSTER: return UICategoryIndex.MONSTER;
                    case AssetData.CATEGORY.WEAPON: return UICategoryIndex.WEAPON;
                }
            }
            return UICategoryIndex.MONSTER;
        }
    }

    /// <summary>
    /// 詳細情報モーダルを表示する.
    /// </summary>
    public void OnInfo()
    {
        Dictionary<string, object> modalData = new Dictionary<string, object>();
        // Which modal opens follows the category; an entry of any other category, or no entry at
        // all, opens nothing.
        if (m_gachaMonster != null && m_gachaMonster.assetCategory == AssetData.CATEGORY.MONSTER)
        {
            modalData.Add("MonsterId", m_gachaMonster.monsterId);
            modalData.Add("GachaTop", true);
            UIManager.ShowModal("ModalMonsterInformation", modalData, null, false);
        }
        else if (m_gachaMonster != null && m_gachaMonster.assetCategory == AssetData.CATEGORY.WEAPON)
        {
            // Weapon entries keep their id in the monsterId field; only the key it is passed under
            // changes, here "WeaponId".
            modalData.Add("WeaponId", m_gachaMonster.monsterId);
            modalData.Add("GachaTop", true);
            UIManager.ShowModal("ModalWeaponInformation", modalData, null, false);
        }
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    /// <param name="data">引数</param>
    /// <param name="cb">コールバック処理</param>
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // Set true on each Initialize and never changed elsewhere in this class, since the setter
        // is private.
        isShowGachaBall = true;
    }

    /// <summary>
    /// 表示を更新する.
    /// </summary>
    protected override void OnUpdateData(Dictionary<string, object> data = null, System.Action<Dictionary<string, object>> cb = null)
    {
        base.OnUpdateData(data, cb);
        // Runs after the base update, so the card is redrawn from m_data as it stands at that
        // point without needing RevealGacha.
        SetUpData();
    }

    /// <summary>
    /// 情報を更新する.
    /// </summary>
    private void SetUpData()
    {
        // Both values are reread on every call; a missing "isSetBase" key counts as false.
        m_gachaMonster = UIUtil.GetData<GachaMonster>(m_data, "GachaMonster");
        isSetbase = UIUtil.GetData<bool>(m_data, "isSetBase", false);

        // Without an entry, everything already shown stays as it was, including which wrap is
        // active.
        if (m_gachaMonster == null)
        {
            return;
        }

        // 表示カテゴリの初期化.
        for (int i = 0; i < m_wrapList.Count; ++i)
        {
            // Only the wrap whose index equals the category is shown; for example, a weapon entry
            // (index 1) hides wrap 0 and shows wrap 1.
            UIUtil.SetActive(m_wrapList[i], (i == (int) this.CategoryIndex));
        }

        // キャンペーンアイコンの設定.
        if (m_campaignIconList.Count > (int) this.CategoryIndex &&
            m_campaignIconList[(int) this.CategoryIndex] != null)
        {
            UIUtil.SetActive(m_campaignIconList[(int) this.CategoryIndex], m_gachaMonster.ribbonFlg);
            // The label is overwritten only when the ribbon is on and the event data holds the
            // "gachaIndex" from m_data; otherwise it keeps its earlier text. The value must be a
            // boxed int, because it is unboxed with (int).
            if (m_gachaMonster.ribbonFlg && m_data.ContainsKey("gachaIndex")
                && masterDataManager.Instance.gachaData.gachaEventData.ContainsKey((int)m_data["gachaIndex"]))
            {
                UILabel giftCampaignLabel = m_campaignIconList[(int)this.CategoryIndex].transform.FindChild("Label").GetComponent<UILabel>();
                giftCampaignLabel.text = masterDataManager.Instance.gachaData.gachaEventData[(int)m_data["gachaIndex"]].gachaRibbon;
            }
        }

        // 共通.
        if (m_gachaMonster.assetCategory == AssetData.CATEGORY.MONSTER) // モンスター.
        {
            // Monster path: master data is looked up by monsterId, then the action skill by that
            // monster's ActionSkillId, and every element of the monster slot is filled from the
            // two.
            monsterMasterData monsterMaster = masterDataManager.Instance.getMonsterMasterData(m_gachaMonster.monsterId);
            actionSkillMasterData monsterActionSkillMaster = masterDataManager.Instance.getActionSkillMasterData(monsterMaster.ActionSkillId);
            MonsterManager.SetRarityIcon(m_rarityIconList[(int)this.CategoryIndex], monsterMaster.BaseRare);
            UIUtil.SetText(m_nameTextList[(int)this.CategoryIndex], monsterMaster.MonsterName);
            UIUtil.SetText(m_skillTextList[(int)this.CategoryIndex], monsterActionSkillMaster.SkillName);
            UIUtil.SetText(m_skillDescTextList[(int)this.CategoryIndex], monsterActionSkillMaster.SkillDescription);
            m_monsterNumber.text = "No." + monsterMaster.MonsterCollectionId.ToString();
            MonsterManager.SetMonsterIconTexture(monsterMaster.MonsterId, m_assetIconList[(int)this.CategoryIndex]);
            MonsterManager.SetSkillIconTexture(monsterMaster.ActionSkillId, m_skillIconList[(int)this.CategoryIndex], m_skillIconTextList[(int)this.CategoryIndex]);
        }
        else if (m_gachaMonster.assetCategory == AssetData.CATEGORY.WEAPON)
        {
            // Weapons clear the skill-name label; only the skill description and icon are shown
            // for them.
            UIUtil.SetText(m_skillTextList[(int)this.CategoryIndex], string.Empty);
            WeaponMasterCache masterCache = Singleton<WeaponManager>.Instance.GetWeaponMaster(m_gachaMonster.monsterId);
            if (masterCache != null)
            {
                // Name and skill come from the weapon's last growth stage. If either the master or
                // that stage is missing, the name, description and skill icon keep their earlier
                // values.
                WeaponGrowthMasterCache weaponLast = Singleton<WeaponManager>.Instance.GetWeaponGrowthMasterLast(masterCache.WpnId);
                if (weaponLast != null)
                {
                    UIUtil.SetText(m_nameTextList[(int)this.CategoryIndex], weaponLast.WpnName);
                    WeaponActionSkillMasterCache actionSkill = weaponLast.SkillMaster;
                    UIUtil.SetText(m_skillDescTextList[(int)this.CategoryIndex], actionSkill.Description);
                    WeaponManager.SetSkillIconTexture(actionSkill, m_skillIconList[(int)this.CategoryIndex], m_skillIconTextList[(int)this.CategoryIndex]);
                }
            }
            // Rarity and asset icon are set even when the master lookup failed, since they rely
            // only on the gacha entry.
            WeaponManager.SetRarityIcon(m_rarityIconList[(int)this.CategoryIndex], m_gachaMonster.GetRarity());
            AssetManager.SetWeaponIconTexture(m_gachaMonster.monsterId, m_assetIconList[(int)this.CategoryIndex]);
        }

        // 合成モード.
        if (m_gachaMonster.setAssetList != null && m_gachaMonster.setAssetList.Count > 0 && !this.isSetbase)
        {
            UIUtil.SetActive(m_setMonsterList[(int)CategoryIndex], true);
        }
        else
        {
            UIUtil.SetActive(m_setMonsterList[(int)CategoryIndex], false);
        }

        // レアリティ.
        List<GameObject> selectedRarityStars = null;
        // Categories other than MONSTER and WEAPON leave selectedRarityStars null, so no star
        // changes.
        switch (m_gachaMonster.assetCategory)
        {
            case AssetData.CATEGORY.MONSTER: selectedRarityStars = m_monsterRarityStars; break;
            case AssetData.CATEGORY.WEAPON: selectedRarityStars = m_weaponRarityStars; break;
        }
        if (selectedRarityStars != null)
        {
            for (int i = 0; i < selectedRarityStars.Count; ++i)
            {
                // Star i is shown when i is below the rarity; rarity 3 with five stars shows stars
                // 0 to 2 and hides 3 and 4.
                selectedRarityStars[i].SetActive(i < m_gachaMonster.GetRarity());
            }
        }
    }

    /// <summary>
    /// 空の枠を表示する(召喚演出でまだ開いていない).
    /// </summary>
    public void ShowEmpty()
    {
        // Marks the card as unopened and hides both category wraps, so only the empty frame
        // remains until RevealGacha.
        isEmpty = true;
        isEndBall = false;
        for (int i = 0; i < m_wrapList.Count; ++i)
        {
            UIUtil.SetActive(m_wrapList[i], false);
        }
    }

    /// <summary>
    /// 召喚結果を開く. 表示し終えたら結果ウィンドウを閉じて次の召喚へ渡す("ModalHide").
    /// </summary>
    public void RevealGacha()
    {
        isEmpty = false;
        // The card is filled before the tween starts, so its content is already visible while it
        // scales.
        SetUpData();
        // Starts at 1.3x and eases back to 1 over 0.3 seconds with an overshooting curve;
        // OnRevealEnd runs when the tween completes.
        transform.localScale = Vector3.one * 1.3f;
        Action onEnd = OnRevealEnd;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", onEnd));
    }

    private void OnRevealEnd()
    {
        isEndBall = true;
        // The callback is optional; without a "ModalHide" entry the reveal simply ends.
        Action modalHide = UIUtil.GetData<Action>(m_data, "ModalHide", null);
        if (modalHide != null)
        {
            modalHide();
        }
    }

    /// <summary>
    /// セット一覧を閲覧する.
    /// </summary>
    public void OnGachaSetList()
    {
        // During the tutorial a press does nothing, with no sound and no modal.
        if (masterDataManager.Instance.tutorialData.IsTutorial)
        {
            return;
        }
        Dictionary<string, object> modalData = new Dictionary<string, object>();
        modalData.Add("gachaMonster", this.m_gachaMonster);
        // The raw "gachaIndex" value from m_data is passed on with the shown entry.
        modalData.Add("gachaIndex", m_data["gachaIndex"]);

        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);

        UIManager.ShowModal("PopupGachaSetList", modalData, null, false);
    }
}
