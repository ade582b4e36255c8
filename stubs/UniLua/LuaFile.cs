// Stands in for UniLua's LuaFile: finds a script file by name through the loaders the game adds.
using System.Collections.Generic;
using System.IO;
using SELLEVIK.Chopin.Script;

namespace UniLua
{
	public static class LuaFile
	{
		static readonly List<ICpLuaFileLoader> loaders_ = new List<ICpLuaFileLoader>();

		public static void AddLoader(ICpLuaFileLoader loader)
		{
			lock (loaders_)
			{
				if (!loaders_.Contains(loader))
				{
					loaders_.Add(loader);
				}
			}
		}

		public static void RemoveLoader(ICpLuaFileLoader loader)
		{
			lock (loaders_)
			{
				loaders_.Remove(loader);
			}
		}

		/// <summary>
		/// The first loader that can read the name gives the bytes; null when none can.
		/// </summary>
		internal static byte[] ReadFile(string file_name)
		{
			ICpLuaFileLoader[] loaders;
			lock (loaders_)
			{
				loaders = loaders_.ToArray();
			}

			foreach (var loader in loaders)
			{
				if (!loader.Readable(file_name))
				{
					continue;
				}

				using (var stream = loader.OpenFile(file_name))
				using (var memory = new MemoryStream())
				{
					stream.CopyTo(memory);
					return memory.ToArray();
				}
			}

			return null;
		}
	}
}
