// Stands in for the network SDK's game-service plug-in (the platform's achievements service): a plain stand-in, there is no game service here, so every unlock fails and the achievement list is not shown.
using System;
using UnityEngine;

namespace Valvador.GameService
{
	public class NpGameService
	{
		/// <summary>
		/// The error code an unlock fails with: no game service is there.
		/// </summary>
		public const string ERROR_NOT_AVAILABLE = "NOT_AVAILABLE";

		public void UnlockAchievements(string achievementId, Action success, Action<string> failure)
		{
			Debug.Log("NpGameService: no game service, achievement " + achievementId + " not unlocked");
			if (failure != null)
			{
				failure(ERROR_NOT_AVAILABLE);
			}
		}

		public void ShowAchievements()
		{
			Debug.Log("NpGameService: no game service, no achievement list to show");
		}
	}
}
