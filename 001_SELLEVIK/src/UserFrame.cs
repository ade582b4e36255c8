/*
 * Evaluates grade-frame conditions against the player's recorded stats and maps frame numbers to
 * sprite names and colours. GetCurrentProgression reads the counter or counters for a condition's
 * type from masterDataManager's user data or the world map paths. IsConditionCleared compares
 * every returned value with the condition's ConditionValue, and GetClearAndMaxCount tallies this
 * over all conditions of a frame together with the frame's ClearNum. OpenNextFrameDetails opens
 * the challenge popup for the next frame, falling back to the current one. The name helpers clamp
 * the frame to at least 1 and build names either from the frame itself or from its tier, where
 * each run of three frames shares one tier.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserFrame
{
    /// <summary>
    /// Values are cast from FrameConditionType, so the order fixes the numbers: NONE is 0,
    /// ARENA_CLASS is 6 (tested by literal in IsConditionCleared) and CHAMPIONSHIP_FINAL_VICTORY is
    /// 19; reordering or inserting members changes which counter a stored type reads.
    /// </summary>
    public enum ConditionType
    {
        NONE,
        PLAYER_RANK,
        THREE_STAR_EVENT,
        FOUR_STAR_EVENT,
        FIVE_STAR_EVENT,
        SOLO_TOWER,
        ARENA_CLASS,
        TROPHY_COUNT,
        CHALLENGE_STAR,
        WORLD_MAP_CLEAR,
        CHAMPIONSHIP_QUALIFIER_ENTRY,
        CHAMPIONSHIP_QUALIFIER_VICTORY,
        CHAMPIONSHIP_SEMIFINAL_WIN,
        CHAMPIONSHIP_FINAL_TOP_100,
        CHAMPIONSHIP_FINAL_TOP_50,
        MONSTER_SOUL_99,
        GRANDSLAM_TOP,
        SIX_STAR_EVENT,
        OVER_FIVE_EVENT,
        CHAMPIONSHIP_FINAL_VICTORY,
    }

    /// <summary>
    /// Returns one value for each counter to be tested, or null when the needed data is missing or
    /// the type has no case, and null makes the condition count as not cleared.
    /// </summary>
    public static int[] GetCurrentProgression(FrameConditionTable.FrameConditionData data)
    {
        ConditionType type = (ConditionType)data.FrameConditionType;
        switch (type)
        {
            case ConditionType.PLAYER_RANK:
                return new int[] { masterDataManager.Instance.userDataInfo.Lv };

            // ClearEventCountDetail is indexed from the top grade down: index 0 for six-star, 1
            // for five-star, 2 for four-star and 3 for three-star events.
            case ConditionType.THREE_STAR_EVENT:
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail == null)
                {
                    return null;
                }
                // The length check guarantees the index exists, so an array of length 3 yields
                // null for the three-star condition instead of throwing.
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail.Length <= 3)
                {
                    return null;
                }
                return new int[] { masterDataManager.Instance.userDataInfo.ClearEventCountDetail[3] };

            case ConditionType.FOUR_STAR_EVENT:
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail == null)
                {
                    return null;
                }
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail.Length <= 2)
                {
                    return null;
                }
                return new int[] { masterDataManager.Instance.userDataInfo.ClearEventCountDetail[2] };

            case ConditionType.FIVE_STAR_EVENT:
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail == null)
                {
                    return null;
                }
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail.Length <= 1)
                {
                    return null;
                }
                return new int[] { masterDataManager.Instance.userDataInfo.ClearEventCountDetail[1] };
             
            // Six-star reads index 0, so any non-empty array is enough.
            case ConditionType.SIX_STAR_EVENT:
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail == null)
                {
                    return null;
                }
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail.Length <= 0)
                {
                    return null;
                }
                return new int[] { masterDataManager.Instance.userDataInfo.ClearEventCountDetail[0] };


            // Sums the six-star and five-star counts, so it needs at least two elements; with
            // counts [4, 7, ...] it reports 11.
            case ConditionType.OVER_FIVE_EVENT:
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail == null)
                {
                    return null;
                }
                if (masterDataManager.Instance.userDataInfo.ClearEventCountDetail.Length <= 1)
                {
                    return null;
                }
                return new int[] { masterDataManager.Instance.userDataInfo.ClearEventCountDetail[0] + masterDataManager.Instance.userDataInfo.ClearEventCountDetail[1] };

            case ConditionType.SOLO_TOWER:
                return new int[] { masterDataManager.Instance.userDataInfo.SoloTowerClearCount };
            case ConditionType.ARENA_CLASS:
                return new int[] { masterDataManager.Instance.userDataInfo.MaxClassId };

            case ConditionType.TROPHY_COUNT:
                return new int[] { masterDataManager.Instance.userDataInfo.TrophyCount };

            case ConditionType.CHALLENGE_STAR:
                return new int[] { masterDataManager.Instance.userDataInfo.ChallengeStarCount };

            // Returns five values for map path keys 7, 3, 4, 10 and 5, named fire, water, earth,
            // light and dark in the warnings; each is GetLevelProgress() minus one, so a progress
            // of 5 reports 4.
            case ConditionType.WORLD_MAP_CLEAR:
                Dictionary<int, MapPath> paths = WorldMapDataManager.Instance.MapPaths;
                if (paths == null)
                {
                    Debug.LogWarning("Couldnt find Map path info! FORCE LOAD");
                }
                int[] mapClear = new int[5];
                // A missing or null path leaves its slot at 0, and when paths itself is null all
                // five stay 0; since every slot is tested, each of the five paths must reach the
                // threshold.
                if (paths != null)
                {
                    if (paths.ContainsKey(7))
                    {
                        MapPath path = paths [7];
                        if (path != null)
                        {
                            mapClear [0] = path.GetLevelProgress () - 1;
                        }
                    }
                    else
                    {
                        Debug.LogWarning ("no fire path found!");
                    }
                    if (paths.ContainsKey(3))
                    {
                        MapPath path = paths [3];
                        if (path != null)
                        {
                            mapClear [1] = path.GetLevelProgress () - 1;
                        }
                    }
                    else
                    {
                        Debug.LogWarning ("no water path found!");
                    }
                    if (paths.ContainsKey(4))
                    {
                        MapPath path = paths [4];
                        if (path != null)
                        {
                            mapClear [2] = path.GetLevelProgress () - 1;
                        }
                    }
                    else
                    {
                        Debug.LogWarning ("no earth path found!");
                    }
                    if (paths.ContainsKey(10))
                    {
                        MapPath path = paths [10];
                        if (path != null)
                        {
                            mapClear [3] = path.GetLevelProgress () - 1;
                        }
                    }
                    else
                    {
                        Debug.LogWarning ("no light path found!");
                    }
                    if (paths.ContainsKey(5))
                    {
                        MapPath path = paths [5];
                        if (path != null)
                        {
                            mapClear [4] = path.GetLevelProgress () - 1;
                        }
                    }
                    else
                    {
                        Debug.LogWarning ("no dark path found!");
                    }
                }
                return mapClear;

            // The championship cases return a single 0 rather than null when ChampionshipInfo or
            // the stage is absent, so the condition is still evaluated and clears only if
            // ConditionValue is 0 or less.
            case ConditionType.CHAMPIONSHIP_QUALIFIER_ENTRY:
                if (masterDataManager.Instance.userDataInfo.ChampionshipInfo != null)
                {
                    if (masterDataManager.Instance.userDataInfo.ChampionshipInfo.Qualifying != null)
                    {
                        return new int[] { masterDataManager.Instance.userDataInfo.ChampionshipInfo.Qualifying.EntryCount };
                    }
                }
                return new int[1];

            case ConditionType.CHAMPIONSHIP_QUALIFIER_VICTORY:
                if (masterDataManager.Instance.userDataInfo.ChampionshipInfo != null)
                {
                    if (masterDataManager.Instance.userDataInfo.ChampionshipInfo.Qualifying != null)
                    {
                        return new int[] { masterDataManager.Instance.userDataInfo.ChampionshipInfo.Qualifying.TopCount };
                    }
                }
                return new int[1];

            case ConditionType.CHAMPIONSHIP_SEMIFINAL_WIN:
                if (masterDataManager.Instance.userDataInfo.ChampionshipInfo != null)
                {
                    if (masterDataManager.Instance.userDataInfo.ChampionshipInfo.Semifinal != null)
                    {
                        return new int[] { masterDataManager.Instance.userDataInfo.ChampionshipInfo.Semifinal.WinCount };
                    }
                }
                return new int[1];

            case ConditionType.CHAMPIONSHIP_FINAL_TOP_100:
                if (masterDataManager.Instance.userDataInfo.ChampionshipInfo != null)
                {
                    if (masterDataManager.Instance.userDataInfo.ChampionshipInfo.Final != null)
                    {
                        return new int[] { masterDataManager.Instance.userDataInfo.ChampionshipInfo.Final.TopCount };
                    }
                }
                return new int[1];

            case ConditionType.CHAMPIONSHIP_FINAL_TOP_50:
                if (masterDataManager.Instance.userDataInfo.ChampionshipInfo != null)
                {
                    if (masterDataManager.Instance.userDataInfo.ChampionshipInfo.Final != null)
                    {
                        return new int[] { masterDataManager.Instance.userDataInfo.ChampionshipInfo.Final.Top2Count };
                    }
                }
                return new int[1];

            case ConditionType.MONSTER_SOUL_99:
                return new int[] { masterDataManager.Instance.userDataInfo.SoulMaxCount };

            case ConditionType.GRANDSLAM_TOP:
                // Grand slam progress is always reported as a single 0.
                return new int[1];

            case ConditionType.CHAMPIONSHIP_FINAL_VICTORY:
                if (masterDataManager.Instance.userDataInfo.ChampionshipInfo != null)
                {
                    if (masterDataManager.Instance.userDataInfo.ChampionshipInfo.Final != null)
                    {
                        return new int[] { masterDataManager.Instance.userDataInfo.ChampionshipInfo.Final.WinCount };
                    }
                }
                return new int[1];
        }
        // NONE and values outside the listed cases end here with null.
        return null;
    }

    /// <summary>
    /// A condition clears only if every value returned by GetCurrentProgression passes, so one
    /// short slot in the five-slot map case fails the whole condition.
    /// </summary>
    public static bool IsConditionCleared(FrameConditionTable.FrameConditionData data)
    {
        int[] progression = GetCurrentProgression(data);
        if (progression != null)
        {
            for (int i = 0; i < progression.Length; ++i)
            {
                // Type 6 (ARENA_CLASS) inverts the test: each value must be at most
                // ConditionValue, so MaxClassId 2 against 3 clears, while for other types a value
                // of 2 against 3 fails.
                if (data.FrameConditionType == 6)
                {
                    if (progression[i] > data.ConditionValue)
                        return false;
                }
                else
                {
                    if (progression[i] < data.ConditionValue)
                        return false;
                }
            }
            return true;
        }
        // Missing progress counts as not cleared.
        return false;
    }

    /// <summary>
    /// Returns [cleared conditions, total conditions, ClearNum]; an unknown frame gives ClearNum 0,
    /// and a frame without conditions gives 0 and 0 for the counts.
    /// </summary>
    public static int[] GetClearAndMaxCount(int frameId)
    {
        int count = 0;
        int maxCount = 0;
        int clearNum = 0;
        FrameConditionTable.FrameConditionData[] data = MasterDataAssets.GetAllFrameConditionByFrame(frameId);
        FrameTable.FrameData data2 = MasterDataAssets.GetFrameById(frameId);
        if (data2 != null)
        {
            clearNum = data2.ClearNum;
        }
        if (data != null)
        {
            foreach (FrameConditionTable.FrameConditionData d in data)
            {
                maxCount++;
                if (IsConditionCleared(d))
                {
                    count++;
                }
            }
        }
        return new int[] { count, maxCount, clearNum };
    }

    public static void OpenNextFrameDetails(System.Action<Dictionary<string, object>> callback = null)
    {
        //※最後のフレームかどうかの判定
        // MasterDataAssets.GetFrameByIdをするにあたり、frameIdを+1して情報があるか確認をとる。
        FrameTable.FrameData nextFrameData = MasterDataAssets.GetFrameById(masterDataManager.Instance.userDataInfo.FrameId + 1);

        // Frame IDs are assumed consecutive: if FrameId + 1 has no data the player is treated as
        // on the last frame and the current frame is shown instead.
        if (nextFrameData != null)
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("FrameId", masterDataManager.Instance.userDataInfo.FrameId + 1);
            UIManager.ShowModal("PopupGradeChallenge", info, callback);
        }
        else
        {
            // If neither frame has data, no popup opens and this code never passes the callback
            // on.
            FrameTable.FrameData frameData = MasterDataAssets.GetFrameById(masterDataManager.Instance.userDataInfo.FrameId);
            if (frameData != null)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                info.Add("FrameId", masterDataManager.Instance.userDataInfo.FrameId);
                UIManager.ShowModal("PopupGradeChallenge", info, callback);
            }
        }
    }

    /// <summary>
    /// Tier = ((frame - 1) / 3) + 1, so frames 1–3 are tier 1 and 13–15 tier 5; there is no clamp
    /// here, and with C# truncating division frames 0 and -1 also land in tier 1, while -2 and
    /// below or 16 and above get white.
    /// </summary>
    public static Color32 GetFrameEffectColor(int frame)
    {
        int type = ((frame - 1) / 3) + 1;
        switch (type)
        {
            case 1://bronze
                return new Color32(200, 180, 140, 0xff);
            case 2://silver
                return new Color32(180, 200, 255, 0xff);
            case 3://gold
                return new Color32(180, 0, 255, 0xff);
            case 4://platnium
                return new Color32(90, 255, 0, 0xff);
            case 5://dimand
                return new Color32(255, 250, 0, 0xff);
        }
        return new Color32(255, 255, 255, 0xff);
    }

    /// <summary>
    /// Uses the same tiering as GetFrameEffectColor, giving a second colour per tier for the shine
    /// effect.
    /// </summary>
    public static Color32 GetFrameShineEffectColor(int frame)
    {
        int type = ((frame - 1) / 3) + 1;
        switch (type)
        {
            case 1://bronze
                return new Color32(210, 210, 180, 0xff);
            case 2://silver
                return new Color32(150, 170, 255, 0xff);
            case 3://gold
                return new Color32(250, 190, 255, 0xff);
            case 4://platnium
                return new Color32(215, 255, 175, 0xff);
            case 5://dimand
                return new Color32(255, 255, 200, 0xff);
        }
        return new Color32(255, 255, 255, 0xff);
    }

    /// <summary>
    /// Per-frame name padded to three digits: frame 7 gives "GradeFrameIcon_007", and values below
    /// 1 become 1.
    /// </summary>
    public static string GetFrameIconImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        return "GradeFrameIcon_" + (frame).ToString("D3");
    }

    /// <summary>
    /// Per-tier name: frame 8 is tier 3 and gives "GradeTitlePlate_003".
    /// </summary>
    public static string GetFrameCategoryImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        int type = ((frame - 1) / 3) + 1;
        return "GradeTitlePlate_" + (type).ToString("D3");
    }
    /// <summary>
    /// Per-frame name plate sprite, e.g. frame 12 gives "NamePlate_012".
    /// </summary>
    public static string GetNameFrameSprite(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        return "NamePlate_" + (frame).ToString("D3");
    }

    /// <summary>
    /// Per-tier plate background; the clamp keeps the tier at 1 or more.
    /// </summary>
    public static string GetFrameBackgroundImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        int type = ((frame - 1) / 3) + 1;
        return "ProfilePlateBase_" + (type).ToString("D3");
    }

    /// <summary>
    /// Per-tier left plate piece, e.g. frames 4–6 share "ProfilePlateFrameL_002".
    /// </summary>
    public static string GetFrameLeftImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        int type = ((frame - 1) / 3) + 1;
        return "ProfilePlateFrameL_" + (type).ToString("D3");
    }

    /// <summary>
    /// Per-tier right plate piece, matching GetFrameLeftImage.
    /// </summary>
    public static string GetFrameRightImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        int type = ((frame - 1) / 3) + 1;
        return "ProfilePlateFrameR_" + (type).ToString("D3");
    }

    /// <summary>
    /// Per-frame corner part, unlike the per-tier plate pieces around it.
    /// </summary>
    public static string GetFrameCornerImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        return "ProfilePlatePart_" + (frame).ToString("D3");
    }

    /// <summary>
    /// Per-tier name background.
    /// </summary>
    public static string GetFrameBackgroundNameImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        int type = ((frame - 1) / 3) + 1;
        return "ProfilePlateName_" + (type).ToString("D3");
    }

    /// <summary>
    /// Per-frame number plate, e.g. frame 3 gives "ProfilePlateNum_003".
    /// </summary>
    public static string GetFrameBackgroundNumberImage(int frame)
    {
        if (frame < 1)
        {
            frame = 1;
        }
        return "ProfilePlateNum_" + (frame).ToString("D3");
    }

    /// <summary>
    /// Per-tier header title, e.g. frame 10 is tier 4 and gives "HeaderProfileTitle_004".
    /// </summary>
    public static string GetHeaderLeaderTitle(int frameId)
    {
        if (frameId < 1)
        {
            frameId = 1;
        }
        int type = ((frameId - 1) / 3) + 1;
        return "HeaderProfileTitle_" + (type).ToString("D3");
    }

    /// <summary>
    /// Per-tier header background.
    /// </summary>
    public static string GetHeaderBackgroundName(int frameId)
    {
        if (frameId < 1)
        {
            frameId = 1;
        }
        int type = ((frameId - 1) / 3) + 1;
        return "HeaderPlateBase_" + (type).ToString("D3");
    }

    /// <summary>
    /// Per-frame header plate, not tiered.
    /// </summary>
    public static string GetHeaderPlateName(int frameId)
    {
        if (frameId < 1)
        {
            frameId = 1;
        }
        return "HeaderPlate_" + (frameId).ToString("D3");
    }

    /// <summary>
    /// Per-tier footer background.
    /// </summary>
    public static string GetFooterBackgroundName(int frameId)
    {
        if (frameId < 1)
        {
            frameId = 1;
        }
        int type = ((frameId - 1) / 3) + 1;
        return "FooterPlateBase_" + (type).ToString("D3");
    }
}
