/*
 * Adds and removes ICpLuaFileLoader instances in UniLua.LuaFile; a null loader is ignored when
 * adding but passed on when removing.
 */
namespace SELLEVIK.Chopin.Script
{
    public static class CpLuaFileUtility
    {
        public  static void AddLoader(ICpLuaFileLoader loader)
        {
            if (loader != null)
            {
                UniLua.LuaFile.AddLoader(loader);
            }
        }

        public static void RemoveLoader(ICpLuaFileLoader loader)
        {
            UniLua.LuaFile.RemoveLoader(loader);
        }
    }
}
