/*
 * Bundles the monster-related results of one reward grant: unlocked ability IDs, an information
 * ID, new monsters, soul and orb results, and dropped chunks. The parameterless constructor fills
 * every collection with an empty array or list, so callers can loop without null checks. Members
 * are read-only after construction.
 */
using System;
using System.Collections.Generic;

// ガチャ結果（モンスター）
[Serializable]
public class PrizeMonster
{

    public PrizeMonster()
    {
        unlockAbility = new int[0];
        informationId = 0;
        newMonster = new GachaResultData[0];
        soulMonster = new GachaLimiteBreakData[0];
        orbMonster = new GachaMonster[0];
        soulAddMonster = new GachaLimiteBreakData[0];
        monsterChunk = new List<DungeonDropChunkData>();
    }

    public PrizeMonster(int[] _unlockAbility,
        int _informationId,
        GachaResultData[] _newMonster,
        GachaLimiteBreakData[] _soulMonster,
        GachaMonster[] _orbMonster,
        GachaLimiteBreakData[] _soulAddMonster,
        List<DungeonDropChunkData> _monsterChunk )
    {
        // The passed arrays and list are stored as the same references, so a null argument stays
        // null and later changes to a passed array show through here.
        unlockAbility = _unlockAbility;
        informationId = _informationId;
        newMonster = _newMonster;
        soulMonster = _soulMonster;
        orbMonster = _orbMonster;
        soulAddMonster = _soulAddMonster;
        monsterChunk = _monsterChunk;
    }

    /// <summary>新たに開放された能力ID</summary>
    public int[] unlockAbility { get; private set; }

    /// <summary>お知らせID</summary>
    public int informationId { get; private set; }

    /// <summary>Newモンスター</summary>
    public GachaResultData[] newMonster { get; private set; }

    /// <summary>神化素材付与によってNewモンスターとなったモンスター</summary>
    public GachaLimiteBreakData[] soulMonster { get; private set; }

    /// <summary>新しいオーブによって進化したモンスター</summary>
    public GachaMonster[] orbMonster { get; private set; }

    /// <summary>神化素材付与を行ったが、神化度は変わらなかったもの</summary>
    public GachaLimiteBreakData[] soulAddMonster { get; private set; }

    public List<DungeonDropChunkData> monsterChunk { get; private set; }
}
