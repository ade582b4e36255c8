using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The banners of the gachas (and other lists) kept on the device: a banner is fetched once for
/// its kind, theme and version ("Banner/KIND/THEME_VERSION.png" under the data folder, from the
/// server's "Banner/KIND/THEME.png"), and the banners of themes no longer offered are deleted.
/// </summary>
public class BannerManager : Singleton<BannerManager>
{
	private const string BannerFolder = "Banner";
	private const string Extension = ".png";

	/// <summary>
	/// Fetches the banner unless it is kept already, then hands its path (under the data folder)
	/// to onDownloaded.
	/// </summary>
	public void StartDownloadBannerEx(int type, int themeId, int version, Action<string> onDownloaded)
	{
		string savePath = Path.Combine(BannerFolder, type.ToString(), themeId + "_" + version + Extension);
		string url = BannerFolder + "/" + type + "/" + themeId + Extension;
		DownloadManager.Instance.StartDownloadRawImage(savePath, url, "Banner_" + type + "_" + themeId + "_" + version, () =>
		{
			if (onDownloaded != null)
			{
				onDownloaded(savePath);
			}
		});
	}

	/// <summary>
	/// Deletes the kept banners of the kind whose theme is not among those given.
	/// </summary>
	public void DeleteBannerFilesEx(int type, List<int> keepThemeIds)
	{
		string folder = Path.Combine(AssetManager.SavPath(), BannerFolder, type.ToString());
		if (!Directory.Exists(folder))
		{
			return;
		}
		foreach (string file in Directory.GetFiles(folder, "*" + Extension))
		{
			string name = Path.GetFileNameWithoutExtension(file);
			int separator = name.IndexOf('_');
			int themeId;
			if (separator > 0 && int.TryParse(name.Substring(0, separator), out themeId) && !keepThemeIds.Contains(themeId))
			{
				File.Delete(file);
			}
		}
	}
}
