using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Static front end over one shared NpSQLite connection, created on first use.
/// </summary>
public class NpLocalDbController
{
    public struct TableInfo
    {
        public string tableName;
        public string primaryKeyName;
        public List<String> fieldNames;

        public TableInfo(
            string tableName,
            string primaryKeyName,
            List<String> fieldNames
            )
        {
            this.tableName = tableName;
            this.primaryKeyName = primaryKeyName;
            this.fieldNames = fieldNames;
        }
    }

    /// <summary>
    /// Passed to the connection as conflictResolutionMode for dictionary inserts.
    /// </summary>
    public const int INSERT_ABORT = 1;
    public const int INSERT_IGNORE = 2;
    public const int INSERT_REPLACE = 3;

    /// <summary>
    /// Only these two values add an ORDER BY in selectRows; any other value leaves the query
    /// without one.
    /// </summary>
    public const int ORDER_BY_ASC = 1;
    public const int ORDER_BY_DESC = 2;

    /// <summary>
    /// The one shared connection; null until getSQLiteConnection first runs and again after
    /// closeConnection.
    /// </summary>
    private static NpSQLite m_db = null;
    private static String dbFileName = "valvador.db";
    private static string allUserKey = "valvador_";
    /// <summary>
    /// null means no per-user part has been chosen; getSQLiteConnection fills it from
    /// generatePerUserKey before opening.
    /// </summary>
    private static string perUserKey = null;
    private static Dictionary<string, TableInfo> tableInfoCache = new Dictionary<string, TableInfo>();

    public static void setDbFileName(string dbFileName)
    {
        // Affects only a connection opened afterwards; an already open m_db keeps its file until
        // closeConnection.
        NpLocalDbController.dbFileName = dbFileName;
    }

    private static string createPath()
    {
        string path = string.Empty;

        // For a file name "local.db" the path is persistentDataPath + "/local.db".
        path = UnityEngine.Application.persistentDataPath + "/" + dbFileName;

        return path;
    }

    /*
     * ユーザー毎に異なるデータを保存したい場合
     */
    public static void setPerUserKey(string perUserKey)
    {
        // Like the file name, this changes only the key used at the next open.
        NpLocalDbController.perUserKey = perUserKey;
    }

    /*
     * SQLiteのPASSWORDを作成
     */
    public static string createKey()
    {
        // The key is allUserKey followed by the key set by setPerUserKey, or else the stored
        // per-device value. For example, "valvador_" plus 8 random characters gives 16 characters.
        String key = NpLocalDbController.allUserKey;

        /*
         * ユーザー毎に異なるデータを保存したい場合は
         * その固有の値を使用する
         */
        key += NpLocalDbController.perUserKey ?? generatePerUserKey();

        // After setPerUserKey("u1") the result is allUserKey + "u1"; with no key set it calls
        // generatePerUserKey, which may write to PlayerPrefs.
        return key;
    }

    /// <summary>
    /// The arguments are used only when no connection exists yet; once m_db is set they are ignored
    /// and the existing connection is returned. A null perUserKey keeps a key set earlier with
    /// setPerUserKey, and only when none was set does it load or create the stored one.
    /// </summary>
    public static NpSQLite getSQLiteConnection(String dbFileName = null, String perUserKey = null)
    {
        if (NpLocalDbController.m_db == null)
        {
            if (dbFileName != null)
            {
                NpLocalDbController.setDbFileName(dbFileName);
            }

            if (perUserKey != null)
            {
                NpLocalDbController.setPerUserKey(perUserKey);
            }
            else
            {
                if (NpLocalDbController.perUserKey == null)
                {
                    NpLocalDbController.setPerUserKey(NpLocalDbController.generatePerUserKey());
                }
            }

            NpLocalDbController.m_db = new NpSQLite();
            NpLocalDbController.m_db.open(createPath(), NpLocalDbController.createKey());
        }

        return NpLocalDbController.m_db;
    }

    /*
     * ユーザー固有のキーをPlayerPrefsから取得し、無ければ生成して暗号化保存する
     */
    private static string generatePerUserKey()
    {
        // The stored value is read from PlayerPrefs under "PerUserKey", with an empty default when
        // absent, and passed through NpAesController.DecryptRJ256.
        string perUserKey = NpAesController.DecryptRJ256(UnityEngine.PlayerPrefs.GetString("PerUserKey", String.Empty));
        // An empty decrypted value triggers a new value from NpUUIDController.randomStr(8), stored
        // through EncryptRJ256 and saved at once, so later runs read the same value back while
        // PlayerPrefs keeps it.
        if (perUserKey == String.Empty)
        {
            perUserKey = NpUUIDController.randomStr(8);
            UnityEngine.PlayerPrefs.SetString("PerUserKey", NpAesController.EncryptRJ256(perUserKey));
            UnityEngine.PlayerPrefs.Save();
        }

        return perUserKey;
    }

    public static void closeConnection()
    {
        // Only an open connection is closed and cleared; after that the next helper call reopens
        // with the current dbFileName and perUserKey.
        if (NpLocalDbController.m_db != null && NpLocalDbController.m_db.IsOpen)
        {
            NpLocalDbController.m_db.close();
            NpLocalDbController.m_db = null;
        }
    }

    /*
     * 識別子をダブルクォートで囲む
     */
    private static string quoteIdentifier(string name)
    {
        if (name == null)
        {
            return null;
        }

        // Wraps the name in double quotes and doubles any quote inside, so my"tbl becomes
        // "my""tbl" and the name cannot end the identifier early.
        return "\"" + name.Replace("\"", "\"\"") + "\"";
    }


    /*********************************テーブル処理*********************************/

    //テーブル存在チェック
    public static bool tableExists(string tableName)
    {
        // The table name is bound as a parameter, not placed in the SQL text, and must match the
        // name stored in sqlite_master exactly.
        string sql = "SELECT COUNT(*) AS cnt FROM sqlite_master WHERE type = 'table' AND name = ?";
        var bindParams = new List<System.Object>();
        bindParams.Add(tableName);

        var result = selectRowSQL(sql, bindParams);
        // cnt goes through ToString before Int32.Parse so it parses whether JSON delivered a
        // number or a string; a null row or a missing cnt yields false.
        if (result != null && result.ContainsKey("cnt") && Int32.Parse(result["cnt"].ToString()) > 0)
        {
            //存在している場合
            return true;
        }

        return false;
    }

    /*********************************カラム処理*********************************/

    /*
     * テーブル情報を返す
     */
    private static List<Dictionary<string, System.Object>> _tableInfo(string tableName)
    {
        string sql = "PRAGMA TABLE_INFO(" + quoteIdentifier(tableName) + ")";
        List<Dictionary<string, System.Object>> data = NpLocalDbController.selectRowsSQL(sql);

        return data;
    }

    /*
     * クエリ実行に使われる可能性のあるテーブル情報をキャッシュ化する目的の処理
     */
    public static TableInfo tableInfo(string tableName)
    {
        TableInfo info;
        if (tableInfoCache.TryGetValue(tableName, out info))
        {
            return info;
        }

        var result = _tableInfo(tableName);

        string primaryKeyName = null;
        List<string> fieldNames = new List<string>();
        foreach (var item in result)
        {
            // pk is 0 for non-key columns and the 1-based position inside the primary key
            // otherwise, so for a composite key only its first column is kept, and a table without
            // one leaves primaryKeyName null.
            if (Int32.Parse(item["pk"].ToString()) == 1)
            {
                primaryKeyName = (string)item["name"];
            }
            fieldNames.Add((string)item["name"]);
        }

        return new TableInfo(tableName, primaryKeyName, fieldNames);
    }

    /*
     * テーブルの主キー名を返す
     */
    public static string getPrimaryKeyName(string tableName)
    {
        TableInfo info = tableInfo(tableName);
        string columnName = info.primaryKeyName;
        return columnName;
    }

    /*
     * conflictResolutionアルゴリズムが implicit の場合、
     * INSERT文を REPLACE 文に置き換える
     * 基本的には、PKを指定せずにrowidの一意性制約違反を警告なしで常に上書きしたい場合のみ使う
     */
    public static int insertOrReplace(String tableName, Dictionary<string, System.Object> rowData)
    {
        // rowData passes through unchanged; only the conflict mode is fixed to INSERT_REPLACE.
        return insert(tableName, rowData, INSERT_REPLACE);
    }

    /*
     * テーブル名を指定して、データベースレコードを全て削除
     */
    public static void deleteAllRows(String tableName)
    {
        // With no WHERE clause every row is removed while the table itself stays.
        string sql = "DELETE FROM " + quoteIdentifier(tableName);
        NpDebugLogController.Log(sql);

        NpSQLite db = getSQLiteConnection();
        db.execute(sql);
    }

    public static void dropTable(String tableName)
    {
        // IF EXISTS makes a missing table a no-op instead of an SQL error.
        string sql = "DROP TABLE IF EXISTS " + quoteIdentifier(tableName);
        NpSQLite db = getSQLiteConnection();
        db.execute(sql);
    }

    /*
     * テーブル名、カラム名、設定値をそれぞれ指定して、データベースレコードを更新
     */
    public static int update(String tableName, Dictionary<string, System.Object> setData, Dictionary<string, System.Object> conditionData = null)
    {
        int colums = 0;
        NpSQLite db = getSQLiteConnection();
        colums = db.update(tableName, setData, conditionData);
        return colums;
    }

    public static int update(String tableName, string primaryKeyName, Dictionary<string, System.Object> setData)
    {
        // setData must contain primaryKeyName, or the indexer throws KeyNotFoundException. The key
        // column also stays in setData, so for {id:5, name:"x"} the row with id=5 gets name="x"
        // and id written back as 5.
        var conditionData = new Dictionary<string, System.Object>();
        conditionData[primaryKeyName] = setData[primaryKeyName];
        return update(tableName, setData, conditionData);
    }

    /*
     * テーブル名、カラム名、設定値をそれぞれ指定して、データベースレコードを登録
     */
    public static int insert(String tableName, String[] fields, System.Object[] values)
    {
        // The two arrays are paired by index, so differing lengths are rejected before any
        // connection is opened.
        if (fields.Length != values.Length)
        {
            throw new System.Exception("SQLite.insert unmatch number fields and values");
        }

        int insertRowId = -1;

        NpSQLite db = getSQLiteConnection();
        insertRowId = db.insert(tableName, fields, values);
        return insertRowId;
    }

    public static int insert(String tableName, Dictionary<string, System.Object> data, int conflictResolutionMode = INSERT_ABORT)
    {
        int insertRowId = -1;

        NpSQLite db = getSQLiteConnection();
        insertRowId = db.insert(tableName, data, conflictResolutionMode);
        return insertRowId;
    }

    /*
     * テーブル名、検索条件データを指定して、データベースレコードを削除
     */
    public static int delete(String tableName, Dictionary<string, System.Object> conditionData = null)
    {
        int colums = -1;

        NpSQLite db = getSQLiteConnection();
        colums = db.delete(tableName, conditionData);
        return colums;
    }

    public static List<Dictionary<string, System.Object>> selectRowsSQL(String query, List<System.Object> bindParams = null)
    {
        var dicList = new List<Dictionary<string, System.Object>>();

        NpSQLite db = getSQLiteConnection();
        dicList = db.selectRows(query, bindParams);
        return dicList;
    }

    /*
     * テーブル名、検索カラム名、検索条件データ、orderbyフラグを指定して、データベースレコードを取得
     */
    public static List<Dictionary<string, System.Object>> selectRows(String tableName, List<String> searchParams, Dictionary<string, System.Object> conditionData = null, int orderby = ORDER_BY_ASC)
    {
        // Builds SELECT with searchParams joined by commas, the quoted table, an optional WHERE of
        // key=? terms joined by AND, and ORDER BY on the primary key. For searchParams [id,name],
        // table items, conditionData {kind:1} and ORDER_BY_ASC with key id, the query is SELECT
        // id,name FROM "items" WHERE kind=? ORDER BY id ASC with bound [1]. Columns and condition
        // keys are inserted as given, unquoted.
        var dicList = new List<Dictionary<string, System.Object>>();

        var bindParams = new List<object>();

        StringBuilder sb = new StringBuilder();

        sb.Append("SELECT ");

        bool first = true;
        foreach (string param in searchParams)
        {
            if (first)
            {
                first = false;
            }
            else
            {
                sb.Append(",");
            }

            sb.Append(param);
        }

        sb.Append(" FROM ");
        sb.Append(quoteIdentifier(tableName));

        if (conditionData != null && conditionData.Count > 0)
        {
            sb.Append(" WHERE ");

            first = true;

            foreach (KeyValuePair<string, System.Object> item in conditionData)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(" AND ");
                }

                sb.Append(item.Key);
                sb.Append("=?");

                bindParams.Add(item.Value);
            }
        }

        // This lookup runs before the SELECT; a table with no primary key gets no ORDER BY
        // whatever orderby says.
        var primaryKeyName = getPrimaryKeyName(tableName);
        if (orderby == ORDER_BY_ASC && primaryKeyName != null)
        {
            sb.Append(" ORDER BY ");
            sb.Append(primaryKeyName);
            sb.Append(" ASC ");
        }
        else if (orderby == ORDER_BY_DESC && primaryKeyName != null)
        {
            sb.Append(" ORDER BY ");
            sb.Append(primaryKeyName);
            sb.Append(" DESC ");
        }

        string query = sb.ToString();

        NpSQLite db = getSQLiteConnection();
        dicList = db.selectRows(query, bindParams);
        return dicList;
    }

    /*
     * SQL文とバインドパラメータを指定して、データベースレコードを取得
     */
    public static Dictionary<string, System.Object> selectRowSQL(String query, List<System.Object> bindParams = null)
    {
        Dictionary<string, System.Object> data;
        NpSQLite db = getSQLiteConnection();
        data = db.selectRow(query, bindParams);
        return data;
    }

    /*
     * テーブル名、検索カラム名、検索条件データを指定して、データベースレコードを取得
     */
    public static Dictionary<string, System.Object> selectRow(String tableName, List<String> searchParams, Dictionary<string, System.Object> conditionData = null)
    {
        // Builds the same SELECT and WHERE as selectRows but without ORDER BY, so nothing here
        // decides which row comes back when several match.
        var data = new Dictionary<string, System.Object>();

        var bindParams = new List<object>();

        StringBuilder sb = new StringBuilder();

        sb.Append("SELECT ");

        bool first = true;
        foreach (string param in searchParams)
        {
            if (first)
            {
                first = false;
            }
            else
            {
                sb.Append(",");
            }

            sb.Append(param);
        }

        sb.Append(" FROM ");
        sb.Append(quoteIdentifier(tableName));

        if (conditionData != null && conditionData.Count > 0)
        {
            sb.Append(" WHERE ");

            first = true;

            foreach (KeyValuePair<string, System.Object> item in conditionData)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(" AND ");
                }

                sb.Append(item.Key);
                sb.Append("=?");

                bindParams.Add(item.Value);
            }
        }

        string query = sb.ToString();

        NpSQLite db = getSQLiteConnection();
        data = db.selectRow(query, bindParams);
        return data;
    }

    /// <summary>
    /// The statement runs through execute, outside any transaction unless one was begun.
    /// </summary>
    public static void executeSql(String sql)
    {
        // The text is logged and run as given, with no bound parameters.
        NpDebugLogController.Log(sql);
        NpSQLite db = getSQLiteConnection();
        db.execute(sql);
    }

    /// <summary>
    /// Each transaction helper goes through getSQLiteConnection, so it opens the database if no
    /// connection exists yet.
    /// </summary>
    public static void beginTransaction()
    {
        NpSQLite db = getSQLiteConnection();
        db.begin();
    }

    public static void commitTransaction()
    {
        NpSQLite db = getSQLiteConnection();
        db.commit();
    }

    public static void rollbackTransaction()
    {
        NpSQLite db = getSQLiteConnection();
        db.rollback();
    }

    public static bool isTransaction()
    {
        bool ret = false;
        NpSQLite db = getSQLiteConnection();
        ret = db.isTransaction();
        return ret;
    }
}
