/*
 * Shows one monster icon inside an NGUI window: portrait, border and awakened-border sprites, main
 * and sub attribute sprites, optional soul and level counters, a selection marker and a weapon
 * frame. Initialize hides the optional counters and the weapon frame, caches the level text label,
 * shifts child widget depths by the parent widget's depth and clears the stored monster ID.
 * SetMonster, SetupDefaultIcon or SetupMultiplayerMonster then fill the visuals through
 * MonsterManager and set or clear that ID. OnClicked reports the ID together with the index from
 * SetIndex, but only after SetUpClickedEventTriggir has added the trigger, the collider and the
 * callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MonsterIconLight : UIWindow
{
    /// <summary>
    /// Payload handed to the click callback: the monster ID and slot index held at click time, both
    /// -1 if they were never set.
    /// </summary>
    public struct ReturnDataStruct
    {
        public int MonsterID;
        public int Index;
    }

    [SerializeField]
    private UITexture m_MonsterTexture;
    [SerializeField]
    private UISprite m_MonsterBorder;
    [SerializeField]
    private UISprite m_MonsterKakusei;
    [SerializeField]
    private UISprite SP_Attribute;       //主属性
    [SerializeField]
    private UISprite SP_SubAttribute;    //副属性

    [SerializeField]
    private GameObject GO_EventRibon;


    [SerializeField]
    private UnityEngine.GameObject m_SoulContainer;
    [SerializeField]
    private UnityEngine.GameObject m_LvContatiner;

    public UITexture MonsterTexture { get { return m_MonsterTexture; } }
    public UISprite MonsterBorder { get { return m_MonsterBorder; } }
    public UISprite MonsterKakusei { get { return m_MonsterKakusei; } }
    public GameObject SoulContainer { get { return m_SoulContainer; } }
    public GameObject LvContainer { get { return m_LvContatiner; } }

    [SerializeField]
    UILabel m_SoulNumLabel;
    [SerializeField]
    UILabel m_LvNumLabel;
    /// <summary>
    /// Not serialized: Initialize looks it up as the LV_TEXT child of the level container, so it
    /// stays null without Initialize or without a container, and ChangeLvTextColor then skips it.
    /// </summary>
    UILabel m_LvTextLabel;

    public UILabel SoulNumLabel { get { return m_SoulNumLabel; } }
    public UILabel LvNumLabel { get { return m_LvNumLabel; } }

    [SerializeField]
    private GameObject m_SelectIcon;

    [SerializeField]
    private UnityEngine.Animation m_SetIconAnimation;
    public UnityEngine.Animation SetIconAnimation { get { return m_SetIconAnimation; } }

    [SerializeField]
    private UISprite m_weaponFrame;
    [SerializeField]
    private UITexture m_weaponTexture;

    public UISprite WeaponFrame { get { return m_weaponFrame; } }
    public UITexture WeaponTexture { get { return m_weaponTexture; } }

    public UISprite attributeSprite { get { return SP_Attribute; } }
    public UISprite subAttributeSprite { get { return SP_SubAttribute; } }

    /// <summary>
    /// -1 means no monster is shown. SetMonster overwrites it only for IDs above zero, and
    /// SetupDefaultIcon and Initialize reset it.
    /// </summary>
    private int m_monsterID = -1;
    public int MonsterID { get { return m_monsterID; } }

    private int m_index = -1;
    public int Index { get { return m_index; } }

    private UIEventTrigger m_EventTrigger;
    private BoxCollider m_BoxCollider;
    private UIWidget m_UIWidget;

    Action<ReturnDataStruct> m_ClickedCallBack;

    /// <summary>
    /// OnClicked returns early while this is true. It is raised around the callback and can also be
    /// set from outside to suppress clicks.
    /// </summary>
    private bool m_IsClicking;
    public bool IsClicking { get { return m_IsClicking; } set { this.m_IsClicking = value; } }

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        if (m_SoulContainer != null)
        {
            m_SoulContainer.SetActive(false);
        }

        if (m_LvContatiner != null)
        {
            m_LvContatiner.SetActive(false);
            // The level container must have a child named LV_TEXT that carries a UILabel, or this
            // lookup throws.
            m_LvTextLabel = m_LvContatiner.transform.FindChild("LV_TEXT").GetComponent<UILabel>();
        }

        if (m_weaponFrame != null)
        {
            m_weaponFrame.gameObject.SetActive(false);
        }
        OffsetDepth();

        m_monsterID = -1;
    }

    /// <summary>
    /// Adds the parent widget's depth to every widget under this object, including inactive ones
    /// and this object's own widget. For example, parent depth 10 turns child depth 2 into 12. The
    /// depth is added rather than assigned, so each further call shifts it again (12 becomes 22).
    /// Nothing changes without a parent or a parent UIWidget.
    /// </summary>
    public void OffsetDepth()
    {
        if (this.transform.parent != null)
        {
            UIWidget[] widgets = this.gameObject.GetComponentsInChildren<UIWidget>(true);
            UIWidget parentWidget = this.transform.parent.GetComponent<UIWidget>();
            if (parentWidget != null && widgets != null && widgets.Length > 0)
            {
                foreach (UIWidget w in widgets)
                {
                    w.depth += parentWidget.depth;
                }
            }

        }
    }

    /// <summary>
    /// デフォルトのモンスターアイコンを表示する
    /// </summary>
    public void SetupDefaultIcon(bool _SetSelectActive = false, bool _isActive = false)
    {
        // Index 0 stands for the empty portrait and the non-awakened border. The select marker and
        // the soul and level containers are touched only when _SetSelectActive is true, and then
        // all three follow _isActive.
        SP_Attribute.gameObject.SetActive(false);
        SP_SubAttribute.gameObject.SetActive(false);
        MonsterManager.SetMonsterIconTexture(0, m_MonsterTexture);
        MonsterManager.SetMonsterBorderTexture(0, m_MonsterBorder, m_MonsterKakusei, false);
        this.m_monsterID = -1;
        if (_SetSelectActive)
        {
            if (m_SelectIcon != null)
            {
                m_SelectIcon.SetActive(_isActive);
            }

            if (m_SoulContainer != null)
            {
                m_SoulContainer.SetActive(_isActive);
            }

            if (m_LvContatiner != null)
            {
                m_LvContatiner.SetActive(_isActive);
            }
        }
    }

    public void SetMonster(int _monsterID, bool _setAttribute = false, bool _isKakusei = false, bool isExUnlock = false)
    {
        // An ID of zero or less, or a missing texture, leaves the icon and the stored ID
        // unchanged. If the master data is missing, only the portrait changes.
        if (_monsterID > 0 && m_MonsterTexture != null)
        {
            m_monsterID = _monsterID;

            MonsterManager.SetMonsterIconTexture(_monsterID, m_MonsterTexture);

            monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(_monsterID);
            if (md != null)
            {
                // Attribute sprites are shown only on request and are never hidden here, so a
                // state left by an earlier call stays.
                if (_setAttribute && SP_Attribute != null && SP_SubAttribute != null)
                {
                    MonsterManager.SetAttributeSprite(md.Attribute, SP_Attribute, md.AttributeSub, SP_SubAttribute);
                    SP_Attribute.gameObject.SetActive(true);
                    SP_SubAttribute.gameObject.SetActive(true);
                }

                // The attribute-coloured border is used only when _isKakusei is set; otherwise
                // index 0 gives the plain border. isExUnlock is passed on in both cases.
                if (_isKakusei && m_MonsterBorder != null && m_MonsterKakusei != null)
                {
                    MonsterManager.SetMonsterBorderTexture(md.Attribute, m_MonsterBorder, m_MonsterKakusei, isExUnlock);
                }
                else
                {
                    MonsterManager.SetMonsterBorderTexture(0, m_MonsterBorder, m_MonsterKakusei, isExUnlock);
                }


            }
        }
    }

    /// <summary>
    /// The index is only stored, for the click payload.
    /// </summary>
    public void SetIndex(int index)
    {
        m_index = index;
    }


    /// <summary>
    /// The two flags let a caller recolour the "LV" caption and the number separately.
    /// </summary>
    public void ChangeLvTextColor(UnityEngine.Color _color, bool _IsLvTextChange = true, bool _IsLvNumChange = true)
    {
        if (m_LvTextLabel != null && _IsLvTextChange)
        {
            m_LvTextLabel.color = _color;
        }

        if (m_LvNumLabel != null && _IsLvNumChange)
        {
            m_LvNumLabel.color = _color;
        }
    }

    public void SetMonsterSoul(int _soulNum, bool _active = true)
    {
        // Text changes only for a positive count while shown, so _active true with 0 shows the
        // container with its old text. Hiding also keeps the old text. Both the container and the
        // label are required.
        if (m_SoulContainer != null && m_SoulNumLabel != null)
        {
            if (_active == true && _soulNum > 0)
            {
                m_SoulNumLabel.text = _soulNum.ToString();
            }
            m_SoulContainer.SetActive(_active);
        }
    }



    public void SetMonsterLv(int _lvNum, bool _active = true)
    {
        // Same rule as SetMonsterSoul: only a positive level replaces the text.
        if (m_LvContatiner != null && m_LvNumLabel != null)
        {
            if (_active == true && _lvNum > 0)
            {
                m_LvNumLabel.text = _lvNum.ToString();
            }
            m_LvContatiner.SetActive(_active);
        }
    }

    public void SetupMultiplayerMonster(userMonsterData data, bool _showDetail = false)
    {
        Debug.LogWarning(">>>>>>>SetupMultiplayerMonster");

        //モンスタの属性を取得する為に、マスターデータを読み込む必要がある
        var monsterData = masterDataManager.Instance.getMonsterMasterData(data.MonsterId);

        // Without master data, only the counters are hidden; portrait, border and attributes keep
        // their previous state.
        if (monsterData == null)
        {
            SetMonsterSoul(0, false);
            SetMonsterLv(0, false);
            return;
        }

        //第一スキル解放されていたら、金色の進化枠表示、そうでなければ黒色に設定
        bool unlock = MonsterManager.IsAbilityUnlocked(data, monsterData.SecretAbilityId1);
        if (unlock == true)
        {
            MonsterManager.SetMonsterBorderTexture(monsterData.Attribute, m_MonsterBorder, m_MonsterKakusei, data.ExUnlock);

        }
        else
        {
            MonsterManager.SetMonsterBorderTexture(0, m_MonsterBorder, m_MonsterKakusei, data.ExUnlock);
        }

        // For a positive ID the border and portrait are reactivated and the ID is stored.
        // Otherwise only the attribute sprites are hidden, and m_monsterID keeps its earlier
        // value.
        if (data.MonsterId > 0)
        {
            m_MonsterBorder.gameObject.SetActive(true);
            m_MonsterTexture.gameObject.SetActive(true);

            m_monsterID = data.MonsterId;
            SP_Attribute.gameObject.SetActive(true);
            SP_SubAttribute.gameObject.SetActive(true);

            MonsterManager.SetAttributeSprite(monsterData.Attribute, SP_Attribute, monsterData.AttributeSub, SP_SubAttribute);
        }
        else
        {
            SP_Attribute.gameObject.SetActive(false);
            SP_SubAttribute.gameObject.SetActive(false);
        }

        if (m_MonsterTexture == null)
        {
            m_MonsterTexture = new UITexture();
        }

        // Unlike SetMonster, the portrait is set for any ID here, including zero or less.
        MonsterManager.SetMonsterIconTexture(data.MonsterId, m_MonsterTexture);

        // With _showDetail false both counters are hidden; with it true they show the user data's
        // souls and level.
        if (_showDetail)
        {
            SetMonsterSoul(data.Souls, true);
            SetMonsterLv(data.Level, true);
        }
        else
        {
            SetMonsterSoul(0, false);
            SetMonsterLv(0, false);
        }
    }

    public void SetActiveWeaponEquip(int _weaponId = 0)
    {
        // The default ID of 0 hides the frame; a positive ID loads the weapon icon and shows the
        // frame. Nothing happens without a frame.
        if (m_weaponFrame != null)
        {
            if (m_weaponTexture != null && _weaponId > 0)
            {
                AssetManager.SetWeaponIconTexture(_weaponId, m_weaponTexture);
                m_weaponFrame.gameObject.SetActive(true);
            }
            else
            {
                m_weaponFrame.gameObject.SetActive(false);
            }
        }
    }

    private void SetUpEventTrigger()
    {
        // Reuses an existing trigger or collider, or adds one.
        m_UIWidget = this.gameObject.GetComponent<UIWidget>();
        m_EventTrigger = this.gameObject.GetComponent<UIEventTrigger>();
        if (m_EventTrigger == null)
        {
            m_EventTrigger = this.gameObject.AddComponent<UIEventTrigger>();
        }

        m_BoxCollider = this.gameObject.GetComponent<BoxCollider>();
        if (m_BoxCollider == null)
        {
            m_BoxCollider = this.gameObject.AddComponent<BoxCollider>();
        }

        // The collider is sized to the widget's local size with depth 1 so that NGUI's raycast
        // hits the whole icon. Without a UIWidget on this object the collider keeps its default
        // size.
        if (m_BoxCollider != null && m_UIWidget != null)
        {
            Vector3 size = new Vector3(m_UIWidget.localSize.x, m_UIWidget.localSize.y , 1.0f);
            m_BoxCollider.size = size;
        }

    
    }

    public void SetUpClickedEventTriggir(Action<ReturnDataStruct> _ClickedCallBack)
    {
        // Each call appends one more OnClicked delegate to the trigger's onClick list. A null
        // callback keeps whatever callback was stored before.
        SetUpEventTrigger();
        if (m_EventTrigger != null)
        {
            if (_ClickedCallBack != null)
            {
                m_ClickedCallBack = _ClickedCallBack;
            }

            m_EventTrigger.onClick.Add(new EventDelegate(OnClicked));
        }

    }

    private void OnClicked()
    {
        Debug.Log("onClicked!!");
        // The flag is raised before the callback and lowered after it, so a click that reaches
        // here while the callback runs is dropped.
        if (this.m_IsClicking == true)
        {
            return;
        }

        this.m_IsClicking = true;

        if (m_ClickedCallBack != null)
        {
            ReturnDataStruct data = new ReturnDataStruct();
            data.MonsterID = this.m_monsterID;
            data.Index = this.m_index;
            m_ClickedCallBack(data);
        }

        this.m_IsClicking = false;
    }

    public void SetSelectIcon(bool _flag)
    {
        if (m_SelectIcon != null)
        {
            m_SelectIcon.SetActive(_flag);
        }
    }

    public void SetGray()
    {
        // Two fixed tints: one goes on the portrait and the attribute sprites, the other on both
        // border sprites. Each target is null-checked. Nothing in this class sets these colours
        // back.
        Color materialColor = new Color(0.0f, 0.35f, 1.0f, 1f);
        Color monsterType = new Color(0.35f, 1.0f, 1.0f, 1f);
        if (MonsterTexture != null)
        {
            MonsterTexture.color = materialColor;
        }
        if (MonsterBorder != null)
        {
            MonsterBorder.color = monsterType;
        }
        if (MonsterKakusei != null)
        {
            MonsterKakusei.color = monsterType;
        }
        if (SP_Attribute != null)
        {
            SP_Attribute.color = materialColor;
        }
        if (SP_SubAttribute != null)
        {
            SP_SubAttribute.color = materialColor;
        }
    }
}
