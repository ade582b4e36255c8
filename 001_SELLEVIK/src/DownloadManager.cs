using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Fetches files from the game server (APIAgent's server path, or a full URL) into the data folder
/// (AssetManager.SavPath()): the asset bundles a reply or the title asks for (a zip is unpacked
/// where it lies, other files are saved with their hash checked), banner images and movies. One
/// file at a time, with its progress; the title can pause it.
/// </summary>
public class DownloadManager : MonoBehaviour
{
	/// <summary>
	/// Keys the invite windows save their downloaded header images under.
	/// </summary>
	public static class BackGroundImageKey
	{
		public const string InviteHeader = "InviteHeader";
		public const string InviteHeaderConfirm = "InviteHeaderConfirm";
	}

	private const string PREFS_RAW_IMAGE = "RawImageUrl_";

	private static DownloadManager s_instance = null;

	private bool m_paused = false;
	private WWW m_current = null;

	public static DownloadManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SINGLETON::DownloadManager");
				s_instance = go.AddComponent<DownloadManager>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Called when an asset bundle download starts (with "count", the files to fetch, and
	/// "useBar", whether they are many enough for the download bar).
	/// </summary>
	public Action<Dictionary<string, object>> StartAction;

	/// <summary>
	/// Asset bundles fetched, and to fetch, since the title began counting.
	/// </summary>
	public int downloadCount { get; private set; }

	public int downloadMax { get; private set; }

	/// <summary>
	/// How far the file being fetched is (0 to 1).
	/// </summary>
	public float CurrentFileProgress
	{
		get { return m_current != null ? m_current.progress : 0.0f; }
	}

	/// <summary>
	/// Holds the downloads between files (the title pauses them while its pictures change).
	/// </summary>
	public void PauseDownload(bool pause)
	{
		m_paused = pause;
	}

	//------------------------------------------------------------------
	// asset bundles
	//------------------------------------------------------------------

	/// <summary>
	/// Fetches the asset bundles of the user's list (masterDataManager.userTemporary) that are
	/// missing or newer than the saved ones, then calls onComplete; with nothing to fetch it does
	/// nothing (the access ends by itself). StartAction is called first when there is anything
	/// to fetch; the download bar is asked for from useBarIfCount files on. With isTitle the
	/// counts add to the title's.
	/// </summary>
	public void StartDownload(Action onComplete, bool isTitle, int useBarIfCount)
	{
		List<AssetBundleVersionInfo> list = new List<AssetBundleVersionInfo>();
		Dictionary<string, AssetBundleVersionInfo> infos = masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo;
		if (infos != null)
		{
			foreach (AssetBundleVersionInfo abvi in infos.Values)
			{
				if (!string.IsNullOrEmpty(abvi.FileName) && (!File.Exists(SavedPath(abvi)) || VersionDataMgr.CheckAssetBundleVersionInfoUpdated(abvi)))
				{
					list.Add(abvi);
				}
			}
		}
		if (list.Count == 0)
		{
			return;
		}
		if (!isTitle)
		{
			downloadCount = 0;
			downloadMax = 0;
		}
		if (StartAction != null)
		{
			Dictionary<string, object> info = new Dictionary<string, object>();
			info["count"] = list.Count;
			info["useBar"] = useBarIfCount > 0 && list.Count >= useBarIfCount;
			StartAction(info);
		}
		StartDownloadFromList(list, onComplete);
	}

	/// <summary>
	/// Fetches the asset bundles of the list in turn (each marked FINISH, or with its error), then
	/// calls onComplete.
	/// </summary>
	public void StartDownloadFromList(List<AssetBundleVersionInfo> list, Action onComplete)
	{
		downloadMax += list.Count;
		StartCoroutine(DownloadList(new List<AssetBundleVersionInfo>(list), onComplete));
	}

	private IEnumerator DownloadList(List<AssetBundleVersionInfo> list, Action onComplete)
	{
		foreach (AssetBundleVersionInfo abvi in list)
		{
			while (m_paused)
			{
				yield return null;
			}
			abvi.CurrentState = AssetBundleVersionInfo.DownloadState.DOWNLOADING;
			string url = ToUrl(abvi.AccessPath + abvi.FileName);
			// Each download keeps its own request; m_current is the latest, for the progress.
			WWW www = new WWW(url);
			m_current = www;
			abvi.www = www;
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning("DownloadManager: " + url + ": " + www.error);
				abvi.ErrorType = AssetManager.ErrorType.OTHER;
				abvi.CurrentState = AssetBundleVersionInfo.DownloadState.DOWNLOADING_FAIL;
			}
			else
			{
				Debug.Log("DownloadManager: " + url);
				abvi.DownloadProgress = 1.0f;
				abvi.ErrorType = Save(abvi, www.bytes);
				if (abvi.ErrorType == AssetManager.ErrorType.NONE)
				{
					VersionDataMgr.UpdateAssetBundleInfoVersion(abvi);
					abvi.CurrentState = AssetBundleVersionInfo.DownloadState.FINISH;
				}
				else
				{
					abvi.HashFailed = abvi.ErrorType == AssetManager.ErrorType.HASH_FAIL;
					abvi.CurrentState = abvi.HashFailed ? AssetBundleVersionInfo.DownloadState.DOWNLOADING_HASH_FAIL : AssetBundleVersionInfo.DownloadState.EXTRACTING_FAIL;
				}
			}
			www.Dispose();
			if (m_current == www)
			{
				m_current = null;
			}
			downloadCount++;
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	// A zip is unpacked in its folder (the file it holds then lies at its own name, without the
	// extension); any other file is saved as it is, its hash checked.
	private static AssetManager.ErrorType Save(AssetBundleVersionInfo abvi, byte[] bytes)
	{
		if (Path.GetExtension(abvi.FileName).ToLowerInvariant() == ".zip")
		{
			AssetManager.ErrorType hash = string.IsNullOrEmpty(abvi.UseHash) ? AssetManager.ErrorType.NONE : AssetManager.HashCheck(bytes, abvi.UseHash);
			if (hash != AssetManager.ErrorType.NONE)
			{
				return hash;
			}
			string folder = Path.Combine(AssetManager.SavPath(), Path.GetDirectoryName(abvi.FileName));
			Directory.CreateDirectory(folder);
			return AssetManager.UnZipFromBytes(bytes, folder);
		}
		return AssetManager.SaveAsset(bytes, abvi.FileName, false, string.IsNullOrEmpty(abvi.UseHash) ? null : abvi.UseHash);
	}

	private static string SavedPath(AssetBundleVersionInfo abvi)
	{
		string name = abvi.FileName;
		if (Path.GetExtension(name).ToLowerInvariant() == ".zip")
		{
			name = Path.Combine(Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name));
		}
		return Path.Combine(AssetManager.SavPath(), name);
	}

	//------------------------------------------------------------------
	// images and movies
	//------------------------------------------------------------------

	/// <summary>
	/// Fetches an image to savePath under the data folder, unless the one saved under saveId came
	/// from the same URL and is still there; then calls action.
	/// </summary>
	public void StartDownloadRawImage(string savePath, string url, string saveId, Action action)
	{
		string fullPath = Path.Combine(AssetManager.SavPath(), savePath);
		if (string.IsNullOrEmpty(url) || (File.Exists(fullPath) && PlayerPrefs.GetString(PREFS_RAW_IMAGE + saveId, string.Empty) == url))
		{
			if (action != null)
			{
				action();
			}
			return;
		}
		StartCoroutine(DownloadFile(ToUrl(url), fullPath, () =>
		{
			PlayerPrefs.SetString(PREFS_RAW_IMAGE + saveId, url);
			PlayerPrefs.Save();
			if (action != null)
			{
				action();
			}
		}, action));
	}

	/// <summary>
	/// Fetches a movie to the movie folder (MoviePlayer.GetMovieFolder()), unless it is there; then
	/// onDownloaded, or onFail when it could not be fetched.
	/// </summary>
	public void StartDownloadMovie(string filePath, string url, Action onDownloaded, Action onFail)
	{
		string fullPath = MoviePlayer.GetMovieFolder() + filePath;
		if (File.Exists(fullPath))
		{
			if (onDownloaded != null)
			{
				onDownloaded();
			}
			return;
		}
		StartCoroutine(DownloadFile(ToUrl(url), fullPath, onDownloaded, onFail));
	}

	private IEnumerator DownloadFile(string url, string fullPath, Action onDone, Action onFail)
	{
		while (m_paused)
		{
			yield return null;
		}
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("DownloadManager: " + url + ": " + www.error);
			www.Dispose();
			if (onFail != null)
			{
				onFail();
			}
			yield break;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
		File.WriteAllBytes(fullPath, www.bytes);
		www.Dispose();
		if (onDone != null)
		{
			onDone();
		}
	}

	// A path on the game server, or a full URL as it is.
	private static string ToUrl(string path)
	{
		if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
		{
			return path;
		}
		return APIAgent.Instance.FixPath(path);
	}
}
