/*
 * Fills the sound-effect dictionary from a table chosen at run time: SelectTable stores one
 * InternalSoundTable statically and BuildSoundDictionary forwards to it, doing nothing while none
 * is selected; the base table adds only the NONE entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class InternalSoundTable
{
    public virtual void BuildSoundDictionary(Dictionary<GameSoundManager._SOUND_SE, SoundInfo> dict)
    {
        dict[GameSoundManager._SOUND_SE._SOUND_SE_NONE] = new SoundInfo("", GameSoundManager._SOUND_SE_TYPE._SE_NORMAL);
    }
}

public partial class SoundManagerInterface
{

    static InternalSoundTable internalTable;

    public static void SelectTable(InternalSoundTable table)
    {
        internalTable = table;
    }

    public static void BuildSoundDictionary(Dictionary<GameSoundManager._SOUND_SE, SoundInfo> dict)
    {
        if (null != internalTable)
        {
            internalTable.BuildSoundDictionary(dict);
        }
    }
}
