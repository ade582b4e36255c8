// Stand-in for the SDK's Java plug-in class jp.sellevik.valvador.plugin.etc.NPEtcetera, which the device build carries and this project
// does not: the engine stand-in's Java bridge runs its static methods (NpURLController.OpenUrl calls openWeb).
using UnityEngine;

namespace jp.sellevik.valvador.plugin.etc
{
	public static class NPEtcetera
	{
		/// <summary>
		/// Opens the page in the device's browser.
		/// </summary>
		public static void openWeb(string url, AndroidJavaObject activity)
		{
			Application.OpenURL(url);
		}
	}
}
