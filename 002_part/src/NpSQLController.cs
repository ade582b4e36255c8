/*
 * P/Invoke bindings to the SQLite C functions in the native library named by LIB, plus small
 * managed wrappers where marshalling needs help. Each public extern maps to the SQLite export of
 * the same name; the private externs sqlite3_errstr, sqlite3_bind_blob and sqlite3_key are reached
 * only through public helpers that copy a returned string, supply the blob length and copy flag,
 * or turn a string key into UTF-8 bytes. The usual SQLite order applies: open, key, prepare, bind,
 * step, read columns, reset or finalize, then close.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native SQLite calls, bound to the sqlite3mc library (SQLite with sqlite3_key encryption) that
/// the SQLite3MC.PCLRaw.lib package ships.
/// </summary>
public class NpSQLController
{
    private const string LIB = "sqlite3mc";

    /// <summary>
    /// Holds no state; every other member is static, so no instance is needed.
    /// </summary>
    public NpSQLController()
    {
    }

    [DllImport(LIB, EntryPoint = "sqlite3_open")]
    public static extern int SQLite3Open(
        string path,
        out IntPtr db);

    [DllImport(LIB, EntryPoint = "sqlite3_close")]
    public static extern int SQLite3Close(IntPtr db);

    [DllImport(LIB, EntryPoint = "sqlite3_errcode")]
    public static extern int SQLite3ErrCode(IntPtr db);

    [DllImport(LIB, EntryPoint = "sqlite3_extended_errcode")]
    public static extern int SQLite3ExtendedErrCode(IntPtr db);

    [DllImport(LIB, EntryPoint = "sqlite3_errmsg")]
    public static extern IntPtr SQLite3ErrMsg(IntPtr db);

    [DllImport(LIB)]
    private static extern IntPtr sqlite3_errstr(int aa);

    public static string SQLite3ErrStr(int aa)
    {
        // The returned text belongs to SQLite, so it is copied into a managed string and never
        // freed here.
        return Marshal.PtrToStringAnsi(sqlite3_errstr(aa));
    }

    [DllImport(LIB, EntryPoint = "sqlite3_exec")]
    public static extern int SQLite3Exec(
        IntPtr db,
        string sql,
        IntPtr a,
        IntPtr b,
        IntPtr c);

    /// <summary>
    /// A negative nByte makes SQLite read zSql up to its terminator; the handle returned in ppStmpt
    /// must later go to SQLite3Finalize.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_prepare_v2")]
    public static extern int SQLite3PrepareV2(
        IntPtr db,
        string zSql,
        int nByte,
        out IntPtr ppStmpt,
        IntPtr pzTail);

    /// <summary>
    /// Returns SQLITE_ROW (100) while rows remain and SQLITE_DONE (101) at the end.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_step")]
    public static extern int SQLite3Step(IntPtr stmHandle);

    [DllImport(LIB, EntryPoint = "sqlite3_finalize")]
    public static extern int SQLite3Finalize(IntPtr stmHandle);

    [DllImport(LIB, EntryPoint = "sqlite3_column_count")]
    public static extern int SQLite3ColumnCount(IntPtr stmHandle);

    [DllImport(LIB, EntryPoint = "sqlite3_column_name")]
    public static extern IntPtr SQLite3ColumnName(IntPtr stmHandle, int iCol);

    [DllImport(LIB, EntryPoint = "sqlite3_column_type")]
    public static extern int SQLite3ColumnType(IntPtr stmHandle, int iCol);

    /// <summary>
    /// Call after SQLite3ColumnText or SQLite3ColumnBlob on the same column so the byte count
    /// matches the returned pointer.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_column_bytes")]
    public static extern int SQLite3ColumnBytes(IntPtr stmHandle, int iCol);

    [DllImport(LIB, EntryPoint = "sqlite3_column_int")]
    public static extern int SQLite3ColumnInt(IntPtr stmHandle, int iCol);

    /// <summary>
    /// The pointer is owned by SQLite and stays valid only until the next step, reset or finalize
    /// on this statement, so copy it out first.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_column_text")]
    public static extern IntPtr SQLite3ColumnText(IntPtr stmHandle, int iCol);

    [DllImport(LIB, EntryPoint = "sqlite3_column_double")]
    public static extern double SQLite3ColumnDouble(IntPtr stmHandle, int iCol);

    [DllImport(LIB, EntryPoint = "sqlite3_column_blob")]
    public static extern IntPtr SQLite3ColumnBlob(IntPtr stmHandle, int iCol);

    /// <summary>
    /// Parameter numbers in every bind call start at 1, not 0.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_bind_null")]
    public static extern int SQLite3BindNull(IntPtr stmHandle, int ParameterNumber);

    [DllImport(LIB, EntryPoint = "sqlite3_bind_int")]
    public static extern int SQLite3BindInt(IntPtr stmHandle, int ParameterNumber, int Value);

    [DllImport(LIB, EntryPoint = "sqlite3_bind_double")]
    public static extern int SQLite3BindDouble(IntPtr stmHandle, int ParameterNumber, double Value);

    [DllImport(LIB)]
    private static extern int sqlite3_bind_blob(IntPtr stmHandle, int ParameterNumber, byte[] Value, int n, IntPtr CallBack);

    /// <summary>
    /// SQLite copies the blob (SQLITE_TRANSIENT, -1), so nothing has to stay pinned.
    /// </summary>
    public static int SQLite3BindBlob(IntPtr stmHandle, int ParameterNumber, byte[] Value)
    {
        // Value.Length supplies the byte count, so a null Value throws NullReferenceException
        // before the native call.
        return sqlite3_bind_blob(stmHandle, ParameterNumber, Value, Value.Length, new IntPtr(-1));
    }

    /// <summary>
    /// Value must point to the text bytes and n give their count; with a callback of IntPtr(-1)
    /// SQLite copies the text, otherwise that memory must outlive the binding.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_bind_text")]
    public static extern int SQLite3BindText(IntPtr stmHandle, int ParameterNumber, IntPtr Value, int n, IntPtr CallBack);

    [DllImport(LIB, EntryPoint = "sqlite3_reset")]
    public static extern int SQLite3Reset(IntPtr stmHandle);

    /// <summary>
    /// sqlite3_reset keeps bound values; this clears them so a reused statement carries no old
    /// values.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_clear_bindings")]
    public static extern int SQLite3ClearBindings(IntPtr stmHandle);

    [DllImport(LIB, EntryPoint = "sqlite3_last_insert_rowid")]
    public static extern int SQLite3LastInsertRowid(IntPtr db);

    [DllImport(LIB)]
    private static extern int sqlite3_key(IntPtr db, byte[] key, int nKey);

    public static int SQLite3Key(IntPtr db, string key)
    {
        // The length sent is the UTF-8 byte count, not the character count: "abc" gives 3 bytes
        // and "é" gives 2. The key is set after open and before the first statement on that
        // handle.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(key);
        return sqlite3_key(db, bytes, bytes.Length);
    }

    /// <summary>
    /// Counts rows changed by the most recent INSERT, UPDATE or DELETE on this connection.
    /// </summary>
    [DllImport(LIB, EntryPoint = "sqlite3_changes")]
    public static extern int SQLite3Changes(IntPtr db);
}
