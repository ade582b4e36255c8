/*
 * Plays a story sequence from the world quest story list one step at a time. Each step shows an
 * image, optional monster movement, smoke, flash or thunder effects, and a typed message. Update
 * advances CurrentComma once WaitingCount reaches zero. PlayAnimation rebuilds that count for each
 * step from the asynchronous pieces it starts, and each effect or movement callback, or a touch on
 * a finished message, subtracts one. OnOpening must be called to begin playback. After the last
 * step, FinishAnimation clears the visuals and reverses the black bars, and a later OnOpening call
 * hides the window after one second.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

public class WindowStoryAnimation : UIWindow
{
    //0:base, 1:Light
    [SerializeField]
    private List<ParticleSystem> Effects;
    /// <summary>
    /// FinishAnimation plays both bar tweens in reverse when the last step is done.
    /// </summary>
    [SerializeField]
    private TweenPosition BlackSheetUp;
    [SerializeField]
    private TweenPosition BlackSheetDown;
    [SerializeField]
    GameObject Message;
    [SerializeField]
    UILabel MessageText;

    [SerializeField]
    UISprite MessageArrow;

    [SerializeField]
    GameObject MonsterIcon;

    /// <summary>
    /// Shows the thunder aura. Every effect except EFFECT_ARO_FLASH hides it.
    /// </summary>
    [SerializeField]
    MonsterAuraCombo myMonsterAura;

    /// <summary>
    /// Set by CompleteMessage once the whole text is on screen. Only then does a touch count toward
    /// WaitingCount.
    /// </summary>
    bool IsMessageComplete = false;
    bool IsStoryEnd = false;
    /// <summary>
    /// The typing tween lasts msg.Length * secondsPerCharacter * 0.3 seconds. At the default 0.01,
    /// a 50 character message types in 0.15 seconds.
    /// </summary>
    public float secondsPerCharacter = 0.01f;

    /// <summary>
    /// Keeps the full localized text, so SkipMessage can show all of it at once.
    /// </summary>
    string StoryMessage = string.Empty;

    /// <summary>
    /// Counts the pieces the current step still waits for. Every increment needs exactly one
    /// matching decrement, or Update never advances past the step.
    /// </summary>
    int WaitingCount = 0;


    /// <summary>
    /// The ints in each entry's effectType are cast to this enum, so the member order must match
    /// the data numbering.
    /// </summary>
    enum EffectType
    {
        EFFECT_NONE,//00
        EFFECT_SMOKE_IN,//01
        EFFECT_SMOKE_IN_FAST,//02
        EFFECT_SMOKE_OUT,//03
        EFFECT_SMOKE_OUT_FAST,//04
        EFFECT_SMOKE_STAY,//05
        EFFECT_EVO_FLASH,//06
        EFFECT_ARO_FLASH,//07
        EFFECT_JAN_FLASH,//08
    }

    /// <summary>
    /// Cast from each entry's monsterEffectType. PlayAnimation skips the switch when the value is
    /// MONEFFECT_NONE (0).
    /// </summary>
    enum MonsterEffectType
    {
        MONEFFECT_NONE, //00
        MONEFFECT_STAY, //01
        MONEFFECT_IN, //02
        MONEFFECT_OUT, //03
        MONEFFECT_DEAD,//04
    }

    /// <summary>
    /// imgCategoryId 0 selects a monster image and 2 a material icon. Any other value loads a story
    /// image.
    /// </summary>
    enum StoryImageType
    {
        IMAGE_MONSTER,//00
        IMAGE_STORY,
        IAMGE_MATERIAL,
    }

    /// <summary>
    /// Each entry is one step. CommaCount is its size, and CurrentComma is the index of the step
    /// being played.
    /// </summary>
    List<WorldStoryInfo> AnimationData;
    int CommaCount = 0;
    int CurrentComma = 0;
    int LastComma = -1;

    /// <summary>
    /// StartAnimation stays true from the first OnOpening until the last step ends. IsCommaChanged
    /// tells Update to play CurrentComma on its next run.
    /// </summary>
    bool StartAnimation = false;
    bool IsCommaChanged = false;

    /// <summary>
    /// A one-shot action for the next touch. It is set to SkipMessage while a message is typing and
    /// cleared once the text completes.
    /// </summary>
    System.Action CallBackOnTouch;

    /// <summary>
    /// Back input does nothing here; the window closes only through EndWait.
    /// </summary>
    public override void OnBack()
    {
        return;
    }

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // The list must be non-null, because SetAnimationData reads its Count right away.
        AnimationData = masterDataManager.Instance.worldQuestData.worldStoryInfo;
        SetAnimationData();
        PlayBarSE();
        // Clears the world quest story flag as soon as the window is set up, before any step has
        // played.
        masterDataManager.Instance.worldQuestData.worldStoryFlg = 0;
    }


    void SetAnimationData()
    {
        CommaCount = AnimationData.Count;
    }

    public void OnOpening()
    {
        // After FinishAnimation sets IsStoryEnd, this call schedules the close. Before that, it
        // starts playback only on the first call.
        if (IsStoryEnd)
            StartCoroutine("EndWait");
        else if (!StartAnimation)
        {
            StartAnimation = true;
            IsCommaChanged = true;
        }
    }

    IEnumerator EndWait()
    {
        yield return new WaitForSeconds(1.0f);
        CloseWindow();
    }


    void Update()
    {
        if (StartAnimation)
        {
            // Once the index passes the last entry, the ending runs once and the StartAnimation
            // flag stops further updates.
            if (CurrentComma >= CommaCount)
            {
                PlayBarSE();
                FinishAnimation();
                StartAnimation = false;
                return;
            }

            // PlayAnimation runs before the WaitingCount check. A step with an image but no
            // effect, movement or message leaves the count at 0 and advances in the same frame it
            // was played.
            if (IsCommaChanged)
            {
                PlayAnimation();
                IsCommaChanged = false;
            }
            if (WaitingCount <= 0)
            {
                CurrentComma++;
                IsCommaChanged = true;
                LastComma = CurrentComma;

            }

        }
    }

    void UpdateComma()
    {
        if (LastComma != CurrentComma)
        {
            IsCommaChanged = true;
            LastComma = CurrentComma;
            Debug.Log("[Animation]:: CurrentComma" + CurrentComma);
            Debug.Log("[Animation]:: CommaCount" + CommaCount);
        }
    }


    void PlayAnimation()
    {
        // Each step starts from zero, and every asynchronous piece below adds one.
        WaitingCount = 0;
        // stopLoopSe is called at the start of every step, so a sound looping from the previous
        // step ends here.
        StopEvoSELoop();
        // imgId 0 means the step has no image, so the icon is hidden.
        if (AnimationData[CurrentComma].imgId != 0)
        {
            if (AnimationData[CurrentComma].imgCategoryId == (int)StoryImageType.IMAGE_MONSTER)
                ChangeMonsterIcon(AnimationData[CurrentComma].imgId);
            else if (AnimationData[CurrentComma].imgCategoryId == (int)StoryImageType.IAMGE_MATERIAL)
                ChangeMaterialIcon(AnimationData[CurrentComma].imgId);
            else
                ChangeStoryIcon(AnimationData[CurrentComma].imgId);
        }
        else
        {
            MonsterIcon.SetActive(false);
        }

        //MONSTER EFFECT
        if (AnimationData[CurrentComma].monsterEffectType != (int)MonsterEffectType.MONEFFECT_NONE)
        {
            Debug.Log("[Animation]:: Monster Effect Exists !");
            MonsterEffectType effect = (MonsterEffectType)AnimationData[CurrentComma].monsterEffectType;

            switch (effect)
            {
                case MonsterEffectType.MONEFFECT_NONE:
                    MonsterIcon.SetActive(false);
                    break;

                // STAY only re-centres the icon and adds no wait, so it does not hold up the step.
                case MonsterEffectType.MONEFFECT_STAY:
                    MonsterIcon.SetActive(true);
                    ResetMonsterIconPosition();
                    break;

                case MonsterEffectType.MONEFFECT_IN:
                    // IN, OUT and DEAD each add one wait. CompleteAnimation or the death animation
                    // callback releases it.
                    WaitingCount++;
                    MoveMonsterIcon(MonsterEffectType.MONEFFECT_IN);
                    break;

                case MonsterEffectType.MONEFFECT_OUT:
                    WaitingCount++;
                    MoveMonsterIcon(MonsterEffectType.MONEFFECT_OUT);
                    break;

                case MonsterEffectType.MONEFFECT_DEAD:
                    WaitingCount++;
                    MoveMonsterIcon(MonsterEffectType.MONEFFECT_DEAD);
                    break;
            }
        }

        //EFFECT
        if (AnimationData[CurrentComma].effectType != (int)EffectType.EFFECT_NONE)
        {
            Debug.Log("[Animation]:: Effect Exists !");
            EffectType effect = (EffectType)AnimationData[CurrentComma].effectType;
            PlayEffect(effect);
        }
        else
        {
            // EFFECT_NONE is played even when the step has no effect, which hides every effect
            // object and the aura left from earlier steps.
            PlayEffect(EffectType.EFFECT_NONE);
        }

        //MESSAGE
        if (!AnimationData[CurrentComma].messageKey.Equals(string.Empty))
        {
            // A message adds one wait, which OnTouch releases once the text is complete.
            WaitingCount++;
            Debug.Log("[Animation]:: Message Exists !");
            Message.SetActive(true);
            MessageText.text = string.Empty;
            MessageArrow.gameObject.SetActive(false);
            StoryMessage = GetMessageByKey(AnimationData[CurrentComma].messageKey);

            // The first touch during typing skips to the full text instead of closing it.
            CallBackOnTouch = SkipMessage;

            ShowTextAnimation(MessageText, StoryMessage, CompleteMessage);
        }
        else
        {
            MessageText.text = string.Empty;
            Message.SetActive(false);
        }
        Debug.Log("WAITCOUNT   :" + WaitingCount + "        CURRENTCOMMA  :" + CurrentComma);
    }

    public void OnTouch()
    {
        // Trace: the first touch while typing skips this block, runs SkipMessage and completes the
        // text. The second touch finds IsMessageComplete true, subtracts one wait and hides the
        // box.
        if (IsMessageComplete)
        {
            WaitingCount--;
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_CLOSE);
            IsMessageComplete = false;
            if (WaitingCount > 1)
                MessageArrow.gameObject.SetActive(false);
            MessageText.text = string.Empty;
            Message.SetActive(false);

        }

        if (CallBackOnTouch != null)
        {
            CallBackOnTouch();
            // Cleared after the call, so the action runs at most once. SkipMessage has already
            // cleared it through CompleteMessage.
            CallBackOnTouch = null;
        }
    }

    void ShowTextAnimation(UILabel label, string msg, System.Action cb = null)
    {
        IsMessageComplete = false;

        // The tween is named StoryMess, so SkipMessage can stop it by that name.
        iTween.ValueTo(this.gameObject, iTween.Hash(
                "name", "StoryMess",
                "from", 0,
                "to", msg.Length,
                "time", msg.Length * secondsPerCharacter * 0.3,
                "onupdate", (System.Action<float>)(value =>
                {
                    // A sound plays only on updates that reveal new characters, and only for the
                    // last one, at index value - 1. Newline characters play no sound.
                    if (label.text.Length < (int)value)
                    {
                        int stringIndexOld = (int)value - 1;
                        if (stringIndexOld < 0)
                            stringIndexOld = 0;

                        Debug.Log("   tm:" + stringIndexOld + "     intval" + (int)value);
                        var resulteString = msg.Substring(stringIndexOld, 1);
                        if (resulteString != "\n")
                            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_STORY_MESSAGE, false, true);
                    }
                    // The label shows the first (int)value characters, so at value 3.7 it shows
                    // three.
                    label.text = msg.Substring(0, (int)value);
                }),
                "onupdatetarget", this.gameObject,
                "oncomplete", (System.Action<float>)(value =>
                {
                    // Sets the full text in case the last update fell short of msg.Length, then
                    // runs the caller's callback.
                    label.text = msg;
                    if (cb != null)
                        cb();
                }),
                "oncompletetarget", this.gameObject
           )
       );

    }

    void MoveMonsterIcon(MonsterEffectType order)
    {
        Hashtable hs = new Hashtable();
        switch (order)
        {
            case MonsterEffectType.MONEFFECT_IN:
                // IN starts the icon 700 units left of centre and slides it to 0 over 1.5 seconds.
                // OUT slides it from 0 to 700.
                Util.SetLocalX(MonsterIcon.transform, -700);
                hs.Add("x", 0);
                hs.Add("time", 1.5f);
                hs.Add("islocal", true);
                hs.Add("oncompletetarget", this.gameObject);
                // iTween calls CompleteAnimation by name on this object when the move ends, which
                // releases the wait added in PlayAnimation.
                hs.Add("oncomplete", "CompleteAnimation");
                iTween.MoveTo(MonsterIcon, hs);
                break;

            case MonsterEffectType.MONEFFECT_OUT:
                Util.SetLocalX(MonsterIcon.transform, 0);
                hs.Add("x", 700);
                hs.Add("time", 1.5f);
                hs.Add("islocal", true);
                hs.Add("oncompletetarget", this.gameObject);
                hs.Add("oncomplete", "CompleteAnimation");
                iTween.MoveTo(MonsterIcon, hs);
                break;

            case MonsterEffectType.MONEFFECT_STAY:
                Util.SetLocalX(MonsterIcon.transform, 0);
                break;

            // DEAD plays the Dead clip and hides the aura. CharaDeadController's callback releases
            // the wait when the clip ends.
            case MonsterEffectType.MONEFFECT_DEAD:
                if (AnimationData[CurrentComma].monsterEffectSoundFlg == true)
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENEMY_DEAD);
                Util.SetLocalX(MonsterIcon.transform, 0);
                myMonsterAura.gameObject.SetActive(false);
                MonsterIcon.GetComponent<CharaDeadController>().CallBackDeadAnime = () => { WaitingCount--; };
                MonsterIcon.GetComponent<Animation>().Play("Dead");
                break;
        }


    }

    /// <summary>
    /// Invoked by name as the iTween oncomplete for IN and OUT moves.
    /// </summary>
    void CompleteAnimation()
    {
        WaitingCount--;
    }

    /// <summary>
    /// The box now shows the arrow and has no pending touch action, so the next touch dismisses it.
    /// </summary>
    void CompleteMessage()
    {
        IsMessageComplete = true;
        CallBackOnTouch = null;
        MessageArrow.gameObject.SetActive(true);
    }

    void SkipMessage()
    {
        // Stops the typing tween, then does what its completion would: shows the full text and
        // calls CompleteMessage.
        iTween.StopByName(this.gameObject, "StoryMess");
        MessageText.text = StoryMessage;
        CompleteMessage();
    }

    void PlayLightEffect()
    {
        Effects[1].Play();
        // For monster images, this swaps the icon to the pre-evolution monster before the flash.
        // The flash callback later swaps it back to imgId.
        if (AnimationData[CurrentComma].imgCategoryId == (int)StoryImageType.IMAGE_MONSTER)
            ChangeMonsterIcon(GetBeforeEvoMonsterId(AnimationData[CurrentComma].imgId));
    }

    void PlayJanEffect()
    {
        Effects[1].Play();
    }
    void PlayThunderEffect(bool NotMessage)
    {
        // The sound plays only when the entry's effectSoundFlg is set.
        if (AnimationData[CurrentComma].effectSoundFlg == true)
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_AROUSAL_TREMBLE, true);
        myMonsterAura.gameObject.SetActive(true);
        int w = 50;

        int h = 50;
        // The aura colour follows the monster's attribute, as worked out in GetAuraColor.
        myMonsterAura.SetAura(MonsterAuraCombo.AuraSize.Big, MonsterAuraCombo.AuraLevel.Strongest, MonsterAuraCombo.AwakenLevel.Hyper, GetAuraColor(AnimationData[CurrentComma].imgId), w, h);
        if (NotMessage)
        {
            // Without a message, the step waits for the ThunderPlay clip, whose callback releases
            // the wait and hides the aura. With a message, the aura stays on, and only the touch
            // holds the step.
            WaitingCount++;
            myMonsterAura.gameObject.GetComponent<ThunderController>().CallBackAfterThunder = () => { WaitingCount--; myMonsterAura.gameObject.SetActive(false); };
            myMonsterAura.gameObject.GetComponent<Animation>().Play("ThunderPlay");
        }

    }

    void ResetMonsterIconPosition()
    {
        Util.SetLocalX(MonsterIcon.transform, 0);
    }

    void PlayEffect(EffectType type)
    {
        switch (type)
        {
            case EffectType.EFFECT_NONE:
                for (int i = 0; i < Effects.Count; i++)
                {
                    Effects[i].gameObject.SetActive(false);
                }
                myMonsterAura.gameObject.SetActive(false);
                break;

            case EffectType.EFFECT_SMOKE_STAY:
                myMonsterAura.gameObject.SetActive(false);
                Effects[0].gameObject.SetActive(true);

                // SMOKE_STAY waits for the smoke only when the step has no message. With a
                // message, it just activates the smoke object.
                if (AnimationData[CurrentComma].messageKey.Equals(string.Empty))
                {
                    WaitingCount++;
                    Effects[0].GetComponent<SmokeController>().CallBackAfterSmokeGone = () =>
                    {
                        WaitingCount--;
                    };
                    Effects[0].Play();
                    Effects[0].GetComponent<Animation>().Play("SmokeInKeep");
                }
                break;

            case EffectType.EFFECT_SMOKE_IN:
                WaitingCount++;
                // The plain smoke variants use a 3 second particle lifetime, and the FAST variants
                // use 1 second.
                Effects[0].startLifetime = 3.0f;
                myMonsterAura.gameObject.SetActive(false);
                Effects[0].gameObject.SetActive(true);
                Effects[0].GetComponent<SmokeController>().CallBackAfterSmokeGone = () =>
                {
                    WaitingCount--;
                };
                Effects[0].Play();
                Effects[0].GetComponent<Animation>().Play("SmokeIn");

                break;

            case EffectType.EFFECT_SMOKE_OUT:
                WaitingCount++;
                Effects[0].startLifetime = 3.0f;
                if (AnimationData[CurrentComma].effectSoundFlg == true)
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_FLASH, false, false, 120);
                myMonsterAura.gameObject.SetActive(false);
                Effects[0].gameObject.SetActive(true);
                Effects[0].GetComponent<SmokeController>().CallBackAfterSmokeGone = () =>
                {
                    WaitingCount--;
                };
                Effects[0].Play();
                Effects[0].GetComponent<Animation>().Play("SmokeOut");
                break;

            case EffectType.EFFECT_SMOKE_OUT_FAST:
                WaitingCount++;
                myMonsterAura.gameObject.SetActive(false);
                Effects[0].startLifetime = 1.0f;
                Effects[0].gameObject.SetActive(true);
                Effects[0].GetComponent<SmokeController>().CallBackAfterSmokeGone = () =>
                {
                    WaitingCount--;
                };
                Effects[0].Play();
                Effects[0].GetComponent<Animation>().Play("SmokeOutFast");

                break;

            case EffectType.EFFECT_SMOKE_IN_FAST:
                WaitingCount++;
                myMonsterAura.gameObject.SetActive(false);
                Effects[0].startLifetime = 1.0f;
                Effects[0].gameObject.SetActive(true);
                Effects[0].GetComponent<SmokeController>().CallBackAfterSmokeGone = () =>
                {
                    WaitingCount--;
                };
                Effects[0].Play();
                Effects[0].GetComponent<Animation>().Play("SmokeInFast");
                break;
            // Trace with imgId A and subMonsterId B: PlayLightEffect shows B first, and
            // CallBackOnFlash switches the icon to A. CallBackFlashEnd releases the wait. When
            // subMonsterId is 0, A is shown throughout.
            case EffectType.EFFECT_EVO_FLASH:
                WaitingCount++;
                myMonsterAura.gameObject.SetActive(false);
                if (AnimationData[CurrentComma].effectSoundFlg == true)
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_FLASH);
                Effects[1].gameObject.SetActive(true);
                Effects[1].GetComponent<FlashController>().CallBackOnFlash = () =>
                {
                    if (AnimationData[CurrentComma].imgCategoryId == (int)StoryImageType.IMAGE_MONSTER)
                        ChangeMonsterIcon(AnimationData[CurrentComma].imgId);
                    Debug.Log("MonsterChangeTime!!!!");
                };
                Effects[1].GetComponent<FlashController>().CallBackFlashEnd = () => { WaitingCount--; };
                PlayLightEffect();
                Debug.Log("Getting animation component from " + Effects[1].gameObject.name);
                Effects[1].gameObject.GetComponent<Animation>().Play("FlashTimeline");
                break;

            // Plays the same flash timeline as EVO_FLASH but never changes the icon.
            case EffectType.EFFECT_JAN_FLASH:
                WaitingCount++;
                myMonsterAura.gameObject.SetActive(false);
                if (AnimationData[CurrentComma].effectSoundFlg == true)
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_FLASH);
                Effects[1].gameObject.SetActive(true);
                Effects[1].GetComponent<FlashController>().CallBackFlashEnd = () => { WaitingCount--; };
                PlayJanEffect();
                Effects[1].gameObject.GetComponent<Animation>().Play("FlashTimeline");
                break;

            case EffectType.EFFECT_ARO_FLASH:
                // All particle effects are hidden before the thunder aura is shown.
                for (int i = 0; i < Effects.Count; i++)
                {
                    Effects[i].gameObject.SetActive(false);
                }
                if (!AnimationData[CurrentComma].messageKey.Equals(string.Empty))
                    PlayThunderEffect(false);
                else
                    PlayThunderEffect(true);
                break;
        }
    }


    string GetMessageByKey(string Key)
    {
        // Unknown keys come back as "...".
        return UIManager.LocalizeKey(Key, "...");
    }

    /// <summary>
    /// Monster images are shown at scale 1, while material and story images use 0.5.
    /// </summary>
    void ChangeMonsterIcon(int MonsterId)
    {
        MonsterIcon.SetActive(true);
        UITexture ut = MonsterIcon.GetComponent<UITexture>();
        ut.alpha = 255;
        MonsterManager.SetMonsterTexture(MonsterId, ut);

        float scale = 1f;
        MonsterIcon.transform.localScale = new Vector3(scale, scale, 1f);
    }
    void ChangeMaterialIcon(int imageId)
    {
        Debug.LogWarning("SEKIBAAAANN");

        MonsterIcon.SetActive(true);
        UITexture ut = MonsterIcon.GetComponent<UITexture>();
        ut.alpha = 255;
        MonsterManager.SetEvolutionMaterialIconTexture(imageId, ut);
        float scale = 0.5f;
        MonsterIcon.transform.localScale = new Vector3(scale, scale, 1f);
    }

    void ChangeStoryIcon(int imageId)
    {
        MonsterIcon.SetActive(true);
        UITexture ut = MonsterIcon.GetComponent<UITexture>();
        ut.alpha = 255;
        SetStoryTexture(imageId, ut);

        float scale = 0.5f;
        MonsterIcon.transform.localScale = new Vector3(scale, scale, 1f);
    }

    /// <summary>
    /// Hides the icon, the message box, the aura and the effects from index 1 on, and stops the
    /// loop sound.
    /// </summary>
    void Reset()
    {
        StopEvoSELoop();
        MonsterIcon.SetActive(false);
        Message.SetActive(false);
        for (int i = 1; i < Effects.Count; i++)
        {
            Effects[i].gameObject.SetActive(false);
        }
        myMonsterAura.gameObject.SetActive(false);
    }

    void PlayBarSE()
    {
    }


    /// <summary>
    /// IsStoryEnd makes the next OnOpening call close the window instead of restarting playback.
    /// </summary>
    void FinishAnimation()
    {
        IsStoryEnd = true;
        Reset();
        BlackSheetUp.PlayReverse();

        BlackSheetDown.PlayReverse();

    }

    void CloseWindow()
    {
        this.Hide();
    }

    void StopEvoSELoop()
    {
        Debug.Log("STOP ARO LOOP SE!!!!");
        GameSoundManager.Instance.stopLoopSe();
    }

    /// <summary>
    /// A nonzero subMonsterId wins: with subMonsterId 12 the result is 12, and with 0 the passed id
    /// is returned.
    /// </summary>
    int GetBeforeEvoMonsterId(int bMonsterId)
    {
        int sub_monsterId = AnimationData[CurrentComma].subMonsterId;
        if (sub_monsterId == 0)
            return bMonsterId;
        else
            return sub_monsterId;
    }

    /// <summary>
    /// Non-monster images and monsters with no master data get Red. Attributes 1 to 5 map to Red,
    /// Blue, Green, Yellow and Purple, so attribute 3 gives Green, and any other value gives Red.
    /// </summary>
    MonsterAuraCombo.AuraColor GetAuraColor(int cMonsterId)
    {
        MonsterAuraCombo.AuraColor auraColor;
        if (AnimationData[CurrentComma].imgCategoryId != (int)StoryImageType.IMAGE_MONSTER)
        {
            auraColor = MonsterAuraCombo.AuraColor.Red;
        }
        else
        {
            monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(cMonsterId);

            if (mmd == null)
            {
                return MonsterAuraCombo.AuraColor.Red;
            }
            int attr = mmd.Attribute;
            Debug.Log("ATTRIBUTE FLASH:" + attr);
            switch (attr)
            {
                case 1:
                    auraColor = MonsterAuraCombo.AuraColor.Red;
                    break;
                case 2:
                    auraColor = MonsterAuraCombo.AuraColor.Blue;
                    break;
                case 3:
                    auraColor = MonsterAuraCombo.AuraColor.Green;
                    break;
                case 4:
                    auraColor = MonsterAuraCombo.AuraColor.Yellow;
                    break;
                case 5:
                    auraColor = MonsterAuraCombo.AuraColor.Purple;
                    break;
                default:
                    auraColor = MonsterAuraCombo.AuraColor.Red;
                    break;
            }
        }

        return auraColor;
    }

    void SetStoryTexture(int imageId, UITexture ut)
    {
        // Pads the id to five digits, so imageId 12 becomes story_00012.
        string imgKey = "story_" + imageId.ToString("D5");
        //load
        Texture tt = AssetManager.LoadGameObject("Images/StoryImages/StoryImages", imgKey, typeof(Texture), false, false, false, false, null) as Texture;

        if (tt != null)
        {
            ut.mainTexture = tt;
        }
        else
        {
            // Falls back to the default monster texture when the story image cannot be loaded.
            ut.mainTexture = MonsterManager.comDefaultMonsterTexture;
        }

        // Frees loaded assets that nothing references any more, such as the texture this label
        // showed before.
        Resources.UnloadUnusedAssets();
    }
}
