
/// <summary>
/// What an exchange's prize is (its prize category, APIAccessParameter.m_prizeCategory) beyond
/// the asset categories of AssetData.CATEGORY: the exchange asks the server for the data the prize
/// changes (the world map's dungeons and events, the daily events of a box's ticket).
/// </summary>
public class APIAssetInfo
{
	public enum ASSETBUNDLE_CATEGORY_ID
	{
		WORLD_MAP = 26,
		BOX = 27,
	}
}
