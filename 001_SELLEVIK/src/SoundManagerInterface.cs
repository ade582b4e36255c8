using UnityEngine;

/// <summary>
/// The rest of SoundManagerInterface (CpSoundManagerBGM.cs holds the sound effect table): the
/// background music tracks.
/// </summary>
public partial class SoundManagerInterface
{
	/// <summary>
	/// True when both name the same track.
	/// </summary>
	public static bool CompareBGMS(GameSoundManager._SOUND_BGM a, GameSoundManager._SOUND_BGM b)
	{
		return a == b;
	}

	/// <summary>
	/// The track's file in the sound bundles, named after the track (_SOUND_BGM_TITLE is
	/// Sound/BGM/bgm_title), played in a loop.
	/// </summary>
	public static void GetBGMSettings(GameSoundManager._SOUND_BGM bgm, BGMSettings settings)
	{
		settings.path = "Sound/BGM/";
		settings.name = "bgm_" + bgm.ToString().Substring("_SOUND_BGM_".Length).ToLowerInvariant();
		settings.loop = true;
	}
}
