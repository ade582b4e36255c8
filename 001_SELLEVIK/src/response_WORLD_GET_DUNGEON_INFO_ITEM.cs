/*
 * Parses the drop contents of one dungeon. A reply with singleEventDropList fills the per-key
 * materialList, monsterList and chunkList maps. Any other reply fills the flat material and
 * monster maps, so the two sets are never both filled. Required items, treasure flags and, when
 * treasure flags exist, treasure event ids are read in either case. Every JSON key used as an id
 * goes through int.Parse, so a non-numeric key throws.
 */
using System.Collections.Generic;

public class response_WORLD_GET_DUNGEON_INFO_ITEM : responseBase
{
    public int dungeonId;
    public Dictionary<int, int> material = new Dictionary<int, int>();
    public Dictionary<int, Dictionary<int, int>> materialList = new Dictionary<int, Dictionary<int, int>>();
    public Dictionary<int, int> monster = new Dictionary<int, int>();
    public Dictionary<int, Dictionary<int, int>> monsterList = new Dictionary<int, Dictionary<int, int>>();
    public Dictionary<int, Dictionary<int, bool>> chunkList = new Dictionary<int, Dictionary<int, bool>>();
    public Dictionary<int, bool> treasuredrop = new Dictionary<int, bool>();
    public List<TreasureItemInfo> treasureinfo = new List<TreasureItemInfo>();
    public List<UserItemData> needItemInfo = new List<UserItemData>();

    public response_WORLD_GET_DUNGEON_INFO_ITEM(int id, JSONObject json)
    {
        dungeonId = id;

        // eventDropListの場合
        if (json.HasField("singleEventDropList"))
        {
            //各ステージの構成アイテム
            JSONObject acList = json.GetJSONObject("singleEventDropList");
            // A list that is present but null or has no keys leaves all three per-key maps empty.
            if (acList != null && !acList.IsNull && acList.keys != null)
            {
                foreach (string key in acList.keys)
                {
                    JSONObject ac = acList.GetJSONObject(key);
                    if (ac != null && !ac.IsNull)
                    {
                        JSONObject m = ac.GetJSONObject("material");
                        Dictionary<int, int> mDict = new Dictionary<int, int>();
                        if (m != null && !m.IsNull && m.keys != null)
                        {
                            foreach (string mkey in m.keys)
                            {
                                mDict.Add(int.Parse(mkey), m.GetInt(mkey, 0));
                            }
                        }
                        // Each non-null event entry adds its key to materialList, monsterList and
                        // chunkList, even when the inner dictionary is empty. The three maps
                        // therefore share the same keys.
                        materialList.Add(int.Parse(key), mDict);

                        JSONObject monster = ac.GetJSONObject("monster");
                        Dictionary<int, int> monsterDict = new Dictionary<int, int>();
                        if (monster != null && !monster.IsNull && monster.keys != null)
                        {
                            foreach (string monsterkey in monster.keys)
                            {
                                monsterDict.Add(int.Parse(monsterkey), monster.GetInt(monsterkey, 0));
                            }
                        }
                        monsterList.Add(int.Parse(key), monsterDict);

                        JSONObject chunk = ac.GetJSONObject("chunk");
                        Dictionary<int, bool> chunkDict = new Dictionary<int, bool>();
                        if (chunk != null && !chunk.IsNull && chunk.keys != null)
                        {
                            foreach (string chunkkey in chunk.keys)
                            {
                                // A chunk flag is true when the server value is 0 and false for
                                // any other value, such as 1. Treasure flags below follow the same
                                // rule.
                                chunkDict.Add(int.Parse(chunkkey), chunk.GetInt(chunkkey, 0) == 0);
                            }
                        }
                        chunkList.Add(int.Parse(key), chunkDict);
                    }
                }
            }
        }
        else
        {
            //各ステージの構成アイテム
            JSONObject m = json.GetJSONObject("material");
            if (m != null && !m.IsNull && m.keys != null)
            {
                foreach (string mkey in m.keys)
                {
                    material.Add(int.Parse(mkey), m.GetInt(mkey, 0));
                }
            }
            //各ステージの構成モンスター
            JSONObject monster = json.GetJSONObject("monster");
            if (monster != null && !monster.IsNull && monster.keys != null)
            {
                foreach (string mkey in monster.keys)
                {
                    this.monster.Add(int.Parse(mkey), monster.GetInt(mkey, 0));
                }
            }
        }

        // Each element of needItemInfo becomes a UserItemData, keeping the server order.
        JSONObject aobj = json.GetJSONObject("needItemInfo");
        if (aobj != null)
        {
            for (int i = 0; i < aobj.Count; ++i)
            {
                needItemInfo.Add(new UserItemData(aobj[i]));
            }
        }

        //トレジャードロップアイテム
        JSONObject t = json.GetJSONObject("treasure");
        if (t != null && !t.IsNull && t.keys != null)
        {
            foreach (string key in t.keys)
            {
                treasuredrop.Add(int.Parse(key), t.GetInt(key, 0) == 0);
            }
        }

        //トレジャードロップ追加情報
        if (treasuredrop.Count > 0)
        {
            JSONObject ti = json.GetJSONObject("treasureInfo");
            // treasureInfo is read only when at least one treasure flag exists and IsProperArray
            // accepts it for treasureEventId. Each entry yields a TreasureItemInfo whose other two
            // values are 0.
            if (ti != null && ti.IsProperArray("treasureEventId"))
            {
                for (int i = 0; i < ti.Count; ++i)
                {
                    treasureinfo.Add(new TreasureItemInfo(ti[i].GetInt("treasureEventId", 0), 0, 0));
                }
            }
        }
    }
}
