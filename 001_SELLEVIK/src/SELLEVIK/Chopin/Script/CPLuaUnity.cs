/*
 * Gives Lua static access, under the name Unity, to time values, quitting, scene loading, memory
 * cleanup, screen size and PlayerPrefs storage.
 */
using UnityEngine;

namespace SELLEVIK.Chopin.Script
{
	[CpLuaClass("Unity")]
	public class CpLuaUnity
	{
		public CpLuaUnity () { }

		public static float GetRunningTime() {
			return Time.time;
		}

		public static float GetFrameTime() {
			return Time.deltaTime;
		}

		public static int GetFrameCount() {
			return Time.frameCount;
		}

		public static float GetPhysicsFrameTime() {
			return Time.fixedDeltaTime;
		}

		public static void GameStop() {
			Application.Quit ();
		}

		public static void ChangeScene(string scene_name, bool async) {
			if (async) {
				// The operation handle returned by the async load is discarded, so its progress
				// can't be followed from Lua.
				Application.LoadLevelAsync (scene_name);
			}else{
				Application.LoadLevel (scene_name);
			}
		}

		public static void CleanMemory() {
			// Unused assets are unloaded first, then a forced collection runs across all
			// generations.
			Resources.UnloadUnusedAssets ();
			System.GC.Collect (System.GC.MaxGeneration, System.GCCollectionMode.Forced);
		}

		[CpLuaMultiReturn]
		public static int[] GetScreenSize() {
			return new int[] { Screen.width, Screen.height };
		}

		/*
		 * LocalStrageを簡易的に扱うためのUtility
		 */
		public static void PlayerPrefs_SetString(string key, string value) {
			// Each setter saves right away, so the value is written to storage before the call
			// returns.
			PlayerPrefs.SetString( key, value );
			PlayerPrefs.Save();
		}

		public static void PlayerPrefs_SetInt(string key, int value) {
			PlayerPrefs.SetInt( key, value );
			PlayerPrefs.Save();
		}

		public static void PlayerPrefs_SetFloat(string key, float value) {
			PlayerPrefs.SetFloat( key, value );
			PlayerPrefs.Save();
		}

		/// <summary>
		/// defaultValue is returned when the key was never stored.
		/// </summary>
		public static string PlayerPrefs_GetString(string key, string defaultValue) {
			return PlayerPrefs.GetString( key, defaultValue );
		}

		public static int PlayerPrefs_GetInt(string key, int defaultValue) {
			return PlayerPrefs.GetInt( key, defaultValue );
		}

		public static float PlayerPrefs_GetFloat(string key, float defaultValue) {
			return PlayerPrefs.GetFloat( key, defaultValue );
		}
	}
} // SELLEVIK.Chopin.Script
