/*
 * Forwards SQLite work to a Java plugin class on Android through Unity's JNI bridge, turning C#
 * values into Java strings, lists and maps. The constructor must run first, because it sets the
 * shared static handles for the Unity player, its current activity and the plugin class that every
 * other method calls. open must succeed before execute, selectRow or selectRows, which throw
 * SQLiteException while the database is closed; insert, update and delete do not check. Writes run
 * between begin and commit, and execute calls rollback when the plugin reports failure. Query
 * results come back as JSON text parsed with JsonFx.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using JsonFx.Json;

public class NpAndroidSQLite
{
    /// <summary>
    /// Set only after the plugin's open returns true and cleared by close; execute, selectRow and
    /// selectRows read it to refuse work on a closed database.
    /// </summary>
    private bool _open = false;
    /// <summary>
    /// A single flag, not a depth count: begin sets it and commit or rollback clears it, so after
    /// execute's own commit it reads false even while an outer begin is still pending.
    /// </summary>
    private bool _inTransaction = false;

    /// <summary>
    /// Static, so every instance shares these handles, and each new instance's constructor replaces
    /// them.
    /// </summary>
    private static AndroidJavaObject currentActivity;
    private static AndroidJavaClass player;
    private static AndroidJavaClass plugin;

    public NpAndroidSQLite()
    {
        NpDebugLogController.Log("constructor");
        // UnityPlayer's static currentActivity object is read once here and handed to the plugin's
        // open call.
        player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        plugin = new AndroidJavaClass("jp.sellevik.valvador.plugin.sqlite.NPSQLite");
    }

    private static System.Object lockObj = new System.Object();

    public bool IsOpen
    {
        get { return _open; }
    }

    /// <summary>
    /// Opens through the plugin; on a false result it throws before touching _open, so a closed
    /// instance stays closed.
    /// </summary>
    public void open(string path, string key = null)
    {
        NpDebugLogController.Log("SQLite.oepn path=" + path);
        key = String.Empty;

        bool result = plugin.CallStatic<bool>("open", path, key, currentActivity);
        if (!result)
        {
            throw new SQLiteException("Could not open database file: " + path);
        }

        NpDebugLogController.Log("open result=" + _open);
        this._open = true;
    }

    public void close()
    {
        // The plugin's close is called only while _open is true, but the flag is cleared in every
        // case, so calling close twice makes just one plugin call.
        if (_open)
        {
            plugin.CallStatic("close");
        }

        _open = false;
    }

    /// <summary>
    /// Runs one statement inside its own transaction: begin, execSQL, then commit on success, or
    /// rollback and a SQLiteException carrying the SQL text when execSQL returns false. Every bound
    /// value is sent as a java.lang.String built by Convert.ToString, so 5 travels as "5", 1.5 is
    /// formatted by the current culture and null becomes an empty string rather than SQL NULL.
    /// </summary>
    public void execute(string query, List<System.Object> bindParams = null)
    {
        NpDebugLogController.Log("execute query = " + query);
        if (!_open)
        {
            throw new SQLiteException("SQLite database is not open.");
        }

        begin();

        bool result = false;
        if (bindParams != null)
        {
            AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
            // The ArrayList add method ID is looked up once per call and reused for each element
            // through raw JNI.
            IntPtr listAdd = AndroidJNIHelper.GetMethodID(list.GetRawClass(), "add", "(Ljava/lang/Object;)Z");

            // The one-slot array is refilled each pass; CreateJNIArgArray builds a fresh JNI
            // argument array from it on every call, so no value carries over between elements.
            object[] argsObject = new object[1];
            foreach (var item in bindParams)
            {
                AndroidJavaObject elem = new AndroidJavaObject("java.lang.String", Convert.ToString(item));
                argsObject[0] = elem;
                AndroidJNI.CallObjectMethod(list.GetRawObject(), listAdd, AndroidJNIHelper.CreateJNIArgArray(argsObject));
            }
            result = plugin.CallStatic<bool>("execSQL", query, list);
        }
        else
        {
            // With no bind list the plugin receives a Java null in place of the list.
            result = plugin.CallStatic<bool>("execSQL", query, null);
        }

        if (!result)
        {
            // rollback makes only the endTransaction call, without the submitTransaction step that
            // commit makes first.
            rollback();
            throw new SQLiteException("Could not execute SQL statement. sql=" + query);
        }


        NpDebugLogController.Log("execute end = " + result);

        commit();
    }

    /// <summary>
    /// Copies every entry into a java.util.HashMap of string keys and string values, then calls the
    /// plugin's insertWithOnConflict between begin and commit, passing the conflict mode through
    /// unchanged. The long row id is cast to int unchecked, so an id above Int32.MaxValue wraps:
    /// 2147483648 comes back as -2147483648.
    /// </summary>
    public int insert(String table, Dictionary<string, System.Object> data, int conflictResolutionMode)
    {
        NpDebugLogController.Log("insert table = " + table);

        long insertRowId = -1;

        AndroidJavaObject hashMap = new AndroidJavaObject("java.util.HashMap");
        IntPtr hashMapPut = AndroidJNIHelper.GetMethodID(hashMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
        object[] argsObject = new object[2];

        foreach (KeyValuePair<string, System.Object> item in data)
        {
            AndroidJavaObject key = new AndroidJavaObject("java.lang.String", Convert.ToString(item.Key));
            // Convert.ToString turns 3 into "3" and a null value into an empty string, so every
            // column reaches the plugin as text.
            AndroidJavaObject value = new AndroidJavaObject("java.lang.String", Convert.ToString(item.Value));

            argsObject[0] = key;
            argsObject[1] = value;

            AndroidJNI.CallObjectMethod(hashMap.GetRawObject(), hashMapPut, AndroidJNIHelper.CreateJNIArgArray(argsObject));
        }

        begin();

        insertRowId = plugin.CallStatic<long>("insertWithOnConflict", table, hashMap, conflictResolutionMode);

        commit();

        NpDebugLogController.Log("insert insertRowId = " + insertRowId);

        return (int)insertRowId;
    }

    /// <summary>
    /// Pairs fields[i] with values[i] by index; if values is shorter than fields, values[i] throws
    /// IndexOutOfRangeException before any plugin call. It uses the plugin's plain insert, with no
    /// conflict mode.
    /// </summary>
    public int insert(String table, String[] fields, object[] values)
    {
        NpDebugLogController.Log("insert table = " + table);

        AndroidJavaObject hashMap = new AndroidJavaObject("java.util.HashMap");
        IntPtr hashMapPut = AndroidJNIHelper.GetMethodID(hashMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
        object[] argsObject = new object[2];

        for (int i = 0; i < fields.Length; ++i)
        {
            AndroidJavaObject key = new AndroidJavaObject("java.lang.String", Convert.ToString(fields[i]));
            AndroidJavaObject value = new AndroidJavaObject("java.lang.String", Convert.ToString(values[i]));

            argsObject[0] = key;
            argsObject[1] = value;

            AndroidJNI.CallObjectMethod(hashMap.GetRawObject(), hashMapPut, AndroidJNIHelper.CreateJNIArgArray(argsObject));
        }

        begin();

        long insertRowId = plugin.CallStatic<long>("insert", table, hashMap);

        commit();

        NpDebugLogController.Log("insert insertRowId = " + insertRowId);

        return (int)insertRowId;
    }

    /// <summary>
    /// Sends the query and text-converted parameters to the plugin's selectRow, asking for "json"
    /// output, and deserializes the returned text into one column-name-to-value dictionary. Each
    /// value's type is whatever JsonFx produces for that JSON value, so callers needing a fixed
    /// type should convert it themselves.
    /// </summary>
    public Dictionary<string, System.Object> selectRow(string query, List<System.Object> bindParams = null)
    {
        NpDebugLogController.Log("selectRow sql = " + query);
        if (!_open)
        {
            throw new SQLiteException("SQLite database is not open.");
        }

        String jsonStr = string.Empty;

        if (bindParams != null)
        {
            AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
            IntPtr listAdd = AndroidJNIHelper.GetMethodID(list.GetRawClass(), "add", "(Ljava/lang/Object;)Z");

            object[] argsObject = new object[1];
            foreach (var item in bindParams)
            {
                AndroidJavaObject elem = new AndroidJavaObject("java.lang.String", Convert.ToString(item));
                argsObject[0] = elem;
                AndroidJNI.CallObjectMethod(list.GetRawObject(), listAdd, AndroidJNIHelper.CreateJNIArgArray(argsObject));
            }

            jsonStr = plugin.CallStatic<String>("selectRow", query, list, "json");
        }
        else
        {
            jsonStr = plugin.CallStatic<String>("selectRow", query, null, "json");
        }

        NpDebugLogController.Log("selectRow result = " + jsonStr);

        var dic = JsonReader.Deserialize<Dictionary<string, object>>(jsonStr);

        return dic;
    }

    /// <summary>
    /// Same call pattern as selectRow but against the plugin's selectRows, reading the JSON as an
    /// array of objects.
    /// </summary>
    public List<Dictionary<string, System.Object>> selectRows(string query, List<System.Object> bindParams = null)
    {
        NpDebugLogController.Log("selectRows sql = " + query);
        if (!_open)
        {
            throw new SQLiteException("SQLite database is not open.");
        }

        String jsonStr = string.Empty;

        if (bindParams != null)
        {
            AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
            IntPtr listAdd = AndroidJNIHelper.GetMethodID(list.GetRawClass(), "add", "(Ljava/lang/Object;)Z");

            object[] argsObject = new object[1];
            foreach (var item in bindParams)
            {
                AndroidJavaObject elem = new AndroidJavaObject("java.lang.String", Convert.ToString(item));
                argsObject[0] = elem;
                AndroidJNI.CallObjectMethod(list.GetRawObject(), listAdd, AndroidJNIHelper.CreateJNIArgArray(argsObject));
            }

            jsonStr = plugin.CallStatic<String>("selectRows", query, list, "json");
        }
        else
        {
            jsonStr = plugin.CallStatic<String>("selectRows", query, null, "json");
        }

        NpDebugLogController.Log("selectRows result = " + jsonStr);

        // A reply such as [{"id":1},{"id":2}] yields two dictionaries, copied into the list in the
        // same order.
        var dicList = JsonReader.Deserialize<Dictionary<string, object>[]>(jsonStr);
        var ddd = new List<Dictionary<string, System.Object>>();
        for (int i = 0; i < dicList.Length; ++i)
        {
            ddd.Add(dicList[i]);
        }

        return ddd;
    }

    /// <summary>
    /// Sends the SET values as a string-to-string HashMap and builds a WHERE text of key=? terms
    /// joined by AND, binding the condition values in the same enumeration order. For {id:5,
    /// kind:"a"} the WHERE text is "id=? AND kind=?" and the bound list is ["5","a"]. Keys go into
    /// the SQL as given, unquoted; only values are bound. A null or empty conditionData passes an
    /// empty WHERE text and an empty list. Returns the plugin's count.
    /// </summary>
    public int update(String table, Dictionary<string, System.Object> setData, Dictionary<string, System.Object> conditionData = null)
    {
        NpDebugLogController.Log("update table = " + table);

        AndroidJavaObject hashMap = new AndroidJavaObject("java.util.HashMap");
        IntPtr hashMapPut = AndroidJNIHelper.GetMethodID(hashMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
        object[] argsObject = new object[2];

        foreach (KeyValuePair<string, System.Object> item in setData)
        {
            AndroidJavaObject key = new AndroidJavaObject("java.lang.String", Convert.ToString(item.Key));
            AndroidJavaObject value = new AndroidJavaObject("java.lang.String", Convert.ToString(item.Value));

            argsObject[0] = key;
            argsObject[1] = value;

            AndroidJNI.CallObjectMethod(hashMap.GetRawObject(), hashMapPut, AndroidJNIHelper.CreateJNIArgArray(argsObject));
        }

        var bindParams = new List<object>();
        var whereSb = new StringBuilder();
        if (conditionData != null && conditionData.Count > 0)
        {

            bool first = true;
            foreach (KeyValuePair<string, System.Object> item in conditionData)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    whereSb.Append(" AND ");
                }

                whereSb.Append(item.Key);
                whereSb.Append("=?");

                bindParams.Add(item.Value);
            }
        }

        NpDebugLogController.Log(whereSb.ToString());

        AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
        IntPtr listAdd = AndroidJNIHelper.GetMethodID(list.GetRawClass(), "add", "(Ljava/lang/Object;)Z");

        object[] argsObject2 = new object[1];
        foreach (var item in bindParams)
        {
            AndroidJavaObject elem = new AndroidJavaObject("java.lang.String", Convert.ToString(item));
            argsObject2[0] = elem;
            AndroidJNI.CallObjectMethod(list.GetRawObject(), listAdd, AndroidJNIHelper.CreateJNIArgArray(argsObject2));
        }

        begin();

        int colums = plugin.CallStatic<int>("update", table, hashMap, whereSb.ToString(), list);

        commit();

        NpDebugLogController.Log("update result = " + colums);

        return colums;
    }

    /// <summary>
    /// Builds the WHERE text and bound list exactly as update does, then calls the plugin's delete
    /// between begin and commit and returns its count.
    /// </summary>
    public int delete(String table, Dictionary<string, System.Object> conditionData = null)
    {
        NpDebugLogController.Log("delete table = " + table);

        var bindParams = new List<object>();
        var whereSb = new StringBuilder();
        if (conditionData != null && conditionData.Count > 0)
        {
            bool first = true;
            foreach (KeyValuePair<string, System.Object> item in conditionData)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    whereSb.Append(" AND ");
                }

                whereSb.Append(item.Key);
                whereSb.Append("=?");

                bindParams.Add(item.Value);
            }
        }

        NpDebugLogController.Log("delete where = " + whereSb.ToString());

        AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
        IntPtr listAdd = AndroidJNIHelper.GetMethodID(list.GetRawClass(), "add", "(Ljava/lang/Object;)Z");

        object[] argsObject2 = new object[1];
        foreach (var item in bindParams)
        {
            AndroidJavaObject elem = new AndroidJavaObject("java.lang.String", Convert.ToString(item));
            argsObject2[0] = elem;
            AndroidJNI.CallObjectMethod(list.GetRawObject(), listAdd, AndroidJNIHelper.CreateJNIArgArray(argsObject2));
        }

        begin();

        int colums = plugin.CallStatic<int>("delete", table, whereSb.ToString(), list);

        commit();

        NpDebugLogController.Log("delete result = " + colums);

        return colums;
    }

    public void begin()
    {
        // The flag is set before the plugin call, so it already reads true if beginTransaction
        // throws.
        _inTransaction = true;
        plugin.CallStatic("beginTransaction");
    }

    public void commit()
    {
        // commit makes two plugin calls, submitTransaction then endTransaction; rollback makes
        // only the second, so the two paths differ only by submitTransaction.
        _inTransaction = false;
        plugin.CallStatic("submitTransaction");
        plugin.CallStatic("endTransaction");
    }

    public void rollback()
    {
        _inTransaction = false;
        plugin.CallStatic("endTransaction");
    }

    public bool isTransaction()
    {
        return _inTransaction;
    }
}
