/*
 * Drives a MonsterAuraCombo preview from inspector fields and UI controls, and steps through
 * monster images loaded by numbered file name. The public aura fields hold the requested state and
 * the private m_ fields hold the state last pushed. Update compares the two every frame and calls
 * SetAura, which pushes the values to the combo, copies them into the m_ fields and refreshes the
 * toggle, sliders and labels. UI handlers check an int against its enum with Enum.IsDefined, write
 * the public field and call SetAura directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// MonsterAura

public class MonsterAuraTest : MonoBehaviour
{
    //public:

    public MonsterAuraCombo.AuraColor auraColor = MonsterAuraCombo.AuraColor.Blue;
    public MonsterAuraCombo.AuraSize auraSize = MonsterAuraCombo.AuraSize.Med;
    public MonsterAuraCombo.AuraLevel auraLevel = MonsterAuraCombo.AuraLevel.Strongest;
    public MonsterAuraCombo.AwakenLevel awakenLevel;

    // メンバ変数

    private MonsterAuraCombo.AuraColor m_auraColor = MonsterAuraCombo.AuraColor.Blue;
    private MonsterAuraCombo.AuraSize m_auraSize;
    private MonsterAuraCombo.AuraLevel m_auraLevel;
    private MonsterAuraCombo.AwakenLevel m_awakenLevel;

    [SerializeField]
    private MonsterAuraCombo monsterAuraCombo = null;

    [SerializeField]
    private UITexture monsterTexture = null;
    [SerializeField]
    private Toggle awakenToggle = null;
    [SerializeField]
    private Slider sizeSlider = null;
    [SerializeField]
    private Slider levelSlider = null;
    [SerializeField]
    private Text nameText = null;
    [SerializeField]
    private Text auraSizeText = null;
    [SerializeField]
    private Text auraLevelText = null;

    private string imagePrefix = "monster_";
    private string imageExtension = ".png";
    private string monsterFileName;
    private int currentId = 1;
    private string imagePath = "Assets/Resources/Images/QuestMonster/";


    void Start()
    {
        SetMonsterTexture(currentId);
        SetAura();
    }


    void UpdateUI()
    {
        // toggleの反映
        awakenToggle.isOn = m_awakenLevel == 0 ? false : true;

        // sliderの反映
        sizeSlider.value = (int)m_auraSize;
        // Size is shown one-based: enum value 0 appears as "1", while the level label shows the
        // raw value.
        auraSizeText.text = (sizeSlider.value + 1).ToString();

        levelSlider.value = (int)m_auraLevel;
        auraLevelText.text = levelSlider.value.ToString();
    }


    void Update()
    {
        // Comparing requested values with applied ones every frame lets inspector edits take
        // effect without any UI event.
        if (auraLevel != m_auraLevel || 
            awakenLevel != m_awakenLevel || 
            auraSize != m_auraSize || 
            auraColor != m_auraColor)
        {
            SetAura();
        }
    }

    private void SetAura()
    {
        monsterAuraCombo.SetAura(auraSize, auraLevel, awakenLevel, auraColor);
        // The applied copies are updated after the combo receives the values, so the next Update
        // sees no difference and does not push them again.
        m_auraColor = auraColor;
        m_auraSize = auraSize;
        m_auraLevel = auraLevel;
        m_awakenLevel = awakenLevel;
        UpdateUI();
    }

    public void NextMonster()
    {
        // currentId changes only when the image loads, so stepping past either end keeps the
        // current monster.
        if (SetMonsterTexture(currentId + 1))
        {
            currentId++;
        }
    }

    public void PrevMonster()
    {
        if (SetMonsterTexture(currentId - 1))
        {
            currentId--;
        }
    }

    private bool SetMonsterTexture(int newId)
    {
        // The id is padded to four digits: id 12 gives monster_0012.png, which is appended to
        // imagePath for loading.
        monsterFileName = imagePrefix + newId.ToString("0000") + imageExtension;

        Texture2D t = UnityEngine.Resources.LoadAssetAtPath(imagePath + monsterFileName, 
                                                   typeof(Texture2D)) as Texture2D;
        if (t != null)
        {
            monsterTexture.mainTexture = t;
            nameText.text = monsterFileName;
            return true;
        }

        return false;
    }

    public void OnColorButton(int colorId)
    {
        // An undefined color id is ignored, but SetAura still runs and pushes the current values
        // again.
        if (Enum.IsDefined(typeof(MonsterAuraCombo.AuraColor), colorId))
        {
            auraColor = (MonsterAuraCombo.AuraColor)colorId;
        }

        SetAura();
    }

    public void OnSizeSlider()
    {
        int newId = (int)sizeSlider.value;

        if (Enum.IsDefined(typeof(MonsterAuraCombo.AuraSize), newId))
        {
            auraSize = (MonsterAuraCombo.AuraSize)newId;
        }

        SetAura();
    }


    public void OnChangeSize(bool increment)
    {
        int newId = increment ? (int)auraSize + 1 : (int)auraSize - 1;

        // Stepping past the first or last defined size does nothing, not even a refresh;
        // OnChangeLevel behaves the same way for levels.
        if (Enum.IsDefined(typeof(MonsterAuraCombo.AuraSize), newId))
        {
            auraSize = (MonsterAuraCombo.AuraSize)newId;
            SetAura();
        }
    }


    public void OnLevelSlider()
    {
        int newId = (int)levelSlider.value;
        
        if (Enum.IsDefined(typeof(MonsterAuraCombo.AuraLevel), newId))
        {
            auraLevel = (MonsterAuraCombo.AuraLevel)newId;
        }

        SetAura();
    }


    public void OnChangeLevel(bool increment)
    {
        int newId = increment ? (int)auraLevel + 1 : (int)auraLevel - 1;

        if (Enum.IsDefined(typeof(MonsterAuraCombo.AuraLevel), newId))
        {
            auraLevel = (MonsterAuraCombo.AuraLevel)newId;
            SetAura();
        }
    }


    public void OnAwakenToggle()
    {
        // Checked maps to AwakenLevel value 1 and unchecked to 0.
        awakenLevel = (MonsterAuraCombo.AwakenLevel)(awakenToggle.isOn ? 1 : 0);
        SetAura();
    }


}
