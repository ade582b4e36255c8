/*
 * Wraps a native SQLite connection handle reached through NpSQLController. Every query method
 * prepares a statement, binds positional parameters, steps it and finalizes it. execute runs under
 * a static lock shared by all instances and requests a background task around its work. begin adds
 * one more request that commit or rollback ends. Reads turn each row into a dictionary from column
 * name to int, string, double or byte array. The table-form insert, update and delete build quoted
 * SQL with ? placeholders and bind every value as a string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Globalization;

public class NpSQLite {

	/// <summary>
	/// Result codes as returned by SQLite's C API.
	/// </summary>
	const int SQLITE_OK      = 0;
	const int SQLITE_ROW     = 100;
	const int SQLITE_DONE    = 101;

	/// <summary>
	/// SQLite's fundamental column type codes. SQLITE_NULL has no case in the read switches, so
	/// NULL columns are left out of row dictionaries.
	/// </summary>
	const int SQLITE_INTEGER = 1;
	const int SQLITE_FLOAT   = 2;
	const int SQLITE_TEXT    = 3;
	const int SQLITE_BLOB    = 4;
	const int SQLITE_NULL    = 5;

	/// <summary>
	/// Native connection handle filled by open through its out parameter and passed to every native
	/// call.
	/// </summary>
	private IntPtr _db;

	private bool _open;
	public bool IsOpen {
		get { return _open; }
	}
	
	/// <summary>
	/// Tracks only transactions started and ended through begin, commit and rollback. SQL passed
	/// straight to execute doesn't update it.
	/// </summary>
	private bool _inTransaction;

    /// <summary>
    /// Static, so statements from different NpSQLite instances are serialized together.
    /// </summary>
    private static object lockObj = new object();

	public void open(String path, String key = null) {
		NpDebugLogController.Log("SQLite.oepn path=" + path);
		// If opening or keying fails, _open stays false and every later query throws "not open".
		if(NpSQLController.SQLite3Open(path, out _db) != SQLITE_OK){
			throw new SQLiteException("Could not open database file: " + path );
		}
		if(key != null && NpSQLController.SQLite3Key(_db, key) != SQLITE_OK){
			throw new SQLiteException("Could not set key.");
		}
		_open = true;
	}

	public void close() {
		// Guarded by _open, so a second close doesn't close the handle again.
		if(_open) {
			NpSQLController.SQLite3Close(_db);
		}
		_open = false;
	}

    public void execute(String query, List<object> bindParams = null)
    {
        // Requested before the open check. Past that check, each path ends it exactly once: in the
        // finally on failure, or at the end on success.
        NpBackgroundTaskController.callNative_requestStartBackgroundTask(null, null);

        if (!_open)
        {
            throw new SQLiteException("SQLite database is not open.");
        }

        lock (lockObj)
        {
            IntPtr stm = this.Prepare(query);

            if (bindParams != null)
            {
                // Logs the bound values before binding them.
                var_dump(bindParams);
                BindParameters(stm, bindParams);
            }

            // Any step result other than DONE fails here, including ROW, so statements that return
            // rows must go through selectRows or selectRow.
            if (NpSQLController.SQLite3Step(stm) != SQLITE_DONE)
            {
                try
                {
                    // When SQLite reports an error code, the message carries the code, extended
                    // code and text. Otherwise it carries the SQL.
                    if (NpSQLController.SQLite3ErrCode(_db) != SQLITE_OK)
                    {
                        throw new SQLiteException("Could not execute SQL statement. errcode=" +
                                                  NpSQLController.SQLite3ErrCode(_db) + " ex-errcode=" +
                                                  NpSQLController.SQLite3ExtendedErrCode(_db) +
                                                  " errmsg=" + Marshal.PtrToStringAnsi(NpSQLController.SQLite3ErrMsg(_db)));
                    }

                    throw new SQLiteException("Could not execute SQL statement. sql=" + query);
                }
                finally
                {
                    // The statement is finalized before the exception leaves the lock.
                    NpSQLController.SQLite3Finalize(stm);
                    NpBackgroundTaskController.callNative_endBackgroundTask();
                }
            }

            if (bindParams != null)
            {
                NpSQLController.SQLite3Reset(stm);
            }

            this.Finalize(stm);
        }

        NpBackgroundTaskController.callNative_endBackgroundTask();
    }

	public void begin() {
		// _inTransaction is set only after BEGIN succeeds. The extra background-task request stays
		// open until commit or rollback ends it.
		this.execute("BEGIN", null);
		_inTransaction = true;
        NpBackgroundTaskController.callNative_requestStartBackgroundTask(null, null);
    }

    public void commit()
    {
        this.execute("COMMIT", null);
        _inTransaction = false;

        NpBackgroundTaskController.callNative_endBackgroundTask();
    }
	public void rollback() {
        this.execute("ROLLBACK", null);
        _inTransaction = false;

        NpBackgroundTaskController.callNative_endBackgroundTask();
    }
		
	public bool isTransaction() {
		return _inTransaction;
	}

    public int insert(String query, List<object> bindParams = null)
    {
        this.execute(query, bindParams);
        // The rowid of the most recent insert on this connection, returned as an int.
        int insertId = NpSQLController.SQLite3LastInsertRowid(_db);
        return insertId;
    }

    public int update(String query, List<object> bindParams = null)
    {
        this.execute(query, bindParams);
        // Rows changed by the statement just executed.
        int affectedRows = NpSQLController.SQLite3Changes(_db);
        return affectedRows;
    }

    public int delete(String query, List<object> bindParams = null)
    {
        this.execute(query, bindParams);
        int affectedRows = NpSQLController.SQLite3Changes(_db);
        return affectedRows;
    }

	public List<Dictionary<string, object>> selectRows(String query, List<object> bindParams = null) {
		if(!_open) {
			throw new SQLiteException("SQLite database is not open.");
		}			
		
        IntPtr stm = this.Prepare(query);
		
		if(bindParams != null) {
			this.BindParameters(stm, bindParams);
		}
		
        // Column names are read right after prepare, before any step, and are reused as dictionary
        // keys for every row.
        int columns = NpSQLController.SQLite3ColumnCount(stm);
		String[] cols = new String[columns];
		for(int i=0;i<columns;i++){
            cols[i] = Marshal.PtrToStringAnsi(NpSQLController.SQLite3ColumnName(stm, i));
		}

        var rows = new List<Dictionary<string, object>>();

		// Stops on the first result that isn't ROW. DONE and errors both end the loop without an
		// exception.
		while(NpSQLController.SQLite3Step(stm) == SQLITE_ROW) {

            var row = new Dictionary<string, object>();
			for(int i=0;i<columns;i++){
                // Columns of type NULL match no case, so their keys are absent. Callers should
                // test with ContainsKey.
                switch (NpSQLController.SQLite3ColumnType(stm, i)) {
					case SQLITE_INTEGER:
                        row[cols[i]] = NpSQLController.SQLite3ColumnInt(stm, i);
						break;
					case SQLITE_TEXT:
                        row[cols[i]] = Marshal.PtrToStringAnsi(NpSQLController.SQLite3ColumnText(stm, i));
						break;
					case SQLITE_FLOAT:
                        row[cols[i]] = NpSQLController.SQLite3ColumnDouble(stm, i);
						break;
					case SQLITE_BLOB:
						int size = NpSQLController.SQLite3ColumnBytes(stm, i);
                        IntPtr pointer = NpSQLController.SQLite3ColumnBlob(stm, i);
						byte[] blob = new byte[size];
						// The blob pointer is only valid until the next step, so its bytes are
						// copied into managed memory right away.
						Marshal.Copy(pointer, blob, 0, blob.Length);
                        row[cols[i]] = blob;
						break;
				}
			}

            rows.Add(row);
		}
		
		if(bindParams != null) {
            NpSQLController.SQLite3Reset(stm);
        }

		this.Finalize(stm);

		return rows;
	}

    public Dictionary<string, object> selectRow(String query, List<object> bindParams = null)
    {
        if (!_open)
        {
            throw new SQLiteException("SQLite database is not open.");
        }

        IntPtr stm = this.Prepare(query);

        if (bindParams != null)
        {
            this.BindParameters(stm, bindParams);
        }

        int columns = NpSQLController.SQLite3ColumnCount(stm);
        String[] cols = new String[columns];
        for (int i = 0; i < columns; i++)
        {
            cols[i] = Marshal.PtrToStringAnsi(NpSQLController.SQLite3ColumnName(stm, i));
        }

        // Stays null when the query returns no row.
        Dictionary<string, object> row = null;

        // Steps only once, so any rows after the first are ignored.
        if (NpSQLController.SQLite3Step(stm) == SQLITE_ROW)
        {
            row = new Dictionary<string, object>();
            for (int i = 0; i < columns; i++)
            {
                switch (NpSQLController.SQLite3ColumnType(stm, i))
                {
                    case SQLITE_INTEGER:
                        row[cols[i]] = NpSQLController.SQLite3ColumnInt(stm, i);
                        break;
                    case SQLITE_TEXT:
                        row[cols[i]] = Marshal.PtrToStringAnsi(NpSQLController.SQLite3ColumnText(stm, i));
                        break;
                    case SQLITE_FLOAT:
                        row[cols[i]] = NpSQLController.SQLite3ColumnDouble(stm, i);
                        break;
                    case SQLITE_BLOB:
                        int size = NpSQLController.SQLite3ColumnBytes(stm, i);
                        IntPtr pointer = NpSQLController.SQLite3ColumnBlob(stm, i);
                        byte[] blob = new byte[size];
                        Marshal.Copy(pointer, blob, 0, blob.Length);
                        row[cols[i]] = blob;
                        break;
                }
            }
        }

        if (bindParams != null)
        {
            NpSQLController.SQLite3Reset(stm);
        }

        this.Finalize(stm);

        return row;
    }

	public IntPtr Prepare(String query) {
        IntPtr stm;
		
		// A length of -1 makes SQLite read the query up to its terminator. The tail pointer is
		// discarded, so only the first statement in the string is compiled.
		if(NpSQLController.SQLite3PrepareV2(this._db, query, -1, out stm, IntPtr.Zero) != SQLITE_OK) {
            throw new SQLiteException(Marshal.PtrToStringAnsi(NpSQLController.SQLite3ErrMsg(this._db)));
		}
		
        if (NpSQLController.SQLite3ErrCode(_db) != SQLITE_OK)
        {
            throw new SQLiteException("SQLite Prepare failed.");
        }

		return stm;
	}
	
	public void Finalize(IntPtr stmHandle) {
		if(NpSQLController.SQLite3Finalize(stmHandle) != SQLITE_OK) {
			throw new SQLiteException("Could not finalize SQL statement.");
		}
	}
	
	public void BindParameters(IntPtr stm, List<object> Values){
        // Clears earlier bindings first. SQLite parameters are 1-based, hence i + 1 below.
        NpSQLController.SQLite3ClearBindings(stm);
		
		for (int i = 0; i < Values.Count; i++) {
			if(Values[i] == null){
                NpSQLController.SQLite3BindNull(stm, i + 1);
			} else if(Values[i].GetType().ToString() == "System.DateTime") {
                DateTime d = (DateTime)Values[i];
				String s = d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                IntPtr textPtr = Marshal.StringToHGlobalAnsi(s);
                // An IntPtr of -1 is SQLite's transient destructor flag, which makes SQLite copy
                // the text. That is why the unmanaged buffer can be freed on the next line.
                NpSQLController.SQLite3BindText(stm, i + 1, textPtr, -1, new IntPtr(-1));
                Marshal.FreeHGlobal(textPtr);
			} else if(Values[i].GetType().ToString() == "System.Int32") {
				int intVal = (Int32)Values[i];
                NpSQLController.SQLite3BindInt(stm, i + 1, intVal);
			} else if(Values[i].GetType().ToString() == "System.Single") {
				float floatVal = (float)Values[i];
                // Floats are widened and stored as doubles.
                NpSQLController.SQLite3BindDouble(stm, i + 1, floatVal);
			} else if(Values[i].GetType().ToString() == "System.Double") {
				double doubleVal = (double)Values[i];
                NpSQLController.SQLite3BindDouble(stm, i + 1, doubleVal);
			} else if(Values[i].GetType().ToString() == "System.Byte[]") {
				byte[] blobVal = (byte[])Values[i];
                NpSQLController.SQLite3BindBlob(stm, i + 1, blobVal);
			} else {
				// Any other value must be a string. A boxed long or bool here throws an
				// InvalidCastException.
				String s = (String)Values[i];
                IntPtr textPtr = Marshal.StringToHGlobalAnsi(s);
                NpSQLController.SQLite3BindText(stm, i + 1, textPtr, -1, new IntPtr(-1));
                Marshal.FreeHGlobal(textPtr);
            }
		}
	}

    /// <summary>
    /// Table-form calls of the controller. Values go in as their strings, as NpAndroidSQLite sends
    /// them, and the column types convert them. conflictResolutionMode takes the controller's 1
    /// abort, 2 ignore and 3 replace.
    /// </summary>
    public int insert(String table, Dictionary<string, object> data, int conflictResolutionMode)
    {
        // INSERT_IGNORE maps to IGNORE, INSERT_REPLACE to REPLACE, and any other mode to ABORT.
        String conflict = conflictResolutionMode == NpLocalDbController.INSERT_IGNORE ? "IGNORE"
            : conflictResolutionMode == NpLocalDbController.INSERT_REPLACE ? "REPLACE" : "ABORT";
        // A Dictionary enumerates Keys and Values in matching order, so each column lines up with
        // its placeholder.
        var fields = new List<String>(data.Keys);
        var values = new List<object>(data.Values);
        // Example: table user with {id: 5, name: "a"} and mode ignore builds INSERT OR IGNORE INTO
        // "user" ("id","name") VALUES (?,?), binding "5" and "a".
        return this.insert("INSERT OR " + conflict + " INTO " + quote(table) + insertColumns(fields.ToArray()), toStrings(values.ToArray()));
    }

    public int insert(String table, String[] fields, object[] values)
    {
        // fields and values are paired by index, so both arrays must have the same length.
        return this.insert("INSERT INTO " + quote(table) + insertColumns(fields), toStrings(values));
    }

    public int update(String table, Dictionary<string, object> setData, Dictionary<string, object> conditionData = null)
    {
        var sets = new List<String>();
        var values = new List<object>();
        foreach (KeyValuePair<string, object> item in setData)
        {
            // SET values go into the list first. whereClause then appends the condition values,
            // which keeps the binds in placeholder order.
            sets.Add(quote(item.Key) + "=?");
            values.Add(item.Value);
        }
        var bindParams = toStrings(values.ToArray());
        String where = whereClause(conditionData, bindParams);
        // Example: {score: 10} with {id: 3} builds UPDATE "t" SET "score"=? WHERE id=?, binding
        // "10" then "3".
        return this.update("UPDATE " + quote(table) + " SET " + String.Join(",", sets) + where, bindParams);
    }

    public int delete(String table, Dictionary<string, object> conditionData = null)
    {
        var bindParams = new List<object>();
        String where = whereClause(conditionData, bindParams);
        // With no condition there is no WHERE, so every row in the table is deleted.
        return this.delete("DELETE FROM " + quote(table) + where, bindParams);
    }

    private static String quote(String name)
    {
        // Doubles any embedded quote, so my"t becomes "my""t".
        return "\"" + name.Replace("\"", "\"\"") + "\"";
    }

    private static String insertColumns(String[] fields)
    {
        var names = new List<String>();
        var marks = new List<String>();
        foreach (String field in fields)
        {
            names.Add(quote(field));
            marks.Add("?");
        }
        return " (" + String.Join(",", names) + ") VALUES (" + String.Join(",", marks) + ")";
    }

    private static List<object> toStrings(object[] values)
    {
        var list = new List<object>();
        foreach (object value in values)
        {
            // Convert.ToString turns null into an empty string, so these calls never bind SQL
            // NULL. DateTimes here use the current culture rather than the pattern in
            // BindParameters.
            list.Add(Convert.ToString(value));
        }
        return list;
    }

    /// <summary>
    /// Keys are written unquoted as "key=?" joined by " AND ", as NpAndroidSQLite builds them; an
    /// empty condition gives no WHERE.
    /// </summary>
    private static String whereClause(Dictionary<string, object> conditionData, List<object> bindParams)
    {
        if (conditionData == null || conditionData.Count == 0)
        {
            return String.Empty;
        }
        var terms = new List<String>();
        foreach (KeyValuePair<string, object> item in conditionData)
        {
            terms.Add(item.Key + "=?");
            bindParams.Add(Convert.ToString(item.Value));
        }
        return " WHERE " + String.Join(" AND ", terms);
    }

    /// <summary>
    /// Logs each row as "index :: key:value ...".
    /// </summary>
    private static void var_dump(List<Dictionary<string, object>> list){
        NpDebugLogController.Log("dump >>>");
        int i = 0;
        foreach (var dict in list){
            String message = i + " :: ";

            foreach (var kv in dict){
                message += kv.Key + ":" + kv.Value + " ";
            }

            NpDebugLogController.Log(message);
            i++;
        }
    }

    /// <summary>
    /// Builds one log line such as "[0]a [1]b ".
    /// </summary>
    private static void var_dump(List<object> list){
        int i = 0;
        String message = String.Empty;
        foreach (var obj in list){
            message += "[" + i + "]" + obj + " ";
            i++;
        }

        NpDebugLogController.Log(message);
    }
}

/// <summary>
/// Thrown for every open, prepare, step and finalize failure raised in this class.
/// </summary>
public class SQLiteException : System.Exception
{

    public SQLiteException(string message) : base(message)
    {
    }
}
