// Stand-in for the SDK's Java plug-in class jp.sellevik.valvador.plugin.etc.NPUuidGenerator, which the device build carries and this
// project does not: the engine stand-in's Java bridge runs its static methods (NpUUIDController.GenerateUUID calls generateUUID).
using System;

namespace jp.sellevik.valvador.plugin.etc
{
	public static class NPUuidGenerator
	{
		/// <summary>
		/// A new random UUID, the device's id for this install until the game's data is cleared.
		/// </summary>
		public static string generateUUID()
		{
			return Guid.NewGuid().ToString();
		}
	}
}
