/*
 * Plays a full-screen movie on handheld devices, either streamed straight from a URL or from a
 * local file under the persistent data folder once a download step has finished. Lua scripts call
 * PlayMovieLua, which turns named Lua functions into C# callbacks. The static PlayMovie then picks
 * streaming or download. The instance coroutine rejects overlapping playback through m_isPlaying,
 * runs the start callback, plays the movie, waits a few frames and runs the finish callback. The
 * hosting singleton is created lazily on first access, under a lock.
 */
using UnityEngine;
using System.Collections.Generic;
using SELLEVIK.Chopin.Script;
using System.IO;

[CpLuaClass]
public class MoviePlayer : MonoBehaviour {

	const FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit;

	/// <summary>
	/// シングルトンのため、ムービー再生中フラグもインスタンス上で管理する
	/// </summary>
	bool m_isPlaying;

	static MoviePlayer _instance = null; 
	private static readonly object padlock = new object();

	[CpLuaIgnoreBind]
	public static MoviePlayer Instance{
		get{
			lock(padlock){
				// The hosting GameObject is only created in play mode; outside play mode Instance
				// stays null.
				if(_instance == null) {
					if(Application.isPlaying) {
						var go = new GameObject("SINGLETON::MoviePlayer");
						_instance = go.AddComponent<MoviePlayer>();
					}
				}
				return _instance;
			}
		}
	}

	public static string GetMovieFolder()
	{
		// File names given to PlayMovie are appended directly to this path, which already ends in
		// a slash.
		return Application.persistentDataPath + "/Video/";
	}

	public static void ClearVideoCache()
	{
		string folderPath = GetMovieFolder();
		UIUtil.DeleteFolderContents(folderPath);
	}

	/// <summary>
	/// Each callback does nothing when sandbox is null or its function name is empty, and a failed
	/// Lua call is only logged. mode is cast directly to FullScreenMovieControlMode, so it must
	/// hold a valid value of that enum.
	/// </summary>
	public static void PlayMovieLua(string FilePath, string URL, CpLuaSandbox sandbox, string OnStart, string OnFail, string OnFinish, int mode){
		System.Action OnStartCallback = delegate() {
			if (sandbox != null && !string.IsNullOrEmpty(OnStart)) {
				if (!sandbox.CallLuaFunction(OnStart)) {
					Debug.LogError(sandbox.LastErrorMessage);
				}
			}
		};
		System.Action failback = delegate() {
			if (sandbox != null && !string.IsNullOrEmpty(OnFail)) {
				if (!sandbox.CallLuaFunction(OnFail)) {
					Debug.LogError(sandbox.LastErrorMessage);
				}
			}
		};
		System.Action OnFinishCallback = delegate() {
			if (sandbox != null && !string.IsNullOrEmpty(OnFinish)) {
				if (!sandbox.CallLuaFunction(OnFinish)) {
					Debug.LogError(sandbox.LastErrorMessage);
				}
			}
		};


		FullScreenMovieControlMode controlMode = (FullScreenMovieControlMode)mode;
		PlayMovie (FilePath, URL, OnStartCallback, failback, OnFinishCallback, controlMode);
	}

	[CpLuaIgnoreBind]
	public static void PlayMovie(string FilePath, string URL, System.Action OnStartCallback = null, System.Action OnFail = null, System.Action OnFinish = null, FullScreenMovieControlMode controlMode = FullScreenMovieControlMode.Full)
	{
		// Any FilePath containing "http" counts as streaming: URL is played directly with no
		// download, and only the start and finish callbacks reach the coroutine.
		if (FilePath.Contains ("http")) {
			Instance.StartCoroutine (Instance.PlayMovie (URL, OnStartCallback, OnFinish, controlMode));
			return;
		}

		System.Action OnDownloaded = delegate() {
			string moviePath = GetMovieFolder () + FilePath;
			if (File.Exists (moviePath)) {
				moviePath = "file://" + moviePath;
				Instance.StartCoroutine (Instance.PlayMovie (moviePath, OnStartCallback, OnFinish, controlMode));
			} else {
				if (OnFail != null) {
					OnFail ();
				}
			}
		};
				
		DownloadManager.Instance.StartDownloadMovie(FilePath, URL, OnDownloaded, OnFail);
	}

	[CpLuaIgnoreBind]
	public System.Collections.IEnumerator PlayMovie(string FilePath, System.Action OnStartCallback, System.Action OnFinish, FullScreenMovieControlMode controlMode)
	{
		// A call made while another movie is playing ends at once and runs none of its callbacks.
		if ( m_isPlaying )
		{
			yield break;
		}

		if ( OnStartCallback != null )
		{
			OnStartCallback();
		}

		m_isPlaying = true;

		// また、プラットフォームに応じて取りうるパターン
		// android:アニメーション中呼び出し元のコールバックが呼ばれない。再度ロビー復帰コールをして復帰
		// iOS:ムービー終了後、呼び出これる
		Handheld.PlayFullScreenMovie(FilePath, Color.black, controlMode, scalingMode);
		yield return new WaitForEndOfFrame();

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		if ( OnFinish != null )
		{
			OnFinish();
		}

		// The flag is cleared only after OnFinish runs, so a PlayMovie started from inside
		// OnFinish is still rejected.
		m_isPlaying = false;
	}

}
