/*
 * Shows a monster's level, HP and attack before and after a level-up and animates the change.
 * Initialize needs both the current and the old monster record: it computes the soul and ability
 * bonus once into m_soulHP and m_soulAtk, sets the bars for the old base value and the monster's
 * cap, then draws the starting state. StartAnimation runs a coroutine that steps the level from
 * old to new, calling UpdateStatus, which recomputes base stats at that level and redraws labels
 * and the plus and soul bars. Every bar is a ratio against MonsterManager's all-monster maximums.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WidgetLevelStatus : UICommonWidget
{
  [SerializeField] private UILabel HP_TITLE_LABEL = null;
  [SerializeField] private UILabel HP_LABEL = null;
  [SerializeField] private UIProgressBar m_monsterNowHPBar = null;
  [SerializeField] private UIProgressBar m_monsterPlusHPBar = null;
  [SerializeField] private UIProgressBar m_monsterSoulHPBar = null;
  [SerializeField] private UIProgressBar m_monsterMaxHPBar = null;
  
  [SerializeField] private UILabel ATK_TITLE_LABEL = null;
  [SerializeField] private UILabel ATK_LABEL = null;
  [SerializeField] private UILabel m_plusHpEnhanceLabel = null;
  [SerializeField] private UILabel HP_ENHANCE_LABEL = null;
  [SerializeField] private UILabel m_plusAtkEnhanceLabel = null;
  [SerializeField] private UILabel ATK_ENHANCE_LABEL = null;
  [SerializeField] private UIProgressBar m_monsterNowAtkBar = null;
  [SerializeField] private UIProgressBar m_monsterPlusAtkBar = null;
  [SerializeField] private UIProgressBar m_monsterSoulAtkBar = null;
  [SerializeField] private UIProgressBar m_monsterMaxAtkBar = null;

  [SerializeField] private UILabel LV_TITLE_LABEL = null;
  [SerializeField] private UILabel LV_LABEL = null;
  [SerializeField] private UILabel LV_MAX_LABEL = null;

  /// <summary>
  /// Both records must be present for Initialize to fill the widget, and the animation reads both
  /// to find the levels gained.
  /// </summary>
  private userMonsterData m_userMonster = null;
  private userMonsterData m_oldUserMonster = null;
  /// <summary>
  /// Master row for the current monster id; the abilities counted in the bonus come from it.
  /// </summary>
  private monsterMasterData m_monsterData = null;
  /// <summary>
  /// Bonus from souls and abilities at the old soul count, computed once; UpdateStatus adds it on
  /// top of the base stat for the soul bars.
  /// </summary>
  private int m_soulHP = 0;
  private int m_soulAtk = 0;

  private System.Action CallbackAction;
  
  public WidgetLevelStatus()
  {
    
  }

  public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
  {
    base.Initialize(data, cb);
    
    m_plusHpEnhanceLabel.text = string.Empty;
    m_plusAtkEnhanceLabel.text = string.Empty;

    m_userMonster = UIUtil.GetData<userMonsterData>(data, "UserMonster", null);
    m_oldUserMonster = UIUtil.GetData<userMonsterData>(data, "OldUserMonster", null);

    // If either record is missing nothing is drawn and the labels keep their prefab text.
    if(m_userMonster != null)
    {
      if(m_oldUserMonster != null)
      {
        // The level label starts at the old level, and UpdateStatus advances it.
        LV_LABEL.text = (m_oldUserMonster.Level).ToString() + "/" + (m_oldUserMonster.LevelMax).ToString();
        LV_MAX_LABEL.gameObject.SetActive(false);
        
        // Abilities come from the current monster's master row, while base stats and soul rises
        // use the old record's id and level.
        m_monsterData = masterDataManager.Instance.getMonsterMasterData(m_userMonster.MonsterId);
        
        //base HP
        int baseHP = CalcMonster.CalcHp(m_oldUserMonster.MonsterId, m_oldUserMonster.Level);
        //soul HP
        m_soulHP = masterDataManager.Instance.getRiseHp(m_oldUserMonster.Souls, m_oldUserMonster.MonsterId);
        //ability1
        m_soulHP += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                           m_monsterData.AbilityId,
                                                           (int)MonsterManager.ABILITY_KIND_ID.POWER_UP);

        //secret ability
        if (MonsterManager.IsAbilityUnlocked(m_userMonster, m_monsterData.SecretAbilityId1))
        {
          // The secret ability counts only when it is unlocked on the current record.
          m_soulHP += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                             m_monsterData.SecretAbilityId1,
                                                             (int)MonsterManager.ABILITY_KIND_ID.POWER_UP);
        }

        //rebirth ability
        m_soulHP += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                           m_monsterData.RebirthAbilityId,
                                                           (int)MonsterManager.ABILITY_KIND_ID.POWER_UP);
        //soul ability
        AbilityTable.AbilityData soulAbilityData = MasterDataAssets
            .GetSoulAbilityRecord(m_monsterData.SoulAbilityGroupId, m_oldUserMonster.Souls);
        
        // The soul ability row is chosen by group and the old soul count; when no row matches,
        // nothing is added.
        if (soulAbilityData != null)
        {
          m_soulHP += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                              soulAbilityData.AbilityId,
                                                              (int)MonsterManager.ABILITY_KIND_ID.POWER_UP);
        }

        HP_ENHANCE_LABEL.text = m_soulHP.ToString();

        //base Atk
        int baseAtk = CalcMonster.CalcAttack(m_oldUserMonster.MonsterId, m_oldUserMonster.Level);
        //soul Atk
        m_soulAtk = masterDataManager.Instance.getRiseAttack(m_oldUserMonster.Souls, m_oldUserMonster.MonsterId);
        //ability1
        m_soulAtk += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                            m_monsterData.AbilityId,
                                                            (int)MonsterManager.ABILITY_KIND_ID.ATK_UP);

        //secret ability
        if (MonsterManager.IsAbilityUnlocked(m_userMonster, m_monsterData.SecretAbilityId1))
        {
          m_soulAtk += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                             m_monsterData.SecretAbilityId1,
                                                             (int)MonsterManager.ABILITY_KIND_ID.ATK_UP);
        }

        //rebirth ability
        m_soulAtk += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                           m_monsterData.RebirthAbilityId,
                                                           (int)MonsterManager.ABILITY_KIND_ID.ATK_UP);
        //soul ability
        soulAbilityData = MasterDataAssets
          .GetSoulAbilityRecord(m_monsterData.SoulAbilityGroupId, m_oldUserMonster.Souls);

        // The same soul ability row is looked up again, this time for its attack increase.
        if (soulAbilityData != null)
        {
          m_soulAtk += MonsterManager.GetAbilityStetasUpValue(m_monsterData.MonsterId,
                                                              soulAbilityData.AbilityId, 
                                                              (int)MonsterManager.ABILITY_KIND_ID.ATK_UP);
        }

        ATK_ENHANCE_LABEL.text = m_soulAtk.ToString();

        //Bar settings
        m_monsterNowHPBar.value = (float)baseHP / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxHp;
        // The max bar shows this monster's HP cap against the highest HP of any monster, so a cap
        // of 3000 against 6000 fills half.
        m_monsterMaxHPBar.value = (float)MonsterManager.GetMonsterMaxHp(m_monsterData.MonsterId) / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxHp;
        
        m_monsterNowAtkBar.value = (float)baseAtk / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxAtk;
        m_monsterMaxAtkBar.value = (float)MonsterManager.GetMonsterMaxAtk(m_monsterData.MonsterId) / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxAtk;
        // With isPlus false the old-level state is drawn without the "(+n)" texts, which stay
        // empty from the start of Initialize.
        UpdateStatus(0, false);
      }
    }
  }

  /// <summary>
  /// Starts the animation.
  /// </summary>
  /// <param name="waitSeconds">Wait seconds.</param>
  public void StartAnimation(float waitSeconds = 0f)
  {
    // The default of 0 here replaces the coroutine's own default of 1 second.
    StartCoroutine(BarUpdateAnimation(waitSeconds));
  }

  private IEnumerator BarUpdateAnimation(float waitSeconds = 1f)
  {
    yield return new WaitForSeconds(waitSeconds);
    
    int addLevel = 0;
    // Levels gained; going from 1 to 11 gives 10.
    int deffLevel = m_userMonster.Level - m_oldUserMonster.Level;
    float maxSeconds = 0.7f;

    if (m_userMonster.IsLevelMax)
    {
      // A monster that reached its cap gets a longer run of 2 seconds instead of 0.7 for the same
      // number of levels.
      maxSeconds = 2f;
    }

    // Levels per second: 10 levels over 0.7 seconds is about 14.3 per second.
    float deltaLevel = (float)deffLevel / maxSeconds;

    float addValue = 0;
    // Stops once old level plus addLevel reaches the new level. With no gain the loop is skipped
    // and the callback runs at once.
    while(m_oldUserMonster.Level + addLevel < m_userMonster.Level)
    {
      yield return new WaitForEndOfFrame();
      
      // Fractional progress builds up in addValue, and the int cast floors it so the level moves
      // in whole steps.
      addValue += deltaLevel * Time.deltaTime;
      addLevel = (int)addValue;

      // Frames before the first whole level are skipped without a redraw.
      if (addLevel == 0)
      {
        continue;
      }

      // Clamps a large frame step so the shown level never passes the new level.
      if(addLevel > deffLevel)
      {
        addLevel = deffLevel;
      }
      // Redraws every frame after the first level, even when addLevel has not changed.
      UpdateStatus(addLevel);
    }

    // Invoked once when the animation reaches the target level.
    if (CallbackAction != null)
    {
      CallbackAction();
    }
  }

  /// <summary>
  /// Updates the status.
  /// </summary>
  /// <param name="upLevel">Level.</param>
  private void UpdateStatus(int upLevel = 0, bool isPlus = true)
  {
    // upLevel counts levels above the old record's level.
    int nowLevel = m_oldUserMonster.Level + upLevel;
    
    //Level
    if (m_oldUserMonster.LevelMax == nowLevel)
    {
      // At the old record's LevelMax the numeric text is cleared and the max label shown instead.
      LV_LABEL.text = string.Empty;
      LV_MAX_LABEL.gameObject.SetActive(true);
    }
    else
    {
      LV_LABEL.text = nowLevel + "/" + (m_oldUserMonster.LevelMax).ToString();
      LV_MAX_LABEL.gameObject.SetActive(false);
    }
    
    //HP
    int baseHP = CalcMonster.CalcHp(m_oldUserMonster.MonsterId, nowLevel);
    HP_LABEL.text = baseHP.ToString();
    if(isPlus)
    {
      // The gain is measured against the old record's stored Hp, so a stored 1200 and a computed
      // 1350 show "(+150)".
      m_plusHpEnhanceLabel.text = "(+" + (baseHP - m_oldUserMonster.Hp) + ")";
    }
    // The plus bar tracks the base value at the current level, and the soul bar adds the fixed
    // bonus on top of it.
    m_monsterPlusHPBar.value = (float)baseHP / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxHp;
    m_monsterSoulHPBar.value = (float)(baseHP + m_soulHP) / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxHp;
    
    //Atk
    int baseAtk = CalcMonster.CalcAttack(m_oldUserMonster.MonsterId, nowLevel);
    ATK_LABEL.text = baseAtk.ToString();
    if(isPlus)
    {
      // Measured the same way against the old record's stored Attack.
      m_plusAtkEnhanceLabel.text = "(+" + (baseAtk - m_oldUserMonster.Attack) + ")";
    }

    // Same split as for HP: the base value first, then the base value plus the fixed attack bonus.
    m_monsterPlusAtkBar.value = (float)baseAtk / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxAtk;
    m_monsterSoulAtkBar.value = (float)(baseAtk + m_soulAtk) / (float)Singleton<MonsterManager>.Instance.AllMonsterMaxAtk;
  }
}
