/*
 * Message-only exception the Android wrapper throws on open, execute and closed-database failures.
 */
using System;

public class SQLiteException : Exception
{
    public SQLiteException(string message) : base(message)
    {
    }
}
