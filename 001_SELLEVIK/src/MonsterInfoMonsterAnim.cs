/*
 * Plays the monster info screen's result effects: Animator triggers for soul, evolution, mana and
 * level events, plus rising float texts. SetFloatTextContent must run first. It picks single or
 * double main positions by text count and builds FloatText objects under floatTextParent on first
 * use or when the rise type changes. StartFloatText runs MAIN_text and then Other_text, which ends
 * in FloatTextEnd; that fires the end trigger and the stored callback. OnPress jumps to static
 * text and ends one second later, while Abort clears the texts without calling back. Each public
 * animation method replaces animCallback, which later fires from FloatTextEnd, EndCallback,
 * EndSoul99 or the WaitForAnim delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MonsterInfoMonsterAnim : MonoBehaviour
{
	const float MONSTER_BLIP_HEIGHT = 40f;
	const float MAINTEXT_ANIM_DELAY = 0.0f;
	/// <summary>
	/// Seconds the sub texts stay before FloatTextEnd runs.
	/// </summary>
	const float OTHERTEXT_ANIM_DELAY = 2.4f;
    const float LARGE_TEXT_SCALE = 1.2f;
    const float SMALL_TEXT_SCALE = 0.8f;

	[SerializeField] Animator anim;
    [SerializeField] List<GameObject> mainFloatTextPrefabList;
    [SerializeField] GameObject floatTextPrefab;
	/// <summary>
	/// Main and sub texts are matched to content strings by index, so each content array must be at
	/// least as long as its position array.
	/// </summary>
	[SerializeField] Transform[] singleFloatTextPositions;
	[SerializeField] Transform[] doubleFloatTextPositions;
	[SerializeField] Transform[] subFloatTextPositions;
    [SerializeField] GameObject levelUpTextObject;
    
	Transform[] mainFloatTextPositions;

    /// <summary>
    /// The prefab list is indexed by this enum's integer value minus one.
    /// </summary>
    FloatText.RISE_TYPE m_mainRiseType = FloatText.RISE_TYPE.TYPE1;

    [SerializeField]UIPanel floatTextParent;

	List<FloatText> mainFloatTexts;
	List<FloatText> subFloatTexts;

    string[] mainFloatTextContent;
    string[] subFloatTextContent;

	/// <summary>
	/// Set by OnPress or Abort to stop the coroutine chain before it reaches FloatTextEnd.
	/// </summary>
	bool skipFloatText = false;
	/// <summary>
	/// True from the start of MAIN_text until FloatTextEnd or Abort. FloatTextEndDelay checks it.
	/// </summary>
	bool displayedMainText = false;

    /// <summary>
    /// The most recent caller's callback. Each animation method overwrites it, and it is never
    /// cleared after it is invoked.
    /// </summary>
    Action animCallback = null;

    void Awake()
	{
	}

	void OnEnable()
	{
		// Animator triggers stay set until consumed, so a FloatTextEnd left from an earlier
		// showing is cleared before it can fire.
		anim.ResetTrigger( "FloatTextEnd" );
	}

    /// <summary>
    /// With no prefab for the current rise type it returns before building anything, leaving the
    /// lists empty. Otherwise it destroys every child of the parent panel first.
    /// </summary>
    void InstantiateFloatTexts()
    {
        // タイプ2で対応
        if (mainFloatTextPrefabList[(int)m_mainRiseType-1] == null)
        {
            return;
        }

        if(floatTextParent)
        {
            foreach (Transform child in floatTextParent.transform)
            {
                Destroy(child.gameObject);
            }
        }

        for (int i = 0; i < mainFloatTextPositions.Length; i++)
		{
            GameObject o = Instantiate(mainFloatTextPrefabList[(int)m_mainRiseType-1]);
            FloatText floatText = o.GetComponent<FloatText>();
			floatText.SetStartPosition( mainFloatTextPositions[i].position );

            o.transform.parent = floatTextParent.transform;

			mainFloatTexts.Add( floatText );
            floatText.SetScale( LARGE_TEXT_SCALE );
		}

		for( int i=0; i<subFloatTextPositions.Length; i++ )
		{
			GameObject o = Instantiate( floatTextPrefab );
			FloatText floatText = o.GetComponent<FloatText>();
			floatText.SetStartPosition( subFloatTextPositions[i].position );
			
			o.transform.parent = floatTextParent.transform;

			subFloatTexts.Add( floatText );
			floatText.SetScale( SMALL_TEXT_SCALE );
			floatText.SetAlignment( NGUIText.Alignment.Right );

			// Sub texts alternate colours by index: 0 white, 1 yellow, 2 white.
			Color color = (i % 2) == 0 ? Color.white : Color.yellow;
			floatText.SetColor( color );
		}
	}

	public void SetFloatTextContent( string[] mainText, string[] subText, FloatText.RISE_TYPE mainRiseType = FloatText.RISE_TYPE.TYPE1 )
	{
		// Exactly one main string selects the single positions; any other count, zero included,
		// selects the double ones.
		mainFloatTextPositions = mainText.Length == 1
            ? singleFloatTextPositions 
            : doubleFloatTextPositions;
		mainFloatTextContent = mainText;
		subFloatTextContent = subText;

        // 元あった物から消してしまうので対応
        if ((mainFloatTexts == null && subFloatTexts == null) || this.m_mainRiseType != mainRiseType)
        {
            this.m_mainRiseType = mainRiseType;
            mainFloatTexts = new List<FloatText>();
            subFloatTexts = new List<FloatText>();

            InstantiateFloatTexts();
        }
	}

	void StartFloatText()
	{
		_resetFloatTextEndAnimTrigger();

		skipFloatText = false;
		displayedMainText = false;

		// Null content stops here, after the flags and trigger are reset, so no callback follows.
		if( mainFloatTextContent == null )
		{
			Debug.Log( "No float text!" );
			return;
		}

		StartCoroutine( MAIN_text() );
	}

	IEnumerator MAIN_text()
	{
		SE_FloatText();
		displayedMainText = true;
        Debug.Log("mainFloatTexts.Count " + mainFloatTexts.Count);
		for( int i=0; i<mainFloatTexts.Count; i++ )
		{
			FloatText ft = mainFloatTexts[i];
			ft.ShowText( mainFloatTextContent[i] );
		}

		// Sub texts start after MAINTEXT_ANIM_DELAY unless a press or abort has set skipFloatText
		// meanwhile.
		yield return new WaitForSeconds( MAINTEXT_ANIM_DELAY );

		if( !skipFloatText )
		{
			StartCoroutine( Other_text() );
		}
	}

	IEnumerator Other_text()
	{
		for( int i=0; i<subFloatTexts.Count; i++ )
		{
			FloatText text = subFloatTexts[i];
			text.ShowText( subFloatTextContent[i] );
		}

		// After this wait the sequence ends with FloatTextEnd unless it was skipped.
		yield return new WaitForSeconds( OTHERTEXT_ANIM_DELAY );

		if( !skipFloatText )
		{
			FloatTextEnd();
		}
	}

	public void SetFloatTextStatic()
	{
		// Shows every text and jumps it to its final state at once.
		for( int i=0; i<mainFloatTexts.Count; i++ )
		{
			FloatText ft = mainFloatTexts[i];
			ft.ShowText( mainFloatTextContent[i] );
			ft.SkipToEnd();
		}
		for( int i=0; i<subFloatTexts.Count; i++ )
		{
			FloatText ft = subFloatTexts[i];
			ft.ShowText( subFloatTextContent[i] );
			ft.SkipToEnd();
		}
	}

    public void SoulAnim(Action callback, bool firstSoulMax, int grade=1)
    {
        animCallback = callback;
        // Grades 2 to 4 pick their own trigger; 1 and any other value use the base trigger.
        // firstSoulMax is not read.
        switch (grade)
        {
            case 2:
                _setSoulAnimTrigger2();
                break;
            case 3:
                _setSoulAnimTrigger3();
                break;
            case 4:
                _setSoulAnimTrigger4();
                break;
            default:
                _setSoulAnimTrigger();
                break;
        }
    }

    public void ShinkaAnim(Action callback)
    {
        animCallback = callback;
        _setShinkaAnimTrigger();
    }

    public void ManaLevelUp(Action callback)
    {
        animCallback = callback;
        anim.SetTrigger("ManaLevelUp");
    }

    public void LevelUp(int level, Action callback)
    {
        animCallback = callback;
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_UP, false, false, 3);
        _setLevelUpTrigger();
        if (levelUpTextObject == null)
        {
            return;
        }
        levelUpTextObject.GetComponent<UILabel>().text = "LV " + level;
    }

    public void MaxLevel(Action callback)
    {
        animCallback = callback;
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_MAX, false, false, 3);
        _setMaxLevelTrigger();
    }

    public void WaitForAnim(Action callback, float _timeSecond)
    {
        animCallback = callback;
        // A time of zero or less only stores the callback and leaves the call to EndCallback or
        // another end path.
        if (_timeSecond > 0)
        {
            StartCoroutine(DelayEndCallback(_timeSecond));
        }
    }
    public void EndCallback()
    {
        // The callback is not cleared, so repeated calls invoke it again.
        if (animCallback != null)
        {
            animCallback();
        }
    }
	
	//--Animator Control--
	void _setSoulAnimTrigger()
	{
		anim.SetTrigger( "SoulAnim" );
    }

    void _setSoulAnimTrigger2()
    {
        anim.SetTrigger("SoulAnim2");
    }

    void _setSoulAnimTrigger3()
    {
        anim.SetTrigger("SoulAnim3");
    }

    void _setSoulAnimTrigger4()
    {
        anim.SetTrigger("SoulAnim4");
    }

    void _setLevelUpTrigger()
    {
        anim.SetTrigger("LevelUp");
    }
    void _setMaxLevelTrigger()
    {
        anim.SetTrigger("MaxLevel");
    }

	void _floatTextEndAnimTrigger()
	{
		anim.SetTrigger( "FloatTextEnd" );
	}

    void _resetFloatTextEndAnimTrigger()
    {
        anim.ResetTrigger("FloatTextEnd");
    }

    void _setShinkaAnimTrigger()
	{
		anim.SetTrigger( "ShinkaAnim" );
    }

	void _setPressTrigger()
	{
		anim.SetTrigger( "Press" );
	}

	void _setFloatTextEndTrigger()
	{
        
        anim.SetTrigger( "FloatTextEnd" );
    }

	//----

	void FloatTextEnd()
	{
		// Clears the flag first so a pending FloatTextEndDelay does not end the sequence a second
		// time.
		displayedMainText = false;
		_floatTextEndAnimTrigger();
		ClearFloatText();
		_setFloatTextEndTrigger();

        if (animCallback != null)
        {
            animCallback();
        }
    }

    public void Abort()
    {
        // Stops the chain and erases the texts but does not invoke animCallback.
        skipFloatText = true;
        displayedMainText = false;
        ClearFloatText();
    }

	IEnumerator FloatTextEndDelay()
	{
		yield return new WaitForSeconds( 1f );
		// Ends the sequence only if the main text is still marked as shown after one second; an
		// Abort in between cancels it.
		if( displayedMainText )
		{
			FloatTextEnd();
		}
	}

    IEnumerator DelayEndCallback(float _timeSecond)
    {
        yield return new WaitForSeconds(_timeSecond);
        EndCallback();
    }

    void ClearFloatText()
	{
		if( mainFloatTexts != null )
		{
			foreach( FloatText mft in mainFloatTexts )
			{
				mft.Erase();
			}
		}
		if( subFloatTexts != null )
		{
			foreach( FloatText sft in subFloatTexts )
			{
				sft.Erase();
			}
		}
	}

	public void EndSoul99()
	{
        if (animCallback != null)
        {
            animCallback();
        }
    }

	public void OnPress()
	{
		// The Press trigger is always set, but the skip only happens once per sequence, while the
		// main text is shown and not yet skipped.
		_setPressTrigger();

		if( !skipFloatText && displayedMainText )
		{
			skipFloatText = true;
			SetFloatTextStatic();
			StartCoroutine( FloatTextEndDelay() );
		}
	}
	// SE.
	void SE_EvoGlow()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_EVO_GLOW, false, false, 3 );
	}
	void SE_FloatText()
	{
        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_EVO_STATUS_UP, false, true, 3 );

    }
	void SE_SoulChange()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_SOUL_CHANGE, false, false, 3 );
	}
	void SE_SoulFall()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_SOUL_FALL, false, false, 3 );
	}
	void SE_SoulIn()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_SOUL_IN, false, false, 3 );
	}
	void SE_SoulMax()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_SOUL_MAX, false, false, 3 );
	}
	void SE_SoulMaxText()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_EVO_STATUS_UP, false, false, 3 );
	}
}
