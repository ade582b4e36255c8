/*
 * Drives a disc animation, a mana fill sprite and a looping sound whose pitch callers nudge up or
 * down. Show toggles the animator's IsActive flag and starts the loop only once. soundLoopPlaying
 * and soundChannel record whether a loop is on, and Update stops the sound once the animator
 * reports inactive.
 */
using UnityEngine;

public class EnhanceDisc : MonoBehaviour
{
    /// <summary>
    /// Drops are five times the size of raises. From pitch 1, 200 raise calls reach 1.1, and 40
    /// drop calls bring it back to 1.
    /// </summary>
    private const float PITCH_RAISE_AMOUNT = 0.0005f;
    private const float PITCH_DROP_AMOUNT = 0.0025f;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private UISprite manaSprite;
    private bool soundLoopPlaying = false;

    [SerializeField]
    public GameObject disc;

    private int soundChannel = -1;

    private float currentPitch = 1f;

    void Update()
    {
        if (soundLoopPlaying && !anim.GetBool("IsActive"))
        {
            GameSoundManager.Instance.stopLoopSe();
            soundLoopPlaying = false;
        }
    }

    public void Show(bool showState)
    {
        if (anim != null)
        {
            anim.SetBool("IsActive", showState);
        }

        if (showState)
        {
            if (!soundLoopPlaying)
            {
                soundChannel = GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MANA_INFUSE, true, false, 3);
                // A returned channel of -1 means no loop started. The flag then stays false, and
                // the pitch methods do nothing.
                if (soundChannel != -1)
                {
                    soundLoopPlaying = true;
                }
            }
        }
        else
        {
            SetMana(0f);
            StopSe();
        }
    }

    public void SetMana(float fillAmount)
    {
        manaSprite.fillAmount = fillAmount;
    }

    public float GetMana()
    {
        return manaSprite.fillAmount;
    }

    public void SetPitch(float pitch)
    {
        currentPitch = pitch;
        if (soundLoopPlaying)
        {
            GameSoundManager.Instance.SetChannelPitch(soundChannel, currentPitch);
        }
    }

    public void SlowlyRaisePitch()
    {
        if (soundLoopPlaying)
        {
            currentPitch += PITCH_RAISE_AMOUNT;
            GameSoundManager.Instance.SetChannelPitch(soundChannel, currentPitch);
        }
    }

    public void QuicklyDropPitch()
    {
        if (soundLoopPlaying)
        {
            currentPitch -= PITCH_DROP_AMOUNT;
            // Pitch is clamped at zero so that repeated drops never make it negative.
            currentPitch = (currentPitch < 0f) ? 0f : currentPitch;
            GameSoundManager.Instance.SetChannelPitch(soundChannel, currentPitch);
        }
    }

    public void StopSe()
    {
        GameSoundManager.Instance.stopLoopSe();
        soundLoopPlaying = false;
        soundChannel = -1;
    }
}
