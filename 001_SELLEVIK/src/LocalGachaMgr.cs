/*
 * Serves gacha data locally from a fixed set list and random monster ids. Construct fills the list
 * of LocalGachaSet entries, and SearchGachaSet and CreateGachaLists read from it. PlayGacha
 * charges the player through LocalPlayerMgr and adds each drawn monster through LocalMonsterMgr,
 * both reached through APIAgent.Instance. The other Create methods keep no state: they build
 * listing, history and banner data from random monster master ids or from the user's monster list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class LocalGachaMgr
{
    /// <summary>
    /// Empty until Construct runs; PlayGacha and CreateGachaLists both depend on it being filled.
    /// </summary>
    public List<LocalGachaSet> m_oListGachaSet;

    public LocalGachaMgr()
    {
        m_oListGachaSet = new List<LocalGachaSet>();
    }

    public bool SaveData()
    {
        return false;
    }

    public bool LoadData()
    {
        return false;
    }

    public void Update(float deltaTime)
    {
    }

    public void Construct()
    {
        ConstructGacahSet();
    }

    /// <summary>
    /// Clears first so that repeated Construct calls replace the two sets instead of appending
    /// duplicates. Both sets cost 5, start unlocked and not free, and have a remaining count of 0.
    /// </summary>
    private void ConstructGacahSet()
    {
        m_oListGachaSet.Clear();

        LocalGachaSet set = new LocalGachaSet(31, "レア3以上確定ガチャ", GachaData.GACHA_CATEGORY.GACHA_CATEGORY_RARE, GachaData.GACHA_PRICE.GACHA_PRICE_STAR, 5, false, false, 0);
        set.SetDescription("強化素材出現率UP中");
        m_oListGachaSet.Add(set);
        set = new LocalGachaSet(32, "レア5以上確定ガチャ", GachaData.GACHA_CATEGORY.GACHA_CATEGORY_RARE, GachaData.GACHA_PRICE.GACHA_PRICE_STAR, 5, false, false, 0);
        set.SetDescription("ガチャPtがおまけでついてくる!");
        m_oListGachaSet.Add(set);
    }

    /// <summary>
    /// Linear scan that returns the first set with a matching id, or null if there is none.
    /// </summary>
    public LocalGachaSet SearchGachaSet(int id)
    {
        foreach (LocalGachaSet set in m_oListGachaSet)
        {
            if (set.m_nId == id)
            {
                return set;
            }
        }

        return null;
    }

    /// <summary>
    /// Charges the set price times tryNum up front, so price 5 with 10 draws costs 50, and then
    /// builds one result per draw. Only world-category sets lose remaining count.
    /// </summary>
    public GachaResultData[] PlayGacha(int gachaId, int tryNum)
    {
        LocalGachaSet set = this.SearchGachaSet(gachaId);
        LocalPlayerMgr lpMgr = APIAgent.Instance.GetLocalPlayerMgr();
        lpMgr.UseGameMoneyForUserMaster(set.m_nPrice * tryNum);
        if (set.m_nCategory == GachaData.GACHA_CATEGORY.GACHA_CATEGORY_WORLD)
        {
            set.DecrementNum(tryNum);
        }

        LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();
        // A positive forced id whose master data exists makes every draw return that monster;
        // otherwise each draw picks a random master id.
        int gachaHitMonsterMasterId = APIAgent.Instance.GachaMonsterForLocal;
        monsterMasterData masterData = null;
        if( 0 < gachaHitMonsterMasterId )
        {
            masterData = masterDataManager.Instance.getMonsterMasterData(gachaHitMonsterMasterId);

            if (masterData == null)
            {
                gachaHitMonsterMasterId = 0;
            }
        }

        GachaResultData[] gachaResults = new GachaResultData[tryNum];
        for (int i = 0; i < tryNum; i++)
        {
            int monsterId = (masterData != null) ? masterData.MonsterId : monsterMgr.GetRandomMonsterMasterId();
            int level = 1;
            int skillLevel = 1;
            int monsterId2 = 0;
            int userMonsterId2 = 0;
            // Each listed pair of master ids is normalised so that either id of a pair yields
            // both. A draw of 376 becomes monsterId 20 with monsterId2 376, and both are added to
            // the user's monsters.
            if (monsterId == 20 || monsterId == 376)
            {
                monsterId = 20;
                monsterId2 = 376;
            }
            else if (monsterId == 22 || monsterId == 378)
            {
                monsterId = 22;
                monsterId2 = 378;
            }
            else if (monsterId == 24 || monsterId == 380)
            {
                monsterId = 24;
                monsterId2 = 380;
            }
            else if (monsterId == 26 || monsterId == 382)
            {
                monsterId = 26;
                monsterId2 = 382;
            }
            else if (monsterId == 28 || monsterId == 384)
            {
                monsterId = 28;
                monsterId2 = 384;
            }
            if (monsterId2 > 0)
            {
                userMonsterId2 = monsterMgr.GetMonsterForUserMaster(monsterId2, level, skillLevel);
            }
            int userMonsterId = monsterMgr.GetMonsterForUserMaster(monsterId, level, skillLevel);

            GachaResultData gachaResult = new GachaResultData();
            // Two items are returned only when the second monster was actually added, meaning its
            // user id is positive. The swap keeps the lower master id in item 0, so a draw of 376
            // gives items [20, 376].
            if (userMonsterId2 > 0)
            {
                if (monsterId > monsterId2)
                {
                    int tmp = monsterId;
                    monsterId = monsterId2;
                    monsterId2 = tmp;
                    tmp = userMonsterId;
                    userMonsterId = userMonsterId2;
                    userMonsterId2 = tmp;
                }

                gachaResult.GachaResultItems = new GachaResultItem[2];
                gachaResult.GachaResultItems[1] = new GachaResultItem();
                gachaResult.GachaResultItems[1].MonsterMasterId = monsterId2;
                gachaResult.GachaResultItems[1].UserMonsterId = userMonsterId2;
            }
            else
            {
                gachaResult.GachaResultItems = new GachaResultItem[1];
            }
            gachaResult.GachaResultItems[0] = new GachaResultItem();
            gachaResult.GachaResultItems[0].MonsterMasterId = monsterId;
            gachaResult.GachaResultItems[0].UserMonsterId = userMonsterId;
            gachaResults[i] = gachaResult;
        }

        return gachaResults;
    }

    /// <summary>
    /// Returns one entry that pairs a random hit monster with a base monster picked uniformly from
    /// the user's monster list. The integer Random.Range excludes its upper bound, so the index
    /// stays within 0..Count-1.
    /// </summary>
    public GachaLimiteBreakData[] CreateLimiteBreakData()
    {
        LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();

        GachaLimiteBreakData[] data = new GachaLimiteBreakData[1];
        GachaLimiteBreakData limitData = new GachaLimiteBreakData();
        limitData.HitMonsterId = monsterMgr.GetRandomMonsterMasterId();
        limitData.BaseMonster = masterDataManager.Instance.userMonster.monsterDataList[UnityEngine.Random.Range(0, masterDataManager.Instance.userMonster.monsterDataList.Count)];
        data[0] = limitData;

        return data;
    }

    /// <summary>
    /// Makes the same uniform pick from the user's monster list but returns only that monster's
    /// master id.
    /// </summary>
    public Int32[] CreateOrbMonster()
    {
        int[] data = new Int32[1];
        data[0] = masterDataManager.Instance.userMonster.monsterDataList[UnityEngine.Random.Range(0, masterDataManager.Instance.userMonster.monsterDataList.Count)].MonsterId;

        return data;
    }

    /// <summary>
    /// Produces one GachaList per set, in list order.
    /// </summary>
    public GachaList[] CreateGachaLists()
    {
        LocalGachaSet[] sets = this.m_oListGachaSet.ToArray();

        GachaList[] data = new GachaList[sets.Length];
        for (int i = 0; i < sets.Length; i++)
        {
            data[i] = sets[i].CreateGachaList();
        }

        return data;
    }

    /// <summary>
    /// Keys are theme ids 1 and 2. Each image path pads the monster id to four digits, so monster
    /// 37 gives "Images/QuestMonster/monster_0037".
    /// </summary>
    public Dictionary<int, List<GachaTopMonster>> CreateTopMonsterList(int num)
    {
        Dictionary<int, List<GachaTopMonster>> data = new Dictionary<int, List<GachaTopMonster>>();
        LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();
        for (int themeId = 0; themeId < 2; themeId++ )
        {
            List<GachaTopMonster> monsterList = new List<GachaTopMonster>();
            for (int i = 1; i < num; i++)
            {
                GachaTopMonster gachaTopMonster = new GachaTopMonster();
                gachaTopMonster.monsterId = monsterMgr.GetRandomMonsterMasterId();
                gachaTopMonster.assetbundlePath = "Images/QuestMonster/monster_" + gachaTopMonster.monsterId.ToString("D4");
                monsterList.Add(gachaTopMonster);
            }
            data.Add(themeId + 1, monsterList);
        }

        return data;
    }

    /// <summary>
    /// Draws num independent random ids, so duplicates can occur; a num of zero or less gives an
    /// empty list.
    /// </summary>
    public List<int> CreateMonsterList(int num)
    {
        List<int> data = new List<int>();
        LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();
        for (int i = 0; i < num; i++)
        {
            int monsterId = monsterMgr.GetRandomMonsterMasterId();
            data.Add(monsterId);
        }

        return data;
    }

    /// <summary>
    /// Returns a single banner with id 1, with its image path passed through APIAgent.FixPath.
    /// </summary>
    public GachaBannerItem[] CreateGachaBannerItems()
    {
        GachaBannerItem[] data = new GachaBannerItem[1];
        data[0] = new GachaBannerItem();
        data[0].GachaBannerId = 1;
        data[0].GachaBannerImgName = "sample_banner.png";
        data[0].OpenTime = "2013-12-24 00:00:00";
        data[0].CloseTime = "2020-12-24 00:00:00";
        data[0].GachaBannerImgPath = APIAgent.Instance.FixPath("/img/gacha/banner/sample_banner.png");

        return data;
    }

    /// <summary>
    /// Builds four entries with ids 2000 to 2003, theme and category 2, and a random monster each.
    /// </summary>
    public GachaHistoryListItem[] CreateGachaHistoryListItemForRare()
    {
        LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();
        GachaHistoryListItem[] data = new GachaHistoryListItem[4];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = new GachaHistoryListItem();
            data[i].GachaUserHistoryId = 2000 + i;
            data[i].GachaThemeId = 2;
            data[i].GachaCategory = 2;
            data[i].MonsterMasterId = monsterMgr.GetRandomMonsterMasterId();
            data[i].GachaTime = " 2014-03-17 13:28:23";
        }

        return data;
    }

    /// <summary>
    /// Builds eight entries with ids 1000 to 1007, theme and category 1, and a random monster each.
    /// </summary>
    public GachaHistoryListItem[] CreateGachaHistoryListItemForNormal()
    {
        LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();
        GachaHistoryListItem[] data = new GachaHistoryListItem[8];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = new GachaHistoryListItem();
            data[i].GachaUserHistoryId = 1000 + i;
            data[i].GachaThemeId = 1;
            data[i].GachaCategory = 1;
            data[i].MonsterMasterId = monsterMgr.GetRandomMonsterMasterId();
            data[i].GachaTime = " 2014-03-17 15:28:23";
        }

        return data;
    }

    /// <summary>
    /// Keys run from 0 to 5. Each list holds 0 to 99 random monsters, since the integer
    /// Random.Range excludes 100. Each monster is marked collected when its roll is even, which
    /// happens about half the time.
    /// </summary>
    public Dictionary<int, List<GachaMonster>> CreateGachaMonsterList()
    {
        LocalMonsterMgr monsterMgr = APIAgent.Instance.GetLocalMonsterMgr();

        Dictionary<int, List<GachaMonster>> data = new Dictionary<int, List<GachaMonster>>();
        for (int categoryId = 0; categoryId < 6; categoryId++)
        {
            List<GachaMonster> monsterList = new List<GachaMonster>();
            int num = UnityEngine.Random.Range(0, 100);
            for (int i = 0; i < num; i++)
            {
                GachaMonster gachaMonster = new GachaMonster();
                gachaMonster.monsterId = monsterMgr.GetRandomMonsterMasterId();
                gachaMonster.isCollection = ((UnityEngine.Random.Range(0, 100) % 2) == 0) ? true : false;
                monsterList.Add(gachaMonster);
            }
            data.Add(categoryId, monsterList);
        }

        return data;
    }
}
