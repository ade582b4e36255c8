/// <summary>
/// An image the server hands out by url (a banner of an event): where it is kept on the device and
/// whether its download has finished.
/// </summary>
public class DownloadImageData
{
	public DownloadImageData()
	{
		filePath = string.Empty;
		url = null;
		DownloadFinished = false;
	}

	/// <summary>
	/// From an asset bundle entry: assetbundlePath, accessPath and slotIndex.
	/// </summary>
	public DownloadImageData(JSONObject json)
		: this(json.GetString("assetbundlePath", string.Empty), json.GetString("accessPath", null), json.GetInt("slotIndex", 0))
	{
	}

	public DownloadImageData(string imagePath, string accessURL, int slotIndex)
	{
		filePath = imagePath;
		url = accessURL;
		this.slotIndex = slotIndex;
		DownloadFinished = false;
	}

	/// <summary>
	/// Where the image is kept.
	/// </summary>
	public string filePath;
	/// <summary>
	/// Where it is fetched from.
	/// </summary>
	public string url;
	public int slotIndex;
	public bool DownloadFinished;
}
