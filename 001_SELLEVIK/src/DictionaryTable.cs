/*
 * A dictionary of objects keyed by strings, with only an empty constructor added.
 */
using System.Collections.Generic;

public class DictionaryTable : Dictionary<string, object>
{
    public DictionaryTable()
    {
    }
}
