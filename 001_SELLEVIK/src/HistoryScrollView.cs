/*
 * Fills a pooled set of history rows under the grid object named "GridHistory" from one of three
 * sources: summon history, received presents, or ability card summon history. Each LoadListItems
 * overload calls PrepareItems to grow or hide pooled rows to match the count, then reaches row
 * parts through fixed child paths with FindPart, writes date, content, rarity and message text,
 * and finally repositions the grid. Rows are reused across calls, so visibility and text set by
 * one load carry into the next unless that overload resets them. SetNotice places the content
 * label at one of two x positions, and ContentText builds the present description for each asset
 * category.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 履歴リストの表示
/// </summary>
public class HistoryScrollView : MonoBehaviour
{
    /// <summary>
    /// Paths are relative to each row prefab; Transform.Find returns null for a missing path, so
    /// FindPart would fail on .gameObject if the prefab layout changes.
    /// </summary>
    private const string DATE_PATH = "wrap/PresentParts/DateBg/T_Date";
    private const string STAR_PATH = "wrap/PresentParts/info_01/ContentsBg1/star";
    private const string RARITY_PATH = "wrap/PresentParts/info_01/ContentsBg1/T_Rarity";
    private const string RARE_TEX_PATH = "wrap/PresentParts/info_01/ContentsBg1/RareTex";
    private const string NOTICE_PATH = "wrap/PresentParts/info_01/ContentsBg1/T_Notice";
    private const string MESSAGE_PATH = "wrap/PresentParts/info_02/ContentsBg1/T_notice";

    /// <summary>
    /// Row pool built by PrepareItems; index i holds the row for source item i. It only grows, and
    /// extra rows are deactivated rather than destroyed.
    /// </summary>
    private List<GameObject> m_itemsList = new List<GameObject>();

    /// <summary>
    /// 召喚履歴
    /// </summary>
    public void LoadListItems(GachaHistoryListItem[] gacha)
    {
        // An empty array still goes through PrepareItems, which hides every pooled row.
        int count = gacha.Length;
        GameObject grid = PrepareItems(count);
        for (int index = 0; index < count; index++)
        {
            GameObject dateObj = FindPart(index, DATE_PATH);
            GameObject starObj = FindPart(index, STAR_PATH);
            GameObject rarityObj = FindPart(index, RARITY_PATH);
            GameObject rareTexObj = FindPart(index, RARE_TEX_PATH);
            GameObject messageObj = FindPart(index, MESSAGE_PATH);
            // Summon rows always pass true, so their content text sits at the shifted x of 170 to
            // leave room for the rarity icon.
            SetNotice(index, gacha[index].ItemName, true);
            rarityObj.SetActive(true);
            starObj.SetActive(true);
            dateObj.GetComponent<UILabel>().text = CalcTimeString.GetLocalTime(gacha[index].GachaTime);
            messageObj.GetComponent<UILabel>().text = string.Empty + gacha[index].GachaName;
            rarityObj.GetComponent<UILabel>().text = string.Empty + gacha[index].Rarity;
            // Summon rows always show the rarity icon; MONSTER entries use the monster icon and
            // every other category uses the weapon icon.
            UIUtil.SetActive(rareTexObj, true);
            if (gacha[index].AssetCategory == AssetData.CATEGORY.MONSTER)
            {
                MonsterManager.SetRarityIcon(rareTexObj, gacha[index].Rarity);
            }
            else
            {
                WeaponManager.SetRarityIcon(rareTexObj, gacha[index].Rarity);
            }
        }
        RepositionGrid(grid);
    }

    /// <summary>
    /// プレゼント受取履歴
    /// </summary>
    public void LoadListItems(PresentListItem[] presentList)
    {
        int count = presentList.Length;
        GameObject grid = PrepareItems(count);
        for (int index = 0; index < count; index++)
        {
            GameObject dateObj = FindPart(index, DATE_PATH);
            GameObject starObj = FindPart(index, STAR_PATH);
            GameObject rarityObj = FindPart(index, RARITY_PATH);
            GameObject messageObj = FindPart(index, MESSAGE_PATH);
            GameObject rareTexObj = FindPart(index, RARE_TEX_PATH);
            PresentListItem present = presentList[index];
            // The icon starts hidden for presents and only the MONSTER case turns it back on.
            UIUtil.SetActive(rareTexObj, false);
            bool isMonster = false;
            // Categories with no rarity hide both the rarity label and the star. MONSTER,
            // MONSTER_CHUNK, ARTIFACT and WEAPON write a rarity number, and only MONSTER shows the
            // icon and shifts the content text.
            switch ((AssetData.CATEGORY)present.AssetCategory)
            {
                case AssetData.CATEGORY.MONSTER:
                    monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(present.AssetValue);
                    rarityObj.GetComponent<UILabel>().text = string.Empty + monster.Rare;
                    UIUtil.SetActive(rareTexObj, true);
                    MonsterManager.SetRarityIcon(rareTexObj, monster.Rare);
                    isMonster = true;
                    break;
                case AssetData.CATEGORY.STAR_PIECE:
                case AssetData.CATEGORY.GAME_MONEY:
                case AssetData.CATEGORY.MATERIAL:
                case AssetData.CATEGORY.MATERIAL_CHUNK:
                case AssetData.CATEGORY.SOUL_CHUNK:
                case AssetData.CATEGORY.SOUL_BERRY:
                    rarityObj.SetActive(false);
                    starObj.SetActive(false);
                    break;
                case AssetData.CATEGORY.MONSTER_CHUNK:
                    // A chunk's rarity comes from the monster it belongs to: the chunk record
                    // gives MonsterId, and that monster's Rare is shown.
                    MonsterChunkTable.MonsterChunkData chunk = MasterDataAssets.GetMonsterChunkRecord(present.AssetValue);
                    monsterMasterData chunkMonster = masterDataManager.Instance.getMonsterMasterData(chunk.MonsterId);
                    rarityObj.GetComponent<UILabel>().text = string.Empty + chunkMonster.Rare;
                    break;
                case AssetData.CATEGORY.MONSTER_EXP:
                case AssetData.CATEGORY.USER_EXP:
                case AssetData.CATEGORY.ABILITY:
                case AssetData.CATEGORY.MANA_LEVELUP:
                case AssetData.CATEGORY.TREASURE_EVENT:
                case AssetData.CATEGORY.MAX_STAMINA:
                case AssetData.CATEGORY.ITEM:
                case AssetData.CATEGORY.TITLE:
                    rarityObj.SetActive(false);
                    starObj.SetActive(false);
                    break;
                case AssetData.CATEGORY.ARTIFACT:
                    ArtifactMasterCache artifact = Singleton<ArtifactManager>.Instance.GetArtifactMaster(present.AssetValue);
                    // When the master lookup returns null, the rarity label keeps whatever text
                    // the reused row already had.
                    if (artifact != null)
                    {
                        rarityObj.GetComponent<UILabel>().text = string.Empty + artifact.Rarity;
                    }
                    break;
                case AssetData.CATEGORY.WEAPON:
                    WeaponMasterCache weapon = Singleton<WeaponManager>.Instance.GetWeaponMaster(present.AssetValue);
                    if (weapon != null)
                    {
                        rarityObj.GetComponent<UILabel>().text = string.Empty + weapon.Rarity;
                    }
                    break;
                default:
                    rarityObj.SetActive(false);
                    starObj.SetActive(false);
                    break;
            }
            // The content text is built after the switch, and isMonster is true only for the
            // MONSTER category.
            SetNotice(index, ContentText(present), isMonster);
            dateObj.GetComponent<UILabel>().text = CalcTimeString.GetLocalTime(present.UpdateTime);
            messageObj.GetComponent<UILabel>().text = string.Empty + present.Message;
        }
        RepositionGrid(grid);
    }

    /// <summary>
    /// アビリティカード召喚履歴
    /// </summary>
    public void LoadListItems(List<ArtifactGachaHistoryData> af_list)
    {
        int count = af_list.Count;
        GameObject grid = PrepareItems(count);
        for (int index = 0; index < count; index++)
        {
            GameObject dateObj = FindPart(index, DATE_PATH);
            GameObject starObj = FindPart(index, STAR_PATH);
            GameObject rarityObj = FindPart(index, RARITY_PATH);
            GameObject messageObj = FindPart(index, MESSAGE_PATH);
            GameObject rareTexObj = FindPart(index, RARE_TEX_PATH);
            // Ability card rows never show the rarity icon, but they always show the rarity number
            // and star.
            UIUtil.SetActive(rareTexObj, false);
            rarityObj.SetActive(true);
            starObj.SetActive(true);
            // The two-character sequence backslash-n is stripped from the theme name and from the
            // time string before formatting.
            UIUtil.SetText(messageObj, af_list[index].gachaThemeName.Replace("\\n", string.Empty));
            UIUtil.SetText(dateObj, CalcTimeString.GetLocalTime(af_list[index].createUnixTime.Replace("\\n", string.Empty)));
            ArtifactMasterCache artifact = Singleton<ArtifactManager>.Instance.GetArtifactMaster(af_list[index].artifactId);
            // If no master entry is found, the content and rarity labels keep the text from the
            // row's earlier use.
            if (artifact != null)
            {
                SetNotice(index, artifact.Name, false);
                UIUtil.SetText(rarityObj, artifact.Rarity.ToString());
            }
        }
        RepositionGrid(grid);
    }

    /// <summary>
    /// 必要な数だけリスト項目を用意し、余った項目は非表示にする
    /// </summary>
    private GameObject PrepareItems(int count)
    {
        // Every pooled row is reactivated first, so rows hidden by a shorter earlier load come
        // back. Then the pool is either grown or trimmed; for example, with 5 pooled rows a count
        // of 3 hides rows 3 and 4, and a count of 7 loads two new widgets under the grid.
        int itemCount = m_itemsList.Count;
        foreach (GameObject item in m_itemsList)
        {
            item.SetActive(true);
        }
        GameObject grid = GameObject.Find("GridHistory");
        if (itemCount < count)
        {
            while (itemCount < count)
            {
                // New rows are parented to the grid transform, and the loop re-reads the pool size
                // after each add.
                UIBase widget = UIManager.LoadCommonWidget("ListPartGachaHistory", null, grid.transform, true);
                m_itemsList.Add(widget.gameObject);
                itemCount = m_itemsList.Count;
            }
        }
        else if (itemCount > count)
        {
            for (int index = itemCount - 1; index >= count; index--)
            {
                m_itemsList[index].SetActive(false);
            }
        }
        return grid;
    }

    private GameObject FindPart(int index, string path)
    {
        return m_itemsList[index].transform.Find(path).gameObject;
    }

    private void RepositionGrid(GameObject grid)
    {
        // Forces an immediate layout so only the active rows are packed without gaps.
        grid.GetComponent<UIGrid>().repositionNow = true;
        grid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// プレゼント内容の表示文字列
    /// </summary>
    private string ContentText(PresentListItem result)
    {
        // Categories that break without assigning text (USER_EXP, ABILITY, MANA_LEVELUP,
        // TREASURE_EVENT, MAX_STAMINA) return an empty string.
        string text = string.Empty;
        switch ((AssetData.CATEGORY)result.AssetCategory)
        {
            case AssetData.CATEGORY.MONSTER:
            case AssetData.CATEGORY.STAR_PIECE:
            case AssetData.CATEGORY.GAME_MONEY:
            case AssetData.CATEGORY.MATERIAL:
            case AssetData.CATEGORY.WEAPON:
                // These categories use Title while ITEM and the chunk or berry categories use
                // AssetTitle; for example Title "Gold" with AssetNum 12000 gives "Gold x 12,000".
                text = string.Format("{0} x {1:#,##0}", result.Title, result.AssetNum);
                break;
            case AssetData.CATEGORY.USER_EXP:
            case AssetData.CATEGORY.ABILITY:
                break;
            case AssetData.CATEGORY.MONSTER_CHUNK:
                MonsterChunkTable.MonsterChunkData chunk = MasterDataAssets.GetMonsterChunkRecord(result.AssetValue);
                string chunkFormat = UIManager.LocalizeKey("PRESENT_ASSET_CATEGORY_CHUNK", "{0} {1} x {2}");
                // The piece name is localized per SortId and falls back to the number itself; for
                // example SortId 3 looks up MONSTER_PIECE_NUMBER_NAME_3 and falls back to "3".
                text = string.Format(chunkFormat, chunk.Name, UIManager.LocalizeKey("MONSTER_PIECE_NUMBER_NAME_" + chunk.SortId, string.Empty + chunk.SortId), result.AssetNum);
                break;
            case AssetData.CATEGORY.MANA_LEVELUP:
            case AssetData.CATEGORY.TREASURE_EVENT:
            case AssetData.CATEGORY.MAX_STAMINA:
                break;
            case AssetData.CATEGORY.ITEM:
            case AssetData.CATEGORY.MATERIAL_CHUNK:
            case AssetData.CATEGORY.SOUL_CHUNK:
            case AssetData.CATEGORY.SOUL_BERRY:
            case AssetData.CATEGORY.TITLE:
                text = string.Format("{0} x {1:#,##0}", result.AssetTitle, result.AssetNum);
                break;
            case AssetData.CATEGORY.ARTIFACT:
                // The fallback format uses n0, which also groups thousands.
                string artifactFormat = UIManager.LocalizeKey("STAGE_CLEAR_REWARD_ARTIFACT", "アビリティカード「{0}」 x {1:n0}");
                text = string.Format(artifactFormat, result.Title, result.AssetNum);
                break;
            default:
                text = string.Format("{0} x {1:#,##0}", result.AssetTitle, result.AssetNum);
                break;
        }
        return text;
    }

    /// <summary>
    /// 内容テキストを設定 モンスターの時はアイコン分右にずらす
    /// </summary>
    private void SetNotice(int index, string text, bool isMonster)
    {
        // Fixed local x positions: 170 leaves room for the monster rarity icon, and 60 is used
        // otherwise.
        float monsterX = 170f;
        float defaultX = 60f;
        GameObject noticeObj = FindPart(index, NOTICE_PATH);
        Transform noticeTransform = noticeObj.transform;
        if (isMonster)
        {
            Util.SetLocalX(noticeTransform, monsterX);
        }
        else
        {
            Util.SetLocalX(noticeTransform, defaultX);
        }
        UIUtil.SetText(noticeObj, text);
    }
}
