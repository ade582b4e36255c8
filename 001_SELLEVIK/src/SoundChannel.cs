/*
 * One sound-effect slot: an AudioSource added to the given GameObject, plus the manager's record
 * of which effect is loaded and playing, whether it loops or is still loading, and a frame
 * countdown. ReduceWait runs once per manager Update and puts the pitch back to 1 on the
 * countdown's last frame.
 */
using UnityEngine;

public class SoundChannel
{
    public AudioSource channelSe;
    public int playSetWait;
    public bool playSeLoop;
    public GameSoundManager._SOUND_SE loadSeId;
    public GameSoundManager._SOUND_SE playSeId;
    public bool loadingSe;

    public SoundChannel(GameObject _gameObject)
    {
        channelSe = _gameObject.AddComponent<AudioSource>();
        loadSeId = GameSoundManager._SOUND_SE._SOUND_SE_NONE;
        Reset();
    }

    /// <summary>
    /// Leaves loadSeId alone, so the manager can still unload that effect's clip after a stop.
    /// </summary>
    public void Reset()
    {
        playSeId = GameSoundManager._SOUND_SE._SOUND_SE_NONE;
        playSetWait = 0;
        playSeLoop = false;
        loadingSe = false;
    }

    public void ReduceWait()
    {
        if (playSetWait > 0)
        {
            // ピッチ戻し
            if (playSetWait == 1)
            {
                ResetPitch();
            }

            playSetWait--;
        }
    }

    // ピッチ操作
    public void SetPitch(float pitch)
    {
        channelSe.pitch = pitch;
    }

    public void ResetPitch()
    {
        if (channelSe.pitch != 1.0f)
        {
            channelSe.pitch = 1.0f;
        }
    }
}
