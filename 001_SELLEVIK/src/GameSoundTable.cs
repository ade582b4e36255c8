using System;
using System.Collections.Generic;

/// <summary>
/// The game's sound effect table (SoundManagerInterface.SelectTable, before GameSoundManager
/// wakes): every sound of _SOUND_SE, named after it in the sound bundles as the background music
/// is (_SOUND_SE_OK is Sound/se_ok). A sound is of the type that loads it: the rebirth screen's
/// (_SE_REBIRTH_TOP, loaded and unloaded by ScreenRebirthTop), every other one CHAT, which the
/// title loads for all sounds (ScreenDownloadTitle's loadAllSEofType).
/// </summary>
public class GameSoundTable : InternalSoundTable
{
	public override void BuildSoundDictionary(Dictionary<GameSoundManager._SOUND_SE, SoundInfo> dict)
	{
		base.BuildSoundDictionary(dict);
		foreach (GameSoundManager._SOUND_SE se in Enum.GetValues(typeof(GameSoundManager._SOUND_SE)))
		{
			if (se == GameSoundManager._SOUND_SE._SOUND_SE_NONE || se == GameSoundManager._SOUND_SE._SOUND_SE_MAX)
			{
				continue;
			}
			string fileName = "se_" + se.ToString().Substring("_SOUND_SE_".Length).ToLowerInvariant();
			GameSoundManager._SOUND_SE_TYPE type = fileName.StartsWith("se_rebirth_") ? GameSoundManager._SOUND_SE_TYPE._SE_REBIRTH_TOP : GameSoundManager._SOUND_SE_TYPE.CHAT;
			dict[se] = new SoundInfo(fileName, type);
		}
	}
}
