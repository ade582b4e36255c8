using UnityEngine;

/// <summary>
/// One entry of the sound effect table: the clip's file name and type, and the clip once loaded.
/// </summary>
public class SoundInfo
{
	public string seFileName;
	public GameSoundManager._SOUND_SE_TYPE seType;
	public AudioClip seClip;

	public SoundInfo(string fileName, GameSoundManager._SOUND_SE_TYPE type)
	{
		seFileName = fileName;
		seType = type;
		seClip = null;
	}
}
