/*
 * Shows one row of a score list: a title, a counting score number, and an optional detail panel
 * whose layout depends on the item's window type. Initialize hands the data to the base class,
 * then SetUp takes a ScoreItem from the "ScoreItem" key and builds the panel. After that the
 * caller drives the number with StartScoreAnimation or SkipScoreAnimation and may play the bonus
 * animation and sounds. Every method after SetUp reads m_scoreItem, so SetUp must have found an
 * item first, and the colour of m_score is shared state switched between white, grey, bonus and
 * max.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ListPartScore : UICommonWidget
{
    // Main Items
    [Header("Main Items")] [SerializeField] private UILabel m_title;
    [SerializeField] private UILabel m_score;
    [SerializeField] private UILabel m_scoreShadow;
    [SerializeField] private GameObject m_maxScore;
    [SerializeField] private GameObject m_bonusEffect;
    [SerializeField] private GameObject m_bonusBalloon;
    [SerializeField] private UILabel m_bonusBalloonLabel;

    // Sub Window Wraps
    [Header("SubWindowWraps")] [SerializeField] private GameObject m_subWrapGeneral;
    [SerializeField] private GameObject m_subWrapCoreAndStatus;
    [SerializeField] private GameObject m_coreWrap;
    [SerializeField] private GameObject m_statusWrap;

    // Sub Window General
    [Header("General")] [SerializeField] private Transform m_mainIconLocator;
	[SerializeField] private UILabel m_skillIconLabel;
	[SerializeField] private UILabel m_skillNameLabel;
    [SerializeField] private UISprite m_skillIcon;
    [SerializeField] private UILabel m_windowDescription;
	[SerializeField] private UILabel m_value;
	[SerializeField] private UILabel m_noScoreMessage;
	
	//Sub Window Core or Status
	[Header("CoreAndStatus")] [SerializeField] private Transform[] m_iconLocators;
	[SerializeField] private UILabel m_coreStatusValue;
	[SerializeField] private UISprite[] m_coreIcons;
	[SerializeField] private UISprite[] m_statusIcons;
	[SerializeField] private UISprite[] m_statusEffectIcons;

	/// <summary>
	/// Set only in SetUp from the data dictionary; every other method reads it.
	/// </summary>
	private ScoreItem m_scoreItem;
	
    /// <summary>
    /// Max colour marks a shown score that has reached maxScore; bonus colour is used while
    /// counting to finalScore and during the bonus animation.
    /// </summary>
    private Color32 m_maxColor = new Color32(255, 220, 0, 255);
    private Color32 m_bonusColor = new Color32(185, 255, 0, 255);

    override public void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // SetUp reads m_data, so it runs after the base call.
        SetUp();
    }

	private void SetUp()
	{
        // With no data or no ScoreItem entry, the row keeps its prefab layout and m_scoreItem
        // stays null.
        if(m_data == null)
        {
			return;
		}
		
        if(!m_data.ContainsKey("ScoreItem"))
        {
            return;
        }
		m_scoreItem = (ScoreItem)m_data["ScoreItem"];
		
		m_title.text = m_scoreItem.title;
		// Starts at a formatted zero, because the base animation later counts up from 0.
		m_score.text = string.Format(
			m_scoreItem.scoreFormat, 
			0);

		// BASIC leaves both sub-wraps as they are. DAMAGE and OTHER use the general panel, and
		// CORE and STATUS_EFFECT use the icon-grid panel.
		switch(m_scoreItem.window)
		{
			case ScoreItem.WindowType.BASIC:
			{
				break;
			}
			case ScoreItem.WindowType.DAMAGE:
			case ScoreItem.WindowType.OTHER:
			{
				m_subWrapGeneral.SetActive(true);
				m_subWrapCoreAndStatus.SetActive(false);
				SetupGeneralSubWindow();
				break;
			}
			case ScoreItem.WindowType.CORE:
			case ScoreItem.WindowType.STATUS_EFFECT:
			{
				m_subWrapGeneral.SetActive(false);
				m_subWrapCoreAndStatus.SetActive(true);
				SetupCoreOrStatus();
				break;
			}
		}
	}
	
	public bool NeedScoreCountSound()
	{
		// default of an enum is its zero value, so only that sound type asks for the count sound.
		if(m_scoreItem.soundType == default(ScoreItem.SoundType))
		{
			return true;
		}
		return false;
	}

	// useFinal: falseなら10％時点、trueならfinalScoreまでアニメーション実施
    public bool StartScoreAnimation(float time, bool useFinal = false)
    {
		// Two phases: the base phase counts from 0 to score, and the final phase from score to
		// finalScore. With score 120 and finalScore 150, the first call counts 0→120 and the
		// second 120→150.
		var useScore = (useFinal) ? m_scoreItem.finalScore : m_scoreItem.score;
		var prevScore = (useFinal) ? m_scoreItem.score : 0;
		
		// Greyed-out rows never count, and the grey colour set by CheckGreyout is left in place;
		// false tells the caller no animation started.
		if(m_scoreItem.display == ScoreItem.DisplayType.GREY_OUT)
        {
            return false;
        }

		// When the final phase adds nothing, the end state is written at once, including the max
		// check.
		if(useFinal && (m_scoreItem.score >= m_scoreItem.finalScore))
		{
			SkipScoreAnimation(useFinal);
			return false;
		}

        // A target of zero or less is written directly instead of animated.
        if(useScore <= 0)
        {
			SkipScoreAnimation(useFinal);
			return false;
        }

        // Bonus colour and effect show only during the final phase; SkipScoreAnimation turns them
        // off at the end.
        if(useFinal)
        {
            m_score.color = m_bonusColor;
            m_bonusEffect.SetActive(true);
        }
		
		GameSoundManager._SOUND_SE scoreSound = GameSoundManager._SOUND_SE._SOUND_SE_NONE;
		
		// Only SLOW gets the gauge-up sound; every other type passes NONE.
		if(m_scoreItem.soundType == ScoreItem.SoundType.SLOW)
		{
			scoreSound = GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP;
		}

        // The completion callback calls SkipScoreAnimation with the same phase, so a finished
        // count and a skipped one end in the same state.
        m_score.InterpolateNumbers(
			prevScore,
			useScore,
			time,
			()=>{ SkipScoreAnimation(useFinal); },
			0,
			m_scoreItem.scoreFormat,
			scoreSound);

        return true;
    }

    public void SkipScoreAnimation(bool useFinal = false)
    {
        var useScore = (useFinal) ? m_scoreItem.finalScore : m_scoreItem.score;

		// Cancels any running count first, then writes the exact target value.
		m_score.InterpolateNumbersCancel();
		m_score.text = string.Format(m_scoreItem.scoreFormat, useScore); 
		// The shadow label is optional and mirrors the main text.
		if(m_scoreShadow != null)
        {
            m_scoreShadow.text = m_score.text;
        }
		
		// A maxScore of 0 or less means no cap. With maxScore 1000, a value of 1000 shows the max
		// marker in yellow and 999 stays white. The marker is only ever turned on here.
		if((m_scoreItem.maxScore > 0) && (useScore >= m_scoreItem.maxScore))
		{
			m_maxScore.SetActive(true);
            m_score.color = m_maxColor;
        }
		else
		{
            m_score.color = Color.white;
		}
		
        m_bonusEffect.SetActive(false);
    }

    public bool HasBonusEffect()
    {
        if(m_scoreItem.bonusEffect > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns as soon as the coroutine starts; true means a bonus animation is now running.
    /// </summary>
    public bool PlayBonusEffect(bool useFinal = false)
    {
        if(m_scoreItem.bonusEffect > 0)
        {
            StartCoroutine(PlayBonusAnimation(useFinal));
            return true;
        }
        return false;
    }

    private IEnumerator PlayBonusAnimation(bool useFinal = false)
    {
        var useScore = (useFinal) ? m_scoreItem.finalScore : m_scoreItem.score;
		
		m_score.color = m_bonusColor;
        if(m_bonusBalloonLabel != null)
        {
            // The n1 format gives one decimal with group separators, so 1.5 shows as "x1.5" in
            // cultures that use a dot.
            m_bonusBalloonLabel.text = string.Format("x{0:n1}", m_scoreItem.bonusEffect);
        }
        // Uses the legacy Animation component on this object, which needs a clip named
        // "ScoreTurnBonus".
        animation.Play("ScoreTurnBonus");
        
        // Waits at least one frame end, then polls every frame until the clip stops.
        yield return new WaitForEndOfFrame();
        
        while(animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
		
		// Uses the same max rule as SkipScoreAnimation, so the colour after the bonus matches the
		// end state.
		if((m_scoreItem.maxScore > 0) && (useScore >= m_scoreItem.maxScore))
		{
            m_score.color = m_maxColor;
        }
		else
		{
            m_score.color = Color.white;
		}
    }

	public void PlayBonusSoundEffect(int id)
	{
		// Only ids 0 and 1 play a sound; any other id does nothing.
		switch(id)
		{
			case 0:
			{
				// 魔晶石
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CRYSTAL_GET, false, false, 3);
				break;
			}
			case 1:
			{
				// 魔法石
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MANA_DROP, false, false, 3);
				break;
			}
		}
	}

	private bool CheckGreyout()
	{
		// Treats a greyed-out row, or one with a subValue of zero or less, as having no detail. It
		// hides both sub-wraps and both core/status wraps, which overrides what SetUp has just
		// activated, and shows the no-score message instead.
		if((m_scoreItem.display == ScoreItem.DisplayType.GREY_OUT) || (m_scoreItem.subValue <= 0))
		{
			m_noScoreMessage.gameObject.SetActive(true);
			m_noScoreMessage.color = Color.grey;
			
			m_coreWrap.SetActive(false);
			m_statusWrap.SetActive(false);
			
			m_subWrapCoreAndStatus.SetActive(false);
			m_subWrapGeneral.SetActive(false);
			
			// Greyed-out rows also turn the title and score grey and use "none" keys for CORE and
			// STATUS_EFFECT, while a zero subValue uses "no" keys. DAMAGE and OTHER use the same
			// key in both branches.
			if(m_scoreItem.display == ScoreItem.DisplayType.GREY_OUT)
			{
				m_title.color = Color.grey;
				m_score.color = Color.grey;
			
				switch(m_scoreItem.window)
				{
					case ScoreItem.WindowType.CORE:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_CORE_NONE");
						break;
					}
					case ScoreItem.WindowType.STATUS_EFFECT:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_STATUS_NONE");
						break;
					}
					case ScoreItem.WindowType.DAMAGE:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_NO_DAMAGE");
						break;
					}
					case ScoreItem.WindowType.OTHER:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_NO_OTHER");
						break;
					}
				}
			}
			else
			{
				switch(m_scoreItem.window)
				{
					case ScoreItem.WindowType.CORE:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_NO_CORE");
						break;
					}
					case ScoreItem.WindowType.STATUS_EFFECT:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_NO_STATUS");
						break;
					}
					case ScoreItem.WindowType.DAMAGE:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_NO_DAMAGE");
						break;
					}
					case ScoreItem.WindowType.OTHER:
					{
						m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_NO_OTHER");
						break;
					}
				}
			}
			return false;
		}
		
		m_noScoreMessage.gameObject.SetActive(false);
		return true;
	}
	
	private void SetupCoreOrStatus()
	{
		// Stops here when CheckGreyout has already replaced the panel with the message.
		if(!CheckGreyout())
		{
			return;
		}
		
		m_coreStatusValue.text = string.Format(m_scoreItem.subValueFormat, m_scoreItem.subValue);
		
		if((m_scoreItem.mainImageIdList != null)&&(m_scoreItem.mainImageIdList.Length > 0))
		{
			// Index i is also used on both extra-id lists and on m_iconLocators, so each must be
			// at least as long as mainImageIdList.
			for(int i = 0; i < m_scoreItem.mainImageIdList.Length; i++)
			{
				int id = m_scoreItem.mainImageIdList[i];
				bool awake = UserMonster.IsMState(m_scoreItem.mainImageExtraId1List[i], UserMonster.MSTATE_BF.AWAKE);
				bool exabi = UserMonster.IsMState(m_scoreItem.mainImageExtraId1List[i], UserMonster.MSTATE_BF.EXABI);
				int illustratedNumber = m_scoreItem.mainImageExtraId2List[i];

				var widget = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_iconLocators[i], true);
				var dropItemObject = widget as MonsterIconLight;
				dropItemObject.SetMonster(id, true, awake, exabi);
			}
		}
		else
		{
			// With no monsters, the message appears while the panel stays visible.
			m_noScoreMessage.color = Color.grey;
			m_noScoreMessage.gameObject.SetActive(true);
			m_noScoreMessage.text = UIManager.LocalizeKey("SCORE_NONE_MEEASURE");
		}
		
		if(m_scoreItem.window == ScoreItem.WindowType.CORE)
		{
			m_coreWrap.SetActive(true);
			m_statusWrap.SetActive(false);
			
			// Entries are indices into the icon arrays. Listed icons are set to white, entries out
			// of range are ignored, and all other icons keep their current colour.
			if((m_scoreItem.subImageList != null)&&(m_scoreItem.subImageList.Length > 0))
			{
				foreach(var id in m_scoreItem.subImageList)
				{
					if((id >= 0)&&(id < m_coreIcons.Length))
					{
						m_coreIcons[id].color = Color.white;
					}
				}
			}
		}
		else if(m_scoreItem.window == ScoreItem.WindowType.STATUS_EFFECT)
		{
			m_coreWrap.SetActive(false);
			m_statusWrap.SetActive(true);
			
			if((m_scoreItem.subImageList != null)&&(m_scoreItem.subImageList.Length > 0))
			{
				// One index lights both the status icon and the effect icon, each bounds-checked
				// against its own array.
				foreach(var id in m_scoreItem.subImageList)
				{
					if((id >= 0)&&(id < m_statusIcons.Length))
					{
						m_statusIcons[id].color = Color.white;
					}
					if((id >= 0)&&(id < m_statusEffectIcons.Length))
					{
						m_statusEffectIcons[id].color = Color.white;
					}
				}
			}
		}
	}
	
	private void SetupGeneralSubWindow()
	{
		if(!CheckGreyout())
		{
			return;
		}
		
		m_noScoreMessage.gameObject.SetActive(false);
		
		// Only the first id is used, and it must be greater than 0.
		if((m_scoreItem.mainImageIdList != null)&&(m_scoreItem.mainImageIdList.Length > 0)&&(m_scoreItem.mainImageIdList[0] > 0))
		{
		    // Category 1 shows a monster icon. Any other category is converted to a drop type and
		    // shown as a drop item with quantity 0.
		    if (m_scoreItem.mainImageCategory == 1)
		    {
				var awake = UserMonster.IsMState(m_scoreItem.mainImageExtraId1List[0], UserMonster.MSTATE_BF.AWAKE);
				var exabi = UserMonster.IsMState(m_scoreItem.mainImageExtraId1List[0], UserMonster.MSTATE_BF.EXABI);
                var id = m_scoreItem.mainImageIdList[0];

		        var widget = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_mainIconLocator, true);
		        var dropItemObject = widget as MonsterIconLight;
		        dropItemObject.SetMonster(id, true, awake, exabi);
		    }
		    else
		    {
		        DropItem dropItem = new DropItem(
                    DropItem.ConvertAssetCategoryToDropType(m_scoreItem.mainImageCategory, 0),
		            m_scoreItem.mainImageIdList[0],
		            "",
		            DropItem.ITEM_STATE.NONE,
                    0.0f);
		        dropItem.Num = 0;
		        Dictionary<string, object> param = new Dictionary<string, object>();
		        param.Add("DropItem", dropItem);
		        param.Add("IsUseText", false);
		        param.Add("IsMonsterInfoRebirthTab", true);
		        UIBase ui = UIManager.LoadCommonWidget("DropItemObject", param, m_mainIconLocator, true);
		        DropItemObject item = ui.transform.GetComponent<DropItemObject>();
		        // Touch is turned off so the icon only displays.
		        item.setTouchenabled(false);
		    }
		}

        // The first sub image is treated as a skill id. When it is missing, zero or has no master
        // data, the icon's parent object is hidden.
        if ((m_scoreItem.subImageList != null) && (m_scoreItem.subImageList.Length > 0) &&
            (m_scoreItem.subImageList[0] > 0))
        {
			int skillID = m_scoreItem.subImageList[0];
			var actionSkillData = masterDataManager.Instance.getActionSkillMasterData(skillID);
			if (actionSkillData != null)
			{
				MonsterManager.SetSkillIconTexture(skillID, m_skillIcon, m_skillIconLabel);
				m_skillNameLabel.text = actionSkillData.SkillName;
			}
			else
			{
				m_skillIcon.transform.parent.gameObject.SetActive(false);
			}
        }
		else
		{
			m_skillIcon.transform.parent.gameObject.SetActive(false);
		}
		
		m_value.text = string.Format(m_scoreItem.subValueFormat, m_scoreItem.subValue);
		// The description passes through UIUtil.ReplaceLine before display.
		m_windowDescription.text = UIUtil.ReplaceLine(m_scoreItem.subDescription);
	}
}
