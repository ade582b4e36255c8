/*
 * Holds the background-music state that GameSoundManager reads and updates: the two AudioSources
 * it swaps for cross-fades, the current and previous clips, current and target gains, two kinds of
 * queued next song, and the settings of the song being loaded.
 */
using UnityEngine;


public class BGMSettings
{
	public GameSoundManager._SOUND_BGM playingBgm = GameSoundManager._SOUND_BGM._SOUND_BGM_NONE;
    public GameSoundManager._SOUND_BGM pauseBgm = GameSoundManager._SOUND_BGM._SOUND_BGM_NONE;

	/// <summary>
	/// loadBgmClip names the song whose clip sits in bgmMainClip, and loadReservationBgmClip the
	/// song whose load was last recorded.
	/// </summary>
	public GameSoundManager._SOUND_BGM loadBgmClip = GameSoundManager._SOUND_BGM._SOUND_BGM_NONE;
    public GameSoundManager._SOUND_BGM loadReservationBgmClip = GameSoundManager._SOUND_BGM._SOUND_BGM_NONE;

	public AudioSource channelBgmMain = null;				// メインBGM
    public AudioSource channelBgmSub = null;                // 切り替え用BGM

    public AudioClip bgmMainClip = null;           // 再生中音源
	public AudioClip bgmOldClip = null;            // 切り替え前の音源

    /// <summary>
    /// The current gains move toward the desired ones by 1.5 per second in the manager's Update.
    /// </summary>
    public float volume = 0f;
    public float subVolume = 0;
    public float desiredVolume = 1;
    public float desiredSubVolume = 1;

    /// <summary>
    /// Song started when the main fade-down ends; NONE means nothing is queued.
    /// </summary>
    public GameSoundManager._SOUND_BGM fadeQueuedClip = GameSoundManager._SOUND_BGM._SOUND_BGM_NONE;
    public bool queuedClipShouldFadeIn = false;

    /// <summary>
    /// Song and arguments started once the main source stops on its own.
    /// </summary>
    public GameSoundManager._SOUND_BGM nextQueuedClip = GameSoundManager._SOUND_BGM._SOUND_BGM_NONE;
    public int nextQueuedClipTrack = 0;
    public float nextQueuedClipStartPoint = 0;
    public float nextQueuedClipLoopPoint = 0;
    public bool nextQueuedClipAsyncFlag = false;
    
    /// <summary>
    /// BGMの情報
    /// </summary>
    public string path;
    public string name;
    /// <summary>
    /// track
    /// </summary>
    public int track = -1;
    /// <summary>
    /// trueにするとresourceから読む
    /// </summary>
    public bool isLocal = false;
	/// <summary>
	/// Resourceから読み込んでいるか否か
	/// </summary>
	public bool isOldLocal = false;

    /// <summary>
    /// trueにすると繰り返す
    /// </summary>
    public bool loop = false;
    /// <summary>
    /// ループのポイント
    /// </summary>
    public float loopPoint = 0.0f;
    /// <summary>
    /// うたの始まりのポイント
    /// </summary>
    public float startPoint = 0.0f;
    /// <summary>
    /// Set once playback reaches loopPoint; from then on a wrap to an earlier time jumps back to
    /// loopPoint.
    /// </summary>
    public bool hasLooped = false;
	/// <summary>
	/// 曲を変える際、フェードアウトを行うかどうか
	/// </summary>
	public bool isFadeOutIn = true;

	public bool mute = false;

    /// <summary>
    /// 次曲の読み込み前に呼ぶ
    /// </summary>
    public void ResetForNextSong()
    {
        track = -1;
        isLocal = false;
        loop = false;
        loopPoint = 0.0f;
        startPoint = 0.0f;
        hasLooped = false;
        isFadeOutIn = true;

        path = "";
        name = "";
    }
}
