/// <summary>
/// A download entry put together by the game itself rather than read from a reply: the bundle's
/// path, version and hash (as for a monster picture a gacha draw names).
/// </summary>
public class response_GET_ASSET_BUNDLE_INFO_ITEM_MINI : responseBase
{
	/// <summary>
	/// What the entry is made from; HasResolution marks a bundle kept per screen resolution.
	/// </summary>
	public class ArgData
	{
		public string OutPath = string.Empty;
		public int Version;
		public string Hash = string.Empty;
		public bool HasResolution;
	}

	private ArgData m_arg;

	public response_GET_ASSET_BUNDLE_INFO_ITEM_MINI(ArgData arg)
	{
		m_arg = arg ?? new ArgData();
	}

	/// <summary>
	/// The download entry of the bundle, or null without a path.
	/// </summary>
	public AssetBundleVersionInfo CreateAssetBundleVersionInfo()
	{
		if (string.IsNullOrEmpty(m_arg.OutPath))
		{
			return null;
		}
		AssetBundleVersionInfo info = new AssetBundleVersionInfo(m_arg.OutPath, m_arg.Version, m_arg.HasResolution ? "resolution" : string.Empty, string.Empty);
		info.UseHash = m_arg.Hash;
		return info;
	}
}
