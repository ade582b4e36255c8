/*
 * Parses a dungeon drop-chunk reply: three ids plus an optional chunkup object parsed as a gacha
 * result. When chunkup exists, the gacha result's asset info dictionary replaces this object's
 * own.
 */
using System.Collections.Generic;

public class response_WORLD_END_DUNGEON_CHUNK : responseBase
{
    private int monsterChunkId;
    private int chunkNum;
    private int sortId;
    private response_GACHA_PLAY responseStatus;

    public Dictionary<string, AssetBundleVersionInfo> assetInfo = new Dictionary<string, AssetBundleVersionInfo>();

    public response_WORLD_END_DUNGEON_CHUNK(JSONObject json)
    {
        monsterChunkId = json.GetInt("monsterChunkId", 0);
        chunkNum = json.GetInt("chunkNum", 0);
        sortId = json.GetInt("sortId", 0);
        JSONObject objChunkup = json.GetJSONObject("chunkup");
        // Without chunkup, responseStatus stays null and assetInfo keeps the empty dictionary
        // created at its declaration.
        if (objChunkup != null)
        {
            responseStatus = new response_GACHA_PLAY(objChunkup);
            assetInfo = responseStatus.assetInfo;
        }
    }

    public DungeonDropChunkData CreateDungeonDropChunkData()
    {
        // This null-filled default is returned when there is no chunkup. Otherwise it is rebuilt
        // with the gacha result, limit-break and orb data.
        DungeonDropChunkData data = new DungeonDropChunkData(monsterChunkId, chunkNum, sortId, null, null, null);

        if (responseStatus != null)
        {
            data = new DungeonDropChunkData(monsterChunkId, chunkNum, sortId, responseStatus.CreateGachaResultData(),
                 responseStatus.CreateGachaLimiteBreakData(), responseStatus.CreateGachaOrbData());
        }
        return data;
    }
}
