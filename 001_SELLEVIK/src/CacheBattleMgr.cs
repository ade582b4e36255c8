/*
 * Keeps one battle's state in a local database table so that an interrupted quest battle can be
 * resumed. InitTable makes sure the table exists with the expected five columns. StartQuestBattle
 * writes the single row under a fixed id, UpdateQuestBattle replaces only its status, and
 * EndQuestBattle blanks it with type NONE. Every read method fetches that same row through
 * GetBattleCache and returns false or an empty string when the row is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////////////////////
/// ローカルキャッシュ（戦闘中のデータを保存可能）
/// 
///     バトル中、オフライン切断された時用に、バトル状態を記憶しておく
///     
/////////////////////////////////////////////////////////////////////////////////////////////////
public class CacheBattleMgr
{
    /// <summary>
    /// Stored as an int in the type column; only QUEST and NONE are written, and only QUEST is
    /// checked, by the methods here.
    /// </summary>
    public enum TYPE
    {
        NONE,
        QUEST,
        PVP,
        COOP,
    }

    /// <summary>
    /// These names both build the CREATE statement and validate an existing table, so renaming one
    /// makes IsTableInvalid drop the old table on the next InitTable.
    /// </summary>
    static private string s_strTableName = "battle_t";
    static private string s_strColumnId = "id";
    static private string s_strColumnType = "type";
    static private string s_strColumnGame = "game";
    static private string s_strColumnSetting = "setting";
    static private string s_strColumnStatus = "status";

    /// <summary>
    /// Every row is written and read under this one fixed key, so the table holds at most one
    /// battle at a time.
    /// </summary>
    static private string s_strBattleCacheId = "_battle_cache_id";


    /// <summary>
    /// The other methods all read or write this table, so it has to exist before they run. An
    /// outdated table is dropped first, which discards any cached battle, and then it is created if
    /// absent.
    /// </summary>
    public static void InitTable()
    {
        if (IsTableInvalid())
        {
            NpLocalDbController.dropTable(s_strTableName);
        }

        if (!NpLocalDbController.tableExists(s_strTableName))
        {
            string strSql =
                      "CREATE TABLE IF NOT EXISTS " + s_strTableName + "( "
                    + s_strColumnId + " text primary key, "
                    + s_strColumnType + " int, "
                    + s_strColumnGame + " text, "
                    + s_strColumnSetting + " text, "
                    + s_strColumnStatus + " text "
                    + ")";

            NpLocalDbController.executeSql(strSql);
        }
    }

    /// <summary>
    /// Returns true only when the table exists but its columns differ from the expected five in
    /// name or order, for example a sixth column, or game and setting swapped. A missing table
    /// counts as valid, so InitTable just creates it.
    /// </summary>
    static private bool IsTableInvalid()
    {
        if (NpLocalDbController.tableExists(s_strTableName))
        {
            NpLocalDbController.TableInfo info = NpLocalDbController.tableInfo(s_strTableName);

            string[] aNameList = info.fieldNames.ToArray();

            if (aNameList.Length != 5)
            {
                return true;
            }

            if (!aNameList[0].Equals(s_strColumnId))
            {
                return true;
            }

            if (!aNameList[1].Equals(s_strColumnType))
            {
                return true;
            }

            if (!aNameList[2].Equals(s_strColumnGame))
            {
                return true;
            }

            if (!aNameList[3].Equals(s_strColumnSetting))
            {
                return true;
            }

            if (!aNameList[4].Equals(s_strColumnStatus))
            {
                return true;
            }
        }

        return false;
    }

    public static void DumpLog()
    {
    }

    /// <summary>
    /// Selects the five columns of the row keyed by the fixed cache id; callers treat a null result
    /// as no cached battle.
    /// </summary>
    static private Dictionary<string, object> GetBattleCache()
    {
        // カラム
        List<string> columns = new List<string>();

        columns.Add(s_strColumnId);
        columns.Add(s_strColumnType);
        columns.Add(s_strColumnGame);
        columns.Add(s_strColumnSetting);
        columns.Add(s_strColumnStatus);

        // 条件
        Dictionary<string, object> condition = new Dictionary<string, object>();
        condition.Add(s_strColumnId, s_strBattleCacheId);

        return NpLocalDbController.selectRow(s_strTableName, columns, condition);
    }

    /// <summary>
    /// After EndQuestBattle the row still exists but its type is NONE, so this returns false until
    /// the next StartQuestBattle.
    /// </summary>
    static public bool CheckQuestBattleRemaining()
    {
        Dictionary<string, object> aBattleData = GetBattleCache();

        if (null != aBattleData)
        {
            if ((int)aBattleData[s_strColumnType] == (int)TYPE.QUEST)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns an empty string both when no row exists and after EndQuestBattle has blanked the
    /// column; the setting and status getters below behave the same way.
    /// </summary>
    static public string GetQuestBattleGame()
    {
        Dictionary<string, object> aBattleData = GetBattleCache();

        if (null != aBattleData)
        {
            return (string)aBattleData[s_strColumnGame];
        }

        return string.Empty;
    }

    static public string GetQuestBattleSetting()
    {
        Dictionary<string, object> aBattleData = GetBattleCache();

        if (null != aBattleData)
        {
            return (string)aBattleData[s_strColumnSetting];
        }

        return string.Empty;
    }

    static public string GetQuestBattleStatus()
    {
        Dictionary<string, object> aBattleData = GetBattleCache();

        if (null != aBattleData)
        {
            return (string)aBattleData[s_strColumnStatus];
        }

        return string.Empty;
    }

    /// <summary>
    /// insertOrReplace overwrites any earlier row because the id is constant, and the status is
    /// reset to empty for the new battle. Returns true when at least one row was inserted or
    /// replaced.
    /// </summary>
    static public bool StartQuestBattle(string strGame, string strSetting)
    {
        // 更新対象のカラムの値一覧
        Dictionary<string, object> aUpdateValues = new Dictionary<string, object>();
        aUpdateValues.Add(s_strColumnId, s_strBattleCacheId);
        aUpdateValues.Add(s_strColumnType, (int)TYPE.QUEST);
        aUpdateValues.Add(s_strColumnGame, strGame);
        aUpdateValues.Add(s_strColumnSetting, strSetting);
        aUpdateValues.Add(s_strColumnStatus, string.Empty);

        // 新規追加or更新する数を受け取る
        int nAffectRowNum = NpLocalDbController.insertOrReplace(s_strTableName, aUpdateValues);

        return (0 < nAffectRowNum);
    }

    /// <summary>
    /// Only the status column changes. Because the update is keyed on the id column, this returns
    /// false when StartQuestBattle has not yet created the row.
    /// </summary>
    static public bool UpdateQuestBattle(string strStatus)
    {
        // 更新対象のカラムの値一覧
        Dictionary<string, object> aUpdateValues = new Dictionary<string, object>();
        aUpdateValues.Add(s_strColumnId, s_strBattleCacheId);
        aUpdateValues.Add(s_strColumnStatus, strStatus);

        // 変更件数を受け取る
        int nAffectRowNum = NpLocalDbController.update(s_strTableName, s_strColumnId, aUpdateValues);

        return (0 < nAffectRowNum);
    }

    /// <summary>
    /// Clears the row rather than deleting it, so later reads find type NONE and empty strings.
    /// Like UpdateQuestBattle, it returns false if no row exists.
    /// </summary>
    static public bool EndQuestBattle()
    {
        // 更新対象のカラムの値一覧
        Dictionary<string, object> aUpdateValues = new Dictionary<string, object>();
        aUpdateValues.Add(s_strColumnId, s_strBattleCacheId);
        aUpdateValues.Add(s_strColumnType, (int)TYPE.NONE);
        aUpdateValues.Add(s_strColumnGame, string.Empty);
        aUpdateValues.Add(s_strColumnSetting, string.Empty);
        aUpdateValues.Add(s_strColumnStatus, string.Empty);

        // 更新件数を受け取る
        int nAffectRowNum = NpLocalDbController.update(s_strTableName, s_strColumnId, aUpdateValues);

        return (0 < nAffectRowNum);
    }
}
