/// <summary>
/// The banner shared by all mirages (WORLD_GET_EVENT_INFO's "singleEventCommonInfo").
/// </summary>
public class WorldSingleEventInfoHeader
{
	/// <summary>
	/// Without an asset bundle object, or with a null one, ImagePath, ImageUrl and ImageSaveId stay
	/// null rather than empty.
	/// </summary>
	public WorldSingleEventInfoHeader(JSONObject json)
	{
		InformationId = json.GetInt("informationId", 0);
		JSONObject bundle = json.GetJSONObject("assetbundle");
		if (bundle != null && !bundle.IsNull)
		{
			ImagePath = bundle.GetString("assetbundlePath", string.Empty);
			ImageUrl = bundle.GetString("accessPath", string.Empty);
			// The save id joins the file name, without folder and extension, to the slot index: an
			// assetbundlePath of "banner/top.unity3d" with slotIndex 2 gives "top2".
			ImageSaveId = System.IO.Path.GetFileNameWithoutExtension(ImagePath) + bundle.GetInt("slotIndex", 0);
		}
	}

	public int InformationId { get; private set; }
	public string ImagePath { get; private set; }
	public string ImageUrl { get; private set; }
	public string ImageSaveId { get; private set; }
}
