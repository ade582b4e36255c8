using System;
using System.Runtime.InteropServices;

/// <summary>
/// Editor placeholders that match SQLite call shapes. Each one returns 0 and hands back zero
/// handles, so no database is touched.
/// </summary>
public class NpSQLController
{
    public NpSQLController()
    {
    }

    public static int SQLite3Open(
        string path,
        out IntPtr db)
    {
        // The out handle is IntPtr.Zero, so anything checking for a real handle sees none.
        db = IntPtr.Zero;
        return 0;
    }

    public static int SQLite3Close(IntPtr db)
    {
        return 0;
    }

    public static int SQLite3ErrCode(IntPtr db)
    {
        return 0;
    }

    public static int SQLite3ExtendedErrCode(IntPtr db)
    {
        return 0;
    }

    public static IntPtr SQLite3ErrMsg(IntPtr db)
    {
        return (IntPtr)0;
    }

    public static string SQLite3ErrStr(int aa)
    {
        return String.Empty;
    }

    public static int SQLite3Exec(
        IntPtr db,
        string sql,
        IntPtr a,
        IntPtr b,
        IntPtr c)
    {
        return 0;
    }

    public static int SQLite3PrepareV2(
        IntPtr db,
        string zSql,
        int nByte,
        out IntPtr ppStmpt,
        IntPtr pzTail)
    {
        ppStmpt = IntPtr.Zero;
        return 0;
    }

    public static int SQLite3Step(IntPtr stmHandle)
    {
        return 0;
    }

    public static int SQLite3Finalize(IntPtr stmHandle)
    {
        return 0;
    }

    public static int SQLite3ColumnCount(IntPtr stmHandle)
    {
        return 0;
    }

    public static IntPtr SQLite3ColumnName(IntPtr stmHandle, int iCol)
    {
        return (IntPtr)0;
    }

    public static int SQLite3ColumnType(IntPtr stmHandle, int iCol)
    {
        return 0;
    }

    public static int SQLite3ColumnBytes(IntPtr stmHandle, int iCol)
    {
        return 0;
    }

    public static int SQLite3ColumnInt(IntPtr stmHandle, int iCol)
    {
        return 0;
    }

    public static IntPtr SQLite3ColumnText(IntPtr stmHandle, int iCol)
    {
        return (IntPtr)0;
    }

    public static double SQLite3ColumnDouble(IntPtr stmHandle, int iCol)
    {
        return 0;
    }

    public static IntPtr SQLite3ColumnBlob(IntPtr stmHandle, int iCol)
    {
        return (IntPtr)0;
    }

    public static int SQLite3BindNull(IntPtr stmHandle, int ParameterNumber)
    {
        return 0;
    }

    public static int SQLite3BindInt(IntPtr stmHandle, int ParameterNumber, int Value)
    {
        return 0;
    }

    public static int SQLite3BindDouble(IntPtr stmHandle, int ParameterNumber, double Value)
    {
        return 0;
    }

    /// <summary>
    /// The blob is copied to unmanaged memory and freed at once; nothing stays bound.
    /// </summary>
    public static int SQLite3BindBlob(IntPtr stmHandle, int ParameterNumber, byte[] Value)
    {
        IntPtr ptr = IntPtr.Zero;
        int size = 0;
        if (Value != null && Value.Length > 0)
        {
            // Marshal.SizeOf of a byte is 1, so size equals the length. For example, 16 bytes need
            // 16.
            size = Marshal.SizeOf(Value[0]) * Value.Length;
            ptr = Marshal.AllocHGlobal(size);
            Marshal.Copy(Value, 0, ptr, Value.Length);
        }

        // FreeHGlobal on IntPtr.Zero does nothing, which covers null and empty input.
        Marshal.FreeHGlobal(ptr);
        return 0;
    }

    public static int SQLite3BindText(IntPtr stmHandle, int ParameterNumber, IntPtr Value, int n, IntPtr CallBack)
    {
        return 0;
    }

    public static int SQLite3Reset(IntPtr stmHandle)
    {
        return 0;
    }

    public static int SQLite3ClearBindings(IntPtr stmHandle)
    {
        return 0;
    }

    public static int SQLite3LastInsertRowid(IntPtr db)
    {
        return 0;
    }

    public static int SQLite3Key(IntPtr db, string key)
    {
        return 0;
    }

    public static int SQLite3Changes(IntPtr db)
    {
        return 0;
    }
}
