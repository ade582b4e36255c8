/// <summary>
/// Pairs a title string with one AssetData; the JSON constructor reads "title" and builds the asset
/// from the same JSON object through response_ASSET_DATA.
/// </summary>
public class GachaBonus
{
    public GachaBonus()
    {
        m_title = string.Empty;
        m_assetData = new AssetData();
    }

    public GachaBonus(JSONObject json)
    {
        m_title = json.GetString("title", string.Empty);
        response_ASSET_DATA response = new response_ASSET_DATA(json);
        m_assetData = response.CreateAssetData();
    }

    public string m_title { get; set; }
    public AssetData m_assetData { get; set; }
}
