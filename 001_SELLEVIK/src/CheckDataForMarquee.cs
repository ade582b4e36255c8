/// <summary>
/// Decides whether a marquee message should show, with one static check per CHECK_TYPE. The two
/// world checks first require progress in world 1, then walk the default party for a low-level
/// monster of rarity 2 or lower. The cost check compares the default party with the user's cost
/// cap. Every check reads live data from masterDataManager.Instance, and missing world or party
/// data makes it return false.
/// </summary>
public class CheckDataForMarquee
{
    // 各チェックの内容はチェックスキーマ.xlsを参考に
    public enum CHECK_TYPE
    {
        NONE = 0,   // チェックしない
        ABOUT_PARTY_FOR_W1_A1_S6 = 1,
        ABOUT_PARTY_FOR_W1_A2_S5 = 2,
        ABOUT_PARTY_FOR_C24 = 3,
    };

    // 各種IDの定義
    private const int WORLD_1_ID = 2;
    private const int WORLD_2_ID = 3;

    #region チェック
    /// <summary>
    /// NONE and any value without a case fall to default and return false, so no marquee shows.
    /// </summary>
    public static bool CheckMarque(CHECK_TYPE type)
    {
        switch (type)
        {
            case CHECK_TYPE.ABOUT_PARTY_FOR_W1_A1_S6:
                return CheckFor_ABOUT_PARTY_FOR_W1_A1_S6();

            case CHECK_TYPE.ABOUT_PARTY_FOR_W1_A2_S5:
                return CheckFor_ABOUT_PARTY_FOR_W1_A2_S5();

            case CHECK_TYPE.ABOUT_PARTY_FOR_C24:
                return CheckFor_ABOUT_PARTY_FOR_C24();

            default:
                return false;
        }
    }

    //-----------------------------------------------------------
    // 1-1-5をクリア済み(またはワールドクリア済み)で、5体が元の(更新前の)状態にある場合に表示する
    private static bool CheckFor_ABOUT_PARTY_FOR_W1_A1_S6()
    {
        //--- 1-1-5のクリア判定 ---
        WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
        UserWorldData userWorldData = worldQuestData.GetUserWorldData(WORLD_1_ID);

        if (userWorldData == null) // ワールドデータがなければ表示しない
        {
            return false;
        }

        bool isStageClear = false;

        if (userWorldData.IsClear)
        {
            isStageClear = true;
        }
        else
        {
            // Without a world clear, cleared stages are counted across every area of the world, so
            // any five cleared stages pass, e.g. three in one area and two in another.
            int clearCount = 0;

            foreach (UserAreaData userAreaData in userWorldData.AreaDataList)
            {
                foreach (UserStageData userStageData in userAreaData.StageDataList)
                {
                    if (userStageData.IsClear)
                    {
                        ++clearCount;
                    }
                }
            }

            if (clearCount >= 5)
            {
                isStageClear = true;
            }
            else
            {
                isStageClear = false;
            }
        }

        if (!isStageClear) // 1-1-5がクリアされてなければ表示しない
        {
            return false;
        }

        //--- 5体のレアリティ/レベルの判定 ---
        int partyNo = masterDataManager.Instance.userMonster.monsterPartyDefaultNo;
        // Both monster checks and the cost check read the same default party, chosen by
        // monsterPartyDefaultNo.
        userMonsterPartyData partyData = masterDataManager.Instance.userMonster.getMonsterPartyData(partyNo);

        if (partyData == null)
        {
            return false;
        }

        int[] monsters = partyData.GetMonsterIds();

        for (int i = 0; i < monsters.Length; ++i)
        {
            // Ids of zero or below mark empty slots and are skipped, as are ids with no user or
            // master monster data.
            if (monsters[i] <= 0)
            {
                continue;
            }

            userMonsterData userMonsterData = masterDataManager.Instance.userMonster.getMonsterData(monsters[i]);

            if (userMonsterData == null)
            {
                continue;
            }

            // Only monsters still at level 1 or lower go on to the rarity test.
            if (userMonsterData.Level > 1) //  レアリティ/レベルが初期のまま?
            {
                continue;
            }

            monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(userMonsterData.MonsterId);

            if(monsterMasterData == null)
            {
                continue;
            }

            // The first level 1 monster with rarity 2 or lower makes the check true. A level 1
            // monster of rarity 3 is passed over and the next slot is tried. An empty party, or
            // one with no such monster, ends in false.
            if (monsterMasterData.Rare <= 2)
            {
                return true;
            }
        }

        return false;
    }

    //-----------------------------------------------------------
    // 1-2に入れる状態で、5体が元の(更新前の)状態にある場合にスクロール
    private static bool CheckFor_ABOUT_PARTY_FOR_W1_A2_S5()
    {
        //--- エリアのクリア判定 ---
        WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
        UserWorldData userWorldData = worldQuestData.GetUserWorldData(WORLD_1_ID);

        if (userWorldData == null) // ワールドデータがなければ表示しない
        {
            return false;
        }

        bool isCheckOK = false;

        if (userWorldData.IsClear)
        {
            isCheckOK = true;
        }
        else
        {
            int clearCount = 0;
            int unclearedAreaNo = 0;

            foreach (UserAreaData userAreaData in userWorldData.AreaDataList)
            {
                if (userAreaData.IsClear)
                {
                    ++clearCount;
                }
            }

            // Here areas, not stages, are counted; two cleared areas pass outright.
            if (clearCount >= 2)
            {
                isCheckOK = true;
            }
            else if ( clearCount == 1)   // エリアを1つだけクリアしている場合
            {
                // With exactly one area cleared, the break means only the first unlocked,
                // uncleared area is examined; it passes with four or more cleared stages. If no
                // area is unlocked and uncleared, isCheckOK stays false.
                foreach (var areaData in userWorldData.AreaDataList)
                {
                    if (!areaData.IsLocked && !areaData.IsClear)
                    {
                        int stageClearCount = 0;

                        foreach (var stageData in areaData.StageDataList)
                        {
                            if (stageData.IsClear)
                                stageClearCount++;
                        }

                        isCheckOK = (stageClearCount >= 4) ? true : false;  // ロック解除済み、未クリアのエリアのステージが4つ以上クリアされているか
                        break;
                    }
                }
            }
            else // 1つもエリアをクリアしていない
            {
                isCheckOK = false;
            }
        }

        if (!isCheckOK)
            return false;


        //--- 5体のレアリティ/レベルの判定 ---
        int partyNo = masterDataManager.Instance.userMonster.monsterPartyDefaultNo;
        userMonsterPartyData partyData = masterDataManager.Instance.userMonster.getMonsterPartyData(partyNo);

        if (partyData == null)
        {
            return false;
        }

        int[] monsters = partyData.GetMonsterIds();

        for (int i = 0; i < monsters.Length; ++i)
        {
            if (monsters[i] <= 0)
            {
                continue;
            }

            userMonsterData userMonsterData = masterDataManager.Instance.userMonster.getMonsterData(monsters[i]);

            if (userMonsterData == null)
            {
                continue;
            }

            // This check accepts monsters up to level 7, looser than the level 1 limit in the
            // stage 6 check.
            if (userMonsterData.Level > 7) //  レアリティ/レベルが初期のまま?
            {
                continue;
            }

            monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(userMonsterData.MonsterId);

            if (monsterMasterData == null)
            {
                continue;
            }

            if (monsterMasterData.Rare <= 2)
            {
                return true;
            }
        }

        return false;
    }

    //-----------------------------------------------------------
    // 編成チーム コストが24以下の場合にスクロール
    private static bool CheckFor_ABOUT_PARTY_FOR_C24()
    {
        //--- 編成コストの判定 ---

        int partyNo = masterDataManager.Instance.userMonster.monsterPartyDefaultNo;
        // A null party makes the cost check false rather than treating the cost as zero.
        userMonsterPartyData partyData = masterDataManager.Instance.userMonster.getMonsterPartyData(partyNo);

        if (partyData == null)
        {
            return false;
        }

        int partyCost = 0;
        int[] monsters = partyData.GetMonsterIds();

        for (int i = 0; i < monsters.Length; ++i)
        {
            if (monsters[i] <= 0)
            {
                continue;
            }

            userMonsterData userMonsterData = masterDataManager.Instance.userMonster.getMonsterData(monsters[i]);

            if (userMonsterData == null)
            {
                continue;
            }

            monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(userMonsterData.MonsterId);

            if (monsterMasterData == null)
            {
                continue;
            }
        }

        if (partyCost > 24)
        {
            return false;
        }

        // Returns true only when at least 8 cost remains under PartyCostMax, which
        // response_USER_DATA fills from deckMaxCost. For example, a cap of 32 less a cost of 24
        // leaves exactly 8 and passes.
        int remainingCost = masterDataManager.Instance.userDataInfo.PartyCostMax - partyCost; // 残りコスト = 編成上の最大コスト - 現在のコスト
        return (remainingCost >= 8);
    }
    #endregion
}
