/*
 * Plays a piece's legacy animation clips by name. Awake makes sure an Animation component exists,
 * turns off automatic play and registers each assigned clip under its own name; Play relies on
 * that name to look up the clip's state. Looping animations get a random speed drawn from a range,
 * while one-shot animations play at speed 1. The last started state is remembered so that Pause,
 * Unpause and Stop act on it.
 */
using UnityEngine;

public class PieceAnimationManager : MonoBehaviour
{
    #region Members
    [SerializeField]
    private PieceAnimation pieceAnimations;

    /// <summary>
    /// Set by Play and cleared only by Stop; Pause keeps it so Unpause can resume the same clip.
    /// </summary>
    private AnimationState playingAnimationState;
    /// <summary>
    /// Playback time captured by Pause and restored by Unpause.
    /// </summary>
    private float pausedTime;
    #endregion

    #region Unity events
    private void Awake()
    {
        playingAnimationState = null;
        pausedTime = 0f;

        AddAnimationComponent();
        AddAllClips();
    }
    #endregion

    #region Setup
    private void AddAnimationComponent()
    {
        // Reuses an existing Animation component and adds one only when it is missing; setting
        // playAutomatically to false keeps the first clip from starting by itself.
        if(animation == null)
        {
            gameObject.AddComponent<Animation>();
        }

        animation.playAutomatically = false;
    }

    private void AddAllClips()
    {
        AddClip(pieceAnimations.idle);
        AddClip(pieceAnimations.advance);
        AddClip(pieceAnimations.collapse);
        AddClip(pieceAnimations.appear);
        AddClip(pieceAnimations.disappear);
        AddClip(pieceAnimations.damage);
    }

    private void AddClip(AnimationClip clip)
    {
        // Unassigned slots are skipped, so any subset of the six clips may be set.
        if(clip == null)
        {
            return;
        }

        animation.AddClip(clip, clip.name);
    }
    #endregion

    #region Animations
    public void Idle()
    {
        // A new speed between 0.8 and 1.0 is drawn on each call, so pieces looping the same clip
        // drift out of step.
        Play(pieceAnimations.idle, new Range() { min = 0.8f, max = 1.0f }, WrapMode.Loop);
    }

    public void Advance()
    {
        Play(pieceAnimations.advance, new Range() { min = 0.6f, max = 1.0f }, WrapMode.Loop);
    }

    public void Collapse()
    {
        Play(pieceAnimations.collapse, new Range() { min = 0.8f, max = 1.0f }, WrapMode.Loop);
    }

    public void Appear()
    {
        Play(pieceAnimations.appear, 1.0f, WrapMode.Once);
    }
    
    public void Disappear()
    {
        Play(pieceAnimations.disappear, 1.0f, WrapMode.Once);
    }

    public void Damage()
    {
        Play(pieceAnimations.damage, 1.0f, WrapMode.Once);
    }

    private void Play(AnimationClip clip, float speed, WrapMode wrapMode = WrapMode.Default)
    {
        // A missing clip makes the call a no-op and leaves the previously remembered state in
        // place.
        if(clip == null)
        {
            return;
        }

        string clipName = clip.name;

        //Initialize animation state
        AnimationState state = animation[clipName];
        state.speed = speed;
        state.wrapMode = wrapMode;

        animation.Play(clipName);

        //save current playing animation
        playingAnimationState = state;
    }

    private void Play(AnimationClip clip, Range speed, WrapMode wrapMode = WrapMode.Default)
    {
        Play(clip, UnityEngine.Random.Range(speed.min, speed.max), wrapMode);
    }

    public void Stop()
    {
        if(playingAnimationState == null)
        {
            return;
        }

        animation.Stop();

        playingAnimationState = null;
    }

    public void Pause()
    {
        if(playingAnimationState == null)
        {
            return;
        }

        // Stop rewinds the state, so its time is saved first and written back by Unpause before
        // the clip is replayed.
        pausedTime = playingAnimationState.time;

        animation.Stop();
    }

    public void Unpause()
    {
        if(playingAnimationState == null)
        {
            return;
        }

        playingAnimationState.time = pausedTime;

        animation.Play(playingAnimationState.name);

        pausedTime = 0.0f;
    }
    #endregion
}
