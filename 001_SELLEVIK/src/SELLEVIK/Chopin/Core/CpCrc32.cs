namespace SELLEVIK.Chopin.Core
{
	/// <summary>
	/// CRC-32 (the ZIP polynomial) of a name's UTF-8 bytes, used as the key of a script.
	/// </summary>
	public static class CpCrc32
	{
		static readonly uint[] table_ = MakeTable();

		static uint[] MakeTable()
		{
			var table = new uint[256];
			for (uint i = 0; i < 256; ++i)
			{
				uint crc = i;
				for (int bit = 0; bit < 8; ++bit)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
				table[i] = crc;
			}
			return table;
		}

		public static uint Compute(string text)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(text))
			{
				crc = table_[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return ~crc;
		}
	}
}
